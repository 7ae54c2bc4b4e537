/*
 * Carries a result code and an int territory count.
 */
namespace PROTOCOL.GAME
{
    public class GS_PLUNDER_TARGET_GET_ACK
    {
        public int result;
        public int territory_cnt;
    }
}
