/// <summary>
/// Character ids by role: the user's own character, also the player the user moves, is the
/// character manager's first id.
/// </summary>
public static class NrCharKindType
{
	public const int CHAR_TYPE_USER = NrCharacterManager.MY_CHAR_ID;
	public const int CHAR_TYPE_PLAYER = NrCharacterManager.MY_CHAR_ID;
}
