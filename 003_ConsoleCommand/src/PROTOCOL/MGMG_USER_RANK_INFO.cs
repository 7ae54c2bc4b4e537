namespace PROTOCOL
{
	/// <summary>
	/// A player in the ranking of one MGMG job: rank, name, guild, character, portrait, the job
	/// held (mgmgInfoUnique), the friendship gathered and the seconds the job has left.
	/// </summary>
	public class MGMG_USER_RANK_INFO
	{
		public int rank;
		public char[] userName = new char[21];
		public long guildID;
		public char[] guildName = new char[11];
		public long charID;
		public int portrait;
		public short mgmgInfoUnique;
		public long friendship;
		public long remainTime_Second;
	}
}
