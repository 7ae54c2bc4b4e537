namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGeneralStatType values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGeneralStatType
	{
		CMD = 0,
		STR = 1,
		INT = 2,
		POL = 3,
		eGeneralStatType_CMD = 4,
		eGeneralStatType_STR = 5,
		eGeneralStatType_INT = 6,
		eGeneralStatType_POL = 7,
		BD_RESOURCE_DOWN = 8,
		POLITICS = 9,
	}
}
