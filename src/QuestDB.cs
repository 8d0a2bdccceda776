using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the quest table into QUEST_DATA entries, clearing any earlier load first.
/// </summary>
public class QuestDB
{
    List<QUEST_DATA> m_dayQuestData = new List<QUEST_DATA>();

    public List<QUEST_DATA> QUEST_DATA { get { return m_dayQuestData; } }

    public void Load()
    {
        m_dayQuestData.Clear();

        var csvDayQuestData = Resources.Load<QuestTable>(ResourcePath.PATH_RESOURCE_TABLE + "QuestTable");


        int nSize = csvDayQuestData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            QUEST_DATA questDay = new QUEST_DATA();
            questDay.Index = csvDayQuestData.param[i].Index;
            questDay.QuestType = (QUEST_TYPE)csvDayQuestData.param[i].QuestType;
            questDay.MissionType = (MISSION_TYPE)csvDayQuestData.param[i].Type;
            questDay.ItemIndex = csvDayQuestData.param[i].ItemIndex;
            questDay.Count = csvDayQuestData.param[i].Count;

            // A "None" reward type skips all three reward columns, so the quest has no rewards.
            if (!csvDayQuestData.param[i].RewardType.Equals("None"))
            {
                var data = csvDayQuestData.param[i].RewardType.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    questDay.RewardType.Add((REWARD_TYPE)(int.Parse(data[j])));
                }

                // Type, id and count lists are read in parallel: reward k is RewardType[k],
                // RewardIndex[k] and RewardCount[k], so each column needs the same entry count.
                data = csvDayQuestData.param[i].RewardId.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    questDay.RewardIndex.Add(int.Parse(data[j]));
                }

                data = csvDayQuestData.param[i].RewardCount.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    questDay.RewardCount.Add(int.Parse(data[j]));
                }
            }
            m_dayQuestData.Add(questDay);
        }
    }
}
