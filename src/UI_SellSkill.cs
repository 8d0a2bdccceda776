/*
 * Runs the skill page shop popup, where skill pages are sold for skill cash or bought with it.
 * SetData switches between two tabs and then selects the first entry. The sell tab lists skill
 * page items the user holds, and the buy tab lists every skill page in the item DB. OnClickIcon
 * shows the selected page and its price. The buy and sell buttons ask for confirmation first. The
 * yes handlers change item counts and skill cash, then call SetData again to rebuild the list and
 * balance.
 */
using System.Collections.Generic;
using UnityEngine;
using DB;

/***********************************************************************************
 * Parent		: 
 * FileName     : UI_SellSkill.cs
 * Created Date : 2019.08.16
 * Description  : 스킬 구매, 판매관련 팝업
 ***********************************************************************************/

public class UI_SellSkill : UIWindow
{
	public UILabel m_labelSkillCash;
	public UILabel m_labelBuyPrice;
	public UILabel m_labelSellPrice;

	public UIInput m_inputSellCount;

	public GameObject m_objItem;
	public UIScrollView m_scrollView;
	public UI_EquipItem m_equipItem;

	public UILabel m_labelItemName;
	public UILabel m_labelItemComment;

	public GameObject m_objBuyPanel;
	public GameObject m_objSellPanel;

	public UISprite[] m_spriteBtn;

	/// <summary>
	/// The values double as tab button positions: SELL is button 0 and BUY is button 1.
	/// </summary>
	public enum BUTTON_TYPE
	{
		SELL,
		BUY,
	}

	private CUIListView m_cuiListView = new CUIListView();
	/// <summary>
	/// Item index of the selected page. 0 means nothing is selected, and buy and sell then do
	/// nothing.
	/// </summary>
	private int m_index;
	private BUTTON_TYPE m_windowType;

	/// <summary>
	/// Sell tab rows: held items of skill page type.
	/// </summary>
	private List<UserItemData> m_itemList = new List<UserItemData>();
	/// <summary>
	/// Buy tab rows: all skill page entries of the item DB.
	/// </summary>
	private List<ITEM_DATA> m_itemDataList = new List<ITEM_DATA>();

	public override void DoInit()
	{
		base.DoInit();
	}

	public override void DoShow(int aDepth)
	{
		base.DoShow(aDepth);
	}

	public void SetData(BUTTON_TYPE _type)
	{
		// The selection and both row lists are cleared first, so a rebuild after buying or selling
		// does not keep old rows.
		m_index = 0;
		m_itemList.Clear();
		m_itemDataList.Clear();

		// The balance label is refreshed here, which is how buying and selling update it.
		m_labelSkillCash.text = UserData.Instance.SkillCash.ToString();

		m_windowType = _type;

		for (int i = 0; i < m_spriteBtn.Length; i++)
		{
			if (i == (int)_type)
			{
				m_spriteBtn[i].GetComponent<UIButton>().normalSprite = "button_orange";
				m_spriteBtn[i].spriteName = "button_orange";
			}
			else
			{
				m_spriteBtn[i].GetComponent<UIButton>().normalSprite = "button_gray";
				m_spriteBtn[i].spriteName = "button_gray";
			}
		}

		switch (_type)
		{
			case BUTTON_TYPE.SELL:
				m_objBuyPanel.SetActive(false);
				m_objSellPanel.SetActive(true);
				for (int i = 0; i < UserData.Instance.UserItemList.Count; i++)
				{
					ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserItemList[i].Index];
					if (data.ItemType == ITEM_TYPE.SKILL_PAGE)
					{
						m_itemList.Add(UserData.Instance.UserItemList[i]);
					}
				}
				// Row delegates are swapped per tab so the list reads the list filled just above.
				m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
				{
					_go.GetComponent<UI_EquipItem>().SetData((int)m_itemList[_index].Index, m_index, OnClickIcon);
				};
				m_cuiListView.OnGetItemCount = () => { return m_itemList.Count; };
				break;

			case BUTTON_TYPE.BUY:
				m_objBuyPanel.SetActive(true);
				m_objSellPanel.SetActive(false);

				foreach (var element in DataManager.ItemDB.ITEM_DATA)
				{
					if (element.Value.ItemType == ITEM_TYPE.SKILL_PAGE)
					{
						m_itemDataList.Add(element.Value);
					}
				}

				m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
				{
					_go.GetComponent<UI_EquipItem>().SetData((int)m_itemDataList[_index].Index, m_index, 0, OnClickIcon);
				};
				m_cuiListView.OnGetItemCount = () => { return m_itemDataList.Count; };
				break;
		}

		// Init runs only after both delegates are set for the current tab.
		m_cuiListView.m_Item = m_objItem;
		m_cuiListView.m_ItemList = m_scrollView.gameObject;
		m_cuiListView.Init();

