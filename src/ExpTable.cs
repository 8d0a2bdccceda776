/*
 * Serialized level rows, each pairing a level with its maxExp, read by ExpDB.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int level;
		public int maxExp;
	}
	
	public List<Param> param = new List<Param>();
}
