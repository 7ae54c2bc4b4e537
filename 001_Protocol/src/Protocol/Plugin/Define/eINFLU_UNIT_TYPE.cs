namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eINFLU_UNIT_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eINFLU_UNIT_TYPE
	{
		SOLDIER = 0,
		ENTHRONENEMENT_SOLDIER = 1,
		ENTHRONENEMENT_HORSE = 2,
		ENTHRONENEMENT_WAGON = 3,
		BASE = 4,
		MERCENARY = 5,
	}
}
