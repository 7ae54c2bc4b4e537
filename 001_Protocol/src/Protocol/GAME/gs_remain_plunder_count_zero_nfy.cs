/*
 * Holds a single int field, param, and nothing else.
 */
namespace PROTOCOL.GAME
{
    public class GS_REMAIN_PLUNDER_COUNT_ZERO_NFY
    {
        public int param;
    }
}
