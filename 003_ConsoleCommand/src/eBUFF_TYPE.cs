/// <summary>
/// The buffs on the player's action power: more at once, a shorter recovery interval (in
/// 1/10000), less at once.
/// </summary>
public enum eBUFF_TYPE : byte
{
	ACTIONPOWER = 0,
	ACTIONPOWER_INTERVAL_PER = 1,
	DECREASE_ACTIONPOWER = 2,
}
