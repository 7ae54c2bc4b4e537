/*
 * Drives ONE store in-app payments through a lazily created GameObject that also carries the IAP
 * UI, callback manager and result listener components. A payment starts in RequestPaymenet, which
 * keeps the product id and OTP key in fields and asks the IAP UI to buy. PaymentResponse turns the
 * returned purchase into JSON, which is stored in PlayerPrefs under the product id, sent for
 * verification and then consumed. Errors go through PurchaseFailproduct, and
 * CompleteOnestoreBilling ends the session; both clear the stored product id and OTP key.
 */
using System;
using UnityEngine;

public class Onestore : MonoBehaviour
{
	private static Onestore _instance;
	/// <summary>
	/// _iapUI is static and assigned only in Instance, so Init, Consume and the other forwarding
	/// methods rely on Instance having run first.
	/// </summary>
	private static Onestore_IapUi _iapUI;
	private static Onestore_IapCallbackManager _iapMng;
	private bool _bIsDevolopMode;
	private string _szOTPKey;
	private string _szProductId;

    private AndroidJavaObject _iapRequestAdapter;
    private string _szAppId = "YOUR_ONESTORE_APP_ID";

	private static string ONE_BILLING_SUCCESS = "0000";

	public static Onestore Instance
	{
		get
		{
			if (_instance == null)
			{
                GameObject obj = new GameObject("OneStore");
				_instance = obj.AddComponent<Onestore>();
				_iapUI = obj.AddComponent<Onestore_IapUi>();
				_iapMng = obj.AddComponent<Onestore_IapCallbackManager>();
				obj.AddComponent<OneStore.Onestore_IapResultListener>();
            }
			
			return _instance;
		}
	}
    private void OnDestroy()
    {
        if (_iapRequestAdapter != null)
        {
            _iapRequestAdapter.Dispose();
        }
    }

    /// <summary>
    /// Reads Resources/Onestore as "appId,flag", where a flag above zero sets develop mode: "abc,1"
    /// gives true and "abc,0" false. A missing asset only logs an error and leaves the fields
    /// unchanged.
    /// </summary>
    private void WriteStoreConfigFile()
    {
        TextAsset config = Resources.Load("Onestore") as TextAsset;

        if (config != null)
        {
            string[] strSplit = config.text.Split(',');
            _szAppId = strSplit[0];
            _bIsDevolopMode = int.Parse(strSplit[1]) > 0 ? true : false;
        }
        else
        {
            Debug.LogError(" ======================================= Onestore config file not exsit! error path = resource/onestore.txt");
        }
    }

    public void GetDoNotConsumeList()
    {
        _iapUI.getPurchases();
    }

    private void PurchaseSuccessproduct(string receipt)
	{
        Debug.Log(" ================================ PurchaseSuccessproduct() -> complete payment json = " + receipt);

        Debug.Log("[p] receipt = " + receipt);

        BillingManager.Instance.getBillingBase().ConnectorBS();

		// The receipt is saved under the product id before the verification request is made.
		PlayerPrefs.SetString(_szProductId, receipt);
		// The gift flag and item index are sent as 0, and the receipt takes the slot the Google
		// listener fills with the original JSON.
		ValtaNix.BillingServer.Connector.Instance.Verified_REQ(BillingManager.Instance.getBillingBase().UserID,
                                                             BillingManager.Instance.getBillingBase().UserSN,
                                                             BillingManager.Instance.getBillingBase().GameServerID,
                                                             _szOTPKey, BillingManager.Instance.GetStoreName(), _szProductId, 0, 0, receipt, string.Empty, string.Empty);

		// Consumption is requested right after Verified_REQ is called.
		Consume(receipt);
		BillingManager.Instance.Log_Buy(NrTSingleton<CashStoreManager>.Instance.GetItem(_szProductId, "one").IDX, 1, true);
	}

	private void PurchaseFailproduct(long lCode, string szMsg)
	{
        Debug.Log("PurchaseFailproduct code = " + lCode + ", szmsg = " + szMsg);

        BillingManager.Instance.getBillingBase().OnError(lCode, szMsg);
		BillingManager.Instance.getBillingBase().ToLOGDB("PURCHASE ERROR", 601, "(" + lCode + ") " + szMsg);

        Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashStoreItemBaseData = NrTSingleton<CashStoreManager>.Instance.GetItem(_szProductId, "one");

        // Unlike the success path, a missing catalogue item is tolerated here and only logged.
        if (cashStoreItemBaseData != null)
        {
            BillingManager.Instance.Log_Buy(cashStoreItemBaseData.IDX, 1, false);
        }
        else
        {
            Debug.Log("PurchaseFailproduct item is null ");
        }

		_szOTPKey = string.Empty;
		_szProductId = string.Empty;
	}


	public void Init()
	{
        _iapUI.connectService(BillingManager.Instance.PUBLICKEY);
    }

    public void IsBillingSupported()
    {
        TsLog.Log("BillingSupported");

        _iapUI.isBillingSupported();
    }

    public void Consume(string receipt)
    {
        Debug.Log("[p] consume");
        _iapUI.consume(receipt);
    }

    public void BuyProduct()
    {
        TsLog.Log("BuyProduct");
        _iapUI.buyProductInapp(string.Empty, string.Empty, string.Empty);
    }

    public void Disconnect()
	{
        _iapUI.destroy();
	}


	public void CompleteOnestoreBilling()
	{
		BillingManager.Instance.getBillingBase().BillingFinishEvent(_szProductId);

		_szOTPKey = string.Empty;
		_szProductId = string.Empty;
	}

	public void RequestPaymenet(string szProductID, string szOTPKey)
	{
        Debug.Log("[p] pid=" + szProductID);
        // Product ids shorter than 10 characters are rejected with error 9999 and a native alert
        // before any state is stored.
        if (szProductID.Length < 10)
        {
            BillingManager.Instance.getBillingBase().OnError(9999, "[onestore] wrong product-number that you will buy, check it!");
            AndroidNative.showMessage("알림", "PID가 잘못되었습니다.", "ok");
            return;
        }
            _szOTPKey = szOTPKey;
            _szProductId = szProductID;
            // Without the UI component, the ids are stored but no purchase starts.
            if (_iapUI != null)
                _iapUI.buyProductInapp(szProductID, "inapp", szOTPKey);
    }

	public void PaymentResponse(PurchaseData response)
	{
		string strMsg = JsonUtility.ToJson(response);
        Debug.Log("[p]PaymentResponse = " + strMsg);
        // responseCode stays 0, so the log records 0 and every response goes down the success
        // path.
        int responseCode = 0;

        BillingManager.Instance.getBillingBase().ToLOGDB("PURCHASE CHECK", 777, "OneStoreCallback::PaymentResponse()" + responseCode);

		PurchaseSuccessproduct(strMsg);
	}

	public void PaymentError(string message)
	{
        Debug.Log("payment error = " + message);
        // Errors arrive without a numeric code, so -1 is passed on.
        PurchaseFailproduct(-1, message);
	}
}
