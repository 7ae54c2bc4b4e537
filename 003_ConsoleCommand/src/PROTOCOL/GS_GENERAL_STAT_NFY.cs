/*
 * Notice that holds a single int count, Cnt, and nothing more.
 */
namespace PROTOCOL
{
	public class GS_GENERAL_STAT_NFY
	{
		public int Cnt;
	}
}
