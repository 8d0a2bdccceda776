/*
 * Builds the NPC and NPC-quest lists from two table assets loaded through Resources, turning each
 * row into an NPC_DATA or NPC_QUEST_DATA. Load clears both lists first, so calling it again
 * replaces the contents instead of appending. Callers reach the lists directly through the two
 * properties.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class NpcDB
{
    List<NPC_DATA> m_npcData = new List<NPC_DATA>();
    List<NPC_QUEST_DATA> m_npcQuestData = new List<NPC_QUEST_DATA>();


    public List<NPC_DATA> NPC_DATA { get { return m_npcData; } }
    public List<NPC_QUEST_DATA> NPC_QUEST_DATA { get { return m_npcQuestData; } }


    public void Load()
    {
        m_npcData.Clear();
        m_npcQuestData.Clear();


        // Resources.Load returns null when the asset is missing, which would make the param access
        // below throw.
        var csvNpcData = Resources.Load<NPCTable>(ResourcePath.PATH_RESOURCE_TABLE + "NPCTable");
        var csvNpcQuestData = Resources.Load<NPCQuestTable>(ResourcePath.PATH_RESOURCE_TABLE + "NPCQuestTable");


        int nSize = csvNpcData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            NPC_DATA npcData = new NPC_DATA();
            npcData.Index = csvNpcData.param[i].Index;
            npcData.Type = (NPC_TYPE)csvNpcData.param[i].Type;
            npcData.Value = csvNpcData.param[i].Value;
            npcData.NpcName = StringManager.ParseString(csvNpcData.param[i].NpcName);
            // Each comma-separated piece becomes one chat line, e.g. "Hi,Bye" gives two entries;
            // an empty cell still yields one empty entry.
            var str = csvNpcData.param[i].NpcChat.Split(',');
            for (int j = 0; j < str.Length; j++)
            {
                npcData.NpcChat.Add(str[j]);
            }
            m_npcData.Add(npcData);
        }

        nSize = csvNpcQuestData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            NPC_QUEST_DATA npcQuestData = new NPC_QUEST_DATA();
            npcQuestData.Index = csvNpcQuestData.param[i].Index;
            // A "None" cell leaves both quest lists empty. Otherwise QuestIndex and Level are
            // parsed as parallel lists, e.g. "3,7" and "1,5" give [3,7] and [1,5]; their lengths
            // are not compared.
            if (!csvNpcQuestData.param[i].QuestIndex.Equals("None"))
            {
                var data = csvNpcQuestData.param[i].QuestIndex.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    npcQuestData.QuestIndex.Add(int.Parse(data[j]));
                }

                data = csvNpcQuestData.param[i].Level.Split(',');
                for (int j = 0; j < data.Length; j++)
                {
                    npcQuestData.QuestLevel.Add(int.Parse(data[j]));
                }
            }
            m_npcQuestData.Add(npcQuestData);
        }
    }
}
