/*
 * Request carrying one 64-bit target character ID, i64TargetCID.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ
	{
		public long i64TargetCID;
	}
}
