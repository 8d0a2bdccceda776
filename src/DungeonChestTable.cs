/*
 * Serialized chest rows: a grade plus comma-separated item IDs, counts and percents that
 * DungeonChestDB reads side by side.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonChestTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public int Grade;
		public string ItemId;
		public string ItemCount;
		public string ItemPercent;
	}
	
	public List<Param> param = new List<Param>();
}
