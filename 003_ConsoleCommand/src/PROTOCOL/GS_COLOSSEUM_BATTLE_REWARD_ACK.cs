namespace PROTOCOL
{
	/// <summary>
	/// A reward card taken: the card's reward index; the items it gave follow the head as
	/// Plugin_Item.GameItem records (the item as the avatar now holds it).
	/// </summary>
	public class GS_COLOSSEUM_BATTLE_REWARD_ACK
	{
		public int i32Result;
		public int i32RewardIndex;
		public int i32ItemCount;
	}
}
