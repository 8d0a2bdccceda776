/*
 * Defines the raid spawn record and loads one per row of the raid spawn table asset, copying
 * index, boss monster index, comment and exp as they stand.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One raid spawn row, stored in obscured types that are assigned from the table through implicit
/// conversion.
/// </summary>
public class RAID_SPAWN_DATA
{
    public ObscuredInt Index;                                                 // 인덱스
    public ObscuredInt BossMonsterIndex;                                      // 보스 몬스터 인덱스
    public ObscuredString Comment;                                            // 코멘트
    public ObscuredInt Exp;
}

public class RaidSpawnDB
{
    List<RAID_SPAWN_DATA> m_raidSpawnData = new List<RAID_SPAWN_DATA>();

    public List<RAID_SPAWN_DATA> RAID_SPAWN_DATA { get { return m_raidSpawnData; } }

    public void Load()
    {
        // Cleared first so each Load replaces the list rather than extending it.
        m_raidSpawnData.Clear();

        var csvRaidSpawnData = Resources.Load<RaidSpawnTable>(ResourcePath.PATH_RESOURCE_TABLE + "RaidSpawnTable");

        int nSize = csvRaidSpawnData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            RAID_SPAWN_DATA spawnData = new RAID_SPAWN_DATA();

            spawnData.Index = csvRaidSpawnData.param[i].Index;
            spawnData.BossMonsterIndex = csvRaidSpawnData.param[i].BossMonsterIndex;
            spawnData.Comment = csvRaidSpawnData.param[i].Comment;
            spawnData.Exp = csvRaidSpawnData.param[i].Exp;

            m_raidSpawnData.Add(spawnData);
        }
    }
}
