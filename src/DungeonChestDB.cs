/*
 * Loads DungeonChestTable into DUNGEON_CHEST_DATA entries, each with a grade and a list of
 * CHEST_DATA (item, count, percent) triples parsed from three comma-separated columns read side by
 * side.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CHEST_DATA
{
	public ObscuredInt Index;
	public ObscuredInt Count;
	public ObscuredInt Percent;
}

public class DUNGEON_CHEST_DATA
{
	public ObscuredInt Index;
	public ObscuredInt Grade;
	public List<CHEST_DATA> ChestData;
}

public class DungeonChestDB 
{
	public  List<DUNGEON_CHEST_DATA> m_dungeonChestData = new List<DUNGEON_CHEST_DATA>();

	public void Load()
	{
		m_dungeonChestData.Clear();
		
		DungeonChestTable table = Resources.Load<DungeonChestTable>(ResourcePath.PATH_RESOURCE_TABLE + "DungeonChestTable");
		for(int i = 0; i < table.param.Count; i++)
		{
			DUNGEON_CHEST_DATA data = new DUNGEON_CHEST_DATA();
			data.Index = table.param[i].Index;
			data.Grade = table.param[i].Grade;
			data.ChestData = new List<CHEST_DATA>();
			
			// There is no "None" check here, so every row must hold parseable numbers, and the
			// count and percent columns need at least as many entries as ItemId; e.g. "4,9",
			// "1,2", "70,30" gives (4,1,70) and (9,2,30).
			string[] itemId = table.param[i].ItemId.Split(',');
			string[] itemCount = table.param[i].ItemCount.Split(',');
			string[] itemPercent = table.param[i].ItemPercent.Split(',');
			
			for(int p = 0; p < itemId.Length; p++)
			{
				CHEST_DATA cData = new CHEST_DATA();
				cData.Index = int.Parse(itemId[p]);
				cData.Count = int.Parse(itemCount[p]);
				cData.Percent = int.Parse(itemPercent[p]);
				
				data.ChestData.Add(cData);
			}
			
			m_dungeonChestData.Add(data);
		}
	}
}
