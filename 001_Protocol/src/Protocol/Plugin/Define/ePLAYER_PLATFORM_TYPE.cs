namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The ePLAYER_PLATFORM_TYPE values a packet or table carries; the game names none of them itself.
	/// </summary>
	public enum ePLAYER_PLATFORM_TYPE
	{
	}
}
