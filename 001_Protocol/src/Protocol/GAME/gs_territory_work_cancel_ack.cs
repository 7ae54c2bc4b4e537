/*
 * Carries a result, a cell position, a building unique and a Building object that each instance
 * creates.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_WORK_CANCEL_ACK
    {
        public int i32Result;
        public int i32Cellpos;
        public int i32Building_Unique;
        public Protocol.Plugin.Define.Building Building = new Protocol.Plugin.Define.Building();
    };
}
