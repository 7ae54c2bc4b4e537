/*
 * Base component for a store billing flow. It holds the billing connection state, the item list
 * from the server and the purchase request sequence. BillingInit records the current account and,
 * while InitPass is false, connects and asks for the store's public key. PurchaseItem checks
 * InitPass and the cash store item, stores the target, connects, and requests an OTP key if the
 * subclass's BillingStartEvent accepts. Replies come through the BSHandler given to
 * Connector.Start and are pumped by Update while BillingManager.isBS is true.
 */
using System;
using System.Collections.Generic;
using ValtaNix.BillingServer;
using ValtaNix.BillingServer.PROTOCOL;
using UnityEngine;


public abstract class Billing_Base : MonoBehaviour
{
    #region ##### Variables #####

    /// <summary>
    /// mItemInfo and itemlist are both filled by NServerToItemList row by row, so the same index
    /// refers to the same item. Nothing shown clears them, so loading the list again appends
    /// duplicates.
    /// </summary>
    private List<ItemInfo> mItemInfo = new List<ItemInfo>();
    List<string> itemlist = new List<string>();

    public long UserSN;
    public string UserID = string.Empty;
    public long TargetSN;
    public string TargetID = string.Empty;
    public string GameServerID = string.Empty;
    public int ItemKind;
    public bool isProcessing;
    #endregion

    protected Billing_Base() {  }
    public abstract bool BillingStartEvent ();
    public abstract bool BillingFinishEvent ( string ItemID );
    public abstract void OnError ( long ErrorCode , string ErrorMsg );

    #region ##### Functions #####

    private void Awake()
    {
		// The in-app billing listener is added only when the Android market is Google.
		if ( TsPlatform.AndroidOperator.Market == TsPlatform.MarketType.GOOGLE )
			gameObject.AddComponent<GoogleIABEventListener>();

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // Socket Connection Update
        if (BillingManager.Instance.isBS && Connector.Instance != null )
        {
            Connector.Instance.RecvUpdate();
            Connector.Instance.SendUpdate();
        }
    }

	public void BillingInit ()
	{
        // 유저를 바꿔서 들어왓으면 재초기화 한다
        if (BillingManager.Instance.getBillingBase().UserSN != NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN)
        {
            BillingManager.Instance.InitPass = false;
        }

		BillingManager.Instance.getBillingBase().UserID = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID;
		BillingManager.Instance.getBillingBase().UserSN = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN;

        # region Billing Init
        if (!BillingManager.Instance.InitPass )
        {
            TsLog.Log("빌링 - 초기화 시작");
            ConnectorBS();
            TsLog.Log("빌링 - storeName : " + BillingManager.Instance.GetStoreName());
            // The reply arrives in BSHandler.On_CB_GETPUBLICKEY_ACK, which stores the key and
            // disconnects.
            Connector.Instance.GetPublicKey(BillingManager.Instance.GetStoreName());
        }
        #endregion
    }

    public void PurchaseItem(int billingtype, string id_target , long sn_target, string strServerKey , int ItemKind)
    {        
        // 결제시스템 초기화 검증
        if (!BillingManager.Instance.InitPass)
        {
            // These checks return before any field is changed or any connection is made. Code 308
            // means billing was not initialised and 303 means the item is unknown.
            OnError(308, "BillingServer not initialized");
            return;
        }
        // 결제 아이템 정보 검증
        if (NrTSingleton<CashStoreManager>.Instance.GetItem(ItemKind) == null)
        {
            OnError(303, "Unregistered item");
            return;
        }

        TsLog.Log("빌링 - 구매시작 : " + ItemKind);      

        TargetID = id_target;
        TargetSN = sn_target;
        GameServerID = strServerKey;
        this.ItemKind = ItemKind;

        TsLog.Log(strServerKey);

        // The connection is opened before BillingStartEvent. If that hook refuses, as
        // Billing_Google does while a purchase is in progress, no OTP request is sent.
        ConnectorBS();   
        
        if (BillingStartEvent())
        {
            UserID = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID;
            // This replaces the id_target stored above with the player's own user ID.
            TargetID = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID;    // 플래닛 9 바이패스
            // The product ID comes from the cash store item's MyCardPID. The OTP reply is handled
            // by BSHandler.On_CB_GETOTPKEY_ACK.
            Connector.Instance.GetOTPKey_REQ(billingtype, UserID, UserSN, TargetID, TargetSN, BillingManager.Instance.GetStoreName(), new string(NrTSingleton<CashStoreManager>.Instance.GetItem(ItemKind).MyCardPID));
        }
    }

    public void ConnectorBS()
    {
        // Starts a Connector only when none exists, but it sets isBS every time. Repeated calls
        // therefore reuse the existing connection.
        if (Connector.Instance == null)
        {
            TsLog.Log("빌링서버와 연결");
            Connector.Start(new BSHandler());
            TsLog.Log("빌링서버와 연결완료");
        }
        BillingManager.Instance.isBS = true;
    }

    public void DisConnectorBS()
    {
        TsLog.Log("빌링서버와 연결 해제");
        // Sends an off notice to the server; Connector.Instance and isBS are left as they are.
        Connector.Instance.OFF_NFY();
    }

