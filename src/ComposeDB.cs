/*
 * Converts ComposeTable rows into COMPOSE_DATA records that hold their numbers as ObscuredInt.
 * Each row's three fixed material slots are packed into two lists that match by position. Empty
 * slots are dropped, so each list holds zero to three entries in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class COMPOSE_DATA
{
	public ObscuredInt Index;
	public COMPOSE_TYPE Type;
	public ObscuredInt Percent;
	public ObscuredInt ComposeID;
	public ObscuredInt ComposeCount;
	public List<ObscuredInt> MaterialID = new List<ObscuredInt>();
	public List<ObscuredInt> MaterialCount = new List<ObscuredInt>();
}

public class ComposeDB 
{
	private List<COMPOSE_DATA> m_composeData = new List<COMPOSE_DATA>();
	public List<COMPOSE_DATA> COMPOSE_DATA {  get{ return m_composeData; } }
	
	public void Load()
	{
		m_composeData.Clear();
		
		ComposeTable table = Resources.Load<ComposeTable>(ResourcePath.PATH_RESOURCE_TABLE + "ComposeTable");
		for(int i = 0; i < table.param.Count; i++)
		{
			COMPOSE_DATA data = new COMPOSE_DATA();
			data.Index = table.param[i].Index;
			data.Type = (COMPOSE_TYPE)table.param[i].Type;
			data.Percent = table.param[i].Percent;
			data.ComposeID = table.param[i].ComposeID;
			data.ComposeCount = table.param[i].ComposeCount;
			
			// A slot counts only when its ID is above zero; e.g. IDs 5, 0, 7 give MaterialID [5,
			// 7] and the counts from slots 1 and 3, which keeps both lists aligned.
			if(table.param[i].MaterialID_1 > 0)
			{
				data.MaterialID.Add(table.param[i].MaterialID_1);
				data.MaterialCount.Add(table.param[i].MaterialCount_1);
			}
			
			if(table.param[i].MaterialID_2 > 0)
			{
				data.MaterialID.Add(table.param[i].MaterialID_2);
				data.MaterialCount.Add(table.param[i].MaterialCount_2);
			}
			
			if(table.param[i].MaterialID_3 > 0)
			{
				data.MaterialID.Add(table.param[i].MaterialID_3);
				data.MaterialCount.Add(table.param[i].MaterialCount_3);
			}
			
			m_composeData.Add(data);
		}
	}
}
