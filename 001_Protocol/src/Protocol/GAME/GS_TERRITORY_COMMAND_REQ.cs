/*
 * Holds building ID and unique as longs plus building and command type bytes.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_COMMAND_REQ
    {
        public long i64BuildingID;
        public long i32Building_Unique;
        public byte ui8BuildingType;
        public byte ui8CommandType;
    }
}
