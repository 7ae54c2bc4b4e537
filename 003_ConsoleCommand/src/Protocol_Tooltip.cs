/*
 * Builds item and battle-skill tooltips from table data and lays them out as labels and textures
 * on a form. The Get_*_Text_Info builders turn an item or skill into an ordered array of rows.
 * Each row is a text line, a separator line, a star row or a weapon-icon row. Tooltip_Base draws
 * that array in two passes: first it creates and measures text labels and records row positions,
 * then it sizes the form and draws the lines, stars and icons against the final width.
 * Mobile_Tooltip flattens the same rows into one string for a name label and a scroll label, and
 * the Show_* helpers reload the tooltip dialogs and pass their arguments on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public static class Protocol_Tooltip
{
    /// <summary>
    /// Row kinds, stored as plain ints in m_nTextureType of both structs. TEXT is 0, so a freshly
    /// constructed row is a text row until another type is set.
    /// </summary>
    public enum E_TEXTUER_TYPE
    {
        TEXT = 0,
        LINE,
        STAR,
        WEAPON,

        END
    }
    // 제작시 20px 에 9pt
    const float F_STAR_WIDTH = 20.0f;
    const float F_STAR_HEIGHT = 20.0f;
    const float F_STAR_MAX_WIDTH = 108.0f;
    const float F_STAR_OFFSET = 2.0f;

    const float F_LINE_TEXTURE_HEIGHT = 1.0f;

    /// <summary>
    /// Draw_Weapon draws four 36 px icons with 2 px gaps, so 4*36 + 3*2 = 150, which matches
    /// F_WEAPON_MAX_WIDTH.
    /// </summary>
    const float F_WEAPON_HEIGHT = 44.0f;
    const float F_WEAPON_MAX_WIDTH = 150.0f;
    const float F_WEAPON_WIDTH = 36.0f;
    const float F_WEAPON_OFFSET = 2.0f;

    /// <summary>
    /// The row at array index 0 gets the name height, full dialog width and x = 0. Every other text
    /// row is indented by F_X_OFFSET.
    /// </summary>
    const int N_ITEM_NAME_INDEX = 0;
    const float F_ONE_LINE_HEIGHT = 20.0f;// 제작시 25px
    const float F_LINDE_TEXTURE_OFFSET = 8.0f;
    const float F_ITEM_NAME_FONT_SIZE = 16.0f;
    const float F_ITEM_NAME_HEIGHT = 16.0f;// 제작시 18px 에 10pt

    /// <summary>
    /// Left, right, top and bottom margins. The final dialog width is the widest content plus 2*13
    /// = 26, which is why indented text rows get width fDlgW - 26.
    /// </summary>
    const float F_X_OFFSET = 13.0f;
    const float F_Y_OFFSET = 13.0f;
    const float F_MAGIC_NAME_FONT_SIZE = 15.0f;
    const float F_DEFAULT_FONT_SIZE = 14.0f;

    /// <summary>
    /// Colour codes that CTextParser.GetTextColor turns into colour prefixes. Several constants
    /// share a code, so changing one code string affects every row kind that uses it.
    /// </summary>
    const string STR_ITEM_NAME_CODE = "1101";
    const string STR_EXPLAIN_CODE = "1101";
    const string STR_NORMAL_CODE = "1101";
    const string STR_ABILITY_CODE = "1101";
    const string STR_MARKET_POSSIBLE_CODE = "1107";
    const string STR_MARKET_DISABLE_CODE = "1401";

    const string STR_OPTION_CODE = "1105";
    const float F_SOLDIER_NAME_FONT_SIZE = 15.0f;


    /// <summary>
    /// One tooltip row as produced by the builders. m_fY is an extra gap above STAR and WEAPON rows
    /// only, because Tooltip_Base ignores it for TEXT and LINE rows. m_eAnchor matters for TEXT
    /// rows: Middle_Center ones are re-centred after the dialog width is known.
    /// </summary>
    public struct Tooltip_Text_Info
    {
        public int m_nTextureType;
        public float m_fY;
        public float m_fFontSize;
        public SpriteText.Anchor_Pos m_eAnchor;
        public string m_strText;
        public string m_strTextColorCode;
    }
    const string STR_RANK_MAX_CODE = "1107";
    /// <summary>
    /// Per-row record kept between the two passes of Tooltip_Base. It holds the row's top y, its
    /// type, the created label for TEXT rows and the rank for STAR rows.
    /// </summary>
    public struct Create_Texture
    {
        public UnityForms.Label m_laText;
        public SpriteText.Anchor_Pos m_eAnchor;
        public int m_nTextureType;
        public int m_nRank;
        public float m_fY;
    }

    public static void Show_Tooltip(G_ID a_eWidowID, string a_strText)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);
    }

    /// <summary>
    /// Each dialog overload closes the form with this id and then loads it again before handing the
    /// arguments to the dialog's matching Set_Tooltip overload.
    /// </summary>
    public static void Show_Tooltip(G_ID a_eWidowID, long a_lUnique)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);

        Tooltip_Dlg kForm = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
        kForm.Set_Tooltip(a_eWidowID, a_lUnique);
    }

    public static void Show_Tooltip(G_ID a_eWidowID, Plugin_Item.GameItem a_cItem)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);

        Tooltip_Dlg kForm = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
        kForm.Set_Tooltip(a_eWidowID, a_cItem);
    }

    public static void Show_Tooltip(G_ID a_eWidowID, short a_BattleKind, short a_BattleLevel)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);

        Tooltip_Dlg kForm = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
        kForm.Set_Tooltip(a_eWidowID, a_BattleKind, a_BattleLevel);
    }

    /// <summary>
    /// The byte weapon value is widened to short so that the call reaches the (G_ID, short, short)
    /// Set_Tooltip overload. A caller whose third argument is a byte binds to this overload rather
    /// than the battle-skill one.
    /// </summary>
    public static void Show_Tooltip(G_ID a_eWidowID, short solKind, byte SolWeapon)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);

        Tooltip_Dlg kForm = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TOOLTIP_DLG) as Tooltip_Dlg;
        kForm.Set_Tooltip(a_eWidowID, solKind, (short)SolWeapon);
    }

    /// <summary>
    /// Same close-then-load pattern, but on TOOLTIP_SECOND_DLG. Only that form id is closed here,
    /// so a form opened as TOOLTIP_DLG is not closed by these calls.
    /// </summary>
    public static void Show_Second_Tooltip(G_ID a_eWidowID, Plugin_Item.GameItem a_cItem)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_SECOND_DLG);

        Tooltip_Second_Dlg kForm = NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.TOOLTIP_SECOND_DLG ) as Tooltip_Second_Dlg;
        kForm.Set_Tooltip( a_eWidowID, a_cItem );
    }

    public static void Show_Second_Tooltip(G_ID a_eWidowID, short a_BattleKind, short a_BattleLevel)
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_SECOND_DLG);

        Tooltip_Second_Dlg kForm = NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.TOOLTIP_SECOND_DLG ) as Tooltip_Second_Dlg;
        kForm.Set_Tooltip( a_eWidowID, a_BattleKind, a_BattleLevel );
    }

    /// <summary>
    /// Builds rows from the item table alone and draws them with rank 0 and no valid weapons. If
    /// the item is unknown the builder returns null and Tooltip_Base leaves the form untouched.
    /// </summary>
    public static void Item_Tooltip(EzForm a_cThis, long a_lUnique, G_ID a_eWidowID)
    {
        Tooltip_Text_Info[] saTextInfo = Get_Item_Text_Info(a_lUnique);

        Tooltip_Base(a_cThis, saTextInfo, 0, a_eWidowID, 0);
    }

    /// <summary>
    /// Uses the instance's rank for any STAR row. Valid_Weapons is passed as 0, so a WEAPON row
    /// added for an equip item draws every icon at alpha 0.3.
    /// </summary>
    public static void Item_Tooltip(EzForm a_cThis, Plugin_Item.GameItem a_cItem, G_ID a_eWidowID)
    {
        Tooltip_Text_Info[] saTextInfo = Get_Item_Text_Info(a_cItem, a_eWidowID);

        Tooltip_Base(a_cThis, saTextInfo, a_cItem.m_shRank, a_eWidowID, 0);
    }

    /// <summary>
    /// Builds the skill rows first, then looks up the base and detail records. If either is missing
    /// the method returns before drawing anything.
    /// </summary>
    public static void Battle_Tooltip(EzForm a_cThis, int a_BattleKind, int a_BattleLevel, G_ID a_eWidowID, int countDlg)
    {
        Tooltip_Text_Info[] saTextInfo = Get_Battle_Text_Info(a_BattleKind, a_BattleLevel, a_eWidowID, countDlg);

        BATTLESKILL_BASE kBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(a_BattleKind);
        BATTLESKILL_DETAIL kDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(a_BattleKind, a_BattleLevel);
        if (kBase == null) return;
        if (kDetail == null) return;

        // Converts the skill's needed-weapon flags into weapon bits. Bit 0 set means every weapon,
        // giving 2^6 - 1 = 63. Otherwise flags 2, 4, 8, 16 and 32 each shift down one bit; for
        // example m_nSkilNeedWeapon = 6 gives 1 | 2 = 3.
        int Skill_valid_weapons = 0;
        if ((kBase.m_nSkilNeedWeapon & 1) != 0)
        {
            Skill_valid_weapons = (int)System.Math.Pow(2, 6) - 1;	//모든 무기
        }
        else
        {
            if ((kBase.m_nSkilNeedWeapon & 2) != 0)
                Skill_valid_weapons |= (int)System.Math.Pow(2, 0);

            if ((kBase.m_nSkilNeedWeapon & 4) != 0)
                Skill_valid_weapons |= (int)System.Math.Pow(2, 1);

            if ((kBase.m_nSkilNeedWeapon & 8) != 0)
                Skill_valid_weapons |= (int)System.Math.Pow(2, 2);

            if ((kBase.m_nSkilNeedWeapon & 16) != 0)
                Skill_valid_weapons |= (int)System.Math.Pow(2, 3);

            if ((kBase.m_nSkilNeedWeapon & 32) != 0)
                Skill_valid_weapons |= (int)System.Math.Pow(2, 4);
        }
        Tooltip_Base(a_cThis, saTextInfo, 0, a_eWidowID, 0);
    }

    /// <summary>
    /// Draws a row of five star slots centred on the dialog width. Filled stars come first and
    /// background stars fill the rest. Ranks above 5 switch both textures.
    /// </summary>
    private static void Draw_Star(EzForm a_cForm, float a_fY, float a_fWidth, int a_nRank)
    {
        Rect kRect = new Rect();
        float fXPos = a_fWidth / 2 - (F_STAR_MAX_WIDTH / 2);
        int nStarNumber = 0;

        {//별 그려주기
            // The filled count is rank mod 5, with non-zero multiples of five showing all five.
            // Rank 7 gives 2 filled and 3 background, rank 5 gives 5 filled and none background,
            // and rank 0 gives 5 background.
            nStarNumber = a_nRank % 5;

            if (nStarNumber == 0 && a_nRank != 0)
                nStarNumber = 5;
        }
        string StarTexture = a_nRank > 5 ? "Com_I_Star21" : "Com_I_Star24";
        for (int i = 0; i < nStarNumber; i++)
        {
            string strName = "Star_" + i;

            // Slot i starts at fXPos + i*22. With a 230 px dialog, fXPos = 115 - 54 = 61, so slot
            // 2 is placed at 105.
            kRect.x = fXPos + i * (F_STAR_WIDTH + F_STAR_OFFSET);
            kRect.y = a_fY;
            kRect.width = F_STAR_WIDTH;
            kRect.height = F_STAR_HEIGHT;
            Create_DrawTexture(a_cForm, strName, StarTexture, kRect);
        }

        // 보이기위해
        for (int i = nStarNumber; i < 5; i++)
        {
            // The remaining slots up to index 4 get background stars, so the row always spans five
            // slots. The StarBack_ prefix keeps these control names apart from the Star_ ones
            // registered in the form's control dictionary.
            string strName = "StarBack_" + i;
            string starTexture = a_nRank > 5 ? "Com_I_Star24" : "Com_I_Star22";

            kRect.x = fXPos + i * (F_STAR_WIDTH + F_STAR_OFFSET);
            kRect.y = a_fY;
            kRect.width = F_STAR_WIDTH;
            kRect.height = F_STAR_HEIGHT;
            Create_DrawTexture(a_cForm, strName, starTexture, kRect);
        }
    }

    /// <summary>
    /// Draws a 1 px separator across the whole dialog width starting at x = 0. The control name
    /// includes the y value, so each separator in one tooltip gets its own name.
    /// </summary>
    private static void Draw_Line(EzForm a_cForm, float a_fY, float a_fWidth)
    {
        Rect kRect = new Rect();

        kRect.x = 0;
        kRect.y = a_fY;
        kRect.width = a_fWidth;
        kRect.height = F_LINE_TEXTURE_HEIGHT;
        Create_DrawTexture(a_cForm, "Line" + a_fY, "Win_T_DropDwLine", kRect);
    }

    /// <summary>
    /// Draws weapon icons 1, 3, 4 and 5, because index 2 is skipped. _btemp counts the drawn icons,
    /// so they sit in four adjacent slots centred on the 150 px block. An icon whose bit is clear
    /// in a_nValid_Weapons is dimmed to alpha 0.3.
    /// </summary>
    private static void Draw_Weapon(EzForm a_cForm, float a_fY, float a_fWidth, int a_nValid_Weapons)
    {
        Rect kRect = new Rect();
        float fXPos = a_fWidth / 2 - (F_WEAPON_MAX_WIDTH / 2);
        float a_fAlpha = 1.0f;
        //무기사용 가능 유무에 따라 Texture Alpha값 처리
        int _btemp = 0;
        for (int i = 1; i < 6; ++i)
        {
            if ((byte)i == 2) continue;
            a_fAlpha = 1.0f;
            // Icon i tests bit i - 1, so icons 1, 3, 4 and 5 test the values 1, 4, 8 and 16. With
            // a_nValid_Weapons = 5, icons 1 and 3 stay opaque and icons 4 and 5 are dimmed.
            if ((a_nValid_Weapons & (short)System.Math.Pow(2.0f, (float)i - 1)) == 0)
            {
                a_fAlpha = 0.3f;
            }

            string strName = "Win_I_Weapon" + i;
            kRect.x = fXPos + (float)(_btemp) * (F_WEAPON_WIDTH + F_WEAPON_OFFSET);
            kRect.y = a_fY;
            kRect.width = F_WEAPON_WIDTH;
            kRect.height = F_WEAPON_HEIGHT;
            Create_DrawTexture(a_cForm, strName, strName, kRect, a_fAlpha);
            ++_btemp;
        }
    }

    /// <summary>
    /// Creates a pooled label and sets its size, colour, text, font, outline, character size and
    /// alignment. It then registers the label in the form's control dictionary under a_strName,
    /// parents it to the form's interactive panel and places it at the rect's x and y. The label's
    /// measured TotalWidth and TotalHeight are what Tooltip_Base reads back.
    /// </summary>
    public static Label Create_Text(
        EzForm a_cForm,
        string a_strName,
        string a_strText,
        Rect a_rcRect,
        float a_fFontSize,
        SpriteText.Anchor_Pos a_ePso,
        bool a_bMultiLine,
        string a_strColor)
    {
        Label laText = Label.CreatePool(a_strName, Vector3.zero, a_cForm);
        laText.width = a_rcRect.width;
        laText.height = a_rcRect.height;
        laText.Text = " ";
        // The wrap width is the rect width capped at 300. A 204 px indented row wraps at 204,
        // while a wider rect still wraps at 300.
        laText.spriteText.maxWidth = Mathf.Min(a_rcRect.width, 300.0f);
        laText.spriteText.multiline = (int)SpriteText.MULTILINE_TYPE.NORMAL;
        // The colour is assigned before the text, so the text set on the next line is drawn with
        // this colour.
        laText.ColorText = a_strColor;
        laText.Text = a_strText;
        laText.spriteText.font = UIManager.instance.defaultFont;
        laText.spriteText.offsetZ = 0;
        laText.spriteText.Persistent = false;
        laText.SetFontEffect( SpriteText.Font_Effect.OUTLINE );
        laText.spriteText.SetCharacterSize( a_fFontSize );
        SpriteRoot.ANCHOR_METHOD kAnchor;
        SpriteText.Alignment_Type ePso;
        // Only the horizontal column of the requested anchor is used: Upper, Middle and Lower
        // variants all map to the MIDDLE_* anchor and alignment of their column. Unknown values
        // fall back to left.
        switch (a_ePso)
        {
            case SpriteText.Anchor_Pos.Upper_Left:
            case SpriteText.Anchor_Pos.Middle_Left:
            case SpriteText.Anchor_Pos.Lower_Left:
                kAnchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT;
                ePso = SpriteText.Alignment_Type.Left;
                break;
            case SpriteText.Anchor_Pos.Upper_Center:
            case SpriteText.Anchor_Pos.Middle_Center:
            case SpriteText.Anchor_Pos.Lower_Center:
                kAnchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
                ePso = SpriteText.Alignment_Type.Center;
                break;
            case SpriteText.Anchor_Pos.Upper_Right:
            case SpriteText.Anchor_Pos.Middle_Right:
            case SpriteText.Anchor_Pos.Lower_Right:
                kAnchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT;
                ePso = SpriteText.Alignment_Type.Right;
                break;
            default:
                kAnchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT;
                ePso = SpriteText.Alignment_Type.Left;
                break;
        }
        laText.SetAnchor(kAnchor);
        // The sprite text keeps the caller's original Anchor_Pos, while the label root gets the
        // collapsed MIDDLE_* anchor chosen above.
        laText.spriteText.SetAnchor(a_ePso);
        laText.spriteText.SetAlignment(ePso);
        laText.spriteText.password = false;
        laText.gameObject.GetComponent<Renderer>().enabled = false;
        // The game object is moved to the UI layer, which the existing comment requires for every
        // UI element; Create_DrawTexture does the same for textures.
        laText.gameObject.layer = GUICamera.UILayer;    // 모든 UI관련은 레이어가 UI층이여야 함

        a_cForm.AddDictionaryControl(a_strName, laText);
        
        a_cForm.InteractivePanel.MakeChild(laText.gameObject);

        // Positions are set after parenting to the panel and use the same z as Create_DrawTexture.
        laText.SetLocation(a_rcRect.x, a_rcRect.y, -0.001f);

        return laText;
    }

    /// <summary>
    /// Full-opacity shortcut. The five-argument overload only changes the colour when the alpha
    /// differs from 1.
    /// </summary>
    private static DrawTexture Create_DrawTexture(EzForm a_cForm, string a_strName, string l_strTexture, Rect a_rcRect)
    {
        return Create_DrawTexture(a_cForm, a_strName, l_strTexture, a_rcRect, 1.0f);
    }

    /// <summary>
    /// Creates a texture control that is anchored upper-left, so the rect's x and y are its
    /// top-left corner, matching the top-down y values that Tooltip_Base computes. Like labels, the
    /// control is registered by name and parented to the form's interactive panel.
    /// </summary>
    private static DrawTexture Create_DrawTexture(EzForm a_cForm, string a_strName, string l_strTexture, Rect a_rcRect, float Alpha)
    {
        DrawTexture dtTexture = DrawTexture.Create(a_strName, Vector3.zero);
        dtTexture.width = a_rcRect.width;
        dtTexture.height = a_rcRect.height;
        dtTexture.SetTexture(l_strTexture);
        dtTexture.autoResize = false;
        dtTexture.SetAnchor(SpriteRoot.ANCHOR_METHOD.UPPER_LEFT);
        dtTexture.gameObject.layer = GUICamera.UILayer;
        a_cForm.AddDictionaryControl(a_strName, dtTexture);
        a_cForm.InteractivePanel.MakeChild(dtTexture.gameObject);
        dtTexture.SetLocation(a_rcRect.x, a_rcRect.y, -0.001f);

        // The exact float comparison works because callers pass only the literals 1.0f or 0.3f.
        if (Alpha != 1.0f)
        {
            Color kColor = dtTexture.color;
            kColor.a = Alpha;
            dtTexture.SetColor(kColor);
        }

        return dtTexture;
    }

    /// <summary>
    /// In the first pass, each row's top y and height are computed and text labels are created and
    /// measured. In the second pass, the form is sized, then lines, stars and weapon icons are
    /// drawn against the final width and centred text is moved.
    /// </summary>
    private static void Tooltip_Base(EzForm a_cForm, Tooltip_Text_Info[] a_saTextInfo, int a_nRank, G_ID a_eWidowID, int Valid_Weapons)
    {
        // A null array means the builder found no data, so the method returns before changing the
        // form.
        if (a_saTextInfo == null) return;

        Create_Texture kTexture = new Create_Texture();
        List<Create_Texture> kTextureList = new List<Create_Texture>();

        // 230 is only the provisional width used to size text rects in the first pass. The real
        // width is computed from measured text after the loop.
        float fDlgW = 230.0f;
        float fNowY = 0.0f;
        float fNowH = 0.0f;
        float fNowW = 0.0f;
        bool bDrawWeapon = false;
        Rect rcRect = new Rect();
        fNowY += F_Y_OFFSET;
        Label laText = null;
        {
            for (int i = 0; i < a_saTextInfo.Length; ++i)
            {
                // Labels are named after their array index. Skipped rows leave gaps in the
                // numbering, but names never collide within one call.
                string igcName = "ItemInfo_" + i;
                // 타입별 y좌표 및 Height
                if (a_saTextInfo[i].m_nTextureType == (int)E_TEXTUER_TYPE.STAR)
                {
                    // For STAR rows, m_fY acts as a gap above the row. The row height is 20 plus
                    // that gap.
                    kTexture.m_fY = fNowY + a_saTextInfo[i].m_fY;
                    kTexture.m_nRank = a_nRank;
                    fNowH = F_STAR_HEIGHT + a_saTextInfo[i].m_fY;
                }
                else if (a_saTextInfo[i].m_nTextureType == (int)E_TEXTUER_TYPE.WEAPON)
                {
                    // For WEAPON rows, the height is 44 plus m_fY. For a non-transform equip item
                    // the gap is 13 - 8 = 5, so the row takes 49 px. Seeing this row also raises
                    // the minimum width later.
                    kTexture.m_fY = fNowY + a_saTextInfo[i].m_fY;
                    fNowH = F_WEAPON_HEIGHT + a_saTextInfo[i].m_fY;
                    bDrawWeapon = true;
                }
                else if (a_saTextInfo[i].m_nTextureType == (int)E_TEXTUER_TYPE.LINE)
                {
                    // A LINE row's y is fixed by the padding constants, and m_fY is ignored here.
                    kTexture.m_fY = fNowY + F_LINDE_TEXTURE_OFFSET - F_LINE_TEXTURE_HEIGHT;
                    fNowH = (F_LINDE_TEXTURE_OFFSET * 2) + F_LINE_TEXTURE_HEIGHT;
                }
                else
                {
                    // A text row with null text is skipped completely: no label, no list entry and
                    // no y advance. The builders rely on this to hide empty stat lines.
                    if (a_saTextInfo[i].m_strText == null) continue;
                    // Row 0 is 16 px high and middle rows are 20 px. The last row estimates
                    // (length/20 + 1) lines of 20 px, so a 45-character description gets 3 lines =
                    // 60 px for its rect.
                    if (i == N_ITEM_NAME_INDEX)
                    {
                        fNowH = F_ITEM_NAME_HEIGHT;
                    }
                    else if (i == a_saTextInfo.Length - 1)
                    {
                        int nTemp = 0;
                        if (i == a_saTextInfo.Length - 1)
                        {
                            nTemp = a_saTextInfo[i].m_strText.Length / 20;
                            nTemp++;
                        }
                        fNowH = F_ONE_LINE_HEIGHT * nTemp;
                    }
                    else
                    {
                        fNowH = F_ONE_LINE_HEIGHT;
                    }
                    string strText = a_saTextInfo[i].m_strText;

                    // Row 0 spans the whole provisional width from x = 0. Other rows start at 13
                    // with width 230 - 26 = 204.
                    rcRect.x = (i == N_ITEM_NAME_INDEX) ? 0.0f : F_X_OFFSET;
                    rcRect.y = fNowY;
                    rcRect.width = (i == N_ITEM_NAME_INDEX) ? fDlgW : fDlgW - 26;
                    rcRect.height = fNowH;
                    SpriteText.Anchor_Pos kAnchor = SpriteText.Anchor_Pos.Middle_Left;
                    // Only the last row, normally the description, is passed an Upper_Left anchor.
                    // Every other text row uses Middle_Left, whatever its own m_eAnchor says.
                    if (i == a_saTextInfo.Length - 1)
                        kAnchor = SpriteText.Anchor_Pos.Upper_Left;

                    kTexture.m_laText = Create_Text(
                        a_cForm,
                        igcName,
                        strText,
                        rcRect,
                        a_saTextInfo[i].m_fFontSize,
                        kAnchor,
                        false,
                        NrTSingleton<CTextParser>.Instance.GetTextColor(a_saTextInfo[i].m_strTextColorCode));

                    laText = kTexture.m_laText;

                    // fNowW tracks the widest rendered text, which later sets the dialog width.
                    if (fNowW < laText.spriteText.TotalWidth)
                    {
                        fNowW = laText.spriteText.TotalWidth;
                    }
                    // For the last row, the measured height replaces the estimate. The estimate
                    // only sized the label's rect, while the measured height advances y and so the
                    // form height.
                    if (i == a_saTextInfo.Length - 1)
                    {
                        fNowH = laText.spriteText.TotalHeight;
                    }
                }

                // kTexture is a struct, so Add stores a copy. Fields such as m_laText and m_nRank
                // carry over from earlier rows but are read only for their own row type. Every
                // TEXT entry that reaches the list has its own label, because null-text rows were
                // skipped before this point.
                kTexture.m_nTextureType = a_saTextInfo[i].m_nTextureType;
                kTexture.m_eAnchor = a_saTextInfo[i].m_eAnchor;
                kTextureList.Add(kTexture);

                fNowY += fNowH;
            }
            // The total height is the top margin, plus the sum of row heights, plus the bottom
            // margin.
            fNowY = fNowY + F_Y_OFFSET;

            // Content is at least as wide as the star row. When a weapon row exists and content is
            // narrower than the 150 px icon block, the width becomes 156. For example, 90 px of
            // text with icons gives 156 + 26 = 182 px.
            if (fNowW < F_STAR_MAX_WIDTH)
                fNowW = F_STAR_MAX_WIDTH;
            if (bDrawWeapon && fNowW < F_WEAPON_MAX_WIDTH)
            {
                fNowW = 156.0f;
            }
            // For example, widest text 120 with no weapon row gives 120 + 26 = 146 px.
            fDlgW = fNowW + (F_X_OFFSET * 2);
            a_cForm.SetSize(fDlgW, fNowY);

            // The second pass runs after SetSize, so lines, stars and icons are laid out against
            // the final dialog width instead of the provisional 230.
            for (int i = 0; i < kTextureList.Count; ++i)
            {
                switch ((E_TEXTUER_TYPE)kTextureList[i].m_nTextureType)
                {
                    case E_TEXTUER_TYPE.LINE:
                        {
                            Draw_Line(a_cForm, kTextureList[i].m_fY, fDlgW);
                        }
                        break;
                    case E_TEXTUER_TYPE.STAR:
                        {
                            Draw_Star(a_cForm, kTextureList[i].m_fY, fDlgW, kTextureList[i].m_nRank);
                        }
                        break;
                    case E_TEXTUER_TYPE.WEAPON:
                        {
                            Draw_Weapon(a_cForm, kTextureList[i].m_fY, fDlgW, Valid_Weapons);
                        }
                        break;
                    case E_TEXTUER_TYPE.TEXT:
                        {
                            // Only Middle_Center text is moved, horizontally, to fDlgW/2 - width/2
                            // while keeping its y. In a 182 px dialog, a 100 px name moves to x =
                            // 41.
                            if (kTextureList[i].m_eAnchor == SpriteText.Anchor_Pos.Middle_Center)
                            {
                                float fPosX = fDlgW / 2 - (kTextureList[i].m_laText.spriteText.TotalWidth / 2);
                                kTextureList[i].m_laText.SetLocation(fPosX, kTextureList[i].m_laText.GetLocationY());
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Builds rows for an item id from table data alone and returns null if the id is unknown. The
    /// order is name, line, then type, supply effect, level limits, call or money effect and
    /// remaining time. Next come a line, the stats, a line if any stat is shown, and the
    /// description last, so it gets the measured height.
    /// </summary>
    public static Tooltip_Text_Info[] Get_Item_Text_Info(long a_lUnique)
    {
        int nNowCharLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel();

        List<Tooltip_Text_Info> skTooltipTextInfo = new List<Tooltip_Text_Info>();
        // One struct is mutated and appended repeatedly, so fields carry into later rows until
        // overwritten. After the first line row, for example, font size 14 and anchor Middle_Left
        // stay in effect until the description changes the anchor.
        Tooltip_Text_Info kTempInfo = new Tooltip_Text_Info();

        Item_Total_Info kTotalInfo = Item_Total_Manager.Get_Instance().Get_Value(a_lUnique);

        if (kTotalInfo != null)
        {
            // nTemp marks the first index of a row group, so each separator loop checks only that
            // group for visible text.
            int nTemp = 0;

            {//아이템 이름
               kTempInfo.m_strText = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_lUnique);
               string strItemNameColor = STR_ITEM_NAME_CODE;

               // For material items, a non-empty colour code in the table overrides the default
               // name colour.
               if (Plugin_Item.Is_Material(a_lUnique))
               {
                   Item_Total_Info kITemInfo = Item_Total_Manager.Get_Instance().Get_Value(a_lUnique);
                   if (!string.IsNullOrEmpty(kITemInfo.m_strTextColorCode))
                   {
                       strItemNameColor = kITemInfo.m_strTextColorCode;
                   }
               }                   

               kTempInfo.m_eAnchor = SpriteText.Anchor_Pos.Middle_Center;
               kTempInfo.m_fFontSize = F_ITEM_NAME_FONT_SIZE;
               kTempInfo.m_strTextColorCode = strItemNameColor;
               skTooltipTextInfo.Add(kTempInfo);
            }

            {//구분선
                // Font and anchor are set here, before the line row, so that every following text
                // row inherits them. The type must be reset to TEXT before the next text row.
                kTempInfo.m_fFontSize = F_DEFAULT_FONT_SIZE;
                kTempInfo.m_eAnchor = SpriteText.Anchor_Pos.Middle_Left;
                kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//아이템 종류
                nTemp = skTooltipTextInfo.Count;
                kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "153") + Plugin_Item.Get_Type(kTotalInfo.m_lUnique);
                kTempInfo.m_strTextColorCode = STR_NORMAL_CODE;
                skTooltipTextInfo.Add(kTempInfo);

                if (Plugin_Item.Is_Supply(a_lUnique))
                {
                    switch ((Plugin_Item.E_SUPPLY_FUNCTION)kTotalInfo.m_byFunctions)
                    {
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_SUPPLY_EXP:
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_SUPPLY_EXP_ENDTIME:
                            {
                                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "2668") + NrTSingleton<TableText>.Instance.GetText("Interface", "2669");
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_SUPPLY_BREAKLIMIT:
                            {
                                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "2668") + NrTSingleton<TableText>.Instance.GetText("Interface", "2670");
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                    }
                }

                // The minimum level is shown only above 1 and is coloured as disabled when it
                // exceeds the character's level. For example, minimum 30 with character level 25
                // gets the disable code. A null text hides the row.
                kTempInfo.m_strText = (kTotalInfo.m_nUseMinLevel > 1) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "155") + Plugin_Common.Number_Format(kTotalInfo.m_nUseMinLevel)) : (null);
                kTempInfo.m_strTextColorCode = (kTotalInfo.m_nUseMinLevel > nNowCharLevel) ? (STR_MARKET_DISABLE_CODE) : (STR_NORMAL_CODE);
                skTooltipTextInfo.Add(kTempInfo);

                // The maximum level is shown only when it is set, meaning above 0. It is coloured
                // as disabled when the character is already past it.
                kTempInfo.m_strText = (kTotalInfo.m_nUseMaxLevel > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "156") + Plugin_Common.Number_Format(kTotalInfo.m_nUseMaxLevel)) : (null);
                kTempInfo.m_strTextColorCode = (kTotalInfo.m_nUseMaxLevel < nNowCharLevel) ? (STR_MARKET_DISABLE_CODE) : (STR_NORMAL_CODE);
                skTooltipTextInfo.Add(kTempInfo);

                if (Plugin_Item.Is_Supply(a_lUnique))
                {
                    switch ((Plugin_Item.E_SUPPLY_FUNCTION)kTotalInfo.m_byFunctions)
                    {
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_CALL_SOLKIND:
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_CALL_SOLKIND_ENDTIME:
                            {
                                // For these supply functions, the first parameter is a character
                                // kind, and its name is substituted into the text's generalname
                                // parameter.
                                int SolKind = (int)kTotalInfo.m_laParam[0];
                                string strSolUseText = string.Empty;
                                string strSoldierCallItemTemp = NrTSingleton<TableText>.Instance.GetText("Interface", "2948");
                                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strSolUseText, strSoldierCallItemTemp, "generalname", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(SolKind));
                                kTempInfo.m_strText = strSolUseText;
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                        case Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_MONEY:
                            {
                                // For money supply, the first parameter is the amount, which is
                                // formatted into the money parameter.
                                long amount = kTotalInfo.m_laParam[0];
                                string strMoneyUseText = string.Empty;
                                string strMoneyItemTemp = NrTSingleton<TableText>.Instance.GetText("Interface", "2971");
                                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMoneyUseText, strMoneyItemTemp, "money", Plugin_Common.Number_Format(amount));

                                kTempInfo.m_strText = strMoneyUseText;
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                    }
                }

                // Items with a use date show the remaining time from the manager, converted to a
                // minutes-based string.
                if (kTotalInfo.m_lUseDate > 0)
                {
                    string strLeftRemainTime = NrTSingleton<TableText>.Instance.GetText("Interface", "2979"); // 잔여시간
                    long UseTime = Item_Total_Manager.Get_Instance().Get_Use_Date(a_lUnique);

                    kTempInfo.m_strText = strLeftRemainTime + Plugin_Common.Convert_Time_Minute(UseTime);
                    kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                    skTooltipTextInfo.Add(kTempInfo);
                }
            }

            {//데미지 공격 관련 구분선
                // Adds a separator if the group starting at nTemp has any visible text. The type
                // row's text is a string concatenation and never null, so here the line is added
                // on the first step.
                for (int i = nTemp; i < skTooltipTextInfo.Count; ++i)
                {
                    if (skTooltipTextInfo[i].m_strText != null)
                    {
                        // The type is reset to TEXT right after adding, so the next stat rows are
                        // not mistaken for lines.
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                        skTooltipTextInfo.Add(kTempInfo);
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
                        break;
                    }
                }
            }

            nTemp = skTooltipTextInfo.Count;
            {//데미지
                 // Damage is shown only when both minimum and maximum are positive, as a "min ~
                 // max" range.
                 kTempInfo.m_strText = (kTotalInfo.m_nMinDamage > 0 && kTotalInfo.m_nMaxDamage > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "164") + Plugin_Common.Number_Format(kTotalInfo.m_nMinDamage) + " ~ " + Plugin_Common.Number_Format(kTotalInfo.m_nMaxDamage)) : (null);
                 kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                 skTooltipTextInfo.Add(kTempInfo);
            }

            {// 방어력
                kTempInfo.m_strText = (kTotalInfo.m_nDefense > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "165") + Plugin_Common.Number_Format(kTotalInfo.m_nDefense)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//마법방어력
                kTempInfo.m_strText = (kTotalInfo.m_nMagicDefense > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "166") + Plugin_Common.Number_Format(kTotalInfo.m_nMagicDefense)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//치명타
                kTempInfo.m_strText = (kTotalInfo.m_nCritical > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "170") + Plugin_Common.Number_Format(kTotalInfo.m_nCritical)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//통솔
                kTempInfo.m_strText = (kTotalInfo.m_nCMD > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "167") + Plugin_Common.Number_Format(kTotalInfo.m_nCMD)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//무력
                kTempInfo.m_strText = (kTotalInfo.m_nSTR > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "168") + Plugin_Common.Number_Format(kTotalInfo.m_nSTR)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//지력
                kTempInfo.m_strText = (kTotalInfo.m_nINT > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "169") + Plugin_Common.Number_Format(kTotalInfo.m_nINT)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//이동 속도
                kTempInfo.m_strText = (kTotalInfo.m_nMoveSpeed > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "175") + Plugin_Common.Number_Format(kTotalInfo.m_nMoveSpeed)) : (null);
				kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//능력관련 구분선
                // The stat separator appears only if at least one stat row has text, so an item
                // with no stats gets no second line.
                for (int i = nTemp; i < skTooltipTextInfo.Count; ++i)
                {
                    if (skTooltipTextInfo[i].m_strText != null)
                    {
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                        skTooltipTextInfo.Add(kTempInfo);
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
                        break;
                    }
                }
            }

            nTemp = skTooltipTextInfo.Count;

            {//설명
                // The description comes from the language type and index stored on the item. It is
                // anchored Upper_Left and, being the last row, is drawn with its measured height.
                string strFirstText = string.Empty;
                string strItmeDecLangType = NrTSingleton<TableText>.Instance.GetText(kTotalInfo.m_nTT_LangType, kTotalInfo.m_strTT_LangIndex); // 설명
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFirstText, strItmeDecLangType);
                kTempInfo.m_eAnchor = SpriteText.Anchor_Pos.Upper_Left;
                kTempInfo.m_strText = strFirstText;
                kTempInfo.m_strTextColorCode = STR_EXPLAIN_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            return skTooltipTextInfo.ToArray();
        }
        return null;
    }

    /// <summary>
    /// Instance version of the item builder. It adds a transform-weapon tag, a weapon-icon row for
    /// equip items, a count for stackables, seal lines and an expiry line. It formats stats per
    /// instance, inserts a placeholder option line, and picks the description by seal type. It
    /// returns null if the item's id has no table entry.
    /// </summary>
    public static Tooltip_Text_Info[] Get_Item_Text_Info(Plugin_Item.GameItem a_cItem, G_ID a_eWidowID)
    {
        int nNowCharLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel();
        long a_lUnique = a_cItem.m_lUnique;

        List<Tooltip_Text_Info> skTooltipTextInfo = new List<Tooltip_Text_Info>();
        Tooltip_Text_Info kTempInfo = new Tooltip_Text_Info();

        Item_Total_Info kTotalInfo = Item_Total_Manager.Get_Instance().Get_Value(a_lUnique);

        if (kTotalInfo != null)
        {
            int nTemp = 0;

            {//아이템 이름
               // The name comes from the instance rather than the id, and material items may take
               // their colour from the table entry.
               kTempInfo.m_strText = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_cItem);

               string strItemNameColor = STR_ITEM_NAME_CODE;

               if (Plugin_Item.Is_Material(a_lUnique))
               {
                   if (!string.IsNullOrEmpty(kTotalInfo.m_strTextColorCode))
                   {
                       strItemNameColor = kTotalInfo.m_strTextColorCode;
                   }
               }

               kTempInfo.m_eAnchor = SpriteText.Anchor_Pos.Middle_Center;
               kTempInfo.m_fFontSize = F_ITEM_NAME_FONT_SIZE;
               kTempInfo.m_strTextColorCode = strItemNameColor;
               skTooltipTextInfo.Add(kTempInfo);
            }

            {//장착중 구분선
                kTempInfo.m_fFontSize = F_DEFAULT_FONT_SIZE;

                // Transform weapons get an extra tag row and a 3 px gap above the following row,
                // other items a 13 - 8 = 5 px gap. m_fY persists on later rows, but only STAR and
                // WEAPON rows read it.
                if (a_cItem.m_byPosType == (byte)NewItemCommon.pos_type.TRANSFORM_WEAPON)
                {
                    kTempInfo.m_strText = string.Format("({0})", NrTSingleton<TableText>.Instance.GetText("Interface", "1112"));
                    kTempInfo.m_strTextColorCode = "1306";
                    skTooltipTextInfo.Add(kTempInfo);
                    kTempInfo.m_fY = 3.0f;
                }
                else
                {
                    kTempInfo.m_fY = F_Y_OFFSET - F_LINDE_TEXTURE_OFFSET;
                }

                kTempInfo.m_eAnchor = SpriteText.Anchor_Pos.Middle_Left;

                // Equip items get a WEAPON row here, so Tooltip_Base widens the dialog to fit the
                // icon block.
                if (Plugin_Item.Is_EquipItem(a_lUnique))
                {
                    kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.WEAPON;
                    skTooltipTextInfo.Add(kTempInfo);
                }

                kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                skTooltipTextInfo.Add(kTempInfo);
                kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
            }

            nTemp = skTooltipTextInfo.Count;
            {//아이템 종류
                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "153") + Plugin_Item.Get_Type(kTotalInfo.m_lUnique);
                kTempInfo.m_strTextColorCode = STR_NORMAL_CODE;
                skTooltipTextInfo.Add(kTempInfo);

                if (Plugin_Item.Is_Supply(a_lUnique))
                {
                    switch ((Plugin_Item.E_SUPPLY_FUNCTION)kTotalInfo.m_byFunctions)
                    {
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_SUPPLY_EXP:
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_SUPPLY_EXP_ENDTIME:
                            {
                                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "2668") + NrTSingleton<TableText>.Instance.GetText("Interface", "2669");
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_SUPPLY_BREAKLIMIT:
                            {
                                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "2668") + NrTSingleton<TableText>.Instance.GetText("Interface", "2670");
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                    }
                }

                // Non-equip items show their stack count.
                if (!Plugin_Item.Is_EquipItem(a_lUnique))
                {
                    kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "265") + " " + Plugin_Common.Get_Num(a_cItem.m_nNum);
                    kTempInfo.m_strTextColorCode = STR_NORMAL_CODE;
                    skTooltipTextInfo.Add(kTempInfo);
                }

                kTempInfo.m_strText = (kTotalInfo.m_nUseMinLevel > 1) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "155") + Plugin_Common.Number_Format(kTotalInfo.m_nUseMinLevel)) : (null);
                kTempInfo.m_strTextColorCode = (kTotalInfo.m_nUseMinLevel > nNowCharLevel) ? (STR_MARKET_DISABLE_CODE) : (STR_NORMAL_CODE);
                skTooltipTextInfo.Add(kTempInfo);

                kTempInfo.m_strText = kTotalInfo.m_nUseMaxLevel > 0 ? NrTSingleton<TableText>.Instance.GetText("Interface", "156") + Plugin_Common.Number_Format(kTotalInfo.m_nUseMaxLevel) : null;
                kTempInfo.m_strTextColorCode = (kTotalInfo.m_nUseMaxLevel < nNowCharLevel) ? (STR_MARKET_DISABLE_CODE) : (STR_NORMAL_CODE);
                skTooltipTextInfo.Add(kTempInfo);

                // A sealed item shows its seal type, when the type matches a known case, and
                // always a trade-disabled line, both in the disable colour.
                if (a_cItem.m_bySealInfo > 0)
                {
                    switch ((Plugin_Item.E_SEAL_TYPE)a_cItem.m_bySealInfo)
                    {
                        case Plugin_Item.E_SEAL_TYPE.SEAL_ACCOUNT:
                            {
                                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "1805"); // 계정 봉인 형식
                                kTempInfo.m_strTextColorCode = STR_MARKET_DISABLE_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                        case Plugin_Item.E_SEAL_TYPE.SEAL_CHARACTER:
                            {
                                kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "3056"); // 캐릭터 봉인 형식
                                kTempInfo.m_strTextColorCode = STR_MARKET_DISABLE_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                    }

                    kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "161");// 거래 불가
                    kTempInfo.m_strTextColorCode = STR_MARKET_DISABLE_CODE;
                    skTooltipTextInfo.Add(kTempInfo);
                }

                if (Plugin_Item.Is_Supply(a_lUnique))
                {
                    switch ((Plugin_Item.E_SUPPLY_FUNCTION)kTotalInfo.m_byFunctions)
                    {
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_CALL_SOLKIND:
                        case Plugin_Item.E_SUPPLY_FUNCTION.SOLDIER_CALL_SOLKIND_ENDTIME:
                            {
                                int SolKind = (int)kTotalInfo.m_laParam[0];
                                string strSolUseText = string.Empty;
                                string strSoldierCallItemTemp = NrTSingleton<TableText>.Instance.GetText("Interface", "2948");
                                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strSolUseText, strSoldierCallItemTemp, "generalname", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(SolKind));
                                kTempInfo.m_strText = strSolUseText;
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                        case Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_MONEY: //해당아이템을 사용하면 은을 주는 함수
                            {
                                long amount = kTotalInfo.m_laParam[0];
                                string strMoneyUseText = string.Empty;
                                string strMoneyItemTemp = NrTSingleton<TableText>.Instance.GetText("Interface", "2971");
                                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMoneyUseText, strMoneyItemTemp, "money", Plugin_Common.Number_Format(amount));

                                kTempInfo.m_strText = strMoneyUseText;
                                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                                skTooltipTextInfo.Add(kTempInfo);
                            }
                            break;
                    }
                }

                // A zero end time means no expiry. Otherwise the seconds left decide between a
                // remaining-time row and an expired row in the disable colour.
                if (a_cItem.m_lEndTime != 0)
                {
                    long lDeleteTemp = Plugin_Common.Ticks_To_LossSecond(a_cItem.m_lEndTime); // 삭제남은시간

                    if (lDeleteTemp > 0)
                    {
                        string strLeftRemainTime = NrTSingleton<TableText>.Instance.GetText("Interface", "2979"); // 잔여시간
                        string strDelete = NrTSingleton<TableText>.Instance.GetText("Interface", "2980"); // 삭제

                        kTempInfo.m_strText = strLeftRemainTime + Plugin_Common.Convert_Time_Minute(lDeleteTemp) + " " + strDelete;
                        kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                        skTooltipTextInfo.Add(kTempInfo);
                    }
                    else
                    {
                        kTempInfo.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "2981"); // 유효기간이 지난 아이템
                        kTempInfo.m_strTextColorCode = STR_MARKET_DISABLE_CODE;
                        skTooltipTextInfo.Add(kTempInfo);
                    }
                }
            }

            {//데미지 공격 관련 구분선
                // Unlike the other separator loops, this one scans the whole list from index 0.
                // Adding to a List during foreach is allowed only because the loop breaks right
                // after Add; continuing would make the enumerator throw on its next step.
                foreach (Tooltip_Text_Info item in skTooltipTextInfo)
                    if (item.m_strText != null)
                    {
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                        skTooltipTextInfo.Add(kTempInfo);
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
                        break;
                    }
            }

            nTemp = skTooltipTextInfo.Count;
            {//데미지
                 // Whether a stat row appears is decided by the table value, but its text comes
                 // from Common_Item using the instance.
                 kTempInfo.m_strText = (kTotalInfo.m_nMinDamage > 0 && kTotalInfo.m_nMaxDamage > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "164") + Common_Item.Get_Min_Damage_String(a_cItem) + " ~ " + Common_Item.Get_Max_Damage_String(a_cItem)) : (null);
                 kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                 skTooltipTextInfo.Add(kTempInfo);
            }

            {//치명타
                kTempInfo.m_strText = (kTotalInfo.m_nCritical > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "170") + Common_Item.Get_Critical_String(a_cItem)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {// 방어력
                kTempInfo.m_strText = (kTotalInfo.m_nDefense > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "165") + Common_Item.Get_Defense_String(a_cItem)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//마법방어력
                kTempInfo.m_strText = (kTotalInfo.m_nMagicDefense > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "166") + Common_Item.Get_Magic_Defense_String(a_cItem)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//통솔
                kTempInfo.m_strText = (kTotalInfo.m_nCMD > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "167") + Common_Item.Get_CMD_String(a_cItem)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//무력
                kTempInfo.m_strText = (kTotalInfo.m_nSTR > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "168") + Common_Item.Get_STR_String(a_cItem)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//지력
                kTempInfo.m_strText = (kTotalInfo.m_nINT > 0) ? (NrTSingleton<TableText>.Instance.GetText("Interface", "169") + Common_Item.Get_INT_String(a_cItem)) : (null);
                kTempInfo.m_strTextColorCode = STR_ABILITY_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            {//능력관련 구분선
                for (int i = nTemp; i < skTooltipTextInfo.Count; ++i)
                    if (skTooltipTextInfo[i].m_strText != null)
                    {
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                        skTooltipTextInfo.Add(kTempInfo);
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
                        break;
                    }
            }

            nTemp = skTooltipTextInfo.Count;

            // Equip items with a rank and a non-positive instance id get a "???" option line,
            // except the transform-weapon emblem id.
            if (a_cItem.m_lID <= 0 && a_cItem.m_shRank > 0 && Plugin_Item.Is_EquipItem(a_lUnique))
            {
                if (a_cItem.m_lID != (long)Plugin_Item.E_TEMP_ITEM_ID.TRANSFORM_WEAPON_EMBLEM)
                {
                    //툴팁을 아직 안찍어 주어 임시태그(???)를 넣어줌
                    kTempInfo.m_strText = "???";
                    kTempInfo.m_strTextColorCode = STR_OPTION_CODE;
                    skTooltipTextInfo.Add(kTempInfo);
                }
            }

            {//구분선
                // A separator follows only if the "???" line was added, because it is the only row
                // in this group.
                for (int i = nTemp; i < skTooltipTextInfo.Count; ++i)
                    if (skTooltipTextInfo[i].m_strText != null)
                    {
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
                        skTooltipTextInfo.Add(kTempInfo);
                        kTempInfo.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
                        break;
                    }
            }

            {//설명
                string strFirstText = string.Empty;
                string strItemTemp = string.Empty;

                // Account-sealed and character-sealed items replace the table description with
                // fixed helper texts. Other items use the table description.
                switch ((Plugin_Item.E_SEAL_TYPE)a_cItem.m_bySealInfo)
                {
                    case Plugin_Item.E_SEAL_TYPE.SEAL_ACCOUNT:
                        strItemTemp = NrTSingleton<TableText>.Instance.GetText("ItemHelper", "244");
                        break;
                    case Plugin_Item.E_SEAL_TYPE.SEAL_CHARACTER:
                        strItemTemp = NrTSingleton<TableText>.Instance.GetText("ItemHelper", "393");
                        break;
                    default:
                        strItemTemp = NrTSingleton<TableText>.Instance.GetText(kTotalInfo.m_nTT_LangType, kTotalInfo.m_strTT_LangIndex); // 설명
                        break;
                }

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strFirstText, strItemTemp);
                kTempInfo.m_eAnchor = SpriteText.Anchor_Pos.Upper_Left;
                kTempInfo.m_strText = strFirstText;
                kTempInfo.m_strTextColorCode = STR_EXPLAIN_CODE;
                skTooltipTextInfo.Add(kTempInfo);
            }

            return skTooltipTextInfo.ToArray();
        }
        return null;
    }

    /// <summary>
    /// Builds battle-skill rows: name with level, line, range text, line, effect text last. It
    /// returns null if the base or detail record is missing, and Battle_Tooltip and Mobile_Tooltip
    /// then draw nothing.
    /// </summary>
    public static Tooltip_Text_Info[] Get_Battle_Text_Info(int a_BattleKind, int a_BattleLevel, G_ID a_eWidowID, int countDlg)
    {
        BATTLESKILL_BASE kBaseInfo = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(a_BattleKind);
        BATTLESKILL_DETAIL KDetailInfo = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(a_BattleKind, a_BattleLevel);

        if (kBaseInfo == null)
            return null;

        if (KDetailInfo == null)
            return null;

        List<Tooltip_Text_Info> TooltipTextInfo = new List<Tooltip_Text_Info>();
        Tooltip_Text_Info Temp = new Tooltip_Text_Info();

        {       // 전법 이름 Lv[x]
            // The name is followed by the level label and the number, so level 3 appends the label
            // text and "3".
            Temp.m_strText = kBaseInfo.m_waSkillName + " " + NrTSingleton<TableText>.Instance.GetText("Interface", "152") + a_BattleLevel;
            Temp.m_eAnchor = SpriteText.Anchor_Pos.Middle_Center;
            Temp.m_fFontSize = F_MAGIC_NAME_FONT_SIZE;
            Temp.m_strTextColorCode = "1302";
            Temp.m_fY = F_LINDE_TEXTURE_OFFSET;
            TooltipTextInfo.Add(Temp);
        }

        {
            // The line row inherits the name row's text and font, which line rows never read.
            Temp.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
            TooltipTextInfo.Add(Temp);
        }

        {       // Skill 사용가능 거리
            Temp.m_eAnchor = SpriteText.Anchor_Pos.Middle_Left;
            Temp.m_fFontSize = F_DEFAULT_FONT_SIZE;
            Temp.m_fY = 0.0f;

            Temp.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
            Temp.m_strTextColorCode = STR_NORMAL_CODE;

            // A range of exactly 1 picks one text. Any other value picks the second.
            if (kBaseInfo.m_nSkillRange == 1)
                Temp.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "1379");
            else
                Temp.m_strText = NrTSingleton<TableText>.Instance.GetText("Interface", "1380");

            TooltipTextInfo.Add(Temp);
        }

        {
            Temp.m_nTextureType = (int)E_TEXTUER_TYPE.LINE;
            TooltipTextInfo.Add(Temp);

            // 사용시 효과
            Temp.m_nTextureType = (int)E_TEXTUER_TYPE.TEXT;
            // The effect text is the last row, so Tooltip_Base sizes it by measured height and
            // anchors it Upper_Left.
            Temp.m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface(kBaseInfo.m_strTextKey);
            TooltipTextInfo.Add(Temp);
        }

        return TooltipTextInfo.ToArray();
    }

    /// <summary>
    /// Maps a magic-code name and value to "label value" or "label value%". System.Enum.Parse
    /// throws if type is not a valid eMAGIC_CODE name or number. Codes with no label return an
    /// empty string, so the value is dropped.
    /// </summary>
    private static string GetBattleAbility(string type, int value)
    {
        string str = string.Empty;

        eMAGIC_CODE kMagic_Code = (eMAGIC_CODE) System.Enum.Parse(typeof (eMAGIC_CODE), type);
        string strMagicCodeType = string.Empty;

        bool _bTemp = false;
        switch (kMagic_Code)
        {
            case eMAGIC_CODE.eMC_ATTACK:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "1381");
                break;
            case eMAGIC_CODE.eMC_DEFENCE:
                break;
            case eMAGIC_CODE.eMC_LEADER:	//	통솔력
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "167");
                break;
            case eMAGIC_CODE.eMC_POWER:         //	무력
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "168");
                break;
            case eMAGIC_CODE.eMC_INTEL:         //	지력
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "169");
                break;
            case eMAGIC_CODE.eMC_CRITICAL:	//	크리티컬
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "170");
                break;
            case eMAGIC_CODE.eMC_MAGIC_ATK_DELAY:
            case eMAGIC_CODE.eMC_OPPR_FORCE:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "242");
                break;
            case eMAGIC_CODE.eMC_SKILL_DOUBLE_ATK:
            case eMAGIC_CODE.eMC_SKILL_SIDE_DAMAGE:
            case eMAGIC_CODE.eMC_SKILL_CRITICAL_UP:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "252");
                break;
            case eMAGIC_CODE.eMC_SKILL_PROH:
            case eMAGIC_CODE.eMC_SKILL_NOR_ATK_PROH:
            case eMAGIC_CODE.eMC_SKILL_DOUBLE_ATK_PROH:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "253");
                break;
            case eMAGIC_CODE.eMC_SKILL_RUNAWAY:
            case eMAGIC_CODE.eMC_SKILL_HP_INC:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "254");
                break;
            case eMAGIC_CODE.eMC_SKILL_SPEED:
            case eMAGIC_CODE.eMC_SKILL_HP_DEC:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "255");
                break;
            case eMAGIC_CODE.eMC_SKILL_FIXED:
            case eMAGIC_CODE.eMC_SKILL_FORCE_DEC:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "256");
                break;
            case eMAGIC_CODE.eMC_SKILL_CRITICAL:
            case eMAGIC_CODE.eMC_SKILL_PROT_CRITICAL:
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "257");
                break;
            case eMAGIC_CODE.eMC_SKILL_LEADER_UP:
            case eMAGIC_CODE.eMC_SKILL_LEADER_PROH:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "1381");
                break;
			case eMAGIC_CODE.eMC_SKILL_MORALE_ATK:	// 공격 사기
				break;
			case eMAGIC_CODE.eMC_SKILL_MORALE_RECOVER:	// 회복 사기
				break;
			case eMAGIC_CODE.eMC_ATTACK_1CRITI_INCREASE :
				break;
			case eMAGIC_CODE.eMC_ATTACK_2CRITI_INCREASE :
				break;
            case eMAGIC_CODE.eMC_SKILL_POWER_DOWN:
            case eMAGIC_CODE.eMC_SKILL_LEADER_UP_PERCENT:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "3098");
                break;
            case eMAGIC_CODE.eMC_SKILL_INTEL_DOWN:
            case eMAGIC_CODE.eMC_SKILL_LEADER_DOWN_PERCENT:
                _bTemp = true;

                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "3099");
                break;
            case eMAGIC_CODE.eMC_SKILL_SP_ATT_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "1381");
                break;
            case eMAGIC_CODE.eMC_SKILL_STR_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "167");
                break;
            case eMAGIC_CODE.eMC_SKILL_INT_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "168");
                break;
            case eMAGIC_CODE.eMC_SKILL_CMD_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "169");
                break;
            case eMAGIC_CODE.eMC_SKILL_CRT_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "170");
                break;
            case eMAGIC_CODE.eMC_SKILL_DMG_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "164");
                break;
            case eMAGIC_CODE.eMC_SKILL_DEF_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "165");
                break;
            case eMAGIC_CODE.eMC_SKILL_MDEF_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "166");
                break;
            case eMAGIC_CODE.eMC_SKILL_SKILLCRI_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "244");
                break;
            case eMAGIC_CODE.eMC_SKILL_SKILLATKRATE_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "245");
                break;
            case eMAGIC_CODE.eMC_SKILL_OPFORCE_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "246");
                break;
            case eMAGIC_CODE.eMC_SKILL_RESIST_D:
                _bTemp = true;
                strMagicCodeType = NrTSingleton<TableText>.Instance.GetText("Interface", "247");
                break;
            case eMAGIC_CODE.eMC_ATTACK_1TIME:
            case eMAGIC_CODE.eMC_ATTACK_2TIME:
            case eMAGIC_CODE.eMC_2TIME_PROB:
            case eMAGIC_CODE.eMC_ACCURACY:
            case eMAGIC_CODE.eMC_POISON :			// 맹독		// 상태 이상
			case eMAGIC_CODE.eMC_SILENT :			// 실명
			case eMAGIC_CODE.eMC_PARALYSIS :		// 마비
			case eMAGIC_CODE.eMC_CONFUSION :		// 혼란
			case eMAGIC_CODE.eMC_HATE :			// 증오
			case eMAGIC_CODE.eMC_CURSE :			// 저주
			case eMAGIC_CODE.eMC_POWER_ABSOR :		// 무력 흡수
			case eMAGIC_CODE.eMC_INTEL_ABSOR :		// 지력 흡수

            case eMAGIC_CODE.eMC_DAMAGE_ABOS:
            case eMAGIC_CODE.eMC_DONT_TARGET:		// 타겟팅 안됨
			case eMAGIC_CODE.eMC_SP_ATTACK:
            case eMAGIC_CODE.eMC_SP_INTEL_ABSOR:
            case eMAGIC_CODE.eMC_ATTACK_DIRECT_DAMAGE:
            case eMAGIC_CODE.eMC_ATTACK_BROKEN:
            case eMAGIC_CODE.eMC_DEFENSE_PASSIVE_RATE:
            case eMAGIC_CODE.eMC_FORCE:
            case eMAGIC_CODE.eMC_MGR_TRICK_DAMAGE:
            case eMAGIC_CODE.eMC_MGR_EPIC_USE:
            case eMAGIC_CODE.eMC_MGR_FROZEN_STACK_INIT:
            case eMAGIC_CODE.eMC_MGR_FROZEN_STACK_INC_VAL:
            case eMAGIC_CODE.eMC_MGR_FROZEN_STACK_DEC_RATE:
            case eMAGIC_CODE.eMC_MGR_FROZEN_STACK_DEFENSE_STATE_VAL:
            case eMAGIC_CODE.eMC_MGR_FROZEN_STACK_INIT_TIME:
            case eMAGIC_CODE.eMC_MGR_FROZEN_STACK_INIT_RATE:
                break;
        }

        // Flagged codes get a percent sign; for example a flagged code with value 12 gives label +
        // " 12%". Unflagged codes give label + " 12".
        if (strMagicCodeType != string.Empty)
        {
            if (_bTemp)
            {
                str = strMagicCodeType + " " + value + "%";
            }
            else
            {
                str = strMagicCodeType + " " + value;
            }
        }

        return str;
    }

    /// <summary>
    /// Returns an empty string for 0. Positive values give the 1104 colour prefix plus " (+5)" for
    /// 5. Negative values give the 1204 colour prefix plus " (-3)" for -3.
    /// </summary>
    private static string upgradeVal(int temVal)
    {
        string strStrngthenValue = string.Empty;

        if (temVal == 0)
            return strStrngthenValue;

        if (temVal > 0)
            strStrngthenValue = NrTSingleton<CTextParser>.Instance.GetTextColor("1104") + " (+" + temVal + ")";
        else
            strStrngthenValue = NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + " (" + temVal + ")";

        return strStrngthenValue;
    }

    /// <summary>
    /// Flattens rows for mobile display: row 0 goes to the name label, and every later TEXT row
    /// becomes a colour prefix, its text and a newline. LINE rows add a blank line except for the
    /// first one, and STAR and WEAPON rows are dropped. It returns false when a label is null or
    /// the array is null or empty.
    /// </summary>
    private static bool Mobile_Tooltip(Label a_laItemNmae, ScrollLabel a_laText, Tooltip_Text_Info[] a_saTextInfo)
    {
        if (a_laItemNmae != null
            && a_laText != null
            && a_saTextInfo != null
            && a_saTextInfo.Length > 0)
        {
            Label laItemName = a_laItemNmae;
            ScrollLabel laText = a_laText;
            int nTemp = 0;
            System.Text.StringBuilder sbTemp = new System.Text.StringBuilder(500);

            laItemName.ColorText = NrTSingleton<CTextParser>.Instance.GetTextColor(a_saTextInfo[0].m_strTextColorCode);
            laItemName.Text = a_saTextInfo[0].m_strText;
            for (int i = 1; i < a_saTextInfo.Length; ++i)
            {
                // For rows [name, LINE, type, LINE, damage], the first LINE only bumps the
                // counter. The output is then type, newline, " \n", damage, newline, so each later
                // separator becomes one blank line.
                if (a_saTextInfo[i].m_nTextureType == (int)E_TEXTUER_TYPE.LINE)
                {
                    if (nTemp > 0)
                    {
                        sbTemp.Append(" \n");
                    }
                    nTemp++;
                }
                else if (a_saTextInfo[i].m_nTextureType == (int)E_TEXTUER_TYPE.TEXT)
                {
                    if (a_saTextInfo[i].m_strText == null) continue;
                    sbTemp.Append(NrTSingleton<CTextParser>.Instance.GetTextColor(a_saTextInfo[i].m_strTextColorCode));
                    sbTemp.Append(a_saTextInfo[i].m_strText);
                    sbTemp.Append('\n');
                }
            }

            laText.SetScrollLabel(sbTemp.ToString());
            return true;
        }

        return false;
    }

    public static bool Mobile_Tooltip(Label a_laItemNmae, ScrollLabel a_laText, long a_lUnique)
    {
        // An unknown id gives a null array, which the private overload turns into a false result
        // without changing either label.
        Tooltip_Text_Info[] saTextInfo = Get_Item_Text_Info(a_lUnique);
        return Mobile_Tooltip(a_laItemNmae, a_laText, saTextInfo);
    }

    public static bool Mobile_Tooltip(Label a_laItemNmae, ScrollLabel a_laText, G_ID a_eWidowID, Plugin_Item.GameItem a_cItem)
    {
        Tooltip_Text_Info[] saTextInfo = Get_Item_Text_Info(a_cItem, a_eWidowID);
        return Mobile_Tooltip(a_laItemNmae, a_laText, saTextInfo);
    }

    public static bool Mobile_Tooltip(Label a_laItemNmae, ScrollLabel a_laText, G_ID a_eWidowID, short a_BattleKind, short a_BattleLevel)
    {
        // Skill kind and level are widened from short to int for the builder, which returns null
        // and so a false result when either skill record is missing.
        Tooltip_Text_Info[] saTextInfo = Get_Battle_Text_Info(a_BattleKind, a_BattleLevel, a_eWidowID, 1);
        return Mobile_Tooltip(a_laItemNmae, a_laText, saTextInfo);
    }
}
