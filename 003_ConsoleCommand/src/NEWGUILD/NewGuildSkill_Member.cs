using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// The player's own share in one guild skill: the experience invested and the state of the
	/// research buttons (index 0 and 1).
	/// </summary>
	public class NewGuildSkill_Member
	{
		private NEWGUILD_SKILL_MEMBER_INFO m_Info;

		public NewGuildSkill_Member(NEWGUILD_SKILL_MEMBER_INFO a_Info)
		{
			this.m_Info = a_Info;
		}

		public int GetMagicKind()
		{
			return this.m_Info.i32MagicKind;
		}

		/// <summary>
		/// Button 0 and 1 have a value; any other index gives 0.
		/// </summary>
		public byte GetBtnValue(int a_nBtnIndex)
		{
			switch (a_nBtnIndex)
			{
			case 0:
				return this.m_Info.byBtn1Value;
			case 1:
				return this.m_Info.byBtn2Value;
			}
			return 0;
		}
	}
}
