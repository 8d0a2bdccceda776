/*
 * Unity asset of map rows; MapDB.Load copies each row into MAP_DATA, casting Type to MAP_TYPE.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTable : ScriptableObject
{
    [SerializeField]
    public List<Param> param = new List<Param>();

    [System.Serializable]
    public class Param
    {
        public int Index;
        public int Type;
        public int X;       // X   인덱스 
        public int Y;       // Y   인덱스
        public string Name;
        public string PrefabName;
    }
}
