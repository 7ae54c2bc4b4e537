/// <summary>
/// The unique assets CUniqueasset_Manager keeps one of each: a character's own prop, loaded from
/// the folder set for it and played on the character it is attached to.
/// </summary>
public enum E_UNIQUEASSET
{
	FISHERMAN_001,
}
