namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to CG_ITEM_USE_REQ: the item used, how many, and then the items it changed (GameItem
	/// records to the end of the body).
	/// </summary>
	public class GS_ITEM_USE_ACK
	{
		public int m_nResult;
		public long m_lItemUnique;
		public int m_nUseItemNum;
	}
}
