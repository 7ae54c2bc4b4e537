/*
 * Carries a result, a general count and two long arrays of 11 slots each, since 10 + 1 is 11.
 */
namespace PROTOCOL.GAME
{
    public class GS_GENERAL_RECRUIT_GACHA_ACK
    {
        public int Result;
        public int general_cnt;
        public long[] ComposeGID = new long[(10 + 1)];
        public long[] evolutionExp = new long[(10 + 1)];
    }
}
