/*
 * Unity asset of quest rows: numeric type, item and count columns, plus reward type, id and count
 * columns kept as text.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestTable : ScriptableObject
{
    [SerializeField]
    public List<Param> param = new List<Param>();

    [System.Serializable]
    public class Param
    {
        public int Index;
        public int QuestType;
        public int Type;
        public int ItemIndex;
        public int Count;
        public string RewardType;
        public string RewardId;
        public string RewardCount;
    }
}
