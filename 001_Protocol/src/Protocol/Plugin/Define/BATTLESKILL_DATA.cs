namespace Protocol.Plugin.Define
{
	/// <summary>
	/// One battle skill of a soldier: the skill (its unique of the battle skill table) and its
	/// level.
	/// </summary>
	public struct BATTLESKILL_DATA
	{
		public int BattleSkillUnique;
		public int BattleSkillLevel;

		public void Init()
		{
			BattleSkillUnique = 0;
			BattleSkillLevel = 0;
		}

		public void Set(ref BATTLESKILL_DATA kData)
		{
			BattleSkillUnique = kData.BattleSkillUnique;
			BattleSkillLevel = kData.BattleSkillLevel;
		}
	}
}
