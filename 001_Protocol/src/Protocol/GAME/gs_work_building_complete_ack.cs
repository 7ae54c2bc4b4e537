/*
 * Carries result, territory, object, cell, character kind and general position fields, plus two
 * exp values, i64Exp and i64ExpAdd.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_BUILDING_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
    }
}
