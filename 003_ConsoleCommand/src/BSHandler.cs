/*
 * Handles billing server replies and moves the MyCard purchase flow along. A public key reply
 * stores the key and asks the game server for the billing server name. An OTP key reply leads to
 * an auth code request, and the auth code reply leads to a payment request. Errors and socket
 * failures go to the active Billing_Base through OnError. Several handlers close the billing
 * connection as soon as their reply has arrived.
 */
using System.Security.Cryptography;
using UnityEngine;
using ValtaNix.BillingServer;
using ValtaNix.BillingServer.PROTOCOL;


public class BSHandler : BillingServerHandler
{
	public BSHandler()
		:
		base()
	{
	}

    public override void OnTEST(SU_TEST_ACK packet)
    {
        Debug.Log(packet.data);
    }

    /// <summary>
    /// Google Store Public Key 요청 및 응답.
    /// </summary>
    public override void On_CB_GETPUBLICKEY_ACK(CB_GETPUBLICKEY_ACK packet)
    {
        // The billing connection is closed before the key is stored. The follow-up request then
        // goes out through PROTOCOL.SendPacket with a game packet ID, not through the billing
        // Connector.
        BillingManager.Instance.getBillingBase().DisConnectorBS();
        BillingManager.Instance.PUBLICKEY = packet.PublicKey;

        PROTOCOL.GS_BILLING_SERVERNAME_REQ sendPacket = new PROTOCOL.GS_BILLING_SERVERNAME_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GU_BILLING_SERVERNAME_REQ, sendPacket);

    }

    //OTPKEY 요청 및 응답
    public override void On_CB_GETOTPKEY_ACK(CB_GETOTPKEY_ACK packet)
    {
        Debug.Log("빌링 - RequestAuthCode 보냄");
		// Passes the product and OTP key to MyCard_Cydenia, which requests the auth code.
		MyCard_Cydenia.Instance.RequestAuthCode(packet.ProductID, packet.OTPKEY);
    }    

    public override void On_CB_ERROR_NFY(CB_ERROR_NFY packet)
    {
        TsLog.Log("빌링 - 에러 수신");
        // OnError runs before the disconnect. In Billing_Google it clears isProcessing and the
        // pause flag.
        BillingManager.Instance.getBillingBase().OnError( packet.ErrorCode , packet.ErrorMsg );
        BillingManager.Instance.getBillingBase().DisConnectorBS();
    }

    #region Google

    public override void On_CB_CONSUME_NFY(CB_CONSUME_NFY packet)
    {
        TsLog.Log("빌링 - 인벤토리 소모 수신");
        BillingManager.Instance.getBillingBase().DisConnectorBS();

		MyCard_Cydenia.Instance.CompleteMyCardBilling();
    }
	#endregion

	public override void On_CB_MYCARD_BILLING_AUTH_ACK (CB_MYCARD_BILLING_AUTH_ACK packet)
	{
		Debug.Log("빌링 - MyCard Auth Receive : " + packet.AuthCode);
		TsLog.Log("빌링 - MyCard Auth Receive");
		BillingManager.Instance.getBillingBase().DisConnectorBS();
		MyCard_Cydenia.Instance.RequestPayment(packet.AuthCode);
	}

	public override void On_CB_MYCARD_BILLING_RESULT_VERIFY_ACK (CB_MYCARD_BILLING_RESULT_VERIFY_ACK packet)
	{
		TsLog.Log("빌링 - MyCard Result Verify Receive");
		// The trade sequence from the server is passed on as the verified purchase.
		MyCard_Cydenia.Instance.PurchaseVerifySucceed(packet.FacTradeSeq);
	}

	/// <summary>
	/// 비정상적인 소켓 에러를 처리한다.
	/// </summary>
	/// <param name="type"></param>
	public override void Occur_PacketError( PACKETERRORTYPE type )
	{
		base.Occur_PacketError ( type );
		
        // Socket failures reach the purchase flow as error 501. Billing_Google maps 501 and 502 to
        // the same error text.
        BillingManager.Instance.getBillingBase().OnError(501, "BIlling Server Sender Failed");
	}

	public override void Occur_SettingError ( string msg )
	{
		TsLog.LogError ( "BillingHandler Occur_SettingError : {0}" , msg );
	}
}
