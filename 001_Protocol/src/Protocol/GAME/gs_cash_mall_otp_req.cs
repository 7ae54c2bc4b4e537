/*
 * Holds a call byte, web width and height, a 1025-slot URL buffer and two 512-slot char buffers.
 */
namespace PROTOCOL.GAME
{
    public class GS_CASH_MALL_OTP_REQ
    {
        public byte ui8ExternCall;
        public int i32Web_Width;
        public int i32Web_Height;
        public char[] szURL = new char[1024 + 1];
        public char[] purchaseData = new char[512];
        public char[] signature = new char[512];
    }
}
