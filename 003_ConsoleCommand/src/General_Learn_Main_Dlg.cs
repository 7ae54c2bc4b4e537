/*
 * Drives a learn screen where the player picks one base general and a set of generals to consume,
 * previews the cost and the experience and rank experience the base would gain, and then hands the
 * choice to a confirmation dialog. The base ID lives in m_dtPortrait.Data, which is 0L when no
 * base is picked, and the consumed IDs live in m_liConsumList. Nearly every method reads these
 * two. Picker callbacks and the auto-select strategies all go through AddBase and AddConsume,
 * which redraw the panels through SetConsumeList, TotalCost, SetAddExp and SetAddGradeEXP.
 * SetComponent must bind the controls before InitData calls Init, because Init and every later
 * method use those fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;
using Protocol.Plugin.Define;
using UnityForms;

public class General_Learn_Main_Dlg : UnityForms.EzForm 
{
    /// <summary>
    /// Each value is both a slot index into s_strTab and a row index in m_lbMenu, and
    /// Init_SelectTab casts the selected row index back to this enum.
    /// </summary>
    enum E_TAB
    {
        LEARN,
        COMBINE,
        SEAL,
    }

    private UnityForms.NewListBox m_lbMenu;
    private UnityForms.Label m_lbTitle;

    private UnityForms.Button m_btGacha;
    private UnityForms.Button m_btGeneralInfo;
    /// <summary>
    /// Data holds the chosen base general's ID, and 0L means no base is chosen. ShowBasetList,
    /// ShowConsumeList, the cost and experience calculations, and the auto-select checks all read
    /// the base from here rather than from a separate field.
    /// </summary>
    private DrawTexture m_dtPortrait;
    private DrawTexture m_dtPluseLeft;
    private DrawTexture m_dtPluseRight;
    private Label m_lbTBaseText;
    private Label m_lbConsumeText;
    private Label m_lbSelectCount;
    private Label m_lbCost;
    private Label m_lbMoney;
    private Button m_btBaseSelect;
    private Button m_btChange;
    private Button m_btAutoSelect;
    private Button m_btStart;
    private Button m_btAddBase;
    private Button m_btAddConsumeSelect;
    private DrawTexture m_dtBaseGrade;
    private Label m_lbBaseName;
    private Label m_lbBaseLevel;
    private Label m_lbAddExp;
    private Label m_lbAddRankExp;
    private DrawTexture m_dtBaseEXPBG;
    /// <summary>
    /// m_dtBaseEXP draws the current level progress, and m_dtBaseAddEXP draws the projected
    /// progress after learning. Both are sized as a fraction of m_dtBaseEXPBG's width.
    /// </summary>
    private DrawTexture m_dtBaseEXP;
    private DrawTexture m_dtBaseAddEXP;
    private DrawTexture m_dtBaseGradeEXPBG;
    private DrawTexture m_dtBaseGradeEXP;
    private DrawTexture m_dtBaseGradeAddEXP;
    private Label m_lbExp;
    private Label m_lbGradeExp;
    /// <summary>
    /// The rows of this list carry the consumed general IDs in their Data. ShowBasetList and
    /// ShowConsumeList read those rows back to exclude or pre-mark generals.
    /// </summary>
    private UnityForms.NewListBox m_lbConsumeList;

    /// <summary>
    /// Static, so the three tab captions are looked up once and then reused by every instance of
    /// this form.
    /// </summary>
    private static string[] s_strTab;

    /// <summary>
    /// The IDs chosen for consumption. AddConsume(long[]) replaces the whole list, while
    /// DeleteConsumList removes single entries from it.
    /// </summary>
    List<long> m_liConsumList = new List<long>();
    /// <summary>
    /// Collects the IDs of every general kind that FindSameGeneralShow has examined.
    /// FindSameGeneral skips these IDs, so repeated auto-select presses move on to other kinds. The
    /// list is cleared only when all three auto-select strategies fail.
    /// </summary>
    List<long> m_liAutoSeletList = new List<long>();
    long m_Total_Cost = 0;
    /// <summary>
    /// Set by OnGeneralItemClear from the clicked row button's Data, and read by GeneralItemCheck.
    /// </summary>
    long m_ClearEquipGID;

    #region Public
    /// <summary>
    /// Loads the 960x640 layout file into this form under its form ID, then centres the form and
    /// shows a dark backdrop behind it.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm ezFormData = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._960x640, ref ezFormData, "GeneralLearn/DLG_General_Learn_Main_mobile", G_ID.GENERALLEARN_MAIN_DLG, false);
        SetScreenCenter();
        ShowBlackBG();
    }

    /// <summary>
    /// Looks up each control by its layout name and wires the click handlers. Two buttons
    /// (m_btBaseSelect and m_btAddBase) both open the base picker, and two others (m_btChange and
    /// m_btAddConsumeSelect) both open the consume picker.
    /// </summary>
    public override void SetComponent()
    {
        m_btGacha = GetControl("Button_Gacha") as Button;
        m_btGacha.Click = new EZValueChangedDelegate(On_Gacha_Button);

        m_btGeneralInfo = GetControl("Button_GeneralInfo") as Button;
        m_btGeneralInfo.Click = new EZValueChangedDelegate(On_General_Button);

        m_lbMenu = GetControl("NewListBox_MenuList") as UnityForms.NewListBox;
        m_lbMenu.AddValueChangedDelegate(new EZValueChangedDelegate(On_Menu_Button));
        m_lbTitle = GetControl("Label_Title") as UnityForms.Label;

        m_dtPortrait = GetControl("DrawTexture_Portrait") as DrawTexture;
        // Starting at 0L marks the state with no base chosen, which ShowBasetList tests before
        // removing the base from its candidates.
        m_dtPortrait.Data = 0L;
        m_dtPluseLeft = GetControl("DrawTexture_Plus_Left") as DrawTexture;
        m_dtPluseRight = GetControl("DrawTexture_Plus_Right") as DrawTexture;         
        m_lbTBaseText = GetControl("Label_G1_Text") as Label;
        m_lbConsumeText = GetControl("Label_G2_Text") as Label;
        m_lbMoney = GetControl("Label_Money") as Label;
        m_lbSelectCount = GetControl("Label_General_Count") as Label;
        m_lbCost = GetControl("Label_General_Cost") as Label;
        m_btBaseSelect = GetControl("Button_Select_dummy") as Button;
        m_btBaseSelect.Click = new EZValueChangedDelegate(OnAddBase);
        m_btChange = GetControl("Button_Change") as Button;
        m_btChange.Click = new EZValueChangedDelegate(OnAddConsume);
        m_btAutoSelect = GetControl("Button_AutoSelect") as Button;
        m_btAutoSelect.Click = new EZValueChangedDelegate(OnAutoSelect);
        m_btAutoSelect.EffectAni = false;
        m_btStart = GetControl("Button_Start") as Button;
        m_btStart.Click = new EZValueChangedDelegate(OnStartButton);
        m_btAddBase = GetControl("Button_G1_Select") as Button;
        m_btAddBase.Click = new EZValueChangedDelegate(OnAddBase);
        m_btAddConsumeSelect = GetControl("Button_G2_Select") as Button;
        m_btAddConsumeSelect.Click = new EZValueChangedDelegate(OnAddConsume);
        m_dtBaseGrade = GetControl("DrawTexture_Grade_Icon") as DrawTexture;
        m_lbBaseName = GetControl("Label_General_Name") as Label;
        m_lbBaseLevel = GetControl("Label_General_Level") as Label;
        m_lbAddExp = GetControl("Label_Prog_Exp") as Label;
        m_lbAddRankExp = GetControl("Label_Prog_RankP") as Label;
        m_dtBaseEXPBG = GetControl("DrawTexture_Bar_BG_0") as DrawTexture;
        m_dtBaseEXP = GetControl("DrawTexture_LExp_Bar") as DrawTexture;
        // Capping maxWidth at the background width keeps the width-times-percent sizes used later
        // within the bar's frame.
        m_dtBaseEXP.maxWidth = m_dtBaseEXPBG.width;
        m_dtBaseAddEXP = GetControl("DrawTexture_LExp_Up") as DrawTexture;
        m_dtBaseAddEXP.maxWidth = m_dtBaseEXPBG.width;
        m_dtBaseGradeEXPBG = GetControl("DrawTexture_Bar_BG_1") as DrawTexture;
        m_dtBaseGradeEXP = GetControl("DrawTexture_RExp_Bar") as DrawTexture;
        m_dtBaseGradeEXP.maxWidth = m_dtBaseGradeEXPBG.width;
        m_dtBaseGradeAddEXP = GetControl("DrawTexture_RExp_Up") as DrawTexture;
        m_dtBaseGradeAddEXP.maxWidth = m_dtBaseGradeEXPBG.width;
        m_lbExp = GetControl("Label_Text_Exp") as Label;
        m_lbGradeExp = GetControl("Label_Text_RankP") as Label;

        m_lbConsumeList = GetControl("NewListBox_General_Select") as UnityForms.NewListBox;
    }

    public override void InitData()
    {
        base.InitData();

        Init();
    }

    /// <summary>
    /// Rebuilds the tab list with row 0 selected and then applies that tab. SuccessLearn reuses
    /// this method to return the screen to its empty state.
    /// </summary>
    void Init()
    {
        Init_Menu_List(0);
        Init_SelectTab();
    }
    #endregion

    #region Tab Event
    void On_Menu_Button(IUIObject obj)
    {
        Init_SelectTab();
    }
    void Init_Menu_List(int a_nSelectIndex)
    {
        if (null == s_strTab)
        {
            // Sized SEAL + 1, which is three slots, so every E_TAB value has its own caption slot.
            s_strTab = new string[(int)E_TAB.SEAL + 1];
            s_strTab[(int)E_TAB.LEARN] = NrTSingleton<TableText>.Instance.GetText("Interface", "3129");
            s_strTab[(int)E_TAB.COMBINE] = NrTSingleton<TableText>.Instance.GetText("Interface", "3109");
            s_strTab[(int)E_TAB.SEAL] = NrTSingleton<TableText>.Instance.GetText("Interface", "704");
        }

        // 탭 리스트 초기화
        m_lbMenu.Clear();

        // The bound is COMBINE (1), so only index 0, the LEARN caption, is added as a menu row.
        for (byte i = 0; i < (int)E_TAB.COMBINE; ++i)
        {
            UnityForms.NewListItem item = new UnityForms.NewListItem(m_lbMenu.ColumnNum);
            item.SetListItemData(0, s_strTab[i]);
            m_lbMenu.Add(item);
        }

        m_lbMenu.RepositionItems();
        // Init_SelectTab reads GetSelectIndex afterwards, so the selection must be set here before
        // that call.
        m_lbMenu.SetSelectedItem(a_nSelectIndex);
    }

    /// <summary>
    /// Puts the LEARN tab into its empty state. Layers 0 and 1 are shown, while layer 2 (the base
    /// details) and layer 3 (the experience bars) stay hidden until AddBase and AddConsume show
    /// them. The start and change buttons are disabled.
    /// </summary>
    void Init_SelectTab()
    {
        m_lbTitle.Text = s_strTab[m_lbMenu.GetSelectIndex()] ;

        switch ((E_TAB)m_lbMenu.GetSelectIndex())
        {
            case E_TAB.LEARN:
                {
                    SetShowLayer(0, true);
                    SetShowLayer(1, true);
                    SetShowLayer(2, false);
                    SetShowLayer(3, false);

                    m_btBaseSelect.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3486");
                    m_btStart.SetEnabled(false);
                    m_btChange.SetEnabled(false);
                    m_dtPortrait.SetTextureKey("TEST001");
                    // Clearing Data back to 0L drops any previous base. m_liConsumList is not
                    // cleared here, but SuccessLearn clears it before calling Init.
                    m_dtPortrait.Data = 0L;
                    string szText = NrTSingleton<TableText>.Instance.GetTextByInterface("3501");
                    string szResult = string.Empty;
                    // The count caption is built by substituting 0 for the NowGen token of
                    // interface text 3501. AddConsume later fills the same token with the real
                    // count.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szResult, szText, "NowGen", 0);
                    m_lbSelectCount.Text = szResult;

                    m_lbCost.Text = string.Empty;
                    m_lbMoney.Text = NrTSingleton<NrCharacterManager>.Instance.Get_Money_String();

                    m_lbConsumeText.Visible = false;
                    m_dtPluseRight.Visible = false;
                    m_btAddConsumeSelect.Visible = false;
                }
                break;
            case E_TAB.COMBINE:
                {
                }
                break;
            case E_TAB.SEAL:
                {
                }
                break;
        }

    }


    #endregion

    /// <summary>
    /// 베이스 장군 리스트
    /// </summary>
    long[] ShowBasetList()
    {
        // Builds the candidate list for the base picker. It starts from every key returned by
        // GetGeneralKey, then removes the current base and every ID shown in the consume rows.
        // Example: keys {11, 12, 13}, with base 12 and one consume row holding 13, gives {11}.
        var liData = new List<long>(NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey());        

        // The 0L guard means nothing is removed while no base is chosen. Remove drops only the
        // first occurrence of the ID.
        if (0L != (long)m_dtPortrait.Data && liData.Contains((long)m_dtPortrait.Data))
        {
            liData.Remove((long)m_dtPortrait.Data);
        }

        if (0 < m_lbConsumeList.Count)
        {
            for (int i = 0; i < m_lbConsumeList.Count; i++)
            {
                var item = m_lbConsumeList.GetItem(i) as UIListItemContainer;
                // Rows whose Data is not a long, such as the padding rows that SetConsumeList
                // creates, are ignored.
                if (null != item && item.Data is long && liData.Contains((long)item.Data))
                {
                    liData.Remove((long)item.Data);
                }
            }
        }
        return liData.ToArray();
    }

    /// <summary>
    /// 소모 장군 리스트
    /// </summary>
    Common_GeneralList_Dlg.Select_List[] ShowConsumeList()
    {
        // Consume candidates come from GetGeneralKeyWait, a different source than the base list,
        // with the current base taken out.
        var liData = new List<long>(NrTSingleton<NrCharacterManager>.Instance.GetGeneralKeyWait());
        if (liData.Contains((long)m_dtPortrait.Data))
        {
            liData.Remove((long)m_dtPortrait.Data);
        }
        var longdata = liData.ToArray();
        var liConsum = new List<long>();
        if (0 < m_lbConsumeList.Count)
        {
            for (int i = 0; i < m_lbConsumeList.Count; i++)
            {
                var item = m_lbConsumeList.GetItem(i) as UIListItemContainer;
                if (null != item && item.Data is long)
                {
                    liConsum.Add((long)item.Data);
                }
            }
        }
        // The method returns null instead of an empty array when there are no candidates.
        if (null != longdata && 0 < longdata.Length)
        {
            var liBase = new Common_GeneralList_Dlg.Select_List[longdata.Length];
            for (int i = 0; i < liBase.Length; i++)
            {
                // IDs already in the consume rows are marked as selected, so the picker opens with
                // the current choice pre-ticked.
                if (null != liConsum && liConsum.Contains(longdata[i]))
                {
                    liBase[i].m_lGeneralID = longdata[i];
                    liBase[i].m_bSelect = true;
                }
                else
                {
                    if (longdata[i] == (long)m_dtPortrait.Data)
                    {
                        continue;
                    }

                    liBase[i].m_lGeneralID = longdata[i];
                    liBase[i].m_bSelect = false;
                }
            }

            return liBase;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 베이스 장군 결정
    /// </summary>
    void OnAddBase(IUIObject obj)
    {
        // Passes the filtered candidates to Common_General.Select_List, which calls AddBase with
        // the ID the player picks.
        long[] liBaseList = ShowBasetList();

        Common_General.Select_List(liBaseList, AddBase);
    }

    /// <summary>
    /// 베이스 장군 선택시 세팅
    /// </summary>
    void AddBase(long a_lGeneralID)
    {
        SetShowLayer(2, true);
        m_dtPortrait.SetTexture(Common_General.Get_Portrait_Large(a_lGeneralID));
        m_dtPortrait.Data = a_lGeneralID;
        m_btBaseSelect.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("557");
        m_dtBaseGrade.SetTextureKey(Common_General.GetGradeImgKey(a_lGeneralID));
        m_lbBaseName.Text = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(a_lGeneralID);

        int lv = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
        m_lbBaseLevel.Text = Plugin_Common.Get_Lv(lv);

        SetShowLayer(3, true);
        m_lbExp.Text = Common_General.Get_Exp_Percent_String(a_lGeneralID);
        m_lbGradeExp.Text = Common_General.Get_Grade_Exp_String(a_lGeneralID);

        // The base bar is shown full once the next level reaches the level cap. Example: if the
        // cap were 50, a base at level 49 gives 50 <= 50, so the bar is drawn full with text 1408.
        if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) <= lv + 1)
        {
            m_dtBaseAddEXP.Visible = false;
            m_dtBaseEXP.SetSize(m_dtBaseEXPBG.width, m_dtBaseEXPBG.height);
            m_lbAddExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("1408");
        }
        else
        {
            // The bar width is the background width scaled by the experience fraction. Example: a
            // 200-wide background with a fraction of 0.35 gives a bar 70 wide.
            m_dtBaseEXP.SetSize(m_dtBaseEXPBG.width * Common_General.Get_Exp_Percent(a_lGeneralID), m_dtBaseEXPBG.height);
            // string.Format with an empty format yields an empty string, so this clears the
            // projected-experience label.
            m_lbAddExp.Text = string.Format("", 0);
            m_dtBaseAddEXP.Visible = false;
        }

        // A grade value of 3 takes the full rank bar and text 3613 on both rank labels. Any other
        // grade draws the bar at its current fraction.
        if (NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID) == 3)
        {
            m_dtBaseGradeAddEXP.Visible = false;
            m_dtBaseGradeEXP.SetSize(m_dtBaseGradeEXPBG.width, m_dtBaseGradeEXPBG.height);
            m_lbAddRankExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
            m_lbGradeExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
        }
        else
        {
            m_dtBaseGradeEXP.SetSize(m_dtBaseGradeEXPBG.width * Common_General.Get_Grade_Exp_Percent(a_lGeneralID), m_dtBaseGradeEXPBG.height);
            m_lbAddRankExp.Text = string.Format("", 0);
            m_dtBaseGradeAddEXP.Visible = false;
        }

        // When consumed generals are already chosen, the projection is recomputed for the new
        // base, because the cost and rank gain depend on whether each consumed general is of the
        // base's kind.
        if (0 < m_liConsumList.Count)
        {
            m_dtPluseRight.Visible = false;
            m_lbConsumeText.Visible = false;
            m_lbConsumeList.Visible = true;
            AddConsume();
        }
        else
        {
            m_dtPluseRight.Visible = true;
            m_lbConsumeText.Visible = true;
            m_lbConsumeList.Visible = false;
        }

        // With a base now chosen, the left plus sign and the base prompt are hidden, and the
        // button to add consumed generals is shown.
        m_dtPluseLeft.Visible = false;
        m_btAddConsumeSelect.Visible = true;
        m_lbTBaseText.Visible = false;
    }

    /// <summary>
    /// 소모 장군 결정
    /// </summary>
    void OnAddConsume(IUIObject obj)
    {
        // The same handler serves both the select buttons and column 0 of every consume row,
        // including the padding rows. The picker returns its choice through AddConsume(long[]).
        Common_GeneralList_Dlg dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.GENERALLIST_COMMON_DLG) as Common_GeneralList_Dlg;
        dlg.Set_GeneralSelect(ShowConsumeList(), AddConsume);
    }

    /// <summary>
    /// 소모 장군 선택시 세팅
    /// </summary>
    void AddConsume(long[] a_lGeneralID)
    {
        // The picker's result replaces the whole list, so generals the player deselected are
        // dropped here.
        m_liConsumList = new List<long>(a_lGeneralID);
        AddConsume();
    }

    /// <summary>
    /// 소모 장군 선택시 세팅 2
    /// </summary>
    void AddConsume()
    {
        m_btStart.SetEnabled(true);
        SetConsumeList();
        m_lbCost.Text = TotalCost().ToString();

        int count = m_liConsumList.Count;
        string szText = NrTSingleton<TableText>.Instance.GetTextByInterface("3501");
        string szResult = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szResult, szText, "NowGen", count);
        m_lbSelectCount.Text = szResult;
        // Once the last consumed general is removed, the start button is disabled again, and
        // AddBase redraws the plain bars over any earlier projection.
        if (m_liConsumList.Count <= 0)
        {
            m_dtPluseRight.Visible = true;
            m_lbConsumeText.Visible = true;
            m_btAddConsumeSelect.Visible = true;
            m_btChange.SetEnabled(true);
            m_btStart.SetEnabled(false);

            SetShowLayer(3, false);
            AddBase((long)m_dtPortrait.Data);
        }
        else
        {
            m_dtPluseRight.Visible = false;
            m_lbConsumeText.Visible = false;
            m_btAddConsumeSelect.Visible = false;
            m_btChange.SetEnabled(true);
            m_btStart.SetEnabled(true);

            SetShowLayer(3, true);
            SetAddExp();
            SetAddGradeEXP();
        }
    }

    /// <summary>
    /// 소모 장군 리스트
    /// </summary>
    void SetConsumeList()
    {
        m_lbConsumeList.Clear();

        if (4 < m_liConsumList.Count)
        {
            m_lbConsumeList.touchScroll = true;
        }
        else
        {
            m_lbConsumeList.touchScroll = false;
        }

        for (int i = 0; i < m_liConsumList.Count; i++)
        {
            UnityForms.NewListItem item = new UnityForms.NewListItem(m_lbConsumeList.ColumnNum);

            if (0 < m_liConsumList[i])
            {
                item.Data = m_liConsumList[i];
                int columnIndex = 0;

                // The column order here must match the list item layout. columnIndex advances once per
                // column, so inserting a column shifts every later one.
                item.SetListItemData(columnIndex++, m_liConsumList[i], OnAddConsume);
                item.SetListItemData(columnIndex++, Common_General.Get_Portrait_Small(m_liConsumList[i]));

                string szName = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(m_liConsumList[i]);
                item.SetListItemData(columnIndex++, szName);

                int Consumlv = NrTSingleton<NrCharacterManager>.Instance.GetLevel(m_liConsumList[i]);
                item.SetListItemData(columnIndex++, Plugin_Common.Get_Lv(Consumlv));

                string szGradeImg = Common_General.GetGradeImgKey(m_liConsumList[i]);
                item.SetListItemData(columnIndex++, szGradeImg, NrTSingleton<NrCharacterManager>.Instance.GetGrade(m_liConsumList[i]));
                item.SetListItemData(columnIndex++, Common_General.Get_Exp_Percent(m_liConsumList[i]));
                item.SetListItemData(columnIndex++, m_liConsumList[i], DeleteConsumList);
                // Rows for which Is_Equip is true hide the last two columns. The other rows show a
                // button with text 627 that leads to OnGeneralItemClear. OnStartButton refuses to
                // proceed while any row is in the latter state.
                if (NrTSingleton<NrCharacterManager>.Instance.Is_Equip(m_liConsumList[i]))
                {
                    item.SetListItemData(columnIndex++, false);
                    item.SetListItemData(columnIndex++, false);
                }
                else
                {
                    item.SetListItemData(columnIndex++, true);
                    item.SetListItemData(columnIndex++, NrTSingleton<TableText>.Instance.GetTextByInterface("627"), m_liConsumList[i], OnGeneralItemClear);
                }

                m_lbConsumeList.Add(item);
            }
        }

        // Short lists are padded with placeholder rows up to six. Example: with 1 entry, 6 - 1 = 5
        // placeholders are added, giving 6 rows. Lists with 4 or 5 entries get no padding.
        if (m_liConsumList.Count < 4)
        {
            for (int i = 0; i < 6 - m_liConsumList.Count; i++)
            {
                UnityForms.NewListItem item = new UnityForms.NewListItem(m_lbConsumeList.ColumnNum);

                int columnIndex = 0;
                // The placeholders carry Data 0 and keep only the column-0 button that opens the
                // consume picker. All other columns are set to false.
                item.Data = 0;
                item.SetListItemData(columnIndex++, 0, OnAddConsume);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);
                item.SetListItemData(columnIndex++, false);

                m_lbConsumeList.Add(item);
            }
        }

        m_lbConsumeList.RepositionItems();
    }

    private void OnGeneralItemClear(IUIObject obj)
    {
        // The ID comes from the Data given to the column-8 button in SetConsumeList.
        m_ClearEquipGID = (long)((IEZDragDrop)obj).Data;
        GeneralItemCheck();
    }

    /// <summary>
    /// If Is_Equip reports false for the stored ID, the method asks Set_AllClearItem to clear it
    /// and returns without redrawing. Otherwise it only rebuilds the consume rows. Because it is
    /// public, it can be called again from outside.
    /// </summary>
    public void GeneralItemCheck()
    {
        if (false == NrTSingleton<NrCharacterManager>.Instance.Is_Equip(m_ClearEquipGID))
        {
            NrTSingleton<NrCharacterManager>.Instance.Set_AllClearItem(m_ClearEquipGID);
            return;
        }

        SetConsumeList();
    }

    /// <summary>
    /// 소모되는 가격 총량
    /// </summary>
    long TotalCost()
    {
        long Total = 0;

        if (0 < m_liConsumList.Count)
        {
            for (int i = 0; i < m_liConsumList.Count; i++)
            {
                int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel(m_liConsumList[i]);
                int grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(m_liConsumList[i]);

                // The same-kind cost applies when a spent character is of the base's kind.
                if (NrTSingleton<NrCharacterManager>.Instance.GetCharKind((long)m_dtPortrait.Data) == NrTSingleton<NrCharacterManager>.Instance.GetCharKind(m_liConsumList[i]))
                {
                    Total += NrTable_Learn_Cost_Manager.Get_Instance().Get_SameKind_Cost(level, grade);
                }
                else
                {
                    Total += NrTable_Learn_Cost_Manager.Get_Instance().Get_Cost(level, grade);
                }
            }
        }

        return Total;
    }

    /// <summary>
    /// 추가되는 경험치 양
    /// </summary>
    long AddEXP()
    {
        long AddTotal = 0;

        long Bonus = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.LEARN_BONUS_RATE_FOR_EXP);

        for (int k = 0; k < m_liConsumList.Count; k++)
        {
            long Exp = NrTSingleton<NrCharacterManager>.Instance.GetExp(m_liConsumList[k]);
            int CharKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(m_liConsumList[k]);
            int Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(m_liConsumList[k]);
            long PlusExp = NrTable_Learn_Info_Manager.Get_Instance().Get_AddEXP(CharKind, Grade);
            
            AddTotal += Exp * Bonus / 100 + PlusExp;
        }

        return AddTotal;
    }

    /// <summary>
    /// A consumed general of the base's kind adds its full table rank experience. Any other kind
    /// adds that value scaled by a percentage constant, computed in float and truncated. Example: a
    /// table value of 250 at 40 percent gives 100.
    /// </summary>
    long AddRankEXP()
    {
        long AddTotal = 0;

        for (int k = 0; k < m_liConsumList.Count; k++)
        {
            int BaseCharKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind((long)m_dtPortrait.Data);
            int ConsumCharKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(m_liConsumList[k]);            
            int Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(m_liConsumList[k]);
          
            if (BaseCharKind == ConsumCharKind)
            {
                AddTotal += NrTable_Learn_Info_Manager.Get_Instance().Get_AddRankEXP(ConsumCharKind, Grade);
            }
            else
            {
                long Bonus = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.RATE_FOR_RANK_EXP_GAINING_WHEN_SIMULAR_ABILITY_AS_BASE);
                long PlusExp = NrTable_Learn_Info_Manager.Get_Instance().Get_AddRankEXP(ConsumCharKind, Grade);
                float AddEXP = PlusExp * ((float)Bonus / (float)100);
                AddTotal += (long)AddEXP;
            }
        }

        return AddTotal;
    }
    /// <summary>
    /// 습득시작 버튼
    /// </summary>
    void OnStartButton(IUIObject obj)
    {
        // Starting is blocked, with notify text 2302, while Is_Equip is false for any consumed
        // general. These are the rows that show the clear button.
        for (int i = 0; i < m_liConsumList.Count; i++)
        {
            if (false == NrTSingleton<NrCharacterManager>.Instance.Is_Equip(m_liConsumList[i]))
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2302") , SYSTEM_MESSAGE_TYPE.INFO_2);
                return;
            }
        }

        // Passes the confirm dialog the base ID, m_liConsumList and a freshly computed total cost.
        SubConfirm_GeneralLearn_Dlg dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.SUBCONFIRM_GENERAL_LEARN) as SubConfirm_GeneralLearn_Dlg;
        long TotalCost = this.TotalCost();
        dlg.Init((long)m_dtPortrait.Data, m_liConsumList, TotalCost);
        dlg.Show();
    }

    /// <summary>
    /// Resets the screen after a finished learn. Both consume lists are emptied first, so that
    /// Init's cleared state and the following AddBase see no consumed generals. The base is then
    /// re-selected to show its new stats with the add prompt.
    /// </summary>
    public void SuccessLearn(long _BaseGID)
    {
        m_liConsumList.Clear();
        m_lbConsumeList.Clear();
        Init();
        AddBase(_BaseGID);
    }

    void DeleteConsumList(IUIObject obj)
    {
        // The ID comes from the Data given to the column-6 button in SetConsumeList. Removing it
        // and calling AddConsume redraws everything, and falls into the empty state when it was
        // the last entry.
        long _lGID = (long)((IEZDragDrop)obj).Data;

        m_liConsumList.Remove(_lGID);
        AddConsume();
    }

    /// <summary>
    /// 추가량을 입력했을때
    /// </summary>
    void SetAddExp()
    {
        long AddEXP = this.AddEXP();
        long TotalEXP = NrTSingleton<NrCharacterManager>.Instance.GetExp((long)m_dtPortrait.Data) + AddEXP;
        int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel((long)m_dtPortrait.Data);
        int grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade((long)m_dtPortrait.Data);
        int addLv = NrTSingleton<NrLevelMgr>.Instance.GetAddLevel(level, TotalEXP, (byte)grade);

        // If the level after the gain reaches the cap, only the projected bar is shown, drawn at
        // full width, with text 1408.
        if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) <= level + addLv + 1)
        {
            m_lbAddExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("1408");
            m_dtBaseEXP.Visible = false;
            m_dtBaseAddEXP.Visible = true;
            m_dtBaseAddEXP.SetSize(m_dtBaseEXPBG.width, m_dtBaseEXPBG.height);
        }
        else if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) <= level + 1)
        {
            m_lbAddExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("1408");
            m_dtBaseEXP.Visible = true;
            m_dtBaseAddEXP.Visible = false;
            m_dtBaseEXP.SetSize(m_dtBaseEXPBG.width, m_dtBaseEXPBG.height);
        }
        else if (0 < addLv)
        {
            string szText = NrTSingleton<TableText>.Instance.GetTextByInterface("692");
            string szResult = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref szResult, szText, "Level", addLv);

            m_lbAddExp.Text = szResult;
            m_dtBaseEXP.Visible = false;
            m_dtBaseAddEXP.Visible = true;
            float ibxwidth = Common_General.Get_Exp_Percent((long)m_dtPortrait.Data, AddEXP);
            m_dtBaseAddEXP.SetSize(m_dtBaseEXPBG.width * ibxwidth, m_dtBaseEXPBG.height);
        }
        else
        {
            // With no level gained, both bars are visible, and the projected bar is drawn
            // underneath at its longer width. Example: a gain of 420 shows "+ 420".
            m_lbAddExp.Text = string.Format("+ {0}", AddEXP);
            float ibxwidth = Common_General.Get_Exp_Percent((long)m_dtPortrait.Data, AddEXP);
            m_dtBaseEXP.Visible = true;
            m_dtBaseAddEXP.Visible = true;
            m_dtBaseAddEXP.SetSize(m_dtBaseEXPBG.width * ibxwidth, m_dtBaseEXPBG.height);
        }

        // The experience caption is computed for the projected level and total experience, not the
        // current ones.
        m_lbExp.Text = Common_General.Get_Exp_Percent_String((long)m_dtPortrait.Data, level + addLv, TotalEXP);
    }

    /// <summary>
    /// 추가량을 입력했을때 랭크 등급 경험치
    /// </summary>
    void SetAddGradeEXP()
    {
        long AddEXP = this.AddRankEXP();
        long TotalEXP = NrTSingleton<NrCharacterManager>.Instance.GetGradeExp((long)m_dtPortrait.Data) + AddEXP;
        int grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade((long)m_dtPortrait.Data);

        int charkind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind((long)m_dtPortrait.Data);
        int GradeAfterLearn = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralLearnLimit_by_after_class(charkind, TotalEXP, grade);

        if (grade == (int)eGENERAL_GRADE.eGENERAL_GRADE_S)
        {
            m_lbAddRankExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
            m_lbGradeExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
            m_dtBaseGradeAddEXP.Visible = false;
            m_dtBaseGradeEXP.SetSize(m_dtBaseEXPBG.width, m_dtBaseEXPBG.height);
        }
        else if (GradeAfterLearn == (int)eGENERAL_GRADE.eGENERAL_GRADE_S)
        {
            m_lbAddRankExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
            m_lbGradeExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
            m_dtBaseEXP.Visible = false;
            m_dtBaseGradeAddEXP.Visible = true;
            m_dtBaseGradeAddEXP.SetSize(m_dtBaseEXPBG.width, m_dtBaseEXPBG.height);
        }
        else if (grade < GradeAfterLearn)
        {
            m_lbAddRankExp.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2361");
            m_dtBaseGradeEXP.Visible = false;
            m_dtBaseGradeAddEXP.Visible = true;
            float ibxwidth = Common_General.Get_Grade_Exp_Percent((long)m_dtPortrait.Data, AddEXP);
            m_dtBaseGradeAddEXP.SetSize(m_dtBaseGradeEXPBG.width * ibxwidth, m_dtBaseGradeEXPBG.height);
            string szNow = Plugin_Common.Number_Format((NrTSingleton<NrCharacterManager>.Instance.GetGradeExp((long)m_dtPortrait.Data) - Common_General.Get_Base_Grade_Exp((long)m_dtPortrait.Data, GradeAfterLearn) + AddEXP));
            string szLast = Plugin_Common.Number_Format(Common_General.Get_Base_Grade_Exp((long)m_dtPortrait.Data, GradeAfterLearn + 1) - Common_General.Get_Base_Grade_Exp((long)m_dtPortrait.Data, GradeAfterLearn));
            m_lbGradeExp.Text = string.Format("{0} / {1}", szNow, szLast);
        }
        else
        {
            m_lbAddRankExp.Text = string.Format("+ {0}", AddEXP);
            m_dtBaseGradeAddEXP.Visible = true;
            float ibxwidth = Common_General.Get_Grade_Exp_Percent((long)m_dtPortrait.Data, AddEXP);
            m_dtBaseGradeAddEXP.SetSize(m_dtBaseGradeEXPBG.width * ibxwidth, m_dtBaseGradeEXPBG.height);
            string szNow = Plugin_Common.Number_Format((NrTSingleton<NrCharacterManager>.Instance.GetGradeExp((long)m_dtPortrait.Data) - Common_General.Get_Base_Grade_Exp((long)m_dtPortrait.Data, GradeAfterLearn) + AddEXP));
            string szLast = Plugin_Common.Number_Format(Common_General.Get_Base_Grade_Exp((long)m_dtPortrait.Data, GradeAfterLearn + 1) - Common_General.Get_Base_Grade_Exp((long)m_dtPortrait.Data, GradeAfterLearn));
            m_lbGradeExp.Text = string.Format("{0} / {1}", szNow, szLast);
        }
    }

    /// <summary>
    /// Tries the three strategies in order (same kind, lowest experience outside battle, lowest
    /// experience in battle) and stops at the first one that returns true. If all three fail, it
    /// clears the auto-select history and the consume rows, shows notify text 732 and rebuilds the
    /// tab list.
    /// </summary>
    void OnAutoSelect(IUIObject obj)
    {
        if (false == FindSameGeneral())
        {
            if (false == MinExpGeneral())
            {
                if (false == BattlePosGeneral())
                {
                    m_liAutoSeletList.Clear();
                    m_lbConsumeList.Clear();
                    string szMessage = NrTSingleton<TableText>.Instance.GetText("Notify","732");
                    Main_UI_SystemMessage.ADDMessage(szMessage, SYSTEM_MESSAGE_TYPE.INFO_2);
                    Init_Menu_List(0);
                }
                else
                {
                    return;
                }

            }
            else
            {
                return;
            }            
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 부대편성중인 장군중 같은 장군이 있을경우 이미 배치된 장군은 위로부터 우선순위
    /// </summary>
    bool FindSameGeneral()
    {
        long[] Generalkey = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey();
        for (int i = 0; i < Generalkey.Length; i++)
        {

            if (m_liAutoSeletList.Contains(Generalkey[i]))
                continue;

            int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel(Generalkey[i]);
            int Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(Generalkey[i]);

            if (level + 1 >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) && Grade == (int)eGENERAL_GRADE.eGENERAL_GRADE_S)
                continue;

            for (int k = i + 1; k < Generalkey.Length; k++)
            {
                int CharKind1 = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(Generalkey[i]);
                int CharKind2 = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(Generalkey[k]);

                if (CharKind1 == CharKind2)
                {
                    if (false == FindSameGeneralShow(Generalkey[i]))
                    {
                        break;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Every general of the given kind is collected and recorded in m_liAutoSeletList, so this kind
    /// is not tried again even if this call fails. The highest grade becomes the base, with ties
    /// broken by the highest experience, and generals at the cap with grade S are dropped.
    /// </summary>
    bool FindSameGeneralShow(long _lGeneralID)
    {
        List<long> sameKindIds = new List<long>();
        long[] Generalkey = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey();
        int CharKind1 = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(_lGeneralID);

        for (int i = 0; i < Generalkey.Length; i++)
        {
            int CharKind2 = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(Generalkey[i]);

            if (CharKind2 == CharKind1)
            {
                sameKindIds.Add(Generalkey[i]);
                m_liAutoSeletList.Add(Generalkey[i]);                
            }
        }

        // selectKey starts at 0 as the marker for no choice yet. If nothing beats it, the first
        // remaining ID of the kind is used.
        long selectKey = 0;

        for (int i = 0; i < sameKindIds.Count; i++)
        {
            int Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(selectKey);
            int Grade2 = NrTSingleton<NrCharacterManager>.Instance.GetGrade(sameKindIds[i]);
            int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel(sameKindIds[i]);

            // RemoveAt(i--) steps the index back so that the element which slides into slot i is
            // still examined.
            if (level + 1 >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) && Grade2 == (int)eGENERAL_GRADE.eGENERAL_GRADE_S)
                sameKindIds.RemoveAt(i--);
            else if (Grade < Grade2)
            {
                selectKey = sameKindIds[i];
            }
            else if (Grade == Grade2)
            {
                long Exp = NrTSingleton<NrCharacterManager>.Instance.GetExp(selectKey);
                long Exp2 = NrTSingleton<NrCharacterManager>.Instance.GetExp(sameKindIds[i]);

                if (Exp < Exp2)
                {
                    selectKey = sameKindIds[i];
                }
            }
        }

        if(selectKey == 0)
            selectKey = sameKindIds[0];

        
        // The chosen base is removed from its own kind's list, and generals whose position type is
        // eGPT_READY are kept out of the fodder.
        sameKindIds.Remove(selectKey);
        for (int i = 0; i < sameKindIds.Count; i++)
        {
            byte GeneralPos = NrTSingleton<NrCharacterManager>.Instance.GetGeneralPosType(sameKindIds[i]);

            if(GeneralPos == (int)eGENERAL_POSTYPE.eGPT_READY)
                sameKindIds.RemoveAt(i--);
        }

        // Success needs a base and at least one fodder general. Example: three of a kind with
        // grades 2, 2 and 1 and experience 100, 300 and 50 make the grade-2 general with 300 the
        // base and the other two fodder, unless one of them is at eGPT_READY.
        if (selectKey != 0 && 0 < sameKindIds.Count)
        {
            AddBase(selectKey);
            AddConsume(sameKindIds.ToArray());
            return true;
        }
        return false;
    }

    /// <summary>
    /// 부대편성에 없는 장군 중에서 경험치가 적은 장군
    /// </summary>
    bool MinExpGeneral()
    {
        long[] longdata = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey();
        long Select = 0;

        for (int i = 0; i < longdata.Length; i++)
        {
            int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel(longdata[i]);
            int Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(longdata[i]);

            if (level + 1 >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) && Grade == (int)eGENERAL_GRADE.eGENERAL_GRADE_S)
                continue;

            if (2 < level)
            {
                if (Select == 0)
                {
                    Select = longdata[i];
                }
                else
                {
                    long selectExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(Select);
                    long candidateExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(longdata[i]);

                    if (candidateExp < selectExp)
                    {
                        Select = longdata[i];
                    }
                }
            }
        }

        long[] longdataWait = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKeyWait();

        List<long> fodderIds = new List<long>();
        for (int j = 0; j < longdataWait.Length; j++)
        {
            long waitExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(longdataWait[j]);
            int waitGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(longdataWait[j]);

            if (waitExp <= 0 && waitGrade < (int)eGENERAL_GRADE.eGENERAL_GRADE_B)
            {
                fodderIds.Add(longdataWait[j]);
            }
        }

        // If the choice equals the current base, this returns false so that OnAutoSelect moves on
        // to BattlePosGeneral.
        if (Select == (long)m_dtPortrait.Data)
        {
            return false;
        }
        else if (Select != 0 && 0 < fodderIds.Count)
        {
            AddBase(Select);
            AddConsume(fodderIds.ToArray());
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 부대 편성 장군에서 가장낮은 경험치 장군
    /// </summary>
    bool BattlePosGeneral()
    {
        long[] longdataBattle = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKeyBattle();
        long Select = 0;

        for (int i = 0; i < longdataBattle.Length; i++)
        {
            long candidateExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(longdataBattle[i]);

            int level = NrTSingleton<NrCharacterManager>.Instance.GetLevel(longdataBattle[i]);
            int Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(longdataBattle[i]);

            if (level + 1 >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_GENERAL_LEVEL) && Grade == (int)eGENERAL_GRADE.eGENERAL_GRADE_S)
                continue;

            if (Select == 0)
            {
                Select = longdataBattle[i];

            }
            else
            {
                long selectExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(Select);

                if (candidateExp < selectExp)
                {
                    Select = longdataBattle[i];
                }
            }
        }

        long[] longdataWait = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKeyWait();
        List<long> fodderIds = new List<long>();
        for (int j = 0; j < longdataWait.Length; j++)
        {
            long waitExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(longdataWait[j]);
            int waitGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(longdataWait[j]);
            if (waitExp <= 0 && waitGrade < (int)eGENERAL_GRADE.eGENERAL_GRADE_B)
            {
                fodderIds.Add(longdataWait[j]);
            }
        }

        if (Select == (long)m_dtPortrait.Data)
        {
            Init_Menu_List(0);
            return true;
        }
        else if (Select != 0 && 0 < fodderIds.Count)
        {
            AddBase(Select);
            AddConsume(fodderIds.ToArray());
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Opens the general main dialog and closes this form.
    /// </summary>
    void On_General_Button(IUIObject a_oObject)
    {
        NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.GENERAL_MAIN_DLG);
        Close();
    }

    /// <summary>
    /// Opens the recruit dialog and closes this form.
    /// </summary>
    void On_Gacha_Button(IUIObject a_oObject)
    {
        NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.GENERALLEARN_RECRUIT_DLG);
        Close();
    }
}
