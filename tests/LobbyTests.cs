// Tests of the lobby town (J4-J11): the hero walks by the joystick into the Player's portals,
// NPCs, gathering spot and firepit, and the menus are tapped as a player would.
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact launches its own profile through ToLobby and moves the hero with the joystick for
/// fixed times, so the walk lengths depend on the lobby layout and the hero's speed.
/// </summary>
public class LobbyTests : GameTest
{
    /// <summary>The program started on the saved (or a new) profile, its hero named, and taken to the lobby.</summary>
    static void ToLobby(bool signedIn = false)
    {
        // Launch comes before the sign-in and the nickname, so both are set on the profile that
        // the lobby then loads.
        Launch();
        if (signedIn)
            Singleton<GooglePlayConnection>.Instance.Connect();  // the logo's sign-in
        UserData.Instance.NickName = "Hero";
        Play("tap LoadingManager.LoadScene Lobby", "wait 3");
    }

    /// <summary>Holds the move joystick in a direction (x,0,z) for some seconds, then lets go; returns the screen.</summary>
    static string Walk(string direction, float seconds)
    {
        // The joystick is set back to 0,0,0 before the screen capture, so the hero stands still
        // wherever the walk ended.
        return Play("set ControllerManager.JoyStick " + direction, "wait " + seconds, "set ControllerManager.JoyStick 0,0,0", "screen");
    }

    /// <summary>
    /// HeroPosition reads the lobby hero's world position live on each access.
    /// </summary>
    static Vector3 HeroPosition { get { return LobbyManager.Instance.m_heroController.transform.position; } }

    [Fact]
    public void J4_JoystickWalksTheHeroIntoThePortalsThatTeleport()
    {
        ToLobby();
        // Walking forward for 1.7 s reaches the portal and opens its window.
        Assert.Contains("windows: Portal", Walk("0,0,1", 1.7f));
        Assert.Contains("label_go: 상점가기", Play("screen"));
        // The hero stands past z = 8.
        Assert.True(HeroPosition.z > 8);

        Play("tap UI_Portal.OnClickGo", "wait 3");
        // Teleporting puts the hero exactly at (0, 0, 60) in the store.
        Assert.Equal(new Vector3(0, 0, 60), HeroPosition);
        Assert.Equal(LobbyManager.PLACE_TYPE.STORE, LobbyManager.Instance.m_PLACE_STATE);
        // The camera has followed to within one unit of the hero.
        Assert.True(Vector3.Distance(CameraManager.Instance.transform.position, HeroPosition) < 1);
        Assert.DoesNotContain("Portal", Play("screen"));

        Assert.Contains("label_go: 상점 나가기", Walk("0,0,-1", 0.6f));
        Play("tap UI_Portal.OnClickGo", "wait 1");
        // Leaving the store puts the hero back at (0, 0, 5), the lobby's store side.
        Assert.Equal(new Vector3(0, 0, 5), HeroPosition);
        Assert.Equal(LobbyManager.PLACE_TYPE.LOBBY_STORE, LobbyManager.Instance.m_PLACE_STATE);

        Assert.Contains("windows: Portal", Walk("0,0,1", 0.6f));
        // Cancel closes the portal window without teleporting.
        Assert.DoesNotContain("Portal", Play("tap UI_Portal.OnClickCancel", "screen"));
    }

    [Fact]
    public void J5_WalkingUpToAnNpcShowsItsChatAndEnterWindow()
    {
        ToLobby();
        // Walking right for 1.6 s reaches the first NPC.
        string screen = Walk("1,0,0", 1.6f);
        Assert.Contains("nametag_name: 대장장이", screen);
        // The NPC's chat line is one of two, so a pattern accepts either.
        Assert.Matches("nametag_chat: (재료만 있으면 뭐든 만들어 드리죠.|쇠는 달궈졌을 때 두드려야지!)", screen);
        Assert.Contains("label_btnName: 제작", screen);

        screen = Walk("-1,0,0", 1);
        Assert.DoesNotContain("대장장이", screen);
        // Walking away removes the enter window from the scene entirely.
        Assert.Null(GameObject.Find("ComposeEnterUI"));

        // Two more seconds left reach the other NPC, which shows a quest button.
        screen = Walk("-1,0,0", 2);
        Assert.Contains("nametag_name: 촌장", screen);
        Assert.Contains("label_btnName: 퀘스트", screen);
    }

