/*
 * Holds a single byte field, ui8Temp, and no other data at all.
 */
namespace PROTOCOL.GAME
{
    public class GS_ATTENDANCE_CHECK_INFO_GET_REQ
    {
        public byte ui8Temp;
    }
}
