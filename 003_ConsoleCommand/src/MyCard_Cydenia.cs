using UnityEngine;
using Newtonsoft.Json;

public class MyCard_Cydenia : MonoBehaviour
{
	public class GetAuthCodeResult {
		public string ReturnCode { get; set; }
		public string ReturnMsg { get; set; }
		public string AuthCode { get; set; }
		public string TradeSeq { get; set; }
	}

	public class SDKResult
	{
		public string returnCode	{	get; set;	}
		public string returnMsg		{	get; set;	}
		public string payResult		{	get; set;	}
		public string facTradeSeq	{	get; set;	}
		public string paymentType	{	get; set;	}
		public string amount		{	get; set;	}
		public string currency		{	get; set;	}
		public string myCardTradeNO	{	get; set;	}
		public string myCardType	{	get; set;	}
		public string promoCode		{	get; set;	}
		public string serialId		{	get; set;	}
		public string cOSTPOINTSavePW		{	get; set;	}
		public string ReAuthCode	{	get; set;	}
		public string reGetAuth		{	get; set;	}
		public string cOSTPOINT		{	get; set;	}
	}

	private static MyCard_Cydenia _instance;

	private static string MYCARD_BILLING_SUCCESS = "3";

	public static MyCard_Cydenia Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("MyCard_BillingObject");
				_instance = obj.AddComponent<MyCard_Cydenia>();
			}

			return _instance;
		}
	}

	private string _szAuthCode;
	private string _szOTP;
	private string _szProductId;
	private string _szPayResult;

	void Start()
	{

	}

	void OnDestroy()
	{

	}

	private void PurchaseSuccessproduct(SDKResult result)
	{
		string strMsg = JsonUtility.ToJson(result);
		BillingManager.Instance.getBillingBase().ConnectorBS();

		ValtaNix.BillingServer.Connector.Instance.MyCardVerified_REQ(BillingManager.Instance.getBillingBase().UserSN, result.facTradeSeq, _szAuthCode);
		BillingManager.Instance.Log_Buy(NrTSingleton<CashStoreManager>.Instance.GetItem(_szProductId, "mycard").IDX, 1, true);
	}

	public void PurchaseVerifySucceed(string FacTradeSeq)
	{
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashItem = NrTSingleton<CashStoreManager>.Instance.GetItem(_szProductId, "mycard");
		ValtaNix.BillingServer.Connector.Instance.Verified_REQ(BillingManager.Instance.getBillingBase().UserID,
																	 BillingManager.Instance.getBillingBase().UserSN,
																	 BillingManager.Instance.getBillingBase().GameServerID,
																	 _szOTP, BillingManager.Instance.GetStoreName(), _szProductId,
																	 cashItem.Gift ? 1 : 0,
																	 (int)cashItem.IDX,
																	 _szAuthCode, string.Empty, FacTradeSeq);
	}

	private void PurchaseFailproduct(long lCode, string szMsg)
	{
		string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1560");
		string message = szMsg + "(" + lCode + ")";
		MsgBoxUI.Create(title, message, G_ID.MSG_BOX_86);
		BillingManager.Instance.getBillingBase().OnError(lCode, szMsg);
		BillingManager.Instance.getBillingBase().ToLOGDB("PURCHASE ERROR", 601, "(" + lCode + ") " + szMsg);
		BillingManager.Instance.Log_Buy(NrTSingleton<CashStoreManager>.Instance.GetItem(_szProductId, "mycard").IDX, 1, false);

		_szAuthCode = string.Empty;
		_szProductId = string.Empty;
	}


	public void Init()
	{
		BillingManager.Instance.InitPass = true;
	}

	public void Disconnect()
	{

	}


	public void CompleteMyCardBilling()
	{

		BillingManager.Instance.getBillingBase().BillingFinishEvent(_szProductId);

		_szAuthCode = string.Empty;
		_szProductId = string.Empty;
		_szOTP = string.Empty;
		_szPayResult = string.Empty;

	}

	public void setProductID(string szProductID)
	{
		_szProductId = szProductID;
	}

	public void RequestAuthCode(string szProductID, string OTPKEY)
	{
		_szProductId = szProductID;
		_szOTP = OTPKEY;
		string szID = BillingManager.Instance.getBillingBase().UserID;
		long lSN = BillingManager.Instance.getBillingBase().UserSN;
		string szServerid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName;
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashitem = NrTSingleton<CashStoreManager>.Instance.GetItem(szProductID, "mycard");

		int Gift = cashitem.Gift ? 1 : 0;
		int cashIDX = (int)cashitem.IDX;
		string strName = NrTSingleton<TableText>.Instance.GetTextByInterface(cashitem.textKey.ToString());
		long lPrice = cashitem.Price_TW;
		int kind = 0;

		ValtaNix.BillingServer.Connector.Instance.GetMyCardBillingAuthCode(szID, lSN, szServerid, OTPKEY, BillingManager.Instance.GetStoreName(), _szProductId, Gift, cashIDX, strName, kind, lPrice);


	}

	public void RequestPayment(string AuthCode)
	{
		_szAuthCode = AuthCode;

		if(AuthCode != null && AuthCode.Length > 0)
		{
#if !UNITY_EDITOR && UNITY_ANDROID
			using(AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using(AndroidJavaClass cls = new AndroidJavaClass(TsPlatform.AndroidOperator.ACTIVITY_IDENTIFIER))
					{
						activity.CallStatic("runPayment", AuthCode, "false");
					}
				}
			}
#else
			PayCompleted("{\"returnCode\":\"1\",\"returnMsg\":\"Successful\"}");
#endif
		}
		else
		{
			if(AuthCode == null || AuthCode.Length == 0)
			{
				Debug.Log(" ====================================== MyCard -> StartPayment() : AuthCode is empty");
			}

			PurchaseFailproduct(995, "MyCard::RequestPayment() Failure");
		}
	}

	public void PayCompleted(string result)
	{
		_szPayResult = result;

		if (_szPayResult == null || _szPayResult.Length < 1)
		{
			PurchaseFailproduct(999, "MyCard::PaymentResponse() No Response Message");
			return;
		}

		SDKResult deserialized = null;

		deserialized = JsonConvert.DeserializeObject<SDKResult>(_szPayResult);

		if(deserialized == null)
		{
			PurchaseFailproduct(998, "MyCard::PaymentResponse() SDKResult is null");
			return;
		}

		BillingManager.Instance.getBillingBase().ToLOGDB("PURCHASE CHECK", 777, "MyCard::PaymentResponse()" + deserialized.returnCode);
		if(deserialized.payResult == MYCARD_BILLING_SUCCESS)
		{
			PurchaseSuccessproduct(deserialized);				
		}
		else
		{	
			PurchaseFailproduct(long.Parse(deserialized.returnCode), deserialized.returnMsg);
		}
	}

	public void PayCancel(string result)
	{
		PurchaseFailproduct(997, NrTSingleton<TableText>.Instance.GetTextByInterface("91"));
	}
}
