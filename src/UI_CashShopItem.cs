/*
 * Displays one shop entry and runs its purchase. SetData sets the icons, the price and a value
 * label that depends on the entry's CASH_TYPE. For cash entries whose index is not in UserData's
 * MonthlyPurchase, it also shows the bonus marker and an x2 tag. OnClick opens a yes/no message
 * wired to OnClick_Yes and OnClick_No. OnClick_Yes sends cash entries to the in-app purchase
 * manager, spends in-game currency on gacha, gold and stamina entries, and then refreshes the top
 * bar.
 */
using UnityEngine;

public class UI_CashShopItem : MonoBehaviour 
{
	public UILabel m_labelValue;
	public UILabel m_labelPrice;
	public UISprite m_spritePriceIcon;
	public UISprite m_spriteIcon;
	public GameObject m_objBonus;

	/// <summary>
	/// Set by SetData and read by every click handler.
	/// </summary>
	private CASH_SHOP_DATA m_cashShopData;

	/*=========================================================================================================*/
	/*                                                  Public, Protected                                        */
	/*=========================================================================================================*/
	public void SetData(CASH_SHOP_DATA _cashShopData)
	{
		m_cashShopData = _cashShopData;
		m_spriteIcon.spriteName = m_cashShopData.SpriteName;
		// The price icon follows BuyType, the currency that is paid. Type is the thing that is
		// received.
		m_spritePriceIcon.spriteName = GlobalValue.GetCashSprite (m_cashShopData.BuyType);
		m_labelPrice.text = m_cashShopData.BuyPrice.ToString ();

		switch (m_cashShopData.Type) 
		{
			case CASH_TYPE.CASH:
			{
				// An entry whose index is absent from MonthlyPurchase gets the bonus marker and
				// the doubled label. OnClick and OnClick_Yes repeat the same test to pick their
				// wording and product.
				if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
				{
					m_objBonus.SetActive(true);
					m_labelValue.text = string.Format ("{0} x{1}[92FF00FF]x2[-]", GlobalValue.GetCashName (CASH_TYPE.CASH), m_cashShopData.Value);
				}
				else
				{
					m_labelValue.text = string.Format ("{0} x{1}", GlobalValue.GetCashName (CASH_TYPE.CASH), m_cashShopData.Value);
				}
			}
			break;
			case CASH_TYPE.GOLD:
			{
				m_labelValue.text = string.Format ("{0} x{1}", GlobalValue.GetCashName (CASH_TYPE.GOLD), m_cashShopData.Value);
			}
			break;
			case CASH_TYPE.STAMINA:
			{
				m_labelValue.text = string.Format ("{0} x{1}", GlobalValue.GetCashName (CASH_TYPE.STAMINA), m_cashShopData.Value);
			}
			break;
		case CASH_TYPE.GACGHA:
			// Gacha entries are labeled by the fixed indices 15 to 18. Any other index leaves the
			// label text as it was.
			switch ((int)m_cashShopData.Index) 
			{
				case 15:
					m_labelValue.text = "보석 뽑기 1회";
					break;
				case 16:
					m_labelValue.text = "보석 뽑기 10회";
					break;
				case 17:
					m_labelValue.text = "골드 뽑기 1회";
					break;
				case 18:
					m_labelValue.text = "골드 뽑기 10회";
					break;
			}
			break;
		}
	}

	public void OnClick()
	{
		// Only the wording of the confirmation differs by type. Each branch wires the same
		// OnClick_Yes and OnClick_No callbacks.
		if (m_cashShopData.Type == CASH_TYPE.GACGHA) 
		{
			string valueName = string.Empty;
			switch ((int)m_cashShopData.Index) 
			{
				case 15:
					valueName = "보석 뽑기 1회";
					break;
				case 16:
					valueName = "보석 뽑기 10회";
					break;
				case 17:
					valueName = "골드 뽑기 1회";
					break;
				case 18:
					valueName = "골드 뽑기 10회";
					break;
			}
			UIWindow window = UIManager.Instance.ShowWindow (UIManager.WindowState.Message);
            window.GetComponent<UI_Message>().SetData(string.Format("{0}를 구입하시겠습니까?", valueName), "예", "아니오", OnClick_Yes, OnClick_No);
		}
		else if (m_cashShopData.Type == CASH_TYPE.CASH)
		{
			if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
			{
				UIWindow window = UIManager.Instance.ShowWindow (UIManager.WindowState.Message);
                window.GetComponent<UI_Message>().SetData(string.Format("{0} x{1}[92FF00FF]x2[-]을(를) 구입하시겠습니까?", GlobalValue.GetCashName(m_cashShopData.Type), m_cashShopData.Value), "예", "아니오", OnClick_Yes, OnClick_No);
            }
			else
			{
				UIWindow window = UIManager.Instance.ShowWindow (UIManager.WindowState.Message);
                window.GetComponent<UI_Message>().SetData(string.Format("{0} x{1}을(를) 구입하시겠습니까?", GlobalValue.GetCashName(m_cashShopData.Type), m_cashShopData.Value), "예", "아니오", OnClick_Yes, OnClick_No);
            }
		}
		else
		{
			UIWindow window = UIManager.Instance.ShowWindow (UIManager.WindowState.Message);
            window.GetComponent<UI_Message>().SetData(string.Format("{0} x{1}을(를) 구입하시겠습니까?", GlobalValue.GetCashName(m_cashShopData.Type), m_cashShopData.Value), "예", "아니오", OnClick_Yes, OnClick_No);
        }
	}

