/// <summary>
/// The kinds of user the debug levels are kept for: a log written for a kind shows when
/// NrDebugInspector admits that kind's level. Above the wide-debug levels (0 to 10), so that it
/// shows only when chosen.
/// </summary>
public enum ENUM_USER_TYPE : ushort
{
	Bug = 20,
}
