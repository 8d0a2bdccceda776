// Tests of crafting and the character (J17 crafting, J18 skill learning, J19 inventory, J20 stat
// points, J21 name titles, J22 skins): a new profile in the lobby, played by typed lines.
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each fact, so the constructor below launches a fresh profile and
/// loads the lobby before every fact in this class.
/// </summary>
public class CharacterTests : GameTest
{
    /// <summary>
    /// This field is set once in the constructor and read through Count and the asserts.
    /// </summary>
    readonly UserData m_user;

    /// <summary>A new profile named Hero, started straight in the lobby.</summary>
    public CharacterTests()
    {
        Launch();
        m_user = UserData.Instance;
        m_user.NickName = "Hero";
        Play("tap LoadingManager.LoadScene Lobby", "wait 3");
    }

    /// <summary>
    /// Count reads the profile's current count of an item.
    /// </summary>
    int Count(int item) => m_user.GetItemCount(item);

    [Fact]
    public void J17_ComposeUsesMaterialsAndAddsTheItem()
    {
        // Up to the Compose NPC, then its enter button.
        Play("set ControllerManager.JoyStick 1,0,0", "wait 1.6", "set ControllerManager.JoyStick 0,0,0", "tap UI_ComposeEnter.OnClickComposeEnter");
        // Material 0 shows 30 held against the 5 needed.
        Assert.Contains("label_material0: 30/5", Play("screen"));

        Assert.Contains("망토 아이템제작 성공!", Play("tap UI_ComposePanel.OnClickCompose", "screen"));
        // The craft takes 5 of item 1001 (30 to 25) and adds one of item 40000.
        Assert.Equal(new[] { 25, 8, 1 }, new[] { Count(1001), Count(1002), Count(40000) });
        // One successful craft earns 10 compose experience and counts once on the compose daily
        // quest.
        Assert.Equal(10, (int)m_user.ComposeExp);
        Assert.Equal(1, (int)m_user.DailyQuest.Find(q => q.Type == MISSION_TYPE.COMPOSE).Count);

        string screen = Play("tap UI_ComposePanel.OnClickIcon 10001", "tap UI_ComposePanel.OnClickCompose", "screen");
        // The second recipe is refused for a missing material, and item 1003 stays at its 10.
        Assert.Contains("철광석 아이템 재료가 부족합니다.", screen);
        Assert.Equal(10, Count(1003));

        m_user.SetItemCount(2003, 3, true);
        UnityEngine.Random.InitState(2);  // a roll of 77: the 50% craft fails
        // The failed craft still used up the three of item 2003, so the material shows 0/3.
        Assert.Contains("label_material1: 0/3", Play("tap UI_ComposePanel.OnClickCompose", "screen"));
    }

    [Fact]
    public void J18_SkillIsLearnedFromItsPage()
    {
        // The skill window is switched to job tab 4, skill 91 is chosen, and the learning window
        // opens.
        Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkillInfo", "tap UI_SkillInfo.OnClickJobChange 4", "tap UI_SkillInfo.OnUpdateSkill 91", "tap UI_SkillInfo.OnClickGetSkill");
        Assert.Contains("아이템 개수가 부족합니다.", Play("tap UI_SkillCompose.OnClickGetSkill", "wait 2", "screen"));
        // With too few pages the skill is not added to the learned list.
        Assert.DoesNotContain(91, m_user.Skill.ConvertAll(s => (int)s));

        m_user.SetItemCount(3006, 2, true);
        string screen = Play("tap UI_SkillCompose.OnClickClose", "tap UI_SkillInfo.OnClickGetSkill", "screen");
        // Two pages are given, and the window shows 2/2 before learning.
        Assert.Contains("label_materialCount: 2/2", screen);
        Assert.Contains("label_skillName: 치유", screen);
        Play("tap UI_SkillCompose.OnClickGetSkill", "wait 2");
        Assert.Contains(91, m_user.Skill.ConvertAll(s => (int)s));
        // Learning used both pages and closed the learning window.
        Assert.Equal(0, Count(3006));
        Assert.DoesNotContain("SkillCompose", Play("screen"));
    }

