/// <summary>
/// The buffs on the player's action power: more at once, a shorter recovery interval (in
/// 1/10000), less at once. Buff functions (CharBuffManager) read as a byte, so numbered below 256
/// and clear of the other buff function names (eBUFF_FUNCTION 0..90, eMY_BUFF_FUNC, BuffKind).
/// </summary>
public enum eBUFF_TYPE : byte
{
	ACTIONPOWER = 140,
	ACTIONPOWER_INTERVAL_PER = 141,
	DECREASE_ACTIONPOWER = 142,
}
