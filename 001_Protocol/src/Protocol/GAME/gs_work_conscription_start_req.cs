/*
 * Holds territory and plunder territory IDs, command type, object unique and count, build cell
 * position and character kind.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_CONSCRIPTION_START_REQ
    {
        public long i64TerritoryID;
        public long i64Plunder_TerritoryID;
        public byte ui8CommandType;
        public int i32ObjectUnique;
        public int i32ObjectCnt;
        public byte ui8BuildCellPos;
        public int i32CharKind;
    };
}
