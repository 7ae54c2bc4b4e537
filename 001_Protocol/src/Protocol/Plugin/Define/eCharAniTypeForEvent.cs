namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCharAniTypeForEvent values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCharAniTypeForEvent
	{
		STAY_NORMAL_ATTACK_01 = 0,
		STAY_NORMAL_ATTACK_02 = 1,
		STAY_CRITICAL_ATTACK_01 = 2,
		STAY_SKILL_ATTACK_01 = 3,
		STAY_SKILL_ATTACK_02 = 4,
		RUN_NORMAL_ATTACK_01 = 5,
		RUN_NORMAL_ATTACK_02 = 6,
		RUN_NORMAL_ATTACK_03 = 7,
	}
}
