/*
 * Request with the same single field as its answer, i32ChatCnt.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_CHAT_GET_REQ
	{
		public int i32ChatCnt;
	}
}
