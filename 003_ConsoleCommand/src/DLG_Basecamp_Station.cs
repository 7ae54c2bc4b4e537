/*
 * A full-screen modal dialog that lists entries four to a page in a column-laid-out list box, with
 * previous and next page buttons and a deploy button. SetComponent binds the controls, sets the
 * row columns and wires the three buttons and the list selection handler. SetData switches to MINE
 * mode, sets the title and empties the backing list. InitPage derives the page count from an entry
 * count and rewinds to page 1, and ShowList redraws the page label. Selection and the deploy
 * button react only in MINE mode, and deploy stays disabled until a selected row maps to a
 * non-null entry.
 */
using UnityEngine;
using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;

public class DLG_Basecamp_Station : UnityForms.EzForm 
{
	/// <summary>
	/// Rows per page; BtnClick uses it to turn a visible row index into an index in m_ShowList.
	/// </summary>
	private const int MAX_VIEW = 4;
	UnityForms.ListBox m_lbShowList;
	UnityForms.Button m_btPre;
	UnityForms.Button m_btNext;
	UnityForms.Box bx_PageView;
	UnityForms.Button m_btDeploy;
	UnityForms.Label m_Label_title;

	public enum eMODE
	{
		MINE,
		OTHERS,
	}

	private eMODE m_currentMode = eMODE.MINE;

	/// <summary>
	/// The entry behind the last valid selection; deploy is enabled only while it is non-null.
	/// </summary>
	private NrMilitaryinfo m_SelectInfo;
	private List<NrMilitaryinfo> m_ShowList = new List<NrMilitaryinfo>();

	private long m_i64CharID = 0;
	public long CID { get { return m_i64CharID; } }
	private string m_szName = string.Empty;
	public string CharName { get { return m_szName; } }
	public byte Selected_MilitaryUniq { get { return 0; } }

	/// <summary>
	/// Pages are 1-based: the first page is 1, not 0.
	/// </summary>
	private int m_iCurPage = 1;
	private int m_iMaxPage = 1;

	public DLG_Basecamp_Station() : base() {}

public override void InitializeComponent() 
{
	UnityForms.EzForm form = this;
	NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "DLG_Basecamp_Station_mobile", G_ID.BASECAMP_Station_DLG);
	Draggable = false;
	SetScreenCenter();
	ShowBlackBG();
}

public override void SetComponent ()
{
	m_Label_title = GetControl("Label_title") as UnityForms.Label;
	bx_PageView = GetControl("Box_Box6") as UnityForms.Box;
	m_lbShowList = GetControl("ListBox_ListBox") as UnityForms.ListBox;

	m_lbShowList.FontEffect = SpriteText.Font_Effect.Stroke;

	m_lbShowList.UseColumnRect = true;
	m_lbShowList.SelectStyle = "Win_T_ListBtn2";
	m_lbShowList.itemSpacing = 2;
	m_lbShowList.ColumnNum = 11;
	m_lbShowList.LineHeight = 53; 

	// Column 0 spans the whole row; the other columns are placed by pixel offsets inside it.
	m_lbShowList.SetColumnRect(0,   0, 0, 300, 58);
	m_lbShowList.SetColumnRect(1,   7, 7, 41, 41);	//전문병과 아이콘
	m_lbShowList.SetColumnRect(2,   7, 7, 40, 40);	//상하 짤림 문제때문에 스케일을 키웠었다. 당시 0.95.
	m_lbShowList.SetColumnRect(3,   51,  4, 92, 22, SpriteText.Anchor_Pos.Upper_Left,	15);//vertical 4 horizon 51
    m_lbShowList.SetColumnRect(4,   51,  28, 92, 22, SpriteText.Anchor_Pos.Upper_Left,	15);//vertical 28 horizon 51
	m_lbShowList.SetColumnRect(5,	145, 1, 1, 51);	//구분선
    m_lbShowList.SetColumnRect(6,   150, 17, 20, 20);
	m_lbShowList.SetColumnRect(7,   172, 17, 68, 20, SpriteText.Anchor_Pos.Middle_Center, 15);
	m_lbShowList.SetColumnRect(8,	242, 1, 1, 51);	//구분선
	m_lbShowList.SetColumnRect(9,   250, 6, 40, 40);	//상하 짤림 문제때문에 스케일을 키웠었다. 당시 0.95.													

	// List selection changes go to BtnClick, which maps the row to an entry and turns deploy on or
	// off.
	m_lbShowList.AddValueChangedDelegate(BtnClick);

	m_btPre = GetControl("Button_Button5") as UnityForms.Button;
	m_btPre.Click += this.BtnClick_Prev;

	m_btNext = GetControl("Button_Button4") as UnityForms.Button;
	m_btNext.Click += this.BtnClick_Next;

	m_btDeploy = GetControl("Button_ok") as UnityForms.Button;
	m_btDeploy.Click += this.BtnDeploy;
	// Deploy starts disabled so nothing can be deployed before a row is picked.
	m_btDeploy.SetEnabled(false);
}

