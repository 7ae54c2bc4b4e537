using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// A story battle as the server fought it (i32Result an eStoryModeResult): the mission, the
	/// generals on both sides (the player's in slots 0-4, the boss in slot 5), the fight's result,
	/// the reward cards (indexes into the mission's reward table), the story's record after it;
	/// the attack list, i32AttackCount StoryMode_AttackInfo records, follows the head.
	/// </summary>
	public class GS_CHAR_STORYMODE_BATTLE_ACK
	{
		public int i32Result;
		public short difficulty;
		public int unique;
		public short index;
		public COLOSSEUM_BATTLE_INFO stBattleInfo = new COLOSSEUM_BATTLE_INFO();
		public COLOSSEUM_BATTLE_RESULT_INFO stResultInfo = new COLOSSEUM_BATTLE_RESULT_INFO();
		public short[] rewards = new short[5];
		public StoryMode_User_Info info = new StoryMode_User_Info();
		public int i32AttackCount;
	}
}
