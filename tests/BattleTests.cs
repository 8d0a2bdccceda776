// Tests of the battles (J26 preparation, J27 world map, J28 battle loop and result, J29 defense):
// a new player goes from the lobby to the world map, through the preparation windows into a
// defense battle, fights it by taps and comes back with the gains.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Every battle fact starts from a fresh launch. ToDefense calls ToMap, which calls ToLobby, so
/// each fight begins on the three dungeon entries that ToLobby places. Facts that change shared
/// tables reload them before they end, so later facts see the stock data.
/// </summary>
public class BattleTests : GameTest
{
    /// <summary>
    /// A new player in the lobby, whose world map holds a defense of stage 1 (label 4), a cleared
    /// defense (label 5) and a raid (label 6).
    /// </summary>
    static void ToLobby()
    {
        // The profile is changed only after Launch and before the lobby scene loads, so the lobby
        // and the map read these values when they first open.
        Launch();
        UserData user = UserData.Instance;
        user.NickName = "Hero";
        // The refresh time is written an hour ahead in the same 14-digit yyyyMMddHHmmss text that
        // the stamina facts use. This is the stored time at which the dungeon list is next due.
        user.DungeonRefreshNextTime = DateTime.Now.AddHours(1).ToString("yyyyMMddHHmmss");
        // PositionIndex is the map label that the facts tap, so "MapLabelManager[4]" refers to
        // this entry. Its DungeonIndex of 1 becomes the battle's StageIndex.
        user.DungeonData.Add(new USER_DUNGEON_DATA { PositionIndex = 4, DungeonIndex = 1, DungeonType = DUNGEON_TYPE.DEFENSE });
        // Clear is already true here, so tapping this label must give the refusal notice and must
        // not open the mode window.
        user.DungeonData.Add(new USER_DUNGEON_DATA { PositionIndex = 5, DungeonIndex = 2, DungeonType = DUNGEON_TYPE.DEFENSE, Clear = true });
        user.DungeonData.Add(new USER_DUNGEON_DATA { PositionIndex = 6, DungeonIndex = 1, DungeonType = DUNGEON_TYPE.RAID });
        Play("tap LoadingManager.LoadScene Lobby", "wait 3");
    }

    /// <summary>From the lobby, walking into the battle portal (BattleMode window), to the world map.</summary>
    static string ToMap()
    {
        ToLobby();
        // Holding the joystick toward -z for 1.7 s walks the hero into the battle portal. The
        // assert makes sure the BattleMode window is open before its map button is tapped, so a
        // short walk fails here and not later.
        Assert.Contains("windows: BattleMode", Play("set ControllerManager.JoyStick 0,0,-1", "wait 1.7", "set ControllerManager.JoyStick 0,0,0", "screen"));
        return Play("tap UI_BattleMode.OnClickMap", "wait 2", "screen");
    }

    /// <summary>The map's defense of stage 1, three waves (or the given count), the knight: into scene Defense.</summary>
    static void ToDefense(int waves = 3)
    {
        ToMap();
        // The wave button's handler name is built from the count, so waves = 6 taps
        // "OnClickWave6". The last wait of 3 s lets the Defense scene finish loading.
        Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave" + waves, "tap UI_CharacterSelect.OnClickBattle", "wait 3");
    }

    static T Find<T>() where T : Component
    {
        // The object is looked up by its type's name and then cast. A null result casts to null,
        // and an object of another type throws InvalidCastException.
        return (T)Program.Find(typeof(T).Name);
    }

    /// <summary>Calls the next wave and taps attack until it is cleared or the battle ends, taking each level-up's offer.</summary>
    static void FightWave()
    {
        // The skip tap calls the wave in, and the 4 s wait lets its monsters spawn before the
        // attack taps start.
        Play("tap DefenseUI.OnClickSkip", "wait 4");
        DefenseUI ui = Find<DefenseUI>();
        // The loop stops when the skill button reappears (the wave is over), when the result panel
        // shows (the battle is over), or after 60 taps. The cap keeps a stuck wave from looping
        // forever.
        for (int i = 0; i < 60 && !ui.m_objSkilBtn.activeSelf && !ui.m_resultPanel.gameObject.activeSelf; i++)
        {
            // A level-up panel left open would block further attacks, so its first offer is taken
            // before each swing.
            if (Find<SkillUpgradePanel>().m_objEnable.activeSelf)
                Play("tap SkillUpgradeItem.OnClick");
            Play("tap CharacterUIController.OnClickAttack", "wait 1");
        }
    }

