/*
 * Carries an ID, a call byte, web width and height, and four fixed-size char buffers.
 */
namespace PROTOCOL.GAME
{
    public class GS_CASH_MALL_OTP_ACK
    {
        public long CID;
        public byte ui8ExternCall;
        public int i32Web_Width;
        public int i32Web_Height;
        public char[] szURL = new char[1024 + 1];
        /// <summary>
        /// Since 4096 / 16 is 256, this buffer has 257 slots, while szURL has 1025.
        /// </summary>
        public char[] szURL_OTP = new char[(4096 / 16) + 1];
        public char[] purchaseData = new char[512];
        public char[] signature = new char[512];
    }
}
