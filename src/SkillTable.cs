/*
 * Unity asset of skill rows, each carrying a class type, skill index and level along with display,
 * damage, range, cooldown and collider values.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTable : ScriptableObject
{
    [SerializeField]
    public List<Param> param = new List<Param>();

    [System.Serializable]
    public class Param
    {
        /// <summary>
        /// Unity serializes these fields by their exact names, so renaming one loses the value
        /// already stored for that column in the asset.
        /// </summary>
        public int index;
        public int classType;
        public int skillIndex;
        public int level;
        public string name;
        public string TextureName;
        public string PrefabName;
        public int skillClass;
        public int skillType;
        public int missileCount;
        public int continuousCount;
        public int hitCount;    // 타격하는 횟수
        public float damagePercent;
        public float effectValue1;
        public float effectValue2;
        public float range;
        public float offsetY;
        public float firstCoolTime;
        public float coolTime;
        public float colliderSize;
        public int energy;
        public string Comment;
    }
}
