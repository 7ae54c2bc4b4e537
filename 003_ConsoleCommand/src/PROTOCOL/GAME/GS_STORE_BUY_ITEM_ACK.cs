/*
 * Holds a store purchase acknowledgement: result code, store index and purchase count.
 */
namespace PROTOCOL.GAME
{
    struct GS_STORE_BUY_ITEM_ACK
    {
        public int m_Result;
        public long m_StoreIDX;
        public int m_BuyCount;
    }
}
