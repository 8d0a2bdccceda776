// Tests of the start (J1 start-up, J2 hero creation, J3 profile): the Player's scenes from the
// logo to the lobby, played by typed lines against the local web services.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test launches the game against the fixture's version service and follows the scenes from
/// the logo onward.
/// </summary>
public class StartTests : GameTest, IClassFixture<WebServerFixture>
{
    readonly WebServerFixture m_web;

    public StartTests(WebServerFixture web)
    {
        m_web = web;
        // xUnit builds a new instance for every test, so this resets the shared fixture to version
        // 1 after the test that sets version 2.
        m_web.SetVersion("1");
    }

    /// <summary>First launch to the hero creation: the five story pages, then the logo. Returns the first page's screen.</summary>
    static string ToIntro()
    {
        Launch();
        // The first page is read before any tap, then five taps pass the story pages, and the
        // six-second wait covers the logo, the version check and sign-in.
        string firstPage = Play("screen");
        for (int i = 0; i < 5; i++)
            Play("tap LogoManager.OnClickNextStep");
        Play("wait 6");
        return firstPage;
    }

    [Fact]
    public void J1_StoryPagesOnceThenVersionCheckAndSignInLeadToIntro()
    {
        // The first page shows the current month from UnbiasedTime, so the check does not depend
        // on a fixed date.
        Assert.Contains("년 " + UnbiasedTime.Instance.Now().Month + "월", ToIntro());
        // The intro preference marks the story as seen, so the next launch skips the pages and
        // reaches Intro within four seconds.
        Assert.Equal(1, PlayerPrefs.GetInt("intro", 0));
        Assert.Equal("Intro", EngineHost.ActiveScene);

        Play("quit");
        Launch();
        Assert.DoesNotContain("label_comment", Play("screen"));
        Play("wait 4");
        Assert.Equal("Intro", EngineHost.ActiveScene);
    }

    [Fact]
    public void J1_VersionThatDiffersShowsTheUpdatePanel()
    {
        m_web.SetVersion("2");
        ToIntro();
        // A version that does not match stops the start at Logo, which shows the update panel.
        Assert.Equal("Logo", EngineHost.ActiveScene);
        Assert.Contains("label_update", Play("screen"));
    }

    [Fact]
    public void J2_NamedHeroGoesToTheLobby()
    {
        ToIntro();
        // In Intro, the Character object already carries the HeroController.
        Assert.NotNull(GameObject.Find("Character").GetComponent<HeroController>());
        string screen = Play("set IntroManager.m_inputNickname 홍길동", "tap IntroManager.OnClickStart", "screen");
        Assert.Contains("영웅의 이름은 홍길동입니다.", screen);

        Play("tap IntroManager.OnClickOK", "wait 3");
        Assert.Equal("Lobby", EngineHost.ActiveScene);
        Assert.Equal("홍길동", (string)UserData.Instance.NickName);
        Assert.Contains("label_name: 홍길동", Play("screen"));
    }

    [Theory]
    [InlineData("", "새로 탄생될 영웅의 이름을 적어주십시오.")]
    [InlineData("운영자", "사용할 수 없는 이름입니다.")]
    [InlineData("홍길동!", "사용할 수 없는 이름 입니다.")]
    [InlineData("일곱글자이름임", "이름은 6글자를 넘을 수 없습니다.")]
    public void J2_RefusedNameShowsItsNotice(string name, string notice)
    {
        ToIntro();
        string screen = Play("set IntroManager.m_inputNickname " + name, "tap IntroManager.OnClickStart", "screen");
        Assert.Contains("label_notice: " + notice, screen);
        // A refused name neither shows the CheckBorder confirmation nor stores the name.
        Assert.DoesNotContain("CheckBorder", screen);
        Assert.Equal("", (string)UserData.Instance.NickName);
    }

    [Fact]
    public void J3_NewProfileIsSavedOnQuitAndLoadedNextLaunch()
    {
        ToIntro();
        Play("set IntroManager.m_inputNickname Hero", "tap IntroManager.OnClickStart", "tap IntroManager.OnClickOK", "wait 3");
        UserData user = UserData.Instance;
        Assert.Equal(30, (int)user.UserItemList.Find(i => i.Index == 1001).Count);
        Assert.Equal(10, user.UserItemList.Count);
        Assert.Equal(new[] { 1, 86, 21 }, user.Skill.ConvertAll(s => (int)s));
        Assert.Equal(5, (int)user.StatusPoint);
        // A new profile begins with 30 potions among ten items, three skills, 5 status points and
        // today's day.
        Assert.Equal(UnbiasedTime.Instance.Now().Day, (int)user.Day);
        string screen = Play("screen");
        Assert.Contains("label_stamina: 5/5", screen);
        Assert.Contains("label_level: LV.1 (0%)", screen);

        user.Gold = 1234;
        user.DailyQuest.Add(new USER_DAILY_QUEST { Index = 1 });
        // AddDays handles month ends, so yesterday's day is right even on the first of a month.
        user.Day = UnbiasedTime.Instance.Now().AddDays(-1).Day;
        // Quitting saves the changed profile for the next launch to load.
        Play("quit");

        Launch();
        Play("wait 4");
        Play("tap IntroManager.OnClickStart", "wait 3");
        Assert.Equal("Lobby", EngineHost.ActiveScene);
        Assert.Equal("Hero", (string)UserData.Instance.NickName);
        Assert.Equal(10, UserData.Instance.UserItemList.Count);
        // Because the saved day is yesterday, the next load clears the daily quests, while the
        // gold survives and shows as 1,234.
        Assert.Empty(UserData.Instance.DailyQuest);
        Assert.Contains("label_gold: 1,234", Play("screen"));
    }
}
