/*
 * Notice giving a cash store index and the market type.
 */
namespace PROTOCOL
{
	public class GS_BILLING_LOG_SUCCESS_NFY
	{
		public long cashStoreIDX;
		public int marketType;
	}
}
