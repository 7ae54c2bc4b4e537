namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_INFO_GET_ACK
	{
		// an eRESULT: SUCC done, else why not
		public int i32Result;
		// the guild buildings' buffs, by eGuildBuildingBuffType (GuildBuildingManager.SetBuffValue)
		public long[] i64BuffValue = new long[6];
		// the guild's buildings (GUILDBUILDING_INFO), after the head
		public int i32GuildBuildingNum;
	}
}
