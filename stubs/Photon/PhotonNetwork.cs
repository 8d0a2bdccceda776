// Stand-in for Photon PUN's PhotonNetwork (no game server here): rooms live on this machine, with the local player alone in them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Requests are answered on the next frame, as a server would answer: the state changes, then
/// PUN's callbacks (OnJoinedRoom, OnPhotonRandomJoinFailed(object[]), …) are sent by name to
/// every script in the scene. The rooms this process created stay in the room list; the local
/// player counts in the one they are in.
/// </summary>
public static class PhotonNetwork
{
    // Photon's error codes for the failed joins.
    const short GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764, GameDoesNotExist = 32758, NoRandomMatchFound = 32760;

    static readonly List<Room> serverRooms = new List<Room>();
    static readonly Queue<Action> pending = new Queue<Action>();
    static PhotonHandler handler;
    static int lastViewId;

    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static bool isMasterClient { get { return inRoom; } }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, "");
    public static NetworkingPeer networkingPeer { get; } = new NetworkingPeer();

    public static string playerName
    {
        get { return player.NickName; }
        set { player.NickName = value; }
    }

    public static PhotonPlayer[] playerList { get { return inRoom ? new[] { player } : new PhotonPlayer[0]; } }

    static PhotonNetwork()
    {
        EngineHost.OnReset += Reset;
    }

    /// <summary>Forgets the connection, the rooms and the queued answers (between tests).</summary>
    static void Reset()
    {
        serverRooms.Clear();
        pending.Clear();
        connected = insideLobby = false;
        room = null;
        handler = null;
        lastViewId = 0;
        player = new PhotonPlayer(true, -1, "");
        networkingPeer.mActors.Clear();
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected)
        {
            Debug.LogWarning("ConnectUsingSettings: already connected.");
            return false;
        }
        Answer(() =>
        {
            connected = true;
            insideLobby = true; // PUN joins the default lobby by itself (autoJoinLobby)
            Send("OnConnectedToPhoton");
            Send("OnConnectedToMaster");
            Send("OnJoinedLobby");
            Send("OnReceivedRoomListUpdate");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!connected) return;
        bool wasInRoom = inRoom;
        pending.Clear();
        LeaveCurrentRoom();
        connected = insideLobby = false;
        Answer(() =>
        {
            if (wasInRoom) Send("OnLeftRoom");
            Send("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinLobby()
    {
        if (!connected || inRoom) return false;
        Answer(() => { insideLobby = true; Send("OnJoinedLobby"); Send("OnReceivedRoomListUpdate"); });
        return true;
    }

    /// <summary>The visible rooms the server knows: those created so far in this process.</summary>
    public static RoomInfo[] GetRoomList()
    {
        if (!connected) return new RoomInfo[0];
        return serverRooms.FindAll(r => r.IsVisible).ToArray();
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!ReadyForRoom("CreateRoom")) return false;
        Answer(() =>
        {
            if (roomName != null && FindRoom(roomName) != null)
                Send("OnPhotonCreateRoomFailed", new object[] { GameIdAlreadyExists, "A game with the specified id already exist." });
            else
                Create(roomName ?? Guid.NewGuid().ToString(), roomOptions);
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!ReadyForRoom("JoinRoom")) return false;
        Answer(() =>
        {
            Room r = FindRoom(roomName);
            if (r == null) Send("OnPhotonJoinRoomFailed", new object[] { GameDoesNotExist, "Game does not exist" });
            else Join(r);
        });
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!ReadyForRoom("JoinOrCreateRoom")) return false;
        Answer(() =>
        {
            Room r = FindRoom(roomName);
            if (r == null) Create(roomName, roomOptions);
            else Join(r);
        });
        return true;
    }

    /// <summary>Joins the first visible open room with space; with none, OnPhotonRandomJoinFailed.</summary>
    public static bool JoinRandomRoom()
    {
        if (!ReadyForRoom("JoinRandomRoom")) return false;
        Answer(() =>
        {
            Room r = serverRooms.Find(x => x.IsVisible && x.IsOpen && !x.IsFull);
            if (r == null) Send("OnPhotonRandomJoinFailed", new object[] { NoRandomMatchFound, "No match found" });
            else Join(r);
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        LeaveCurrentRoom();
        Answer(() =>
        {
            insideLobby = true;
            Send("OnLeftRoom");
            Send("OnJoinedLobby");
            Send("OnReceivedRoomListUpdate");
        });
        return true;
    }

    /// <summary>Instantiates Resources.Load(prefabName); its PhotonView becomes the local player's with a new id.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!inRoom)
        {
            Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + " needs a room.");
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab at Resources/" + prefabName);
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
        {
            view.ownerId = player.ID;
            view.viewID = player.ID * 1000 + ++lastViewId;
        }
        return go;
    }

    static bool ReadyForRoom(string what)
    {
        if (connected && !inRoom) return true;
        Debug.LogError(what + " needs a connection and no room (connected: " + connected + ", in room: " + inRoom + ").");
        return false;
    }

    static Room FindRoom(string roomName) { return serverRooms.Find(r => r.Name == roomName); }

    static void Create(string roomName, RoomOptions options)
    {
        Room r = new Room(roomName, options ?? new RoomOptions());
        serverRooms.Add(r);
        Enter(r);
        Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    static void Join(Room r)
    {
        if (!r.IsOpen) Send("OnPhotonJoinRoomFailed", new object[] { GameClosed, "Game closed" });
        else if (r.IsFull) Send("OnPhotonJoinRoomFailed", new object[] { GameFull, "Game full" });
        else
        {
            Enter(r);
            Send("OnJoinedRoom");
        }
    }

    static void Enter(Room r)
    {
        r.PlayerCount++;
        room = r;
        insideLobby = false;
        player.ID = 1; // the first actor of the room
        networkingPeer.mActors[player.ID] = player;
    }

    static void LeaveCurrentRoom()
    {
        if (room == null) return;
        room.PlayerCount--;
        room = null;
        networkingPeer.mActors.Clear();
        player.ID = -1;
    }

    // Runs the answer on the next frame, through the hidden PhotonHandler.
    static void Answer(Action answer)
    {
        if (handler == null)
        {
            var go = new GameObject("PhotonMono");
            go.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        pending.Enqueue(answer);
    }

    internal static void RunAnswers()
    {
        int count = pending.Count;
        for (int i = 0; i < count && pending.Count > 0; i++)
            pending.Dequeue()();
    }

    /// <summary>Sends a PUN callback by name to every scene object with a script, as PUN does.</summary>
    static void Send(string callback, object argument = null)
    {
        var targets = new HashSet<GameObject>();
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (script != null && targets.Add(script.gameObject))
                script.gameObject.SendMessage(callback, argument, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>The client's view of the players in the room, by actor number.</summary>
public class NetworkingPeer
{
    public readonly Dictionary<int, PhotonPlayer> mActors = new Dictionary<int, PhotonPlayer>();
}

/// <summary>The hidden object that delivers the answers of PhotonNetwork on each frame.</summary>
public class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.RunAnswers();
    }
}
