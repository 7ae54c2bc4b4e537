/*
 * Holds a single byte count, NumGenerals, so its range is 0 to 255.
 */
namespace PROTOCOL.GAME
{
    public class GS_BATTLE_GENERAL_LIST_EX_ACK
    {
        public byte NumGenerals;
    }
}
