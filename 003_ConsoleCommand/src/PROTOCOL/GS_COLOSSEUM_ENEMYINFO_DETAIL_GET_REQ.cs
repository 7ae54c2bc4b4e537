/*
 * Request giving a ranking and a 64-bit target character ID.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ
	{
		public int i32Ranking;
		public long i64TargetCID;
	}
}
