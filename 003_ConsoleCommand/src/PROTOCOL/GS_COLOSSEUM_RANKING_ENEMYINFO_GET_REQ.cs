/*
 * Request pairing a ranking with a 64-bit target character ID.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_RANKING_ENEMYINFO_GET_REQ
	{
		public int i32Ranking;
		public long i64TargetCID;
	}
}