    [Fact]
    public void J26_KnightWithASkillAndAPotionEntersTheBattleForOneStamina()
    {
        ToMap();
        Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "tap UI_CharacterSelect.OnClickSkillChange");
        // Equipping from the picker with no row chosen puts the knight's first skill in its slot,
        // and the character window shows its name.
        Assert.Contains("label_name: 베기", Play("tap UI_SkillSelect.OnClickEquip", "screen"));
        // The knight's slot list holds exactly one skill, index 1, so equipping once added one
        // entry and no duplicate.
        Assert.Equal(new[] { 1 }, UserData.Instance.BattleInit.JobSkill[JOB_TYPE.KNIGHT].ConvertAll(s => (int)s));

        Play("tap UIManager.HideWindow", "tap UI_CharacterSelect.OnClickPotion", "tap UI_PotionSelect.OnClickItem 1001", "tap UI_PotionItemDetail.OnClickEquip");
        Assert.Equal(1001, (int)UserData.Instance.BattleInit.PotionIndex[0]);
        // Equipping the same potion a second time is refused with a notice.
        Assert.Contains("같은 물약을 장착 할 수 없습니다.", Play("tap UI_PotionSelect.OnClickItem 1001", "tap UI_PotionItemDetail.OnClickEquip", "screen"));
        // Slot 1 stays 0, which means an empty slot.
        Assert.Equal(0, (int)UserData.Instance.BattleInit.PotionIndex[1]);

