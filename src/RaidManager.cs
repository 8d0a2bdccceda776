/*
 * At the end of its first frame, reads the raid spawn row for the current stage, announces the
 * boss by name and spawns it through the battle manager. The hero's death is wired to the raid
 * UI's defeat screen and the boss's death to its win screen. The camera looks at the boss for two
 * seconds and then returns to its normal state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidManager : MonoSingleton<RaidManager>
{
    RAID_SPAWN_DATA        m_raidSpawnData = new RAID_SPAWN_DATA();

    public RAID_SPAWN_DATA RaidSpawnData
    {
        get { return m_raidSpawnData; }
    }
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        m_raidSpawnData = DataManager.RaidSpawnDB.RAID_SPAWN_DATA[UserData.Instance.BattleInit.StageIndex];
        MonoSingleton<NoticeManager>.Instance.ShowMessage(string.Format("{0}을 처치하십시오!", DataManager.MonsterDB.MONSTER_DATA[m_raidSpawnData.BossMonsterIndex].MonsterName), "UI");

        // Spawns exactly one monster of the boss index, at a fixed arena position with a uniform
        // 1.2 scale.
        MonoSingleton<BattleManager>.Instance.SetMonsterList(new Vector3(-17.8f, 0, 21.34f), Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f), m_raidSpawnData.BossMonsterIndex, 1, false);
        MonoSingleton<BattleManager>.Instance.HERO_CTRL.OnDieCallback = OnHeroDead;
        var enumerator = MonoSingleton<BattleManager>.Instance.MONSTER_LIST.GetEnumerator();

        // Only the first monster flagged as boss gets the camera focus and the win callback; any
        // later boss in the list gets neither.
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            if (kvp.Value.IS_BOSS)
            {
                MonoSingleton<CameraManager>.Instance.SetTargetView(new Vector3(-18, -8, 33), enumerator.Current.Key);
                MonoSingleton<CameraManager>.Instance.SetState(CAMERA_STATE.LOOKAT_TARGET);
                enumerator.Current.Value.OnDieCallback = OnBossDead;
                break;
            }
        }
       
        // WaitForSeconds uses scaled time, so a low time scale stretches this two-second look at
        // the boss.
        yield return new WaitForSeconds(2.0f);

        MonoSingleton<CameraManager>.Instance.SetState(CAMERA_STATE.NORMAL);
    
    }
    private void OnBossDead()
    {
        MonoSingleton<RaidUI>.Instance.OnWin();
    }
    private void OnHeroDead()
    {
        MonoSingleton<RaidUI>.Instance.OnDefeat();
    }
}
