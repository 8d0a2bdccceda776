/*
 * Unity asset of per-level rows giving a maximum experience and a name for fishing and for
 * composing.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class UserETCLevelTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int Level;
		public int FishingMaxExp;
		public string FishingName;
		public int ComposeMaxExp;
		public string ComposeName;
	}
}
