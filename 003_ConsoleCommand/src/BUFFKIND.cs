/// <summary>
/// Buff functions of the guild buildings, summed by CharBuffManager.GetBuffValueSum. The guild
/// resource menu and the guild battle call add the same war count buff as 16200.
/// </summary>
public static class BUFFKIND
{
	/// <summary>More wars out at once on guild buildings.</summary>
	public const int IS_ADD_WAR_NUM_GUILDBUILDING = 16200;
}
