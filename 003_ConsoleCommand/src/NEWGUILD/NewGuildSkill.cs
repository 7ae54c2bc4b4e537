using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// One guild skill (magic) with its research progress and the bonus parameters of its present
	/// level. The "before" experience is what the skill window showed last, so it can run the gauge
	/// from there to the new value.
	/// </summary>
	public class NewGuildSkill
	{
		private NEWGUILD_SKILL_DETAIL_INFO m_Info;
		private int m_nMagicExp_Before;

		public NewGuildSkill(NEWGUILD_SKILL_DETAIL_INFO a_Info)
		{
			this.m_Info = a_Info;
			this.m_nMagicExp_Before = a_Info.GuildSkillInfo.i32MagicExp;
		}

		/// <summary>
		/// Takes the new state but keeps the "before" experience, so the window can show the step.
		/// </summary>
		public void SetInfo(NEWGUILD_SKILL_DETAIL_INFO a_Info)
		{
			this.m_Info = a_Info;
		}

		public int GetMagicKind()
		{
			return this.m_Info.GuildSkillInfo.i32MagicKind;
		}

		public int GetMagicExp()
		{
			return this.m_Info.GuildSkillInfo.i32MagicExp;
		}

		public int GetMagicExp_Before()
		{
			return this.m_nMagicExp_Before;
		}

		public void SetMagicExp_Before(int a_nMagicExp)
		{
			this.m_nMagicExp_Before = a_nMagicExp;
		}

		public bool IsMagicComplete()
		{
			return this.m_Info.GuildSkillInfo.by8IsResearchComplete != 0;
		}

		/// <summary>
		/// Sum of this skill's parameters of the given kind (NEWGUILD_MAGIC); 0 when it has none.
		/// </summary>
		public int GetParamValue(int a_nMagicType)
		{
			int total = 0;
			for (int i = 0; i < this.m_Info.Param.Length; i++)
			{
				if (this.m_Info.Param[i] != null && this.m_Info.Param[i].i32MagicType == a_nMagicType)
				{
					total += this.m_Info.Param[i].i32ParamValue;
				}
			}
			return total;
		}
	}
}
