namespace PROTOCOL
{
	public class GS_NEWGUILD_SUPPORT_INFO_GET_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		// the request's byIsUIOpen: the support window opens with the answer
		public byte byIsUIOpen;
		// the members' calls for support (NEWGUILD_SUPPORT_INFO), then the supports the player gave (NEWGUILD_SUPPORT_MEMBER_INFO), after the head
		public int i32SupportReqNum;
		public int i32SupportNum;
	}
}
