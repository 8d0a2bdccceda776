/*
 * Unity asset of name title rows with three fixed type and value column pairs; NameTitleDB.Load
 * drops any pair whose value is not positive.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class NameTitleTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param> ();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public string Name;
		public int EffectType_1;
		public int EffectValue_1;
		public int EffectType_2;
		public int EffectValue_2;
		public int EffectType_3;
		public int EffectValue_3;
	}
}
