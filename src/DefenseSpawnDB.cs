/*
 * Defines the spawn records and loads DefenseSpawnTable into them. SPAWN_DATA holds an index, an
 * Exp value and a dictionary from spawn position to the monsters placed there. SPAWN_MONSTER_DATA
 * is one monster index with its count. Load clears its list, then for each row folds the four
 * comma-separated MonsterIndex/MonsterCount pairs into SpawnList, so that position p collects the
 * p-th entry of each pair.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SPAWN_DATA
{
	public ObscuredInt Index;
	public ObscuredInt Exp;
	/// <summary>
	/// Keys run from 0 to one less than the entry count of the first monster column; each key's
	/// list gets one monster from each non-None column.
	/// </summary>
	public Dictionary<int, List<SPAWN_MONSTER_DATA>> SpawnList = new Dictionary<int, List<SPAWN_MONSTER_DATA>>();
}

public class SPAWN_MONSTER_DATA
{
	public ObscuredInt Index;
	public ObscuredInt Count;
}

public class DefenseSpawnDB 
{
	private List<SPAWN_DATA> m_defenseSpawnList = new List<SPAWN_DATA> ();
	public List<SPAWN_DATA> DEFENSE_SPAWN_DATA { 
		get { return m_defenseSpawnList; }
	}
	
	public void Load () 
	{
		m_defenseSpawnList.Clear ();
		
		DefenseSpawnTable table = Resources.Load<DefenseSpawnTable> (ResourcePath.PATH_RESOURCE_TABLE + "DefenseSpawnTable");
		for (int i = 0; i < table.param.Count; i++) {
			SPAWN_DATA data = new SPAWN_DATA ();
			data.Index = table.param [i].Index;
			
			// Column 1 alone creates the keys; if it is "None", the later columns have no keys to
			// add to.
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
					// The index and count strings are split separately and read at the same
					// position, so each count column needs at least as many entries as its index
					// column.
					monsterData.Index = int.Parse(monsterIndex[p]);
					monsterData.Count = int.Parse(monsterCount[p]);
					
					data.SpawnList[p].Add(monsterData);
				}
			}
			
			// A key p must already exist for each entry, so this column may list no more monsters
			// than column 1; e.g. if column 1 is "3,4,5", this column can hold up to three.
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
			
			m_defenseSpawnList.Add (data);
		}
	}
}
