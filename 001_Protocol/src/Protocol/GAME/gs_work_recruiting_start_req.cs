/*
 * Holds territory and plunder territory IDs, command type, object unique, a short i16PosItem,
 * build cell position and character kind.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_RECRUITING_START_REQ
    {
        public long i64TerritoryID;
        public long i64Plunder_TerritoryID;
        public byte ui8CommandType;
        public int i32ObjectUnique;
        public short i16PosItem;
        public byte ui8BuildCellPos;
        public int i32CharKind;
    }
}
