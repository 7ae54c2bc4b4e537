/// <summary>
/// The common assets CPredownloadedManager loads ahead of use and hands out copies of.
/// </summary>
public enum E_COMMONASSET
{
	COMMON_FLAG,
}
