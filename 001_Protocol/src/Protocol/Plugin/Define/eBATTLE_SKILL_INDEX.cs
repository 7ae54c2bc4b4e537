namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The battle skill places of a soldier; packets carry this many BATTLESKILL_DATA.
	/// </summary>
	public enum eBATTLE_SKILL_INDEX
	{
		MAX_BATTLESKILL_COUNT = 6,
	}
}
