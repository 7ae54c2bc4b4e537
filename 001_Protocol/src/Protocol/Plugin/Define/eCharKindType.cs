namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eCharKindType values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eCharKindType
	{
		Pet = 0,
		Summon = 1,
	}
}
