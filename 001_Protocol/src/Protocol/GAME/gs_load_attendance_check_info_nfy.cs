/*
 * Carries a result, a short check count, cycle and maximum, and an enable byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_LOAD_ATTENDANCE_CHECK_INFO_NFY
    {
        public int i32Result;
        public short i16AttendanceCheckCnt;
        public short i16AttendanceCheckCycle;
        public short i16AttendanceCheckMax;
        public byte ui8AttendanceEnable;
    }
}
