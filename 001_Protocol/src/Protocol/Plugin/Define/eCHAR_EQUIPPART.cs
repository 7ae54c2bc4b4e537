namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The equipment places of a character's look; slot 0 (the weapon) carries the rank of the
	/// weapon's glow. ITEMPOS_MAX counts the places, EQUIPPART_COUNT sizes the part arrays.
	/// </summary>
	public enum eCHAR_EQUIPPART
	{
		ITEMPOS_WEAPON = 0,
		ITEMPOS_HELMET = 1,
		ITEMPOS_ARMORSUIT = 2,
		ITEMPOS_GLOVE = 3,
		ITEMPOS_SHIELD = 4,
		ITEMPOS_WEAPONSUIT = 5,
		ITEMPOS_WEAPON_FIX = 6,
		ITEMPOS_MOUNT_ARMOR = 7,
		ITEMPOS_MAX = 8,
		EQUIPPART_COUNT = 9,
	}
}
