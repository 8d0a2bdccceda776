/*
 * Unity asset of raid rows, each giving a boss monster index, a comment and an experience value.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class RaidSpawnTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param> ();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public int BossMonsterIndex;
		public string Comment;
		public int Exp;
	}
}
