/*
 * Notice holding just a count, Cnt, with no entries of its own.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERALS_NFY
	{
		public int Cnt;
	}
}
