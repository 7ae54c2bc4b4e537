namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A player in the hideout contribution ranking: character, guild name, nick, contribution and
	/// portrait.
	/// </summary>
	public class RANK_HIDEOUT_CONTRIBUTE
	{
		public long CharId;
		public char[] GuildName = new char[11];
		public char[] NickName = new char[21];
		public long Contribution;
		public long RankerFaceImageIndex;
	}
}
