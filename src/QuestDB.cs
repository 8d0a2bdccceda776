/*
 * Loads the quest table asset and turns each row into a QUEST_DATA, casting type columns to enums
 * and splitting the reward columns into lists. Load clears the list first, so a reload replaces
 * earlier rows.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class QuestDB
{
    List<QUEST_DATA> m_questData = new List<QUEST_DATA>();

    public List<QUEST_DATA> QUEST_DATA { get { return m_questData; } }

    public void Load()
    {
        m_questData.Clear();

        var csvQuestData = Resources.Load<QuestTable>(ResourcePath.PATH_RESOURCE_TABLE + "QuestTable");


        int nSize = csvQuestData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            QUEST_DATA questData = new QUEST_DATA();
            questData.Index = csvQuestData.param[i].Index;
            questData.QuestType = (QUEST_TYPE)csvQuestData.param[i].QuestType;
            // MissionType is read from the table's Type column.
            questData.MissionType = (MISSION_TYPE)csvQuestData.param[i].Type;
            questData.ItemIndex = csvQuestData.param[i].ItemIndex;
            questData.Count = csvQuestData.param[i].Count;

            // Only RewardType is checked for "None". When it is not "None", RewardId and
            // RewardCount must also hold comma-separated integers, and all three are parsed as
            // parallel lists, e.g. "1,2", "100,5" and "10,1".
            if (!csvQuestData.param[i].RewardType.Equals("None"))
            {
                var data = csvQuestData.param[i].RewardType.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    questData.RewardType.Add((REWARD_TYPE)(int.Parse(data[j])));
                }

                data = csvQuestData.param[i].RewardId.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    questData.RewardIndex.Add(int.Parse(data[j]));
                }

                data = csvQuestData.param[i].RewardCount.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    questData.RewardCount.Add(int.Parse(data[j]));
                }
            }
            m_questData.Add(questData);
        }
    }
}
