/*
 * Window showing one monster's icon, name and drop list. Both SetData overloads fill the same
 * fields, the int one reading MONSTER_DATA by list position, then SetDropItem rebuilds the grid
 * from the drop table whose Index equals the monster's DropIndex.
 */
using UnityEngine;

public class UI_MonsterDetail : UIWindow
{
    public UI_MonsterTexture m_monsterTexture = null;
    public UILabel m_labelName = null;
    public UIGrid m_grid = null;

    MONSTER_DATA m_monsterData;

    #region METHOD

    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
        // Called after the base has applied the new panel depth.
        GetComponent<DepthManager>().Refresh();
    }

    public override void DoHide()
    {
        base.DoHide();
    }

    #endregion

    #region DATA

    public void SetData(MONSTER_DATA _monsterData)
    {
        m_monsterData = _monsterData;
        // A null callback means clicking the icon in this window does nothing.
        m_monsterTexture.SetData(m_monsterData, null);
        m_labelName.text = m_monsterData.MonsterName;
        SetDropItem();
    }

    public void SetData(int _index)
    {
        m_monsterData = DataManager.MonsterDB.MONSTER_DATA[_index];
        m_monsterTexture.SetData(m_monsterData, null);
        m_labelName.text = m_monsterData.MonsterName;

        SetDropItem();
    }


    void SetDropItem()
    {
        // Old item cells are destroyed first so switching monsters doesn't stack lists.
        NGUITools.DestroyChildren(m_grid.transform);

        ITEM_DROP_DATA itemDrop = DataManager.ItemDB.ITEM_DROP_DATA.Find(I => I.Index == m_monsterData.DropIndex);
        for (int i = 0; i < itemDrop.ItemIndex.Count; i++)
        {
            GameObject _objEquip = NGUITools.AddChild(m_grid.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "item_equipItem"));
            _objEquip.GetComponent<UI_EquipItem>().SetData(itemDrop.ItemIndex[i], 0, 1, OnClickItem);
        }

        // Reposition lays out the new cells, then the enclosing scroll view is reset to its start.
        m_grid.Reposition();
        m_grid.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    void OnClickItem(int _index)
    {
        // A drop item click opens the item detail window for that item.
        UIWindow _win = UIManager.Instance.ShowWindow(UIManager.WindowState.ItemDetail, false);
        _win.GetComponent<UI_ItemDetail>().SetData(_index);
    }

    #endregion
}
