/*
 * Shows the detail card of one general from a scouting history record. SetInfo stores the
 * SCOUT_HISTORY_INFO record, and DrawGeneralDetail reads it to fill the portrait, star and
 * awakening sprites, nation flag, names, level, four stat labels and battle power. OnInitComponent
 * must already have bound the controls, and SetInfo must come before drawing. The stat text comes
 * from DrawGeneralStats, which gets four strings from GetTextGeneralStat by comparing the record's
 * stat totals with the table's base values. The other lifecycle overrides do nothing, and tapping
 * the close control closes the form.
 */
using Protocol.Plugin.Define;

public class WarHistory_Scout_General_Dlg : Form
{
    private UITexture m_DT_SolImage;

    /// <summary>
    /// Five star sprites, bound as DT_Star0 to DT_Star4 in OnInitComponent; DT_Star5 and DT_Star6
    /// are held in their own fields.
    /// </summary>
    private UISprite[] m_DT_Star = new UISprite[5];

    private UISprite DT_Star5;

    private UISprite DT_Star6;

    private UISprite DT_Icon_Awakening;

    private UISprite m_DrawTexture_Nation;

    private UILabel m_La_Solname;

    private UILabel m_La_Solname2;

    private UILabel m_La_SolLv;

    private UILabel m_Label_POL02;

    private UILabel m_Label_INT02;

    private UILabel m_Label_STR02;

    private UILabel m_Label_CMD02;

    private UILabel m_Label_PowerNum;

    private UITextButton m_BT_Close;

    /// <summary>
    /// Stays unset until SetInfo is called, and DrawGeneralDetail reads it without any check.
    /// </summary>
    private SCOUT_HISTORY_INFO m_scout_info;

