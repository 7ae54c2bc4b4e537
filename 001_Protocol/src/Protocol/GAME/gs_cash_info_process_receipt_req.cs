/*
 * Holds one byte field, i8Temp, whose byte range is 0 to 255.
 */
namespace PROTOCOL.GAME
{
    public class GS_CASH_INFO_PROCESS_RECEIPT_REQ
    {
        public byte i8Temp;
    }
}
