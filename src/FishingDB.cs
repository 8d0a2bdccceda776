/*
 * Loads FishTable rows into FISH_DATA, splitting the GetIndex, Percent and Exp columns into three
 * lists of ObscuredInt that match by position. The lists are created for every row, so a row with
 * no entries still has three empty lists rather than null ones.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class FISH_DATA
{
	public ObscuredInt Index;
	public List<ObscuredInt> GetItemIndex;
	public List<ObscuredInt> Percent;
	public List<ObscuredInt> Exp;
}

public class FishingDB 
{
	private List<FISH_DATA> m_fishData = new List<FISH_DATA>();
	public List<FISH_DATA> FISH_DATA {  get{ return m_fishData; } }
	
	public void Load()
	{
		m_fishData.Clear();
		
		FishTable table = Resources.Load<FishTable>(ResourcePath.PATH_RESOURCE_TABLE + "FishTable");
		for(int i = 0; i < table.param.Count; i++)
		{
			FISH_DATA data = new FISH_DATA();
			data.Index = table.param[i].Index;
			data.GetItemIndex = new List<ObscuredInt>();
			data.Percent = new List<ObscuredInt>();
			data.Exp = new List<ObscuredInt>();
			
			// Any GetIndex that contains "None", not only one equal to it, skips parsing.
			// Otherwise Percent and Exp are read at each GetIndex position, so they need at least
			// as many entries.
			if(!table.param[i].GetIndex.Contains("None"))
			{
				string[] getIndex = table.param[i].GetIndex.Split (',');
				string[] percent = table.param[i].Percent.Split (',');
				string[] exp = table.param[i].Exp.Split (',');
				
				for(int p = 0; p < getIndex.Length; p++)
				{
					int value = int.Parse(getIndex[p]);
					data.GetItemIndex.Add(value);
					
					value = int.Parse(percent[p]);
					data.Percent.Add(value);
					
					value = int.Parse(exp[p]);
					data.Exp.Add(value);
				}
			}
			
			m_fishData.Add(data);
		}
	}
}
