/*
 * Lets the player pick up to three potions for battle. DoShow filters the user's items down to
 * USE_ITEM entries, feeds them to a CUIListView through the count and update callbacks, and
 * redraws the three slots. Clicking a list item opens the detail panel, whose equip callback puts
 * the potion in the first empty slot, and clicking a slot clears it. BattleInit.PotionIndex is the
 * shared state, with 0 meaning an empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_PotionSelect : UIWindow
{
    public GameObject m_item;
    public UIScrollView m_scrollView;

    public UI_PotionItemDetail m_itemDetail;
    public UI_EquipItem[] m_itemSlot;

    /// <summary>
    /// Rebuilt on every show, so it reflects the inventory at that moment.
    /// </summary>
    public List<UserItemData> m_useItemData = new List<UserItemData>();

    CUIListView m_cuiListView = new CUIListView();

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);

        m_useItemData.Clear();

        int count = UserData.Instance.UserItemList.Count;
        for (int i = 0; i < count; ++i)
        {
            ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[UserData.Instance.UserItemList[i].Index];

            if (itemData.ItemType == ITEM_TYPE.USE_ITEM)
            {
                m_useItemData.Add(UserData.Instance.UserItemList[i]);
            }
        }

        // The list reads its rows through these two callbacks, and both index m_useItemData.
        m_cuiListView.OnUpdateItem = OnUpdateItem;
        m_cuiListView.OnGetItemCount = OnGetCount;
        m_cuiListView.m_Item = m_item;
        m_cuiListView.m_ItemPadding = new Vector2(2f, 2f);
        m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.Init();
        if (m_itemDetail.gameObject.activeSelf)
        {
            m_itemDetail.gameObject.SetActive(false);
        }

        UpdateSlot();
    }

    void OnUpdateItem(int _index, GameObject _go)
    {
        _go.GetComponent<UI_EquipItem>().SetData(m_useItemData[_index].Index, 0, OnClickItem);
    }

    int OnGetCount()
    {
        return m_useItemData.Count;
    }

    void OnClickItem(int _index)
    {
        if (!m_itemDetail.gameObject.activeSelf)
        {
            m_itemDetail.gameObject.SetActive(true);
        }

        m_itemDetail.SetData(_index, OnClickItemEquip);
    }

    void OnClickItemEquip(int _index)
    {
        // Equipping a potion that is already in a slot is refused before any empty slot is looked
        // at.
        for (int i = 0; i < 3; ++i)
        {
            if (UserData.Instance.BattleInit.PotionIndex[i] == _index)
            {
                MonoSingleton<NoticeManager>.Instance.ShowMessage("같은 물약을 장착 할 수 없습니다.", "UI");
                return;
            }
        }

        // Slots fill from left to right; with slots {7, 0, 0}, a new potion lands in slot 1.
        for (int i = 0; i < 3; ++i)
        {
            if (UserData.Instance.BattleInit.PotionIndex[i] == 0)
            {
                if (m_itemDetail.gameObject.activeSelf)
                {
                    m_itemDetail.gameObject.SetActive(false);
                }

                UserData.Instance.BattleInit.PotionIndex[i] = _index;

                UpdateSlot();
                return;
            }
        }

        MonoSingleton<NoticeManager>.Instance.ShowMessage("착용 가능한 슬롯이 없습니다.", "UI");
    }

    /// <summary>
    /// Clears the first slot holding this potion index and redraws; since equipping rejects
    /// duplicates, at most one slot holds it.
    /// </summary>
    void OnClickEquipItemClear(int _index)
    {
        for (int i = 0; i < 3; ++i)
        {
            if (UserData.Instance.BattleInit.PotionIndex[i] == _index)
            {
                UserData.Instance.BattleInit.PotionIndex[i] = 0;
                UpdateSlot();
                return;
            }
        }
    }

    void UpdateSlot()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_itemSlot[i].SetData(UserData.Instance.BattleInit.PotionIndex[i], 0, OnClickEquipItemClear);
        }
    }
}
