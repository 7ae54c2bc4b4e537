/*
 * Holds a short i16DunID and a byte i8SecID, which ranges 0 to 255.
 */
namespace PROTOCOL.GAME
{
    public class GS_BILLING_STAGE_OUT_REQ
    {
        public short i16DunID;
        public byte i8SecID;
    }
}
