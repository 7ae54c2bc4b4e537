using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

/// <summary>
/// The learn page of one evolution skill slot (General/dlg_moohon_skill_Info_mobile), opened from
/// General_Evolution_Skill_Dlg: the skill's icon, name and explanation, its level, and the souls
/// its next level needs (TableEvolutionSkillDetail) against the souls the hero keeps. Learn asks
/// the server for the next level; the reply comes back to the slot list through RenewalLearn.
/// </summary>
public class Evolution_Skill_Learn_Dlg : Form
{
	private UISprite	m_DT_Skill;
	private UILabel		m_La_SkillName;
	private UILabel		m_La_SkillExplain;
	private UILabel		m_La_SkillLevel;
	private UILabel		m_La_NeedSoul;
	private UITextButton m_BT_Learn;

	private long	m_lGeneralId;
	private short	m_shSkillIndex;
	private int		m_nSkillId;
	private int		m_nSkillLevel;
	private int		m_nRetainedSoulCount;

	public Evolution_Skill_Learn_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		SetCloseButton(GetControl<UITextButton>("BT_Close"));

		m_DT_Skill = GetControl<UISprite>("DT_Skill");
		m_La_SkillName = GetControl<UILabel>("La_SkillName");
		m_La_SkillExplain = GetControl<UILabel>("La_SkillExplain");
		m_La_SkillLevel = GetControl<UILabel>("La_SkillLevel");
		m_La_NeedSoul = GetControl<UILabel>("La_NeedSoul");

		m_BT_Learn = GetControl<UITextButton>("BT_Learn");
		m_BT_Learn.Click = OnClickLearn;
	}

	public override void OnInitData(){}

	public override void OnShow(){}

	public override void OnHide(){}

	public override void OnEnter(){}

	public override void OnClose(){}

	public override void OnRefresh(){}

	/// <summary>
	/// The slot the list's button stands for: its index, skill id and level, and the hero's souls.
	/// </summary>
	public void Init(long generalId, short skillIndex, int skillId, int skillLevel, int retainedSoulCount)
	{
		m_lGeneralId = generalId;
		m_shSkillIndex = skillIndex;
		m_nSkillId = skillId;
		m_nSkillLevel = skillLevel;
		m_nRetainedSoulCount = retainedSoulCount;

		DataEvolutionSkillKind kind = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(skillId);
		if (kind != null)
		{
			m_DT_Skill.spriteName = kind.SkillIconStyle;
			m_DT_Skill.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Skill.spriteName);
			m_La_SkillName.text = NrTSingleton<TableText>.Instance.GetTextByMagic(kind.SkillNameKey);
			m_La_SkillExplain.text = NrTSingleton<TableText>.Instance.GetTextByMagic(kind.SkillExplainKey);
		}

		m_La_SkillLevel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1140") + skillLevel;

		// Past the last level the table has no next row: nothing more to learn.
		DataEvolutionSkillDetail next = NrTSingleton<TableEvolutionSkillDetail>.Instance.GetEvolutionSkillDetail(skillId, skillLevel + 1);
		if (next == null)
		{
			m_La_NeedSoul.text = string.Empty;
			m_BT_Learn.isEnabled = false;
			return;
		}

		m_La_NeedSoul.text = string.Format("{0} / {1}", Plugin_Common.Number_Format((long)retainedSoulCount), Plugin_Common.Number_Format((long)next.NeedSoulCount));
		m_BT_Learn.isEnabled = retainedSoulCount >= next.NeedSoulCount;
	}

	private void OnClickLearn(UITextButton obj)
	{
		DataEvolutionSkillDetail next = NrTSingleton<TableEvolutionSkillDetail>.Instance.GetEvolutionSkillDetail(m_nSkillId, m_nSkillLevel + 1);
		if (next == null || m_nRetainedSoulCount < next.NeedSoulCount)
			return;

		GS_GENERAL_EVOLUTION_SKILL_REQ req = new GS_GENERAL_EVOLUTION_SKILL_REQ();
		req.GeneralId = m_lGeneralId;
		req.EvolutionSkillIndex = m_shSkillIndex;
		req.EvolutionSkillId = m_nSkillId;
		req.EvolutionSkillLevel = (short)(m_nSkillLevel + 1);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_EVOLUTION_SKILL_REQ, req);

		Close();
	}
}
