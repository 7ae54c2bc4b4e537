/*
 * Request carrying one 64-bit price and nothing else.
 */
namespace PROTOCOL.GAME
{
	public class GS_ITEM_SELL_MONEY_REQ
	{
		public long m_lPrice;
	}
}
