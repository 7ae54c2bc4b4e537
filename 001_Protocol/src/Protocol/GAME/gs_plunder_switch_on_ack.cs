/*
 * Carries a single int result code, zero until it is set.
 */
namespace PROTOCOL.GAME
{
    public class GS_PLUNDER_SWITCH_ON_ACK
    {
        public int result;
    }
}
