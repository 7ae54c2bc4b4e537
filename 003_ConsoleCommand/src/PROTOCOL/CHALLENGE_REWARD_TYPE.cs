namespace PROTOCOL
{
	/// <summary>
	/// What a challenge rewards (an item, experience); each a value of its own.
	/// </summary>
	public enum CHALLENGE_REWARD_TYPE
	{
		TYPE_ITEM = 0,
		TYPE_EXP = 1,
	}
}
