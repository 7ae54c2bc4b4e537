namespace PROTOCOL.GAME
{
	/// <summary>
	/// The answer to C2GS_ITEM_REINFORCE_WORK_COMPLETE_REQ: the reinforcement collected, and then the
	/// items it changed (GameItem records to the end of the body).
	/// </summary>
	public class GS2C_ITEM_REINFORCE_WORK_COMPLETE_ACK
	{
		public int m_nResult;
		public short m_CurReinforce;
	}
}
