/*
 * Carries a result, a Building object created per instance, soldier kind and count, and a working
 * general ID.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_CONSCRIPTION_CACEL_ACK
    {
        public int i32Result;
        public Protocol.Plugin.Define.Building Building = new Protocol.Plugin.Define.Building();
        public int i32SolKind;
        public int i32Sol_Num;
        public long i64WorkGeneralID;
    };
}
