/*
 * Unity asset of monster rows that MonsterDB.Load turns into MONSTER_DATA objects, one per row in
 * list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterTable : ScriptableObject
{
	[SerializeField]
	public List<Param> param = new List<Param>();

	[System.Serializable]
	public class Param
	{
        public int Index;
		public string MonsterName;
		public int ClassType;
        public string PrefabName;
        public int Atk;
        public int Def;
        public int Hp;
        public float AtkDelay;
        public float AtkDistance;
        public float MoveSpeed;
        /// <summary>
        /// Flag column: MonsterDB.Load treats only 1 as a boss and any other value as not.
        /// </summary>
        public int Boss;
        public int DropIndex;  // 아이템 드랍 인덱스
        public int DropGold;   // 골드 보상
        public int Exp;
    }
}
