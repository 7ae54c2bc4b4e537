namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eSUBGENERAL_SLOT values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eSUBGENERAL_SLOT
	{
		SLOT1 = 0,
		SLOT2 = 1,
		SLOT3 = 2,
		SLOT4 = 3,
	}
}
