/*
 * Carries a result code, a short check count and an enable byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_ATTENDANCE_CHECK_ACK
    {
        public int i32Result;
        public short i16AttendanceCheckCnt;
        public byte ui8AttendanceEnable;
    }
}
