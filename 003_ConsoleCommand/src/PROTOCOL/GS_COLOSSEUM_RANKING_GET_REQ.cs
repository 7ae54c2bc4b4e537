/*
 * Field-less request; only its type distinguishes it from others.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_RANKING_GET_REQ
	{
	}
}