    public override void OnInitComponent()
    {
        // The dialog opens without the container's black background.
        base.container.isBlackBg = false;

        m_DT_SolImage = GetControl<UITexture>("DT_SolImage");
        // Control names are built from the index, so the loop binds DT_Star0 through DT_Star4 into
        // slots 0 to 4.
        for (int i = 0; i < 5; i++)
        {
            string controlName = string.Format("DT_Star{0}", i);
            m_DT_Star[i] = GetControl<UISprite>(controlName);
        }
        DT_Star5 = GetControl<UISprite>("DT_Star5");
        DT_Star6 = GetControl<UISprite>("DT_Star6");
        DT_Icon_Awakening = GetControl<UISprite>("DT_Icon_Awakening");

        m_DrawTexture_Nation = GetControl<UISprite>("DrawTexture_Nation");

        m_La_Solname = GetControl<UILabel>("La_Solname");
        m_La_Solname2 = GetControl<UILabel>("La_Solname2");
        m_La_SolLv = GetControl<UILabel>("La_SolLv");

        m_Label_POL02 = GetControl<UILabel>("Label_POL02");
        m_Label_INT02 = GetControl<UILabel>("Label_INT02");
        m_Label_STR02 = GetControl<UILabel>("Label_STR02");
        m_Label_CMD02 = GetControl<UILabel>("Label_CMD02");

        m_Label_PowerNum = GetControl<UILabel>("Label_PowerNum");

        // The close action is wired to the control named BT_BlackBG70; assigning with = replaces
        // any handler already on Click.
        m_BT_Close = GetControl<UITextButton>("BT_BlackBG70");
        m_BT_Close.Click = OnClick_Close;
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Fills every bound control from m_scout_info, so SetInfo and OnInitComponent must have run
    /// first; calling it again redraws from the current record.
    /// </summary>
    public void DrawGeneralDetail()
    {
        // Portrait of the general kind with image type EX; the last argument 4 is passed through
        // as is.
        NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(ref m_DT_SolImage, m_scout_info.GeneralKind, eCHAR_IMG_TYPE.EX, 4);

        // Each of the five star slots gets the sprite name for its index at the record's grade, so
        // which stars look filled is decided by Common_General.
        for (int i = 0; i < 5; i++)
        {
            m_DT_Star[i].spriteName = Common_General.GetGeneralStarSpriteName(i, (short)m_scout_info.GeneralGrade);
        }
        // Both extra star sprites take the star key for index 0 at the same grade.
        DT_Star5.spriteName = Common_General.GetGeneralStarKey(0, (short)m_scout_info.GeneralGrade);
        DT_Star6.spriteName = Common_General.GetGeneralStarKey(0, (short)m_scout_info.GeneralGrade);

        // The awakening icon shows only when the grade's units digit is above 5, and its level is
        // that digit minus 5: a digit of 7 selects icon_awakening_lv2, while a digit of 5 or less
        // hides the icon.
        if (Common_General.GetGeneralUnitsDigit((short)m_scout_info.GeneralGrade) > 5)
        {
            DT_Icon_Awakening.gameObject.SetActive(true);
            DT_Icon_Awakening.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit((short)m_scout_info.GeneralGrade) - 5);
        }
        else
        {
            DT_Icon_Awakening.gameObject.SetActive(false);
        }

        // The nation comes from the general kind's country in the character table, not from the
        // record.
        eCOUNTRY country = (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(m_scout_info.GeneralKind);
        m_DrawTexture_Nation.spriteName = Common_General.GetNationImageName(country);

        // Name label: interface text "7" is the template, and the general's name is passed under
        // the key generalname.
        string strSolName = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strSolName,
                                                        new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("7"),
            "generalname",
            NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_scout_info.GeneralKind)
        });

        m_La_Solname.text = strSolName;
        // The second name label shows the kind's sub name with no template.
        m_La_Solname2.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(m_scout_info.GeneralKind);

        // Level text uses template "155" with the record's level under GLV.
        string strSolLv = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strSolLv,
                                                        new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("155"),
            "GLV",
            m_scout_info.GeneralLevel
        });

        m_La_SolLv.text = strSolLv;

        DrawGeneralStats();

        // Battle power is formatted with Plugin_Common.Number_Format before it goes into template
        // "156" under BTPoint.
        string strPower = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPower,
                                                        new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("156"),
            "BTPoint",
            Plugin_Common.Number_Format(m_scout_info.GeneralBP)
        });

        m_Label_PowerNum.text = strPower;
    }

    /// <summary>
    /// Gets all four stat strings in one call and assigns each to its label.
    /// </summary>
    private void DrawGeneralStats()
    {
        string strCmd;
        string strStr;
        string strInt;
        string strPol;
        GetTextGeneralStat(m_scout_info.GeneralKind, out strCmd,
                           out strStr, out strInt, out strPol);
        m_Label_CMD02.text = strCmd;
        m_Label_STR02.text = strStr;
        m_Label_INT02.text = strInt;
        m_Label_POL02.text = strPol;
    }

    /// <summary>
    /// For command, strength, intelligence and politics, the total comes from m_scout_info, while
    /// the base comes from the general table for charkind with argument 1; the difference is the
    /// added part. If the difference is positive, the text is a template filled with total, base
    /// and add. Otherwise only the base is shown, even when the total is below it. For example, a
    /// total of 120.5 and a base of 100 give an add of 20.5, so "120.5" and "20.5" go into template
    /// "1214".
    /// </summary>
    void GetTextGeneralStat(int charkind, out string strCmd, out string strStr,
                            out string strInt, out string strPol)
    {
        strCmd = string.Empty;
        strStr = string.Empty;
        strInt = string.Empty;

        string strResult = string.Empty;
        string strAdd = string.Empty;
        string strTotal = string.Empty;

        float total_value = 0f;
        float base_value = 0f;
        float add_value = 0f;

        total_value = m_scout_info.GeneralCMD;
        base_value = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(charkind, 1);
        add_value = total_value - base_value;
        if (add_value > 0) {
            // The custom format "#.#" keeps at most one decimal and drops zero digits: 120.5 gives
            // "120.5", 12.0 gives "12", and 0.5 gives ".5". The base is passed as the raw float,
            // unformatted.
            strTotal = string.Format("{0:#.#}", total_value);
            strAdd = string.Format("{0:#.#}", add_value);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(
                ref strResult,
                new object[] {
                    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
                    "total", strTotal,
                    "base", base_value,
                    "add", strAdd});
        } else {
            strResult = base_value.ToString();
        }

        strCmd = strResult;

        // Same steps for strength, with the base from GetSTR.
        total_value = m_scout_info.GeneralSTR;
        base_value = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(charkind, 1);
        add_value = total_value - base_value;
        if (add_value > 0) {
            strTotal = string.Format("{0:#.#}", total_value);
            strAdd = string.Format("{0:#.#}", add_value);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(
                ref strResult,
                new object[] {
                    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
                    "total", strTotal,
                    "base", base_value,
                    "add", strAdd});
        } else {
            strResult = base_value.ToString();
        }

        strStr = strResult;

        // Same steps for intelligence, with the base from GetINT.
        total_value = m_scout_info.GeneralINT;
        base_value = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(charkind, 1);
        add_value = total_value - base_value;
        if (add_value > 0) {
            strTotal = string.Format("{0:#.#}", total_value);
            strAdd = string.Format("{0:#.#}", add_value);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(
                ref strResult,
                new object[] {
                    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
                    "total", strTotal,
                    "base", base_value,
                    "add", strAdd});
        } else {
            strResult = base_value.ToString();
        }

        strInt = strResult;

        // Politics differs: it uses template "3103", and base, total and add are each prefixed
        // with the color code for "1102". The base is also followed by that same code.
        total_value = m_scout_info.GeneralPOL;
        base_value = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(charkind, 1);
        add_value = total_value - base_value;
        if (add_value > 0) {
            strTotal = string.Format("{0:#.#}", total_value);
            strAdd = string.Format("{0:#.#}", add_value);
            string strBase = string.Format("{0}{1}{2}",
                                           NrTSingleton<CTextParser>.Instance.GetTextColor("1102"),
                                           base_value,
                                           NrTSingleton<CTextParser>.Instance.GetTextColor("1102"));
            strTotal = string.Format("{0}{1}",
                                     NrTSingleton<CTextParser>.Instance.GetTextColor("1102"),
                                     strTotal);
            strAdd = string.Format("{0}{1}",
                                   NrTSingleton<CTextParser>.Instance.GetTextColor("1102"),
                                   strAdd);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(
                ref strResult,
                new object[] {
                    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
                    "total", strTotal,
                    "base", strBase,
                    "add", strAdd});
        } else {
            // When nothing is added, politics shows the plain base with no color codes.
            strResult = base_value.ToString();
        }

        strPol = strResult;
    }

    /// <summary>
    /// Only stores the record; nothing is redrawn until DrawGeneralDetail is called.
    /// </summary>
    public void SetInfo(SCOUT_HISTORY_INFO _info)
    {
        m_scout_info = _info;
    }

    private void OnClick_Close(UITextButton obj)
    {
        Close();
    }

    private enum NLB_BattleReward_Column
    {
        DT_MailBG = 0,
        DT_ItemIcon,
        La_ItemName,
        La_ItemNum
    }
}
