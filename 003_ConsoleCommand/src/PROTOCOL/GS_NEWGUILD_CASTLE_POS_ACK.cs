namespace PROTOCOL
{
	public class GS_NEWGUILD_CASTLE_POS_ACK
	{
		// the guild members' castles on the world map (NEWGUILD_CASTLE_POS), after the head
		public int i32Count;
	}
}
