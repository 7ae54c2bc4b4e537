/*
 * A full-screen modal dialog with five fixed slots, each made of labels and textures. SetComponent
 * creates one GenInfo per slot, finds its controls by names ending in the slot number 1 to 5, and
 * hides every slot. GenInfo.SetVisible shows or hides a slot's textures together and blanks its
 * labels when hiding. GetGeneralClassKey turns a class byte into a grade texture key.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;

public class DLG_Basecampinfo : UnityForms.EzForm
{
	private const int MAX_VIEW = 5;

	/// <summary>
	/// Holds the controls of one slot so the whole slot can be shown or hidden together.
	/// </summary>
	public class GenInfo
	{
		public UnityForms.Label m_lbGenName;
		public UnityForms.Label m_lbSolValue;
		public UnityForms.Label m_lbGenLevel;
		public UnityForms.Label m_Label_warrior_name;

		public UnityForms.DrawTexture m_dtSlotBG;
		public UnityForms.DrawTexture m_txGenImg;
		public UnityForms.DrawTexture m_dtGenBG;
		public UnityForms.DrawTexture m_dtLine;
		public UnityForms.DrawTexture m_dtGenWeapon;
		public UnityForms.DrawTexture m_dtGenGrade;

		public UnityForms.DrawTexture m_dtSolGrade;
		public UnityForms.DrawTexture m_dtSolGradeBG;
		public UnityForms.DrawTexture m_dtSolGuage;
		public UnityForms.DrawTexture m_dtSolGuageBG;

		public void SetVisible(bool bset)
		{
			m_dtSlotBG.Visible = bset;
			m_txGenImg.Visible = bset;
			m_dtGenBG.Visible = bset;
			m_dtLine.Visible = bset;
			m_dtGenWeapon.Visible = bset;
			m_dtGenGrade.Visible = bset;
			m_dtSolGrade.Visible = bset;
			m_dtSolGradeBG.Visible = bset;
			m_dtSolGuage.Visible = bset;
			m_dtSolGuageBG.Visible = bset;

			// Labels are blanked rather than hidden, so a hidden slot shows no stale text.
			if (false == bset)
			{
				m_lbGenName.Text = string.Empty;
				m_lbSolValue.Text = string.Empty;
				m_lbGenLevel.Text = string.Empty;
				m_Label_warrior_name.Text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Stays full of nulls until SetComponent fills every entry, so SetVisible can't be called on a
	/// slot before that.
	/// </summary>
	private GenInfo[] m_GenInfo = new GenInfo[MAX_VIEW];

	private long m_CharID = 0;
	public long CharID { get { return m_CharID; } }

	public DLG_Basecampinfo() : base() {}

public override void InitializeComponent()
{
	UnityForms.EzForm form = this;
	NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "DLG_Basecamp_info_mobile", G_ID.BASECAMP_INFO_DLG);
	Draggable = false;
	SetScreenCenter();
	ShowBlackBG();
}

	/// <summary>
	/// Starts at 0 and is read through GetUniq.
	/// </summary>
	private byte TeamUnique = 0;
	public byte GetUniq()
	{
		return TeamUnique;
    }

public override void SetComponent ()
{
	int i = 0;
	for (i = 0; i < MAX_VIEW; ++i)
	{
		m_GenInfo[i] = new GenInfo();

		// Control names are 1-based: slot index 0 binds "DrawTexture_slotbg1", and index 4 binds
		// "...5".
		m_GenInfo[i].m_dtSlotBG = GetControl("DrawTexture_slotbg" + (i+1).ToString()) as UnityForms.DrawTexture;
        m_GenInfo[i].m_txGenImg = GetControl("BasecampInfo_Portrait" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtGenBG = GetControl("DrawTexture_itembg" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_lbGenName = GetControl("BasecampInfo_Name" + (i+1).ToString()) as UnityForms.Label;
		m_GenInfo[i].m_lbGenLevel = GetControl("BasecampInfo_lv" + (i+1).ToString()) as UnityForms.Label;
		m_GenInfo[i].m_dtGenWeapon = GetControl("BasecampInfo_Weapon" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtGenGrade = GetControl("BasecampInfo_WorrGrade" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtSolGradeBG = GetControl("DrawTexture_warriorbg" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtSolGrade = GetControl("DrawTexture_warrior" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtLine = GetControl("BasecampInfo_line" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtSolGuageBG = GetControl("BasecampInfo_gaugebg" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_dtSolGuage = GetControl("BasecampInfo_gauge" + (i+1).ToString()) as UnityForms.DrawTexture;
		m_GenInfo[i].m_lbSolValue = GetControl("BasecampInfo_Value" + (i+1).ToString()) as UnityForms.Label;
		m_GenInfo[i].m_Label_warrior_name = GetControl("Label_warrior_name" + (i+1).ToString()) as UnityForms.Label;

		// Every slot starts hidden and empty.
		m_GenInfo[i].SetVisible(false);
    }
}

	public void SetData()
	{
	}

	public void SetData(NrMilitaryinfo info)
	{
	}

	static public string GetGeneralClassKey(byte CLASS)
	{
		string szKeyClass = string.Empty;
		// Only classes 0 to 3 have a key; for example CLASS 2 gives "Win_I_WorrGradeAm", and any
		// other value returns an empty string.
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
