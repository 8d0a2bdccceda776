/*
 * Loads the random dungeon spawn table and builds one SPAWN_DATA per row, placing every monster
 * under spawn group key 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomDungeonSpawnDB
{
    List<SPAWN_DATA> m_randomDungeonSpawnData = new List<SPAWN_DATA>();

    public List<SPAWN_DATA> RANDOM_DUNGEON_SPAWN_DATA { get { return m_randomDungeonSpawnData; } }

    public void Load()
    {
        m_randomDungeonSpawnData.Clear();

        var csvRandomDungeonSpawnData = Resources.Load<RandomDungeonSpawnTable>(ResourcePath.PATH_RESOURCE_TABLE + "RandomDungeonSpawnTable");

        int nSize = csvRandomDungeonSpawnData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            SPAWN_DATA spawnData = new SPAWN_DATA();

            spawnData.Index = csvRandomDungeonSpawnData.param[i].Index;

            // Key 0 is added even when the monster cell is "None", so the entry always exists,
            // though it may be empty.
            spawnData.SpawnList.Add(0, new List<SPAWN_MONSTER_DATA>());

            if (!csvRandomDungeonSpawnData.param[i].MonsterIndex1.Equals("None"))
            {
                var data = csvRandomDungeonSpawnData.param[i].MonsterIndex1.Split(',');
                // Each listed index becomes its own entry with Count 1, so a repeated index such
                // as "101,101" gives two separate entries rather than one with Count 2.
                for (int j = 0, nLength = data.Length; j < nLength; j++)
                {
                    SPAWN_MONSTER_DATA spawn_monster_data = new SPAWN_MONSTER_DATA();
                    spawn_monster_data.Index = int.Parse(data[j]);
                    spawn_monster_data.Count = 1;
                    spawnData.SpawnList[0].Add(spawn_monster_data);
                }
            }



            spawnData.Exp = csvRandomDungeonSpawnData.param[i].Exp;

            m_randomDungeonSpawnData.Add(spawnData);
        }
    }
}
