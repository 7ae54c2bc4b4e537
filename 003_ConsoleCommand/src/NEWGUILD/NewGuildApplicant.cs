using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// A character waiting to be accepted into the player's guild (NEWGUILDMEMBER_APPLICANT_INFO).
	/// </summary>
	public class NewGuildApplicant
	{
		private NEWGUILDMEMBER_APPLICANT_INFO m_Info;

		public NewGuildApplicant(NEWGUILDMEMBER_APPLICANT_INFO a_Info)
		{
			this.m_Info = a_Info;
		}

		public long GetPersonID()
		{
			return this.m_Info.i64PersonID;
		}

		public string GetCharName()
		{
			return TKString.NEWString(this.m_Info.strCharName);
		}

		public int GetLevel()
		{
			return this.m_Info.i32Level;
		}
	}
}
