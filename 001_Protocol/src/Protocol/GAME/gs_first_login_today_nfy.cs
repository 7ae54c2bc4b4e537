/*
 * Holds one bool flag, bIsFirstLoginTime, which is false unless set.
 */
namespace PROTOCOL.GAME
{
    public class GS_FIRST_LOGIN_TODAY_NFY
    {
        public bool bIsFirstLoginTime;
    }
}
