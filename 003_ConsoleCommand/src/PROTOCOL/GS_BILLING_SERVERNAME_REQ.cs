/*
 * Request with no fields; nothing beyond its type is carried.
 */
namespace PROTOCOL
{
	public class GS_BILLING_SERVERNAME_REQ
	{
	}
}
