/*
 * Holds one int type field, m_nType, which is zero until set.
 */
namespace PROTOCOL.GAME
{
    public class GS_EMPTY_REQ
    {
        public int m_nType;
    }
}
