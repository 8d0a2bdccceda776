/*
 * Unity asset of per-level rows with maximum experience, stamina and a match monster column stored
 * as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;


public class UserLevelTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();
	
	[System.Serializable]
	public class Param
	{
		public int Level;
		public int MaxExp;
		public int Stamina;
		public string MatchMonster;
	}
}
