/*
 * Serialized drop rows pairing an index with comma-separated item indices and matching percents.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public string ItemIndex;
		public string ItemPercent;
	}
	
	public List<Param> param = new List<Param>();
}
