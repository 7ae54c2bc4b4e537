/// <summary>
/// Named attribute bits of a character kind (CHARKIND_INFO's ATB column, tested with IsATB).
/// </summary>
public static class CharKindBit
{
	public const long ACTIVE_ATTACK_BATTERY = 1L << 20;
	public const long PASSIVE_ATTACK_BATTERY = 1L << 21;
}
