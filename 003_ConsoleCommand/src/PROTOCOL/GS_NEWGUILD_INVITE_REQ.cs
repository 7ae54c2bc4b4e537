/*
 * Request giving a target character ID and a 21-char name buffer.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_INVITE_REQ
	{
		public long i64TargetCID;
		public char[] szCharName = new char[21];
	}
}
