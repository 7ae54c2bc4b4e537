namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eMAIL_TYPE values a packet or table carries; the game names none of them itself.
	/// </summary>
	public enum eMAIL_TYPE
	{
	}
}
