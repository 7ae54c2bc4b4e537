namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The ePLUNDER_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum ePLUNDER_TYPE
	{
		PLUNDERTYPE_USER = 0,
		BROADCAST = 1,
	}
}
