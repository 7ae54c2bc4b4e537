namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eSTORE_TYPE values a packet or table carries; the game names none of them itself.
	/// </summary>
	public enum eSTORE_TYPE
	{
	}
}
