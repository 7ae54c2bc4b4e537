/// <summary>
/// A character's buff functions that the world menus sum (CharBuffManager.GetBuffValueSum); in
/// the number space of the buff table's functions, each a value of its own.
/// </summary>
public static class CHAR_BUFF_KIND
{
	/// <summary>More armies out at once on resource fields and other players.</summary>
	public const int CHAR_BUFF_ADD_OUTPOST_MAX_ARMY_COUNT = 16600;
}
