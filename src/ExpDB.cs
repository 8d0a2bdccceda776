/*
 * Copies each ExpTable row, in table order, into an EXP_DATA that holds the level and its maxExp
 * as ObscuredInt. Load clears the list first, so a second call rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class EXP_DATA
{
	public ObscuredInt Level;
	public ObscuredInt MaxExp;
}

public class ExpDB 
{
	private List<EXP_DATA> m_expData = new List<EXP_DATA>();
	public List<EXP_DATA> EXP_DATA {  get{ return m_expData; } }
	
	public void Load()
	{
		m_expData.Clear();
		
		ExpTable table = Resources.Load<ExpTable>(ResourcePath.PATH_RESOURCE_TABLE + "ExpTable");
		for(int i = 0; i < table.param.Count; i++)
		{
			EXP_DATA data = new EXP_DATA();
			data.Level = table.param[i].level;
			data.MaxExp = table.param[i].maxExp;
			
			m_expData.Add(data);
		}
	}
}
