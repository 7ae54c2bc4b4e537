/*
 * Holds an animal item ID, a used item unique and an accelerate type byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_STABLE_STATE_REQ
    {
        public long m_n64AnimalItemID;
        public long m_n64UseItemUnique;
        public byte m_n8AccelerateType;
    }
}
