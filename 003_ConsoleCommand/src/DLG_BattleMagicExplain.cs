/*
 * Explains the skill of the currently selected battle character in a panel at the bottom of the
 * screen, hidden until asked for. Show_MagicExplain checks the skill text option, fills the panel
 * through Set_MagicExplain and shows it. InitData refills the panel the same way.
 */
using UnityEngine;
using UnityForms;

public class DLG_BattleMagicExplain : UnityForms.EzForm
{
	#region EzForm virtual func
	public DLG_BattleMagicExplain() : base() { }

	public override void InitializeComponent()
	{
		EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUBASE_MOBILE, ref form, "Battle/DLG_Battle_magicexplain_mobile", G_ID.BATTLE_MAGIC_EXPLAIN, false);
    }

	public override void SetComponent()
	{
		m_lbSkillExplain = GetControl("Label_skill") as Label;
		m_dtSkillPortrait = GetControl("portrait") as DrawTexture;

		// Places the form at x 0 with its bottom edge on the bottom of the screen.
		SetLocation(0, GUICamera.height - GetSize().y);

        Hide();
    }
    
    public override void InitData()
    {
		Set_MagicExplain();
    }

    public override void Update()
    {
    }
    
    public override void OnClose()
    {
    }
    #endregion

    Label							m_lbSkillExplain		= null;
	DrawTexture						m_dtSkillPortrait		= null;
	BATTLESKILL_DETAIL				m_BSkillDetail			= null;
	CPlayer							m_pkSelectChar			= null;

	void Set_MagicExplain()
	{
		if (null == Battle.GetClient())
		{
			return;
		}
		
		m_pkSelectChar = Battle.GetClient().SelectBattleSkillChar();
		if (null == m_pkSelectChar)
		{
			return;
		}

		// Chain: selected character, its weapon-based skill code, that skill's level for the
		// character kind, then the skill detail. A null at any step returns early and leaves the
		// previous text and icon in place.
		int iSkillCode	= m_pkSelectChar.SelectBattleSkillByWeapon();
		int iSkillLevel = m_pkSelectChar.GetCharKindInfo().GetBattleSkillLevel(iSkillCode);

		m_BSkillDetail						= NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(iSkillCode, iSkillLevel);
		if (null == m_BSkillDetail)
		{
			return;
		}

		//텍스트 테이블
		string strSkillTooltip		= m_BSkillDetail.m_nSkillTooltip;
		string strText				= NrTSingleton<TableText>.Instance.GetText("Magic", strSkillTooltip);
		m_lbSkillExplain.SetText(strText);

		//Effect
		string strSkillRange = null;
		// The portrait control shows the skill's range icon rather than a face.
		strSkillRange = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillRangeIconTexture( iSkillCode );
		
		m_dtSkillPortrait.SetTexture(strSkillRange);		
	}

	public void Show_MagicExplain()
	{
		if (false == NrTSingleton<BattleSkill_Manager>.Instance.GetSkillTextUse())
		{
			return;
		}
		
		Set_MagicExplain();
		Show();
	}
}
