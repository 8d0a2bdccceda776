/*
 * Loads CarriageSpawnTable into one SPAWN_DATA per row. Each row has four
 * MonsterIndex/MonsterCount column pairs of comma lists, and the p-th entry of every pair goes
 * into SpawnList key p. Each key therefore gathers the monsters from all four columns at that
 * position. Exp is copied last. Load clears the list first, so a second call rebuilds the list
 * instead of appending to it.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CarriageSpawnDB
{
	private List<SPAWN_DATA> m_carriageSpawnData = new List<SPAWN_DATA> ();
	public List<SPAWN_DATA> CARRIAGE_SPAWN_DATA { 
		get { return m_carriageSpawnData; }
	}
	
	public void Load () 
	{
		m_carriageSpawnData.Clear ();
		
		CarriageSpawnTable table = Resources.Load<CarriageSpawnTable> (ResourcePath.PATH_RESOURCE_TABLE + "CarriageSpawnTable");
		for (int i = 0; i < table.param.Count; i++) {
			SPAWN_DATA data = new SPAWN_DATA ();
			data.Index = table.param [i].Index;
			
			// Only this first pair creates SpawnList keys; if MonsterIndex1 is "None", the
			// dictionary stays empty.
			if(!table.param[i].MonsterIndex1.Equals("None"))
			{				
				string[] monsterIndex = table.param[i].MonsterIndex1.Split (',');
				string[] monsterCount = table.param[i].MonsterCount1.Split (',');
				for(int p = 0; p < monsterIndex.Length; p++)
				{
					if(!data.SpawnList.ContainsKey(p))
					{
						data.SpawnList.Add(p, new List<SPAWN_MONSTER_DATA>());
					}
					
					SPAWN_MONSTER_DATA monsterData = new SPAWN_MONSTER_DATA();
					// Counts are read at the same position as indices, so MonsterCount1 needs at
					// least as many comma entries as MonsterIndex1.
					monsterData.Index = int.Parse(monsterIndex[p]);
					monsterData.Count = int.Parse(monsterCount[p]);
					
					data.SpawnList[p].Add(monsterData);
				}
			}
			
			// Columns 2 to 4 only add to keys made by column 1, so each needs column 1 to be
			// non-None with at least as many entries; e.g. column 1 "3,4" and column 2 "7" put
			// monster 7 in key 0 beside monster 3.
			if(!table.param[i].MonsterIndex2.Equals("None"))
			{
				string[] monsterIndex = table.param[i].MonsterIndex2.Split (',');
				string[] monsterCount = table.param[i].MonsterCount2.Split (',');
				for(int p = 0; p < monsterIndex.Length; p++)
				{				
					SPAWN_MONSTER_DATA monsterData = new SPAWN_MONSTER_DATA();
					monsterData.Index = int.Parse(monsterIndex[p]);
					monsterData.Count = int.Parse(monsterCount[p]);
					
					data.SpawnList[p].Add(monsterData);
				}
			}
			
			if(!table.param[i].MonsterIndex3.Equals("None"))
			{
				
				string[] monsterIndex = table.param[i].MonsterIndex3.Split (',');
				string[] monsterCount = table.param[i].MonsterCount3.Split (',');
				for(int p = 0; p < monsterIndex.Length; p++)
				{				
					SPAWN_MONSTER_DATA monsterData = new SPAWN_MONSTER_DATA();
					monsterData.Index = int.Parse(monsterIndex[p]);
					monsterData.Count = int.Parse(monsterCount[p]);
					
					data.SpawnList[p].Add(monsterData);
				}
			}
			
			if(!table.param[i].MonsterIndex4.Equals("None"))
			{				
				string[] monsterIndex = table.param[i].MonsterIndex4.Split (',');
				string[] monsterCount = table.param[i].MonsterCount4.Split (',');
				for(int p = 0; p < monsterIndex.Length; p++)
				{				
					SPAWN_MONSTER_DATA monsterData = new SPAWN_MONSTER_DATA();
					monsterData.Index = int.Parse(monsterIndex[p]);
					monsterData.Count = int.Parse(monsterCount[p]);
					
					data.SpawnList[p].Add(monsterData);
				}
			}
			
			data.Exp = table.param[i].Exp;
			
			m_carriageSpawnData.Add (data);
		}
	}
}
