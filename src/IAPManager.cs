/*
 * Wraps the Prime31 Google Play billing plugin. Awake initialises it and subscribes four private
 * handlers to its events, and every later result arrives through those callbacks. A purchase runs
 * PurchaseProduct → purchaseSucceededEvent → ConsumProduct → consumePurchaseSucceededEvent, so
 * gems are credited only once the store reports the item consumed. CheckInventory takes the same
 * path for purchases the store still holds. The crediting step maps product ids to gem amounts,
 * logs the sale to Unity Analytics, updates UserData and the UI, and saves to Google Play when
 * connected.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using CodeStage.AntiCheat;
using UnityEngine.Analytics;

public class IAPManager : MonoSingleton<IAPManager>
{	
	/// <summary>
	/// License key handed to GoogleIAB.init. The parameter also named key in PurchaseProduct and
	/// ConsumProduct hides it inside those methods.
	/// </summary>
	private const string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	void Awake () 
	{
		// Must run before CheckInventory, PurchaseProduct or ConsumProduct are used, since all of
		// them call into the plugin initialised here.
		GoogleIAB.init( key );
		
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
	}
	
	/// <summary>
	///  상품정보 체크
	/// </summary>
	public void CheckInventory ()
	{
		// Asks the store about the ids in GlobalValue.productInventory; the answer arrives later
		// in queryInventorySucceededEvent.
		GoogleIAB.queryInventory( GlobalValue.productInventory );
	}

	/// <summary>
	///  상품 구매
	/// </summary>
	public void PurchaseProduct ( string key )
	{
		// Only starts the store flow. On success purchaseSucceededEvent consumes the item, and the
		// gems are granted after that consume succeeds.
		GoogleIAB.purchaseProduct ( key );
	}
	
	/// <summary>
	///  구매 완료된거 소모
	/// </summary>
	public void ConsumProduct ()
	{
		// Consumes every id in GlobalValue.productInventory in one call; successful consumes are
		// handled by consumePurchaseSucceededEvent.
		GoogleIAB.consumeProducts ( GlobalValue.productInventory );
	}

	public void ConsumProduct (string key)
	{
		GoogleIAB.consumeProduct (key);
	}

	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		// 구매가능한 다이아 없을경우 알림표시
		if(purchases.Count == 0)
		{
			// Returning here skips the consume loop; the skus list is only logged and plays no
			// part in crediting.
			MonoSingleton<NoticeManager>.Instance.ShowMessage("받을 수 있는 보석이 없습니다.");
			return;
		}
		
		for( int i=0; i<purchases.Count; ++i )
		{
			// Each purchase the store still holds is consumed by its id, so it is credited now,
			// one consume callback per item.
			ConsumProduct(purchases[i].productId);
		}
	}
	
	/// <summary>
	/// 구매한 것  소모
	/// </summary>
	private void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		// Stays unassigned when the product id matches no case; it is only read inside the
		// matching case.
		AnalyticsResult	Result;
		
		// Each case records the sale price in KRW with the store receipt and signature. It credits
		// gems only when Analytics.Transaction returns Ok; otherwise it shows an error notice and
		// credits nothing. Unknown ids match no case and credit nothing.
		switch (purchase.productId)
		{
				case "dia_100":
						// 1000 is the price reported in KRW; the gem amount is set separately in
						// SetCash below, 100 here.
						Result = Analytics.Transaction (purchase.productId, 1000, "KRW", purchase.originalJson, purchase.signature);
		Debug.Log(Result);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 100, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 100개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				// Doubled packs report the base pack's price but credit twice the gems: dia_100x2
				// reports 1000 KRW and credits 200.
				case "dia_100x2":
						Result = Analytics.Transaction (purchase.productId, 1000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 200, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 200개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
							// Doubled packs also add a tier number to MonthlyPurchase, rising from
							// 1 for dia_100x2 to 6 for dia_10000x2; base packs add nothing.
							UserData.Instance.MonthlyPurchase.Add(1);
							// FindObjectOfType returns null when no UI_CashShop is in the scene,
							// so the shop list is refreshed only while one exists.
							UI_CashShop p = FindObjectOfType<UI_CashShop>();
							if(p != null)
                                p.SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_300":
						Result = Analytics.Transaction (purchase.productId, 3000, "KRW", purchase.originalJson, purchase.signature);
		Debug.Log(Result);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 300, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 300개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_300x2":
						// Trace: dia_300x2 reports 3000 KRW, credits 600 gems and adds tier 2 to
						// MonthlyPurchase.
						Result = Analytics.Transaction (purchase.productId, 3000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 600, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 600개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
							UserData.Instance.MonthlyPurchase.Add(2);
							UI_CashShop p = FindObjectOfType<UI_CashShop>();
							if(p != null)
                                p.SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_500":
						Result = Analytics.Transaction (purchase.productId, 5000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 500, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 500개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_500x2":
						Result = Analytics.Transaction (purchase.productId, 5000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 1000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 1000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
							UserData.Instance.MonthlyPurchase.Add(3);
							UI_CashShop p = FindObjectOfType<UI_CashShop>();
							if(p != null)
                                p.SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_1000":
						Result = Analytics.Transaction (purchase.productId, 10000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 1000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 1000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_1000x2":
						Result = Analytics.Transaction (purchase.productId, 10000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 2000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 2000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
							UserData.Instance.MonthlyPurchase.Add(4);
							UI_CashShop p = FindObjectOfType<UI_CashShop>();
							if(p != null)
                                p.SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_5000":
						Result = Analytics.Transaction (purchase.productId, 50000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 5000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 5000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_5000x2":
						Result = Analytics.Transaction (purchase.productId, 50000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 10000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 10000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
							UserData.Instance.MonthlyPurchase.Add(5);
							UI_CashShop p = FindObjectOfType<UI_CashShop>();
							if(p != null)
                                p.SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_10000":
						Result = Analytics.Transaction (purchase.productId, 100000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 10000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 10000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;

				case "dia_10000x2":
						Result = Analytics.Transaction (purchase.productId, 100000, "KRW", purchase.originalJson, purchase.signature);
						if(Result == AnalyticsResult.Ok){
							UserData.Instance.SetCash(CASH_TYPE.CASH, 20000, true);
							MonoSingleton<NoticeManager>.Instance.ShowMessage("[00ABFFFF]보석 20000개[-]를 얻었습니다.");
							MonoSingleton<TopUIPanel>.Instance.UpdateData();
							UserData.Instance.MonthlyPurchase.Add(6);
							UI_CashShop p = FindObjectOfType<UI_CashShop>();
							if(p != null)
								p.SetData(UI_CashShop.BUTTON_TYPE.TYPE_CASH);
						}else{
							MonoSingleton<NoticeManager>.Instance.ShowMessage("결제 오류 !");
						}
						break;
		}

		// Runs after the switch for every consumed purchase, including unknown ids and non-Ok
		// analytics results, so the cloud save happens whenever Google Play is connected.
		if(SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.IsConnected)
			UserData.Instance.GoogleSave();
	}

	private void purchaseSucceededEvent( GooglePurchase purchase )
	{	
		Debug.Log ("purchase...");
		// Consumes right away. The reward is granted in consumePurchaseSucceededEvent once the
		// store confirms the consume, not here.
		ConsumProduct(purchase.productId);
	}
	
	private void purchaseFailedEvent( string purchaseId,  int test)
	{
		// Failures are only logged; no notice is shown and nothing is retried.
		Debug.Log( "purchaseFailedEvent" );
	}
}
