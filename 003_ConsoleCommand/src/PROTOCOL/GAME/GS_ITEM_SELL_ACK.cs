namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to CG_ITEM_SELL_REQ: the price paid, and then the items it changed (GameItem records
	/// to the end of the body).
	/// </summary>
	public class GS_ITEM_SELL_ACK
	{
		public int m_nResult;
		public long m_lPrice;
	}
}
