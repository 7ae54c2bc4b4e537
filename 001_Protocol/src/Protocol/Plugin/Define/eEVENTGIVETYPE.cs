namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eEVENTGIVETYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eEVENTGIVETYPE
	{
		_EGT_NONE = 0,
		_EGT_DLG_EVENT = 1,
		_EGT_DLG_EVENT_NOTI = 2,
		None = 3,
		PackageOpen = 4,
		PackageGot = 5,
	}
}
