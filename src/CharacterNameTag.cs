/*
 * Shows a name label, with an optional title line above it, and a timed chat bubble, and keeps
 * them over a character on screen. One of the SetData overloads or NetworkSetData first binds the
 * transform to follow. Update then tracks that transform each frame, counts down the chat timer
 * that SetChat starts, and destroys the tag once the transform is gone. FollowTag switches both
 * position tracking and the tag's visibility, and Refresh rebuilds the label from the current user
 * data.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CharacterNameTag : MonoBehaviour
{
    public UILabel m_labelName;
    public UILabel m_labelChat;

    private Transform m_transform;
    private float m_chatTime;
    private bool m_positionUpdate;

    /// <summary>
    /// Binds the tag to the local user. A title index of zero or more puts the title on the first
    /// line and the nickname below it; a negative index shows the nickname alone.
    /// </summary>
    public void SetData(Transform _transform)
    {
        m_transform = _transform;
        m_positionUpdate = true;

        if (UserData.Instance.SelectTitleIndex >= 0)
        {
            m_labelName.text = string.Format("{0}\n{1}",
                DataManager.NameTitleDB.NAME_TITLE_DATA[UserData.Instance.SelectTitleIndex].Name,
                UserData.Instance.NickName);
        }
        else
        {
            m_labelName.text = string.Format("{0}",
                UserData.Instance.NickName);
        }
    }

    /// <summary>
    /// Unlike the other binders, this one leaves position tracking as it was and hides the tag, so
    /// the tag stays hidden until FollowTag(true) is called.
    /// </summary>
    public void SetData(Transform _transform, string _text)
    {
        m_transform = _transform;
        m_labelName.text = _text;
        gameObject.SetActive(false);
    }

    public void FollowTag(bool _positionUpdate)
    {
        m_positionUpdate = _positionUpdate;

        if (!m_positionUpdate)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    public void NetworkSetData(Transform _transform, string _name)
    {
        m_positionUpdate = true;
        m_transform = _transform;
        m_labelName.text = _name;
    }

    public void Refresh()
    {
        // Inside a networked room the label is rewritten only when the lobby's hero controller is
        // owned by this client; outside a room it is always rewritten.
        if (PhotonNetwork.inRoom)
        {
            if (MonoSingleton<LobbyManager>.Instance.m_heroController.PhotonView.isMine)
            {
                if (UserData.Instance.SelectTitleIndex >= 0)
                {
                    m_labelName.text = string.Format("{0}\n{1}",
                        DataManager.NameTitleDB.NAME_TITLE_DATA[UserData.Instance.SelectTitleIndex].Name,
                        UserData.Instance.NickName);
                }
                else
                {
                    m_labelName.text = string.Format("{0}",
                        UserData.Instance.NickName);
                }
            }
        }
        else
        {
            if (UserData.Instance.SelectTitleIndex >= 0)
            {
                m_labelName.text = string.Format("{0}\n{1}",
                    DataManager.NameTitleDB.NAME_TITLE_DATA[UserData.Instance.SelectTitleIndex].Name,
                    UserData.Instance.NickName);
            }
            else
            {
                m_labelName.text = string.Format("{0}",
                    UserData.Instance.NickName);
            }
        }
    }

    public void ChangeText(string _text)
    {
        m_labelName.text = _text;
    }

    public void SetChat(string _text)
    {
        if (!m_labelChat.gameObject.activeSelf)
            m_labelChat.gameObject.SetActive(true);

        // Each new message restarts the full 5 second countdown, even if an earlier message is
        // still showing.
        m_chatTime = 5.0f;
        m_labelChat.text = _text;
    }

    private void Update()
    {
        // Unity's null comparison is also true for a destroyed object, so the tag removes itself
        // when the character it follows is destroyed. The return keeps the code below from reading
        // the missing transform.
        if (m_transform == null)
        {
            Destroy(gameObject);
            return;
        }

        if (m_labelChat.gameObject.activeSelf)
        {
            m_chatTime -= Time.deltaTime;
            if (m_chatTime <= 0.0f)
            {
                m_labelChat.gameObject.SetActive(false);
            }
        }

        if (m_positionUpdate)
        {
            // Projects the character into screen pixels with the main camera, lifts the point 30
            // pixels, and maps it back through the UI camera; z is forced to 0 so the tag stays on
            // the UI plane. Example: a character at screen point (400, 300) puts the tag at the UI
            // point for (400, 330).
            Vector3 dirPos = Camera.main.WorldToScreenPoint(m_transform.position);
            dirPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(dirPos.x, dirPos.y + 30.0f, 0));
            dirPos = new Vector3(dirPos.x, dirPos.y, 0);
            transform.position = dirPos;
        }
    }
}
