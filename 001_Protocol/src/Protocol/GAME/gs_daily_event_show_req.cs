/*
 * Holds one short field, i16Type, and nothing else at all.
 */
namespace PROTOCOL.GAME
{
    public class GS_DAILY_EVENT_SHOW_REQ
    {
        public short i16Type;
    }
}
