namespace PROTOCOL
{
	/// <summary>
	/// The player's challenges (UserChallengeInfo): when the daily, weekly and monthly goals start
	/// over, the completion rewards taken in each group (indexed by ChallengeManager.GROUP); the
	/// progress on count goals follows the head as Challenge_Info records.
	/// </summary>
	public class GS_CHAR_CHALLENGE_INFO_NFY
	{
		public int i32Count;
		public long i64NextDailyInit;
		public long i64NextWeeklyInit;
		public long i64NextMonthlyInit;
		public int[] i32CompleteRewarded = new int[6];
	}
}
