namespace ARTUtils
{
	/// <summary>
	/// The language stored under Language.PLAYERPREFS_KEY_NAME, as ScreenUtility reads it for
	/// its file and URL suffixes. Korean and Chinese ("_tw") keep the numbers Language stores
	/// (LANGUAGE_INDEX.KOREAN, CHINESE_TRADITIONAL); American and Indonesian get their own.
	/// </summary>
	public enum SupportLanguage
	{
		Korean = 1,
		Chinese = 3,
		American = 5,
		Indonesian = 6,
	}
}
