/*
 * Shows the fishing minigame's casting slider, target range sprite and bottom buttons for
 * FishingSystem, and forwards the casting button to it. The other buttons load the lobby scene or
 * open the fishing store window.
 */
using UnityEngine;

public class FishingUI : MonoSingleton<FishingUI>
{
    public UIProgressBar m_CastingSlider;
    public GameObject m_CastingThumb;
    public UISprite m_CastingThumbRange;
    public GameObject m_buttomBorder;

    /// <summary>
    /// Range x offset for a value of 1; see SetPos_CastingThumbRange.
    /// </summary>
    private float m_safeDis = 390f;

    public void ResetUI()
    {
        m_CastingSlider.gameObject.SetActive(false);

        SetEnableCastingThumb(false);
    }

    /// <summary>
    /// A disabled collider takes part in no trigger contacts, so turning it off stops overlap
    /// events for the thumb.
    /// </summary>
    public void SetEnableCastingThumb(bool aActive)
    {
        var collider2D = m_CastingThumb.GetComponent<BoxCollider2D>();
        if (null != collider2D)
        {
            collider2D.enabled = aActive;
        }
    }

    public void OnClickCasting(GameObject go)
    {
        MonoSingleton<FishingSystem>.Instance.CheckCastingThumbPos();
    }

    public void OnClickLobby()
    {
        MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Lobby);
    }

    public void OnClickFishingShop()
    {
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.FishingStore, false);
        window.GetComponent<UI_FishingStore>().SetData(2);
    }

    public void SetCastingSThumb(float aValue)
    {
        m_CastingSlider.value = aValue;
    }

    public void SetActiveCasting(bool aActive)
    {
        m_CastingSlider.gameObject.SetActive(aActive);
    }

    public void SetActiveButtom(bool aActive)
    {
        m_buttomBorder.SetActive(aActive);
    }


    public void SetPos_CastingThumbRange(float aPosXValue)
    {
        // X = value × 390, so 0.5 places the range at 195.
        m_CastingThumbRange.transform.localPosition = new Vector3(aPosXValue * m_safeDis, 0f, 0f);
    }
}
