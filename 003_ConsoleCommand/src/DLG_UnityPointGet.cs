/*
 * Lists the player's military units whose point is still below the conquest point, five rows per
 * page, each showing a castle name and a score text. SetComponent wires the controls and calls
 * RefreshList, which derives the page count and calls DrawGoingList to draw the page label and
 * rows. ClickOK passes the item given through SetItem and the selected row's castle unique to the
 * check dialog. RefreshItem closes both dialogs once that item's count runs out.
 */
using System;

using UnityForms;

using PROTOCOL;
using PROTOCOL.GAME;
using Protocol;

using TsGame;

public class DLG_UnityPointGet : EzForm
{
    public override void InitializeComponent()
    {
		// 파일 로딩.
		UIBaseFileManager kFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm kForm = this;
		kFileManager.LoadFileAll(eUIOsType.UIOS_MOBILE, ref kForm, "DLG_UnityPointGet_mobile", G_ID.DLG_UNITYPOINTGET, true);
        Draggable = false;
        SetScreenCenter();
        ShowBlackBG();
    }

    public override void SetComponent()
    {
		// ===============================================
		// 컨트롤 컴포넌트.
		m_ListBox_ListBox1 = GetControl("ListBox_ListBox1") as UnityForms.ListBox;
        m_ListBox_ListBox1.isScrolling = false;
		m_ListBox_ListBox1.ColumnNum = 2;
		m_ListBox_ListBox1.SetColumnRect(0, 0, 0, 155, 28, SpriteText.Anchor_Pos.Left, 15.0f);
		m_ListBox_ListBox1.SetColumnRect(1, 182, 0, 270, 28, SpriteText.Anchor_Pos.Left, 14.0f);
		m_ListBox_ListBox1.UseColumnRect = true;
		m_ListBox_ListBox1.LineHeight = 28;
        m_Button_getscore = GetControl("Button_getscore") as UnityForms.Button;
		// The get button opens the check dialog; the two page buttons step the page between 1 and
		// the page count.
		m_Button_getscore.Click += new EZValueChangedDelegate(ClickOK);
        m_Box_page = GetControl("Box_page") as UnityForms.Box;

        m_Button_Button12 = GetControl("Button_Button12") as UnityForms.Button;
        m_Button_Button12.Click += BtnPagePre;

        m_Button_Button13 = GetControl("Button_Button13") as UnityForms.Button;
        m_Button_Button13.Click += BtnPageNext;

		// RefreshList uses the list box and page box fetched above, so it has to come last.
		RefreshList();
    }

    /// <summary>
    /// A null item is ignored and the previous one is kept; with none set, ClickOK passes null and
    /// SetMessageBox in the check dialog returns at once.
    /// </summary>
    public void SetItem(Plugin_Item.GameItem _item)
    {
        if (_item != null)
	    {   
            m_item = _item;
	    }
    }

