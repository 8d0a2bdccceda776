/*
 * Unity asset of lobby item rows; ItemDB.Load splits GetItem and GetItemCount on commas unless
 * they contain the None marker.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class LobbyUseItemTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();
	
	[System.Serializable]
	public class Param
	{
		public int Index;
        public int Type;
		public string GetItem;
		public string GetItemCount;
	}
}
