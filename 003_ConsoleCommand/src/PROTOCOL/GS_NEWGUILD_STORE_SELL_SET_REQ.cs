/*
 * A request body of two ints: a guild store kind and an item count.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_STORE_SELL_SET_REQ
	{
		public int i32GuildStoreKind;
		public int i32SellItemNum;
	}
}
