/// <summary>
/// The "nothing" values of the battle code: no battle skill (FALSE) and an empty name (SZero).
/// </summary>
public static class ZERO
{
	public const int FALSE = 0;
	public const string SZero = "";
}
