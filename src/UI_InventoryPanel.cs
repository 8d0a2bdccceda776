/*
 * Inventory window with five tabs that filter the user's items by item type into m_itemList, which
 * a CUIListView displays, plus a detail area for the selected item. SetData picks the starting
 * tab, wires the list view's count and row callbacks to m_itemList, initializes it and selects the
 * first item. Changing tabs recolors the tab buttons, toggles the use-item area and rebuilds the
 * list. OnClickUse applies a lobby-use item's reward list and rebuilds the tab. OnClickAddSlot
 * asks through a Message window before raising MaxItemCount by 10.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_InventoryPanel : UIWindow 
{
    /// <summary>
    /// Tab ids; the values double as indices into m_objType, and MAX is the number of tabs.
    /// </summary>
    public enum USER_WINDOW_TYPE
    {
        EQUIP = 0,
        POTION = 1,
        SKILL = 2,
        USE_ITEM = 3,
        ETC = 4,
        MAX = 5,
    }

    /// <summary>
    /// Tab button objects indexed by USER_WINDOW_TYPE; each needs a UISprite and a UIButton
    /// component.
    /// </summary>
    public GameObject[] m_objType;

    public GameObject m_objUseItem;

    public UILabel m_labelItemCount;
    public GameObject m_objItem;
    public UIScrollView m_scrollView;
    public UI_EquipItem m_equipItem;
    public UILabel m_labelItemName;
    public UILabel m_labelItemComment;

    /// <summary>
    /// Item index of the selection. Zero means nothing is selected: it clears the detail area and
    /// makes OnClickUse return at once.
    /// </summary>
    int m_index = 0;
    USER_WINDOW_TYPE m_windowType;

    private CUIListView m_cuiListView = new CUIListView();

    /// <summary>
    /// Items of the current tab, rebuilt by UpdateItemList; the list view reads its count and its
    /// rows from this list.
    /// </summary>
    List<UserItemData> m_itemList = new List<UserItemData>();
    
    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow( int aDepth )
    {
        base.DoShow( aDepth );
    }

    public override void DoHide()
    {
        base.DoHide();
    }

    public void SetData(USER_WINDOW_TYPE _itemType)
    {
        // Choosing the tab builds m_itemList before the list view is wired. UpdateItemList selects
        // an item only once m_init is set, so the selection below covers the case where it is not
        // set yet.
        switch(_itemType)
        {
            case USER_WINDOW_TYPE.EQUIP:    OnClickEquip();     break;
            case USER_WINDOW_TYPE.ETC:      OnClickEtc();       break;
            case USER_WINDOW_TYPE.POTION:   OnClickPotion();    break;
            case USER_WINDOW_TYPE.SKILL:    OnClickSkill();     break;
            case USER_WINDOW_TYPE.USE_ITEM: OnClickUseItem();   break;
        }

        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.OnGetItemCount = () => { return m_itemList.Count; };
        // Each row receives its item index, the current selection and OnClickIcon as its click
        // callback.
        m_cuiListView.OnUpdateItem = delegate(int _index, GameObject _go)
        {
            _go.GetComponent<UI_EquipItem>().SetData(m_itemList[_index].Index, m_index, new DelegateInt(OnClickIcon));
        };
        m_cuiListView.Init();

        // Selects the tab's first item, or index 0 for an empty tab so the detail area is cleared.
        if (m_itemList.Count > 0)
        {
            OnClickIcon(m_itemList[0].Index);
        }
        else
        {
            OnClickIcon(0);
        }

        // The count label counts every user item, not just this tab's; for example, 12 items with
        // 30 slots shows 12/30.
        m_labelItemCount.text = string.Format("{0}/{1}", UserData.Instance.UserItemList.Count, UserData.Instance.MaxItemCount);
    }

    void OnClickIcon(int _index)
    {
        m_index = _index;
        if (m_index == 0)
        {
            if (m_equipItem.gameObject.activeSelf)
            {
                m_equipItem.gameObject.SetActive(false);
            }

            m_labelItemName.text = string.Empty;
            m_labelItemComment.text = string.Empty;
        }
        else
        {
            // Fills the name, the comment and the large preview; clicking the preview opens
            // ItemDetail for that item.
            ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[m_index];
            if (!m_equipItem.gameObject.activeSelf)
            {
                m_equipItem.gameObject.SetActive(true);
            }

            m_labelItemName.text = item_data.Name;
            m_labelItemComment.text = item_data.Comment;
            m_equipItem.SetData(m_index, 0, new DelegateInt(OnClickItemIcon));
        }

        // Refresh is called after m_index changes so the rows are redrawn with the new selection.
        m_cuiListView.Refresh();
    }

    void OnClickItemIcon(int _index)
    {
        // The ItemDetail window is pushed onto the UIManager stack above this panel and given the
        // clicked index.
        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.ItemDetail);
        window.GetComponent<UI_ItemDetail>().SetData(_index);
    }

    public void OnClickEquip()
    {
        ChangeWindow(USER_WINDOW_TYPE.EQUIP);
    }

    public void OnClickPotion()
    {
        ChangeWindow(USER_WINDOW_TYPE.POTION);
    }

    public void OnClickSkill()
    {
        ChangeWindow(USER_WINDOW_TYPE.SKILL);
    }

    public void OnClickEtc()
    {
        ChangeWindow(USER_WINDOW_TYPE.ETC);
    }

    public void OnClickUseItem()
    {
        ChangeWindow(USER_WINDOW_TYPE.USE_ITEM);
    }

    public void OnClickUse()
    {
        if(m_index == 0)
        {
            return;
        }

        // Looks up the reward rule for the selected item. ItemIndex and ItemCount are parallel
        // lists: GET_ITEM grants every pair and RANDOM_GET_ITEM grants one pair chosen uniformly.
        // Each grant is also shown through LobbyManager.ShowGetItem.
        LOBBY_USE_ITEM_DATA lobbyItemData = DataManager.ItemDB.LOBBY_USE_ITEM_DATA.Find(I => (int)I.Index == m_index);
        ITEM_DATA itemData = null;
        switch (lobbyItemData.Type)
        {
            case LOBBY_USE_ITEM_TYPE.GET_ITEM:
                for (int i = 0; i < lobbyItemData.ItemIndex.Count; i++)
                {
                    itemData = DataManager.ItemDB.ITEM_DATA[lobbyItemData.ItemIndex[i]];

                    UserData.Instance.SetItemCount(lobbyItemData.ItemIndex[i], lobbyItemData.ItemCount[i], true);
                    MonoSingleton<LobbyManager>.Instance.ShowGetItem(itemData.Index, lobbyItemData.ItemCount[i]);
                }
                
                break;
            case LOBBY_USE_ITEM_TYPE.RANDOM_GET_ITEM:
                int getItemIndex = UnityEngine.Random.Range(0, lobbyItemData.ItemIndex.Count);
                itemData = DataManager.ItemDB.ITEM_DATA[lobbyItemData.ItemIndex[getItemIndex]];

                UserData.Instance.SetItemCount(lobbyItemData.ItemIndex[getItemIndex], lobbyItemData.ItemCount[getItemIndex], true);
                MonoSingleton<LobbyManager>.Instance.ShowGetItem(itemData.Index, lobbyItemData.ItemCount[getItemIndex]);
                
                break;
        }

        // After the rewards, the used item is applied with count 1 and flag false, then the tab
        // list and the count label are rebuilt.
        UserData.Instance.SetItemCount(m_index, 1, false);

        UpdateItemList();
        m_labelItemCount.text = string.Format("{0}/{1}", UserData.Instance.UserItemList.Count, UserData.Instance.MaxItemCount);
    }

    public void OnClickAddSlot()
    {
        UIWindow window = UIManager.Instance.ShowWindow( UIManager.WindowState.Message);
        window.GetComponent<UI_Message>().SetData("[00ABFFFF]보석 20개[-]를 소모하여 [00ABFFFF]인벤토리 10칸[-]을\n확장 하시겠습니까?" ,"확장", "취소", OnClick_Yes, OnClick_No);
    }

    void OnClick_Yes()
    {
        // The confirm message is closed before the cash check, so it closes on both the short-cash
        // path and the success path.
        UIManager.Instance.HideWindow();

        if (UserData.Instance.GetCash(CASH_TYPE.CASH) < 20)
        {
            GlobalValue.LackCashMessage(CASH_TYPE.CASH, "UI");
            return;
        }

        // Applies 20 of CASH_TYPE.CASH with flag false, adds 10 slots, then refreshes this count
        // label and the top panel.
        UserData.Instance.SetCash(CASH_TYPE.CASH, 20, false);
        UserData.Instance.MaxItemCount += 10;

        m_labelItemCount.text = string.Format("{0}/{1}", UserData.Instance.UserItemList.Count, UserData.Instance.MaxItemCount);
        MonoSingleton<TopUIPanel>.Instance.UpdateData();
    }

    void OnClick_No()
    {
        UIManager.Instance.HideWindow();
    }

    void ChangeWindow(USER_WINDOW_TYPE _windowType)
    {
        m_windowType = _windowType;
        // Loops over all MAX (five) tabs; m_objType needs at least that many entries.
        for (int i = 0, cnt = (int)USER_WINDOW_TYPE.MAX; i < cnt; i++ )
        {
            if (i == (int)_windowType)
            {
                m_objType[i].GetComponent<UISprite>().spriteName = "button_orange";
                m_objType[i].GetComponent<UIButton>().normalSprite = "button_orange";
            }
            else
            {
                m_objType[i].GetComponent<UISprite>().spriteName = "button_gray";
                m_objType[i].GetComponent<UIButton>().normalSprite = "button_gray";
            }
        }

        // SetActive is called only when the state must change; the use-item area is visible only
        // on the USE_ITEM tab.
        if(m_objUseItem.activeSelf != (m_windowType == USER_WINDOW_TYPE.USE_ITEM))
        {
            m_objUseItem.SetActive(m_windowType == USER_WINDOW_TYPE.USE_ITEM);
        }

        UpdateItemList();
    }

    void UpdateItemList()
    {
        // Each tab keeps the user items whose ITEM_DATA type matches it: EQUIP the seven skin
        // types, SKILL skill pages, POTION USE_ITEM, ETC ETC, and USE_ITEM LOBBY_USE_ITEM. The
        // order follows UserItemList.
        m_itemList.Clear();

        int userItemCount = UserData.Instance.UserItemList.Count;
        switch (m_windowType)
        {
            case USER_WINDOW_TYPE.EQUIP:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if (item_data.ItemType == ITEM_TYPE.ARMOR_SKIN ||
                        item_data.ItemType == ITEM_TYPE.BACK_SKIN ||
                        item_data.ItemType == ITEM_TYPE.HAIR_SKIN ||
                        item_data.ItemType == ITEM_TYPE.HEAD_SKIN ||
                        item_data.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN ||
                        item_data.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN ||
                        item_data.ItemType == ITEM_TYPE.SHIELD_SKIN)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;

            case USER_WINDOW_TYPE.SKILL:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if (item_data.ItemType == ITEM_TYPE.SKILL_PAGE)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;

            case USER_WINDOW_TYPE.POTION:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if (item_data.ItemType == ITEM_TYPE.USE_ITEM)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;

            case USER_WINDOW_TYPE.ETC:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if (item_data.ItemType == ITEM_TYPE.ETC)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;

            case USER_WINDOW_TYPE.USE_ITEM:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA item_data = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if (item_data.ItemType == ITEM_TYPE.LOBBY_USE_ITEM)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
        }

        // Reset is called on the list view after m_itemList has been rebuilt for the new tab.
        m_cuiListView.Reset();

        //탭바꿔도 첫번째 item 선택되게 수정해본다. 
        if (m_cuiListView.m_init)
        {
            if (m_itemList.Count > 0)
            {
                OnClickIcon(m_itemList[0].Index);
            }
            else
            {
                OnClickIcon(0);
            }
        }
    }
}
