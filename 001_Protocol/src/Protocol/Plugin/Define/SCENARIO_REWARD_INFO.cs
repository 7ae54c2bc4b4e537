namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A reward of a scenario; no caller reads a field of it yet.
	/// </summary>
	public class SCENARIO_REWARD_INFO
	{
	}
}
