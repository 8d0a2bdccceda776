/*
 * Ends any live monster from the battle manager's monster list that enters this trigger. The
 * monster is marked as reaching the dead zone and sent to the die state, the defense loses one
 * life, and the life display is refreshed.
 */
using UnityEngine;

public class DeadZoneManager : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST.ContainsKey(other.transform))
        {
            CharacterCtrl ctrl = MonoSingleton<BattleManager>.Instance.MONSTER_LIST[other.transform];

            if (!ctrl.IsAlive)
                return;

            ctrl.DEAD_ZONE = true;
            ctrl.SetState(BATTLE_STATE.DIE, false);


            MonoSingleton<DefenseManager>.Instance.DecreaseLife();
            MonoSingleton<DefenseUI>.Instance.UpdateLife();
        }
    }
}
