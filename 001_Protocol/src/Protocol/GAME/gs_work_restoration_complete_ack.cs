/*
 * Carries result, territory, object, cell, character kind and position fields, two exp values and
 * a building status byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_RESTORATION_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
        public byte ui8BuildingStatus;
    }
}
