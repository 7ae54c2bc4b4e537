namespace PROTOCOL.GAME
{
    /// <summary>
    /// One bought shop item waiting in the pickup box (a page of the GS_CASHINVEN_ACK list): its
    /// order and product numbers, which the get and refund requests send back, and what it shows.
    /// </summary>
    public class CASH_ITEM_MATCH_INFO_CLIENT
    {
        public int m_i32OrderNum;
        public int m_i32ProductNumber;
        public int m_i32ProductID;
        public int m_i32ItemNum;
        public char[] m_szItemName = new char[51];
        public char[] m_IconPath = new char[100];
        public char[] m_IconPathMobile = new char[100];
        public int m_IconIndex;
        public int m_IconIndex_Mobile;
        // 1 for a gift
        public byte m_IsPresent;
    }
}
