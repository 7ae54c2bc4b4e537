namespace PROTOCOL
{
	/// <summary>
	/// The player's last fights, i32Count COLOSSUM_HISTORY_INFO records after the head.
	/// </summary>
	public class GS_COLOSSEUM_HISTORY_LIST_GET_ACK
	{
		public int i32Result;
		public int i32Count;
	}
}
