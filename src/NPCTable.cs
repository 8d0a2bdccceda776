/*
 * Unity asset of NPC rows; each holds a numeric type and value plus the NPC name and chat as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class NPCTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param> ();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public int Type;
		public int Value;
		public string NpcName;
		public string NpcChat;
	}
}
