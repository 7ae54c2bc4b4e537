/*
 * Carries result, territory, object, cell, character kind and position fields, two exp values, and
 * i32People with i32PeopleAdd.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_DISPENSATION_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
        public int i32People;
        public int i32PeopleAdd;
    }
}
