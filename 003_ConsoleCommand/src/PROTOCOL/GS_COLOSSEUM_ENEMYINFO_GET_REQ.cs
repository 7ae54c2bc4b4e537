/*
 * Request with no fields; its type alone is the request.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_ENEMYINFO_GET_REQ
	{
	}
}