    [Fact]
    public void J6_GatheringGivesAnItemThenWaitsForTheCooldown()
    {
        ToLobby();
        // A diagonal walk reaches the gathering spot.
        string screen = Walk("1,0,-1", 1.7f);
        Assert.Contains("label_comment: 나무 열매를 얻을 수 있습니다.", screen);
        Assert.Contains("label_btnName: 채집하기", screen);

        screen = Play("tap UI_GetItem.OnClickItem", "screen");
        UserItemData got = UserData.Instance.UserItemList.Find(i => i.Index == 2001 || i.Index == 2002);
        // A gather gives 1 or 2 of one of two items.
        Assert.InRange((int)got.Count, 1, 2);
        // The notice carries the same count that was added.
        Assert.Contains(string.Format(" {0}개 획득!", (int)got.Count), screen);
        Assert.Equal(1, (int)UserData.Instance.DailyQuest.Find(q => q.Type == MISSION_TYPE.COLLECT).Count);
        // The cooldown starts at just under ten minutes (09:5x).
        Assert.Contains("채집 가능 시간까지 / 09:5", screen);

        // MISTAKE: during the cooldown nothing is given.
        int count = got.Count;
        Assert.Contains("label_notice: 획득 할 수 없습니다.", Play("tap UI_GetItem.OnClickItem", "screen"));
        Assert.Equal(count, (int)got.Count);
        // The item list still holds 11 entries, so nothing new was added during the cooldown.
        Assert.Equal(11, UserData.Instance.UserItemList.Count);
        // After 600 s the spot offers gathering again.
        Assert.Contains("label_comment: 나무 열매를 얻을 수 있습니다.", Play("wait 600", "screen"));
    }

