/*
 * Opens a window when something enters this trigger and hides it on exit. Outside a Photon room
 * any collider counts. Inside a room only the local player's hero counts, matched by PhotonView
 * owner ID against the lobby's hero, so other players walking in open nothing here. The BattleMode
 * state opens its own window, and every other state opens the portal window configured with
 * m_PortalState.
 */
using UnityEngine;

public class PortalManager : MonoBehaviour
{
    public UIManager.WindowState m_ShowWindowState;
    /// <summary>
    /// Passed to the portal window's SetData whenever that window opens.
    /// </summary>
    public UIManager.PortalState m_PortalState;


    void OnTriggerEnter(Collider aCol)
    {
        Debug.Log("Portal Enter");

        // Offline, every collider that enters opens the window, with no hero check.
        if (!PhotonNetwork.inRoom)
        {
            UIWindow window = null;
            switch (m_ShowWindowState)
            {
                case UIManager.WindowState.BattleMode:
                    {
                        window = UIManager.Instance.ShowWindow(m_ShowWindowState, false);
                    }
                    break;
                default:
                    {
                        window = UIManager.Instance.ShowWindow(UIManager.WindowState.Portal, false);
                        var uiPortal = window as UI_Portal;
                        uiPortal.SetData(m_PortalState);                        
                    }                    
                    break;
            }                        
        }
        else
        {
            // A collider without a HeroController (a monster, a projectile) is ignored.
            HeroController heroController = aCol.GetComponent<HeroController>();
            // Only a hero owned by the same player as the lobby's hero opens the window.
            if(heroController != null && heroController.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId)
            {
                UIWindow window = null;
                switch (m_ShowWindowState)
                {
                    case UIManager.WindowState.BattleMode:
                        {
                            window = UIManager.Instance.ShowWindow(m_ShowWindowState, false);
                        }
                        break;
                    default:
                        {
                            window = UIManager.Instance.ShowWindow(UIManager.WindowState.Portal, false);
                            var uiPortal = window as UI_Portal;
                            uiPortal.SetData(m_PortalState);
                        }
                        break;
                }
            }
        }
    }

    void OnTriggerExit(Collider aCol)
    {
        Debug.Log("Portal Enter");

        if (!PhotonNetwork.inRoom)
        {
            UIManager.Instance.HideWindow();
        }
        else
        {
            HeroController heroController = aCol.GetComponent<HeroController>();
            // Exit uses the same filter as enter, so inside a room another player leaving does not
            // hide this player's window.
            if (heroController != null && heroController.PhotonView.ownerId == MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.ownerId)
            {
                UIManager.Instance.HideWindow();
            }
        }
    }
}
