/*
 * Declares two field-only classes: one with a general index, soldier kind and count, one with a
 * military unique and a general count.
 */
namespace PROTOCOL.GAME
{
    public class GENERAL_SOL_INFO
    {
        public long i64GenIdx;
        public short i16SolKind;
        public int i32SolCount;
    }

    public class GS_MILITARY_SOL_SYNC_NFY
    {
        public byte ui8Military_unique;
        public int i32Gen_count;
    }
}
