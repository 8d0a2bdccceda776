// Tests of the shops (J12 store, J13 sell store, J14 skill-page shop, J15 cash shop and purchase,
// J16 gacha): a named hero in the Player's lobby, the windows opened as their buttons open them,
// then typed taps, read back from the labels and the profile.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests here do not use Launch: ToLobby builds its own data and profile, then walks and taps
/// through the lobby's shops.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The lobby of a named hero holding gold and gems (as rewards would give them): scene Logo,
    /// sign-in (as a matching version check starts it) leads to Intro, whose start goes to the Lobby.
    /// </summary>
    static UserData ToLobby(int gold, int gems)
    {
        DataManager.Init();
        // The data and profile are set up before Program.Start, so the started game runs on this
        // hero with the given gold and gems.
        UserData.Init();
        UserData user = UserData.Instance;
        user.NickName = "Hero";
        user.Gold = gold;
        user.Cash = gems;
        Program.Start();
        SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
        // Connecting starts sign-in, which leads to Intro, and a short wait is enough before
        // tapping its start.
        Play("wait 0.3", "tap IntroManager.OnClickStart", "wait 3");
        Assert.Equal("Lobby", EngineHost.ActiveScene);
        return user;
    }

    /// <summary>Holds the move joystick toward (x,0,z) for some seconds, then lets go.</summary>
    static void Walk(string direction, float seconds)
    {
        // The direction is passed as the x,y,z text the joystick setter reads, and setting it back
        // to zero stops the hero.
        Play("set ControllerManager.JoyStick " + direction, "wait " + seconds, "set ControllerManager.JoyStick 0,0,0");
    }

    /// <summary>Through the store portal, up to the random store's NPC, and its enter button.</summary>
    static void EnterStore()
    {
        // These timed walks match the lobby layout: north to the portal, then east in the next
        // area to the store NPC.
        Walk("0,0,1", 1.8f);
        Play("tap UI_Portal.OnClickGo", "wait 1");
        Walk("1,0,0", 1.6f);
        Play("tap UI_StoreEnter.OnClickStoreEnter");
    }

    /// <summary>The tap on the store's row of the first stock entry that matches (row N is UI_EquipItem[N + 1], after the detail slot).</summary>
    static SHOP_ITEM_DATA TapStock(System.Predicate<SHOP_ITEM_DATA> match)
    {
        SHOP_ITEM_DATA entry = UserData.Instance.ShopItemList.Find(match);
        // The row number is the list index plus one, so the third entry, at index 2, is tapped as
        // UI_EquipItem[3].
        Play("tap UI_EquipItem[" + (UserData.Instance.ShopItemList.IndexOf(entry) + 1) + "].OnClick");
        return entry;
    }

    static int Count(int item) { return UserData.Instance.GetItemCount(item); }

    [Fact]
    public void J12_StoreSellsRolledStockForItsShownPrice()
    {
        UserData user = ToLobby(1000, 0);
        EnterStore();
        // Entering the store rolls twelve stock entries.
        Assert.Equal(12, user.ShopItemList.Count);
        // A gold bundle with more than one item is picked, so the price must multiply the unit
        // price by the count.
        SHOP_ITEM_DATA bundle = TapStock(s => DataManager.ItemDB.ITEM_DATA[s.Index].CashType == CASH_TYPE.GOLD && s.Count > 1);
        int item = bundle.Index, count = bundle.Count, before = Count(item);
        // For example, 40 gold per item in a bundle of 3 costs 120; N0 adds group separators, so
        // 1234 is shown as 1,234.
        int price = DataManager.ItemDB.ITEM_DATA[item].BuyCash * count;

        Assert.Contains("label_price: " + price.ToString("N0"), Play("screen"));
        Assert.Contains("label_notice: " + DataManager.ItemDB.ITEM_DATA[item].Name + " 아이템을 구입했습니다.", Play("tap UI_Store.OnClickBuy", "screen"));
        Assert.Equal(1000 - price, (int)user.Gold);
        Assert.Equal(before + count, Count(item));
        // The bought entry leaves the stock, and the purchase counts once toward the SHOP daily
        // quest.
        Assert.Equal(11, user.ShopItemList.Count);
        Assert.Equal(1, (int)user.DailyQuest.Find(q => q.Type == MISSION_TYPE.SHOP).Count);

        Play("tap UI_Store.OnClickRefresh");
        // A refresh restocks all twelve entries, and the first entry's name is shown in the detail
        // slot.
        Assert.Equal(12, user.ShopItemList.Count);
        Assert.Contains("label_name: " + DataManager.ItemDB.ITEM_DATA[user.ShopItemList[0].Index].Name, Play("screen"));
    }

    [Fact]
    public void J12_TooLittleGoldOrAFullBagBuysNothing()
    {
        UserData user = ToLobby(0, 0);
        EnterStore();
        TapStock(s => DataManager.ItemDB.ITEM_DATA[s.Index].CashType == CASH_TYPE.GOLD);
        Assert.Contains("label_notice: 골드가 부족합니다.", Play("tap UI_Store.OnClickBuy", "screen"));
        user.Gold = 10000;
        // Capping the bag at its current count leaves no free slot, so the purchase is refused
        // even with enough gold.
        user.MaxItemCount = user.UserItemList.Count;
        Assert.Contains("label_notice: 인벤토리 슬롯이 부족합니다.", Play("tap UI_Store.OnClickBuy", "screen"));
        Assert.Equal(10000, (int)user.Gold);
        // Neither refusal spends gold or removes the entry from the stock.
        Assert.Equal(12, user.ShopItemList.Count);
    }

    [Fact]
    public void J12_TheTimerRestocksTheOpenStoreAndItsSelection()
    {
        UserData user = ToLobby(10000, 0);
        EnterStore();
        // The restock time is written in the yyyyMMddHHmmss text form, taken from UnbiasedTime so
        // it compares with the game's own clock two seconds ahead.
        user.StoreRefreshNextTime = UnbiasedTime.Instance.Now().AddSeconds(2).ToString("yyyyMMddHHmmss");
        // The store is closed and reopened so the open store is the one the timer restocks.
        Play("tap CloseButton.OnClick", "tap UI_StoreEnter.OnClickStoreEnter");
        // Fixing the seed before the restock makes the rolled stock the same on every run.
        UnityEngine.Random.InitState(3);
        Play("wait 3");
        SHOP_ITEM_DATA first = user.ShopItemList[0];
        ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[first.Index];
        Assert.Contains("label_name: " + item.Name, Play("screen"));
        Play("tap UI_Store.OnClickBuy");
        Assert.Equal(10000 - (int)item.BuyCash * first.Count, (int)user.Gold);
        Assert.Equal(11, user.ShopItemList.Count);
    }

    [Fact]
    public void J13_SellStoreSellsACountOfAnItemForGold()
    {
        UserData user = ToLobby(0, 0);
        Walk("0.7,0,0.7", 1.6f);
        // Three potions at 5 gold each give the 15 shown as the sell price.
        string screen = Play("tap UI_Enter.OnClickEnter", "tap UI_SellStore.OnClickPotion", "set UI_SellStore.m_inputSellCount 3", "tap UI_SellStore.OnUpdateSellCount 3", "screen");
        Assert.Contains("label_itemName: 체력 물약", screen);
        Assert.Contains("label_sellPrice: 15", screen);
        Play("tap UI_SellStore.OnClickSell", "tap UI_Message.OnClickBtnA");
        Assert.Equal(15, (int)user.Gold);
        // Selling three of the 30 starting potions leaves 27.
        Assert.Equal(27, Count(1001));

        // The worn sword (the first equipment) is refused.
        Assert.Contains("label_notice: 판매할 수 없는 아이템입니다.", Play("tap UI_SellStore.OnClickEquip", "tap UI_SellStore.OnClickSell", "tap UI_Message.OnClickBtnA", "screen"));
        Assert.Equal(15, (int)user.Gold);
        // The refused sale leaves the gold at 15 and the sword still in the bag.
        Assert.Equal(1, Count(10000));
        // A negative count typed and confirmed sells one potion, as an empty or zero count does.
        Play("tap UI_SellStore.OnClickPotion", "set UI_SellStore.m_inputSellCount -3", "tap UI_SellStore.OnClickSell", "tap UI_Message.OnClickBtnA");
        // One potion is sold for 5 gold: 15 plus 5 gives 20, and 27 minus 1 leaves 26.
        Assert.Equal(20, (int)user.Gold);
        Assert.Equal(26, Count(1001));
    }

    [Fact]
    public void J14_SkillPagesSellForPointsAndTenPointsBuyAPage()
    {
        UserData user = ToLobby(0, 0);
        user.SetItemCount(3001, 3, true);
        // Three pages at one point each make the price of 3 shown.
        Assert.Contains("label_sellPrice: 3", Play("tap UI_MainMenu.OnClickCharacterInfo", "tap UI_CharacterInfoPanel.OnClickSkillInfo", "tap UI_SkillInfo.OnClickSellSkill", "screen"));
        // A count of -2 sells one page, and the next sale, with no count typed, sells the
        // remaining two for a total of 3 points.
        Play("set UI_SellSkill.m_inputSellCount -2", "tap UI_SellSkill.OnClickSell", "tap UI_Message.OnClickBtnA");
        Assert.Equal(1, (int)user.SkillCash);
        Assert.Equal(2, Count(3001));
        Play("tap UI_SellSkill.OnClickSell", "tap UI_Message.OnClickBtnA");
        Assert.Equal(3, (int)user.SkillCash);
        Assert.Equal(0, Count(3001));

        Assert.Contains("label_notice: 스킬포인트가 부족합니다.", Play("tap UI_SellSkill.OnClickBuyBtn", "tap UI_SellSkill.OnClickBuy", "screen"));
        user.SkillCash = 10;
        // Ten points buy one page, which brings the points back to 0 and the page count to 1.
        string screen = Play("tap UI_SellSkill.OnClickBuy", "tap UI_Message.OnClickBtnA", "screen");
        Assert.Contains("label_getItem: 베기 스킬북 1개 획득!", screen);
        Assert.Contains("label_skillCash: 0", screen);
        Assert.Equal(1, Count(3001));
    }

    [Fact]
    public void J15_CashShopPacksAndAGemPurchaseThatBillingCompletes()
    {
        UserData user = ToLobby(0, 0);
        // The gem pack's label adds a colored x2 to its 100, and the completed purchase below
        // gives 200 gems.
        Assert.Contains("label_value: 보석 x100[92FF00FF]x2[-]", Play("tap UI_MainMenu.OnClickShop", "screen"));
        // The gold pack is paid in gems, so with 0 gems it is refused.
        Assert.Contains("label_notice: 보석이 부족합니다.", Play("tap UI_CashShop.OnClickGold", "tap UI_CashShopItem[0].OnClick", "tap UI_Message.OnClickBtnA", "screen"));
        Assert.Equal(0, (int)user.Gold);

        // Billing answers unpaid, then the test's own call makes the next purchase go through.
        Play("tap UI_CashShop.OnClickCash", "tap UI_CashShopItem[0].OnClick", "tap UI_Message.OnClickBtnA", "wait 1");
        Assert.Equal(0, (int)user.Cash);
        // Billing leaves a purchase unpaid until this call, which makes the next purchase go
        // through.
        GoogleIAB.TestCompleteNextPurchase();
        Play("tap UI_CashShopItem[0].OnClick", "tap UI_Message.OnClickBtnA", "wait 1");
        Assert.Equal(200, (int)user.Cash);
        Assert.Contains(1, user.MonthlyPurchase.ConvertAll(i => (int)i));
        // The completed purchase records pack 1 among the month's purchases and writes the save
        // snapshot.
        Assert.True(File.Exists(Path.Combine(DataDir, "snapshot_SAVEGAME.json")));

        Play("tap UI_CashShop.OnClickGold", "tap UI_CashShopItem[0].OnClick", "tap UI_Message.OnClickBtnA");
        Play("tap UI_CashShop.OnClickStamina", "tap UI_CashShopItem[0].OnClick", "tap UI_Message.OnClickBtnA");
        Assert.Equal(100, (int)user.Gold);
        Assert.Equal(6, (int)user.Stamina);
        // The gold pack and the stamina pack together cost 15 of the 200 gems, which leaves 185.
        Assert.Equal(185, (int)user.Cash);

        // With no pending purchase left to claim, checking the inventory shows the
        // nothing-to-receive notice.
        Assert.Contains("label_notice: 받을 수 있는 보석이 없습니다.", Play("tap IAPManager.CheckInventory", "wait 0.1", "screen")); // as UI_Option.OnClickGetCash
    }

    [Fact]
    public void J16_GachaPaysDrawsSavesThenRevealsTheCards()
    {
        UserData user = ToLobby(100, 0);
        Play("tap UI_MainMenu.OnClickShop", "tap UI_CashShop.OnClickGacha");
        string screen = Play("tap UI_CashShopItem[0].OnClick", "tap UI_Message.OnClickBtnA", "screen");
        Assert.Contains("label_notice: 보석이 부족합니다.", screen);
        // The refused draw opens no Gacha window, so the dump's second line does not name it.
        Assert.DoesNotContain("Gacha", screen.Split('\n')[1]);

        // The item total is summed over every stack, so the reveal's count can be checked
        // whichever item is drawn.
        int before = user.UserItemList.Sum(i => (int)i.Count);
        // Row 2 is the 100-gold gacha: it spends all the gold and writes the save before the cards
        // are revealed.
        Play("tap UI_CashShopItem[2].OnClick", "tap UI_Message.OnClickBtnA", "wait 4");
        Assert.Equal(0, (int)user.Gold);
        Assert.True(File.Exists(Path.Combine(DataDir, "snapshot_SAVEGAME.json")));
        screen = Play("tap UI_GachaItem.OnClick", "wait 1", "screen");
        UI_GachaItem card = (UI_GachaItem)Program.Find("UI_GachaItem");
        Assert.Contains("label_itemName: " + card.m_labelItemName.text, screen);
        Assert.NotEqual("", card.m_labelItemName.text);
        // The bag grows by exactly the count shown on the revealed card.
        Assert.Equal(before + int.Parse(card.m_labelCount.text), user.UserItemList.Sum(i => (int)i.Count));
    }

    [Fact]
    public void J16_AGachaWhosePercentsFallShortStillEndsItsReveal()
    {
        ToLobby(1000, 0);
        GACHA_DATA gold = DataManager.GachaDB.GACHA_DATA[2];
        // With percents of 80 and 0, a roll above 80 draws nothing, and the fixed seed makes the
        // run repeat.
        gold.ItemGroupPercent[1] = 0;  // 80 and 0: a roll above 80 draws nothing
        try
        {
            UnityEngine.Random.InitState(3);
            Play("tap UI_MainMenu.OnClickShop", "tap UI_CashShop.OnClickGacha", "tap UI_CashShopItem[3].OnClick", "tap UI_Message.OnClickBtnA", "wait 5");
            // Even a draw that gives nothing ends the reveal and shows the close button.
            Assert.True(((UI_Gacha)Program.Find("UI_Gacha")).m_objCloseBtn.activeSelf);
        }
        finally
        {
            // The shared table is restored in finally so later tests draw from the real percents.
            gold.ItemGroupPercent[1] = 20;
        }
    }
}
