namespace PROTOCOL
{
	public class GS_NEWGUILD_CREATE_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		// the player's gold after paying for the guild
		public Plugin_Item.GameItem Item = new Plugin_Item.GameItem();
	}
}
