using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// One member of the player's guild as the server sent it (NEWGUILDMEMBER_INFO); the rank and
	/// the weekly contribution change locally when the guild tells of a rank change or a new week.
	/// </summary>
	public class NewGuildMember
	{
		private NEWGUILDMEMBER_INFO m_Info;
		private string m_strCharName;

		public NewGuildMember(NEWGUILDMEMBER_INFO a_Info)
		{
			this.SetInfo(a_Info);
		}

		public void SetInfo(NEWGUILDMEMBER_INFO a_Info)
		{
			this.m_Info = a_Info;
			this.m_strCharName = TKString.NEWString(a_Info.strCharName);
		}

		public long GetPersonID()
		{
			return this.m_Info.i64PersonID;
		}

		public string GetCharName()
		{
			return this.m_strCharName;
		}

		public short GetJobID()
		{
			return this.m_Info.i16JobID;
		}

		public int GetLevel()
		{
			return this.m_Info.i32Level;
		}

		public NewGuildDefine.eNEWGUILD_MEMBER_RANK GetRank()
		{
			return (NewGuildDefine.eNEWGUILD_MEMBER_RANK)this.m_Info.ui8Rank;
		}

		public void SetRank(NewGuildDefine.eNEWGUILD_MEMBER_RANK a_eRank)
		{
			this.m_Info.ui8Rank = (byte)a_eRank;
		}

		public long GetLoginDate()
		{
			return this.m_Info.i64LoginDate;
		}

		public bool IsConnected()
		{
			return this.m_Info.byIsConnected != 0;
		}

		public long GetJoinDate()
		{
			return this.m_Info.i64JoinDate;
		}

		public int GetFaceCharKind()
		{
			return this.m_Info.i32FaceCharKind;
		}

		public byte GetCountry()
		{
			return this.m_Info.byCountry;
		}

		public int GetContribute()
		{
			return this.m_Info.i32Contribute;
		}

		public int GetDailyContribute()
		{
			return this.m_Info.i32DailyContribute;
		}

		public int GetWeeklyContribute()
		{
			return this.m_Info.i32WeeklyContribute;
		}

		public void SetWeeklyContribute(int a_nContribute)
		{
			this.m_Info.i32WeeklyContribute = a_nContribute;
		}

		public int GetStaticContribute()
		{
			return this.m_Info.i32StaticContribute;
		}

		/// <summary>
		/// The name behind the member's job in the job colour ("[job] name" with brackets); a member
		/// without a job gets the name alone.
		/// </summary>
		public string GetCharJobAndNameWithColor(bool a_bBracket)
		{
			return NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(this.GetPersonID(), this.m_strCharName, this.GetJobID(), a_bBracket);
		}

		public string GetCharJobAndName(bool a_bBracket)
		{
			return NrTSingleton<MGMGManager>.Instance.GetJobAndCharName(this.GetPersonID(), this.m_strCharName, this.GetJobID(), a_bBracket);
		}
	}
}
