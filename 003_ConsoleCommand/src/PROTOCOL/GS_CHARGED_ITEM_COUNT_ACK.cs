namespace PROTOCOL
{
	/// <summary>
	/// The answer to GS_CHARGED_ITEM_COUNT_REQ: how much of the avatar's gold, silver, rice, wood,
	/// copper, iron and jade came from purchases paid with money.
	/// </summary>
	public class GS_CHARGED_ITEM_COUNT_ACK
	{
		public int goldCount;
		public int silverCount;
		public int riceCount;
		public int woodCount;
		public int copperCount;
		public int ironCount;
		public int dragonballCount;
	}
}
