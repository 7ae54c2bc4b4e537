/*
 * Holds a single byte field, i8Temp, and no other data at all.
 */
namespace PROTOCOL.GAME
{
    public class GS_CASH_ORDER_ACK
    {
        public byte i8Temp;
    }
}
