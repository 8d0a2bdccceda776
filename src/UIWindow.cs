/*
 * Base class for NGUI windows opened through UIManager: DoShow records the depth it is given,
 * looks up the UIPanel once and caches it, applies the depth and activates the object; DoHide
 * deactivates first, then reapplies the stored depth. Subclasses override these and call the base.
 */
using UnityEngine;

/// <summary>
/// 노멀 UI Window
/// </summary>

public class UIWindow : MonoBehaviour {

	public enum WindowType
	{
		Popup,
		Default
	};

    public WindowType m_WindowType = WindowType.Popup;
    public UIManager.WindowState m_WindowState = UIManager.WindowState.None;

    UIPanel m_Panel = null;

    [HideInInspector]
    public int m_PanelDepth = 0;

    #region METHOD

    public virtual void DoInit()
    {

    }

    public virtual void DoShow(int aDepth)
    {
        m_PanelDepth = aDepth;
        if (null == m_Panel)
        {
            m_Panel = gameObject.GetComponent<UIPanel>();
        }
        m_Panel.depth = m_PanelDepth;
        gameObject.SetActive(true);
    }

    public virtual void DoHide()
    {
        gameObject.SetActive(false);
        if (null == m_Panel)
        {
            m_Panel = gameObject.GetComponent<UIPanel>();
        }
        m_Panel.depth = m_PanelDepth;
    }

    #endregion

    #region UNITY_CALLBACK

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion
}
