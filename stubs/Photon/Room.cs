// Stand-in for Photon PUN's room and player records (RoomInfo, Room, RoomOptions, TypedLobby, PhotonPlayer).
using System;

/// <summary>A room as the room list shows it.</summary>
public class RoomInfo
{
    public string Name { get; internal set; }
    public int PlayerCount { get; internal set; }
    public byte MaxPlayers { get; internal set; }
    public bool IsOpen { get; internal set; } = true;
    public bool IsVisible { get; internal set; } = true;

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1}/{2} {3}{4}", Name, PlayerCount, MaxPlayers,
            IsVisible ? "visible" : "hidden", IsOpen ? "" : " closed");
    }
}

/// <summary>The room the local player is in.</summary>
public class Room : RoomInfo
{
    internal Room(string name, RoomOptions options)
    {
        Name = name;
        MaxPlayers = options.MaxPlayers;
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
    }

    /// <summary>PUN's 0 means no limit.</summary>
    internal bool IsFull { get { return MaxPlayers != 0 && PlayerCount >= MaxPlayers; } }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
    public string Name = "";
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string NickName { get; set; }
    public readonly bool IsLocal;

    public PhotonPlayer(bool isLocal, int actorID, string nickName)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = nickName;
    }

    public override string ToString() { return string.Format("#{0:00} '{1}'", ID, NickName); }
}
