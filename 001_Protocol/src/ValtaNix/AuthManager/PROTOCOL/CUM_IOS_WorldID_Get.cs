using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthManager.PROTOCOL
{
    /// <summary>
    /// Same fields in the same order as CUM_WorldID_Get_ACK. The matching command ids are 8005 and
    /// 8002.
    /// </summary>
    public struct CUM_IOS_WorldID_Get_ACK
    {
        public int worldID; // 마지막에 접속헀던 WID

        /// <summary>
        /// 64 matches Constants.LENGTH_SERVER_IP. accountID also uses 64, which is
        /// LENGTH_ACCOUNT_ID.
        /// </summary>
        [Length(64)]
        public string serverIP; // worldID에 해당.

        public int serverPort; // worldID에 해당

        public int Isconsent;
        public int IsTermsConsent;
    }

    public struct CUM_IOS_WorldID_Get_REQ
    {
        [Length(64)]
        public string accountID;     // 로그인 ID, HashID, Kakao ID, Token ID등
    }

    public struct CUM_User_Consent_Set_NFY
    {
        public long userSN;
    }

    public struct CUM_User_Terms_Consent_Set_NFY
    {
        public long userSN;
    }

    public struct CUM_WorldID_Get_ACK
    {
        public int worldID; // 마지막에 접속헀던 WID

        [Length(64)]
        public string serverIP; // worldID에 해당.

        public int serverPort; // worldID에 해당

        public int Isconsent;
        public int IsTermsConsent;
    }

    public struct CUM_WorldID_Get_REQ
    {
        [Length(64)]
        public string accountID;     // 로그인 ID, HashID, Kakao ID, Token ID등
    }
}
