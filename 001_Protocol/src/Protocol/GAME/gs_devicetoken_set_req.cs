/*
 * Holds an int size and a Text char array that stays null until assigned; nothing here ties size
 * to Text's length.
 */
namespace PROTOCOL.GAME
{
    public class GS_DEVICETOKEN_SET_REQ
    {
        public int size;
        public char[] Text;
    }
}
