/*
 * Request carrying one fixed 4-char buffer for the short guild name.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SUBNAME_CREATE_REQ
	{
		public char[] strShortGuildName = new char[4];
	}
}
