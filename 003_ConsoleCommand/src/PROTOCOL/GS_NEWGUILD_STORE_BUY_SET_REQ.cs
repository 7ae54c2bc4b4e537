/*
 * Request giving a guild store kind and how many to buy.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_STORE_BUY_SET_REQ
	{
		public int i32BuyItemNum;
		public int i32GuildStoreKind;
	}
}
