/*
 * Carries a result, building and item IDs, a training point value, a cooldown, a needed item index
 * and a move byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_STABLE_ANIMAL_MOVE_ACK
    {
        public int i32Result;
        public long i64BuildingID;
        public long i64ItemID;
        public int i32TrainingPoint;
        public long i64CoolTime;
        public byte ui8NeedItemIndex;
        public byte ui8IsMove;
    };
}
