namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Which side a war history record was on; each member a value of its own.
	/// </summary>
	public enum WAR_HISTORY_ISATTACK
	{
		DEFENCE = 0,
		ATTACK = 1,
	}
}
