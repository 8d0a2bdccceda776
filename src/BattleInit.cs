/*
 * Holds the battle setup in obscured types and fills itself from a PARSE_BattleInit, whose plain
 * ints convert implicitly to ObscuredInt. PARSE_BattleInit.Save makes the reverse copy, so the two
 * classes round-trip the same six fields.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleInit
{
    public JOB_TYPE BattleSelectCharacter;  // 전투 선택 캐릭터
    public DUNGEON_TYPE DungeonType;        // 던전 타입
    public ObscuredInt StageIndex;          // 전투 스테이지
    public ObscuredInt WaveCount;           // 웨이브 수
    public ObscuredInt[] PotionIndex = new ObscuredInt[3];   // 칼퀵 정보
    public Dictionary<JOB_TYPE, List<ObscuredInt>> JobSkill = new Dictionary<JOB_TYPE, List<ObscuredInt>>();    // 스킬 정보

    public void Save(PARSE_BattleInit _battleInit)
    {
        // Cleared first so that Add below does not throw on keys left over from an earlier Save.
        JobSkill.Clear();

        BattleSelectCharacter = _battleInit.BattleSelectCharacter;
        DungeonType = _battleInit.DungeonType;
        StageIndex = _battleInit.StageIndex;
        WaveCount = _battleInit.WaveCount;

        // Copies as many entries as this array holds (3), so the source array needs at least
        // three.
        for (int i = 0; i < PotionIndex.Length; i++)
        {
            PotionIndex[i] = _battleInit.PotionIndex[i];
        }

        foreach (var item in _battleInit.JobSkill)
        {
            // Each skill list is newly built, so later changes to the source lists do not reach
            // this object.
            JobSkill.Add(item.Key, new List<ObscuredInt>());

            for (int i = 0; i < item.Value.Count; i++)
            {
                JobSkill[item.Key].Add(item.Value[i]);
            }
        }
    }
}
