/*
 * Carries a result code, a short check count and cycle, and an enable byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_ATTENDANCE_CHECK_INFO_GET_ACK
    {
        public int i32Result;
        public short i16AttendanceCheckCnt;
        public short i16AttendanceCheckCycle;
        public byte ui8AttendanceEnable;
    }
}
