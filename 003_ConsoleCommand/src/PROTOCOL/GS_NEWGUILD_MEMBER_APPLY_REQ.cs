/*
 * Request giving a guild ID and a byte flag for invitation.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_MEMBER_APPLY_REQ
	{
		public byte byIsInvited;
		public long i64GuildID;
	}
}
