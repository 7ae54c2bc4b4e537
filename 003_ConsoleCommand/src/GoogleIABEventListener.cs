/*
 * Bridges Google in-app billing events from the Prime31 GoogleIABManager to the game's
 * BillingManager and billing server. Handlers are attached in OnEnable and detached in OnDisable,
 * so the listener reacts only while its component is enabled. Once billing is supported, the
 * inventory is queried, and leftover purchases go to the billing server one per query. After each
 * successful consume, analytics are reported and the inventory is queried again while
 * BillingManager.purchasesCount is above zero. Init and inventory failures retry until a counter
 * reaches BillingManager.MaxCount, then log and raise an error through the billing base.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// Each subscription here has a matching removal in OnDisable; without it, the static events
	/// would keep calling a disabled or destroyed listener.
	/// </summary>
	void OnEnable()
	{
		// Listen to all billing events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Sets InitPass and queries the inventory for the billing base's item list, which leads to
	/// queryInventorySucceededEvent or queryInventoryFailedEvent.
	/// </summary>
	void billingSupportedEvent()
	{
		TsLog.Log("빌링 - 초기화 완료 후 인벤토리 체크 시작");
		BillingManager.Instance.InitPass = true;
		GoogleIAB.queryInventory(BillingManager.Instance.getBillingBase().getITEMLIST().ToArray());
	}


	void billingNotSupportedEvent(string error)
	{
		// Retries GoogleIAB.init while initCount is below MaxCount. With MaxCount 3 and initCount
		// at 0, failures at counts 0, 1 and 2 retry, and the next one is reported as code 103.
		if(BillingManager.Instance.MaxCount > BillingManager.Instance.initCount)
		{
			GoogleIAB.init(BillingManager.Instance.PUBLICKEY);
			BillingManager.Instance.initCount++;
			return;
		}

		TsLog.Log("빌링 - 초기화 실패");
		BillingManager.Instance.getBillingBase().ToLOGDB("INIT ERROR", 103, error);	
		BillingManager.Instance.getBillingBase().OnError(103, error);
	}

	// Inventory results are in

	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// An empty inventory ends here and leaves purchasesCount unchanged.
		if(purchases.Count <= 0)
		{
			TsLog.Log("빌링 - 인벤토리 깨끗함");
			return;
		}

		// purchasesCount tracks unconsumed purchases; consumePurchaseSucceededEvent queries again
		// while it is above zero, so purchases are restored one per round.
		BillingManager.Instance.purchasesCount = purchases.Count;

		// If the billing base does not start a billing session, no purchase is sent.
		if(!BillingManager.Instance.getBillingBase().BillingStartEvent()) return;
		
		// At most the first purchase is handled: every path ends in break, either after an error
		// report or after one request.
		foreach(GooglePurchase p in purchases)
		{
			if(p == null) 
			{
				// error collect.
				ErrorCollectorManager.SendErrMsg("billing - QI GP N - " + BillingManager.Instance.getBillingBase().UserSN);
				break;	
			}			
			else 
			{
				// A purchase whose product is missing from the android catalogue is reported and
				// stops the loop, so cashitem below is not null.
				if(NrTSingleton<CashStoreManager>.Instance.GetItem(p.productId, "android") == null)
				{
					// error collect.
					ErrorCollectorManager.SendErrMsg("billing - QI GI N - " + p.productId);
					break;
				}
			}

			BillingManager.Instance.getBillingBase().ConnectorBS();

			long lSN = BillingManager.Instance.getBillingBase().UserSN;
	
			Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashitem = NrTSingleton<CashStoreManager>.Instance.GetItem(p.productId, "android");
			ValtaNix.BillingServer.Connector.Instance.Invetory_REQ(BillingManager.Instance.getBillingBase().UserID, lSN, BillingManager.Instance.getBillingBase().GameServerID,
																 p.developerPayload, BillingManager.Instance.GetStoreName(), p.productId, cashitem.Gift ? 1 : 0, (int)cashitem.IDX, p.originalJson, p.signature);
			// Decremented after the request, so 3 pending purchases leave a count of 2, which
			// triggers another query after the consume.
			BillingManager.Instance.purchasesCount--;
			BillingManager.Instance.Log_Restore(cashitem.IDX);
			break;
		}
	}


	void queryInventoryFailedEvent(string error)
	{
		// Uses the same retry scheme as init, counted by restoreCount; after MaxCount the failure
		// is logged and reported as code 104.
		if(BillingManager.Instance.MaxCount > BillingManager.Instance.restoreCount)
		{
			TsLog.Log("Inventory Retry");
			GoogleIAB.queryInventory(BillingManager.Instance.getBillingBase().getITEMLIST().ToArray());
			BillingManager.Instance.restoreCount++;
			return;
		}

		TsLog.Log("빌링 - 인벤토리 요청 실패");		
		BillingManager.Instance.getBillingBase().ToLOGDB("INVENTORY ERROR", 104, error);	
		BillingManager.Instance.getBillingBase().OnError(104, error);
	}


	/// <summary>
	/// No action is taken for this event.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	}


	// Purchase success

	void purchaseSucceededEvent(GooglePurchase purchase)
	{

		TsLog.Log("빌링 - 구입 성공 인증 시작");
		if (NrTSingleton<CashStoreManager>.Instance.GetItem(purchase.productId, "android") == null)
		{
			// error collect.
			ErrorCollectorManager.SendErrMsg("billing - PS P N - " + purchase.productId);
		}

		// Verification sends the purchase's developer payload, original JSON and signature to the
		// billing server, then the buy is logged as successful.
		BillingManager.Instance.getBillingBase().ConnectorBS();
	
		ValtaNix.BillingServer.Connector.Instance.Verified_REQ(BillingManager.Instance.getBillingBase().UserID,
															 BillingManager.Instance.getBillingBase().UserSN,
															 BillingManager.Instance.getBillingBase().GameServerID,
															 purchase.developerPayload, BillingManager.Instance.GetStoreName(), purchase.productId,
															 NrTSingleton<CashStoreManager>.Instance.GetItem(purchase.productId, "android").Gift ? 1 : 0,
															 (int)NrTSingleton<CashStoreManager>.Instance.GetItem(purchase.productId, "android").IDX,
															 purchase.originalJson, purchase.signature, string.Empty);
		BillingManager.Instance.Log_Buy(NrTSingleton<CashStoreManager>.Instance.GetItem(purchase.productId, "android").IDX, 0, true, string.Empty);

	}


	void purchaseFailedEvent(string error, int errorint)
	{

		TsLog.Log("빌링 - 구입 실패");			
		// Google's numeric error appears only in the log database message; OnError gets 601 and
		// the text, and the failed buy is logged against cashStoreIDXForLog.
		BillingManager.Instance.getBillingBase().ToLOGDB("PURCHASE ERROR", 601, "(" + errorint + ") " + error);
		BillingManager.Instance.getBillingBase().OnError(601, error);
		BillingManager.Instance.Log_Buy(BillingManager.Instance.cashStoreIDXForLog, 0, false, error);
	}


	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		// BillingFinishEvent decides whether this consume is handled; when it returns false, no
		// logs, analytics or follow-up query happen.
		if(!BillingManager.Instance.getBillingBase().BillingFinishEvent(purchase.productId)) return;
		BillingManager.Instance.getBillingBase().ToLOGDB(purchase.productId, 0, "Success Billing");
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(purchase.productId);

		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashstore = NrTSingleton<CashStoreManager>.Instance.GetItem(purchase.productId, "android");
		if(cashstore == null)
		{
			ErrorCollectorManager.SendErrMsg("billing - C S GI N - " + purchase.productId);	
		}
		else
		{
			#region Tapjose PURCHASE
			// Tapjoy and AppsFlyer both get the Korean price Price_KR in KRW with quantity 1;
			// Tapjoy also gets the item's text from TableText as its name.
			TapjoyUnity.Tapjoy.TrackPurchase(NrTSingleton<TableText>.Instance.GetTextByInterface(cashstore.textKey.ToString()),
																				 "KRW",
																				 cashstore.Price_KR);
			#endregion Tapjose purchase

			#region Appsflyer purchase

			Dictionary<string, string> dicParam = new Dictionary<string, string>();
			dicParam.Add(AFInAppEvents.CURRENCY, "KRW");
			dicParam.Add(AFInAppEvents.REVENUE, cashstore.Price_KR.ToString());
			dicParam.Add(AFInAppEvents.QUANTITY, "1");

			AppsFlyer.trackRichEvent(AFInAppEvents.PURCHASE, dicParam);
			
			#endregion Appsflyer purchase
		}

		// Continues the restore loop with one more inventory query while unconsumed purchases
		// remain counted.
		if(BillingManager.Instance.purchasesCount > 0) GoogleIAB.queryInventory(BillingManager.Instance.getBillingBase().getITEMLIST().ToArray());
		if(cashstore != null) BillingManager.Instance.Log_Success(cashstore.IDX, 0);
		// Last, passes the order id to the billing base's SetCastleLevel.
		BillingManager.Instance.getBillingBase().SetCastleLevel(purchase.orderId);

	}


	/// <summary>
	/// Consume failures are logged and reported as code 102, with no retry.
	/// </summary>
	void consumePurchaseFailedEvent(string error)
	{
		TsLog.Log("빌링 - 소모 실패 : {0}", error);			
		BillingManager.Instance.getBillingBase().ToLOGDB("CONSUME ERROR", 102, error);	
		BillingManager.Instance.getBillingBase().OnError(102, error);		
	}
}
