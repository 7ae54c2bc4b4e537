/*
 * Request with no fields; the type itself is the whole request.
 */
namespace PROTOCOL.GAME
{
	public class GS_MGMG_JOBCOUNT_REQ
	{
	}
}
