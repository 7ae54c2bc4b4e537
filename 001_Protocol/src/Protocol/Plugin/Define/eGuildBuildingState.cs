namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGuildBuildingState values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGuildBuildingState
	{
		BUILDING_ONUPGRADE = 0,
		BUILDING_ONBUILD = 1,
	}
}
