/*
 * Like the battle enemy request, this carries only i64TargetCID.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_BATTLE_RESULT_SET_REQ
	{
		public long i64TargetCID;
	}
}
