/*
 * Serialized defense spawn rows: four pairs of comma-separated monster index and count strings (or
 * "None") plus Exp, parsed by DefenseSpawnDB.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefenseSpawnTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index ;
		public string MonsterIndex1;
		public string MonsterCount1;
		public string MonsterIndex2;
		public string MonsterCount2;
		public string MonsterIndex3;
		public string MonsterCount3;
		public string MonsterIndex4;
		public string MonsterCount4;			

		public int Exp;
	}
	
	public List<Param> param = new List<Param>();
}
