/*
 * Carries a result code, command type, building ID, cooldown time, building unique, and an item
 * unique and count.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_COMMAND_ACK
    {
        public int i32Result;
        public byte ui8CommandType;
        public long i64BuildingID;
        public long i64CoolTime;
        public long i64Building_Unique;
        public long i64ItemUnique;
        public int i32ItemNum;
    };
}
