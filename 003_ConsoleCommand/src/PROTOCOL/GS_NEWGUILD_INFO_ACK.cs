namespace PROTOCOL
{
	public class GS_NEWGUILD_INFO_ACK
	{
		public Protocol.Plugin.Define.NEWGUILD_INFO GuildInfo = new Protocol.Plugin.Define.NEWGUILD_INFO();
		public short i16LevelForCreate;
		public int i32MaxApplicantsNum;
		public int i32MaxGuildNum;
		public int i32MaxMemberNum;
		public long i64CreateMoney;
		public long i64NewbieLimitTime;
		public byte ui8NewMasterCheckDay;
		// the records after the head: members, applicants, skills, the members' calls for support
		public int i32MemberNum;
		public int i32ApplicantNum;
		public int i32SkillNum;
		public int i32SupportReqNum;
	}
}
