/*
 * Carries a result, a military unique byte and a general position byte.
 */
namespace PROTOCOL.GAME
{
    public class GS_SET_MINE_EMPLOY_MILITARY_ACK
    {
        public int result;
        public byte military_unique;
        public byte general_pos_type;
    }
}
