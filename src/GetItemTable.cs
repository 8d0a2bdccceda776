/*
 * Unity asset holding a serialized list of rows that pair a numeric type and time with item index
 * and count columns kept as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class GetItemTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public int Type;
		public string ItemIndex;
		public string ItemCount;
		public int Time;
	}
}
