/*
 * Shows one broadcast military's units in five fixed slots and titles the dialog with the owner's
 * name. SetComponent binds each slot's controls by names ending in 1 to 5, attaches a progress
 * helper to each gauge and hides every slot. SetData fills the title through a text-table
 * template, then walks the five unit entries. It fills a slot for each unit that is present and
 * has a known char kind, and hides a slot whose unit is missing or has buid -1. GetGeneralClassKey
 * picks the grade texture key.
 */
using UnityEngine;

public class DLG_Broadcast_GeneralList_Mobile : UnityForms.EzForm
{
	/// <summary>
	/// Groups one slot's controls; SetVisible hides the textures and blanks the labels, and
	/// m_HelperProgress drives the gauge fill.
	/// </summary>
	public class GenInfo
	{
		public UnityForms.Label m_lbGenName;
		public UnityForms.Label m_lbSolValue;
		public UnityForms.Label m_lbGenLevel;

		public UnityForms.DrawTexture m_txGenImg;		
		public UnityForms.DrawTexture m_dtLine;
		public UnityForms.DrawTexture m_dtGenWeapon;		
		public UnityForms.DrawTexture m_dtGenGrade;		
		public UnityForms.DrawTexture m_dtSolGuage;
		public UnityForms.DrawTexture m_dtSolGuageBG;

		public NrUIHelper.ProgressHelper m_HelperProgress;

		public void SetVisible(bool bset)
		{
			m_txGenImg.Visible = bset;
			m_dtLine.Visible = bset;
			m_dtGenWeapon.Visible = bset;
			m_dtGenGrade.Visible = bset;
			m_dtSolGuage.Visible = bset;
			m_dtSolGuageBG.Visible = bset;

			if (false == bset)
			{
				m_lbGenName.Text = string.Empty;
				m_lbSolValue.Text = string.Empty;
				m_lbGenLevel.Text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Five slots, matching the fixed loop counts in SetComponent and SetData.
	/// </summary>
	GenInfo[] m_GenInfo = new GenInfo[5];

	UnityForms.Label m_BasecampInfo_Title;

	public DLG_Broadcast_GeneralList_Mobile() : base() 
	{
	}
public override void InitializeComponent() 
{
	UnityForms.EzForm form = this;
	NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "DLG_Broadcast_GeneralList_mobile", G_ID.BROADCAST_SUMMON_LIST);
	Draggable= false;
	SetScreenCenter();
}

public override void SetComponent ()
{
	m_BasecampInfo_Title = GetControl("BasecampInfo_Title") as UnityForms.Label;

	for(int i = 0; i < 5; i++)
	{
		m_GenInfo[i] = new GenInfo();
        m_GenInfo[i].m_txGenImg = GetControl("BasecampInfo_Portrait" + (i + 1).ToString()) as UnityForms.DrawTexture;
        m_GenInfo[i].m_lbGenName = GetControl("BasecampInfo_Name" + (i + 1).ToString()) as UnityForms.Label;
        m_GenInfo[i].m_lbGenLevel = GetControl("BasecampInfo_lv" + (i + 1).ToString()) as UnityForms.Label;
        m_GenInfo[i].m_dtGenWeapon = GetControl("BasecampInfo_Weapon" + (i + 1).ToString()) as UnityForms.DrawTexture;
        m_GenInfo[i].m_dtGenGrade = GetControl("BasecampInfo_WorrGrade" + (i + 1).ToString()) as UnityForms.DrawTexture;
        m_GenInfo[i].m_dtLine = GetControl("BasecampInfo_line" + (i + 1).ToString()) as UnityForms.DrawTexture;
        m_GenInfo[i].m_dtSolGuageBG = GetControl("BasecampInfo_gaugebg" + (i + 1).ToString()) as UnityForms.DrawTexture;
        m_GenInfo[i].m_dtSolGuage = GetControl("BasecampInfo_gauge" + (i + 1).ToString()) as UnityForms.DrawTexture;
        // The helper is built on the gauge texture bound just above; SetData feeds it a fill
        // ratio.
        m_GenInfo[i].m_HelperProgress = NrUIHelper.CreateProgressProcess(m_GenInfo[i].m_dtSolGuage);
        m_GenInfo[i].m_lbSolValue = GetControl("BasecampInfo_Value" + (i + 1).ToString()) as UnityForms.Label;

		m_GenInfo[i].SetVisible(false);
	}
}

	public void SetData(PROTOCOL.GAME.BATTLE_CAST_MILITARY_INFO military)
	{
		// With no data the dialog keeps whatever it showed before.
		if(military == null)
		{
			return;
		}

		string szTitle = string.Empty;
        // ReplaceParam fills the "generalname" placeholder of the text-table template with the
        // owner's name.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szTitle, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("2395"), "generalname",
                                                        TKString.NEWString(military.user_name)});
        m_BasecampInfo_Title.SetText(szTitle);

		// Reused for both the level text and the soldier count text.
		string szCount = string.Empty;
		for(int i = 0; i < 5; ++i)
		{
			// Requires unit_info to hold at least five entries, since indexes 0 to 4 are read
			// without a length check.
			PROTOCOL.GAME.BATTLE_CAST_UNIT_INFO unit_info = military.unit_info[i];
			if(unit_info != null && unit_info.buid != -1)
			{
				CHARKIND_INFO kind = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(unit_info.charkind);
				// If the char kind isn't found, the slot is neither refreshed nor hidden and keeps
				// its earlier content.
				if (kind != null)
				{
					m_GenInfo[i].SetVisible(true);
					
					string szKeyClass = string.Empty;
					szKeyClass = GetGeneralClassKey(kind.CLASS);
					m_GenInfo[i].m_dtGenGrade.SetTextureKey(szKeyClass);
					m_GenInfo[i].m_txGenImg.SetTexture(kind.GetCharImg());
					m_GenInfo[i].m_lbGenName.SetText(kind.GetName());
                    // The level goes into the template's "count" placeholder.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szCount, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("1031"), "count", unit_info.level });
                    m_GenInfo[i].m_lbGenLevel.SetText(szCount);

					m_GenInfo[i].m_dtGenWeapon.BaseInfoLoderImage = ClassICON.Get_Instance().GetClassLoader(kind.WEAPON);
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szCount, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("2396"),
                                                                "nownum", (ANNUALIZED.Convert(unit_info.sol_good)), "maxnum", (ANNUALIZED.Convert(unit_info.sol_max)) });
                    m_GenInfo[i].m_lbSolValue.SetText(szCount);
					// The gauge fill is good over max: 300 good of 1200 max gives 0.25.
					float f = (float)unit_info.sol_good / (float)unit_info.sol_max;
					m_GenInfo[i].m_HelperProgress.SetValue(f);
				}
			}
			else
			{
				m_GenInfo[i].SetVisible(false);
			}
		}
	}
	/// <summary>
	/// Maps classes 0 to 3 to grade texture keys; any other class gives an empty string, and
	/// SetTextureKey receives that.
	/// </summary>
	static public string GetGeneralClassKey(byte CLASS)
	{
		string szKeyClass = string.Empty;
		switch (CLASS)
		{
		case 0:
			szKeyClass = "Win_I_WorrGradeCm";
			break;
		case 1:
			szKeyClass = "Win_I_WorrGradeBm";
			break;
		case 2:
			szKeyClass = "Win_I_WorrGradeAm";
			break;
		case 3:
			szKeyClass = "Win_I_WorrGradeSm";
			break;
		}

		return szKeyClass;
	}
}
