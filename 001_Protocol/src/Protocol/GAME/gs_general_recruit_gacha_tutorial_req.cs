/*
 * Holds one int field, recruit_charkind, which is zero until assigned.
 */
namespace PROTOCOL.GAME
{
    public class GS_GENERAL_RECRUIT_GACHA_TUTORIAL_REQ
    {
        public int recruit_charkind;
    }
}
