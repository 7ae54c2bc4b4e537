/*
 * Purchase notice: store index, market type, success flag, fixed 129-char error buffer.
 */
namespace PROTOCOL
{
	public class GS_BILLING_LOG_BUY_NFY
	{
		public long cashStoreIDX;
		public char[] errorMessage = new char[129];
		public bool isSuccess;
		public int marketType;
	}
}
