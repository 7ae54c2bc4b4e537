/*
 * Carries a result code and an int count, both zero by default.
 */
namespace PROTOCOL.GAME
{
    public class GS_GET_PURCHASEAMOUNT_ACK
    {
        public int i32Result;
        public int i32Count;
    }
}
