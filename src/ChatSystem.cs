/*
 * Sends and displays lobby chat over Photon. Both send handlers stop when the client is offline or
 * the input is empty. Otherwise they format the nickname and text with NGUI symbols escaped and
 * broadcast the line as RPC_SendMessage through the local hero's PhotonView. AddMessage keeps the
 * latest twenty lines and rebuilds one label from them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatSystem : MonoSingleton<ChatSystem>
{
    public GameObject m_objChatBorder;

    public UIInput m_inputChat;
    public UIInput m_inputChat_Mode;

    public UILabel m_labelMessage;

    /// <summary>
    /// Panel toggle state. It starts false, so the first click slides the border to x = -280.
    /// </summary>
    private bool m_chatEnable = false;

    private List<string> m_messageList = new List<string>();

    public void OnClickChatEnable()
    {
        m_chatEnable = !m_chatEnable;

        if (m_chatEnable)
        {
            // The tween runs in local space over 0.3 s. The two x targets mirror each other, so
            // repeated clicks alternate the panel between its shown and hidden positions.
            iTween.MoveTo(m_objChatBorder, iTween.Hash("x", -280, "time", 0.3f, "islocal", true));
        }
        else
        {
            iTween.MoveTo(m_objChatBorder, iTween.Hash("x", 280, "time", 0.3f, "islocal", true));
        }
    }

    public void OnClickSendMessage()
    {
        if(PhotonNetwork.connected == false)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("멀티에 접속되어야 합니다.", "UI");
            return;
        }

        if (m_inputChat.value.Equals(string.Empty) == true)
            return;

        // Both parts are escaped so a nickname or message cannot inject NGUI color or markup tags.
        // Only the name sits inside the green color tag, which closes at [-].
        string message = string.Format("[8EFF85FF]{0}[-]:{1}", NGUIText.EscapeSymbols(UserData.Instance.NickName), NGUIText.EscapeSymbols(m_inputChat.value));
        // PhotonTargets.All includes the local client, so the sender also receives its own line
        // through the same RPC.
        MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.RPC("RPC_SendMessage", PhotonTargets.All, message);
        // The field is cleared only after a send, so an offline attempt leaves the typed text in
        // place.
        m_inputChat.value = string.Empty;
    }

    public void OnClickSendMessage_Mode(string _value)
    {
        if (_value.Equals(string.Empty) == true)
            return;

        if(PhotonNetwork.connected == false)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("멀티에 접속되어야 합니다.", "UI");
            return;
        }

        if (m_inputChat_Mode.value.Equals(string.Empty) == true)
            return;

        string message = string.Format("[8EFF85FF]{0}[-]:{1}", NGUIText.EscapeSymbols(UserData.Instance.NickName), NGUIText.EscapeSymbols(_value));
        MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.RPC("RPC_SendMessage", PhotonTargets.All, message);
        m_inputChat_Mode.value = string.Empty;
    }

    public void AddMessage(string _message)
    {
        m_messageList.Add(_message);

        // Caps history at 20: adding the 21st message drops the oldest, at index 0.
        if(m_messageList.Count > 20)
            m_messageList.RemoveAt(0);
            


        // The label is rebuilt from the whole list each time. Entries are joined with no
        // separator, so any line break must already be part of the message.
        m_labelMessage.text = string.Empty;
        for(int i = 0; i < m_messageList.Count; ++i)
        {
            m_labelMessage.text += m_messageList[i];
        }
    }
}
