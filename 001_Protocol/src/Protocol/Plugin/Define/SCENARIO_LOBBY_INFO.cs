namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The lobby of a scenario; no caller reads a field of it yet.
	/// </summary>
	public class SCENARIO_LOBBY_INFO
	{
	}
}