    [Fact]
    public void J6_CooldownStoredOnAThaiCalendarDeviceEndsOnTime()
    {
        // The current culture is saved so that the finally block can restore it for the facts that
        // follow.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // The th-TH culture's default calendar is not the Gregorian one, so culture-dependent date
        // text differs from other locales.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
        try
        {
            ToLobby();
            Walk("1,0,-1", 1.7f);
            // "quit" ends this run after the gather so that the next ToLobby launches on the
            // stored cooldown.
            Play("tap UI_GetItem.OnClickItem", "quit");
            ToLobby();
            Play("wait 610");   // the ten minutes, counted from the first run's clock
            Assert.Contains("label_comment: 나무 열매를 얻을 수 있습니다.", Walk("1,0,-1", 1.7f));
            // The second gather is not refused, so the stored time was read back correctly.
            Assert.DoesNotContain("획득 할 수 없습니다.", Play("tap UI_GetItem.OnClickItem", "screen"));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void J7_FirepitCostsFiveGemsAndGivesStamina()
    {
        ToLobby();
        // Stamina is put below the cap with its next point an hour away, so the firepit's gain is
        // the only thing that can raise it within the checks.
        UserData.Instance.Stamina = 3;
        UserData.Instance.NextStaminaTime = UnbiasedTime.Instance.Now().AddHours(1).ToString("yyyyMMddHHmmss");
        Assert.Contains("label_play: 모닥불 피우기", Walk("-1,0,-1", 1.7f));

        // MISTAKE: a new profile has no gems.
        Assert.Contains("label_notice: 보석이 부족합니다.", Play("tap FirepitUI.OnClickPlay", "tap UI_Message.OnClickBtnA", "screen"));
        // The refused payment leaves the firepit idle.
        Assert.Equal(FirepitManager.FIREPIT_TYPE.IDLE, FirepitManager.Instance.FIRE_PIT_TYPE);

        // Button B closes the notice, the ad button gives gems, and the play button with button A
        // pays.
        string screen = Play("tap UI_Message.OnClickBtnB", "tap UI_MainMenu.OnClickAds", "tap FirepitUI.OnClickPlay", "tap UI_Message.OnClickBtnA", "screen");
        // 15 gems are left after the five-gem cost.
        Assert.Equal(15, (int)UserData.Instance.Cash);
        Assert.Contains("label_gem: 15", screen);
        // The firepit timer starts at just under three minutes.
        Assert.Contains("label_timer: Hero의 모닥불 /  / 스테미너 충전까지 / 02:5", screen);
        // The 180 s wait lets the fire finish, and stamina goes from 3 to 4.
        Play("wait 180");
        Assert.Equal(4, (int)UserData.Instance.Stamina);
    }

    [Fact]
    public void J8_EmotesPlayOnTheHeroAndFlyingNeedsABackItem()
    {
        ToLobby();
        Animator animator = LobbyManager.Instance.m_heroController.Animator;
        Play("tap UI_MainMenu.OnClickMotionPanel", "wait 0.5");
        // After the panel's 0.5 s opening, its x scale has reached 1.
        Assert.Equal(1, UI_MainMenu.Instance.m_objMotionPanel.transform.localScale.x);

        Play("tap UI_MainMenu.OnClickMotion_Sit");
        Assert.True(animator.GetBool("Sitting"));
        Walk("1,0,0", 1);
        // While sitting, the joystick does not move the hero from the origin.
        Assert.Equal(Vector3.zero, HeroPosition);
        Play("tap UI_MainMenu.OnClickMotion_Yes");
        // The Yes emote clears the sitting flag, which frees the hero to walk.
        Assert.False(animator.GetBool("Sitting"));
        Walk("1,0,0", 1);
        Assert.NotEqual(Vector3.zero, HeroPosition);

        // MISTAKE: no back item, no flying.
        Assert.Contains("label_notice: 날개가 있어야 날 수 있습니다.", Play("tap UI_MainMenu.OnClickMotion_Fly", "screen"));
        // The back item is set on the selected skin slot, because that is the slot the flying
        // check reads.
        UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID = 40000;
        Play("tap UI_MainMenu.OnClickMotion_Fly", "wait 0.5");
        Assert.True(animator.GetBool("Fly Idle"));
        // In flight the model is raised 1.5 units (checked to two decimals).
        Assert.Equal(1.5f, animator.transform.localPosition.y, 2);

        // Flying up from a pose lets the hero walk too.
        Play("tap UI_MainMenu.OnClickMotion_Fly", "tap UI_MainMenu.OnClickMotion_Clap", "tap UI_MainMenu.OnClickMotion_Fly");
        Assert.True(animator.GetBool("Fly Idle"));
        Vector3 before = HeroPosition;
        Walk("-1,0,0", 1);
        Assert.NotEqual(before, HeroPosition);
    }

    [Fact]
    public void J9_ChatInARoomShowsInTheListAndOverTheHero()
    {
        ToLobby();
        // MISTAKE: not in a room.
        Assert.Contains("label_notice: 멀티에 접속되어야 합니다.", Play("set ChatSystem.m_inputChat hello", "tap ChatSystem.OnClickSendMessage", "screen"));

        // The Photon manager is set up, room 1 is joined, and 3 s are allowed for the join.
        Play("tap PhotonManager.Init", "wait 1", "tap PhotonManager.OnJoinRoom 1", "wait 3");
        Assert.True(PhotonNetwork.inRoom);
        // The lobby hero's PhotonView belongs to this client.
        Assert.True(LobbyManager.Instance.m_heroController.PhotonView.isMine);
        string screen = Play("set ChatSystem.m_inputChat hello", "tap ChatSystem.OnClickSendMessage", "screen");
        // The message list shows the nickname wrapped in a color tag, followed by the text.
        Assert.Contains("label_message:  / [8EFF85FF]Hero[-]:hello", screen);
        Assert.Contains("nametag_chat: [8EFF85FF]Hero[-]:hello", screen);
    }

    [Fact]
    public void J10_FirstLobbyLoadOpensTheCafeOnce()
    {
        // The signed-in launch lets the lobby send the player id.
        ToLobby(true);
        // The first lobby load opens home and then syncs the play id joined to the nickname.
        Assert.Equal(new[] { "executeHome", "syncGameUserId " + Singleton<GooglePlayManager>.Instance.player.playerId + ":Hero" }, GLink.Opened);

        Play("tap LoadingManager.LoadScene Lobby", "wait 3");
        // Loading the lobby a second time opens nothing new, so two calls remain.
        Assert.Equal(2, GLink.Opened.Count);
    }

    [Fact]
    public void J11_StaminaComesBackForTimeAwayAndCountsDown()
    {
        // Points were due 2500 s ago and at each 1200 s since: three, and the next 1100 s after the last.
        Launch();
        UserData.Instance.Stamina = 1;
        // The next point is set 2500 s in the past. The points were due at -2500, -1300 and -100
        // s, so stamina goes from 1 to 4, and the next point is 1200 - 100 = 1100 s (18:20) away.
        UserData.Instance.NextStaminaTime = UnbiasedTime.Instance.Now().AddSeconds(-2500).ToString("yyyyMMddHHmmss");
        Play("quit");
        ToLobby();
        Assert.Equal(4, (int)UserData.Instance.Stamina);
        // The pattern accepts 18:05 to 18:20 to allow for the frames that pass before the capture.
        Assert.Matches("label_stamina: 4/5 / 18:(0[5-9]|1[0-9]|20)", Play("screen"));
    }

    [Fact]
    public void J11_NoStoredTimeBelowTheCapWaitsAFullInterval()
    {
        Launch();
        UserData.Instance.Stamina = 2;
        // An empty stored time below the cap gives no points for the time away.
        UserData.Instance.NextStaminaTime = "";
        Play("quit");
        ToLobby();
        Assert.Equal(2, (int)UserData.Instance.Stamina);
        // The timer shows a full 20:00 interval, or just under it.
        Assert.Matches("label_stamina: 2/5 / (19:5[0-9]|20:00)", Play("screen"));
    }

    [Fact]
    public void J11_StaminaSpentFromTheCapWaitsItsTime()
    {
        ToLobby();
        UserData.Instance.SetStamina(1, false);  // what a battle's start costs (UI_CharacterSelect)
        // Spending from the cap of 5 starts a full 20:00 interval.
        Assert.Matches("label_stamina: 4/5 / (19:5[0-9]|20:00)", Play("wait 1", "screen"));

        // Ten minutes on, the bar counts to the stored time, and a second spend restarts it.
        UserData.Instance.NextStaminaTime = UnbiasedTime.Instance.Now().AddSeconds(600).ToString("yyyyMMddHHmmss");
        // A stored time 600 s ahead is counted down from 10:00.
        Assert.Matches("label_stamina: 4/5 / (09:5[0-9]|10:00)", Play("wait 1", "screen"));
        UserData.Instance.SetStamina(1, false);
        // A second spend brings stamina to 3 and restarts the timer at 20:00.
        Assert.Matches("label_stamina: 3/5 / (19:5[0-9]|20:00)", Play("wait 1", "screen"));
        // After 1200 s one point has come back (3 to 4), and the next interval has begun.
        Assert.Matches("label_stamina: 4/5 / (19:5[0-9]|20:00)", Play("wait 1200", "screen"));  // the clock runs with the frames
        UserData.Instance.SetStamina(1, true);  // as the firepit gives its points
        // At the 5/5 cap the label shows no timer, which the newline right after the count
        // confirms.
        Assert.Contains("label_stamina: 5/5" + System.Environment.NewLine, Play("wait 1", "screen"));
    }
}
