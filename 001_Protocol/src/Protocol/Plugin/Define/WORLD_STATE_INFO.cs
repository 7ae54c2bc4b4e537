namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The state of one world server, kept by its id (WorldServerState). Nothing reads a field of it.
	/// </summary>
	public class WORLD_STATE_INFO
	{
	}
}
