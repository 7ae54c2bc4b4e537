/*
 * Holds a short type value and a long store index.
 */
namespace PROTOCOL.GAME
{
    public class GS_GENERAL_RECRUIT_GACHA_REQ
    {
        public short type;
        public long storeIDX;
    }
}
