/// <summary>
/// Lazily created singleton that picks the store, owns that store's Billing_Base component, and
/// sends purchase and billing log packets to the game server. Creating it runs Awake, which sets
/// the store to MyCard and adds a child object carrying Billing_Google. getBillingBase returns that
/// component only for the Google, OneStore and MyCard stores. Its public fields are state shared
/// with Billing_Base and BSHandler: PUBLICKEY is filled from the key reply, isBS lets Billing_Base
/// pump the connector, and PurchaseItem checks InitPass before buying.
/// </summary>
public class BillingManager : UnityEngine.MonoBehaviour
{
    public const string ENCRYPT_KEY = "YOUR_16CHAR_KEY!";

    private static UnityEngine.GameObject RootGameObject;
    private static BillingManager Inst;

	private eBillingType m_eBillingType;


    public string OTPKEY = string.Empty;
    public string PUBLICKEY= string.Empty;


    Billing_Base mBB;

    public bool isBS;
    public bool InitPass;

    public int initCount;
    public int restoreCount;
    public int purchasesCount;
    public readonly int MaxCount = 5;

    /// <summary>
    /// Holds the item index of the most recent PurchaseItem(int) request.
    /// </summary>
    public int cashStoreIDXForLog;

    public enum StoreName
    {
        Billing_Google,
        Billing_IOS,
        Biliing_OneStore,
		Biliing_MyCard,
        Billing_Test,
    }

    public enum eBilingState
    {
        INIT = 1,
        OTP,
        VERIFIED,
        CONSUME,
    }

    public enum eBillingType
    {
        BT_SELF = 1,
        BT_GIFT,
        BT_MAX,
    }

    public enum eITEM_TYPE
    {
        IT_CASH = 1,
        IT_EXPLOITBOOST,
        IT_PACKAGE,
        IT_MAX,
    }

    private static string RootGameObjectName = "@BillingManager";
    /// <summary>
    /// The default is Billing_Test, but Awake overwrites it as soon as the instance is created.
    /// </summary>
    public static StoreName mstoreName = StoreName.Billing_Test;
    public static BillingManager Instance
    {
        get
        {
            if (Inst == null)
            {
                TsLog.Log("빌링 - 매니저 인스턴스");
                RootGameObject = new UnityEngine.GameObject(RootGameObjectName);
                Inst = RootGameObject.AddComponent<BillingManager>();

                UnityEngine.Object.DontDestroyOnLoad(RootGameObject);
            }

            return Inst;
        }
    }

    /// <summary>
    /// The returned text is the store name that Billing_Base sends with the public key, OTP key and
    /// log requests. For example, Biliing_MyCard gives "mycard", and a value outside the listed
    /// cases gives "failed Name".
    /// </summary>
    public string GetStoreName()
    {
        if (mstoreName == StoreName.Billing_Google)
        {
            return "android";
        }
        else if (mstoreName == StoreName.Billing_IOS)
        {
            return "ios";
        }
        else if (mstoreName == StoreName.Biliing_OneStore)
        {
            return "one";
        }
		else if (mstoreName == StoreName.Biliing_MyCard)
		{
			return "mycard";
		}
        else if (mstoreName == StoreName.Billing_Test)
        {
            return "test";
        }
        return "failed Name";
    }
    
    /// <summary>
    /// Awake runs inside AddComponent in Instance. So the first Instance access has already chosen
    /// MyCard and created the billing child before it returns.
    /// </summary>
    void Awake()
    {
        //for test
        mstoreName = StoreName.Biliing_MyCard;
        Init(mstoreName);
    }

    /// <summary>
    /// Billing_Test and Billing_IOS get an empty child object and leave mBB null.
    /// </summary>
    private void Init(StoreName strName)
    {
        UnityEngine.GameObject go = new UnityEngine.GameObject(strName.ToString());
        go.transform.parent = this.transform;

        if (strName.Equals(StoreName.Billing_Google) || strName.Equals(StoreName.Biliing_OneStore) || strName.Equals(StoreName.Biliing_MyCard))
        {
            mBB = go.AddComponent<Billing_Google>();
        }
    }

    /// <summary>
    /// Returns null for Billing_Test and Billing_IOS, even if mBB was set earlier.
    /// </summary>
    public Billing_Base getBillingBase()
    {
        if (mstoreName == StoreName.Billing_Google || mstoreName == StoreName.Biliing_OneStore || mstoreName == StoreName.Biliing_MyCard)
        {
            return mBB;
        }
        return null;
    }   

    public void SetBillingState()
    {
    }
    
    public void SetBillingType( eBillingType eType )
    {
        m_eBillingType = eType;
    }

    public eBillingType GetBillingType()
    {
        return m_eBillingType;
    }

    /// <summary>
    /// Only asks the game server to validate the item index; the store purchase itself starts in
    /// Billing_Base.PurchaseItem.
    /// </summary>
    public void PurchaseItem(int iItemKind, eBillingType eType)
    {
        PROTOCOL.GS_BILLING_CHECK_VALIDATE_REQ sendPacket = new PROTOCOL.GS_BILLING_CHECK_VALIDATE_REQ();

        cashStoreIDXForLog = iItemKind;

        sendPacket.IDX = iItemKind;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GU_BILLING_CHECK_VALIDATE_REQ, sendPacket);
    }

    public void PurchaseItem( string strPID, eBillingType eType )
    {
        int iItemKind = 0;
        if (iItemKind != -1)
            PurchaseItem(iItemKind, eType);
    }
    #region ##### Billing Log #####
    //IsSuccess가 true면 구매 성공, false면 구매 실패
    public void Log_Buy(long cashStoreIDX, int marketType, bool isSuccess, string errorMesage = "")
    {
        PROTOCOL.GS_BILLING_LOG_BUY_NFY sendPacket = new PROTOCOL.GS_BILLING_LOG_BUY_NFY();
        sendPacket.cashStoreIDX = cashStoreIDX;
        sendPacket.marketType = marketType;
        sendPacket.isSuccess = isSuccess;
        // The error text is converted by TKString.StringChar before it is put in the packet. When
        // errorMesage is left out, the empty default is sent.
        sendPacket.errorMessage = TKString.StringChar(errorMesage);
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GU_BILLING_LOG_BUY_NFY, sendPacket);
    }


    public void Log_Restore(long cashStoreIDX)
    {
        PROTOCOL.GS_BILLING_LOG_RESTORE_NFY sendPacket = new PROTOCOL.GS_BILLING_LOG_RESTORE_NFY();
        sendPacket.cashStoreIDX = cashStoreIDX;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GU_BILLING_LOG_RESTORE_NFY, sendPacket);
    }

    public void Log_Success(long cashStoreIDX, int marketType)
    {
        PROTOCOL.GS_BILLING_LOG_SUCCESS_NFY sendPacket = new PROTOCOL.GS_BILLING_LOG_SUCCESS_NFY();
        sendPacket.cashStoreIDX = cashStoreIDX;
        sendPacket.marketType = marketType;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GU_BILLING_LOG_SUCCESS_NFY, sendPacket);
    }
	#endregion
}
