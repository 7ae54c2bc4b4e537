namespace PROTOCOL
{
	/// <summary>
	/// The avatar's daily attendance, sent when it enters: the last day taken (-1 before the
	/// first), whether today's is taken, whether it is the newbie attendance, and then the seven
	/// days' rewards, a DAILY_REWARD_INFO each (Daily_RewardManager).
	/// </summary>
	public class GS_CHAR_DAILY_REWARD_INFO_NFY
	{
		public int lastCheckIndex;
		public byte byTodayCheckEnd;
		public byte byNewbie;
	}
}
