namespace PROTOCOL
{
	public class NEWGUILD_CASTLE_POS
	{
		// the member (NewGuildMember.GetPersonID) and its castle's cell on the world map
		public long i64PersonID;
		public int i32PosX;
		public int i32PosY;
	}
}
