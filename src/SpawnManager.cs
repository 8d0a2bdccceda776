/*
 * Spawns defense waves from the stage's spawn table, loaded once in Awake, and gives monsters the
 * defense UI's death check.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    # region Attribute

    /// <summary>
    /// Point given to spawned monsters as their move target.
    /// </summary>
    public Vector3 m_movePosition;

    private SPAWN_DATA m_spawnData;
    private int m_maxWave;

    public int MAX_WAVE { get { return m_maxWave; } }
    public SPAWN_DATA SPAWN_DATA { get { return m_spawnData; } }

    #endregion

    private void Awake()
    {
        // Loads the spawn row by stage index; MAX_WAVE is the number of waves in it.
        if(m_spawnData == null)
        {
            m_spawnData = DataManager.DefenseSpawnDB.DEFENSE_SPAWN_DATA[(int)UserData.Instance.BattleInit.StageIndex];
            m_maxWave = m_spawnData.SpawnList.Count;
        }
    }

    # region Method

    public void WaveUpdate()
    {
        // DefenseManager.Wave is the index of the wave to spawn, and once it reaches the wave
        // count nothing spawns: with 5 waves, Wave 5 returns.
        if (MonoSingleton<DefenseManager>.Instance.Wave >= m_maxWave)
            return;


        for(int i = 0, cnt = m_spawnData.SpawnList[MonoSingleton<DefenseManager>.Instance.Wave].Count; i < cnt; ++i)
        {
            // Entries with index 0 are empty and skipped.
            if ((int)m_spawnData.SpawnList[MonoSingleton<DefenseManager>.Instance.Wave][i].Index == 0)
                continue;

            // Each entry spawns Count monsters of that index at this object's position, at scale
            // 1.2, moving toward m_movePosition.
            MonoSingleton<BattleManager>.Instance.SetMonsterList(transform.position, m_movePosition,
                new Vector3(1.2f, 1.2f, 1.2f), (int)m_spawnData.SpawnList[MonoSingleton<DefenseManager>.Instance.Wave][i].Index,
                (int)m_spawnData.SpawnList[MonoSingleton<DefenseManager>.Instance.Wave][i].Count, true, 1);
         
        }

        // Every listed monster without a death callback gets OnCheckSkip, including monsters this
        // wave did not spawn; existing callbacks are left as they are.
        foreach(var monster in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
        {
            if(monster.Value.OnDieCallback == null)
                monster.Value.OnDieCallback = new DelegateVoid(MonoSingleton<DefenseUI>.Instance.OnCheckSkip);
        }
    }

    #endregion
}
