/*
 * Holds one short day value, so it ranges from -32768 to 32767.
 */
namespace PROTOCOL.GAME
{
    public class GS_ATTENDANCE_CHECK_REQ
    {
        public short i16AttendanceDay;
    }
}
