namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Whether a war history record was the leader's; each member a value of its own.
	/// </summary>
	public enum WAR_HISTORY_LEADER
	{
		LEADER = 0,
	}
}