	void OnClick_Yes()
	{
		// The confirmation window is closed before any purchase starts or any follow-up window
		// opens.
		UIManager.Instance.HideWindow ();
		if (m_cashShopData.Type == CASH_TYPE.CASH)
		{
			// Each cash Value maps to a pair of productInventory slots: the odd slot when the
			// entry is not in MonthlyPurchase, the even slot when it is. Example: Value 300 not
			// yet bought uses productInventory[3], otherwise [2]. A Value outside these six cases
			// starts no purchase.
			switch ((int)m_cashShopData.Value) 
			{
				case 100:
				{
					if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [1]);
					}
					else
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [0]);
					}
				}
				break;
				case 300:
				{
					if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [3]);
					}
					else
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [2]);
					}
				}
				break;
				case 500:
				{
					if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [5]);
					}
					else
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [4]);
					}
				}
				break;
				case 1000:
				{
					if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [7]);
					}
					else
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [6]);
					}
				}
				break;
				case 5000:
				{
					if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [9]);
					}
					else
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [8]);
					}
				}
				break;
				case 10000:
				{
					if (!UserData.Instance.MonthlyPurchase.Contains(m_cashShopData.Index))
					{
						MonoSingleton<IAPManager>.Instance.PurchaseProduct (GlobalValue.productInventory [11]);
					}
					else
					{
                        MonoSingleton<IAPManager>.Instance.PurchaseProduct(GlobalValue.productInventory[10]);
					}
				}
				break;
			}
		}
		else if (m_cashShopData.Type == CASH_TYPE.GACGHA)
		{
			// Balance and inventory space are both checked before the price is deducted, so a
			// refusal costs nothing.
			if (UserData.Instance.GetCash (m_cashShopData.BuyType) < (int)m_cashShopData.BuyPrice) 
			{
				GlobalValue.LackCashMessage (m_cashShopData.BuyType);
				return;
			}
			if (!UserData.Instance.GetInventorySlotCheck ()) 
			{
				GlobalValue.ErrorMessage ();
				return;
			}
			UserData.Instance.SetCash (m_cashShopData.BuyType, (int)m_cashShopData.BuyPrice, false);
			// Indices 15 and 17 draw once. Every other gacha index draws 10 times.
			int nCount = 1;
			if ((int)m_cashShopData.Index == 17 || (int)m_cashShopData.Index == 15)
				nCount = 1;
			else
				nCount = 10;
			UIWindow window = UIManager.Instance.ShowWindow (UIManager.WindowState.Gacha);
			// The entry's Value and the draw count are handed to the gacha window.
			window.GetComponent<UI_Gacha> ().SetData ((int)m_cashShopData.Value, nCount);
		}
		else
		{
			if (UserData.Instance.GetCash (m_cashShopData.BuyType) < (int)m_cashShopData.BuyPrice) 
			{
				GlobalValue.LackCashMessage (m_cashShopData.BuyType);
				return;
			}
			// The price is deducted first. Gold is then added through SetCash with true, while
			// stamina is raised directly on the Stamina property.
			UserData.Instance.SetCash (m_cashShopData.BuyType, (int)m_cashShopData.BuyPrice, false);
			switch (m_cashShopData.Type)
			{
				case CASH_TYPE.GOLD:
					UserData.Instance.SetCash(CASH_TYPE.GOLD, (int)m_cashShopData.Value, true);
					MonoSingleton<NoticeManager>.Instance.ShowMessage(string.Format("골드 x{0}를 구입하였습니다.", (int)m_cashShopData.Value));
					break;
				case CASH_TYPE.STAMINA:
					UserData.Instance.Stamina += (int)m_cashShopData.Value;
					MonoSingleton<NoticeManager>.Instance.ShowMessage(string.Format("스테미너 x{0}를 구입하였습니다.", (int)m_cashShopData.Value));
					break;
			}
		}
		// Runs after every path that did not return early, including the cash branch right after
		// the store purchase is requested.
		MonoSingleton<TopUIPanel>.Instance.UpdateData ();
    }

    /// <summary>
    /// Only closes the confirmation. Nothing is bought or spent.
    /// </summary>
    void OnClick_No()
	{
		UIManager.Instance.HideWindow ();
    }
}
