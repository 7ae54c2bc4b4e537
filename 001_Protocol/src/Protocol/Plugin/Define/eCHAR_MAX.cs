namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCHAR_MAX values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCHAR_MAX
	{
		GENERAL_MAX = 0,
	}
}
