/*
 * Shows one inventory slot: SetData fills its icon and count from the user's item with the given
 * index, and a click passes that index back through the callback.
 */
using UnityEngine;

public class UI_ItemList : MonoBehaviour
{
    public UISprite m_spriteIcon;
    public UILabel m_labelCount;

    private UserItemData m_userItemData;
    private DelegateInt m_callback;

    public void SetData(int _index, DelegateInt _callback)
    {
        // Index 0 marks an empty slot: the icon and count are blanked and the callback is cleared,
        // so clicks do nothing.
        if (_index == 0)
        {
            m_spriteIcon.spriteName = string.Empty;
            m_labelCount.text = string.Empty;
            m_callback = null;
            return;
        }

        m_userItemData = UserData.Instance.UserItemList.Find(I => I.Index == _index);

        m_callback = _callback;

        ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[m_userItemData.Index];

        m_spriteIcon.spriteName = item.SpriteName;
        m_labelCount.text = m_userItemData.Count.ToString();
    }

    public void OnClickItem()
    {
        if (m_callback == null)
        {
            return;
        }
        m_callback(m_userItemData.Index);
    }
}
