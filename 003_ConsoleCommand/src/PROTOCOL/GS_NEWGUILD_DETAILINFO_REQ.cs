/*
 * Request carrying the 64-bit ID of the guild to describe.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_DETAILINFO_REQ
	{
		public long i64GuildID;
	}
}
