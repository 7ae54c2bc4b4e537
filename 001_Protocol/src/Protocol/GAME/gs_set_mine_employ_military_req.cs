/*
 * Holds a cancel byte and a byte field named miltiary_unique.
 */
namespace PROTOCOL.GAME
{
    public class GS_SET_MINE_EMPLOY_MILITARY_REQ
    {
        public byte cancel;
        public byte miltiary_unique;
    }
}
