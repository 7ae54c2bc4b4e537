/// <summary>
/// An entry of the player's time-shop list: its id (the i64IDX of the shop's record) and the
/// record the server listed (kind, grade, rate, price...).
/// </summary>
public class TIMESHOP_USER_ITEMINFO
{
	public long i64IDX;
	public Protocol.Plugin.Define.TIMESHOP_INFODATA item_info = new Protocol.Plugin.Define.TIMESHOP_INFODATA();
}
