/*
 * Carries an animal item ID, an accelerate byte and an int result.
 */
namespace PROTOCOL.GAME
{
    public class GS_STABLE_STATE_ACK
    {
        public long m_n64AnimalItemID;
        public byte m_n8Accelerate;
        public int m_n32Result;
    }
}
