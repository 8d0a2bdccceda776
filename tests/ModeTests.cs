// Tests of the battle modes (J30 raid, J31 carriage escort, J32 random dungeon): a new player
// picks the mode's dungeon on the world map (or the raid in the BattleMode window), goes through
// CharacterSelect into its scene, fights it by taps and the joystick, and reads the result.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ModeTests : GameTest
{
    /// <summary>
    /// A new player (the lasting managers from scene Logo) on the world map, whose dungeons are a
    /// raid of stage 1 (label 4), a carriage escort of stage 1 (label 5) and a random dungeon of
    /// stage 1 (label 6); the label is tapped and CharacterSelect sends the knight into the mode.
    /// Label 0: from the lobby's battle portal, the BattleMode window's raid button instead.
    /// </summary>
    static void Enter(int label)
    {
        DataManager.Init();
        UserData.Init();
        UserData user = UserData.Instance;
        user.NickName = "Hero";
        user.DungeonRefreshNextTime = DateTime.Now.AddHours(1).ToString("yyyyMMddHHmmss");
        user.DungeonData.Add(new USER_DUNGEON_DATA { PositionIndex = 4, DungeonIndex = 1, DungeonType = DUNGEON_TYPE.RAID });
        user.DungeonData.Add(new USER_DUNGEON_DATA { PositionIndex = 5, DungeonIndex = 1, DungeonType = DUNGEON_TYPE.CARRIAGE });
        user.DungeonData.Add(new USER_DUNGEON_DATA { PositionIndex = 6, DungeonIndex = 1, DungeonType = DUNGEON_TYPE.RANDOM_DUNGEON });
        Program.Start();
        MonoSingleton<LoadingManager>.Instance.LoadScene(label > 0 ? SCENE_TYPE.Map : SCENE_TYPE.Lobby);
        EngineHost.Run(2);
        if (label == 0)
            Play("set ControllerManager.JoyStick 0,0,-1", "wait 1.7", "set ControllerManager.JoyStick 0,0,0");
        Play(label > 0 ? "tap MapLabelManager[" + label + "].OnClick" : "tap UI_BattleMode.OnClickRaidMode", "tap UI_CharacterSelect.OnClickSkillChange", "tap UI_SkillSelect.OnClickEquip", "tap UIManager.HideWindow",
            "tap UI_CharacterSelect.OnClickPotion", "tap UI_PotionSelect.OnClickItem 1001", "tap UI_PotionItemDetail.OnClickEquip", "tap UIManager.HideWindow",
            "tap UI_CharacterSelect.OnClickBattle", "wait 3");
    }

    static T Find<T>() where T : Component
    {
        return (T)Program.Find(typeof(T).Name);
    }

    /// <summary>Walks the hero by the move joystick to within stop of a place, taking the level-up offers on the way.</summary>
    static void WalkTo(Vector3 place, float stop = 0.5f)
    {
        for (int i = 0; i < 100; i++)
        {
            Vector3 way = place - Find<HeroCtrl>().transform.position;
            way.y = 0;
            Dismiss(place);
            if (way.magnitude <= stop || Time.timeScale < 1)
                break;
            Play("set ControllerManager.JoyStick " + Vec(way.normalized), "wait " + Math.Min(1f, (way.magnitude - stop) / 5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        Play("set ControllerManager.JoyStick 0,0,0");
    }

    /// <summary>Turns to the monster and hits it (skill 1 when ready, the attack, a potion when hurt) until it falls or the battle ends.</summary>
    static void Fight(CharacterCtrl monster)
    {
        HeroCtrl hero = Find<HeroCtrl>();
        for (int i = 0; i < 100 && monster.IsAlive && hero.GET_CURRENT_HP > 0; i++)
        {
            WalkTo(monster.transform.position, 2.5f);
            if (hero.GET_CURRENT_HP < 50)
                Play("tap CharacterUIController.OnClickLeftPotion");
            Vector3 way = monster.transform.position - hero.transform.position;
            Play("set ControllerManager.JoyStick " + Vec(new Vector3(way.x, 0, way.z).normalized * 0.1f), "set ControllerManager.JoyStick 0,0,0",
                "tap CharacterUIController.OnClickSkill1", "tap CharacterUIController.OnClickAttack", "wait 0.5");
        }
    }

    /// <summary>
    /// Takes the first offer of a battle level-up, and closes the random dungeon's next-level
    /// panel when the exit was crossed on the way to another place; the panel opens only with
    /// the hero at the exit, not for a monster near it.
    /// </summary>
    static void Dismiss(Vector3 place)
    {
        if (Find<SkillUpgradePanel>().m_objEnable.activeSelf)
            Play("tap SkillUpgradeItem.OnClick");
        if (GameObject.Find("NextDungeonPanel") != null)
            Assert.True(Vector3.Distance(GameObject.Find("DungeonEnd").transform.position, Find<HeroCtrl>().transform.position) < 3);
        if (GameObject.Find("NextDungeonPanel") != null && GameObject.Find("DungeonEnd").transform.position != place)
            Play("tap NextDungeonUI.OnClickClose");
    }

    static string Vec(Vector3 v)
    {
        return FormattableString.Invariant($"{v.x},{v.y},{v.z}");
    }

    /// <summary>The first alive monster within reach of the hero, or null.</summary>
    static CharacterCtrl Near(float reach)
    {
        foreach (CharacterCtrl monster in Find<BattleManager>().MONSTER_LIST.Values)
            if (monster.IsAlive && Vector3.Distance(monster.transform.position, Find<HeroCtrl>().transform.position) < reach)
                return monster;
        return null;
    }

    [Fact]
    public void J30_TheBossKilledWinsTheRaidWithItsExp()
    {
        Enter(4);
        Assert.Equal("Raid", EngineHost.ActiveScene);
        CharacterCtrl boss = Find<BossMonsterController>().GetComponent<CharacterCtrl>();
        Assert.True(boss.IS_BOSS);
        Assert.Equal(6, boss.MONSTER_INDEX);

        Assert.Contains("골렘을 처치하십시오.", Play("set ControllerManager.JoyStick -0.64,0,0.77", "wait 1.5", "screen"));
        WalkTo(boss.transform.position, 3);
        Fight(boss);
        string screen = Play("wait 3", "screen");
        Assert.True(Find<Defense_ResultPanel>().gameObject.activeSelf);
        BattleManager battle = Find<BattleManager>();
        Assert.True(battle.m_exp >= 200 + 100);
        Assert.Contains("label_exp: LV.2 (0/150) + " + battle.m_exp, screen);
        Assert.True(UserData.Instance.DungeonData[0].Clear);
    }

    /// <summary>
    /// The golem brought low by attack taps and finished as it starts a cast: its cast ends with
    /// it, and each of its drops (five with this seed, a second apart) still shows its popup
    /// after the golem is gone.
    /// </summary>
    [Fact]
    public void J30_TheBossKilledInItsCastEndsTheCastAndEveryDropIsShown()
    {
        UnityEngine.Random.InitState(4);
        Enter(4);
        CharacterCtrl boss = Find<BossMonsterController>().GetComponent<CharacterCtrl>();
        HeroCtrl hero = Find<HeroCtrl>();
        Play("set ControllerManager.JoyStick -0.64,0,0.77", "wait 1.5");
        Dictionary<int, int> before = null;
        for (int i = 0; i < 300 && boss.IsAlive; i++)
        {
            WalkTo(boss.transform.position, 2.5f);
            if (hero.GET_CURRENT_HP < 50)
                Play("tap CharacterUIController.OnClickLeftPotion");
            before = new Dictionary<int, int>(Find<BattleManager>().DROP_ITEM_LIST);
            Vector3 way = boss.transform.position - hero.transform.position;
            bool cast = UnityEngine.Object.FindObjectOfType<CastingUI>() != null;
            if (boss.GET_CURRENT_HP > 8 || cast)
                Play("set ControllerManager.JoyStick " + Vec(new Vector3(way.x, 0, way.z).normalized * 0.1f), "set ControllerManager.JoyStick 0,0,0", "tap CharacterUIController.OnClickAttack");
            Play(boss.GET_CURRENT_HP > 8 ? "wait 0.5" : "wait 0.1");
            Assert.True(boss.IsAlive || cast);
        }
        List<string> drops = new List<string>();
        foreach (var drop in Find<BattleManager>().DROP_ITEM_LIST)
            if (!before.TryGetValue(drop.Key, out int count) || count < drop.Value)
                drops.Add(DataManager.ItemDB.ITEM_DATA[drop.Key].Name + " 1개 획득!");
        Assert.Equal(5, drops.Count);

        Assert.Null(UnityEngine.Object.FindObjectOfType<CastingUI>());
        string shown = "";
        for (int i = 0; i < 10; i++)
            shown += Play("wait 0.5", "screen");
        Assert.All(drops, drop => Assert.Contains(drop, shown));
        Assert.True(Find<Defense_ResultPanel>().gameObject.activeSelf);
    }

    [Fact]
    public void J30_TheHeroFallenLosesTheBattleModeRaidWithoutItsExp()
    {
        Enter(0);
        Assert.Equal(6, Find<BossMonsterController>().GetComponent<CharacterCtrl>().MONSTER_INDEX);
        WalkTo(Find<BossMonsterController>().transform.position, 3);
        Play("wait 60");
        Assert.True(Find<Defense_ResultPanel>().gameObject.activeSelf);
        Assert.True(Find<BattleManager>().m_exp < 200);
        Assert.False(UserData.Instance.DungeonData[0].Clear);
    }

    [Fact]
    public void J31_TheCartDrivenToItsLastWaypointWinsTheEscort()
    {
        Enter(5);
        Assert.Equal("Carriage", EngineHost.ActiveScene);
        HorseManager cart = Find<HorseManager>();
        for (int i = 0; i < 100 && !Find<CarriageUI>().m_resultPanel.gameObject.activeSelf; i++)
        {
            CharacterCtrl monster = Near(8);
            if (monster != null)
                Fight(monster);
            else
                WalkTo(cart.transform.position, 3);
            Play("wait 0.5");
        }
        Assert.Equal(4, cart.NEXT_INDEX);
        Assert.True(Vector3.Distance(new Vector3(-20, 0, 73), cart.transform.position) <= 1);
        Assert.Equal(50 + 2 * 10 + 2 * 15 + 2 * 8, Find<BattleManager>().m_exp);
        Assert.True(UserData.Instance.DungeonData[1].Clear);
    }

    [Fact]
    public void J31_TheCartLeftAloneIsDestroyedAndTheEscortLost()
    {
        Enter(5);
        Play("wait 30");
        Assert.True(Find<HorseManager>().HORSE_CTRL.GET_CURRENT_HP <= 0);
        Assert.Equal(1, Find<HorseManager>().NEXT_INDEX);
        Assert.True(Find<Defense_ResultPanel>().gameObject.activeSelf);
        Assert.False(UserData.Instance.DungeonData[1].Clear);
    }

    [Fact]
    public void J32_ALevelClearedItsChestsKeptTheNextLevelAtGrade2ThenTheExitWins()
    {
        UnityEngine.Random.InitState(32);
        Enter(6);
        Assert.Equal("RandomDungeon", EngineHost.ActiveScene);
        int[] loot = { 1001, 2003, 3001 };
        int[] before = Array.ConvertAll(loot, UserData.Instance.GetItemCount);
        foreach (CharacterCtrl monster in new List<CharacterCtrl>(Find<BattleManager>().MONSTER_LIST.Values))
            Fight(monster);
        ItemChestManager[] chests = UnityEngine.Object.FindObjectsOfType<ItemChestManager>();
        foreach (ItemChestManager chest in chests)
            WalkTo(chest.transform.position);
        Assert.Contains("남은 몬스터 0 / 남은 상자 0", Play("wait 2", "screen"));
        Assert.All(chests, chest => Assert.True(chest.GetComponent<Animator>().GetBool("Open")));
        int[] gain = Array.ConvertAll(loot, index => UserData.Instance.GetItemCount(index) - before[Array.IndexOf(loot, index)]);
        Assert.All(gain, count => Assert.True(count >= 0));
        Assert.True(gain[0] + gain[1] + gain[2] > 0);

        Vector3 exit = GameObject.Find("DungeonEnd").transform.position;
        WalkTo(exit);
        Assert.Contains("label_next", Play("screen"));
        Play("tap NextDungeonUI.OnClickNextDungeon", "wait 1");
        Assert.Equal(2, Find<RandomDungeonManager>().DungeonGrade);
        Assert.NotEqual(exit, GameObject.Find("DungeonEnd").transform.position);

        WalkTo(GameObject.Find("DungeonEnd").transform.position);
        Play("tap NextDungeonUI.OnClickExit", "wait 1");
        Assert.True(Find<Defense_ResultPanel>().gameObject.activeSelf);
        Assert.True(Find<BattleManager>().m_exp >= 50);
        Assert.True(UserData.Instance.DungeonData[2].Clear);
    }
}
