/// <summary>
/// Buff functions grouped by what they touch, summed by CharBuffManager.GetBuffValueSum; in the
/// number space of the buff table's functions, each a value of its own.
/// </summary>
public static class BUFF_EFFECT_TYPE
{
	public static class BATTLE
	{
		/// <summary>More guild battles at once on a state castle (GUILD_BATTLE_COUNT).</summary>
		public const int BATTLE_MAX_OF_COUNT = 15800;
	}
}
