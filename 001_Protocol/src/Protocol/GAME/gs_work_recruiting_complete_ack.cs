/*
 * Carries result, territory, object, cell, character kind and position fields, two exp values and
 * an int try count, i32TryNum.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_RECRUITING_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
        public int i32TryNum;
    }
}
