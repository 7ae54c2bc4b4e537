namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eStatusByItem values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eStatusByItem
	{
		InForge = 0,
		InReinforcement = 1,
		InMedi = 2,
		InStaffOfficeResearch = 3,
		InWork = 4,
		InBuilding = 5,
	}
}
