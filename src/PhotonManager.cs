using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's multiplayer connection. Public rooms are the channels "1" to "10" that UI_Multi
/// lists; a private room has any other name and is not listed. Joining or leaving a room loads the
/// lobby again, so the hero is spawned as the networked or the offline one.
/// </summary>
public class PhotonManager : MonoSingleton<PhotonManager>
{
    public List<PhotonView> m_photonViewList = new List<PhotonView>();

    public void Init()
    {
        PhotonNetwork.ConnectUsingSettings(GlobalValue.Version);
    }

    public void OnJoinRandomRoom()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public void OnJoinPrivateRoom(string _roomName)
    {
        JoinRoom(_roomName, false);
    }

    public void OnJoinRoom(string _roomName)
    {
        JoinRoom(_roomName, true);
    }

    private void JoinRoom(string _roomName, bool _isVisible)
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = GlobalValue.MULTI_MAX_PLAYER;
        roomOptions.IsVisible = _isVisible;
        PhotonNetwork.JoinOrCreateRoom(_roomName, roomOptions, TypedLobby.Default);
    }

    /// <summary>
    /// No public room has space, so the first channel without a full room is opened.
    /// </summary>
    void OnPhotonRandomJoinFailed(object[] _codeAndMsg)
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        for (int channel = 1; channel <= 10; channel++)
        {
            RoomInfo room = System.Array.Find(rooms, (RoomInfo I) => { return I.Name == channel.ToString(); });
            if (room == null || room.PlayerCount < room.MaxPlayers)
            {
                OnJoinRoom(channel.ToString());
                return;
            }
        }
    }

    void OnJoinedRoom()
    {
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
    }

    /// <summary>
    /// Leaving a room (the disconnect sends it first) brings the offline hero back; a disconnect
    /// outside a room, as the channel window closes, leaves the lobby as it is.
    /// </summary>
    void OnLeftRoom()
    {
        if (MonoSingleton<LoadingManager>.Instance.GetCurrentScene() == SCENE_TYPE.Lobby)
        {
            MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
        }
    }
}