public override void Close()
{	
	base.Close();
}

	public void SetPlunderSupport(byte PlunderAcceptType, long i64SupportSendCid, long i64PlunderTID, long territorycid, int territoryuserlevel)
	{
	}

	public void SetTopMost()
	{
		TopMost = true;
    }

	public void SetData()
	{
		m_currentMode = eMODE.MINE;
		m_Label_title.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("2446"));
		m_ShowList.Clear();
	}

	private void InitPage(int datacnt)
	{
		// This is a ceiling division: 9 entries give 9 / 4 = 2 with remainder 1, so 3 pages, while
		// 8 give exactly 2, and 0 gives 0 pages with the current page still set to 1.
		m_iMaxPage = datacnt / MAX_VIEW;
		if (datacnt % MAX_VIEW != 0)
		{
			m_iMaxPage++;
		}
		m_iCurPage = 1;
	}

	public void ShowList()
	{
		m_lbShowList.Clear();
		m_lbShowList.RepositionItems();
		bx_PageView.Text = m_iCurPage.ToString() + " / " + m_iMaxPage.ToString();
	}

	void BtnClick(IUIObject obj)
	{
		if (m_currentMode != eMODE.MINE)
			return;

		UnityForms.ListBox lb = (UnityForms.ListBox)obj;
		UIListItemContainer SelectItem = lb.SelectedItem as UIListItemContainer;
		// A row with no Data attached disables deploy instead of picking an entry.
		if (SelectItem.Data == null)
		{
			m_btDeploy.SetEnabled(false);
			return;
		}

        int iSelect = lb.SelectIndex;
        // The page offset is added to the visible row: on page 3, row 2 gives (3 - 1) * 4 + 2 =
        // 10.
        int selectindex = (m_iCurPage - 1) * MAX_VIEW + iSelect;
        // An index past the list leaves deploy and the previous selection as they were.
        if (selectindex >= m_ShowList.Count)
            return;

		m_SelectInfo = m_ShowList[selectindex];
		if (m_SelectInfo != null)
		{
			m_btDeploy.SetEnabled(true);
		}
		else
		{
			m_btDeploy.SetEnabled(false);
		}
	}

	void BtnInfo(IUIObject obj)
	{
	}

	void BtnClick_Prev(IUIObject obj)
	{
		// This stops at page 1; outside MINE mode the page still moves but the list isn't redrawn.
		if (m_iCurPage <= 1)
			return;

		m_iCurPage--;
		if (m_currentMode == eMODE.MINE)
		{
			ShowList();
		}
	}

	void BtnClick_Next(IUIObject obj)
	{
		if (m_iCurPage >= m_iMaxPage)
			return;

		m_iCurPage++;

		if (m_currentMode == eMODE.MINE)
		{
			ShowList();
		}
	}

	void BtnDeploy(IUIObject obj)
	{
		if (m_currentMode != eMODE.MINE)
			return;
	}
}
