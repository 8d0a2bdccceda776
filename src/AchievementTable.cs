/*
 * Serialized achievement rows holding ints and comma-separated reward strings (or "None"),
 * converted by AchievementDB.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public bool First;
		public int Type;
		public int TermsType;
		public int NextIndex;
		public int ValueIndex;
		public int Count;
		public string RewardType;
		public string RewardIndex;
		public string RewardCount;
	}
	
	public List<Param> param = new List<Param>();
}
