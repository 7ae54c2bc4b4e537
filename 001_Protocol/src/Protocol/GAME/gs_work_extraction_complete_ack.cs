/*
 * Carries the result, territory, object, cell, character kind, position and exp fields and an item
 * unique, followed by a block of note fields that starts at i64NoteID.
 */
namespace PROTOCOL.GAME
{
    public class GS_WORK_EXTRACTION_COMPLETE_ACK
    {
        public int i32Result;
        public long i64TerritoryID;
        public int i32ObjectUnique;
        public byte ui8BuildCellPos;
        public int i32CharKind;
        public byte ui8GeneralPosType;
        public long i64Exp;
        public long i64ExpAdd;
        public long i64ItemUnique;
        /// <summary>
        /// The fields from here down form one note record: ID, owner, type, territory, item and
        /// count, kind, level, support ID and name, castle, exp and soldiers.
        /// </summary>
        public long i64NoteID;
        public long i64CharIDNote;
        public byte ui8NoteType;
        public long i64TerritoryIDNote;
        public long i64ItemUniqueNote;
        public int i32ItemCntNote;
        public int i32CharKindNote;
        public int i32LevelNote;
        public long i64CharIDSupportNote;
        public int i32CastleUniqueNote;
        public long i64ExpAddNote;
        public short i16SoldierKindNote;
        public int i32SoldierCntNote;
        /// <summary>
        /// This name buffer has 21 slots, since 20 + 1 is 21, and each char is one UTF-16 code
        /// unit.
        /// </summary>
        public char[] CharNameSupportNote = new char[(20 + 1)];
    }
}
