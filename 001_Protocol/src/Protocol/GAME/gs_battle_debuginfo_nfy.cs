/*
 * Holds short type and color values and a 100-slot char message buffer.
 */
namespace PROTOCOL.GAME
{
    public class GS_BATTLE_DEBUGINFO_NFY
    {
        public short n16Type;
        public short n16Color;
        public char[] szDebugMsg = new char[100];
    }
}
