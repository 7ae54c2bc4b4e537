/// <summary>
/// Whether a character may be deleted: yes, no because it leads a guild or because its army is
/// out; END while nothing has been decided.
/// </summary>
public enum E_CHAR_DELETE_STATE
{
	DEL_OK = 0,
	GUILD = 1,
	ARMYBEHAVIOR = 2,
	END = 3,
}
