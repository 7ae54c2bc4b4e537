/*
 * Answer that holds only the int chat count i32ChatCnt.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_CHAT_GET_ACK
	{
		public int i32ChatCnt;
	}
}
