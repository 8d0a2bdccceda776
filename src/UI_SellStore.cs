/*
 * Lists the player's owned items by category tab and sells a chosen quantity for gold. SetData
 * picks a tab through the OnClick handlers, which recolour the tab buttons and filter UserData's
 * item list into m_itemList. It then wires the shared CUIListView to draw m_itemList and selects
 * the first entry. m_index holds the selected item's data index, with 0 meaning nothing is
 * selected, and the count input, price label and sell flow all read it. A confirmed sale changes
 * UserData and calls SetData again on the current tab to rebuild everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_SellStore : UIWindow
{
    /// <summary>
    /// Tab order matters: each value is the index of its button in m_objType, and MAX is the button
    /// count ChangeWindow loops over.
    /// </summary>
    public enum USER_WINDOW_TYPE
    {
        EQUIP = 0,
        POTION,
        SKILL,
        USE_ITEM,
        ETC,

        MAX,
    }

    /// <summary>
    /// One button per tab, in enum order; ChangeWindow reads indexes 0 to MAX - 1, so it needs at
    /// least five entries.
    /// </summary>
    public GameObject[]         m_objType;

    public UILabel              m_labelItemCount;
    public GameObject           m_objItem;
    public UIScrollView         m_scrollView;

    public UI_EquipItem         m_equipItem;
    public UILabel              m_labelItemName;
    public UILabel              m_labelItemComment;

    public UILabel              m_labelSellPrice;
    public UIInput              m_inputSellCount;

    /// <summary>
    /// Data index of the selected item; 0 means none, and the list entries receive it to mark the
    /// selected one.
    /// </summary>
    int                         m_index = 0;
    USER_WINDOW_TYPE            m_windowType;

    CUIListView                 m_cuiListView = new CUIListView();
    /// <summary>
    /// Filtered view of UserData's item list for the current tab, rebuilt by UpdateItemList and
    /// read by the list view callbacks.
    /// </summary>
    List<UserItemData>          m_itemList = new List<UserItemData>();

    /// <summary>
    /// Tab selection runs first so m_itemList is filled before the list view callbacks and Init use
    /// it.
    /// </summary>
    public void SetData(USER_WINDOW_TYPE _itemType)
    {
        switch(_itemType)
        {
            case USER_WINDOW_TYPE.EQUIP:
                OnClickEquip();
                break;
            case USER_WINDOW_TYPE.ETC:
                OnClickEtc();
                break;
            case USER_WINDOW_TYPE.POTION:
                OnClickPotion();
                break;
            case USER_WINDOW_TYPE.SKILL:
                OnClickSkill();
                break;
            case USER_WINDOW_TYPE.USE_ITEM:
                OnClickUseItem();
                break;
        }

        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.OnGetItemCount = () =>
        {
            return m_itemList.Count;
        };
        m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
        {
            _go.GetComponent<UI_EquipItem>().SetData((int)m_itemList[_index].Index, m_index, OnClickIcon);
        };
        // After Init the first entry is selected again whatever UpdateItemList did, or the detail
        // panel is cleared with 0 when the tab is empty.
        m_cuiListView.Init();

        if(m_itemList.Count > 0)
        {
            OnClickIcon((int)m_itemList[0].Index);
        }
        else
        {
            OnClickIcon(0);
        }
        // The counter covers every owned item, not only this tab: e.g. 37 owned of a 50 limit
        // shows "37/50".
        m_labelItemCount.text = string.Format("{0}/{1}", UserData.Instance.UserItemList.Count, UserData.Instance.MaxItemCount);
    }

    public void OnClickEquip()          { ChangeWindow(USER_WINDOW_TYPE.EQUIP); }
    public void OnClickPotion()         { ChangeWindow(USER_WINDOW_TYPE.POTION); }
    public void OnClickSkill()          { ChangeWindow(USER_WINDOW_TYPE.SKILL); }
    public void OnClickEtc()            { ChangeWindow(USER_WINDOW_TYPE.ETC); }
    public void OnClickUseItem()        { ChangeWindow(USER_WINDOW_TYPE.USE_ITEM); }

    /// <summary>
    /// Resets the count to one before pricing so a new selection shows the single-unit price, then
    /// refreshes the list so entries redraw their selection mark against the new m_index.
    /// </summary>
    void OnClickIcon(int _index)
    {
        m_inputSellCount.value = "1";
        m_index = _index;
        // Index 0 hides the preview and clears the name and comment; the price label keeps its
        // last text.
        if(m_index == 0)
        {
            if(m_equipItem.gameObject.activeSelf)
            {
                m_equipItem.gameObject.SetActive(false);
            }
            m_labelItemName.text        = string.Empty;
            m_labelItemComment.text     = string.Empty;
        }
        else
        {
            ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[m_index];
            if(m_equipItem.gameObject.activeSelf == false)
            {
                m_equipItem.gameObject.SetActive(true);
            }
            m_labelItemName.text = data.Name;
            m_labelItemComment.text = data.Comment;

            SellItemPrice(data);

            m_equipItem.SetData(m_index, 0);
        }

        m_cuiListView.Refresh();
    }

    /// <summary>
    /// Price is unit SellCash times the count in the input, e.g. SellCash 50 and count 3 give
    /// "150".
    /// </summary>
    void SellItemPrice(ITEM_DATA _itemData)
    {
        int sellCount = int.Parse(m_inputSellCount.value);
        m_labelSellPrice.text = ((int)_itemData.SellCash * sellCount).ToString();
    }

    void ChangeWindow(USER_WINDOW_TYPE _windowType)
    {
        m_windowType = _windowType;

        // Every tab button is rewritten on each call, so only the chosen one ends up orange.
        for (int i = 0, iMax = (int)USER_WINDOW_TYPE.MAX; i < iMax; i++)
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

        UpdateItemList();
    }

    void UpdateItemList()
    {
        m_itemList.Clear();

        int userItemCount = UserData.Instance.UserItemList.Count;
        // Each owned entry is looked up by its data index and kept only when its type matches the
        // tab; an owned item of a type no case lists shows in no tab.
        switch (m_windowType)
        {
            case USER_WINDOW_TYPE.EQUIP:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if(_itemData.ItemType == ITEM_TYPE.ARMOR_SKIN ||
                        _itemData.ItemType == ITEM_TYPE.BACK_SKIN ||
                        _itemData.ItemType == ITEM_TYPE.HAIR_SKIN ||
                        _itemData.ItemType == ITEM_TYPE.HEAD_SKIN ||
                        _itemData.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN ||
                        _itemData.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN 
                        )
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case USER_WINDOW_TYPE.SKILL:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if(_itemData.ItemType == ITEM_TYPE.SKILL_PAGE)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            // The POTION tab matches ITEM_TYPE.USE_ITEM, while the USE_ITEM tab below matches
            // LOBBY_USE_ITEM.
            case USER_WINDOW_TYPE.POTION:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if(_itemData.ItemType == ITEM_TYPE.USE_ITEM)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case USER_WINDOW_TYPE.ETC:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if(_itemData.ItemType == ITEM_TYPE.ETC)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;
            case USER_WINDOW_TYPE.USE_ITEM:
                for (int i = 0; i < userItemCount; i++)
                {
                    ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];
                    if(_itemData.ItemType == ITEM_TYPE.LOBBY_USE_ITEM)
                    {
                        m_itemList.Add(UserData.Instance.UserItemList[i]);
                    }
                }
                break;

        }

        // Selection is only redone here when the list view reports m_init; SetData selects again
        // after its own Init call either way.
        m_cuiListView.Reset();
        if(m_cuiListView.m_init)
        {
            if(m_itemList.Count > 0)
            {
                OnClickIcon((int)m_itemList[0].Index);
            }
            else
            {
                OnClickIcon(0);
            }
        }
    }


    /// <summary>
    /// Called as the sell count input changes; empty or below 1 becomes 1, and values above the
    /// owned count are capped to it. With nothing selected there is no count to check.
    /// </summary>
    public void OnUpdateSellCount(string _value)
    {
        if(m_index == 0)
        {
            return;
        }

        // 비어있으면 1로 셋팅함.
        if (_value.Equals(string.Empty) || int.Parse(_value) < 1)
        {
            m_inputSellCount.value = "1";
            _value = "1";
        }

        int _sellCount = int.Parse(_value);
        int _itemCount = UserData.Instance.GetItemCount(m_index);
        // 입력한 값이 보유 갯수보다 많으면 교체해줌
        if (_itemCount < _sellCount)
        {
            // Only the input text is capped; SellItemPrice below reads the input, so with 4 owned
            // and 9 typed the price is for 4.
            m_inputSellCount.value = _itemCount.ToString();
        }
        SellItemPrice(DataManager.ItemDB.ITEM_DATA[m_index]);
    }

    /// <summary>
    /// Asks for confirmation through the shared message window, passing the Yes and No handlers;
    /// nothing changes until Yes is chosen.
    /// </summary>
    public void OnClickSell()
    {
        if(m_index == 0)
        {
            return;
        }

        UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Message);
        window.GetComponent<UI_Message>().SetData(
            string.Format("{0}아이템을 판매하시겠습니까?", DataManager.ItemDB.ITEM_DATA[m_index].Name),
            "예",
            "아니오",
            OnClickSell_Yes,
            OnClickSell_No
        );
    }

    void OnClickSell_Yes()
    {
        // The message window is hidden first, so the refusal path below still leaves it closed.
        UIManager.Instance.HideWindow();

        ITEM_DATA   _itemData   = DataManager.ItemDB.ITEM_DATA[m_index];

        int sellCount = int.Parse(m_inputSellCount.value);
        int _itemCount = UserData.Instance.GetItemCount(m_index);
        // Clamped again because the count is read from the input anew, not taken from
        // OnUpdateSellCount.
        if(_itemCount < sellCount)
        {
            sellCount = _itemCount;
        }
        // A count below 1 sells one, as an empty or 0 input does.
        if(sellCount < 1)
        {
            sellCount = 1;
        }

        // An item with no sell price, or one for which EquipAllCheck reports true, is refused
        // before any data changes.
        if (_itemData.SellCash == 0 || UserData.Instance.EquipAllCheck(m_index))
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("판매할 수 없는 아이템입니다.", "UI");
            return;
        }

        // The count change and the SellCash × sellCount gold use flags opposite to
        // UI_Store.OnClickBuy, which pays with false and adds items with true; e.g. SellCash 50
        // and 3 sold give 150.
        UserData.Instance.SetItemCount(m_index, sellCount, false);
        UserData.Instance.SetCash(CASH_TYPE.GOLD, (int)_itemData.SellCash * sellCount, true);

        MonoSingleton<TopUIPanel>.Instance.UpdateData();

        // Rebuilds the current tab so the list and the count label reflect the changed inventory.
        SetData(m_windowType);
    }

    void OnClickSell_No()
    {
        UIManager.Instance.HideWindow();
    }

}
