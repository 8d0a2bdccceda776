// Tests of the lobby town (J4-J11): the hero walks by the joystick into the Player's portals,
// NPCs, gathering spot and firepit, and the menus are tapped as a player would.
using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>A named hero with a new profile, started at the logo and taken to the lobby.</summary>
    static void ToLobby()
    {
        DataManager.Init();
        UserData.Init();
        UserData.Instance.NickName = "Hero";
        Program.Start();
        Play("tap LoadingManager.LoadScene Lobby", "wait 3");
    }

    static string Play(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
            Program.Execute(line, output);
        return output.ToString();
    }

    /// <summary>Holds the move joystick in a direction (x,0,z) for some seconds, then lets go; returns the screen.</summary>
    static string Walk(string direction, float seconds)
    {
        return Play("set ControllerManager.JoyStick " + direction, "wait " + seconds, "set ControllerManager.JoyStick 0,0,0", "screen");
    }

    [Fact]
    public void J5_WalkingUpToAnNpcShowsItsChatAndEnterWindow()
    {
        ToLobby();
        string screen = Walk("1,0,0", 1.6f);
        Assert.Contains("nametag_name: 대장장이", screen);
        Assert.Matches("nametag_chat: (재료만 있으면 뭐든 만들어 드리죠.|쇠는 달궈졌을 때 두드려야지!)", screen);
        Assert.Contains("label_btnName: 제작", screen);

        screen = Walk("-1,0,0", 1);
        Assert.DoesNotContain("대장장이", screen);
        Assert.Null(GameObject.Find("ComposeEnterUI"));

        screen = Walk("-1,0,0", 2);
        Assert.Contains("nametag_name: 촌장", screen);
        Assert.Contains("label_btnName: 퀘스트", screen);
    }
}
