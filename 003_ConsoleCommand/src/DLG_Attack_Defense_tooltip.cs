using UnityEngine;
using UnityForms;

/// <summary>
/// The tooltip of one military on the attack and defence panels (DLG_ATTACK_Defense): hovering a
/// filled slot loads it with that military, leaving the slot closes it. It shows the user the
/// military belongs to, its leader and how many generals it holds, on the background of the panel
/// it came from (theme 0 the defence panel's, 1 the inner one's).
/// </summary>
public class DLG_Attack_Defense_tooltip : EzForm
{
	DrawTexture m_dtBG;
	Label m_lbUserName;
	Label m_lbLeaderName;
	Label m_lbGeneralCount;

	TERRITORY_PLUNDER_MILITARYINFO_EXTEND m_kMilitary = null;
	byte m_byTemaType = 0;

	public DLG_Attack_Defense_tooltip()
	{
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.PC, ref form, "DLG_ATTACK-Defense_tooltip", G_ID.ATTACK_DEFENSE_TOOLTIP_DLG, false);
	}

	public override void SetComponent()
	{
		m_dtBG = GetControl("DrawTexture_Bg") as DrawTexture;
		m_lbUserName = GetControl("Label_UserName") as Label;
		m_lbLeaderName = GetControl("Label_LeaderName") as Label;
		m_lbGeneralCount = GetControl("Label_GeneralCount") as Label;
	}

	public override void InitData()
	{
		base.InitData();
		Draggable = false;
	}

	/// <summary>
	/// Shows one military; a null military shows nothing.
	/// </summary>
	public void SetData(TERRITORY_PLUNDER_MILITARYINFO_EXTEND a_kMilitary, byte a_byTemaType)
	{
		m_kMilitary = a_kMilitary;
		m_byTemaType = a_byTemaType;

		if (m_dtBG != null)
		{
			m_dtBG.SetTextureKey((m_byTemaType == 1) ? "Com_T_TooltipBg6" : "Com_T_TooltipBg5");
		}

		string userName = string.Empty;
		string leaderName = string.Empty;
		string generalCount = string.Empty;
		if (m_kMilitary != null)
		{
			userName = TKString.NEWString(m_kMilitary.UserName);
			leaderName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_kMilitary.MilitaryLeaderKind);
			generalCount = m_kMilitary.GeneralCount.ToString();
		}

		if (m_lbUserName != null)
			m_lbUserName.SetText(userName);
		if (m_lbLeaderName != null)
			m_lbLeaderName.SetText(leaderName);
		if (m_lbGeneralCount != null)
			m_lbGeneralCount.SetText(generalCount);
	}
}
