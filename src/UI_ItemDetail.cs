/*
 * Fills an item-info window with either an item's name, description and the monsters that drop it,
 * or a title's name and its stat bonuses. Both SetData overloads write the same labels and the
 * shared m_equipItem slot. The item path also rebuilds the grid of drop-monster icons through
 * SetDropItem. Clicking one of those icons opens the monster detail window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//아이템 정보창
public class UI_ItemDetail : UIWindow
{
    public UI_EquipItem m_equipItem;

    public UILabel m_labelName;
    public UILabel m_labelComment;

    public UIGrid m_grid;
    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        base.DoShow(aDepth);
        GetComponent<DepthManager>().Refresh();

    }
    public override void DoHide()
    {
        base.DoHide();
    }

    public void SetData(int _index)
    {
        ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[_index];

        m_equipItem.SetData(_index, 0);
        m_labelName.text = data.Name;
        m_labelComment.text = data.Comment;
        SetDropItem(_index);
    }

    /// <summary>
    /// Titles are handled separately; every other reward type is looked up in the item table by the
    /// same index.
    /// </summary>
    public void SetData(REWARD_TYPE _type, int _index)
    {
        if(_type == REWARD_TYPE.NAMETITLE)
        {
            NAME_TITLE_DATA data = DataManager.NameTitleDB.NAME_TITLE_DATA[_index];

            // A title has no drop sources, so the previous item's monster icons are cleared.
            NGUITools.DestroyChildren(m_grid.transform);
            m_equipItem.SetData(_type, _index, 0,null);
            m_labelName.text = $"타이틀 : {data.Name}";

            //타이틀 아이템
            m_labelComment.text = "옵션\n";

            // EffectType and EffectValue are read as parallel lists by position, and each value is
            // cast to int. A newline goes between entries but not after the last, e.g. two effects
            // give header, A, newline, B.
            int endCount = data.EffectType.Count;
            for(int i = 0; i < endCount; i++)
            {
                m_labelComment.text += $"{GetData(data.EffectType[i], (int)data.EffectValue[i])}";

                if (i + 1 < endCount)
                {
                    m_labelComment.text += "\n";
                }
            }

        }
        else
        {
            ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[_index];

            m_equipItem.SetData(_index, 0);
            m_labelName.text = data.Name;
            m_labelComment.text = data.Comment;
            SetDropItem(_index);
        }
        

    }

    /// <summary>
    /// Builds one bonus line for a stat type. A type not listed returns an empty string but still
    /// leaves its line break in the title text.
    /// </summary>
    private string GetData(STATAUS_TYPE _type, int _value)
    {
        string data = string.Empty;
        switch (_type)
        {
            case STATAUS_TYPE.SHORT_ATK:
                { data = $"근접 공격력 + {_value}"; }
                break;
            case STATAUS_TYPE.LONG_ATK:
                { data = $"원거리 공격력 + {_value}"; }
                break;
            case STATAUS_TYPE.MAGIC_ATK:
                { data = $"마법 공격력 + {_value}"; }
                break;
            case STATAUS_TYPE.ALL_ATK:
                { data = $"모든 공격력 + {_value}"; }
                break;
            case STATAUS_TYPE.DEF:
                { data = $"방어력 + {_value}"; }
                break;
            case STATAUS_TYPE.HP:
                { data = $"체력 + {_value}"; }
                break;
            case STATAUS_TYPE.ENERGY:
                { data = $"마나 + {_value}"; }
                break;
            case STATAUS_TYPE.ENERGY_INCREASE:
                { data = $"마나 증가율 + {_value}"; }
                break;
            case STATAUS_TYPE.MOVE_SPEED:
                { data = $"이동속도 + {_value}"; }
                break;
        }
        return data;
    }
    private void SetDropItem(int _index)
    {
        // Old icons are removed first so repeated calls don't stack monsters from earlier items.
        NGUITools.DestroyChildren(m_grid.transform);

        List<MONSTER_DATA> monsterList = new List<MONSTER_DATA>();
        // First finds the drop tables whose item list holds this item, then every monster whose
        // DropIndex points at one of them.
        List<ITEM_DROP_DATA> itemDropList = DataManager.ItemDB.ITEM_DROP_DATA.FindAll(I => I.ItemIndex.Contains(_index));

        for (int i = 0; i < itemDropList.Count; i++)
        {
            List<MONSTER_DATA> data = DataManager.MonsterDB.MONSTER_DATA.FindAll(I => I.DropIndex == itemDropList[i].Index);

            for (int j = 0; j < data.Count; j++)
            {
                monsterList.Add(data[j]);
            }
        }

        for (int i= 0; i < monsterList.Count; i++)
        {
            // The icon prefab is loaded and instantiated under the grid, with OnClickMonsterIcon
            // as the click callback.
            GameObject obj = NGUITools.AddChild(m_grid.gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI_ITEM + "item_dropMonster"));
            obj.GetComponent<UI_MonsterTexture>().SetData(monsterList[i], OnClickMonsterIcon);

        }

        // The grid is laid out only after all children exist, then the parent scroll view is reset
        // to its start.
        m_grid.Reposition();
        m_grid.GetComponentInParent<UIScrollView>().ResetPosition();
    }
    private void OnClickMonsterIcon(int _index)
    {
        // The detail window receives the index passed back by the clicked icon.
        UIWindow _UIWindow = UIManager.Instance.ShowWindow(UIManager.WindowState.MonsterDetail, false);
        _UIWindow.GetComponent<UI_MonsterDetail>().SetData(_index);
    }


}
