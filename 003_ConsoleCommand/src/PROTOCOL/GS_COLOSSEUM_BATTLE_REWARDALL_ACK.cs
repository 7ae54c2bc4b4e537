namespace PROTOCOL
{
	/// <summary>
	/// Every reward card taken; the items they gave follow the head as Plugin_Item.GameItem
	/// records (each item as the avatar now holds it).
	/// </summary>
	public class GS_COLOSSEUM_BATTLE_REWARDALL_ACK
	{
		public int i32Result;
		public int i32ItemCount;
	}
}
