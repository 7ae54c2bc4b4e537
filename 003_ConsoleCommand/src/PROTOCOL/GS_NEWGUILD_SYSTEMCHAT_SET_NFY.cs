/*
 * Notice carrying one fixed 101-char message buffer, szMsg.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_SYSTEMCHAT_SET_NFY
	{
		public char[] szMsg = new char[101];
	}
}
