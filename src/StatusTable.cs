/*
 * Unity asset of status rows, each giving one float value per class (Knight, Archer, Wizard) plus
 * a sprite name and comment.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;

public class StatusTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param> ();

	[System.Serializable]
	public class Param
	{
		public int Index;
		public float Knight_Value;	
		public float Archer_Value;
		public float Wizard_Value;
		public string SpriteName;
		public string Comment;
	}
}
