/*
 * Request whose only field is the 64-bit product index productIDX.
 */
namespace PROTOCOL
{
	public class GS_BILLING_BONUSITEM_ADD_REQ
	{
		public long productIDX;
	}
}
