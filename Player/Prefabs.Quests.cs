// The quest and achievement windows: QuestUI (UI_Quest, rows UI_QuestItem), NpcQuestUI (UI_NpcQuest)
// and AchievementUI (UI_AchievementPanel, rows UI_AchievementItem); rewards show in item slots.
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterQuests()
    {
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "QuestUI", QuestWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "NpcQuestUI", NpcQuestWindow);
        EngineHost.RegisterPrefab(ResourcePath.PATH_RESOURCE_UI_WINDOW + "AchievementUI", AchievementWindow);
    }

    /// <summary>
    /// The quest window: daily / normal tabs, the list of quests and the chosen quest's detail
    /// (type, requester, goal, progress, rewards, the finish button and its clear mark).
    /// </summary>
    static GameObject QuestWindow()
    {
        UI_Quest quest = Window<UI_Quest>(UIManager.WindowState.Quest);
        GameObject go = quest.gameObject;
        quest.m_spriteBtn = new[] { TabButton(go, "btn_daily"), TabButton(go, "btn_normal") };
        quest.m_scrollView = ScrollView(go);
        quest.m_objItem = QuestItem(go);
        quest.m_labelType = Scenes.Label(go, "label_type");
        quest.m_labelReqeust = Scenes.Label(go, "label_request");
        quest.m_labelName = Scenes.Label(go, "label_goal");
        quest.m_labelCount = Scenes.Label(go, "label_progress");
        quest.m_grid = GridInScrollView(go);
        quest.m_objGetItem = EquipItem(go, "reward_item", false).gameObject;
        quest.m_objClear = Scenes.Node(go, "clear", false);
        quest.m_spriteFinishBtn = Scenes.Add<UISprite>(go, "btn_finish");
        AddCloseButton(go);
        return go;
    }

    /// <summary>A quest row (inactive template): name, progress, rewards, clear and selection marks.</summary>
    static GameObject QuestItem(GameObject parent)
    {
        UI_QuestItem item = Scenes.Add<UI_QuestItem>(parent, "QuestItem", false);
        item.gameObject.AddComponent<UIWidget>().height = 100;
        item.m_labelName = Scenes.Label(item.gameObject, "label_questName");
        item.m_labelCount = Scenes.Label(item.gameObject, "label_questCount");
        item.m_grid = Scenes.Add<UIGrid>(item.gameObject, "grid_reward");
        item.m_objItem = EquipItem(item.gameObject, "reward_item", false).gameObject;
        item.m_objClear = Scenes.Node(item.gameObject, "clear", false);
        item.m_objFxSelect = Scenes.Node(item.gameObject, "select_fx", false);
        return item.gameObject;
    }

    /// <summary>
    /// The Quest NPC's offer: requester, goal and rewards; m_objEnable holds the accept button,
    /// m_objQuest the hand-in one.
    /// </summary>
    static GameObject NpcQuestWindow()
    {
        UI_NpcQuest npcQuest = Window<UI_NpcQuest>(UIManager.WindowState.NpcQuest);
        GameObject go = npcQuest.gameObject;
        npcQuest.m_labelNpcName = Scenes.Label(go, "label_npcName");
        npcQuest.m_labelComment = Scenes.Label(go, "label_comment");
        npcQuest.m_grid = GridInScrollView(go);
        npcQuest.m_objItem = EquipItem(go, "reward_item", false).gameObject;
        npcQuest.m_objEnable = Scenes.Node(go, "btn_accept", false);
        npcQuest.m_objQuest = Scenes.Node(go, "btn_handIn", false);
        AddCloseButton(go);
        return go;
    }

    /// <summary>The achievement window: battle / cash / normal tabs over the list of achievements.</summary>
    static GameObject AchievementWindow()
    {
        UI_AchievementPanel panel = Window<UI_AchievementPanel>(UIManager.WindowState.Achievement);
        GameObject go = panel.gameObject;
        panel.m_spriteBtn = new[] { TabButton(go, "btn_battle"), TabButton(go, "btn_cash"), TabButton(go, "btn_normal") };
        panel.m_scrollView = ScrollView(go);

        UI_AchievementItem item = Scenes.Add<UI_AchievementItem>(go, "AchievementItem", false);
        item.gameObject.AddComponent<UIWidget>().height = 100;
        item.m_labelTitle = Scenes.Label(item.gameObject, "label_title");
        item.m_labelCount = Scenes.Label(item.gameObject, "label_progress");
        item.m_grid = Scenes.Add<UIGrid>(item.gameObject, "grid_reward");
        item.m_objItem = EquipItem(item.gameObject, "reward_item", false).gameObject;
        panel.m_objItem = item.gameObject;
        AddCloseButton(go);
        return go;
    }
}
