/*
 * Request carrying the 64-bit ID of one guild, l_GuildID.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ
	{
		public long l_GuildID;
	}
}
