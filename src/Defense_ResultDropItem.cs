/*
 * Drop entry on the result panel that shows an item's sprite and count (a count of 3 reads x3).
 * Pressing it shows a shared detail card.
 */
using UnityEngine;

public class Defense_ResultDropItem : MonoBehaviour
{
    public UISprite m_spriteIcon;
    public UILabel m_labelCount;
    public Defense_DetailItem m_detailItem;

    int m_index;

    public void SetData(int _index, int _count)
    {
        m_index = _index;

        m_spriteIcon.spriteName = DataManager.ItemDB.ITEM_DATA[_index].SpriteName;
        m_labelCount.text = string.Format("x{0}", _count);
    }

    /// <summary>
    /// The card is visible only while held and is refilled on each press.
    /// </summary>
    void OnPress(bool _isPress)
    {
        if (m_detailItem.gameObject.activeSelf != _isPress)
        {            
            m_detailItem.gameObject.SetActive(_isPress);
        }
        if(_isPress == true)
        {
            m_detailItem.SetData(m_index);
        }
    }
}
