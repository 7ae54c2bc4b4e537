/// <summary>
/// Infinity tower floors by unique (Infinity_Tower.m_lUnique). The floors count from 1, the
/// unique being the floor number (Common_User_Dungeon's per-floor arrays hold 0 to 100); the
/// first floor has a label of its own.
/// </summary>
public enum E_INFINITY_TOWER_ID
{
	FIRST = 1,
}
