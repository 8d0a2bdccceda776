/*
 * Serialized boss rows: two skill slots with cooldown, skill index and cast time, plus a summon
 * slot with cooldown, cast time, index and count.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossMonsterTable : ScriptableObject
{
    [System.Serializable]
    public class Param
	{
		public int Index;
		public float SkillCoolTime_1;
		public int SkillIndex_1;
		public float SkillCasting_1;
		public float SkillCoolTime_2;
		public int SkillIndex_2;
		public float SkillCasting_2;
		public float SummonCoolTime;
		public float SummonCasting;
		public int SummonIndex;
		public int SummonCount;
	}
	
	public List<BossMonsterTable.Param> param = new List<BossMonsterTable.Param>();
}
