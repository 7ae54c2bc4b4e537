/*
 * Answer pairing a result code with the guild's 64-bit ID.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_MEMBER_APPLY_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		public long i64GuildID;
	}
}
