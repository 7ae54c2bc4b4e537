namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCHAR_INFO_DETAIL values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCHAR_INFO_DETAIL
	{
		TUTORIAL_STEP = 0,
	}
}
