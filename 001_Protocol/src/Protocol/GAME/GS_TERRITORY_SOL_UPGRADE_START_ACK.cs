/*
 * Carries a result, a Building object created per instance so it starts non-null, soldier kind and
 * count, item unique and working general ID.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_SOL_UPGRADE_START_ACK
    {
        public int i32Result;
        public Protocol.Plugin.Define.Building Building = new Protocol.Plugin.Define.Building();
        public int i32SolKind;
        public int i32Sol_Num;
        public long i64ItemUnique;
        public long i64WorkGeneralID;
    };
}
