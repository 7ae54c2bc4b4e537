/*
 * Carries a result code and a one-byte mode value.
 */
namespace PROTOCOL.GAME
{
    public class GS_PLUNDER_MATCH_PLAYER_ACK
    {
        public int i32Result;
        public byte mode;
    }
}
