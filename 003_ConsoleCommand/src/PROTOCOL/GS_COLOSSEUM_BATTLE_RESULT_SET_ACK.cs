using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The fight as the server resolved it: its result, the player's rank and counts after it, the
	/// five reward cards, and i32AttackCount StoryMode_AttackInfo records after the head.
	/// </summary>
	public class GS_COLOSSEUM_BATTLE_RESULT_SET_ACK
	{
		public int i32Result;
		public int i32Ranking;
		public int i32BattleCnt;
		public int i32StaticBattleCnt;
		public int i32WinCount;
		public int i32AttackCount;
		public COLOSSEUM_BATTLE_RESULT_INFO stResultInfo = new COLOSSEUM_BATTLE_RESULT_INFO();
		public COLOSSEUM_BATTLE_REWARD_INFO[] stRewardInfo = new COLOSSEUM_BATTLE_REWARD_INFO[]
		{
			new COLOSSEUM_BATTLE_REWARD_INFO(), new COLOSSEUM_BATTLE_REWARD_INFO(), new COLOSSEUM_BATTLE_REWARD_INFO(),
			new COLOSSEUM_BATTLE_REWARD_INFO(), new COLOSSEUM_BATTLE_REWARD_INFO(),
		};
	}
}
