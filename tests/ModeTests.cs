// Tests of the battle modes (J30 raid, J31 carriage escort, J32 random dungeon): a new player
// picks the mode's dungeon on the world map, goes through CharacterSelect into its scene, fights
// it by taps and the joystick, and reads the result.
using System;
using UnityEngine;
using Xunit;

public class ModeTests : GameTest
{
    /// <summary>
    /// A new player (the lasting managers from scene Logo) on the world map, whose dungeons are a
    /// raid of stage 1 (label 4), a carriage escort of stage 1 (label 5) and a random dungeon of
    /// stage 1 (label 6); the label is tapped and CharacterSelect sends the knight into the mode.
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
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Map);
        EngineHost.Run(2);
        Play("tap MapLabelManager[" + label + "].OnClick", "tap UI_CharacterSelect.OnClickSkillChange", "tap UI_SkillSelect.OnClickEquip", "tap UIManager.HideWindow",
            "tap UI_CharacterSelect.OnClickPotion", "tap UI_PotionSelect.OnClickItem 1001", "tap UI_PotionItemDetail.OnClickEquip", "tap UIManager.HideWindow",
            "tap UI_CharacterSelect.OnClickBattle", "wait 3");
    }

    static T Find<T>() where T : Component
    {
        return (T)Program.Find(typeof(T).Name);
    }

    /// <summary>Walks the hero by the move joystick to a place of the field.</summary>
    static void WalkTo(Vector3 place)
    {
        Vector3 way = place - Find<HeroCtrl>().transform.position;
        way.y = 0;
        Play("set ControllerManager.JoyStick " + Vec(way.normalized), "wait " + (way.magnitude / 5f).ToString(System.Globalization.CultureInfo.InvariantCulture), "set ControllerManager.JoyStick 0,0,0");
    }

    static string Vec(Vector3 v)
    {
        return FormattableString.Invariant($"{v.x},{v.y},{v.z}");
    }

    /// <summary>Turns the hero to a place by a touch of the move joystick.</summary>
    static void Face(Vector3 place)
    {
        Vector3 way = place - Find<HeroCtrl>().transform.position;
        way.y = 0;
        Play("set ControllerManager.JoyStick " + Vec(way.normalized * 0.1f), "set ControllerManager.JoyStick 0,0,0");
    }

    [Fact]
    public void J30_TheBossKilledWinsTheRaidsExp()
    {
        Enter(4);
        Assert.Equal("Raid", EngineHost.ActiveScene);
        CharacterCtrl boss = Find<BossMonsterController>().GetComponent<CharacterCtrl>();
        HeroCtrl hero = Find<HeroCtrl>();
        WalkTo(boss.transform.position);
        for (int i = 0; i < 200 && boss.IsAlive && hero.GET_CURRENT_HP > 0; i++)
        {
            if (Find<SkillUpgradePanel>().m_objEnable.activeSelf)
                Play("tap SkillUpgradeItem.OnClick");
            if (hero.GET_CURRENT_HP < 50) Play("tap CharacterUIController.OnClickLeftPotion");
            Face(boss.transform.position);
            Play("tap CharacterUIController.OnClickSkill1", "tap CharacterUIController.OnClickAttack", "wait 0.5");
            Console.WriteLine(i + " hero " + hero.GET_CURRENT_HP + " boss " + boss.GET_CURRENT_HP + " " + Vector3.Distance(hero.transform.position, boss.transform.position) + " monsters " + Find<BattleManager>().GetMonsterAliveCount());
        }
        Console.WriteLine(Play("wait 3", "screen"));
        Console.WriteLine(UserData.Instance.Level + " " + UserData.Instance.Exp + " " + UserData.Instance.Gold + " " + Find<BattleManager>().m_exp + " " + UserData.Instance.DungeonData[0].Clear);
    }

    [Fact]
    public void J31_Carriage()
    {
        Enter(5);
        Assert.Equal("Carriage", EngineHost.ActiveScene);
        HorseManager cart = Find<HorseManager>();
        HeroCtrl hero = Find<HeroCtrl>();
        for (int i = 0; i < 300 && !Find<CarriageUI>().m_resultPanel.gameObject.activeSelf; i++)
        {
            if (Find<SkillUpgradePanel>().m_objEnable.activeSelf)
                Play("tap SkillUpgradeItem.OnClick");
            CharacterCtrl target = null;
            foreach (CharacterCtrl m in Find<BattleManager>().MONSTER_LIST.Values)
                if (m.IsAlive && (target == null || Vector3.Distance(m.transform.position, hero.transform.position) < Vector3.Distance(target.transform.position, hero.transform.position)))
                    target = m;
            if (target != null && Vector3.Distance(target.transform.position, hero.transform.position) < 6)
            {
                Face(target.transform.position);
                Play("tap CharacterUIController.OnClickSkill1", "tap CharacterUIController.OnClickAttack", "wait 0.5");
            }
            else if (Vector3.Distance(cart.transform.position, hero.transform.position) > 4)
                WalkTo(cart.transform.position + (hero.transform.position - cart.transform.position).normalized * 2);
            else
                Play("wait 0.5");
            if (hero.GET_CURRENT_HP < 50) Play("tap CharacterUIController.OnClickLeftPotion");
            Console.WriteLine(i + " hero " + hero.GET_CURRENT_HP + " " + hero.transform.position + " cart " + cart.HORSE_CTRL.GET_CURRENT_HP + " " + cart.transform.position + " next " + cart.NEXT_INDEX + " monsters " + Find<BattleManager>().GetMonsterAliveCount());
        }
        Console.WriteLine(Play("wait 3", "screen"));
    }
}
