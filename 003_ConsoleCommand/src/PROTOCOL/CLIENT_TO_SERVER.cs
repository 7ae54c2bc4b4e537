using PROTOCOL.GAME.ID;

namespace PROTOCOL
{
	/// <summary>
	/// The requests a task window sends once the player has confirmed its cost, under the packet id
	/// each goes out with.
	/// </summary>
	public static class CLIENT_TO_SERVER
	{
		public const ePACKET_ID GS_RESEARCH_WORK_START_REQ = ePACKET_ID.GS_RESEARCH_WORK_START_REQ;
		public const ePACKET_ID GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ = ePACKET_ID.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ;
	}
}
