namespace PROTOCOL
{
	/// <summary>
	/// The holiday attendance sent when the avatar enters: the result (0 the event runs, else it
	/// cannot be used now), the last day taken (-1 before the first), whether today's is taken,
	/// and then the seven days' rewards, a CHRISTMAS_DAILY_REWARD_INFO each
	/// (Christmas_Daily_RewardManager).
	/// </summary>
	public class GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY
	{
		public int i32Result;
		public int lastCheckIndex;
		public byte byTodayCheckEnd;
	}
}
