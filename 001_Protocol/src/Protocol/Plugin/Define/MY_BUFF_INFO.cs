namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A buff on one of the player's generals: the general, the buff, what gave it, its two
	/// values and the server time it ends (0 or less: it lasts).
	/// </summary>
	public class MY_BUFF_INFO
	{
		public long GeneralID;
		public long BuffUnique;
		public eBUFF_FROM BuffFrom;
		public long Param1;
		public long Param2;
		public long DestroyTime;
	}
}
