/*
 * Request giving building and target IDs plus two byte flags.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SUPPORT_SET_REQ
	{
		public long i64BuildingID;
		public long i64TargetCID;
		public byte IsSupportAll;
		public byte IsSupportEnd;
	}
}
