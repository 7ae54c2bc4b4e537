namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Sizes of the protocol's text fields (a field holds one more, for the ending '\0'): a name
	/// is 20 characters (the char[21] of every name), a quest's key 32 (char[33]).
	/// </summary>
	public static class STRUCT
	{
		public const int MAX_NAME_LENGTH = 20;
		public const int MAX_QUEST_UNIQUE = 32;
	}
}
