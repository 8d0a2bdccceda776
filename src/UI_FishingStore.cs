/*
 * A store window that lists one sell group's items and previews the selected item as a spinning 3D
 * model. SetData builds m_shopItemList, selects its first entry, then wires CUIListView to draw
 * rows from that list with OnClickItem as the callback. OnClickItem fills the detail panel and
 * calls EquipLoad, which replaces the preview under m_trParent with a prefab, parent scale and
 * height chosen by item type. Update spins the preview at the speed that dragging sets. OnClickBuy
 * checks the fishing level and the balance, charges, grants the bundle, then refreshes the labels,
 * the daily quest, the top bar and the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_FishingStore : UIWindow
{
    public UIScrollView m_scrollView;
    public GameObject m_buttonItemDrag;
    public GameObject m_objItem;

    public UI_EquipItem m_equipItem;
    public UILabel m_labelName;
    public UILabel m_labelComment;
    public UILabel m_labelPrice;
    public UILabel m_labelGold;
    public UILabel m_labelCash;
    public UISprite m_spritePrice;

    public Transform m_trParent;

    /// <summary>
    /// Rotation speed in degrees per second around the preview's local Y axis. OnDrag sets it, and
    /// it keeps the last drag's value.
    /// </summary>
    float m_speed;
    /// <summary>
    /// Set per item type by EquipLoad. Update pins the preview's X angle to this value every frame.
    /// </summary>
    float m_rotateXOffset;
    /// <summary>
    /// Set by EquipLoad and applied once as m_trParent's local Y position.
    /// </summary>
    float m_positionYOffset;
    /// <summary>
    /// Set by EquipLoad and applied once as m_trParent's uniform scale.
    /// </summary>
    float m_scale;

    GameObject m_baseObj;

    /// <summary>
    /// Item index of the current selection. A value of 0 means none, and OnClickBuy then does
    /// nothing.
    /// </summary>
    int m_index;
    /// <summary>
    /// Store index passed to SetData. A value of 2 turns on the fishing-level check in OnClickBuy.
    /// </summary>
    int m_sellIndex;

    CUIListView m_cuiListView = new CUIListView();
    List<SHOP_ITEM_DATA> m_shopItemList = new List<SHOP_ITEM_DATA>();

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
        UIEventListener.Get(m_buttonItemDrag).onDrag = OnDrag;
    }

    void Update()
    {
        if (m_baseObj == null)
        {
            return;
        }

        // X is replaced by m_rotateXOffset, Y advances by m_speed times the frame time, and Z is
        // kept. So a hair preview loaded at X -90 shows at 40 from the first frame. At speed -50
        // and 0.02 s frames, Y drops by 1 degree per frame.
        m_baseObj.transform.localEulerAngles = new Vector3(m_rotateXOffset, m_baseObj.transform.localEulerAngles.y + (m_speed * Time.deltaTime), m_baseObj.transform.localEulerAngles.z);
    }

    void OnDrag(GameObject go, Vector2 delta)
    {
        // A drag of 3 pixels to the right gives a speed of -30 degrees per second.
        m_speed = -(delta.x * 10f);
    }

    public void SetData(int _sellIndex)
    {
        m_sellIndex = _sellIndex;

        // SetItem must run first, because OnClickItem looks the entry up in m_shopItemList.
        // Reading [0] needs the sell group to have at least one item.
        SetItem(m_sellIndex);

        OnClickItem(m_shopItemList[0].Index);

        m_cuiListView.m_Item = m_objItem;
        m_cuiListView.m_ItemList = m_scrollView.gameObject;

        m_cuiListView.OnGetItemCount = () =>
        {
            return m_shopItemList.Count;
        };

        m_cuiListView.OnUpdateItem = (_index, _go) =>
        {
            // Each row receives m_index as the selected index, so the highlight follows the
            // current selection when the list redraws.
            _go.GetComponent<UI_EquipItem>().SetData(m_shopItemList[_index].Index, m_index, m_shopItemList[_index].Count, OnClickItem);
        };

        m_cuiListView.Init();

        m_labelGold.text = string.Format("{0:N0}", UserData.Instance.Gold);
        m_labelCash.text = string.Format("{0:N0}", UserData.Instance.Cash);
    }

    void DefaultItem()
    {
        // Clears the selection and the detail panel. With m_index at 0, OnClickBuy returns at
        // once.
        m_index = 0;

        m_labelName.text = string.Empty;
        m_labelComment.text = string.Empty;

        //pricesprite
        if (m_labelPrice.gameObject.activeSelf)
        {
            m_labelPrice.gameObject.SetActive(false);
        }

        if (m_equipItem.gameObject.activeSelf)
        {
            m_equipItem.gameObject.SetActive(false);
        }

        if (m_baseObj != null)
        {
            Destroy(m_baseObj);
        }
    }

    void OnClickItem(int _index)
    {
        m_index = _index;

        ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[m_index];

        // Only indexes present in m_shopItemList can be passed here, because the found entry's
        // Count is used below.
        SHOP_ITEM_DATA shopItemData = m_shopItemList.Find(I => I.Index == m_index);

        if (!m_labelPrice.gameObject.activeSelf)
        {
            m_labelPrice.gameObject.SetActive(true);
        }

        if (!m_equipItem.gameObject.activeSelf)
        {
            m_equipItem.gameObject.SetActive(true);
        }

        // The two-argument overload shows the bundle count sold here, not the quantity held.
        m_equipItem.SetData(m_index, shopItemData.Count);
        m_labelName.text = itemData.Name;
        m_labelComment.text = itemData.Comment;
        // The price is the unit BuyCash times the bundle count. For example, 100 times 5 shows as
        // 500.
        m_labelPrice.text = string.Format("{0:N0}", (itemData.BuyCash * shopItemData.Count));
        m_spritePrice.spriteName = GlobalValue.GetCashSprite(itemData.CashType);
        
        EquipLoad(itemData.ItemType);

        m_cuiListView.Refresh(false);
    }

    void SetItem(int storeIndex)
    {
        // The list is cleared so a repeated SetData does not append to the old entries.
        if (m_shopItemList.Count > 0)
        {
            m_shopItemList.Clear();
        }

        SHOP_DATA shopData = DataManager.ShopDB.SHOP_DATA.Find(I => I.Index == storeIndex);

        // Only the first SellIndex entry is used. ItemIndex and ItemCount are read as parallel
        // lists by position, so ItemCount needs at least as many entries.
        SELL_GROUP_DATA sellData = DataManager.ShopDB.SELL_GROUP_DATA.Find(I => I.Index == shopData.SellIndex[0]);

        int itemCount = sellData.ItemIndex.Count;

        for (int i = 0; i < itemCount; i++)
        {
            SHOP_ITEM_DATA shopItemData = new SHOP_ITEM_DATA();

            shopItemData.Index = sellData.ItemIndex[i];
            shopItemData.Count = sellData.ItemCount[i];

            m_shopItemList.Add(shopItemData);
        }
    }

    public void OnClickBuy()
    {
        if (m_index == 0)
        {
            return;
        }

        ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[m_index];

        // Applies only in store 2. An item of Grade 3 with FishingLevel 2 is blocked with a notice
        // before any charge.
        if (itemData.Grade > UserData.Instance.FishingLevel && m_sellIndex == 2)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("낚시 숙련도가 부족합니다.", "UI");
            return;
        }

        SHOP_ITEM_DATA shopItemData = m_shopItemList.Find(I => I.Index == m_index);

        if (!UserData.Instance.CashCompare(itemData.CashType, itemData.BuyCash * shopItemData.Count))
        {
            GlobalValue.LackCashMessage(itemData.CashType, "UI");
            return;
        }

        // The balance check and the charge use the shown price, the unit price times the bundle
        // count of items given.
        UserData.Instance.SetCash(itemData.CashType, itemData.BuyCash * shopItemData.Count, false);
        UserData.Instance.SetItemCount(itemData.Index, shopItemData.Count, true);

        MonoSingleton<NoticeManager>.Instance.ShowMessage(string.Format("{0} 아이템을 구입했습니다.", itemData.Name), "UI");
        m_labelGold.text = string.Format("{0:N0}", UserData.Instance.Gold);
        m_labelCash.text = string.Format("{0:N0}", UserData.Instance.Cash);

        // The daily quest advances by 1 per purchase, whatever the bundle size.
        UserData.Instance.SetDailyQuest(MISSION_TYPE.SHOP, 1);

        MonoSingleton<TopUIPanel>.Instance.UpdateData();
        
        // After a purchase the list view is reset. A selection change uses Refresh(false) instead.
        m_cuiListView.Reset();
    }

    void EquipLoad(ITEM_TYPE _equipType)
    {
        // The previous preview is destroyed before the new one is made. An item type not handled
        // below keeps the previous scale and offset values.
        if (m_baseObj != null)
        {
            Destroy(m_baseObj);
        }

        ITEM_DATA itemData;

        switch (_equipType)
        {
            case ITEM_TYPE.ETC:
            case ITEM_TYPE.USE_ITEM:
            case ITEM_TYPE.LOBBY_USE_ITEM:
                itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                // Each case parents the prefab to m_trParent at the origin with unit local scale,
                // then sets the parent's scale and height for that type. Here the parent is scaled
                // by 1000 and lowered to -70.
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_ETC + itemData.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = new Vector3(0, 180f, 0);
                m_baseObj.transform.localScale = Vector3.one;
                m_rotateXOffset = 0f;
                m_positionYOffset = -70f;
                m_scale = 1000f;
                break;

            case ITEM_TYPE.ARMOR_SKIN:
                itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BASE + itemData.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = new Vector3(0, 180f, 0);
                m_baseObj.transform.localScale = Vector3.one;
                m_rotateXOffset = 0f;
                m_positionYOffset = -70;
                m_scale = 100f;
                break;

            case ITEM_TYPE.HAIR_SKIN:
                itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + itemData.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                m_baseObj.transform.localScale = Vector3.one;
                m_rotateXOffset = 40f;
                m_positionYOffset = 20f;
                m_scale = 200f;
                break;

            case ITEM_TYPE.HEAD_SKIN:
                itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + itemData.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = new Vector3(-90, 0, 0);
                m_baseObj.transform.localScale = Vector3.one;
                m_rotateXOffset = -40f;
                m_positionYOffset = 0f;
                m_scale = 200f;
                break;

            case ITEM_TYPE.BACK_SKIN:
                itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_BACK + itemData.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = Vector3.zero;
                m_baseObj.transform.localScale = Vector3.one;
                m_rotateXOffset = 40f;
                m_positionYOffset = -40f;
                m_scale = 200f;
                break;

            case ITEM_TYPE.LEFT_WEAPON_SKIN:
            case ITEM_TYPE.RIGHT_WEAPON_SKIN:
                itemData = DataManager.ItemDB.ITEM_DATA[m_index];
                m_baseObj = Instantiate(Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + itemData.PrefabName));
                m_baseObj.transform.parent = m_trParent;
                m_baseObj.transform.localPosition = Vector3.zero;
                m_baseObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                // Weapons also get a local scale of 1.5, so with a parent scale of 200 they appear
                // at 300.
                m_baseObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                m_rotateXOffset = 40f;
                m_positionYOffset = -40f;
                m_scale = 200f;
                break;
        }

        // The parent's scale and Y are applied once after the switch, and its X and Z are kept.
        m_trParent.localScale = new Vector3(m_scale, m_scale, m_scale);
        m_trParent.localPosition = new Vector3(m_trParent.localPosition.x, m_positionYOffset, m_trParent.localPosition.z);
        // The root and all its children are put on the Item_3D_UI layer.
        m_baseObj.layer = LayerMask.NameToLayer("Item_3D_UI");
        NGUITools.SetChildLayer(m_baseObj.transform, LayerMask.NameToLayer("Item_3D_UI"));
    }
}
