/*
 * Loads GetItemTable rows into GET_ITEM_DATA. The type code is cast to GET_ITEM_TYPE, the
 * comma-separated item indices are parsed, and the count column supplies a min/max range. Rows
 * whose ItemIndex is "None" keep an empty list, and their minCount, maxCount and Time stay at
 * their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GET_ITEM_DATA
{
	public ObscuredInt Index;
	public GET_ITEM_TYPE GetItemType;
	public List<ObscuredInt> ItemIndex = new List<ObscuredInt>();
	public ObscuredInt minCount;
	public ObscuredInt maxCount;
	public ObscuredInt Time;
}

public class GetItemDB : MonoBehaviour 
{
	private List<GET_ITEM_DATA> m_getItemData = new List<GET_ITEM_DATA>();
	public List<GET_ITEM_DATA> GET_ITEM_DATA {  get{ return m_getItemData; } }
	
	public void Load()
	{
		m_getItemData.Clear();
		
		GetItemTable table = Resources.Load<GetItemTable>(ResourcePath.PATH_RESOURCE_TABLE + "GetItemTable");
		for(int i = 0; i < table.param.Count; i++)
		{
			GET_ITEM_DATA data = new GET_ITEM_DATA();
			data.Index = table.param[i].Index;
			data.GetItemType = (GET_ITEM_TYPE)table.param[i].Type;
			
			if(!table.param[i].ItemIndex.Equals("None"))
			{
				string[] itemIndex = table.param[i].ItemIndex.Split(',');
				
				for(int j = 0; j < itemIndex.Length; j++)
				{
					// Empty pieces are skipped, so "3,5," yields [3, 5].
					if(!itemIndex[j].Equals(string.Empty))
						data.ItemIndex.Add(int.Parse(itemIndex[j]));
				}

                itemIndex = table.param[i].ItemCount.Split(',');

				// ItemCount must hold at least two comma parts, read as min then max; e.g. "2,6"
				// gives minCount 2 and maxCount 6.
				data.minCount = int.Parse(itemIndex[0]);
				data.maxCount = int.Parse(itemIndex[1]);

				data.Time = table.param[i].Time;
			}
			
			m_getItemData.Add(data);
		}
	}
}
