/*
 * Holds one public int count, m_nCount, which is zero until it is assigned.
 */
namespace PROTOCOL.GAME
{
    public class GS_SYSTEM_ON_OFF_NFY
    {
        public int m_nCount;
    }
}
