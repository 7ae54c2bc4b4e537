/// <summary>
/// Text groups by their older names; the number is the group's language type (see
/// ConstTextGroup): the common window texts are the interface group's.
/// </summary>
public enum eTEXTTABLE
{
	WINDOW_COMMON = (int)ConstTextGroup.Const_TextGroupType.Interface,
}
