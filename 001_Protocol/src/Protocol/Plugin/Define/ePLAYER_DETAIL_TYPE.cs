namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The ePLAYER_DETAIL_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum ePLAYER_DETAIL_TYPE
	{
		GOONZU_TRANSMIT = 0,
	}
}
