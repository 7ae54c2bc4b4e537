/*
 * Request giving a page number, a sort type and an 11-char name buffer.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_LIST_REQ
	{
		public int i32CurPageNum;
		public byte i8SortType;
		public char[] strGuildName = new char[11];
	}
}
