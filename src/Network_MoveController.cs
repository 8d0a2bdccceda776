using UnityEngine;

/// <summary>
/// The move controller of a lobby hero in a multiplayer room: it walks and teleports only the
/// hero whose PhotonView is this player's.
/// </summary>
public class Network_MoveController : MoveController
{
    protected override bool IsControlled()
    {
        PhotonView photonView = GetComponent<PhotonView>();
        return photonView != null && photonView.isMine;
    }
}
