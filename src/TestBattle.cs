/*
 * Test bootstrap for a battle. On Awake it loads data, sets the selected job and replaces that
 * job's skill list with the three inspector indices. It then creates the hero and a monster list.
 */
using UnityEngine;

public class TestBattle : MonoBehaviour
{
    public JOB_TYPE m_jobType = JOB_TYPE.KNIGHT;
    public int[] m_skillIndex = null;

    void Awake ()
    {
        DataManager.Init();

        UserData.Instance.BattleInit.BattleSelectCharacter = m_jobType;
        UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Clear();

        // m_skillIndex needs at least three entries; any extra entries are ignored.
        UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Add(m_skillIndex[0]);
        UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Add(m_skillIndex[1]);
        UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Add(m_skillIndex[2]);

        MonoSingleton<BattleManager>.Instance.SetHero();
        MonoSingleton<BattleManager>.Instance.SetMonsterList(new Vector3(0f, 0f, -16f), Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f), 2, 1, false);
    }
}
