/*
 * Loads two tables in turn. GachaTable rows become GACHA_DATA, with lists of item group indices
 * and their percents. GachaItemGroupTable rows become GACHA_ITEM_GROUP_DATA, with lists of item
 * indices and counts. Both stored lists are cleared at the start of Load, and the first table is
 * read fully before the second is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GACHA_DATA
{
	public ObscuredInt Index;
	public List<ObscuredInt> ItemGroupIndex = new List<ObscuredInt>();
	public List<ObscuredInt> ItemGroupPercent = new List<ObscuredInt>();
}

public class GACHA_ITEM_GROUP_DATA
{
	public ObscuredInt Index;
	public List<ObscuredInt> ItemIndex = new List<ObscuredInt>();
	public List<ObscuredInt> ItemCount =new List<ObscuredInt>();
}

public class GachaDB : MonoBehaviour 
{
	private List<GACHA_DATA> m_gachaData = new List<GACHA_DATA>();
	public List<GACHA_DATA> GACHA_DATA {  get{ return m_gachaData; } }

	private List<GACHA_ITEM_GROUP_DATA> m_gachaItemGroupData = new List<GACHA_ITEM_GROUP_DATA>();
	public List<GACHA_ITEM_GROUP_DATA> GACHA_ITEM_GROUP_DATA {  get{ return m_gachaItemGroupData; } }
	
	public void Load()
	{
		m_gachaData.Clear();
		m_gachaItemGroupData.Clear();
		
		GachaTable gachaTable = Resources.Load<GachaTable>(ResourcePath.PATH_RESOURCE_TABLE + "GachaTable");
		
		int cnt = gachaTable.param.Count;
		
		for(int i = 0; i < cnt; i++)
		{
			GACHA_DATA data = new GACHA_DATA();
			data.Index = gachaTable.param[i].Index;
			
			if(!gachaTable.param[i].ItemGroupIndex.Equals("None"))
			{
				string[] value = gachaTable.param[i].ItemGroupIndex.Split(',');
				
				for(int p = 0; p < value.Length; p++)
				{
					data.ItemGroupIndex.Add(int.Parse(value[p]));
				}
				
				// ItemGroupPercent is split on its own, so its length matches ItemGroupIndex only
				// when both columns list the same number of entries.
				value = gachaTable.param[i].ItemGroupPercent.Split(',');
				
				for(int p = 0; p < value.Length; p++)
				{
					data.ItemGroupPercent.Add(int.Parse(value[p]));
				}
			}
			
			m_gachaData.Add(data);
		}
		
		GachaItemGroupTable itemTable = Resources.Load<GachaItemGroupTable>(ResourcePath.PATH_RESOURCE_TABLE + "GachaItemGroupTable");
		
		cnt = itemTable.param.Count;
		
		for(int i = 0; i < cnt; i++)
		{
			GACHA_ITEM_GROUP_DATA data = new GACHA_ITEM_GROUP_DATA();	
			data.Index = itemTable.param[i].Index;
			
			if(!itemTable.param[i].ItemIndex.Equals("None"))
			{				
				string[] itemIndex = itemTable.param[i].ItemIndex.Split(',');
				
				for(int p = 0; p < itemIndex.Length; p++)
				{
					data.ItemIndex.Add(int.Parse(itemIndex[p]));
				}
				
				// A count column containing "Count1" gives every item a count of 1, e.g. items
				// "11,12,13" get counts [1,1,1]; otherwise the counts are parsed from the column.
				if(itemTable.param[i].ItemCount.Contains("Count1")){
					for(int p = 0; p < itemIndex.Length; p++){
						data.ItemCount.Add(1);
					}
				}else{
					// itemIndex is reused here for the count strings, since the item indices were
					// already stored above.
					itemIndex = itemTable.param[i].ItemCount.Split(',');
					
					for(int p = 0; p < itemIndex.Length; p++)
					{
						data.ItemCount.Add(int.Parse(itemIndex[p]));
					}
				}
			}
			
			m_gachaItemGroupData.Add(data);
		}
	}
}
