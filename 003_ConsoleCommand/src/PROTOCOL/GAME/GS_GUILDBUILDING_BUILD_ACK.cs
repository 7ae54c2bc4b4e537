namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_BUILD_ACK
	{
		// an eRESULT: SUCC done, else why not
		public int i32Result;
		// the building put up (its state building until its time has passed)
		public Protocol.Plugin.Define.GUILDBUILDING_INFO stGBInfo = new Protocol.Plugin.Define.GUILDBUILDING_INFO();
		// the guild's fund after the cost was taken (the avatar's gold comes as its item)
		public long i64GuildFund;
	}
}