    [Fact]
    public void J19_InventoryShowsDropsUsesAnItemAndBuysSlots()
    {
        // One of item 4001 is given so that the inventory has a usable item.
        m_user.SetItemCount(4001, 1, true);
        Play("tap UI_MainMenu.OnClickInventory", "tap UI_InventoryPanel.OnClickPotion", "tap UI_InventoryPanel.OnClickItemIcon 1001");
        // GetComponentsInChildren(false) counts only active objects, so exactly two monster icons
        // are shown for the dropping monsters.
        Assert.Equal(2, Program.Find("UI_ItemDetail").GetComponentsInChildren<UI_MonsterTexture>(false).Length);
        Assert.Contains("label_monsterName: 슬라임", Play("tap UI_ItemDetail.OnClickMonsterIcon 1", "screen"));
        Play("tap CloseButton.OnClick", "tap CloseButton.OnClick");

        // Using the item changes the counts, but the slot count stays at 10 of 50.
        Assert.Contains("label_itemCount: 10/50", Play("tap UI_InventoryPanel.OnClickUseItem", "tap UI_InventoryPanel.OnClickUse", "screen"));
        // Using item 4001 takes it from 1 to 0 and adds to item 1001, taking it from 30 to 35.
        Assert.Equal(new[] { 35, 15, 0 }, new[] { Count(1001), Count(1002), Count(4001) });

        // A new profile has no gems, so buying slots is refused.
        Assert.Contains("보석이 부족합니다.", Play("tap UI_InventoryPanel.OnClickAddSlot", "tap UI_Message.OnClickBtnA", "screen"));
        m_user.SetCash(CASH_TYPE.CASH, 25, true);
        Assert.Contains("label_itemCount: 10/60", Play("tap UI_InventoryPanel.OnClickAddSlot", "tap UI_Message.OnClickBtnA", "screen"));
        // Buying slots took the 25 gems down to 5, so 20 were spent and the slots grew from 50 to
        // 60.
        Assert.Equal(5, m_user.GetCash(CASH_TYPE.CASH));
    }

    [Fact]
    public void J20_StatPointsAreSpentAndRefundedAfterTheAd()
    {
        Assert.Contains("label_statusPoint: 포인트 : 5", Play("tap UI_MainMenu.OnClickCharacterInfo", "screen"));
        // Each stat tap costs one point, so the two taps take the points from 5 to 3 and short
        // attack from 10 to 11.
        string screen = Play("tap UI_UserInfo.OnClickShortAtk", "tap UI_UserInfo.OnClickHp", "screen");
        Assert.Contains("label_statusPoint: 포인트 : 3", screen);
        Assert.Contains("label_shortAtk: 11", screen);
        Assert.Equal(11, (int)m_user.UserStatus[0].Hp);

        // Button B on the message takes the ad path, which refunds every point and puts the stats
        // back.
        Play("tap UI_UserInfo.OnClickRefresh", "tap UI_Message.OnClickBtnB");
        Assert.Equal(5, (int)m_user.StatusPoint);
        Assert.Equal(10, (int)m_user.UserStatus[0].ShortAtk);

        // The five defense taps spend all 5 points.
        for (int i = 0; i < 5; i++)
            Play("tap UI_UserInfo.OnClickDefense");
        Assert.Contains("스텟 포인트가 부족합니다.", Play("tap UI_UserInfo.OnClickMoveSpeed", "screen"));
        // The refused move-speed tap leaves the speed at 50.
        Assert.Equal(50, (int)m_user.UserStatus[0].Speed);
    }

    [Fact]
    public void J21_EquippedTitleShowsOnTheTopBarAndNameTag()
    {
        // SetTitle(3) gives the profile title 3, so it can be chosen in the title list.
        m_user.SetTitle(3);
        Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_UserInfo.OnClickTitleChange", "tap UI_NameTitlePanel.OnClickItem 3");
        Assert.Contains("label_value: 마나 + 1 / 마나 증가율 + 1", Play("screen"));
        // Equipping the title puts its name before the nickname on the top bar, on the name label
        // and on the name tag.
        string screen = Play("tap UI_NameTitlePanel.OnClickEquip", "screen");
        Assert.Equal(3, (int)m_user.SelectTitleIndex);
        Assert.Contains("label_name: 연금술사 Hero", screen);
        Assert.Contains("nametag_name: 연금술사 / Hero", screen);
        Assert.Contains("label_titleName: 연금술사", screen);
    }

