/*
 * Request with no fields, told apart by its type only.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_INVITELIST_GET_REQ
	{
	}
}
