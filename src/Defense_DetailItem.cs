/*
 * Fills an item detail card with the name, comment and icon texture looked up from the item table
 * by index.
 */
using UnityEngine;

public class Defense_DetailItem : MonoBehaviour
{
    public UILabel m_labelName;
    public UILabel m_labelComment;
    public UITexture m_textureIcon;

    public void SetData(int _index)
    {
        ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[_index];

        m_labelName.text = data.Name;
        m_labelComment.text = data.Comment;
        m_textureIcon.mainTexture = GlobalValue.GetItemTexture(data.SpriteName);
    }
}
