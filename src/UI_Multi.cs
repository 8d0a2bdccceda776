/*
 * Multiplayer channel window. Showing it starts Connect, which brings up Photon if needed, sets
 * the player's display name and then fills a list of ten public channels named 1 to 10 with their
 * player counts. The player can join a random public room or a private room by name, and hiding
 * the window drops the connection unless a room has been joined.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Multi : UIWindow
{
    public GameObject m_objConnecting;
    public UIScrollView m_scrollView;
    public GameObject m_objItem;
    public UIInput m_inputPrivateName;

    CUIListView m_cuiListView = new CUIListView();
    
    #region METHOD

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
        // A coroutine, so the window stays responsive while the connection comes up.
        StartCoroutine(Connect());
    }

    public override void DoHide()
    {
        base.DoHide();
        // Leaving the window before joining a room disconnects; once inside a room the connection
        // is kept.
        if (PhotonNetwork.connected && PhotonNetwork.inRoom == false)
        {
            PhotonNetwork.Disconnect();
        }
    }

    #endregion

    IEnumerator Connect()
    {
        if (PhotonNetwork.connected == false)
        {
            PhotonManager.Instance.Init();
            m_objConnecting.SetActive(true);
            // Polls once per frame until connected, then keeps the indicator visible for one more
            // second.
            while (PhotonNetwork.connected == false)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(1f);
            m_objConnecting.SetActive(false);
        }

        // A negative title index means no title, so the name is just the nickname; otherwise the
        // title name sits on the line above it.
        if ((int)UserData.Instance.SelectTitleIndex >= 0)
        {
            PhotonNetwork.playerName = string.Format("{0}\n{1}", DataManager.NameTitleDB.NAME_TITLE_DATA[(int)UserData.Instance.SelectTitleIndex].Name, UserData.Instance.NickName); 
        }
        else
        {
            PhotonNetwork.playerName = string.Format("{0}", UserData.Instance.NickName); 
        }

        Refresh();
    }

    void Refresh()
    {
        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.OnGetItemCount = () =>
        {
            // Fixed count: the list shows ten rows regardless of how many rooms exist.
            return 10;
        };
        m_cuiListView.OnUpdateItem = (_index, _go) =>
        {
            // Row i shows the room named i+1; a channel with no room yet shows 0 out of
            // MULTI_MAX_PLAYER.
            RoomInfo _room = GetRoomInfo(_index + 1);
            if (_room == null)
            {
                _go.GetComponent<UI_MultiItem>().SetData((_index + 1).ToString(), 0, GlobalValue.MULTI_MAX_PLAYER);
            }
            else
            {
                _go.GetComponent<UI_MultiItem>().SetData((_index + 1).ToString(), _room.PlayerCount, _room.MaxPlayers);
            }
        };
        m_cuiListView.Init();
    }

    RoomInfo GetRoomInfo(int _name)
    {
        // Linear search of the current room list by name string; null when no room has that name.
        int _count = PhotonNetwork.GetRoomList().Length;
        for (int i = 0; i < _count; i++)
        {
            if (PhotonNetwork.GetRoomList()[i].Name == _name.ToString())
            {
                return PhotonNetwork.GetRoomList()[i];
            }
        }
        return null;
    }

    #region UI

    public void OnClickPublicRandomJoin()
    {
        PhotonManager.Instance.OnJoinRandomRoom();
    }

    public void OnClickPrivateJoin()
    {
        if (m_inputPrivateName.value.Equals(string.Empty))
        {
            return;
        }

        try
        {
            int _index = int.Parse(m_inputPrivateName.value);
            // Names 1 to 10 are the public channel names, so they are refused for private rooms; a
            // non-numeric name makes int.Parse throw, the catch ignores it and the join goes
            // ahead.
            if (_index > 0 && _index <= 10)
            {
                MonoSingleton<NoticeManager>.Instance.ShowMessage("해당 이름으로 비공개 방을 만들 수 없습니다.", "UI");
                return;
            }
        }
        catch
        {
        }

        PhotonManager.Instance.OnJoinPrivateRoom(m_inputPrivateName.value);
    }

    public void OnClickHelp()
    {
        GLink.sharedInstance().executeArticle(6);
    }

    public void OnClickClose()
    {
        UIManager.Instance.HideWindow();
    }

    #endregion
}
