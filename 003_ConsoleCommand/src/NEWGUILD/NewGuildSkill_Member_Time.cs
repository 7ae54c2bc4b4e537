using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// When the player may next invest in guild skills: the limit time and whether the limit is
	/// reached.
	/// </summary>
	public class NewGuildSkill_Member_Time
	{
		private long m_i64SkillLimitTime;
		private bool m_bIsSkillLimitOver;

		public void SetData(NEWGUILDMEMBER_SKILL_TIME_INFO a_Info)
		{
			this.SetChangeData(a_Info.i64LimitTime, a_Info.byIsLimitOver);
		}

		public void SetChangeData(long a_i64SkillLimitTime, byte a_byIsSkillLimitOver)
		{
			this.m_i64SkillLimitTime = a_i64SkillLimitTime;
			this.m_bIsSkillLimitOver = a_byIsSkillLimitOver != 0;
		}

		public long GetSkillLimitTime()
		{
			return this.m_i64SkillLimitTime;
		}

		public bool IsSkillLimitOver()
		{
			return this.m_bIsSkillLimitOver;
		}
	}
}
