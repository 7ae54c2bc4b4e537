namespace PROTOCOL
{
	public class GS_NEWGUILD_SUPPORTREQ_SET_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		// the player's call for support on the building
		public Protocol.Plugin.Define.NEWGUILD_SUPPORT_INFO SupportInfo = new Protocol.Plugin.Define.NEWGUILD_SUPPORT_INFO();
	}
}
