// Tests of fishing (J33): scene Fishing played by taps, the casting bar watched frame by frame as a
// player watches it, and the fishing store.
using System;
using UnityEngine;
using Xunit;

public class FishingTests : GameTest
{
    /// <summary>The game started, the profile given gold, bait and a worn rod, then scene Fishing as the map's FISHING label loads it.</summary>
    static UserData ToFishing(int gold, int bait, int rod)
    {
        Launch();
        UserData user = UserData.Instance;
        user.Gold = gold;
        if (bait > 0)
            user.SetItemCount(117, bait, true);
        if (rod > 0)
            Wear(user, rod);
        UnityEngine.Random.InitState(7);
        Play("tap LoadingManager.LoadScene Fishing", "wait 3");
        return user;
    }

    /// <summary>The rod in the inventory and in the hand, as the skin window's OnClickEquip leaves it.</summary>
    static void Wear(UserData user, int rod)
    {
        if (user.GetItemCount(rod) == 0)
            user.SetItemCount(rod, 1, true);
        user.UserCharacterData[user.SelectSkinIndex].Weapon_ID = rod;
    }

    /// <summary>
    /// Starts a cast, watches the bar until the thumb is over the zone (or, for a miss, well away
    /// from it), then taps the casting button. Returns the screen after the tap.
    /// </summary>
    static string Cast(bool inside, int seed = 0)
    {
        Play("tap UI_EnterFishing.OnClickStart");
        FishingUI ui = (FishingUI)Program.Find("FishingUI");
        for (int frame = 0; frame < 600; frame++)
        {
            EngineHost.Step();
            float dx = Math.Abs(ui.m_CastingThumb.transform.localPosition.x - ui.m_CastingThumbRange.transform.localPosition.x);
            if (ui.m_CastingSlider.gameObject.activeSelf && (inside ? dx < 20 : dx > 100))
                break;
        }
        if (seed != 0)
            UnityEngine.Random.InitState(seed);  // the catch's roll of 1-100 comes next
        return Play("tap FishingUI.OnClickCasting CastingUI", "screen");
    }

    static int Fish(UserData user)
    {
        int count = 0;
        for (int index = 6001; index <= 6005; index++)
            count += user.GetItemCount(index);
        return count;
    }

    [Fact]
    public void J33_RodAndBaitFromTheStoreThenACastInsideCatchesAFishAndOneOutsideBreaksTheLine()
    {
        UserData user = ToFishing(150, 0, 0);
        Assert.Contains("label_fishingLevel: 초보 낚시꾼 (0%)", Play("screen"));
        Assert.Contains("낚싯대를 착용하여야 낚시를 할 수 있습니다.", Play("tap UI_EnterFishing.OnClickStart", "screen"));

        string screen = Play("tap FishingUI.OnClickFishingShop", "tap UI_FishingStore.OnClickItem 70000", "tap UI_FishingStore.OnClickBuy", "screen");
        Assert.Contains("label_notice: 초보 낚싯대 아이템을 구입했습니다.", screen);
        Assert.Equal(1, user.GetItemCount(70000));
        Assert.Contains("label_price: 100", Play("tap UI_FishingStore.OnClickItem 117", "screen"));
        Play("tap UI_FishingStore.OnClickBuy", "tap UIManager.HideWindow");
        Assert.Equal(10, user.GetItemCount(117));
        Assert.Equal(0, (int)user.Gold);

        Wear(user, 70000);
        screen = Cast(true);
        Assert.Equal(9, user.GetItemCount(117));
        Assert.Equal(1, Fish(user));
        Assert.Contains("개 획득!", screen);
        Assert.True(user.FishingExp > 0);
        Assert.Contains("label_fishingLevel: 초보 낚시꾼 (" + user.FishingExp * 100 / 30 + "%)", screen);
        Assert.Equal(1, (int)user.DailyQuest.Find(q => q.Type == MISSION_TYPE.FISHING).Count);

        screen = Cast(false);
        Assert.Contains("label_notice: 줄이 끊어졌습니다.", screen);
        Assert.Equal(8, user.GetItemCount(117));
        Assert.Equal(1, Fish(user));
    }

    [Fact]
    public void J33_TheTopRollOfEachShareCatchesItsFish()
    {
        // The beginner's rod: 6001, 6002, 6003 at 60, 30, 10 percent.
        UserData user = ToFishing(0, 2, 70000);
        Cast(true, 61);  // a roll of 60
        Assert.Equal(new[] { 1, 0, 0 }, new[] { user.GetItemCount(6001), user.GetItemCount(6002), user.GetItemCount(6003) });
        Cast(true, 12);  // a roll of 100
        Assert.Equal(new[] { 1, 0, 1 }, new[] { user.GetItemCount(6001), user.GetItemCount(6002), user.GetItemCount(6003) });
    }

    [Fact]
    public void J33_NoBaitAndARodAboveTheFishingLevelAreRefused()
    {
        UserData user = ToFishing(1000, 0, 70000);
        Assert.Contains("낚싯바늘이 부족합니다.", Play("tap UI_EnterFishing.OnClickStart", "screen"));
        Assert.Contains("label_notice: 낚시 숙련도가 부족합니다.", Play("tap FishingUI.OnClickFishingShop", "tap UI_FishingStore.OnClickItem 70001", "tap UI_FishingStore.OnClickBuy", "screen"));
        Assert.Equal(0, user.GetItemCount(70001));
        Assert.Equal(1000, (int)user.Gold);
    }
}
