/*
 * Shows a non-draggable, centred dialog with three tabs of injury entries kept in a dictionary
 * keyed by INJURY_TYPE, plus a countdown label. SetComponent binds the controls and must run
 * before ShowList, Update or the button handlers touch them. SetData empties the dictionary and
 * redraws through ShowList, which the tab and page buttons also call. The cure tabs page through
 * their list four rows at a time, while the history tab fills only its first four rows and hides
 * the paging. Update recomputes the countdown every frame from deadlines stored on the player's
 * character info.
 */
using System.Collections.Generic;
using UnityForms;
public class UI_HospitalWindow : EzForm
{
	/// <summary>
	/// One row of data; ShowList reads a different subset of fields for cure tabs and for the
	/// history tab.
	/// </summary>
	public class Injury_Info
	{
		public INJURY_TYPE m_Type;

		/// <summary>
		/// Portrait used on the GENERAL tab; every other cure tab shows m_txSol instead.
		/// </summary>
		public UIBaseInfoLoder m_txFace;

		public UIBaseInfoLoder m_txSol;

		public int m_nKind;

		public int m_nLevel;

		/// <summary>
		/// In history rows, 0 means the level label reads "Lv. " plus m_nLevel; any other value
		/// shows m_strValue.
		/// </summary>
		public short m_TargetType;

		public string m_strName = string.Empty;

		public string m_strValue = string.Empty;

		public long m_lMoney;

		public long m_Time;
	}

	private const int MAX_VIEW = 4;

	private NrTextMgr m_TextMgr = NrTSingleton<NrTextMgr>.Instance;

	private Toolbar m_tbSelectTap;

	private DrawTexture[] m_txFace;

	private DrawTexture[] m_txFaceBG;

	private Label[] m_lbName;

	private Label[] m_lbValue;

	private Button m_btPre;

	private Button m_btNext;

	private Box bx_PageView;

	private Box[] m_bxCureSlot;

	private Label[] m_lbHistoryName;

	private Label[] m_lbHistoryLevel;

	private Label[] m_lbHistoryTime;

	private Box[] m_bxHistorySlot;

	private DrawTexture[] m_txLine;

	private Label m_lbWatchValue;

	private Box m_bxTimer;

	private INJURY_TYPE m_TapType;

	/// <summary>
	/// One-based page index; ShowList turns it into list offsets.
	/// </summary>
	private int m_iCurPage = 1;

	private int m_iMaxPage;

	/// <summary>
	/// Keyed by tab type; a missing key is handled the same as an empty list.
	/// </summary>
	private Dictionary<INJURY_TYPE, List<Injury_Info>> m_ShowList = new Dictionary<INJURY_TYPE, List<Injury_Info>>();

	private NrMyCharInfo m_pkMyChar;

	public override void InitializeComponent()
	{
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(this, "DLG_HospitalCure_mobile", G_ID.HOSPITALCURE_DLG);
        this.Draggable = false;
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		m_tbSelectTap = (GetControl("BuildingHospital_ToolBar") as Toolbar);
		m_lbWatchValue = (GetControl("HospitalCure_WatchValue1") as Label);
		// Starting countdown text; Update returns early and leaves it unchanged while m_ShowList
		// holds no keys.
		m_lbWatchValue.SetText(Plugin_Common.ConvertTime(300L));

		m_tbSelectTap.TextPos = Toolbar.TEXTPOS.CENTER;
		for (int i = 0; i < 3; i++)
		{
			m_tbSelectTap.Control_Tab[i].AddValueChangedDelegate(BtnTapClick);
		}
		m_tbSelectTap.Control_Tab[0].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("508");
		m_tbSelectTap.Control_Tab[1].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("549");
		m_tbSelectTap.Control_Tab[2].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("680");
		m_tbSelectTap.FirstSetting();

		m_txFace = new DrawTexture[MAX_VIEW];
		m_txFaceBG = new DrawTexture[MAX_VIEW];
		m_lbName = new Label[MAX_VIEW];
		m_lbValue = new Label[MAX_VIEW];
		m_bxCureSlot = new Box[MAX_VIEW];
		m_lbHistoryName = new Label[MAX_VIEW];
		m_lbHistoryLevel = new Label[MAX_VIEW];
		m_lbHistoryTime = new Label[MAX_VIEW];
		m_bxHistorySlot = new Box[MAX_VIEW];
		m_txLine = new DrawTexture[MAX_VIEW];
		for (int j = 0; j < MAX_VIEW; j++)
		{
			m_txFaceBG[j] = (GetControl("HospitalCureList_PortraitSlot" + (j + 1)) as DrawTexture);
			m_txFace[j] = (GetControl("HospitalCureList_Portrait" + (j + 1)) as DrawTexture);
			m_lbName[j] = (GetControl("HospitalCureList_Name" + (j + 1)) as Label);
			m_lbValue[j] = (GetControl("HospitalCureList_LV" + (j + 1)) as Label);
			m_bxCureSlot[j] = (GetControl("Slot" + (j + 1)) as Box);
			// History controls share the cure naming scheme but are numbered 5 to 8, after the
			// four cure slots.
			m_bxHistorySlot[j] = (GetControl("Slot" + (j + 4 + 1)) as Box);
			m_lbHistoryName[j] = (GetControl("HospitalCureList_Name" + (j + 4 + 1)) as Label);
			m_lbHistoryLevel[j] = (GetControl("HospitalCureList_LV" + (j + 4 + 1)) as Label);
			m_lbHistoryTime[j] = (GetControl("Cure_Time" + (j + 1)) as Label);
			// Separator textures are numbered 104 to 107.
			m_txLine[j] = (GetControl("DrawTexture_DrawTexture" + (104 + j)) as DrawTexture);
		}

		m_bxTimer = (GetControl("Box_Box6") as Box);
		m_btPre = (GetControl("BuildingHospital_Pagebtn1") as Button);
		m_btPre.Click += BtnClick_Prev;
		m_btNext = (GetControl("BuildingHospital_Pagebtn2") as Button);
		m_btNext.Click += BtnClick_Next;
		bx_PageView = (GetControl("BuildingHospital_Page") as Box);
		m_TapType = INJURY_TYPE.GENERAL;
		m_pkMyChar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
	}