		// Selects the first row's item, or passes 0 to clear the panel when the tab has no
		// entries.
		if (_type == BUTTON_TYPE.SELL)
		{
			if (m_itemList.Count > 0)
				OnClickIcon((int)m_itemList[0].Index);
			else
				OnClickIcon(0);
		}
		else
		{
			if (m_itemDataList.Count > 0)
				OnClickIcon((int)m_itemDataList[0].Index);
			else
				OnClickIcon(0);
		}
	}

	private void OnClickIcon(int _index)
	{
		// The input is reset to 1 on every selection. The sell branch then overwrites it.
		m_inputSellCount.value = "1";

		m_index = _index;

		if (m_index == 0)
		{
			if (m_equipItem.gameObject.activeSelf)
				m_equipItem.gameObject.SetActive(false);
			m_labelItemName.text = string.Empty;
			m_labelItemComment.text = string.Empty;
			m_labelBuyPrice.text = "0";
			m_labelSellPrice.text = "0";
		}
		else
		{
			switch (m_windowType)
			{
				case BUTTON_TYPE.SELL:
					{
						ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[m_index];
						if (!m_equipItem.gameObject.activeSelf)
							m_equipItem.gameObject.SetActive(true);
						m_labelItemName.text = (string)data.Name;
						m_labelItemComment.text = (string)data.Comment;
						// Selling starts at the full held count, and the sell price equals the
						// count: one skill cash per page. Example: holding 4 pages shows 4 in the
						// input and 4 as the price.
						m_inputSellCount.value = UserData.Instance.GetItemCount(m_index).ToString();
						m_labelSellPrice.text = int.Parse(m_inputSellCount.value).ToString();
						m_equipItem.SetData(m_index, 0, null);
					}
					break;
				case BUTTON_TYPE.BUY:
					{
						ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[m_index];
						if (!m_equipItem.gameObject.activeSelf)
							m_equipItem.gameObject.SetActive(true);
						m_labelItemName.text = (string)data.Name;
						m_labelItemComment.text = (string)data.Comment;
						// Buying costs 10 skill cash, the same amount OnClickBuy checks and
						// OnClickSell_BuyYes deducts.
						m_labelBuyPrice.text = "10";
						m_equipItem.SetData(m_index, 0, null);
					}
					break;
			}
		}

		m_cuiListView.Refresh();
	}

	public void OnClickBuy()
	{
		if (m_index == 0)
			return;

		// 만약 스킬 포인트보다 구매하고자 하는 아이템의 가격이 더 높다면
		if (UserData.Instance.SkillCash < 10)
		{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스킬포인트가 부족합니다.");
			return;
		}

		// The purchase only happens if the user confirms. The yes and no handlers are passed to
		// the message window.
		UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Message);
		window.GetComponent<UI_Message>().SetData(string.Format("{0}를 구매하시겠습니까?\n\n해당 아이템은 스킬이 아닌 스킬페이지 입니다.", DataManager.ItemDB.ITEM_DATA[m_index].Name), "예", "아니오", OnClickSell_BuyYes, OnClickSell_BuyNo);
	}

	private void OnClickSell_BuyYes()
	{
		UIManager.Instance.HideWindow();

		// Adds one page and takes 10 skill cash. It then shows the received item and rebuilds the
		// tab.
		UserData.Instance.SetItemCount(m_index, 1, true);
		UserData.Instance.SetSkillCash(10, false);

		MonoSingleton<LobbyManager>.Instance.ShowGetItem(m_index, 1);

		SetData(m_windowType);
	}

	private void OnClickSell_BuyNo()
	{
		UIManager.Instance.HideWindow();
	}

	public void OnClickSell()
	{
		if (m_index == 0)
			return;

		UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.Message);
		window.GetComponent<UI_Message>().SetData(string.Format("{0}를 판매하시겠습니까?", DataManager.ItemDB.ITEM_DATA[m_index].Name), "예", "아니오", OnClickSell_SellYes, OnClickSell_SellNo);
	}

	private void OnClickSell_SellYes()
	{
		UIManager.Instance.HideWindow();

		ITEM_DATA data = DataManager.ItemDB.ITEM_DATA[m_index];

		// Reads the input as last set by OnClickIcon or OnUpdateSellCount.
		int sellCount = int.Parse(m_inputSellCount.value);
		int itemCount = UserData.Instance.GetItemCount(m_index);

		// 만약 판매하려는 아이템의 갯수가 현재 보유중인 아이템의 갯수보다 많다면 현재 아이템의 갯수로 값변경 후판매
		if (itemCount < sellCount)
			sellCount = itemCount;
		// A count below 1 sells one page, as an empty or 0 input does.
		if (sellCount < 1)
			sellCount = 1;

		// Removes the pages and pays one skill cash per page. Example: an input of 7 with 3 held
		// sells 3 for 3 skill cash.
		UserData.Instance.SetItemCount(m_index, sellCount, false);
		UserData.Instance.SetSkillCash(sellCount, true);
		SetData(m_windowType);
	}

	private void OnClickSell_SellNo()
	{
		UIManager.Instance.HideWindow();
	}

	public void OnUpdateSellCount(string _value)
	{
		// An empty input or a count below 1 falls back to 1, so at least one page is always sold.
		if (_value.Equals(string.Empty) || int.Parse(_value) < 1)
		{
			m_inputSellCount.value = "1";
			_value = "1";
		}
		// A count above the held amount is cut down to it. For example, typing 9 with 5 held puts
		// 5 in the input. The price label follows the input value.
		int currentCount = int.Parse(_value);
		int itemCount = UserData.Instance.GetItemCount(m_index);
		if (itemCount < currentCount)
		{
			m_inputSellCount.value = itemCount.ToString();
		}
		m_labelSellPrice.text = int.Parse(m_inputSellCount.value).ToString();
	}

	/// <summary>
	/// Tab buttons rebuild the popup for their mode.
	/// </summary>
	public void OnClickSellBtn()
	{
		SetData(BUTTON_TYPE.SELL);
	}

	public void OnClickBuyBtn()
	{
		SetData(BUTTON_TYPE.BUY);
	}
}
