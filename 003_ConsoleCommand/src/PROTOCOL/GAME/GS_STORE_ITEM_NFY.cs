namespace PROTOCOL.GAME
{
	/// <summary>
	/// What the store sells, as the game server tells it: storeItemCount STORE_ITEM_BASE_DATA records
	/// (the store table's rows it sells), then voucherCount ITEM_VOUCHER_DATA records (the item and
	/// count each of them gives).
	/// </summary>
	public class GS_STORE_ITEM_NFY
	{
		public int storeItemCount;
		public int voucherCount;
	}
}
