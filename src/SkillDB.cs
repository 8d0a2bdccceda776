/*
 * Defines SKILL_DATA and fills a list of it from the skill table asset, one entry per row. Most
 * columns are copied as they are. Enum columns are cast, and the damage percent and the two effect
 * values are divided by 10 on load. Load clears the list first, so a reload replaces its contents.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class SKILL_DATA
{
    public ObscuredInt Index;                                               // 인덱스
    public ObscuredInt SkillIndex;                                          // 스킬 인덱스
    public JOB_TYPE JobType;                                                // 직업 타입
    public SKILL_CLASS SkillClass;                                          // 스킬 분류
    public ObscuredInt Level;                                               // 레벨
    public ObscuredString Name;                                             // 이름
    public ObscuredString TextureName;
    public ObscuredString PrefabName;                                       // 프리팹 이름
    public ObscuredInt MissileCount;                                        // 미사일 걔수
    public ObscuredInt ContinuousCount;                                     // 연속공격 개수
    public ObscuredInt HitCount;                                            // 몇번 공격
    public SKILL_EFFECT_TYPE EffectType;                                    // 기술 효과
    /// <summary>
    /// Stored as the table value divided by 10, e.g. 150 in the table becomes 15.
    /// </summary>
    public ObscuredFloat DamagePercent;                                     // 데미지 전환율
    /// <summary>
    /// Both effect values are also divided by 10 on load, e.g. 25 becomes 2.5.
    /// </summary>
    public ObscuredFloat EffectValue1;                                      // 기술 효과 값1
    public ObscuredFloat EffectValue2;                                      // 기술 효과 값2
    public ObscuredFloat Range;                                             // 데미지 적용 범위
    public ObscuredFloat FirstCoolTime;                                     // 최초 지속시간
    public ObscuredFloat CoolTime;                                          // 쿨타임
    public ObscuredFloat OffsetY;                                           // y축 오프셋
    public ObscuredFloat ColliderSize;                                      // 콜라이더 사이즈
    public ObscuredInt Energy;                                              // 소모량
    public ObscuredString Comment;                                          // 코멘트
}

public class SkillDB
{
    /// <summary>
    /// Exposed directly by the SKILL_DATA property. Load refills this same list instance, so
    /// references that callers already hold see the new rows.
    /// </summary>
    List<SKILL_DATA> m_skillData = new List<SKILL_DATA>();

    public List<SKILL_DATA> SKILL_DATA { get { return m_skillData; } }

    public void Load()
    {
        m_skillData.Clear();

        var skillTable = Resources.Load<SkillTable>(ResourcePath.PATH_RESOURCE_TABLE + "SkillTable");

        int count = skillTable.param.Count;
        for (int i = 0; i < count; i++)
        {
            SKILL_DATA data = new SKILL_DATA();
            data.Index = skillTable.param[i].index;
            data.SkillIndex = skillTable.param[i].skillIndex;
            // JobType comes from the classType column, and EffectType below comes from skillType;
            // the column names differ from the field names.
            data.JobType = (JOB_TYPE)skillTable.param[i].classType;
            data.SkillClass = (SKILL_CLASS)skillTable.param[i].skillClass;
            data.Name = skillTable.param[i].name;
            data.TextureName = skillTable.param[i].TextureName;
            data.PrefabName = skillTable.param[i].PrefabName;
            data.Level = skillTable.param[i].level;
            data.MissileCount = skillTable.param[i].missileCount;
            data.ContinuousCount = skillTable.param[i].continuousCount;
            data.HitCount = skillTable.param[i].hitCount;
            data.EffectType = (SKILL_EFFECT_TYPE)skillTable.param[i].skillType;
            // Dividing by the float 10f yields a float even for integer columns, e.g. 155 becomes
            // 15.5.
            data.DamagePercent = skillTable.param[i].damagePercent / 10f;
            data.EffectValue1 = skillTable.param[i].effectValue1 / 10f;
            data.EffectValue2 = skillTable.param[i].effectValue2 / 10f;
            // Range, the cool times, offset and collider size are copied without scaling, unlike
            // the three values above.
            data.Range = skillTable.param[i].range;
            data.FirstCoolTime = skillTable.param[i].firstCoolTime;
            data.CoolTime = skillTable.param[i].coolTime;
            data.OffsetY = skillTable.param[i].offsetY;
            data.ColliderSize = skillTable.param[i].colliderSize;
            data.Energy = skillTable.param[i].energy;
            data.Comment = skillTable.param[i].Comment;
            
            m_skillData.Add(data);
        }
    }
}
