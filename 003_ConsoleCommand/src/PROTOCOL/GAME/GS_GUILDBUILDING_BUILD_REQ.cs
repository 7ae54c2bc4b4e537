/*
 * Request giving a building's unique value and an X, Y position.
 */
namespace PROTOCOL.GAME
{
	public class GS_GUILDBUILDING_BUILD_REQ
	{
		public int i32GBUnique;
		public int Pos_X;
		public int Pos_Y;
	}
}
