/*
 * Shows the player's items in a scrolling grid of rows with seven slots each, switched between
 * three tabs and, on the equipment tab, filtered and ordered by a drop-down. OnInitComponent binds
 * the controls and hooks up the tab, drop-down and cell callbacks. OnEnter fills the drop-down,
 * resets to the first tab and calls Init, which runs Item_Draw. Item_Draw loads and sorts
 * m_ItemList for the position type kept in the static s_byPosType, then adds one scroll row per
 * seven items. The scroll view then calls ChangeItemInfo for each row cell, and SetItemInfo fills
 * that cell from m_ItemList. Clicking a slot opens a box dialog or an item tooltip, and while a
 * tutorial flag is active Item_Draw shows a fixed list of made-up items instead of the real
 * inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;



public class Inventory_Dlg : Form
{
    public class InvenItemData
    {
        public InvenItemData()
        {
        }

        public int Index { get; set; }
    }

    /// <summary>
    /// Suffixes of the per-slot control names. SetItemInfo loops while the index is below
    /// BT_Select, whose value 7 equals MAX_LIST_COUNT, so each row has slots 0 to 6.
    /// </summary>
    private enum NLB_ItemSlot
    {
        DT_item,
        La_num,
        DT_blackBG,
        La_constant,
        DT_Grade,
        DT_Upgrade,
        La_RemainTime,
        BT_Select
    }

    /// <summary>
    /// Slots per scroll row. Item i of m_ItemList lands in row i / 7, slot i % 7; for example, item
    /// 16 goes to row 2, slot 2.
    /// </summary>
    private const int MAX_LIST_COUNT = 7;

    private UILabel LB_title;
    private UISprite m_DT_Notice;
    private BindScrollView m_NLB_itemslot;
    private UITabBar m_TB_ToolBar;
    private UILabel m_La_Empty;
    private BindableDropDown m_DL_Sorting;
    private UITexture m_DT_PubBG;
    private UILabel LB_AutoMerge;
    private UITextButton m_BT_AutoMerge;
    private int m_SelecetedTap = 0;
    /// <summary>
    /// Items currently drawn, refilled by Item_Draw or a tutorial method. ChangeItemInfo and
    /// SetItemInfo index it by row * MAX_LIST_COUNT + slot, so it must be set before the scroll
    /// view asks for rows.
    /// </summary>
    private Plugin_Item.GameItem[] m_ItemList;

    //인벤토리에서 다른 UI(다이얼로그) 이용해야하는데 인벤토리 전에 열려있던 UI(다이얼로그) 를 지워버리는 현상을 해결하기위해 예외 처리.
    Dictionary<G_ID, UnityEngine.Vector3> relativeDLGs = new Dictionary<G_ID, Vector3>();
    private static readonly float MOVE_AWY_Z = -500f;

	/// <summary>
	/// Static, so the selected position type is shared by every instance and kept between openings.
	/// On_Tab_Button sets it to tab index + 1, and Get_Tab undoes that.
	/// </summary>
	private static byte	s_byPosType = (byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY;

    UIListItemContainer m_cCopyItem;

    /// <summary>
    /// Built on the first OnInitComponent and reused after that, so the three tab names are read
    /// from the text table only once per run.
    /// </summary>
    static string[] s_strTabText = null;
    G_ID m_eParentForm = G_ID.NONE;

    /// <summary>
    /// Index picked in the sort drop-down. Get_ItemList and Inven_Equipped_Sort compare it with
    /// E_DDLSortType values, while SortTypeSet fills the drop-down in E_InvenDDLSortType order.
    /// </summary>
    int m_sort = 0;

    public Inventory_Dlg()
    {
    }

    public override void OnInitComponent()
	{
        LB_title			= dataBindContext.Get<UILabel>("LB_title");
        LB_title.text		= NrTSingleton<TableText>.Instance.GetTextByInterface("19");

        m_La_Empty = GetControl<UILabel>("La_Empty");

        UITextButton BT_Close		= dataBindContext.Get<UITextButton>("BT_Close");
        BT_Close.Click 				= (obj) => container.Close();
        // The VIP button, which the VIP challenge points at, opens the VIP window.
        dataBindContext.Get<UITextButton>("BT_vip").Click = (obj) => Common_Building_Manager.On_VIP_OK(null);

		if( s_strTabText == null ){
			s_strTabText = new string[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("1156"),
				NrTSingleton<TableText>.Instance.GetTextByInterface("111"),
				NrTSingleton<TableText>.Instance.GetTextByInterface("1157")
			};
		}

        m_DT_PubBG = dataBindContext.Get<UITexture>("DT_PubBG");

        m_BT_AutoMerge = dataBindContext.Get<UITextButton>("BT_AutoMerge");
        m_BT_AutoMerge.Click = OnClickAutoMerge;

        SetShowLayer(3, false);
        SetBackGround();

        m_TB_ToolBar		= dataBindContext.Get<UITabBar>("TB_ToolBar");

		// Every tab shares On_Tab_Button, which gets the tab index and maps it to a position type.
		for( int i = 0; i < s_strTabText.Length; ++i ){
			m_TB_ToolBar.GetTabInfo( (uint)i ).tabName = s_strTabText[i];
			m_TB_ToolBar.GetTabInfo( (uint)i ).callback = On_Tab_Button;
		}

        m_TB_ToolBar.UpdateTabMenu();

        m_NLB_itemslot = dataBindContext.Get<BindScrollView>("NLB_itemslot");
        m_NLB_itemslot.isEnableClick = true;
        // Cells are created at this form's depth on the GUI layer; OnShow copies the container
        // depth to the scroll view again each time the form is shown.
        m_NLB_itemslot.Init(this.container.depth, (int)UnityDefine.TsLayer.GUI);
        // The scroll view calls ChangeItemInfo with a row cell and its index; this is how slots
        // get filled after Item_Draw adds the rows.
        m_NLB_itemslot.OnChange += ChangeItemInfo;

        m_DL_Sorting = dataBindContext.Get<BindableDropDown>("DL_Sorting");
        // Changing the sort choice stores the index and redraws the current position type.
        m_DL_Sorting.onChanged += OnClickDropBox;

        m_DT_Notice = dataBindContext.Get<UISprite>("DT_Notice");
    }

    public override void	OnInitData()
    {
        // Sends a request with a newly created, unfilled packet asking the server to check item
        // remaining times; nothing here waits for a reply.
        PROTOCOL.GAME.GS_CHECK_ITEM_REMAIN_TIME_NFY data = new PROTOCOL.GAME.GS_CHECK_ITEM_REMAIN_TIME_NFY();
        PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_CHECK_ITEM_REMAIN_TIME_NFY, data);
    }

    public override void	OnEnter()
    {
        // Refills the drop-down and the notice, shows the list layer with the sort filter hidden,
        // then selects tab 0 and draws the inventory position type.
        SortTypeSet();
        ItemPiecePossibleCheck();

        SetShowLayer((int)E_InvenDLGLayer.List, true);
        SetShowLayer((int)E_InvenDLGLayer.ItemSortFilter, false);
        // If m_SelecetedTap is already 0, On_Tab_Button returns at once. In that case the explicit
        // SetPosType and Init below are what reset the position type and draw the list.
        m_TB_ToolBar.Clk_TabBtn(0);
        SetPosType(Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY);
        Init();
    }

    public override void OnClose()
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public override void OnRefresh()
    {
    }

    public override void OnShow()
    {
        m_NLB_itemslot.depth = this.container.depth;
        // Reports one inventory opening to the quest system, passing the current position type
        // from s_byPosType.
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal((byte)QUEST_CONST.eQUESTCODE.QUESTCODE_OPENIVENTORY, s_byPosType, 1);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    private void SetBackGround()
    {
        string filePath = "Texture/Territory/";

        // If the texture fails to load, the background keeps whatever texture it had and only a
        // warning is logged.
        var texture = Teldetec.Memory.ResourceCache.LoadFromResources(filePath + "territory_general_bg") as Texture2D;
        if (texture != null)
            m_DT_PubBG.mainTexture = texture;
        else
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");       
    }

    private void SortTypeSet()
    {
        m_DL_Sorting.Clear();

        // Adds one entry per E_InvenDDLSortType value below Max, so an entry's position equals its
        // enum value. Values without a case get the text "No name".
        for (int i = 0; i < (int)E_InvenDDLSortType.Max; ++i)
        {
            string typeText = string.Empty;
			switch (i)
            {
                case (int)E_InvenDDLSortType.GradeType:
                    // Each label gets a leading space before the table text.
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("172");
                    break;

                case (int)E_InvenDDLSortType.OwnType:
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("173");
                    break;

                case (int)E_InvenDDLSortType.GradeOneType:
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("250");
                    break;

                case (int)E_InvenDDLSortType.GradeTwoType:
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("251");
                    break;

                case (int)E_InvenDDLSortType.GradeThreeType:
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("252");
                    break;

                case (int)E_InvenDDLSortType.GradeFourType:
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("253");
                    break;

                case (int)E_InvenDDLSortType.GradeFiveType:
                    typeText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("254");
                    break;

                default:
                    typeText = "No name";
                    break;
            }

            m_DL_Sorting.AddItem(typeText);
        }

        // Colors the popup list text, then selects the first entry.
        m_DL_Sorting.popup_List.textColor = NrTSingleton<CTextParser>.Instance.GetTextColorInfo("1605");
        m_DL_Sorting.selectedIndex = 0;
    }

    public void ItemPiecePossibleCheck()
    {
        // The notice sprite is shown only when Common_Item.IsItemPieceMakePossbile reports that an
        // item piece can be made now.
        if (Common_Item.IsItemPieceMakePossbile() == true)
            m_DT_Notice.gameObject.SetActive(true);
        else
            m_DT_Notice.gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the territory main form's position in relativeDLGs and sets its z to MOVE_AWY_Z
    /// (-500), leaving x and y as they were. Nothing happens if that form is not found.
    /// </summary>
    void MoveAwayRelativeDLGs()
    {
        DLG_TerritoryMain territoryUI = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
        Vector3 orgPos = Vector3.zero;
        if (territoryUI != null)
        {
            orgPos = territoryUI.container.formUI.gameObject.transform.position;
            relativeDLGs[G_ID.TERRITORYMAIN_DLG] = orgPos;

            orgPos.z = MOVE_AWY_Z;
            territoryUI.container.formUI.gameObject.transform.position = orgPos;
        }
    }

    void ComeBackRelativeDLGs()
    {
        EzForm relativeDLG;
        foreach (KeyValuePair<G_ID, Vector3> items in relativeDLGs)
        {
            relativeDLG = NrTSingleton<FormsManager>.Instance.GetForm(items.Key);
        }
    }

    void OnClickAutoMerge(UITextButton obj)
    {
        MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_AutoPieceMerge_Result>(G_ID.DLG_AutoPieceMerge_Result, string.Empty);
    }

    /// <summary>
    /// Fills one row cell, where row r covers items r * 7 to r * 7 + 6; for example, row 2 covers
    /// items 14 to 20. Reaching the end of m_ItemList stops the null check early, but a null entry
    /// inside the row leaves the whole cell untouched.
    /// </summary>
    void ChangeItemInfo(LoopBaseItem _cell, object _data)
    {
        int index = _cell.index;

        for (short i = 0; i < MAX_LIST_COUNT; ++i)
        {
            int itemIndex = index * MAX_LIST_COUNT + i;

            if (itemIndex >= m_ItemList.Length)
                break;

            //아이템이 하나라도 nullㅗbject이면 UI 미출력.
            Plugin_Item.GameItem cItem = m_ItemList[itemIndex];
            if (cItem == null)
                return;
        }

        LoopBaseItem itemSlot = _cell;
        SetItemInfo(ref itemSlot, index);
    }

    /// <summary>
    /// Shows or hides each of the seven slots of row index and sets its picture, stars, badge,
    /// count, caption, remaining time and click data. Controls are looked up by name plus slot
    /// number, such as DT_item3, or DT_Grade3_4 for the fifth star of slot 3.
    /// </summary>
    void SetItemInfo(ref LoopBaseItem _Item, int index)
    {
        for (short i = 0; i < (int)NLB_ItemSlot.BT_Select;i++)
        {
            int itemIndex = index * MAX_LIST_COUNT + i;
            // Slots past the end of the list are hidden by the else branch. With 15 items, row 2
            // shows slot 0 only.
            if (itemIndex < m_ItemList.Length)
            {
                _Item.SetShowLayer((int)i, true);

                int listIndex = (int)i;
                Plugin_Item.GameItem l_cItem = m_ItemList[itemIndex];

                // Falls back to the manager's texture when no basic image is found.
                Texture2D l_ItemTexture = Common_Item.GetItemBasicImage(l_cItem.m_lUnique);

                UITexture DT_item = _Item.dataContext.Get<UITexture>(string.Format("DT_item{0}",listIndex));
                if (l_ItemTexture != null)
                    DT_item.mainTexture = l_ItemTexture;
                else
                    DT_item.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(l_cItem.m_lUnique);

                UISprite DT_Upgrade = _Item.dataContext.Get<UISprite>(string.Format("DT_Upgrade{0}", listIndex));
                UILabel LB_RemainTime = _Item.dataContext.Get<UILabel>(string.Format("La_RemainTime{0}", listIndex));
                UISprite DT_blackBG = _Item.dataContext.Get<UISprite>(string.Format("DT_blackBG{0}", listIndex));
                UILabel LB_constant = _Item.dataContext.Get<UILabel>(string.Format("La_constant{0}", listIndex));
                UILabel l_cNum = _Item.dataContext.Get<UILabel>(string.Format("La_num{0}", listIndex));
                // Five star sprites per slot; SetGradeCondition walks them in index order 0 to 4.
                UISprite[] DT_Grades = new UISprite[5];
                for (int j = 0; j < 5; j++)
                {
                    var grade = _Item.Get<UISprite>(string.Format("DT_Grade{0}_{1}", i, j));
                    DT_Grades[j] = grade;
                }

                // Ranked equipment shows rank stars and a level, while other items hide the stars
                // and show a count. For rank 3, stars 0 to 2 get Win_I_Star and stars 3 and 4 get
                // Win_I_StarBG.
                if (Plugin_Item.Is_EquipItem(l_cItem.m_lUnique) && l_cItem.m_shRank > 0)
                {
                    DT_blackBG.gameObject.SetActive(false);
                    LB_constant.gameObject.SetActive(false);

                    SetGradeCondition(ref DT_Grades, (idx, DT_Grade) =>
                    {
                        DT_Grade.gameObject.SetActive(true);
                        string spriteName = string.Empty;
                        if (idx < l_cItem.m_shRank)
                            spriteName = "Win_I_Star";
                        else
                            spriteName = "Win_I_StarBG";

                        DT_Grade.spriteName = spriteName;
                    }
                         );

                    // The upgrade badge needs all three conditions: the level equals the item's
                    // maximum level, the rank is below 5, and the item can be enhanced.
                    if (l_cItem.m_nLevel == Item_Total_Manager.Get_Instance().GetItemMaxLevel(l_cItem.m_lUnique) && l_cItem.m_shRank < 5 && Item_Total_Manager.Get_Instance().Is_Enhance(l_cItem.m_lUnique))
                    {
                        DT_Upgrade.gameObject.SetActive(true);
                        DT_Upgrade.spriteName = "I_ItemUpgrade";
                    }
                    else
                    {
                        DT_Upgrade.gameObject.SetActive(false);
                    }

                    l_cNum.text = Plugin_Common.Get_Lv(l_cItem.m_nLevel);
                }
                else
                {
                    DT_Upgrade.gameObject.SetActive(false);
                    SetGradeCondition(ref DT_Grades, (idx, DT_Grade) =>
                    {
                        DT_Grade.gameObject.SetActive(false);
                    }
                    );

                    // Items that are not ranked equipment show their count as "x" plus the
                    // formatted number.
                    l_cNum.text = "x" + Plugin_Common.Number_Format(l_cItem.m_nNum);
                }

                // Piece items reuse DT_Upgrade as a piece icon, overriding what the branches above
                // set. It shows I_ItemPiece02 once the owned count reaches the count needed to
                // complete, for example 10 of 10, and I_ItemPiece at 9 of 10.
                if (Plugin_Item.Get_Item_Area(l_cItem.m_lUnique) == Plugin_Item.E_ITEM_AREA.POS_PIECE)
                {
                    DT_Upgrade.gameObject.SetActive(true);
                    int itemMyNum = l_cItem.m_nNum;
                    int itemNeedNum = Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(l_cItem.m_lUnique);
                    string iconName = string.Empty;
                    if (itemMyNum >= itemNeedNum)
                        iconName = "I_ItemPiece02";
                    else
                        iconName = "I_ItemPiece";

                    DT_Upgrade.spriteName = iconName;
                    long compUnique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(l_cItem.m_lUnique);

                    int pieceType = Item_Total_Manager.Get_Instance().GetPieceItemType(l_cItem.m_lUnique);
                    int grade = 0;
                    // When IsShowStar is false, the star sprites keep what the branch above set.
                    if (Item_Total_Manager.Get_Instance().IsShowStar(l_cItem.m_lUnique) == true)
                    {
                        // Piece types 0 and 2 take the completion grade and ask GetGeneralStarKey
                        // for each star's sprite name. Other types use the rank of the completed
                        // item with the filled-or-empty rule; for example, grade 2 fills stars 0
                        // and 1.
                        if ((pieceType == 0) || (pieceType == 2))
                            grade = Item_Total_Manager.Get_Instance().GetItemCompleteGrade(l_cItem.m_lUnique);
                        else if (Plugin_Item.Get_Item_Area(l_cItem.m_lUnique) == Plugin_Item.E_ITEM_AREA.POS_PIECE)
                            grade = Item_Total_Manager.Get_Instance().Get_Rank(compUnique);

                        SetGradeCondition(ref DT_Grades, (idx, DT_Grade) =>
                        {
                            DT_Grade.gameObject.SetActive(true);
                            string spriteName = string.Empty;
                            if ((pieceType == 0) || (pieceType == 2))
                                spriteName = Plugin_Item.GetGeneralStarKey(idx, grade);
                            else
                            {
                                if (idx < grade)
                                    spriteName = "Win_I_Star";
                                else
                                    spriteName = "Win_I_StarBG";
                            }

                            DT_Grade.spriteName = spriteName;
                        }
                        );
                    }
                }

                // The caption and its dark background show only when the item's text type is above
                // 0 and its index string parses to a number above 0. int.Parse throws if that
                // string is not a whole number. The caption text is prefixed with the color code
                // from entry 1107.
                if (Item_Total_Manager.Get_Instance().GetItemContantLangType(l_cItem.m_lUnique) > 0)
                {
                    if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(l_cItem.m_lUnique)) > 0)
                    {
                        string constant = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(l_cItem.m_lUnique), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(l_cItem.m_lUnique));
                        constant = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), constant);
                        DT_blackBG.gameObject.SetActive(true);
                        LB_constant.gameObject.SetActive(true);
                        LB_constant.text = constant;
                    }
                    else
                    {
                        DT_blackBG.gameObject.SetActive(false);
                        LB_constant.gameObject.SetActive(false);
                    }
                }
                else
                {
                    DT_blackBG.gameObject.SetActive(false);
                    LB_constant.gameObject.SetActive(false);
                }

                // Items without an end time hide LB_RemainTime.
                if (l_cItem.m_lEndTime > 0)
                {
                    // Time left is the end time minus the current time, clamped at 0. For example,
                    // an end time of 1000 at time 1200 shows 0.
                    long remainTime = l_cItem.m_lEndTime - Plugin_Common.GetCurTime();
                    remainTime = remainTime > 0 ? remainTime : 0;
                    LB_RemainTime.gameObject.SetActive(true);
                    LB_RemainTime.text = Plugin_Common.TimeToText_Short_NotSecond(remainTime);
                }
                else
                {
                    LB_RemainTime.gameObject.SetActive(false);
                }

                UITextButton BT_Select = _Item.dataContext.Get<UITextButton>(string.Format("BT_Select{0}", listIndex));
                // The button carries its item so On_Click_Mouse can read it back from data.
                BT_Select.data = l_cItem;
                BT_Select.Click = On_Click_Mouse;
            }
            else
            {
                _Item.SetShowLayer((int)i, false);
            }
        }
    }

    /// <summary>
    /// Calls the callback once per sprite with its index, so each caller's lambda decides that
    /// sprite's visibility and sprite name.
    /// </summary>
    void SetGradeCondition(ref UISprite[] _gradeArray, System.Action<int, UISprite> _conditionCallback)
    {
        for (int i = 0; i < _gradeArray.Length; i++)
        {
            _conditionCallback(i, _gradeArray[i]);
        }
    }

    /// <summary>
    /// Reverses the tab-to-position mapping in On_Tab_Button, which stores tab index + 1.
    /// </summary>
    int Get_Tab()
    {
        return (int)s_byPosType - 1;
    }

	/// <summary>
	/// Always draws the inventory position type, whatever s_byPosType holds.
	/// </summary>
	public void	Init(){
        Item_Draw((byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY);
    }
	
	public Plugin_Item.E_ITEM_POSTYPE	Get_Current_Pos_Type(){
		return (Plugin_Item.E_ITEM_POSTYPE)s_byPosType;
	}

    public static void SetPosType(Plugin_Item.E_ITEM_POSTYPE a_ePosType)
    {
        s_byPosType = (byte)a_ePosType;
    }
	
	/// <summary>
	/// Hands the item to the parent form through Set_Value. Returns true only when a parent form id
	/// is set and FormsManager finds that form; otherwise it returns false and passes nothing.
	/// </summary>
	public bool	Set_Parent_Item( Plugin_Item.GameItem	a_cItem ){

		bool	l_bResult = false;
		if( m_eParentForm != G_ID.NONE ){

			EzForm	l_cForm = NrTSingleton<FormsManager>.Instance.GetForm(m_eParentForm);
			if( l_cForm != null ){
				l_cForm.Set_Value( a_cItem );
				l_bResult = true;
			}
		}
		
		return l_bResult;
	}

	public	void	Clear_Copy_Item()
	{
	}

	private	void	Sell_Button_Text_Change(){
    }
	
	private	void	Set_Item_Sell_Mode(bool a_bIsVisible){

	}

	private bool	Is_Item_Sell_Mode(){

		return false;
	}


	private	bool	Is_Select_Item(){

		return false;
	}

	
	/// <summary>
	/// Rebuilds the list for a position type and resets the scroll rows. Active tutorials take
	/// priority, upgrade before merge, and replace the real items. A null list from the item source
	/// returns early and leaves the previous rows as they were.
	/// </summary>
	public void	Item_Draw( byte a_byPosType){

		if (DummyItemUpgrade.IsActive == true)
        {
            ItemUpgradeTutorial();
            return;
        }

        if (DummyItemMerge.IsActive == true)
        {
            ItemMergeTutorial();
            return;
        }

        // Only the equipment position type uses the drop-down, first to filter by grade and then
        // to choose the order. Other types always use BasicItemSort.
        if ( a_byPosType == (byte)Plugin_Item.E_ITEM_POSTYPE.POS_EQUIPMENT ){
            m_ItemList = Get_ItemList();
            if (m_ItemList == null)
                return;
            Inven_Equipped_Sort(ref m_ItemList);
        }
        else
        {
            m_ItemList = Common_Item.GetItems(a_byPosType, true);
            if (m_ItemList == null)
                return;
            Item_Sort(ref m_ItemList);
        }
        //가장 첫 아이템에 난이도 획득 가능한 장비가 존재하면 가장 첫 아이템과 자리를 바꾼다.
        int recommendTable = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
        if (recommendTable == 10007 && Common_Item.GetItem(700105L) != null)
        {//0단계 정예(살인자 무기)
            Plugin_Item.GameItem equipItem = Common_Item.GetItem(700105L);
            Plugin_Item.GameItem tempItem = null;
            if (m_ItemList.Length > 0 && m_ItemList[0].m_lUnique != 700105L)
                tempItem = m_ItemList[0];
            if (tempItem != null)
            {
                for (int i = 0; i < m_ItemList.Length; i++)
                {
                    // Only the first copy found takes the old first item. If the target item is
                    // not in this tab's list, nothing is swapped.
                    if (m_ItemList[i].m_lUnique == 700105L)
                    {
                        m_ItemList[i] = tempItem;
                        m_ItemList[0] = equipItem;
                        break;
                    }
                }
            }
        }
        else if (recommendTable == 101 && Common_Item.GetItem(700093L) != null)
        {//2단계 보통(하드메탈 전차 프레임)
            Plugin_Item.GameItem equipItem = Common_Item.GetItem(700093L);
            Plugin_Item.GameItem tempItem = null;
            if (m_ItemList.Length > 0 && m_ItemList[0].m_lUnique != 700093L)
                tempItem = m_ItemList[0];
            if (tempItem != null)
            {
                for (int i = 0; i < m_ItemList.Length; i++)
                {
                    if (m_ItemList[i].m_lUnique == 700093L)
                    {
                        m_ItemList[i] = tempItem;
                        m_ItemList[0] = equipItem;
                        break;
                    }
                }
            }
        }
        m_NLB_itemslot.Clear();

        // One row per seven items plus one. For example, 14 items give 3 rows with the last one
        // fully hidden, 15 items give 3 rows with one item in the last, and 0 items give 1 empty
        // row.
        int count = m_ItemList.Length / MAX_LIST_COUNT + 1;
        for (short i = 0; i < count; ++i)
        {
            m_NLB_itemslot.AddItem(i);
        }

        m_NLB_itemslot.Repostiion();

        // An empty list shows the empty label with text entry 707 from the text table.
        bool emptyView = m_ItemList.Length <= 0;
        m_La_Empty.gameObject.SetActive(emptyView);

        if (emptyView)
            m_La_Empty.text = NrTSingleton<TableText>.Instance.GetTextByInterface("707");
    }


	/// <summary>
	/// Looks up the item at a position and passes it to the three-argument overload, which fetches
	/// its image slot from Common_Item.
	/// </summary>
	private	void	Item_Draw(byte a_byPosType, short a_shPosItem){

		Plugin_Item.GameItem	l_kTemp = Common_Item.GetItem(a_byPosType, a_shPosItem);
		Item_Draw(  l_kTemp, a_byPosType, a_shPosItem );
	}
	
	private	void	Item_Draw( Plugin_Item.GameItem	a_cItem, byte a_byPosType, short a_shPosItem){

		ImageSlot	l_kSlot = Common_Item.Get_Image_Slot( a_cItem, a_shPosItem );
		
		// 조각습득필요도,숙련도 표시
		if( a_byPosType == (byte)Plugin_Item.E_ITEM_POSTYPE.POS_PIECE ){
			l_kSlot.ItemPiece = true;
		}
	}


	/// <summary>
	/// Maps the tab index to a position type as index + 1 and redraws; clicking the current tab
	/// again does nothing. Tab 0 hides the sort filter, while other tabs show it and fire the
	/// toolbar click event. Any type other than inventory or equipment becomes POS_PIECE with the
	/// filter hidden again, and the auto merge layer shows only on the piece tab.
	/// </summary>
	private	void	On_Tab_Button(uint _tabIdx)
	{
        int nextPostType = (int)_tabIdx;

        if (nextPostType == m_SelecetedTap)
            return;
        m_SelecetedTap = nextPostType;
        s_byPosType = (byte)(m_SelecetedTap + 1);

        if (nextPostType == 0)
        {
            SetShowLayer((int)E_InvenDLGLayer.ItemSortFilter, false);
        }
        else
        {
            SetShowLayer((int)E_InvenDLGLayer.ItemSortFilter, true);
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVENTORY_DLG, "TB_ToolBar", null);
        }

        if ((byte)s_byPosType != (byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY && (byte)s_byPosType != (byte)Plugin_Item.E_ITEM_POSTYPE.POS_EQUIPMENT)
        {
            s_byPosType = (byte)Plugin_Item.E_ITEM_POSTYPE.POS_PIECE;
            SetShowLayer((int)E_InvenDLGLayer.ItemSortFilter, false);
        }

        Item_Draw(s_byPosType);
        SetShowLayer((int)E_InvenDLGLayer.AutoMerge, nextPostType == (int)E_InvenTap.Piece);
	}
	

	/// <summary>
	/// Reads the item from the clicked button's data and ignores clicks without one. Tutorial
	/// events fire for items 700105 and 700093 under their recommended tables, and for item 1001
	/// always. Boxes whose use type is 0 open the box dialog; everything else opens the tooltip and
	/// fires a select event with no value.
	/// </summary>
	private	void	On_Click_Mouse(UITextButton a_oObject)
	{
         Plugin_Item.GameItem l_kTemp = a_oObject.data as Plugin_Item.GameItem;

         if (l_kTemp == null)
             return;

        if ( l_kTemp != null)
        {
            int recommendTable = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
            if (recommendTable == 10007 && l_kTemp.m_lUnique == 700105L)
            {//0단계 정예(살인자 무기)
                NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVENTORY_DLG, "BT_Select0", 700105);
            }
            recommendTable = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
            if (recommendTable == 101 && l_kTemp.m_lUnique == 700093L)
            {//2단계 보통(하드메탈 전차 프레임)
                NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVENTORY_DLG, "BT_Select0", 700093);
            }

            if (l_kTemp.m_lUnique == 1001L)
            {
                NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVENTORY_DLG, "BT_Select0", 1001);
            }

            if (Plugin_Item.Get_Item_Area(l_kTemp.m_lUnique) == Plugin_Item.E_ITEM_AREA.BOX && Item_Total_Manager.Get_Instance().GetBoxUseType(l_kTemp.m_lUnique) == 0)
            {
                Use_BoxItem_Dlg dialog = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.USE_BOXITEM_DLG) as Use_BoxItem_Dlg;
                if (dialog != null)
                    dialog.SetBoxData(l_kTemp.m_lUnique);
            }
            else
            {
                Inventory_Tooltip_Dlg openTooltip = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG, string.Empty);
                if (openTooltip != null)
                {
                    openTooltip.SetItemInfo(l_kTemp, true);
                    NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.INVENTORY_DLG, "BT_Select0", null);
                }
            }
        }		
	}
	

	private	void	On_Multi_Select_Button(IUIObject	a_oObject){

	}
	
	private	void	On_Multi_Select_Clear_Button(IUIObject	a_oObject){
	}


	private	void	On_Sell_Button(IUIObject	a_oObject){
	}


	private void	On_Item_Sell_Ok( MsgBoxUI	a_cthis, object	a_oObject){
	}


	private void	On_Item_Sell_No( MsgBoxUI	a_cthis, object	a_oObject){

		Set_Item_Sell_Mode(false);
	}

	

	private void	On_Item_Sell(){

	}

	public	void	OnDragDrop(EZDragDropParams a_sDragDropParams)
	{
	}

    /// <summary>
    /// Stores the chosen index and redraws the current position type; of the position types, only
    /// equipment reads m_sort.
    /// </summary>
    void OnClickDropBox(string _name, int _idx)
    {
        m_sort = _idx;
        Item_Draw(s_byPosType);
    }

    /// <summary>
    /// Grade sorting passes each pair to Common_Item.Item_Sorting reversed, with the flag true.
    /// Owned sorting and any other index pass the pair in order with the flag false.
    /// </summary>
    void Inven_Equipped_Sort(ref Plugin_Item.GameItem[] itemList)
    {
        if (itemList == null)
            return;

        int sortType = m_sort;
        switch (sortType)
        {
            case (int)E_DDLSortType.GradeType:
                Array.Sort<Plugin_Item.GameItem>(itemList,
              delegate(Plugin_Item.GameItem item_1, Plugin_Item.GameItem item_2)
              {
                  return Common_Item.Item_Sorting(item_2, item_1, true);
              });
                break;

            case (int)E_DDLSortType.OwnType:
                Array.Sort<Plugin_Item.GameItem>(itemList,
              delegate(Plugin_Item.GameItem item_1, Plugin_Item.GameItem item_2)
              {
                  return Common_Item.Item_Sorting(item_1, item_2, false);
              });
                break;

            default:
                Array.Sort<Plugin_Item.GameItem>(itemList,
              delegate(Plugin_Item.GameItem item_1, Plugin_Item.GameItem item_2)
              {
                  return Common_Item.Item_Sorting(item_1, item_2, false);
              });
                break;
        }
    }

    /// <summary>
    /// Grade and owned sorting read all items of the position type, while the five grade entries
    /// ask for grade 1 to 5 only. Any other index returns null, which makes Item_Draw return
    /// without redrawing.
    /// </summary>
    Plugin_Item.GameItem[] Get_ItemList()
    {
        int sortType = m_sort;
        Plugin_Item.GameItem[] items = null;
        switch (sortType)
        {
            case (int)E_DDLSortType.GradeType:
            case (int)E_DDLSortType.OwnType:
                    items = Common_Item.GetItems(s_byPosType, true);
                break;
            case (int)E_DDLSortType.GradeOneType:
                items = Common_Item.GetGradeItems(s_byPosType, 1);
                break;
            case (int)E_DDLSortType.GradeTwoType:
                items = Common_Item.GetGradeItems(s_byPosType, 2);
                break;
            case (int)E_DDLSortType.GradeThreeType:
                items = Common_Item.GetGradeItems(s_byPosType, 3);
                break;
            case (int)E_DDLSortType.GradeFourType:
                items = Common_Item.GetGradeItems(s_byPosType, 4);
                break;
            case (int)E_DDLSortType.GradeFiveType:
                items = Common_Item.GetGradeItems(s_byPosType, 5);
                break;
        }

        return items;
    }

    void Item_Sort(ref Plugin_Item.GameItem[] itemList)
    {
        if (itemList == null)
            return;

        Array.Sort<Plugin_Item.GameItem>(itemList,
      delegate(Plugin_Item.GameItem item_1, Plugin_Item.GameItem item_2)
      {
          return BasicItemSort(item_1,item_2);
      });
    }

    /// <summary>
    /// Orders items by sort number, lowest first. If either item is a material or piece, a complete
    /// item comes before an incomplete one whatever the sort numbers; two complete or two
    /// incomplete items fall back to sort numbers. For example, a piece holding 3 of 5 needed,
    /// compared as item_1 against a complete item, returns 1, so the piece goes after.
    /// </summary>
    public int BasicItemSort(Plugin_Item.GameItem item_1, Plugin_Item.GameItem item_2)
    {
        int item_1_Num = Item_Total_Manager.Get_Instance().GetItemSortNum( item_1.m_lUnique );
        int item_2_Num = Item_Total_Manager.Get_Instance().GetItemSortNum( item_2.m_lUnique );
        int result = 0;
        result = item_1_Num.CompareTo(item_2_Num);

        // The completion rule applies when either item is a material or piece item; the other
        // items count as complete, so a pair is ordered alike in both directions.
        bool item_1_Piece = Plugin_Item.Get_Item_Area(item_1.m_lUnique) == Plugin_Item.E_ITEM_AREA.ITEM_ING||
            Plugin_Item.Get_Item_Area(item_1.m_lUnique) == Plugin_Item.E_ITEM_AREA.POS_PIECE;
        bool item_2_Piece = Plugin_Item.Get_Item_Area(item_2.m_lUnique) == Plugin_Item.E_ITEM_AREA.ITEM_ING||
            Plugin_Item.Get_Item_Area(item_2.m_lUnique) == Plugin_Item.E_ITEM_AREA.POS_PIECE;
        if (item_1_Piece || item_2_Piece)
        {
            int item_1_myItemNum = item_1.m_nNum;
            int item_1_needNum = item_1_Piece ? Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(item_1.m_lUnique) : 0;
            int item_2_myItemNum = item_2.m_nNum;
            int item_2_needNum = item_2_Piece ? Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(item_2.m_lUnique) : 0;

            if (item_1_myItemNum >= item_1_needNum)
            {
                if (item_2_myItemNum >= item_2_needNum)
                {
                    result = item_1_Num.CompareTo(item_2_Num);
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                if (item_2_myItemNum >= item_2_needNum)
                    result = 1;
            }
          }
        return result;
    }

    /// <summary>
    /// Replaces the list with one dummy item per entry of m_ItemUpgerdeUnique, each with rank 1,
    /// level 1, the equipment position type and slot i. It then rebuilds the rows the same way
    /// Item_Draw does, so five items give one row.
    /// </summary>
    private void ItemUpgradeTutorial()
    {
        m_ItemList = new Plugin_Item.GameItem[m_ItemUpgerdeUnique.Length];
        for (int i = 0; i < m_ItemUpgerdeUnique.Length; i++)
        {
            m_ItemList[i] = new Plugin_Item.GameItem();
            m_ItemList[i].m_lUnique = m_ItemUpgerdeUnique[i];
            m_ItemList[i].m_shRank = 1;
            m_ItemList[i].m_nLevel = 1;
            m_ItemList[i].m_byPosType = (byte)Plugin_Item.E_ITEM_POSTYPE.POS_EQUIPMENT;
            m_ItemList[i].m_shPosItem = (short)i;
        }

        m_NLB_itemslot.Clear();
        int count = m_ItemList.Length / MAX_LIST_COUNT + 1;
        for (short i = 0; i < count; ++i)
        {
            m_NLB_itemslot.AddItem(i);
        }

        m_NLB_itemslot.Repostiion();
    }

    /// <summary>
    /// Unique ids of the dummy items built by ItemUpgradeTutorial.
    /// </summary>
    readonly long[] m_ItemUpgerdeUnique = { 1001, 1003, 1005, 1007, 400001 };

    /// <summary>
    /// Works like ItemUpgradeTutorial, but sets level 5 and makes as many items as
    /// m_ItemMergeUnique has entries, two, which fit in one row.
    /// </summary>
    private void ItemMergeTutorial()
    {
        m_ItemList = new Plugin_Item.GameItem[m_ItemMergeUnique.Length];
        for (int i = 0; i < m_ItemMergeUnique.Length; i++)
        {
            m_ItemList[i] = new Plugin_Item.GameItem();
            m_ItemList[i].m_lUnique = m_ItemUpgerdeUnique[i];
            m_ItemList[i].m_shRank = 1;
            m_ItemList[i].m_nLevel = 5;
            m_ItemList[i].m_byPosType = (byte)Plugin_Item.E_ITEM_POSTYPE.POS_EQUIPMENT;
            m_ItemList[i].m_shPosItem = (short)i;
        }

        m_NLB_itemslot.Clear();
        int count = m_ItemList.Length / MAX_LIST_COUNT + 1;
        for (short i = 0; i < count; ++i)
        {
            m_NLB_itemslot.AddItem(i);
        }

        m_NLB_itemslot.Repostiion();
    }
    readonly long[] m_ItemMergeUnique = { 1001, 1003 };
}
