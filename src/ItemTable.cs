/*
 * Unity asset whose rows ItemDB.Load copies one by one into ITEM_DATA objects, keyed by Index.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class ItemTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param> ();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public string ItemName;
		public string ItemComment;
		/// <summary>
		/// Stored as a raw int; ItemDB.Load casts it to ITEM_TYPE, as it casts CashType to
		/// CASH_TYPE.
		/// </summary>
		public int ItemType;
		public int Grade;
        public int CashType;
		public int BuyCash;
		public int SellCash;
		public string SpriteName;
        public string PrefabName;
	}
}
