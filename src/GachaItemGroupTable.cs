/*
 * Unity asset that holds gacha item group rows as a serialized list; each row pairs an Index with
 * item and count columns stored as text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class GachaItemGroupTable : ScriptableObject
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
