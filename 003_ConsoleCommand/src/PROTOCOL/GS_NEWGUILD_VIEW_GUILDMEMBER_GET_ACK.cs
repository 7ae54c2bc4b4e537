namespace PROTOCOL
{
	public class GS_NEWGUILD_VIEW_GUILDMEMBER_GET_ACK
	{
		// the Protocol.Plugin.Define.NEWGUILD_VIEWMEMBER_INFO records after the head
		public int i32MemberNum;
	}
}