    /// <summary>The hero's part under the named bone of its body, or null.</summary>
    static string HeroPart(string bone)
    {
        // The named bone is searched under the lobby hero's Character_Base.
        Transform t = Utils.GetTransformByName(MonoSingleton<LobbyManager>.Instance.m_heroController.transform.Find("Character_Base"), bone);
        // The last child is the part most recently attached under that bone, and a bone with no
        // children gives null.
        return t.childCount > 0 ? t.GetChild(t.childCount - 1).name : null;
    }

    [Fact]
    public void J22_EquippedPartAndSkinSwitchReloadTheLobbyHero()
    {
        // Another skin slot: no hair there.
        Assert.Equal("Hair_21(Clone)", HeroPart("Dummy Prop Head"));
        // Choosing skin slot 1 and closing reloads the lobby hero with that slot's parts.
        Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkinChange", "tap UI_SkinInfo.OnClickSkinBtn 1", "tap CloseButton.OnClick", "wait 1");
        Assert.Equal(1, (int)m_user.SelectSkinIndex);
        Assert.Null(HeroPart("Dummy Prop Head"));

        // The true argument gives one of item 40000 so that it can be listed and equipped.
        m_user.SetItemCount(40000, 1, true);
        string screen = Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkinChange", "tap UI_SkinInfo.OnClickBack", "tap UI_SkinSelectPanel.OnClickItem 40000", "screen");
        Assert.Contains("label_equip: 장착", screen);
        Play("tap UI_SkinSelectPanel.OnClickEquip", "tap CloseButton.OnClick", "wait 1");
        // The part is stored on UserCharacterData[1] because skin slot 1 is the selected one.
        Assert.Equal(40000, (int)m_user.UserCharacterData[1].Back_ID);
        // After the reload, the hero's back bone holds a clone of the equipped part.
        Assert.Equal("Back_01(Clone)", HeroPart("Dummy Prop Back"));
    }

    [Fact]
    public void J22_LeftHandWeaponTakesTheShieldsPlace()
    {
        // One of item 60000 is given and equipped through the shield picker.
        m_user.SetItemCount(60000, 1, true);
        Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkinChange",
            "tap UI_SkinInfo.OnClickShield", "tap UI_SkinSelectPanel.OnClickItem 60000", "tap UI_SkinSelectPanel.OnClickEquip");
        Assert.Equal(60000, (int)m_user.UserCharacterData[0].Shield_ID);

        Play("tap UI_SkinInfo.OnClickWeapon", "tap UI_SkinSelectPanel.OnClickItem 11000", "tap UI_SkinSelectPanel.OnClickEquip", "tap CloseButton.OnClick", "wait 1");
        Assert.Equal(11000, (int)m_user.UserCharacterData[0].Weapon_ID);
        // Equipping weapon 11000 sets the shield slot back to 0.
        Assert.Equal(0, (int)m_user.UserCharacterData[0].Shield_ID);
        // The left-hand bone holds exactly one part after the reload.
        Assert.Equal(1, Utils.GetTransformByName(MonoSingleton<LobbyManager>.Instance.m_heroController.transform.Find("Character_Base"), "Dummy Prop Left").childCount);
    }

    [Fact]
    public void J22_PartsNeedArmourFirst()
    {
        // Clearing Base_ID empties skin slot 2's armour, which is what the hair picker checks.
        m_user.UserCharacterData[2].Base_ID = 0;
        string screen = Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkinChange", "tap UI_SkinInfo.OnClickSkinBtn 2", "tap UI_SkinInfo.OnClickHair", "screen");
        Assert.Contains("방어구를 먼저 착용하여야 합니다.", screen);
        // The picker window never opens after the refusal.
        Assert.DoesNotContain("SkinEquip", screen);
    }

    [Fact]
    public void J22_CharacterInfoOpenedAgainOverThePickerClosesWithOneTap()
    {
        // The armour picker hides the character window; the menu's button shows it again.
        string screen = Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkinChange", "tap UI_SkinInfo.OnClickArmor", "tap UI_MainMenu.OnClickCharacterInfo", "screen");
        // The character window is listed again above the picker.
        Assert.Contains("windows: CharacterInfo, SkinEquip", screen);

        // The newline after the name shows that SkinEquip is the whole list after one close.
        Assert.Contains("windows: SkinEquip" + System.Environment.NewLine, Play("tap CloseButton.OnClick", "screen"));
        // A second close empties the window list.
        Assert.Contains("windows: " + System.Environment.NewLine, Play("tap CloseButton.OnClick", "screen"));
    }
}
