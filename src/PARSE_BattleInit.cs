/*
 * Plain-int mirror of BattleInit that copies values back out of its obscured fields, converting
 * ObscuredInt implicitly to int.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PARSE_BattleInit
{
    public JOB_TYPE BattleSelectCharacter;  // 전투 선택 캐릭터
    public DUNGEON_TYPE DungeonType;        // 던전 타입
    public int StageIndex;          // 전투 스테이지
    public int WaveCount;           // 웨이브 수
    public int[] PotionIndex = new int[3];   // 칼퀵 정보
    public Dictionary<JOB_TYPE, List<int>> JobSkill = new Dictionary<JOB_TYPE, List<int>>();    // 스킬 정보

    public void Save(BattleInit _battleInit)
    {
        // Cleared first so a repeated Save does not hit duplicate keys on Add.
        JobSkill.Clear();

        BattleSelectCharacter = _battleInit.BattleSelectCharacter;
        DungeonType = _battleInit.DungeonType;
        StageIndex = _battleInit.StageIndex;
        WaveCount = _battleInit.WaveCount;

        // Loops over this array's fixed length of 3, so the source must hold at least three potion
        // entries.
        for (int i = 0; i < PotionIndex.Length; i++)
        {
            PotionIndex[i] = _battleInit.PotionIndex[i];
        }

        foreach (var item in _battleInit.JobSkill)
        {
            JobSkill.Add(item.Key, new List<int>());

            for (int i = 0; i < item.Value.Count; i++)
            {
                JobSkill[item.Key].Add(item.Value[i]);
            }
        }
    }
}
