/*
 * Lazily creates one BillingSample on a new root GameObject that survives scene loads. It also
 * offers a routine that sends a purchase verification request for a given OTP key and product id
 * through the billing server connector. The request uses the logged-in account's user id and
 * serial number, the billing base's game server id, and fixed request strings.
 */
using UnityEngine;

public class BillingSample : MonoBehaviour
{
	private static string RootGameObjectName = "@BillingSample";

	private static GameObject RootGameObject;
	private static BillingSample Inst;
	public static BillingSample Instance
	{
		get
		{
			// The first access builds the object, and DontDestroyOnLoad keeps it and Inst alive
			// across scene changes.
			if (Inst == null)
			{
				TsLog.Log("빌링 - 샘플 인스턴스");
				RootGameObject = new GameObject(RootGameObjectName);
				Inst = RootGameObject.AddComponent<BillingSample>();
				DontDestroyOnLoad(RootGameObject);
			}
			
			return Inst;
		}
	}

	public void testVerified(string otpkey, string productid)
	{
		string szID = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID;
		long lSN = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN;
		string szServerid = BillingManager.Instance.getBillingBase().GameServerID;
		string str = "Yoda said, Do or Do Not. There is not try.";
		string sign	= "EXXlM3dBz5MXpdA4JKr4wixJOSfichJWHgg5DfT1B59giZVEF4DSl/qMNv9rj9ucTXd+60T5yi2pJYcXrwO9S2MoAlXINgWRvdIqpJtLzcKyd0MGuRlqul98+lH/U5+0VqNQMl8FXwOsfVuv03XndZ91nK605Vc4y5ECViYpvW4qY5evS/z5V1v0JMhXR7HLIDT2Nb6DUypgwYunG5CAfqGIDIPgztCXdjS5zY1ucUyqcGvahVt2Hxb2sI8rQbtFWrFb+FdUeIC0uksRXE17QQaadFuPyeec8fCpFxTdvWdRrZ0M2TngoANJuyR1I5uvtm00pF6LQqdVynJlRSRZlg==";
		TsLog.Log("빌링 - 내부망 검증시작");			
		// The connector is set up before the product check, so this runs even when no request
		// follows.
		BillingManager.Instance.getBillingBase().ConnectorBS();

		// Looks the product up in the "mycard" catalogue; a missing product only writes a log line
		// and sends nothing.
		Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA cashitem = NrTSingleton<CashStoreManager>.Instance.GetItem(productid, "mycard");
		if(cashitem == null)
		{
			TsLog.Log("빌링 - productID가 존재하지 않습니다. >> {0}", productid);
		}
		else
		{
			str = "48C665561891CCCFB31D561764ED74E0E8444FA9A2079FCB4259BE7C6DBD6D1899F5797B4144D213827C37A5BDC0C8CB3E0AABADFC3DF2A4";
			// The gift flag is sent as 1 or 0 and the item index is narrowed to int.
			ValtaNix.BillingServer.Connector.Instance.Verified_REQ(szID, lSN, szServerid, otpkey, "mycard", productid, cashitem.Gift ? 1 : 0, (int)cashitem.IDX, str, sign, "20173");
		}
	}
}
