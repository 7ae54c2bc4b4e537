/*
 * Holds territory and plunder territory IDs, command type, object unique, build cell position and
 * character kind, with no object count.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_DISPENSATION_START_REQ
    {
        public long i64TerritoryID;
        public long i64Plunder_TerritoryID;
        public byte ui8CommandType;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
    }
}
