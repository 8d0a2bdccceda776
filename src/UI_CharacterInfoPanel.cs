/*
 * A character info window with three tabbed sub-panels (user info, skin change, skill info),
 * switched by SetData or by the tab buttons. The static instance is looked up on first access or
 * taken from the first Awake. Other code sets Changed after altering the character. When the
 * window hides with that flag set, the lobby hero reloads its character. If Photon is connected,
 * the hero also sends the selected skin's five part ids to the other clients.
 */
using UnityEngine;

public class UI_CharacterInfoPanel : UIWindow
{
    public enum USER_WINDOW_TYPE
    {
        USER_INFO = 0,
        SKIN_CHANGE = 1,
        SKILL_INFO = 2,
        MAX = 3,
    }

    private static UI_CharacterInfoPanel m_Instance;

    public GameObject[] m_objType;      // ( 0 : 유저, 1 : 스킨, 2 : 스킬 )
    public TweenAlpha[] m_tweenBtnSelect;

    private bool m_changed = false;
    private USER_WINDOW_TYPE m_windowType;

    #region __SingleTon__

    public static UI_CharacterInfoPanel Instance
    {
        get
        {
            // The lazy lookup covers access before this object's Awake has run; it returns null
            // and logs an error when no panel exists in the scene.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(UI_CharacterInfoPanel)) as UI_CharacterInfoPanel;
                if (m_Instance == null)
                {
                    Debug.LogError("No instance of " + typeof(UI_CharacterInfoPanel));
                    return null;
                }
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        // Only the first panel to wake is kept, so a second copy does not replace it.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    #endregion

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
    }

    public override void DoHide()
    {
        base.DoHide();

        // The flag is cleared first, so the next hide does not reload again unless Changed is set
        // once more.
        if (m_changed)
        {
            m_changed = false;
            LobbyManager Manager = FindObjectOfType<LobbyManager>();
            if (Manager != null)
            {
                Manager.m_heroController.CharacterLoad();

                if (PhotonNetwork.connected == true)
                {
                    // The five part ids of the selected skin are joined with commas; for example,
                    // ids 1, 2, 3, 4 and 5 give "1,2,3,4,5".
                    string sendData = string.Format("{0},{1},{2},{3},{4}", UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Base_ID, UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Hair_ID, UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Head_ID, UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Back_ID, UserData.Instance.UserCharacterData[UserData.Instance.SelectSkinIndex].Weapon_ID);
                    // OthersBuffered skips the local client and makes Photon keep the call, so
                    // players who join later also receive it.
                    Manager.m_heroController.PhotonView.RPC("RPC_CharacterLoad", PhotonTargets.OthersBuffered, sendData);
                }
            }
        }
    }

    /// <summary>
    /// Values outside the three tabs, such as MAX, store the type but change no sub-panel.
    /// </summary>
    public void SetData(USER_WINDOW_TYPE _windowType)
    {
        m_windowType = _windowType;

        switch (m_windowType)
        {
            case USER_WINDOW_TYPE.USER_INFO:
                OnClickUserInfo();
                break;
            case USER_WINDOW_TYPE.SKIN_CHANGE:
                OnClickSkinChange();
                break;
            case USER_WINDOW_TYPE.SKILL_INFO:
                OnClickSkillInfo();
                break;
        }
    }

    public void OnClickHelp()
    {
        GLink.sharedInstance().executeArticle(5);
    }

    #region < Buttons >
    public void OnClickUserInfo()
    {
        ChangeWindow(USER_WINDOW_TYPE.USER_INFO);
    }

    public void OnClickSkinChange()
    {
        ChangeWindow(USER_WINDOW_TYPE.SKIN_CHANGE);
    }

    public void OnClickSkillInfo()
    {
        ChangeWindow(USER_WINDOW_TYPE.SKILL_INFO);
    }
    #endregion

    private void ChangeWindow(USER_WINDOW_TYPE _windowType)
    {
        m_windowType = _windowType;

        // The loop expects m_objType and m_tweenBtnSelect to hold at least MAX (3) entries,
        // ordered by the enum values.
        int length = (int)USER_WINDOW_TYPE.MAX;

        for (int i = 0; i < length; i++)
        {
            if (i == (int)_windowType)
            {
                if (!m_objType[i].activeSelf)
                    m_objType[i].SetActive(true);

                // Resetting before PlayForward restarts the fade-in each time the tab is picked,
                // even if it was already selected.
                m_tweenBtnSelect[i].ResetToBeginning();
                m_tweenBtnSelect[i].PlayForward();
            }
            else
            {
                if (m_objType[i].activeSelf)
                    m_objType[i].SetActive(false);

                // On unselected tabs the tween is rewound and the sprite alpha is forced to 0,
                // which hides the highlight at once.
                m_tweenBtnSelect[i].ResetToBeginning();
                m_tweenBtnSelect[i].GetComponent<UISprite>().alpha = 0.0f;
            }
        }
    }

    public bool Changed
    {
        get
        {
            return m_changed;
        }

        set
        {
            m_changed = value;
        }
    }
}
