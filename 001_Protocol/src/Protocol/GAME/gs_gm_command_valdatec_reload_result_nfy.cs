/*
 * Carries a bool result, failing world and channel IDs, a 16-slot server name and a 100-slot file
 * name buffer.
 */
namespace PROTOCOL.GAME
{
    public class GS_GM_COMMAND_VALDATEC_RELOAD_RESULT_NFY
    {
        public bool bResult;
        public short i16FailWorldID;
        public short i16FailChannelID;
        public char[] szFailSvrName = new char[16];
        public char[] szValdatecFile = new char[100];
    }
}
