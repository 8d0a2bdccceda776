/*
 * Keeps a stack of open UI windows and gives each newly shown window a render depth 100 above the
 * last. ShowWindow first reuses an inactive window already in the list, then an inactive UIRoot
 * child whose object name equals the state name, and only then instantiates the prefab named state
 * plus "UI". The shown window goes to the end of m_UIWindowList. HideWindow removes a window and
 * reshows the new last entry at the lowered depth. Instance finds or creates the single component
 * on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour 
{
    public enum PortalState
    {
        None,
        EnterStore,
        ExitStore,
        EnterBattleMode,
    }

    public enum WindowState
    {
        None,
        Portal,
        Store,
        BattleMode,
        CharacterSelect,
        SkillSelect,
        DefenseMode,
        PotionSelect,
        CharacterInfo,
        SkinEquip,
        Inventory,
        NameTitleChange,
        SkillCompose,
        Compose,
        Message,
        ItemDetail,
        FishingStore,
        Multi,
        MultiDisconnect,
        Quest,
        CashShop,
        NpcQuest,
        Gacha,
        SellStore,
        Achievement,
        MonsterDetail,
        Option,
        Coupon,
        SellSkill,
    }

    /// <summary>
    /// Open windows in show order; the last entry is the front window that HideWindow() closes.
    /// </summary>
    public List<UIWindow> m_UIWindowList = new List<UIWindow>();                                                                                                                                                                    

    UIRoot uiroot;

    private static UIManager m_Instance;

    /// <summary>
    /// Depth of the front window: each show adds 100 and each hide subtracts 100. For example,
    /// three shows followed by one hide leave it at 200.
    /// </summary>
    int m_FrontWindowDepth;

    void Start()
    {
        uiroot = GameObject.FindObjectOfType<UIRoot>();
    }

    public static UIManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Lookup order is any UIManager in the scene, then a GameObject named UIManager,
                // then a new GameObject; in the last two cases the component is added to it.
                m_Instance = GameObject.FindObjectOfType(typeof(UIManager)) as UIManager;

                if (null == m_Instance)
                {
                    GameObject newObj = GameObject.Find("UIManager");                
                    if( null == newObj )
                        newObj = new GameObject ("UIManager");                                    
                    m_Instance = newObj.AddComponent<UIManager>();

                    if (null != m_Instance)
                        return m_Instance;
                }
            }

            return m_Instance;
        }
    }

    public UIWindow ShowWindow(WindowState aWindowState, bool _disable = false)
    {
        if (null == uiroot)
        {
            uiroot = GameObject.FindObjectOfType<UIRoot>();
        }

        for (int i = 0; i < m_UIWindowList.Count; i++)
        {
            UIWindow window = m_UIWindowList[i].GetComponent<UIWindow>();
            // Only inactive entries are reused. If a window of this state is still active, the
            // search falls through, and a second instance is found under UIRoot or created.
            if (null != window && window.m_WindowState ==  aWindowState && !window.gameObject.activeSelf)
            {
                m_FrontWindowDepth += 100;
                window.DoInit();
                window.DoShow( m_FrontWindowDepth );
                // The reused window moves to the top of the list, so it is never listed twice.
                m_UIWindowList.Remove(window);
                m_UIWindowList.Add(window);

                return window;
            }
        }


        GameObject child = null;

        UIWindow[] uiwindowlist = uiroot.transform.GetComponentsInChildren<UIWindow>(true);

        for (int i = 0; i < uiwindowlist.Length; i++)
        {
            // Instantiated windows are renamed to the state name below, so a window created here
            // and later deactivated is found again by name.
            if (uiwindowlist[i].gameObject.name == aWindowState.ToString() && !uiwindowlist[i].gameObject.activeSelf)
            {
                child = uiwindowlist[i].gameObject;
                break;
            }
        }
        if (child == null)
        {
            // The prefab path is the window folder plus the state name plus "UI", so Store loads
            // StoreUI from that folder.
            child = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_WINDOW + aWindowState + "UI"));
            child.name = aWindowState.ToString();
            child.transform.parent = uiroot.transform;
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
        }
        if (null == child)
        {
            Debug.LogError("UIWindow is null. Window Name : " + aWindowState + "UI");
        }

        UIWindow uiwindow = child.GetComponent<UIWindow>();

        // With _disable set, the current front window is deactivated before the new one is pushed
        // on top of it.
        if (_disable)
        {
            m_UIWindowList[m_UIWindowList.Count - 1].gameObject.SetActive(false);
        }

        if (null != uiwindow)
        {
            m_FrontWindowDepth += 100;
            uiwindow.DoInit();
            uiwindow.DoShow( m_FrontWindowDepth );
            m_UIWindowList.Add(uiwindow);

            return uiwindow;
        }

        return null;
    }

    public void HideWindow()
    {
        if (m_UIWindowList.Count <= 0)
            return;

        // The depth drops before the new top is reshown. For example, with A shown at 100 and B at
        // 200, hiding B sets the depth to 100 and reshows A at 100.
        m_FrontWindowDepth -= 100;
        m_UIWindowList[m_UIWindowList.Count-1].DoHide();
        m_UIWindowList.RemoveAt(m_UIWindowList.Count - 1);
        if (m_UIWindowList.Count > 0)
        {
            m_UIWindowList[m_UIWindowList.Count - 1].DoShow(m_FrontWindowDepth);
        }

        
    }

    public void HideWindow(WindowState aWindowState)
    {
        if (m_UIWindowList.Count <= 0)
            return;

        // Removes the first listed window with this state, wherever it sits. The depth still drops
        // by 100, and the last entry is reshown even when the removed window was not on top.
        UIWindow window = m_UIWindowList.Find(I => I.m_WindowState == aWindowState);
        if (window != null)
        {
            m_FrontWindowDepth -= 100;
            window.DoHide();
            m_UIWindowList.Remove(window);

            if (m_UIWindowList.Count > 0)
            {
                m_UIWindowList[m_UIWindowList.Count - 1].DoShow(m_FrontWindowDepth);
            }
        }
    }

    /// <summary>
    /// Returns component T of the first listed window with this state. Otherwise it adds the prefab
    /// under this object with NGUITools.AddChild, reparents it to UIRoot and appends it to the
    /// list, without calling DoInit or DoShow or changing the depth.
    /// </summary>
    public T GetWindowLogic<T>(WindowState aWindowState)
    {
        foreach (UIWindow window in m_UIWindowList)
        {
            if (window.m_WindowState == aWindowState)
            { 
                return window.GetComponent<T>();
            }               
        }

        GameObject obj = NGUITools.AddChild(gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_WINDOW + aWindowState + "UI"));
        UIRoot uiroot = GameObject.FindObjectOfType<UIRoot>();

        if (null == obj)
        {
            Debug.LogError("UIWindow is null. Window Name : " + aWindowState + "UI");
        }
        if (null == uiroot)
        {
            Debug.LogError("UIRoot is null");
            return default(T);
        }

        obj.transform.parent = uiroot.gameObject.transform;
        UIWindow window2 = obj.GetComponent<UIWindow>();

        if (null != window2)
        {
            m_UIWindowList.Add(window2);
            return window2.GetComponent<T>();
        }

        return default(T);
    }
}
