/*
 * Guild details answer: IDs, member counts and limits, military points and join rules, a
 * pre-allocated GUILD_FLAG_INFO, and fixed char buffers for the guild name (11), sub-name (4) and
 * master name (21).
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_DETAILINFO_ACK
	{
		public byte byIsAutoJoin;
		public Protocol.Plugin.Define.GUILD_FLAG_INFO flag_Info = new Protocol.Plugin.Define.GUILD_FLAG_INFO();
		public short i16MasterJobId;
		public int i32CurMemberNum;
		public int i32JoinLimitLevel;
		public int i32MaxMemberNum;
		public long i64GuildID;
		public long i64GuildMilitaryPoint;
		public long i64JoinLimitMilitaryPoint;
		public long i64MasterCharId;
		public char[] strGuildName = new char[11];
		public char[] strGuildSubName = new char[4];
		public char[] strMasterName = new char[21];
	}
}
