/*
 * Unity asset of random dungeon rows, each with a monster index column stored as text and an
 * experience value.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class RandomDungeonSpawnTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public string MonsterIndex1;
		public int Exp;
	}
}
