// Tests of the options and online windows opened from the lobby's main menu (J34 options, J35
// coupon against the local web service, J36 cloud save and load, J37 ad reward, J38 multiplayer rooms).
using System.IO;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh game through ToLobby, and the WebServerFixture shared by the class
/// serves the local web service that the coupon window calls.
/// </summary>
public class OptionTests : GameTest, IClassFixture<WebServerFixture>
{
    /// <summary>A hero named Hero, signed in, in the lobby: the start's way from sign-in through Intro.</summary>
    static void ToLobby()
    {
        Launch();
        // The name is set before the start is tapped, so that tap reaches the Lobby, as the next
        // assertion checks, without the name entry and OK tap that StartTests go through.
        UserData.Instance.NickName = "Hero";
        Singleton<GooglePlayConnection>.Instance.Connect();
        Play("wait 3", "tap IntroManager.OnClickStart", "wait 3");
        Assert.Equal("Lobby", EngineHost.ActiveScene);
    }

    /// <summary>
    /// Cash reads the live profile on every use, so each assertion sees the value left by the Play
    /// call before it.
    /// </summary>
    static int Cash { get { return UserData.Instance.Cash; } }

    [Fact]
    public void J34_SoundSwitchesAreSavedAndApplied()
    {
        ToLobby();
        // Each switch starts on and is tapped once, so both are off when the screen is dumped.
        string screen = Play("tap UI_MainMenu.OnClickOption", "tap UI_Option.OnClickBgm", "tap UI_Option.OnClickSfx", "screen");
        Assert.Contains("label_playerID: 게임 아이디 : local-", screen);
        Assert.DoesNotContain("label_on", screen);
        // GetInt falls back to 1 for a missing key, so a sum of 0 proves both keys were written as
        // 0 rather than left unset.
        Assert.Equal(0, PlayerPrefs.GetInt("BGM", 1) + PlayerPrefs.GetInt("SFX", 1));
        SoundManager sound = SoundManager.Instance;
        Assert.Equal(0f, sound.m_bgmSource.volume);
        sound.OnPlaySFX("Click");
        // A Click request made while effects are off leaves every effect source silent.
        Assert.DoesNotContain(sound.m_sfxSource, s => s.isPlaying);

        // A second tap on each switch turns it back on, which brings back full music volume and
        // audible effects.
        Play("tap UI_Option.OnClickBgm", "tap UI_Option.OnClickSfx");
        Assert.Equal(1f, sound.m_bgmSource.volume);
        sound.OnPlaySFX("Click");
        Assert.Contains(sound.m_sfxSource, s => s.isPlaying);
    }

    [Fact]
    public void J35_CouponGivesItsGemsOnceThenTheServiceRefusesIt()
    {
        ToLobby();
        Play("tap UI_MainMenu.OnClickOption", "tap UI_Option.OnClickCoupon", "set UI_Coupon.m_inputCoupon GEM50", "tap UI_Coupon.OnClickUseCoupon");
        string screen = Play("screen");
        Assert.Contains("보석 50개", screen);
        Assert.Contains("label_gem: 50", screen);
        // The 50 shown in the notice, on the gem label and in the profile all come from a single
        // use that starts from 0 gems.
        Assert.Equal(50, Cash);

        // The same code is refused the second time and an unknown code is refused too; neither
        // refusal changes the 50 gems.
        screen = Play("tap UI_Option.OnClickCoupon", "set UI_Coupon.m_inputCoupon GEM50", "tap UI_Coupon.OnClickUseCoupon", "screen");
        Assert.Contains("label_notice: 이미 사용한 쿠폰입니다.", screen);
        screen = Play("set UI_Coupon.m_inputCoupon NOSUCH", "tap UI_Coupon.OnClickUseCoupon", "screen");
        Assert.Contains("label_notice: 존재하지 않는 쿠폰입니다.", screen);
        Assert.Equal(50, Cash);

        // The service out of reach: the request's failure is told, nothing is given.
        string web = System.Environment.GetEnvironmentVariable(WWW.BaseVariable);
        // The request's base address is read from this variable, and pointing it at port 1 on
        // loopback makes the request fail to connect.
        System.Environment.SetEnvironmentVariable(WWW.BaseVariable, "http://127.0.0.1:1");
        try
        {
            screen = Play("set UI_Coupon.m_inputCoupon GEM10", "tap UI_Coupon.OnClickUseCoupon", "screen");
        }
        finally
        {
            // This restore runs in finally so that later tests in the class reach the fixture
            // again, even if Play throws.
            System.Environment.SetEnvironmentVariable(WWW.BaseVariable, web);
        }
        Assert.Contains("label_notice: 쿠폰 서버 연결에 실패하였습니다.", screen);
        Assert.Equal(50, Cash);
    }

