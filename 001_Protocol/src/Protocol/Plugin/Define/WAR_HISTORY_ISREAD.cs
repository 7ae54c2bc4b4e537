namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Whether a war history record has been read; each member a value of its own.
	/// </summary>
	public enum WAR_HISTORY_ISREAD
	{
		NOT_READ = 0,
		READ = 1,
	}
}
