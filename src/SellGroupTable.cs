/*
 * Unity asset of sell group rows, each with item index and count columns kept as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class SellGroupTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public string ItemIndex;
		public string ItemCount;
	}
}
