/*
 * Holds a territory ID, command type byte, object unique and build cell position byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_RESTORATION_CANCEL_REQ
    {
        public long i64TerritoryID;
        public byte ui8CommandType;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
    }
}
