namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eEVENT_STATE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eEVENT_STATE
	{
		EVENT_ACTIVE = 0,
	}
}
