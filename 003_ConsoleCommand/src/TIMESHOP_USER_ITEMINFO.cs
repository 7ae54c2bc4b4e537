using Protocol.Plugin.Define;

/// <summary>
/// One general on offer in the player's time shop: its index in the shop, whether the player has
/// bought it, and what the server told of it.
/// </summary>
public class TIMESHOP_USER_ITEMINFO
{
	public long i64IDX;
	public bool bIsBuy;
	public TIMESHOP_INFODATA item_info;

	public TIMESHOP_USER_ITEMINFO(TIMESHOP_INFODATA info)
	{
		i64IDX = info.i64IDX;
		bIsBuy = info.i8IsBuy != 0;
		item_info = info;
	}
}
