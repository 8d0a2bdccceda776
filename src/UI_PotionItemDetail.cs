/*
 * Shows the name, comment and icon of one owned potion, looked up by item index in SetData, and
 * sends that index to the stored callback when equip is clicked. SetData must run first. Closing
 * only deactivates the panel.
 */
using UnityEngine;

public class UI_PotionItemDetail : MonoBehaviour 
{
	//====================================================================================
	// カスタムフィールドセット
	//====================================================================================
	public UILabel m_labelName;
	public UILabel m_labelComment;
	public UI_EquipItem m_item;

	UserItemData m_userItemData;
	DelegateInt m_callback;

	public void SetData(int _index,DelegateInt _callback)
	{
		// Find returns the first owned item whose index equals _index.
		m_userItemData = UserData.Instance.UserItemList.Find((UserItemData I) => (int)I.Index == _index );

		m_callback = _callback;

		ITEM_DATA item = DataManager.ItemDB.ITEM_DATA[(int)m_userItemData.Index];
		m_item.SetData(item.Index,0,null);

		m_labelName.text = item.Name;
		m_labelComment.text = item.Comment;

	}

	public void OnClickEquip()
	{
		if( m_callback == null )
		{
			return;
		}

		m_callback((int)m_userItemData.Index );
	}

	public void OnClickClose()
	{
		// The object is deactivated, not destroyed, so SetData can refill and reuse it.
		this.gameObject.SetActive(false);
	}
}
