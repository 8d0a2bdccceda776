// Tests of the quests and achievements (J23 daily and normal quests, J24 NPC quests, J25
// achievements): a new user in the lobby taps through the windows; progress is put in the profile
// by the counters the other jobs call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a new user in the lobby and pushes quest progress through the UserData setters
/// before tapping the windows.
/// </summary>
public class QuestTests : GameTest
{
    /// <summary>A new user's profile, the game started and the lobby loaded.</summary>
    static UserData ToLobby()
    {
        Launch();
        // The Lobby is loaded directly, with no story pages or sign-in, and the three-second wait
        // lets the load finish.
        Play("tap LoadingManager.LoadScene Lobby", "wait 3");
        return UserData.Instance;
    }

    [Fact]
    public void J23_FinishedDailyQuestPaysOnceAndNormalQuestTakesItsItems()
    {
        UserData user = ToLobby();
        user.SetStamina(3);     // as battles cost it
        Play("tap UI_MainMenu.OnClickQuest", "tap UI_Quest.OnClickItem 3", "tap UI_Quest.OnClickFinish");
        // Daily quest 3 is not yet done, so its finish button is gray, and the stamina stays at 2,
        // the value each claimed reward below counts up from by one.
        Assert.True(((UI_Quest)Program.Find("UI_Quest")).m_spriteFinishBtn.isGray);
        Assert.Equal(2, (int)user.Stamina);

        user.SetDailyQuest(MISSION_TYPE.COLLECT, 1);     // as gathering counts it
        // Finish is tapped twice, and the asserted stamina 3 and gold 50 show that only one
        // payment was made.
        string screen = Play("tap UI_Quest.OnClickItem 3", "screen", "tap UI_Quest.OnClickFinish", "tap UI_Quest.OnClickFinish");
        Assert.Contains("label_progress: 1/1", screen);
        Assert.Equal(3, (int)user.Stamina);
        Assert.Equal(50, (int)user.Gold);
        Assert.True(user.DailyQuest.Find(q => q.Index == 3).Finish);

        user.SetNormalQuest(4, 8);
        // The quest's one required copy of item 2002 is given here; handing the quest in takes
        // that copy and pays 5 gems and one stamina.
        user.SetItemCount(2002, 1, true);
        screen = Play("tap UI_Quest.OnClickNormalQuest", "screen", "tap UI_Quest.OnClickFinish", "screen");
        Assert.Contains("label_request: 요청인 : 촌장", screen);
        Assert.Contains("label_progress: 1/1", screen);
        Assert.Equal(5, (int)user.Cash);
        Assert.Equal(4, (int)user.Stamina);
        Assert.Equal(0, user.GetItemCount(2002));
        Assert.Empty(user.NormalQuest);

        // The other four dailies claimed (quest index = mission type), the all-dailies quest pays.
        Play("tap UI_Quest.OnClickDailyQuest");
        // For these dailies the quest index equals the mission type, and a count of 3 completes
        // each one before it is claimed.
        foreach (int q in new[] { 1, 2, 4, 5 })
        {
            user.SetDailyQuest((MISSION_TYPE)q, 3);
            Play("tap UI_Quest.OnClickItem " + q, "tap UI_Quest.OnClickFinish");
        }
        // Daily 6 pays only once the other five are claimed, and its reward is one copy of item
        // 4001.
        Play("tap UI_Quest.OnClickItem 6", "tap UI_Quest.OnClickFinish");
        Assert.Equal(1, user.GetItemCount(4001));
    }

