/*
 * Unity asset that ItemDB.Load reads into USE_ITEM_DATA; Effect is cast to USE_ITEM_TYPE and
 * Percent becomes a flag set only for 1.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class UseItemTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param> ();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public int Effect;
		public int EffectValue;
		public int Percent;
		public int Time;
	}
}
