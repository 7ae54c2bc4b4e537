namespace Protocol.Plugin.Define
{
	/// <summary>
	/// What a GS_COMMON_INFO_ACK carries (its i32Type); each member has a value of its own.
	/// </summary>
	public enum eCOMMON_INFO
	{
		SKILL_INFO_ACK = 0,
	}
}
