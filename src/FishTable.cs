/*
 * Serialized fishing rows: comma-separated obtainable indices, percents and exp values (or "None")
 * per index.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public string GetIndex;
		public string Percent;
		public string Exp;
	}
	
	public List<Param> param = new List<Param>();
}
