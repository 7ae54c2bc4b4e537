using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The team as the server keeps it after a change, a general for each of the five slots.
	/// </summary>
	public class GS_COLOSSEUM_GENERAL_SET_ACK
	{
		public int i32Result;
		public COLOSSEUM_GENERAL_DETAIL_INFO[] stGeneralInfo = new COLOSSEUM_GENERAL_DETAIL_INFO[]
		{
			new COLOSSEUM_GENERAL_DETAIL_INFO(), new COLOSSEUM_GENERAL_DETAIL_INFO(), new COLOSSEUM_GENERAL_DETAIL_INFO(),
			new COLOSSEUM_GENERAL_DETAIL_INFO(), new COLOSSEUM_GENERAL_DETAIL_INFO(),
		};
	}
}
