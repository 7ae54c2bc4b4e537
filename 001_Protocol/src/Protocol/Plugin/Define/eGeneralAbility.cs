namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eGeneralAbility values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eGeneralAbility
	{
		NONE = 0,
		GENERAL_ABILITY_NULL = 1,
		SILVER = 2,
		GOLD = 3,
		BRONZE = 4,
		DRAGONGOD = 5,
		eGeneralAbility_Cooper = 6,
		eGeneralAbility_Silver = 7,
		eGeneralAbility_Gold = 8,
		eGeneralAbility_Des_Gold = 9,
		GENERAL_ABILITY_STR = 10,
		GENERAL_ABILITY_INT = 11,
		GENERAL_ABILITY_POL = 12,
		Ability_1 = 13,
		Ability_2 = 14,
		Ability_3 = 15,
		Ability_4 = 16,
		NORMAL = 17,
		EX = 18,
		UNITE = 19,
		LIMIT = 20,
		REBELLION = 21,
	}
}
