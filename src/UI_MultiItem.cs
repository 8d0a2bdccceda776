/*
 * One channel row: SetData keeps the room name and shows it with a suffix plus the player count as
 * current/max; the join button asks PhotonManager to join the room by that stored name.
 */
using UnityEngine;

public class UI_MultiItem : MonoBehaviour
{
    public UILabel m_labelRoomName;
    public UILabel m_labelPlayerCount;

    string m_roomName = string.Empty;

    #region DATA

    public void SetData(string _roomName, int _playerCount, byte _playerMaxCount)
    {
        m_roomName = _roomName;
        m_labelRoomName.text = string.Format("{0} 채널", m_roomName);
        m_labelPlayerCount.text = string.Format("{0}/{1}", _playerCount, _playerMaxCount);
    }

    #endregion

    #region UI

    public void OnClickJoinRoom()
    {
        PhotonManager.Instance.OnJoinRoom(m_roomName);
    }

    #endregion
}
