namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eWORLDMAP_DRAW_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eWORLDMAP_DRAW_TYPE
	{
		NORMAL = 0,
		MOVE = 1,
		DEFAULT = 2,
	}
}
