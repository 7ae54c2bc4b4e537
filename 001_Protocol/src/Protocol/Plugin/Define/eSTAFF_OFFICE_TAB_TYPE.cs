namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eSTAFF_OFFICE_TAB_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eSTAFF_OFFICE_TAB_TYPE
	{
		eSTAFF_OFFICE_TAB_MAGIC_RESCEARCH = 0,
	}
}
