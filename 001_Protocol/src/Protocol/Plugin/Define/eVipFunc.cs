namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eVipFunc values a packet or table carries; the game names none of them itself.
	/// </summary>
	public enum eVipFunc
	{
	}
}
