/*
 * Request with no fields; the type alone identifies it.
 */
namespace PROTOCOL
{
	public class GS_PVPSHOP_POINT_INFO_REQ
	{
	}
}
