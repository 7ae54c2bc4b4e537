namespace PROTOCOL
{
	public class GS_NEWGUILD_MEMBER_JOIN_REQ
	{
		// the applicant; 1 takes them in, 0 turns them away
		public long i64PersonID;
		public byte byIsJoin;
	}
}
