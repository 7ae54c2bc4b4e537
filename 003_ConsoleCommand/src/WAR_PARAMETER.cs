/// <summary>
/// Sizes of a war's packet data.
/// </summary>
public enum WAR_PARAMETER
{
	/// <summary>The soldier entries of a BATTLE_INFO (its soldiers array).</summary>
	MAX_SOLDIER_INFO_PARAMETER = 55,
}
