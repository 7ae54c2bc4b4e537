/// <summary>
/// Buff functions the throne menus sum (CharBuffManager.GetBuffValueSum) on top of the common war
/// cap; in the number space of the buff table's functions, each a value of its own.
/// </summary>
public enum eAdDestinyType
{
	/// <summary>More wars out at once against towns and throne buildings (INOUT_WAR_COUNT).</summary>
	TOWNATTACK = 16000,
}
