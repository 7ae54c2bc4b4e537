namespace PROTOCOL
{
	public class GS_NEWGUILD_SUPPORT_SET_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		// the request's flags, for NewGuildManager.OnRecv_All_GuildSupport_Recv
		public byte IsSupportAll;
		public byte IsSupportEnd;
		// the support given, and the call it answered with the supports it can still take
		public Protocol.Plugin.Define.NEWGUILD_SUPPORT_MEMBER_INFO SupportMemberInfo = new Protocol.Plugin.Define.NEWGUILD_SUPPORT_MEMBER_INFO();
		public Protocol.Plugin.Define.NEWGUILD_SUPPORT_INFO SupportInfo = new Protocol.Plugin.Define.NEWGUILD_SUPPORT_INFO();
	}
}
