namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCOMMAND_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCOMMAND_TYPE
	{
		EXTRACTION = 0,
		RESOURCE_PRODUCE = 1,
		eCommand_Training = 2,
		eCommand_Nothing = 3,
		eCommand_Build = 4,
		eCommand_BulidTearDown = 5,
		eCommand_TearDown = 6,
		eCommand_BuildingRestoration = 7,
		eCommand_Dispensation = 8,
		eCommand_Extraction = 9,
		eCommand_Manufacturing = 10,
		eCommand_Recruit = 11,
	}
}
