using System.Collections.Generic;

/// <summary>
/// The guild skills of a tier (the tabs): each with its research experience and whether it is
/// done. Tiers above the one the finished skills reach stay locked. A skill opens its detail
/// window, where the members invest in it.
/// </summary>
public class NewGuild_Skill_Dlg : Form
{
	private UITabBar m_TB_Grade;
	private BindScrollView m_NLB_Skill;
	private UILabel m_La_Gold;
	private int m_nGrade = 1;

	public override void OnInitComponent()
	{
		base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
		m_La_Gold = GetControl<UILabel>("La_Gold");
		m_NLB_Skill = GetControl<BindScrollView>("NLB_Skill");
		m_NLB_Skill.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Skill.OnChange += SetSkillItem;
		m_TB_Grade = GetControl<UITabBar>("ToolBar_Grade");
		// The tab lists, which a view may leave unset.
		m_TB_Grade.Init_Object();
		for (int i = 0; i < m_TB_Grade.tabInfo_List.Count; i++)
		{
			m_TB_Grade.GetTabInfo((uint)i).callback = OnClickGrade;
		}
		m_TB_Grade.selectIndex = 0u;
		m_TB_Grade.UpdateTabMenu();
	}

	public override void OnInitData()
	{
		Update_UI();
	}

	private void OnClickGrade(uint idx)
	{
		m_nGrade = (int)idx + 1;
		Update_UI();
	}

	public void Update_UI()
	{
		m_NLB_Skill.Clear();
		List<NrDataNewGuildSkill> skills = NrTSingleton<NrTableNewGuildSkill>.Instance.Get_SkillGradeList(m_nGrade);
		if (skills != null)
		{
			foreach (NrDataNewGuildSkill skill in skills)
			{
				m_NLB_Skill.AddItem(skill);
			}
		}
		m_NLB_Skill.Repostiion();
		Set_MineItemNum();
	}

	/// <summary>
	/// The gold the player holds, which the research donations spend.
	/// </summary>
	public void Set_MineItemNum()
	{
		m_La_Gold.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700001));
	}

	private void SetSkillItem(LoopBaseItem item, object data)
	{
		NrDataNewGuildSkill skill = (NrDataNewGuildSkill)data;
		NEWGUILD.NewGuildSkill guildSkill = NrTSingleton<NewGuildManager>.Instance.GetGuildSkill(skill.m_nMagicKind);
		int exp = (guildSkill == null) ? 0 : guildSkill.GetMagicExp();
		bool locked = skill.m_nSkillGrade > NrTSingleton<NewGuildManager>.Instance.GetCompleteSkillGrade();
		item.Get<UISprite>("DT_SkillIcon").spriteName = skill.m_strIconPath;
		item.Get<UILabel>("La_SkillName").text = NrTSingleton<TableText>.Instance.GetText(skill.m_nLangType, skill.m_nLangIdx.ToString());
		item.Get<UILabel>("La_Exp").text = string.Format("{0}/{1}", exp, skill.m_nSkillExp_Max);
		item.Get<UISlider>("PB_Exp").value = (skill.m_nSkillExp_Max <= 0) ? 0f : (float)exp / (float)skill.m_nSkillExp_Max;
		item.Get<UISprite>("DT_Complete").gameObject.SetActive(guildSkill != null && guildSkill.IsMagicComplete());
		item.Get<UISprite>("DT_Lock").gameObject.SetActive(locked);
		item.Get<UITextButton>("BT_Skill", skill, OnClickSkill).isEnabled = !locked;
	}

	private void OnClickSkill(UITextButton obj)
	{
		NrDataNewGuildSkill skill = (NrDataNewGuildSkill)obj.data;
		NewGuild_Skill_Detail_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Skill_Detail_Dlg>(G_ID.NEWGUILD_SKILL_DETAIL_DLG, string.Empty);
		if (dlg != null)
		{
			dlg.SetMagicKind(skill.m_nMagicKind);
			dlg.Update_UI();
		}
	}
}
