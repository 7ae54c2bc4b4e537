/// <summary>
/// Buff functions the world windows sum (CharBuffManager.GetBuffValueSum), in the number space of
/// the buff table's functions (Protocol.Plugin.Define.eBUFF_FUNCTION ends at 90); each member a
/// value of its own.
/// </summary>
public enum eBUFF_KIND
{
	/// <summary>More attacks a day on castles and the enthrone war.</summary>
	ATTACKABLE_NUMBER_ADD = 91,
}
