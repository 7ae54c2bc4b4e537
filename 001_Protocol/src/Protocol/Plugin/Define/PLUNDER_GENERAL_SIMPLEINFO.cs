namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A general of a plunder troop, kept in the troop's list; no caller reads a field of it yet.
	/// </summary>
	public class PLUNDER_GENERAL_SIMPLEINFO
	{
	}
}
