/*
 * Window with a single action: its button disconnects the client from Photon.
 */
using UnityEngine;

public class UI_MultiDisconnect : UIWindow
{
    #region UI

    public void OnClickDisconnect()
    {
        PhotonNetwork.Disconnect();
    }

    #endregion
}
