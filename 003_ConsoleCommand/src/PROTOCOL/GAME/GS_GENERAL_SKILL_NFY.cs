/*
 * Notice pairing a general's ID with a pre-allocated T_General_Skill.
 */
namespace PROTOCOL.GAME
{
	public class GS_GENERAL_SKILL_NFY
	{
		public NrGeneral.T_General_Skill m_cSkill = new NrGeneral.T_General_Skill();
		public long m_lGeneralID;
	}
}