        Play("tap UIManager.HideWindow");
        // The handler is called directly so the stamina charge can be checked before the "wait 3"
        // that loads the scene.
        Find<UI_CharacterSelect>().OnClickBattle();
        // A new profile starts at 5 stamina, so 4 shows that the entry took exactly one point.
        Assert.Equal(4, (int)UserData.Instance.Stamina);
        // The entry counts once toward achievement 46.
        Assert.Equal(1, UserData.Instance.GetAchievementDataCount(46));
        string screen = Play("wait 3", "screen");
        Assert.Equal("Defense", EngineHost.ActiveScene);
        Assert.Contains("label_skillLevel: Lv.1", screen);
        // The equipped potion's count of 30 shows in the battle UI; this is the stack a new
        // profile holds.
        Assert.Contains("label_count: 30", screen);
    }

    [Fact]
    public void J26_AFourthSkillIsNotShownAsEquipped()
    {
        ToMap();
        // Two more knight skills of level 1, learned: three fill the slots, the fourth stays out.
        foreach (int skill in new[] { 11, 12 })
        {
            // These two lines change the shared SkillDB rows, so the finally block must reload it
            // whatever the asserts do.
            DataManager.SkillDB.SKILL_DATA[skill].JobType = JOB_TYPE.KNIGHT;
            DataManager.SkillDB.SKILL_DATA[skill].Level = 1;
            UserData.Instance.Skill.Add(skill);
        }
        // Skill 6 is learned as well, which gives the picker at least four rows to choose from.
        UserData.Instance.Skill.Add(6);
        try
        {
            Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "tap UI_CharacterSelect.OnClickSkillChange");
            // Rows 0 to 2 are each chosen and equipped, which fills the three slots.
            for (int row = 0; row < 3; row++)
                Play("tap UI_SkillSelectItem[" + row + "].OnClick", "tap UI_SkillSelect.OnClickEquip");
            Assert.Equal(3, UserData.Instance.BattleInit.JobSkill[JOB_TYPE.KNIGHT].Count);
            // The fourth row's button keeps its equip caption, and the slot count stays at 3, so
            // the extra skill is neither added nor shown as equipped.
            Assert.Contains("label_btnName: 장착", Play("tap UI_SkillSelectItem[3].OnClick", "tap UI_SkillSelect.OnClickEquip", "screen"));
            Assert.Equal(3, UserData.Instance.BattleInit.JobSkill[JOB_TYPE.KNIGHT].Count);
        }
        finally
        {
            // Reloading SkillDB restores the job types and levels that were changed above for
            // every later fact.
            DataManager.SkillDB.Load();
        }
    }

    [Fact]
    public void J26_AnEquippedPotionSoldOffLeavesAnEmptySlot()
    {
        ToMap();
        // The three HideWindow taps close the stacked windows so the map label can be tapped
        // again.
        Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "tap UI_CharacterSelect.OnClickPotion", "tap UI_PotionSelect.OnClickItem 1001",
            "tap UI_PotionItemDetail.OnClickEquip", "tap UIManager.HideWindow", "tap UIManager.HideWindow", "tap UIManager.HideWindow");
        // A false third argument takes the count away, so 30 - 30 leaves none of item 1001 while
        // it is still equipped.
        UserData.Instance.SetItemCount(1001, 30, false);    // as the sell store takes them all (J13)

        string screen = Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "screen");
        // The screen is checked for "error" because preparing with a potion that is no longer held
        // must not fail.
        Assert.DoesNotContain("error", screen);
        Assert.Contains("windows: DefenseMode, CharacterSelect", screen);
        // Tapping the left potion in battle with a stock of zero must neither throw nor use
        // anything.
        screen = Play("tap UI_CharacterSelect.OnClickBattle", "wait 3", "tap CharacterUIController.OnClickLeftPotion", "screen");
        Assert.DoesNotContain("error", screen);
        Assert.Equal("Defense", EngineHost.ActiveScene);
        // Slot 0 ends at 0, so the sold-off potion was cleared from the battle setup.
        Assert.Equal(0, (int)UserData.Instance.BattleInit.PotionIndex[0]);
    }

    [Fact]
    public void J26_NoStaminaKeepsThePlayerOnTheMap()
    {
        ToMap();
        Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3");
        // Stamina is set to 0 only after the windows are open, so the check happens at the battle
        // button and not earlier.
        UserData.Instance.Stamina = 0;
        Find<UI_CharacterSelect>().OnClickBattle();
        Assert.Contains("스테미너가 부족합니다.", Play("wait 2", "screen"));
        // The scene stays Map, so no stamina was charged and no load began.
        Assert.Equal("Map", EngineHost.ActiveScene);
    }

    [Fact]
    public void J27_DungeonLabelPicksTheStageAndAClearedOneIsRefused()
    {
        // ToMap returns the map's screen, so the label texts for the placed dungeons can be
        // checked without another capture.
        string screen = ToMap();
        Assert.Contains("호숫가 낚시터", screen);
        Assert.Contains("[디펜스] / 슬라임", screen);
        Assert.Contains("[레이드] / 골렘", screen);

        // Label 5 is the entry ToLobby marked Clear, so tapping it gives the notice.
        Assert.Contains("이미 던전을 클리어 하였습니다.", Play("tap MapLabelManager[5].OnClick", "screen"));
        Assert.Contains("windows: DefenseMode", Play("tap MapLabelManager[4].OnClick", "screen"));
        // Tapping label 4 copies its DungeonIndex 1 and its type into BattleInit before the mode
        // window opens.
        Assert.Equal(1, (int)UserData.Instance.BattleInit.StageIndex);
        Assert.Equal(DUNGEON_TYPE.DEFENSE, UserData.Instance.BattleInit.DungeonType);

        // Closing the map takes the player back to the lobby scene after the 2 s load.
        Play("tap MapManager.OnClickClose", "wait 2");
        Assert.Equal("Lobby", EngineHost.ActiveScene);
    }

    [Fact]
    public void J27_ANewRollEndsWhenNoDungeonMatchesTheLevel()
    {
        ToLobby();
        // With no dungeon entries stored, loading the map must roll a fresh set.
        UserData.Instance.DungeonData.Clear();
        // Clearing MatchMonster changes the shared UserLevelDB row, which is why that table is
        // reloaded right after the scene load.
        UserData.Instance.GetUserLevelData().MatchMonster.Clear();
        Play("tap LoadingManager.LoadScene Map", "wait 2");
        DataManager.UserLevelDB.Load();
        // Three entries are placed even though the level's match list is empty, so the roll ends
        // with a full map.
        Assert.Equal(3, UserData.Instance.DungeonData.Count);
    }

    [Fact]
    public void J28_ThreeWavesWonByAttackTapsGrantGoldExpAndItems()
    {
        ToDefense();
        // The item counts are recorded before the fight so that each drop can be checked as an
        // increase and not as an absolute value.
        Dictionary<int, int> before = new Dictionary<int, int>();
        foreach (UserItemData item in UserData.Instance.UserItemList)
            before[item.Index] = item.Count;
        for (int wave = 0; wave < 3; wave++)
            FightWave();

        BattleManager battle = Find<BattleManager>();
        Assert.True(battle.m_dropGold > 0);
        // The experience total is fixed for this stage's three waves.
        Assert.Equal(95 + 50, battle.m_exp);
        string screen = Play("screen");
        Assert.Contains("label_gold: " + battle.m_dropGold, screen);
        // A new profile has no gold, so after the battle its gold equals the battle's dropped
        // gold.
        Assert.Equal(battle.m_dropGold, (int)UserData.Instance.Gold);
        Assert.Equal(2, (int)UserData.Instance.Level);
        foreach (var drop in battle.DROP_ITEM_LIST)
            Assert.Equal((before.TryGetValue(drop.Key, out int count) ? count : 0) + drop.Value, UserData.Instance.GetItemCount(drop.Key));
        // Entry 0 is label 4's defense, and winning sets its Clear flag.
        Assert.True(UserData.Instance.DungeonData[0].Clear);

        // Leaving through the result panel loads the lobby, and the lobby shows the same gold.
        Assert.Contains("label_gold: " + battle.m_dropGold, Play("tap Defense_ResultPanel.OnClickExit", "wait 3", "screen"));
        Assert.Equal("Lobby", EngineHost.ActiveScene);
    }

    [Fact]
    public void J28_ASkillCostsManaTooLittleIsRefusedAndPauseExitEndsTheBattle()
    {
        ToMap();
        Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "tap UI_CharacterSelect.OnClickSkillChange", "tap UI_SkillSelect.OnClickEquip",
            "tap UIManager.HideWindow", "tap UI_CharacterSelect.OnClickBattle", "wait 3");
        // One cast of the equipped skill takes the energy from 100 to 80, a cost of 20.
        Assert.Contains("label_energy: 80/100", Play("tap CharacterUIController.OnClickSkill1", "screen"));
        // Energy is set to 5, and after 6 s it is still below the cost of 20, so the next cast is
        // refused with a notice.
        Assert.Contains("마나가 부족합니다.", Play("set HeroCtrl.HERO_CURRENT_ENERGY 5", "wait 6", "tap CharacterUIController.OnClickSkill1", "screen"));

        Play("tap DefenseUI.OnClickPause");
        // Pausing sets timeScale to 0.001, not 0.
        Assert.Equal(0.001f, Time.timeScale);
        // Leaving from the pause panel ends the battle and opens the result panel with its end
        // title.
        Assert.Contains("label_title: 게임 종료", Play("tap PausePanel.OnClickExit", "screen"));
        Play("tap Defense_ResultPanel.OnClickExit", "wait 3");
        Assert.Equal("Lobby", EngineHost.ActiveScene);
    }

    /// <summary>
    /// The dash hits the first of wave 1's two slimes alone, so it falls a swing before the other;
    /// the next swing passes over it, still lying there, and fells the other.
    /// </summary>
    [Fact]
    public void J28_ASwingPassesOverAFallenSlimeToTheOneBesideIt()
    {
        ToDefense();
        // The 10 s wait lets wave 1's slimes come within reach before the dash. The 1.5 s wait
        // lets the dash finish.
        Play("tap DefenseUI.OnClickSkip", "wait 10", "tap CharacterUIController.OnClickDash", "wait 1.5");
        List<CharacterCtrl> slimes = new List<CharacterCtrl>(Find<BattleManager>().MONSTER_LIST.Values).FindAll(m => m.MONSTER_INDEX == 1);
        // The untouched slime is at 20, and the dash has left the first at 10.
        Assert.Equal(new[] { 10, 20 }, slimes.ConvertAll(m => m.GET_CURRENT_HP));
        // One swing takes 10 from each slime in reach: the first goes from 10 to 0 and the second
        // from 20 to 10.
        Play("tap CharacterUIController.OnClickAttack", "wait 1");
        Assert.False(slimes[0].IsAlive);
        Assert.Equal(10, slimes[1].GET_CURRENT_HP);
        // There is no wait before this swing, so the fallen slime is still active in the scene and
        // the swing must skip it.
        Play("tap CharacterUIController.OnClickAttack");
        Assert.True(slimes[0].gameObject.activeSelf);
        Assert.False(slimes[1].IsAlive);
    }

    /// <summary>
    /// The archer's poison arrow (a learnt page 26) and a swing as wave 1's slimes arrive: the
    /// first slime falls at the poison's second tick, and the third tick no longer strikes it.
    /// </summary>
    [Fact]
    public void J28_APoisonEndsWithTheSlimeItFells()
    {
        ToMap();
        // Skill 26 is added to the learned list so that it appears among the archer's picker rows.
        UserData.Instance.Skill.Add(26);
        Play("tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "tap UI_CharacterSelect.OnClickArcher", "tap UI_CharacterSelect.OnClickSkillChange",
            "tap UI_SkillSelectItem[1].OnClick", "tap UI_SkillSelect.OnClickEquip", "tap UIManager.HideWindow", "tap UI_CharacterSelect.OnClickBattle", "wait 3",
            "tap DefenseUI.OnClickSkip", "wait 4");
        List<CharacterCtrl> slimes = new List<CharacterCtrl>(Find<BattleManager>().MONSTER_LIST.Values).FindAll(m => m.MONSTER_INDEX == 1);
        // The slimes' position is polled every half second, up to 40 times (20 s), until the first
        // is within 4 units of the hero.
        for (int i = 0; i < 40 && Vector3.Distance(slimes[0].transform.position, Find<HeroCtrl>().transform.position) >= 4; i++)
            Play("wait 0.5");
        Play("tap CharacterUIController.OnClickSkill1", "tap CharacterUIController.OnClickAttack");
        // The poison arrow and the swing together bring the first slime from 20 to 5, and the
        // second slime is still at 20.
        Assert.Equal(new[] { 5, 20 }, slimes.ConvertAll(m => m.GET_CURRENT_HP));
        Play("wait 1.1");
        // After 1.1 s the second tick has fallen due, and it takes the remaining 5.
        Assert.False(slimes[0].IsAlive);
        Play("wait 1");
        // A second later the HP is still exactly 0, so the third tick did nothing to the fallen
        // slime.
        Assert.Equal(0, slimes[0].GET_CURRENT_HP);
    }

    /// <summary>Three waves fought by taps; with this seed a level-up's redrawn offer would repeat another.</summary>
    [Fact]
    public void J28_EachLevelUpOffersThreeDifferentUpgrades()
    {
        // Seeding UnityEngine.Random fixes every roll that follows, including the level-up offers.
        UnityEngine.Random.InitState(5);
        ToDefense();
        int offers = 0;
        // At most 300 steps are taken, and the loop ends when the result panel opens.
        for (int i = 0; i < 300 && !Find<DefenseUI>().m_resultPanel.gameObject.activeSelf; i++)
        {
            if (Find<SkillUpgradePanel>().m_objEnable.activeSelf)
            {
                List<string> offer = new List<string>();
                for (int n = 0; n < 3; n++)
                    offer.Add(((SkillUpgradeItem)Program.Find("SkillUpgradeItem[" + n + "]")).m_labelComment.text);
                // A HashSet of the three offer texts has a count of 3 only when no text repeats.
                Assert.Equal(3, new HashSet<string>(offer).Count);
                offers++;
                Play("tap SkillUpgradeItem.OnClick");
            }
            // A visible skill button means the wave is over, so the next wave is called; otherwise
            // the step attacks.
            Play(Find<DefenseUI>().m_objSkilBtn.activeSelf ? "tap DefenseUI.OnClickSkip" : "tap CharacterUIController.OnClickAttack", "wait 1");
        }
        // Requiring at least one offer keeps the fact from passing without ever checking a
        // level-up.
        Assert.NotEqual(0, offers);
    }

    [Fact]
    public void J28_AttackAndSpeedPotionsEndWhereTheStatsBegan()
    {
        ToLobby();
        // The true argument adds one of item 1004, which the potion picker then offers.
        UserData.Instance.SetItemCount(1004, 1, true);
        // Four short-attack taps raise the stat from 10 to 14, and one tap goes to move speed,
        // before the walk to the map.
        Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_UserInfo.OnClickShortAtk", "tap UI_UserInfo.OnClickShortAtk", "tap UI_UserInfo.OnClickShortAtk",
            "tap UI_UserInfo.OnClickShortAtk", "tap UI_UserInfo.OnClickMoveSpeed", "tap CloseButton.OnClick", "wait 1",
            "set ControllerManager.JoyStick 0,0,-1", "wait 1.7", "set ControllerManager.JoyStick 0,0,0", "tap UI_BattleMode.OnClickMap", "wait 2",
            "tap MapLabelManager[4].OnClick", "tap UI_DefenseMode.OnClickWave3", "tap UI_CharacterSelect.OnClickPotion",
            "tap UI_PotionSelect.OnClickItem 1003", "tap UI_PotionItemDetail.OnClickEquip", "tap UI_PotionSelect.OnClickItem 1004", "tap UI_PotionItemDetail.OnClickEquip",
            "tap UIManager.HideWindow", "tap UI_CharacterSelect.OnClickBattle", "wait 3");
        HeroCtrl hero = Find<HeroCtrl>();
        Assert.Equal(14, hero.HERO_ATK);
        Assert.Equal(5.1f, hero.HERO_MOVE_SPEED, 3);

        Play("tap CharacterUIController.OnClickLeftPotion", "tap CharacterUIController.OnClickMiddlePotion");
        // With both potions active, attack is 14 + 2 = 16 and move speed is 5.1 × 1.2 = 6.12.
        Assert.Equal(16, hero.HERO_ATK);
        Assert.Equal(6.12f, hero.HERO_MOVE_SPEED, 3);
        // The 31 s wait outlasts both potion effects, and the stats must come back to exactly
        // their starting values.
        Play("wait 31");
        Assert.Equal(14, hero.HERO_ATK);
        Assert.Equal(5.1f, hero.HERO_MOVE_SPEED, 3);
    }

    [Fact]
    public void J29_SkipWaitsForTheWaveTheDeadZoneCostsLivesTheFourthOfSixWavesComesAndTheHeroFalls()
    {
        ToDefense(6);
        // The second skip tap comes while the first wave is still on, so the wave count stays at
        // 1.
        Play("tap DefenseUI.OnClickSkip", "tap DefenseUI.OnClickSkip");
        Assert.Equal(1, Find<DefenseManager>().Wave);

        // The hero walks right for 3 s, away from the path, and after 5 s more the wave's boss has
        // appeared.
        Assert.Contains("악마가 출현하였습니다 !", Play("set ControllerManager.JoyStick 1,0,0", "wait 3", "set ControllerManager.JoyStick 0,0,0", "wait 5", "screen"));
        Assert.Contains(Find<BattleManager>().MONSTER_LIST.Values, m => m.IS_BOSS);
        // Monsters left alone reach the dead zone, and the lives shown drop from 10 to 8.
        Assert.Contains("남은 목숨 : 8/10", Play("wait 10", "screen"));

        // Two more waves run untouched, and the lives drop to 2.
        Assert.Contains("남은 목숨 : 2/10", Play("tap DefenseUI.OnClickSkip", "wait 20", "tap DefenseUI.OnClickSkip", "wait 20", "screen"));
        // The hero walks back left, and the next skip brings wave 4 of 6.
        Assert.Contains("WAVE 4/6", Play("set ControllerManager.JoyStick -1,0,0", "wait 3", "set ControllerManager.JoyStick 0,0,0", "tap DefenseUI.OnClickSkip", "wait 4", "screen"));
        Assert.True(Find<BattleManager>().GetMonsterAlive());
        // The next wave reuses the monsters that reached the dead zone: they pay exp again when killed.
        Assert.DoesNotContain(Find<BattleManager>().MONSTER_LIST.Values, m => m.IsAlive && m.DEAD_ZONE);
        // During the 60 s wait the hero is left to the wave until its HP reaches 0, which opens
        // the result panel.
        Play("wait 60");
        Assert.True(Find<HeroCtrl>().GET_CURRENT_HP <= 0);
        Assert.True(Find<Defense_ResultPanel>().gameObject.activeSelf);
        // Losing the battle leaves the dungeon's Clear flag false.
        Assert.False(UserData.Instance.DungeonData[0].Clear);
    }
}
