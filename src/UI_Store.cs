/*
 * Runs a rotating shop: rolls up to twelve random entries from the shop table for m_sellIndex into
 * UserData.ShopItemList, shows them in a list view with a countdown to the next roll, and buys the
 * selected entry. Refresh times are saved in UserData as yyyyMMddHHmmss strings. SetData re-rolls
 * only when the saved time has passed, cannot be parsed, or the list is empty. Selecting an entry
 * fills the detail panel and, for skin types, loads a 3D preview under m_trParent that Update
 * spins at the speed set by dragging.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class UI_Store : UIWindow 
{
    public UIScrollView m_scrollView;
    public GameObject   m_buttonItemDrag;

    public GameObject   m_objItem;
    public UI_EquipItem m_equipItem;
    public UILabel      m_labelName;
    public UILabel      m_labelComment;

    public UILabel      m_labelPrice;

    public UILabel      m_labelGold;
    public UILabel      m_labelCash;
    public UILabel      m_labelTime;
    public UISprite     m_spritePrice;

    public Transform    m_trParent;

    // 무기 3D 설정용
    float       m_speed;
    /// <summary>
    /// X angle forced on the preview every frame, while only Y accumulates rotation.
    /// </summary>
    float       m_rotateXOffset;
    float       m_positionYOffset;
    float       m_scale;
    /// <summary>
    /// The single preview model; each load or DefaultItem destroys the previous one.
    /// </summary>
    GameObject  m_baseObj;

    /// <summary>
    /// Data index of the selected shop item; 0 means none, and OnClickBuy does nothing then.
    /// </summary>
    int         m_index;

    /// <summary>
    /// When the stock is next re-rolled; Update counts down to it and triggers the roll.
    /// </summary>
    DateTime    m_nextDateTime;

    CUIListView     m_cuiListView = new CUIListView();

    /// <summary>
    /// Shop table index kept so every re-roll uses the same shop.
    /// </summary>
    int         m_sellIndex;

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
    }

    void Start()
    {
        // Drags on that object set the preview's spin speed.
        UIEventListener.Get(m_buttonItemDrag).onDrag = OnDrag;
    }

    void Update()
    {
        var _time = (m_nextDateTime - UnbiasedTime.Instance.Now());
        // Time left until m_nextDateTime, e.g. 1 h 5 min 9 s shows "01:05:09"; at one hour or less
        // the hour field is a fixed "00".
        if( _time.TotalHours > 1 )
        {
            m_labelTime.text = string.Format("{0:00}:{1:00}:{2:00}", _time.Hours, _time.Minutes, _time.Seconds );
        }
        else
        {
            m_labelTime.text = string.Format("00:{0:00}:{1:00}", _time.Minutes, _time.Seconds );
        }
        
        // When the timer passes, stock is re-rolled as a refresh does (first entry selected, list
        // redrawn), which also moves m_nextDateTime forward, so this runs once per expiry.
        if(UnbiasedTime.Instance.Now() > m_nextDateTime)
        {
            OnClickRefresh();
        }
        
        if(m_baseObj == null)
        {
            return;
        }

        // Y gains m_speed degrees per second while X is pinned to the type's offset; the speed
        // stays after a drag ends, so the model keeps turning.
        m_baseObj.transform.localEulerAngles = new Vector3( m_rotateXOffset, m_baseObj.transform.localEulerAngles.y + m_speed * Time.deltaTime, m_baseObj.transform.localEulerAngles.z );
    }

    void OnDrag(GameObject go, Vector2 delta)
    {
        // Dragging 3 pixels left (delta.x -3) gives m_speed 30, i.e. 30 degrees per second.
        m_speed = -(delta.x * 10);
    }

    public void SetData(int _sellIndex)
    {
        m_sellIndex = _sellIndex;

        // 상점을 갱신하지 않았을 경우,
        try
        {
            // The stored time must match yyyyMMddHHmmss exactly; any parse failure lands in the
            // catch and re-rolls.
            m_nextDateTime = DateTime.ParseExact(UserData.Instance.StoreRefreshNextTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            if (UnbiasedTime.Instance.Now() > m_nextDateTime || UserData.Instance.ShopItemList.Count == 0)
            {
                SetItem(_sellIndex);
            }
        }
        catch
        {
            // 갱신 되지 않았으므로 마지막 리스트 갱신
            SetItem(_sellIndex);
        }            

        if(UserData.Instance.ShopItemList.Count > 0)
        {
            // Any entry with index 0 clears the detail panel; the first entry is still selected
            // afterwards.
            for (int i = 0, iMax = UserData.Instance.ShopItemList.Count; i < iMax; i++)
            {
                if(UserData.Instance.ShopItemList[i].Index == 0)
                {
                    DefaultItem();
                    break;
                }
            }
            OnClickItem((int)UserData.Instance.ShopItemList[0].Index);
        }
        else
        {
            DefaultItem();
            OnClickItem((int)UserData.Instance.ShopItemList[0].Index);
        }

        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        // Count is read from UserData each time, so purchases and re-rolls show after a Reset
        // without rewiring.
        m_cuiListView.OnGetItemCount = () =>
        {
            return UserData.Instance.ShopItemList.Count;
        };
        m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
        {
            _go.GetComponent<UI_EquipItem>().SetData((int)UserData.Instance.ShopItemList[_index].Index, m_index, (int)UserData.Instance.ShopItemList[_index].Count, OnClickItem);
        };
        m_cuiListView.Init();

        // N0 groups thousands by the current culture, e.g. 12345 shows as "12,345" under a
        // comma-grouping culture.
        m_labelGold.text    = string.Format("{0:N0}", UserData.Instance.Gold);
        m_labelCash.text    = string.Format("{0:N0}", UserData.Instance.Cash);
    }

    /// <summary>
    /// Clears the selection and detail panel and destroys the preview model; m_index 0 makes
    /// OnClickBuy return early.
    /// </summary>
    void DefaultItem()
    {
        m_index                 = 0;
        m_labelName.text        = string.Empty;
        m_labelComment.text     = string.Empty;

        if (m_labelPrice.gameObject.activeSelf)
        {
            m_labelPrice.gameObject.SetActive(false);
        }

        if (m_equipItem.gameObject.activeSelf)
        {
            m_equipItem.gameObject.SetActive(false);
        }

        if (null != m_baseObj)
        {
            Destroy(m_baseObj);
        }
    }

    void OnClickItem(int _index)
    {
        m_index             = _index;
        ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
        // Finds the shop entry by item index; a roll never adds an index twice, so the match is
        // unique.
        SHOP_ITEM_DATA _shopItemData = UserData.Instance.ShopItemList.Find( I => I.Index == m_index );

        if (!m_labelPrice.gameObject.activeSelf)
        {
            m_labelPrice.gameObject.SetActive(true);
        }

        if (!m_equipItem.gameObject.activeSelf)
        {
            m_equipItem.gameObject.SetActive(true);
        }

        m_equipItem.SetData(m_index, (int)_shopItemData.Count);

        m_labelName.text = _itemData.Name;
        m_labelComment.text = _itemData.Comment;
        // Price is unit BuyCash times the bundle count, e.g. 200 × 5 shows "1,000" under a
        // comma-grouping culture.
        m_labelPrice.text = string.Format("{0:N0}", (int)_itemData.BuyCash * (int)_shopItemData.Count);
        m_spritePrice.spriteName = GlobalValue.GetCashSprite(_itemData.CashType);

        // An entry of type NONE triggers a fresh roll and rebuilds the window through SetData,
        // returning before the preview and list refresh.
        if(_itemData.ItemType == ITEM_TYPE.NONE)
        {
            SetItem(m_sellIndex);
            SetData(m_sellIndex);
            return;
        }
        else
        {
            EquipLoad(_itemData.ItemType);
        }
        // Redraws entries so the highlight follows m_index.
        m_cuiListView.Refresh();
    }

    public void OnClickBuy()
    {
        if(m_index == 0)
        {
            return;
        }

        ITEM_DATA _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
        SHOP_ITEM_DATA _shopItemData = UserData.Instance.ShopItemList.Find( I => I.Index == m_index );

        // 가격비교: the bundle's price, unit buy cash times its count, as the price label shows it.
        if (UserData.Instance.CashCompare(_itemData.CashType, (int)_itemData.BuyCash * (int)_shopItemData.Count) == false)
        {
            GlobalValue.LackCashMessage(_itemData.CashType);
            return;
        }

        // 인벤토리에 짜리는 확인
        if (UserData.Instance.GetInventorySlotCheck() == false)
        {
            GlobalValue.ErrorMessage();
            return;
        }

        // Payment and item grant happen only after both checks pass, so a failed check leaves
        // currencies and inventory untouched.
        UserData.Instance.SetCash(_itemData.CashType, (int)_itemData.BuyCash * (int)_shopItemData.Count, false);
        UserData.Instance.SetItemCount((int)_itemData.Index, (int)_shopItemData.Count, true);
		MonoSingleton<NoticeManager>.Instance.ShowMessage( string.Format("{0} 아이템을 구입했습니다.", _itemData.Name), "UI" );

        m_labelGold.text    = string.Format("{0:N0}", UserData.Instance.Gold);
        m_labelCash.text    = string.Format("{0:N0}", UserData.Instance.Cash);

        // The bought entry is removed by reference, so each shop entry can be bought once per
        // roll.
        UserData.Instance.ShopItemList.Remove(_shopItemData);

        // Each purchase counts one toward the shop daily mission.
        UserData.Instance.SetDailyQuest(MISSION_TYPE.SHOP, 1);

        // 모든 아이템을 구입할 시 새로 갱신함.
        if(UserData.Instance.ShopItemList.Count == 0)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage( "모든 아이템을 구입하여 상점을 갱신합니다.", "UI" );
            SetItem(m_sellIndex);
        }

        // After a re-roll the list is non-empty whenever any item was rolled, so the first entry
        // is selected; otherwise the panel is cleared.
        if(UserData.Instance.ShopItemList.Count > 0)
        {
            OnClickItem((int)UserData.Instance.ShopItemList[0].Index);
        }
        else
        {
            DefaultItem(); 
        }
        MonoSingleton<TopUIPanel>.Instance.UpdateData();

        // Reset rebuilds the entries so removed or re-rolled ones show.
        m_cuiListView.Reset();
    }

    /// <summary>
    /// Re-rolls at once, restarts the countdown through SetItem and selects the first new entry;
    /// Update calls it when the countdown ends.
    /// </summary>
    public void OnClickRefresh()
    {
        SetItem(m_sellIndex);
        OnClickItem((int)UserData.Instance.ShopItemList[0].Index);

        m_cuiListView.Reset();
    }

    void SetItem(int _sellIndex)
    {
        // Seconds already spent in the current cycle; stays 0 when the stored time is unparsable
        // or not yet reached, giving a full period.
        int offsetSecond = 0;
        try
        {
            DateTime _nextTime   = DateTime.ParseExact(UserData.Instance.StoreRefreshNextTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            TimeSpan _timeSpan  = UnbiasedTime.Instance.Now() - _nextTime;

            if(_timeSpan.TotalSeconds > 0)
            {
                // Keeps the schedule on its cycle: with a 3600-second period and a stored time
                // 5000 seconds past, the offset is 1400 and the next roll comes in 2200 seconds.
                offsetSecond = (int)(_timeSpan.TotalSeconds % GlobalValue.STORE_REFRESH_TIME);
            }
        }
        catch
        {
            // 변경 XX
        }

        m_nextDateTime                  = UnbiasedTime.Instance.Now().AddSeconds(GlobalValue.STORE_REFRESH_TIME - offsetSecond);
        // Both stored times use the same format that SetData and this method parse.
        UserData.Instance.StoreRefreshFirstTime   = UnbiasedTime.Instance.Now().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        UserData.Instance.StoreRefreshNextTime    = m_nextDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        // 아이템 초기화
        if (UserData.Instance.ShopItemList.Count > 0)
        {
            UserData.Instance.ShopItemList.Clear();
        }

        // The shop row's SellIndex and Percent lists are parallel: Percent[j] is the chance of
        // SellIndex[j]'s group.
        SHOP_DATA _shopData = DataManager.ShopDB.SHOP_DATA.Find( I => I.Index == _sellIndex );

        // Each pass picks a sell group by cumulative percent, then a random item in it; duplicates
        // repeat the pass via i -= 1. Twelve entries, or every item the groups hold when fewer.
        int itemMax = DataManager.ShopDB.SELL_GROUP_DATA.FindAll( I => _shopData.SellIndex.Contains(I.Index) ).SelectMany( I => I.ItemIndex ).Distinct().Count();
        // The cap means a roll never asks for more distinct items than the groups hold, which the
        // duplicate retry could never satisfy.
        for (int i = 0, iMax = Mathf.Min(12, itemMax); i < iMax; i++ )
        {
            // Rolls 1 to 100 against the running total, so a first group of 30% covers rolls 1 to
            // 30.
            int randomValue     = UnityEngine.Random.Range(1, 101);
            int offsetPercent   = 0;
            for (int j = 0, jMax = _shopData.SellIndex.Count; j < jMax; j++ )
            {
                offsetPercent += _shopData.Percent[j];
                // If the percents add up to less than the roll, no item is added in this pass and
                // the loop moves on, so fewer than 12 entries can result.
                if( offsetPercent >= randomValue)
                {
                    SELL_GROUP_DATA _data = DataManager.ShopDB.SELL_GROUP_DATA.Find( I => I.Index == _shopData.SellIndex[j] );
                    // Random.Range with ints excludes the upper bound, so randomIndex is 0 to
                    // Count - 1; ItemIndex and ItemCount are parallel, giving the item and its
                    // bundle size.
                    int randomIndex = UnityEngine.Random.Range(0, _data.ItemIndex.Count);

                    SHOP_ITEM_DATA _shopItemData = new SHOP_ITEM_DATA();
                    _shopItemData.Index = _data.ItemIndex[ randomIndex ];
                    _shopItemData.Count = _data.ItemCount[ randomIndex ];

                    if(UserData.Instance.ShopItemList.Find( I => I.Index == _shopItemData.Index) != null)
                    {
                        // Undoes the loop increment so this slot is rolled again.
                        i -= 1;
                        break;
                    }

                    UserData.Instance.ShopItemList.Add(_shopItemData);

                    break;
                }
            }
        }
    }

    void EquipLoad(ITEM_TYPE _equipType)
    {
        // The old model is destroyed first so only one preview exists under m_trParent.
        if(m_baseObj != null)
        {
            Destroy(m_baseObj);
        }

        ITEM_DATA _itemData;

        switch(_equipType)
        {
            case ITEM_TYPE.ARMOR_SKIN:
                _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                // Each skin type loads from its own resource folder by PrefabName, then sets its
                // start rotation, the X tilt Update keeps, and the parent height and scale.
                m_baseObj = Instantiate((GameObject)Resources.Load(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + _itemData.PrefabName));
                // The shop copy has its PhotonAnimatorView removed, so the preview carries no such
                // component.
                Destroy(m_baseObj.GetComponent<PhotonAnimatorView>());
                m_baseObj.transform.parent                  = m_trParent;
                m_baseObj.transform.localPosition           = Vector3.zero;
                m_baseObj.transform.localEulerAngles        = new Vector3(0.0f, 180.0f, 0.0f);
                m_baseObj.transform.localScale              = Vector3.one;
                m_rotateXOffset                             = 0.0f;
                m_positionYOffset                           = -70.0f;
                m_scale                                     = 100.0f;
                break;
            case ITEM_TYPE.HAIR_SKIN:
                _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate((GameObject)Resources.Load(ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + _itemData.PrefabName));
                m_baseObj.transform.parent                  = m_trParent;
                m_baseObj.transform.localPosition           = Vector3.zero;
                m_baseObj.transform.localEulerAngles        = new Vector3(-90.0f, 0.0f, 0.0f);
                m_baseObj.transform.localScale              = Vector3.one;
                m_rotateXOffset                             = 40.0f;
                m_positionYOffset                           = 20.0f;
                m_scale                                     = 200.0f;
                break;
            case ITEM_TYPE.HEAD_SKIN:
                _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate((GameObject)Resources.Load(ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + _itemData.PrefabName));
                m_baseObj.transform.parent                  = m_trParent;
                m_baseObj.transform.localPosition           = Vector3.zero;
                m_baseObj.transform.localEulerAngles        = new Vector3(-90.0f, 0.0f, 0.0f);
                m_baseObj.transform.localScale              = Vector3.one;
                m_rotateXOffset                             = -40.0f;
                m_positionYOffset                           = 0.0f;
                m_scale                                     = 200.0f;
                break;
            case ITEM_TYPE.BACK_SKIN:
                _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate((GameObject)Resources.Load(ResourcePath.PATH_RESOURCE_CHARACTER_BACK + _itemData.PrefabName));
                m_baseObj.transform.parent                  = m_trParent;
                m_baseObj.transform.localPosition           = Vector3.zero;
                m_baseObj.transform.localEulerAngles        = Vector3.zero;
                m_baseObj.transform.localScale              = Vector3.one;
                m_rotateXOffset                             = 40.0f;
                m_positionYOffset                           = -40.0f;
                m_scale                                     = 200.0f;
                break;
            case ITEM_TYPE.LEFT_WEAPON_SKIN:
            case ITEM_TYPE.RIGHT_WEAPON_SKIN:
                _itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate((GameObject)Resources.Load(ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + _itemData.PrefabName));
                m_baseObj.transform.parent                  = m_trParent;
                m_baseObj.transform.localPosition           = Vector3.zero;
                m_baseObj.transform.localEulerAngles        = new Vector3(0.0f, 0.0f, 0.0f);
                // Weapons alone get a 1.5 local scale on top of the shared parent scale of 200.
                m_baseObj.transform.localScale              = new Vector3(1.5f, 1.5f, 1.5f);
                m_rotateXOffset                             = 40.0f;
                m_positionYOffset                           = -40.0f;
                m_scale                                     = 200.0f;
                break;
        }

        // Scale and height go on the parent, so m_scale and m_positionYOffset come from the last
        // set case.
        m_trParent.localScale                       = new Vector3(m_scale, m_scale, m_scale);
        m_trParent.localPosition                    = new Vector3( m_trParent.localPosition.x, m_positionYOffset, m_trParent.localPosition.z );
        // A type without a preview (potions, materials, shields, pages) has no model to put on the layer.
        if (m_baseObj == null)
        {
            return;
        }
        // The model and all its children go on the Item_3D_UI layer.
        m_baseObj.layer                             = LayerMask.NameToLayer("Item_3D_UI");
        NGUITools.SetChildLayer(m_baseObj.transform, LayerMask.NameToLayer("Item_3D_UI"));
    }
}
