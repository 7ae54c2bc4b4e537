/*
 * Request carrying a single 21-char name buffer for the search.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_INVITE_SEARCH_REQ
	{
		public char[] szCharName = new char[21];
	}
}
