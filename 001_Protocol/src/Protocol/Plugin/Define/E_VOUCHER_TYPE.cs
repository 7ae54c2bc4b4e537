namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A cash product's voucher row (ITEM_CASHVOUCHER_DATA.ui8VoucherType): 10 the gold, which the
	/// product windows leave out of the list of what the product gives.
	/// </summary>
	public enum E_VOUCHER_TYPE
	{
		GOLD = 10,
	}
}
