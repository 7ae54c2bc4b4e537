namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eSOLDIER_WEAPON_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eSOLDIER_WEAPON_TYPE
	{
		eSWT_NONE = 0,
		Sword = 1,
		Lancer = 2,
		Archer = 3,
		Axe = 4,
		TRAP = 5,
		MONSTER = 6,
		ENGINE = 7,
		INFRATY = 8,
		ARCHER = 9,
		KNIGHT = 10,
		SWORD = 11,
		BOW = 12,
		HORSEKNIGHT = 13,
		SIEGEWEAPONS = 14,
	}
}
