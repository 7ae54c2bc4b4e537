/*
 * Request giving a magic kind, a limit time and a cash flag.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ
	{
		public byte byUseCash;
		public int i32MagicKind;
		public long i64LimitTime;
	}
}
