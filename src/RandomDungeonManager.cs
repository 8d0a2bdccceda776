/*
 * Holds the generated dungeon's grade and chest count, which chests and spawn points read and
 * change. The level is rebuilt with a fresh random seed at start and on every ReDungeon call. The
 * stage's spawn table is read once at start and used by waypoints while the level is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DungeonArchitect;

public class RandomDungeonManager : MonoSingleton<RandomDungeonManager>
{
    public Dungeon             m_dungeon;
    public int                 m_dungeonGrade = 1;
    public int                 m_boxCount;
    private SPAWN_DATA         m_spawnData;


    public SPAWN_DATA SPAWN_DATA
    {
        get { return m_spawnData; }
    }
    public int DungeonGrade
    {
        get { return m_dungeonGrade; }
    }
    public int BoxCount
    {
        get { return m_boxCount; }
        set { m_boxCount = value; }
    }
    void Start()
    {
        // Resets the grade to 1, overriding any value set in the inspector.
        m_dungeonGrade = 1;
        // The coroutine runs only up to its first yield here, so the build happens a frame later,
        // after the spawn table below is assigned.
        StartCoroutine(RebuildDungeon());

        m_spawnData = DataManager.RandomDungeonSpawnDB.RANDOM_DUNGEON_SPAWN_DATA[UserData.Instance.BattleInit.StageIndex];
    }

    public void ReDungeon()
    {
        // The grade rises and the chest count restarts before the rebuild, so chests and monsters
        // placed in the new level use the new grade and count only themselves.
        m_dungeonGrade++;
        m_boxCount = 0;
        MonoSingleton<BattleManager>.Instance.SetMonsterInit();
        StartCoroutine(RebuildDungeon());
    }

    IEnumerator RebuildDungeon()
    {
        // With no dungeon assigned, nothing is torn down or built.
        if (m_dungeon != null)
        {
            m_dungeon.DestroyDungeon();
            // Waits one frame between tearing the old level down and building the new one.
            yield return 0;
            // Random.value lies in 0 to 1, so the seed spans the whole uint range; 0.5 gives about
            // 2147483647.
            m_dungeon.Config.Seed = (uint)(Random.value * uint.MaxValue);
            m_dungeon.Build();
            // Turning the hero's navigation agent off and on makes it attach again to the
            // navigation surface of the newly built level.
            MonoSingleton<BattleManager>.Instance.HERO_CTRL.NavMeshAgent.enabled = false;
            MonoSingleton<BattleManager>.Instance.HERO_CTRL.NavMeshAgent.enabled = true;

        }
    }
}