    [Fact]
    public void J24_NpcQuestIsRefreshedForFiveGemsAcceptedAndHandedIn()
    {
        UserData user = ToLobby();
        user.Cash = 100;
        // Holding the stick left for 1.6 seconds walks the hero to the Quest NPC.
        Play("set ControllerManager.JoyStick -1,0,0", "wait 1.6", "set ControllerManager.JoyStick 0,0,0");   // to the Quest NPC
        Play("tap UI_QuestEnter.OnClickQuestEnter");
        HashSet<int> offered = new HashSet<int>();
        for (int i = 0; i < 20; i++)
        {
            // The offer is read before each refresh, so the first offer is counted and the last
            // offer after the loop is not.
            offered.Add(user.GetNpcQuest(4).QuestIndex);
            Play("tap UI_NpcQuest.OnClickRefresh");
        }
        // Each of the 20 refreshes costs 5 gems, so the 100 gems given above run out exactly.
        Assert.Equal(0, (int)user.Cash);
        Assert.Equal(new[] { 7, 8, 9 }, offered.OrderBy(q => q));

        // The current offer, made by the twentieth refresh, is the quest accepted here.
        QUEST_DATA quest = DataManager.QuestDB.QUEST_DATA[user.GetNpcQuest(4).QuestIndex];
        Assert.Contains("퀘스트 수락했습니다.", Play("tap UI_NpcQuest.OnClickYes", "screen"));
        Assert.Equal((int)quest.Index, (int)user.NormalQuest[0].Index);
        Play("tap UI_QuestEnter.OnClickQuestEnter");
        // Handing the quest in before its items are held shows the unmet notice and keeps it
        // accepted.
        Assert.Contains("퀘스트 조건을 만족하지 못했습니다.", Play("tap UI_NpcQuest.OnClickYes", "screen"));

        user.SetItemCount(quest.ItemIndex, quest.Count, true);
        // Gold, gems and item 1001 are summed, so the check holds whichever of the three the
        // reward pays.
        int before = user.Gold + user.Cash + user.GetItemCount(1001);
        Play("tap UI_QuestEnter.OnClickQuestEnter");
        Assert.Contains("퀘스트 보상을 얻었습니다.", Play("tap UI_NpcQuest.OnClickYes", "screen"));
        Assert.Equal(before + quest.RewardCount[0], user.Gold + user.Cash + user.GetItemCount(1001));
        Assert.Equal(0, user.GetItemCount(quest.ItemIndex));
        Assert.Empty(user.NormalQuest);
        // A hand-in empties both the normal and the NPC quest lists.
        Assert.Empty(user.NpcQuest);
    }

    [Fact]
    public void J25_AchievementPaysOnceWhenItsCountIsReached()
    {
        UserData user = ToLobby();
        // With no battles counted, finish gives the unmet notice and pays nothing.
        Assert.Contains("조건에 맞지 않습니다.", Play("tap UI_MainMenu.OnClickAchievement", "tap UI_AchievementPanel.OnClickBattle", "tap UI_AchievementItem.OnClickFinish", "screen"));
        Assert.Equal(0, (int)user.Cash);

        user.SetCountBattleEnter(1);    // as a battle's start counts it
        // Re-tapping the battle tab rebuilds the rows so they show the new count, and the screen
        // is read both before and after the claim.
        string screen = Play("tap UI_AchievementPanel.OnClickBattle", "screen", "tap UI_AchievementItem.OnClickFinish", "screen");
        Assert.Contains("label_progress: 1/1", screen);
        Assert.Contains("업적 달성 !", screen);
        Assert.Contains("label_gem: 10", screen);
        // After the claim, the row moves to the chain's next step, which asks for five battle
        // entries.
        Assert.Contains("아무 전투나 5[-]회 입장하기", screen);
        Assert.Contains(1, user.Title.ConvertAll(t => (int)t));

        // This tap is on the next step, which has only 1 of its 5, so the 10 gems stay unchanged.
        Play("tap UI_AchievementItem.OnClickFinish");
        Assert.Equal(10, (int)user.Cash);
    }

    [Fact]
    public void J25_TitleRewardDetailShowsNoDropMonstersOfTheItemBefore()
    {
        ToLobby();
        Play("tap UI_MainMenu.OnClickInventory", "tap UI_InventoryPanel.OnClickPotion", "tap UI_InventoryPanel.OnClickItemIcon 1001");
        // Potion 1001's detail shows two monster textures, one for each monster that drops it.
        Assert.Equal(2, Program.Find("UI_ItemDetail").GetComponentsInChildren<UI_MonsterTexture>(false).Length);
        Play("tap CloseButton.OnClick", "tap CloseButton.OnClick");

        // The battle tab's second row pays gems and title 1: its title icon opens the same window.
        string screen = Play("tap UI_MainMenu.OnClickAchievement", "tap UI_AchievementPanel.OnClickBattle", "tap UI_EquipItem[2].OnClick", "screen");
        Assert.Contains("label_name: 타이틀 : ", screen);
        Assert.Empty(Program.Find("UI_ItemDetail").GetComponentsInChildren<UI_MonsterTexture>(false));
    }

    [Fact]
    public void J25_FinishedSingleStepChainLeavesTheList()
    {
        UserData user = ToLobby();
        // This changes the shared table in place, and the Load in finally reads it back so other
        // tests see the real chain.
        DataManager.AchievementDB.ACHIEVEMENT_DATA[46].NextIndex = 0;   // the battle-count chain as a single step
        try
        {
            user.SetCountBattleEnter(1);
            Play("tap UI_MainMenu.OnClickAchievement", "tap UI_AchievementPanel.OnClickBattle", "tap UI_AchievementItem.OnClickFinish");
            Assert.Equal(10, (int)user.Cash);
            // Only one achievement row stays active once the finished single-step entry leaves the
            // list.
            Assert.Equal(1, EngineHost.SceneObjects.Count(go => go != null && go.activeInHierarchy && go.GetComponent<UI_AchievementItem>() != null));
        }
        finally
        {
            DataManager.AchievementDB.Load();
        }
    }
}
