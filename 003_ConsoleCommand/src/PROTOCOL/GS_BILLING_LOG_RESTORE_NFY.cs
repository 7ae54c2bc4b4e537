/*
 * Notice carrying only a 64-bit cash store index.
 */
namespace PROTOCOL
{
	public class GS_BILLING_LOG_RESTORE_NFY
	{
		public long cashStoreIDX;
	}
}
