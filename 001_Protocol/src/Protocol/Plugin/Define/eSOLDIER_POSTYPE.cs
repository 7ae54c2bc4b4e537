namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eSOLDIER_POSTYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eSOLDIER_POSTYPE
	{
		STOCK = 0,
		INJURY = 1,
	}
}