    /// <summary>
    /// Reads the held item's id, so SetItem must have run first; a matching item with a count of
    /// zero or less closes the check dialog, then this one.
    /// </summary>
    public void RefreshItem(Plugin_Item.GameItem _item)
    {
        if (_item.m_lID == m_item.m_lID)
        {
            m_item = _item;

            if (_item.m_nNum <= 0)
            {
                NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_UNITYPOINTGET_CHECK);
                Close();
            }
        }
    }

	public void RefreshList()
	{
        int totalcount = NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnityCount() - NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnity_CompleteCnt();

        // Pages are rounded up: 12 entries give 12 / 5 = 2 plus 1 for the remainder, so 3 pages.
        // The clamps below then force the current page to lie between 1 and that count, and to 1
        // when there are no entries.
        m_i32MaxPage = totalcount / DATACOUNT_PAGE;
        if (totalcount % DATACOUNT_PAGE > 0)
            m_i32MaxPage += 1;

        if (m_i32CurrentPage > m_i32MaxPage)
            m_i32CurrentPage = m_i32MaxPage;
        if (m_i32CurrentPage <= 0)
            m_i32CurrentPage = 1;

        DrawGoingList();
	}

	private void DrawPage()
	{
		string str = m_i32CurrentPage.ToString() + "/" + m_i32MaxPage;
        m_Box_page.SetText(str);
	}

    /// <summary>
    /// Page 2 covers positions 5 to 9, counted only among units that pass the point filter; units
    /// before the window just advance the counter.
    /// </summary>
    private void DrawGoingList()
    {
        DrawPage();

        // 시작 인덱스    
        int iBeginIndex = (m_i32CurrentPage - 1) * DATACOUNT_PAGE;

        // 끝 인덱스
        int iEndIndex = (m_i32CurrentPage * DATACOUNT_PAGE) - 1;

        m_ListBox_ListBox1.Clear();

        int i32CurListNum = 0;
        for (int i = 0; i < NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnityCount(); ++i)
        {
            PROTOCOL.GAME.MYMILITARYUNITY kMilitaryUnity = NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnityList(i);
            if (null == kMilitaryUnity) continue;

            // Units that reached the conquest point are skipped without advancing the position
            // counter.
            if (kMilitaryUnity.m_i64Point >= kMilitaryUnity.m_i64ConQuestPoint)
                continue;

            if (i32CurListNum < iBeginIndex || i32CurListNum > iEndIndex)
            {
                ++i32CurListNum;
                continue;
            }

            ListItem kItem = new ListItem();

            DUNGEON cell = DUNGEON_Manager.Get_Instance().Get_Castle(kMilitaryUnity.m_i32CastleUnique);
            if (null == cell) continue;
            string strName = NrTSingleton<TableText>.Instance.GetText(cell.LANG_TYPE, cell.LANG_IDX);
            kItem.SetColumnStr(0, strName, NrTSingleton<CTextParser>.Instance.GetTextColor("1202"));

            // 점수
            string strScore = string.Empty;
            string strInterfaceExt_7 = (kMilitaryUnity.m_i64Point > 0) ? NrTSingleton<TableText>.Instance.GetTextByInterface("1520") : NrTSingleton<TableText>.Instance.GetTextByInterface("1546") ;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strScore,
                                                          new System.Object[]{strInterfaceExt_7,
                                                                              "nowscore", ANNUALIZED.Convert(kMilitaryUnity.m_i64Point),
                                                                              "maxscore", ANNUALIZED.Convert(kMilitaryUnity.m_i64ConQuestPoint)
                                                                              });

            kItem.SetColumnStr(1, strScore);

            kItem.Key = kMilitaryUnity;

            m_ListBox_ListBox1.Add(kItem);

            // The index is relative to the current page, so the castle chosen last is reselected
            // after any redraw that shows it.
            if (m_last_select_castleunique == kMilitaryUnity.m_i32CastleUnique)
            {
                m_ListBox_ListBox1.SetSelectedItem(i32CurListNum - iBeginIndex);
            }

            ++i32CurListNum;
        }

        m_ListBox_ListBox1.RepositionItems();
    }

    public void ClickOK(IUIObject obj)
    {
		
		// Nothing happens without a selected row or when its data is not a unit.
		int index = m_ListBox_ListBox1.SelectIndex;
		if ( index < 0 )
        {
            return;
        }
		
		IUIListObject pkItem = m_ListBox_ListBox1.SelectedItem;
		if ( null == pkItem )
			return;
		
		PROTOCOL.GAME.MYMILITARYUNITY pkMilitaryUnity = pkItem.Data as PROTOCOL.GAME.MYMILITARYUNITY;
		if( null != pkMilitaryUnity)
		{
            // Kept so the next DrawGoingList reselects this castle's row.
            m_last_select_castleunique = pkMilitaryUnity.m_i32CastleUnique;

            DLG_UnityPointGetCheck kForm = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DLG_UNITYPOINTGET_CHECK) as DLG_UnityPointGetCheck;
            if( null != kForm)
            {
                kForm.SetMessageBox(m_item, pkMilitaryUnity.m_i32CastleUnique);
            }
        }
    }

    /// <summary>
    /// The page buttons only redraw; the page count stays as RefreshList last set it.
    /// </summary>
    private void BtnPagePre(IUIObject obj)
    {
        if (m_i32CurrentPage > 1)
        {
            m_i32CurrentPage--;
            DrawGoingList();
        }
    }

    private void BtnPageNext(IUIObject obj)
    {
        if (m_i32CurrentPage < m_i32MaxPage)
        {
            m_i32CurrentPage++;
            DrawGoingList();
        }
    }


	private UnityForms.ListBox m_ListBox_ListBox1;
    private UnityForms.Button m_Button_getscore;
    private UnityForms.Box m_Box_page;
    private UnityForms.Button m_Button_Button12;
    private UnityForms.Button m_Button_Button13;
        
    
    /// <summary>
    /// Rows per page, used for both the page count and each page's index window.
    /// </summary>
    private const int DATACOUNT_PAGE = 5;
    private int m_i32CurrentPage = 1;
    private int m_i32MaxPage = 1;

    private Plugin_Item.GameItem m_item = null;

    private int m_last_select_castleunique = 0;
}