    /// <summary>
    /// ItemList 서버에서 받아온 아이템 리스트를 적재한다.
    /// </summary>
    /// <param name="ItemList"></param>
    /// <returns></returns>
    public bool NServerToItemList ( string ItemList )
    {
        // Only sections named "Table" are read. In each row, column 1 is the item ID, column 0 the
        // value and column 2 the platform type, and the item type is fixed at 1. For example, the
        // row "100, gem, 1" becomes ID "gem", value 100, platform 1 (BPT_AND). A parse failure
        // returns false after raising error 302.
        ValtaNix.NDataReader reader = new ValtaNix.NDataReader();
        if ( !reader.LoadFrom ( ItemList ) )
        {
            OnError ( 302 , "Fail to item list receive" );
            return false;
        }

        ValtaNix.NDataSection section = reader.GetFirstSection ( );
        while ( section != null )
        {
            if ( section.SectionName.Equals ( "Table" ) )
            {
                foreach ( ValtaNix.NDataReader.Row row in section )
                {
					mItemInfo.Add(new ItemInfo(row.GetColumn(1), "1" , row.GetColumn(0), row.GetColumn(2)));
					itemlist.Add(row.GetColumn(1));
                }
            }
            section = reader.GetNextSection ( );
        }
        return true;
    }


    public List<ItemInfo> getITEMINFO ( )
    {
        return mItemInfo;
    }

    public List<string> getITEMLIST ( )
    {
        return itemlist;
    }

    /// <summary>
    /// Game Database LogTable에 로그를 기록한다.
    /// </summary>
    /// <param name="ItemID"></param>
    /// <param name="code"></param>
    /// <param name="msg"></param>
    /// <param name="isConnect">true인 경우 로깅을 위해 서버와 연결하고 끝나면 연결해제 false일 경우 연결해제 하지 않는다</param>
    public void ToLOGDB(string ItemID , int code, string msg , bool isConnect = false)
    {
        // With isConnect true the log call opens and closes its own connection. With false it uses
        // whatever connection is already open.
        if (isConnect)
        {
            ConnectorBS();
        }
        TsLog.Log("로그남깁니다.");
        string ServerName = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName;
        string UserType = BillingManager.Instance.GetStoreName();
        Connector.Instance.LOG_NFY(UserID, UserSN, ServerName, UserType , ItemID, code, msg);
        TsLog.Log("로그남겼습니다.");
        if (isConnect)
        {
            DisConnectorBS();
        }
    }

    public void SetCastleLevel(string orderID)
    {
        // Sends nothing when the player has no castle building.
        if (Common_Building_Manager.Get_UserBuilding(ConstructLIstKinds.CASTLE) == null)
        {
			ErrorCollectorManager.SendErrMsg("Get_UserBuilding(1) is null!!");
            return;
        }
            
        ConnectorBS();
        if (string.IsNullOrEmpty(orderID))
        {
            // A null or empty order ID is sent as "test". The connection is left open after the
            // call.
            orderID = "test";
        }
        Connector.Instance.SetParam1(orderID, (int)Common_Building_Manager.Get_UserBuilding(ConstructLIstKinds.CASTLE).Level);
    }
    
    public void iOSRestore()
    {
    }

    public ItemInfo findITEMINFO(string ItemID)
    {
        // Only entries with platform type BPT_AND (1) can match. The first match is returned, and
        // null if none matches.
        int iPlatformType = (int)eBillingPlatformType.BPT_AND;
        foreach (ItemInfo info in mItemInfo)
        {
            if (info.getITEMID() == ItemID && info.getPlatformType() == iPlatformType)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as the string overload, but matches on the parsed value column.
    /// </summary>
    public ItemInfo findITEMINFO(int ItemValue)
    {
        int iPlatformType = (int)eBillingPlatformType.BPT_AND;
        foreach (ItemInfo info in mItemInfo)
        {
            if (info.getVALUE() == ItemValue && info.getPlatformType() == iPlatformType)
            {
                return info;
            }
        }
        return null;
    }
    #endregion

    public class ItemInfo
    {
        private string Itemid;
        private int Itemtype;
        private int Value;
        private int m_iPlatformType;

        /// <summary>
        /// int.Parse throws on non-numeric type, value or platform text, which stops
        /// NServerToItemList partway through a list.
        /// </summary>
        public ItemInfo(string itemid, string itemtype, string value, string strPlatformType)
        {
            Itemid = itemid;
            Itemtype = int.Parse(itemtype);
            Value = int.Parse(value);
            m_iPlatformType = int.Parse(strPlatformType);
        }

        public int getITEMTYPE()
        {
            return Itemtype;
        }

        public string getITEMID()
        {
            return Itemid;
        }

        public int getVALUE()
        {
            return Value;
        }

        public int getPlatformType()
        {
            return m_iPlatformType;
        }
    }

    public enum eBillingPlatformType
    {
        BPT_NONE = 0,
        BPT_AND,
        BPT_IOS,
        BPT_MAX,
    }
}
