/*
 * Answer with a result, a person ID, a join flag and a pre-allocated NEWGUILDMEMBER_INFO.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_MEMBER_JOIN_ACK
	{
		// NewGuildDefine.eNEWGUILD_RESULT
		public int i32Result;
		public long i64PersonID;
		public byte byIsJoin;
		public Protocol.Plugin.Define.NEWGUILDMEMBER_INFO MemberInfo = new Protocol.Plugin.Define.NEWGUILDMEMBER_INFO();
	}
}
