namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A guild in the occupation ranking of the throne: its rank, names, master (name, job,
	/// character), id, the time it has held the throne and its flag.
	/// </summary>
	public class RANK_ENTHRONE_OCCUPANCY
	{
		public int Rank;
		public char[] GuilidName = new char[21];
		public char[] GuildSubName = new char[21];
		public char[] GuildMasterName = new char[21];
		public short MasterJobID;
		public long MasterCharID;
		public long GuildID;
		public long OccupancyTime;
		public GUILD_FLAG_INFO flagInfo = new GUILD_FLAG_INFO();
	}
}
