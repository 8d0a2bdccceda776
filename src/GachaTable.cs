/*
 * Unity asset holding a serialized list of gacha rows; each row keeps its item group indexes and
 * group percentages as text columns.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class GachaTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();
	
	[System.Serializable]
	public class Param
	{
		public int Index;
		public string ItemGroupIndex;
		public string ItemGroupPercent;
	}
}
