/*
 * Request with no fields; nothing rides along with its type.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SUGGESTION_INFO_REQ
	{
	}
}