	public void SetData()
	{
		// Clearing before the redraw makes every tab show empty rows until entries are added
		// again.
		m_ShowList.Clear();
		ShowList();
	}

	private void ShowList()
	{
		int listIdx = 0;
		if (m_TapType != INJURY_TYPE.HISTORY)
		{
			this.ResetViewType(true);
			for (int i = 0; i < 4; i++)
			{
				// Page 2, row 1 reads list index (2-1)*4+1 = 5.
				listIdx = (m_iCurPage - 1) * 4 + i;
				if (m_ShowList.ContainsKey(m_TapType) && listIdx < m_ShowList[m_TapType].Count)
				{
					Injury_Info injury = m_ShowList[m_TapType][listIdx];
					if (m_TapType == INJURY_TYPE.GENERAL)
					{
						m_txFace[i].BaseInfoLoderImage = injury.m_txFace;
					}
					else
					{
						m_txFace[i].BaseInfoLoderImage = injury.m_txSol;
					}
					m_lbName[i].Text = injury.m_strName;
					m_lbValue[i].Text = injury.m_strValue;
					m_txFaceBG[i].Visible = true;
				}
				else
				{
					m_txFaceBG[i].Visible = false;
					m_txFace[i].BaseInfoLoderImage = null;
					m_lbName[i].Text = string.Empty;
					m_lbValue[i].Text = string.Empty;
				}
			}
			if (m_ShowList.ContainsKey(m_TapType))
			{
				// Ceiling division: 9 entries give 9/4 = 2 plus 1 for the remainder, so 3 pages.
				m_iMaxPage = m_ShowList[m_TapType].Count / 4;
				if (m_ShowList[m_TapType].Count % 4 != 0)
				{
					m_iMaxPage++;
				}
			}
			else
			{
				m_iMaxPage = 1;
			}
			// The reset runs before the zero clamp, so an empty list (max 0) sends page 1 > 0 back
			// to 1 before the max becomes 1.
			if (m_iCurPage > m_iMaxPage)
			{
				m_iCurPage = 1;
			}
			if (m_iMaxPage == 0)
			{
				m_iMaxPage = 1;
			}
			bx_PageView.Text = m_iCurPage + " / " + m_iMaxPage;
		}
		else
		{
			this.ResetViewType(false);
			for (int j = 0; j < 4; j++)
			{
				// History is not paged, so rows come straight from indices 0 to 3.
				if (m_ShowList.ContainsKey(m_TapType) && j < m_ShowList[m_TapType].Count)
				{
					m_lbHistoryName[j].Text = m_ShowList[m_TapType][j].m_strName;
					if (m_ShowList[m_TapType][j].m_TargetType == 0)
					{
						m_lbHistoryLevel[j].Text = "Lv. " + m_ShowList[m_TapType][j].m_nLevel;
					}
					else
					{
						m_lbHistoryLevel[j].Text = m_ShowList[m_TapType][j].m_strValue;
					}
					m_lbHistoryTime[j].Text = Plugin_Common.PassTime(m_ShowList[m_TapType][j].m_Time);
				}
				else
				{
					m_lbHistoryName[j].Text = string.Empty;
					m_lbHistoryLevel[j].Text = string.Empty;
					m_lbHistoryTime[j].Text = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// true shows the cure rows, paging controls and timer and hides the history rows; false does
	/// the reverse.
	/// </summary>
	private void ResetViewType(bool value)
	{
		for (int i = 0; i < 4; i++)
		{
			m_txFace[i].Visible = value;
			m_lbName[i].Visible = value;
			m_lbValue[i].Visible = value;
			m_txFaceBG[i].Visible = value;
			m_bxCureSlot[i].Visible = value;
			m_bxHistorySlot[i].Visible = !value;
			m_lbHistoryLevel[i].Visible = !value;
			m_lbHistoryName[i].Visible = !value;
			m_lbHistoryTime[i].Visible = !value;
			m_txLine[i].Visible = !value;
		}
		m_lbWatchValue.Visible = value;
		m_btPre.Visible = value;
		m_btNext.Visible = value;
		bx_PageView.Visible = value;
		m_bxTimer.Visible = value;
	}

	public override void Update()
	{
		base.Update();
		if (m_ShowList.Count == 0)
		{
			return;
		}
		// With no entries on this tab, a fixed time is shown: 300 on SOLDIER, 0 on GENERAL, and
		// the label is left alone on HISTORY.
		if (!m_ShowList.ContainsKey(m_TapType) || m_ShowList[m_TapType].Count == 0)
		{
			if (m_TapType == INJURY_TYPE.SOLDIER)
			{
				m_lbWatchValue.SetText(NrTSingleton<CTextParser>.Instance.GetTextColor("1101") + NrTSingleton<TableText>.Instance.GetTextByInterface("131") + "   " + NrTSingleton<CTextParser>.Instance.GetTextColor("1106") + Plugin_Common.ConvertTime(300L));
			}
			else if (m_TapType == INJURY_TYPE.GENERAL)
			{
				m_lbWatchValue.SetText(NrTSingleton<CTextParser>.Instance.GetTextColor("1101") + NrTSingleton<TableText>.Instance.GetTextByInterface("131") + "   " + NrTSingleton<CTextParser>.Instance.GetTextColor("1106") + Plugin_Common.ConvertTime(0L));
			}
		}
		else
		{
			long remainSec = 0L;
			if (m_TapType == INJURY_TYPE.GENERAL)
			{
				// Dividing the tick difference by 1000: a deadline 65000 ticks ahead shows 65.
				remainSec = (m_pkMyChar.m_lGenHospitalTime - Plugin_Common.GetTick()) / 1000;
				if (remainSec < 0)
				{
					// An expired general timer is cleared and displayed as zero.
					m_pkMyChar.m_lGenHospitalTime = 0L;
					remainSec = 0L;
				}
			}
			else if (m_TapType == INJURY_TYPE.SOLDIER)
			{
				remainSec = 0L;
				remainSec = (m_pkMyChar.m_lSolHospitalTime - Plugin_Common.GetTick()) / 1000;
				if (remainSec < 0)
				{
					// An expired soldier timer restarts 300000 ticks ahead, the same 300 shown at
					// setup; remainSec is left as computed for this frame.
					m_pkMyChar.m_lSolHospitalTime = 300000L + Plugin_Common.GetTick();
				}
			}
			if (m_TapType != INJURY_TYPE.HISTORY)
			{
				m_lbWatchValue.SetText(NrTSingleton<CTextParser>.Instance.GetTextColor("1101") + NrTSingleton<TableText>.Instance.GetTextByInterface("131") + "   " + NrTSingleton<CTextParser>.Instance.GetTextColor("1106") + Plugin_Common.ConvertTime(remainSec));
			}
		}
	}

	public override void Close()
	{
		base.Close();
	}

	private void BtnTapClick(IUIObject obj)
	{
		UIPanelTab clickedTab = (UIPanelTab)obj;
		// Clicking the tab that is already current does nothing; otherwise the panel index is cast
		// to INJURY_TYPE. The page is not reset here, and ShowList only moves it back to 1 when it
		// exceeds the new tab's page count.
		if (clickedTab.panel.index != clickedTab.panelManager.CurrentPanel.index)
		{
			m_TapType = (INJURY_TYPE)clickedTab.panel.index;
			ShowList();
		}
	}

	private void BtnClick_Prev(IUIObject obj)
	{
		m_iCurPage--;
		// At the first page the index is clamped and no redraw happens.
		if (m_iCurPage < 1)
		{
			m_iCurPage = 1;
		}
		else
		{
			ShowList();
		}
	}

	private void BtnClick_Next(IUIObject obj)
	{
		m_iCurPage++;
		// Past the last page the index is clamped to m_iMaxPage without redrawing.
		if (m_iCurPage > m_iMaxPage)
		{
			m_iCurPage = m_iMaxPage;
		}
		else
		{
			ShowList();
		}
	}

	public override void Show()
	{
		base.Show();
		// Each time the window is shown, the quest parameter is raised by one.
		NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(110, 0L, 1L);
	}
}
