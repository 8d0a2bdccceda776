/*
 * A portal prompt window. SetData records whether the portal enters or leaves the store and labels
 * the go button. OnClickGo uses that stored state to set the camera offset and teleport the hero,
 * through the offline MoveController or the hero's network controller depending on the Photon
 * connection state.
 */
using UnityEngine;

public class UI_Portal : UIWindow
{
    public UILabel m_GoLabel;

    private UIManager.PortalState m_MovePortalType;

    override public void DoInit()
    {
        base.DoInit();


    }
    override public void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
    }

    public void SetData(UIManager.PortalState aPortalState)
    {
        m_MovePortalType = aPortalState;

        // Any other PortalState is still stored but leaves the label as it was.
        switch (m_MovePortalType)
        {
            case (UIManager.PortalState.EnterStore):
                {
                    m_GoLabel.text = "상점가기";
                }
                break;
            case (UIManager.PortalState.ExitStore):
                {
                    m_GoLabel.text = "상점 나가기";
                }
                break;
        }
    }

    // 이동 버튼 클릭 시
    public void OnClickGo()
    {
        // The camera offset is set before the teleport call. The store uses a closer offset (6 up,
        // 4 back) than the lobby (9 up, 10 back). OnClickGo does not close the window itself.
        switch (m_MovePortalType)
        {
            case (UIManager.PortalState.EnterStore):
                {
                    CameraManager.Instance.m_offset = new Vector3(0f, 6f, -4f);
                    if (!PhotonNetwork.connected)
                    {
                        MoveController.Instance.SetTeleportPlace(LobbyManager.PLACE_TYPE.STORE);

                    }
                    else
                    {
                        LobbyManager.Instance.m_heroController.NetworkMoveCtrl.SetTeleportPlace(LobbyManager.PLACE_TYPE.STORE);

                    }
                    break;
                }
            case (UIManager.PortalState.ExitStore):
                {
                    CameraManager.Instance.m_offset = new Vector3(0f, 9f, -10f);
                    if (!PhotonNetwork.connected)
                        MoveController.Instance.SetTeleportPlace(LobbyManager.PLACE_TYPE.LOBBY_STORE);

                    else
                        LobbyManager.Instance.m_heroController.NetworkMoveCtrl.SetTeleportPlace(LobbyManager.PLACE_TYPE.LOBBY_STORE);

                    break;
                }
        }

    }

    // 닫기 버튼 클릭 시
    public void OnClickCancel()
    {
        UIManager.Instance.HideWindow();
    }
    #region --------Delegate--------

    private void OnCallBack_InitWindowEvent(UIWindow aWindow)
    {

    }
    #endregion
}
