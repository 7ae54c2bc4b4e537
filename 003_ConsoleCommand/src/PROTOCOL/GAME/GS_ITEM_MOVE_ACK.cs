namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to CG_ITEM_MOVE_REQ, and then the items it moved (GameItem records to the end of the
	/// body; a place left empty is a record of count 0).
	/// </summary>
	public class GS_ITEM_MOVE_ACK
	{
		public int m_nResult;
	}
}
