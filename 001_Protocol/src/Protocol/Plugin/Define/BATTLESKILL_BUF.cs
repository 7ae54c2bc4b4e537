namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A battle skill's buff on a unit: the effect it shows (0: none) and the skill that gave it.
	/// A struct, so that a unit's slots start empty.
	/// </summary>
	public struct BATTLESKILL_BUF
	{
		public uint BSkillBufEffectCode;
		public int BSkillBufSkillUnique;
	}
}
