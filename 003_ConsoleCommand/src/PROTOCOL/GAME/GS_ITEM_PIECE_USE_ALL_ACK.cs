namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to GS_ITEM_PIECE_USE_ALL_REQ: how many items the pieces made, and then the items it
	/// changed (GameItem records to the end of the body).
	/// </summary>
	public class GS_ITEM_PIECE_USE_ALL_ACK
	{
		public int m_nResult;
		public int m_nMakeCount;
	}
}
