/*
 * Unity asset of NPC quest rows, keeping quest index and level columns as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class NPCQuestTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();
	
	[System.Serializable]
	public class Param
	{
		public int Index;
		public string QuestIndex;
		public string Level;
	}
}
