/*
 * Request with three fixed char buffers: message 51, name 11, short name 4.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_CREATE_REQ
	{
		public char[] strGuildMessage = new char[51];
		public char[] strGuildName = new char[11];
		public char[] strShortGuildName = new char[4];
	}
}
