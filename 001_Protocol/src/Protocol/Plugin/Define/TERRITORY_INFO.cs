namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A territory (castle) of a user: its id, its place on the world map (server cells) and the
	/// cells its six work places stand on.
	/// </summary>
	public class TERRITORY_INFO
	{
		public long TID;
		public int i32PosX;
		public int i32PosY;
		public int[] ai32WorkPos = new int[6];
	}
}
