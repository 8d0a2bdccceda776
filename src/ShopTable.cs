/*
 * Unity asset of shop rows pairing a sell index column with a percent column, both stored as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class ShopTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();
	
	[System.Serializable]
	public class Param
	{
		public int Index;
		public string SellIndex;
		public string Percent;
	}
}
