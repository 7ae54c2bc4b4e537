/*
 * Answer giving the current and last page numbers and a guild count.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_LIST_ACK
	{
		public int i32CurPageNum;
		public int i32GuildListNum;
		public int i32MaxPageNum;
	}
}
