/*
 * Options window. Start reads the BGM and SFX switches from PlayerPrefs, where 1 means on and the
 * default is on, and shows the player ID. Each toggle handler flips its flag, writes it back,
 * swaps the on and off objects and the switch sprite, and tells the SoundManager. The other
 * buttons hand off to purchases, the coupon window, and saving or loading through Google Play when
 * connected.
 */
using SA.Common.Pattern;
using UnityEngine;

public class UI_Option : UIWindow
{
    public UISprite m_spriteBgm;
    public UISprite m_spriteSfx;
    public UILabel m_labelPlayerID;
    public GameObject m_objBgmOn;
    public GameObject m_objBgmOff;
    public GameObject m_objSfxOn;
    public GameObject m_objSfxOff;

    private bool m_bgm;
    private bool m_sfx;

    void Start()
    {
        // Any stored value other than 1 reads as off.
        m_bgm = PlayerPrefs.GetInt("BGM", 1) == 1 ? true : false;
        m_sfx = PlayerPrefs.GetInt("SFX", 1) == 1 ? true : false;

        m_objBgmOn.SetActive(m_bgm);
        m_objBgmOff.SetActive(!m_bgm);
        if(m_bgm)
        {
            m_spriteBgm.spriteName = "switch_on_bg";
            // normalSprite is set as well, so the button does not swap back to the old sprite when
            // its state changes.
            m_spriteBgm.GetComponent<UIButton>().normalSprite = "switch_on_bg";
        }
        else
        {
            m_spriteBgm.spriteName = "switch_off_bg";
            m_spriteBgm.GetComponent<UIButton>().normalSprite = "switch_off_bg";
        }

        m_objSfxOn.SetActive(m_sfx);
        m_objSfxOff.SetActive(!m_sfx);
        if (m_sfx)
        {
            m_spriteSfx.spriteName = "switch_on_bg";
            m_spriteSfx.GetComponent<UIButton>().normalSprite = "switch_on_bg";
        }
        else
        {
            m_spriteSfx.spriteName = "switch_off_bg";
            m_spriteSfx.GetComponent<UIButton>().normalSprite = "switch_off_bg";
        }

        m_labelPlayerID.text = string.Format("게임 아이디 : {0}", Singleton<GooglePlayManager>.Instance.player.playerId);
    }

    /// <summary>
    /// The flag, the stored key and the visuals change together; if the key were skipped, Start
    /// would show the old state the next time the window opens.
    /// </summary>
    public void OnClickBgm()
    {
        if(m_bgm)
        {
            m_bgm = false;
            PlayerPrefs.SetInt("BGM", 0);
            m_objBgmOn.SetActive(false);
            m_objBgmOff.SetActive(true);
            m_spriteBgm.spriteName = "switch_off_bg";
            m_spriteBgm.GetComponent<UIButton>().normalSprite = "switch_off_bg";
            MonoSingleton<SoundManager>.Instance.SetBGM(m_bgm);
        }
        else
        {
            m_bgm = true;
            PlayerPrefs.SetInt("BGM", 1);
            m_objBgmOn.SetActive(true);
            m_objBgmOff.SetActive(false);
            m_spriteBgm.spriteName = "switch_on_bg";
            m_spriteBgm.GetComponent<UIButton>().normalSprite = "switch_on_bg";
            MonoSingleton<SoundManager>.Instance.SetBGM(m_bgm);
        }
    }

    public void OnClickSfx()
    {
        if (m_sfx)
        {
            m_sfx = false;
            PlayerPrefs.SetInt("SFX", 0);
            m_objSfxOn.SetActive(false);
            m_objSfxOff.SetActive(true);
            m_spriteSfx.spriteName = "switch_off_bg";
            m_spriteSfx.GetComponent<UIButton>().normalSprite = "switch_off_bg";
        }
        else
        {
            m_sfx = true;
            PlayerPrefs.SetInt("SFX", 1);
            m_objSfxOn.SetActive(true);
            m_objSfxOff.SetActive(false);
            m_spriteSfx.spriteName = "switch_on_bg";
            m_spriteSfx.GetComponent<UIButton>().normalSprite = "switch_on_bg";
        }
        // Unlike OnClickBgm, this SoundManager call sits after the branch and covers both
        // directions.
        MonoSingleton<SoundManager>.Instance.SetSFX(m_sfx);
    }

    public void OnClickGetCash()
    {
        MonoSingleton<IAPManager>.Instance.CheckInventory();
    }

    public void OnClickCoupon()
    {
        UIManager.Instance.ShowWindow(UIManager.WindowState.Coupon, false);
    }

    /// <summary>
    /// Does nothing unless Google Play is connected.
    /// </summary>
    public void OnClickGoogleSave()
    {
        if (Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
            UserData.Instance.IsGoogledSave = true;
            UserData.Instance.GoogleSave();
        }
    }

    public void OnClickGoogleLoad()
    {
        if (Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
            UserData.Instance.IsGoogleLoad = true;
            UserData.Instance.GoogleLoad();
        }
        else
        {
            // Without a connection, loading falls back to the local data and then writes it
            // straight back.
            UserData.Instance.LoadData();
            UserData.Instance.SaveData();
        }
    }
}
