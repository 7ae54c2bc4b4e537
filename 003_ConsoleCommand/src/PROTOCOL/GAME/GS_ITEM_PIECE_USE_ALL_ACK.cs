namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to GS_ITEM_PIECE_USE_ALL_REQ: its result (0 done), then the items it changed
	/// (the pieces used, the items they made) as GameItem records to the end of the body.
	/// </summary>
	public class GS_ITEM_PIECE_USE_ALL_ACK
	{
		public int m_nResult;
	}
}
