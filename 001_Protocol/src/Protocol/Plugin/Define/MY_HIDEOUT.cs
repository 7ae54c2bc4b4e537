namespace Protocol.Plugin.Define
{
	/// <summary>
	/// One of the player's hideouts: its id, kind, the time it ends and its place on the world map.
	/// </summary>
	public class MY_HIDEOUT
	{
		public long HIdeoutId;
		public long HideoutUnique;
		public long ExpireTime;
		public int PosX;
		public int PosY;
	}
}
