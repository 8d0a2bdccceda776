/*
 * Shows the shop one tab at a time. SetData reloads the data tables, highlights the chosen tab and
 * filters CASH_SHOP_DATA to the entries of the matching CASH_TYPE. It then binds a CUIListView
 * that fills one UI_CashShopItem per entry. The four click handlers only call SetData with their
 * tab.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class UI_CashShop : UIWindow
{
	/// <summary>
	/// Values are zero-based tab positions in the same order as m_spriteBtn.
	/// </summary>
	public enum BUTTON_TYPE
	{
		TYPE_CASH = 0 ,
		TYPE_GOLD = 1 ,
		TYPE_STAMINA = 2 ,
		TYPE_GACHA = 3 ,
	}
	public UISprite[] m_spriteBtn;
	public UIScrollView m_scrollView;
	public GameObject m_objItem;

	private BUTTON_TYPE m_buttonType;
	private CUIListView m_cuiListView = new CUIListView ();

	private List<CASH_SHOP_DATA> m_cashShopDataList = new List<CASH_SHOP_DATA> ();

	/*=========================================================================================================*/
	/*                                                  Public, Protected                                        */
	/*=========================================================================================================*/
	public void SetData(BUTTON_TYPE _buttonType)
	{
        // DataManager.Init runs on every tab change, before the shop table is read.
        DataManager.Init();
		m_buttonType = _buttonType;
		for (int i = 0; i < m_spriteBtn.Length; i++)
		{
			// Unlike the achievement panel, tab i matches the enum value directly. Example:
			// TYPE_GOLD (1) colors m_spriteBtn[1] orange.
			if (i == (int)m_buttonType) 
			{
				m_spriteBtn [i].GetComponent<UIButton> ().normalSprite = "button_orange";
				m_spriteBtn [i].spriteName = "button_orange";
			} 
			else 
			{
				m_spriteBtn [i].GetComponent<UIButton> ().normalSprite = "button_gray";
				m_spriteBtn [i].spriteName = "button_gray";
			}
		}

		switch (m_buttonType) 
		{
			case BUTTON_TYPE.TYPE_CASH:
				// FindAll returns a new list, which replaces the field that the list-view
				// callbacks read.
				m_cashShopDataList = DataManager.ShopDB.CASH_SHOP_DATA.FindAll (I => I.Type == CASH_TYPE.CASH);
				break;
			case BUTTON_TYPE.TYPE_GOLD:
				m_cashShopDataList = DataManager.ShopDB.CASH_SHOP_DATA.FindAll (I => I.Type == CASH_TYPE.GOLD);
				break;
			case BUTTON_TYPE.TYPE_STAMINA:
				m_cashShopDataList = DataManager.ShopDB.CASH_SHOP_DATA.FindAll (I => I.Type == CASH_TYPE.STAMINA);
				break;
		case BUTTON_TYPE.TYPE_GACHA:
				m_cashShopDataList = DataManager.ShopDB.CASH_SHOP_DATA.FindAll (I => I.Type == CASH_TYPE.GACGHA);
				break;
		}

		m_cuiListView.m_Item = m_objItem;
		m_cuiListView.m_ItemList = m_scrollView.gameObject;

		// 전체 아이템 개수 반환
		m_cuiListView.OnGetItemCount = () =>
		{    
			return m_cashShopDataList.Count;
		};

		// 리스트 아이템을 업데이트 하는 동작을 정의
		m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
		{
			_go.GetComponent<UI_CashShopItem>().SetData (m_cashShopDataList[_index]);
		};

		// 리스트뷰 초기화
		m_cuiListView.Init();
	}

	public void OnClickCash()
	{
		SetData (BUTTON_TYPE.TYPE_CASH);
	}

	public void OnClickGold()
	{
		SetData (BUTTON_TYPE.TYPE_GOLD);
	}

	public void OnClickStamina()
	{
		SetData (BUTTON_TYPE.TYPE_STAMINA);
	}

	public void OnClickGacha()
	{
		SetData (BUTTON_TYPE.TYPE_GACHA);
	}
}
