/*
 * Serialized compose rows: type, percent, produced ID and count, and three material ID/count
 * slots; ComposeDB skips any slot whose ID is zero or less.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComposeTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public int Type;
		public int Percent;
		public int ComposeID;
		public int ComposeCount;
		public int MaterialID_1;
		public int MaterialCount_1;
		public int MaterialID_2;
		public int MaterialCount_2;
		public int MaterialID_3;
		public int MaterialCount_3;
	}
	
	public List<Param> param = new List<Param>();
}