    [Fact]
    public void J36_CloudLoadBringsTheSavedProfileBackThroughIntro()
    {
        ToLobby();
        Play("tap UI_MainMenu.OnClickOption", "tap UI_Option.OnClickGoogleSave", "wait 1");
        // The save writes its snapshot under DataDir, and the one-second wait lets that write
        // finish before the file is checked.
        Assert.True(File.Exists(Path.Combine(DataDir, "snapshot_SAVEGAME.json")));

        // The ad's 20 gems come after the save, so the profile now differs from the snapshot, and
        // the load must bring back 0.
        Play("tap UI_MainMenu.OnClickAds");
        Assert.Equal(20, Cash);
        // Loading returns the game to Intro and replaces the live profile with the saved one.
        Play("tap UI_Option.OnClickGoogleLoad", "wait 3");
        Assert.Equal("Intro", EngineHost.ActiveScene);
        Assert.Equal(0, Cash);
        Assert.Equal("Hero", (string)UserData.Instance.NickName);
    }

    [Fact]
    public void J37_AdGivesTwentyGemsThenNothingDuringTheCooldown()
    {
        ToLobby();
        string screen = Play("tap UI_MainMenu.OnClickAds", "screen");
        Assert.Equal(20, Cash);
        // The cooldown starts at two minutes, and the pattern also accepts 01:50 to 01:59 because
        // some seconds may pass before the screen is read.
        Assert.Matches("label_adsTimer: 0(2:00|1:5[0-9])", screen);
        Assert.Contains("label_gem: 20", screen);

        Play("tap UI_MainMenu.OnClickAds");
        Assert.Equal(20, Cash);
        // A wait of 120 seconds outlasts the cooldown, so the next tap pays another 20 and brings
        // the total to 40.
        Play("wait 120", "tap UI_MainMenu.OnClickAds");
        Assert.Equal(40, Cash);
    }

    [Fact]
    public void J38_ChannelsJoinedAtRandomOrByRowMakeTheHeroNetworkedUntilDisconnect()
    {
        ToLobby();
        string screen = Play("tap UI_MainMenu.OnClickMulti", "wait 2", "screen");
        for (int i = 1; i <= 10; i++)
            Assert.Contains("label_roomName: " + i + " 채널", screen);

        Play("tap UI_Multi.OnClickPublicRandomJoin", "wait 3");
        // The random join lands in the room named 1, and the hero then moves through a network
        // controller whose PhotonView is registered with PhotonManager.
        Assert.Equal("1", PhotonNetwork.room.Name);
        HeroController hero = LobbyManager.Instance.m_heroController;
        Assert.NotNull(hero.NetworkMoveCtrl);
        Assert.Contains(hero.PhotonView, PhotonManager.Instance.m_photonViewList);

        // While in a room, the multi button opens the disconnect window instead of the channel
        // list.
        Play("tap UI_MainMenu.OnClickMulti", "tap UI_MultiDisconnect.OnClickDisconnect", "wait 3");
        Assert.False(PhotonNetwork.connected);
        Assert.Null(LobbyManager.Instance.m_heroController.NetworkMoveCtrl);
        // After disconnecting, the network controller is gone and the hero is left with a plain
        // MoveController.
        Assert.NotNull(LobbyManager.Instance.m_heroController.GetComponent<MoveController>());

        Play("tap UI_MainMenu.OnClickMulti", "wait 2");
        // The row is found by its label rather than by its position, so the order of the list does
        // not matter.
        UnityEngine.Object.FindObjectsOfType<UI_MultiItem>().First(r => r.m_labelRoomName.text == "3 채널").OnClickJoinRoom();
        Play("wait 3");
        Assert.Equal("3", PhotonNetwork.room.Name);
        Assert.NotNull(LobbyManager.Instance.m_heroController.NetworkMoveCtrl);
    }

    [Fact]
    public void J38_PrivateRoomByTypedNameButNotAChannelNumber()
    {
        ToLobby();
        HeroController offline = LobbyManager.Instance.m_heroController;
        Play("tap UI_MainMenu.OnClickMulti", "wait 2", "tap UI_Multi.OnClickClose", "wait 3");
        // Closing the channel window without joining keeps the very same hero object.
        Assert.Same(offline, LobbyManager.Instance.m_heroController);

        string screen = Play("tap UI_MainMenu.OnClickMulti", "wait 2", "set UI_Multi.m_inputPrivateName 7", "tap UI_Multi.OnClickPrivateJoin", "wait 1", "screen");
        // A private name equal to a channel number is refused with a notice, and no room is
        // joined.
        Assert.Contains("label_notice: 해당 이름으로 비공개 방을 만들 수 없습니다.", screen);
        Assert.False(PhotonNetwork.inRoom);

        Play("set UI_Multi.m_inputPrivateName 우리방", "tap UI_Multi.OnClickPrivateJoin", "wait 3");
        Assert.Equal("우리방", PhotonNetwork.room.Name);
        // The room joins under the typed name, and the room list stays empty.
        Assert.Empty(PhotonNetwork.GetRoomList());
        Assert.NotNull(LobbyManager.Instance.m_heroController.NetworkMoveCtrl);
    }
}
