namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A hideout of the guild as its list carries it; no caller reads a field of it yet.
	/// </summary>
	public class GUILD_HIDEOUT
	{
	}
}
