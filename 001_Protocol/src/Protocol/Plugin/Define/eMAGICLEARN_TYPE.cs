namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eMAGICLEARN_TYPE values a packet or table carries; the game names none of them itself.
	/// </summary>
	public enum eMAGICLEARN_TYPE
	{
	}
}
