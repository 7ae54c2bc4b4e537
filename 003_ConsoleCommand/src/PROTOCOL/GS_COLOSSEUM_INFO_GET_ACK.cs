/*
 * The player's colosseum record: rankings, battle, win and worship counts, next open time, and
 * three byte flags.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_INFO_GET_ACK
	{
		public byte byCanWeeklyReward;
		public byte byIsClosed;
		public byte byIsDailyReward;
		public int i32BattleCnt;
		public int i32Ranking;
		public int i32StaticBattleCnt;
		public int i32TotalRanking;
		public int i32WeeklyRanking;
		public int i32WinCount;
		public int i32WorshipCount;
		public long i64NextOpenTime;
	}
}
