namespace PROTOCOL
{
	/// <summary>
	/// What a challenge rewards (an item, experience), as the challenge table's reward type holds
	/// it (ChallengeTable.RewardInfo, ChallengeDlg: 1 an item, 2 experience; 0 no reward).
	/// </summary>
	public enum CHALLENGE_REWARD_TYPE
	{
		TYPE_ITEM = 1,
		TYPE_EXP = 2,
	}
}
