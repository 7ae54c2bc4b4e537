/*
 * Carries a result, a food item unique and an ANIMAL_INFO object created per instance.
 */
using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_GIVE_PRESENT_ACK
    {
        public int i32Result;
        public long i64FoodItemUnique;
        public ANIMAL_INFO m_cAnimalInfo = new ANIMAL_INFO();
    }
}
