namespace PROTOCOL.GAME
{
	/// <summary>
	/// The cash store's products, as the game server tells them: itemCount CASHSTORE_ITEM_BASE_DATA
	/// records, voucherCount ITEM_CASHVOUCHER_DATA records (the items each gives), buyCountCount
	/// STOREBUYCOUNT_INFO records (how many of a limited product the avatar bought) and
	/// boughtCount VOUCHER_DATA records (the products bought whose count resets or whose period
	/// runs).
	/// </summary>
	public class GS_CASHSTORE_ITEM_NFY
	{
		public int itemCount;
		public int voucherCount;
		public int buyCountCount;
		public int boughtCount;
	}
}
