/// <summary>
/// A player's added buffs that the monster window sums (CharBuffManager.GetBuffValueSum); in the
/// number space of the buff table's functions, each a value of its own.
/// </summary>
public enum eUSER_ADD_BUFF_TYPE
{
	/// <summary>More hunts out at once (MAX_EXPIRATION_COUNT).</summary>
	UABT_MAX_EXPIRATION_COUNT = 15600,
}
