/*
 * Serialized cash shop rows: a type, buy type, buy price, value and sprite name per index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CashShopTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public int Type;
		public int BuyType;
		public int BuyPrice;
		public int Value;
		public string SpriteName;
	}
	
	public List<Param> param = new List<Param>();
}
