/// <summary>
/// What a GID a window was given names.
/// </summary>
public enum eGID_TYPE
{
	UNKNOWN,
	GENERAL
}
