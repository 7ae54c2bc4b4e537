namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGeneralAddStatType values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGeneralAddStatType
	{
		CMD_STR = 0,
		CMD_INT = 1,
		INT_POL = 2,
		Train_Traps = 3,
		Train_Swords = 4,
		AddBarrackResourceRate = 5,
		AddBarrackSpeedRate = 6,
		eTILE_SHEEP_ADD = 7,
		eTILE_WOOD_ADD = 8,
		eTILE_CHIP_FACTORY_ADD = 9,
		PRODUCTION_ABILITY = 10,
	}
}
