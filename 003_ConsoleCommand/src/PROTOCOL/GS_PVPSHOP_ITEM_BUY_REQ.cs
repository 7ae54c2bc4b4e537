/*
 * Request giving a group and a count of items to buy.
 */
namespace PROTOCOL
{
	public class GS_PVPSHOP_ITEM_BUY_REQ
	{
		public int buyItemCount;
		public int buyItemGroup;
	}
}
