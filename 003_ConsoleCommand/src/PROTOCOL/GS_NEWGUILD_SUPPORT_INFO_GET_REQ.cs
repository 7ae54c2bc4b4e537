/*
 * Request whose one field is the byte flag byIsUIOpen.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SUPPORT_INFO_GET_REQ
	{
		public byte byIsUIOpen;
	}
}
