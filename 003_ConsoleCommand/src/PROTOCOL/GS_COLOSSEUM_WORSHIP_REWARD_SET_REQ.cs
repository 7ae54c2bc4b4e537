/*
 * Request giving a target's ranking, character ID and guild ID.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ
	{
		public int i32TargetRanking;
		public long i64GuildID;
		public long i64TargetCID;
	}
}
