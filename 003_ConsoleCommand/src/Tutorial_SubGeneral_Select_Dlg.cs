/*
 * Drives a tutorial dialog that lists one fixed general for the player to pick as a sub-general
 * and reports that pick back to the tutorial general list dialog. The form framework loads the
 * layout in InitializeComponent, binds controls and handlers in SetComponent, and restores the
 * checkbox state in InitData. SetOpenMode must then run: it switches m_OpenMode from UNKNOWN to
 * the duel mode, picks m_nKind by country, fills the sort dropdown and builds the list.
 * SetGeneralList rebuilds the single row through SetGeneralInfo and Set_General_Stats, whose texts
 * and visibility depend on m_OpenMode and m_Slot. A row click toggles a check mark, and OK sends
 * m_nKind onward and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using Teldetec.Memory;

public class Tutorial_SubGeneral_Select_Dlg : EzForm
{
    /// <summary>
    /// Column indices of each list row. The integer value of each member is passed to
    /// SetListItemData and Get_Element, so the member order must match the order of controls in the
    /// row layout. Inserting or reordering a member shifts every later index. For example,
    /// DrawTexture_BG is 0 and DT_Star0 is 8, so the star loop in SetGeneralInfo writes columns 8
    /// through 12.
    /// </summary>
    private enum NLB_GList_Columns
    {
        DrawTexture_BG,
        DT_SolImage,
        DT_NameBG,
        La_relationship,
        La_GeneralsSub,
        La_Solname2,
        La_Solname,
        La_SolLv,
        /// <summary>
        /// First of five adjacent star columns. SetGeneralInfo addresses them as DT_Star0 + i for i
        /// from 0 to 4, so these five members must stay together and in this order.
        /// </summary>
        DT_Star0,
        DT_Star1,
        DT_Star2,
        DT_Star3,
        DT_Star4,
        DrawTexture_StatBG,
        Label_POL01,
        Label_INT01,
        Label_STR01,
        Label_CMD01,
        Label_POL02,
        Label_INT02,
        Label_STR02,
        Label_CMD02,
        DrawTexture_Nation,
        DrawTexture_Muhon,
        Label_Muhon,
        DrawTexture_MuhonBG,
        ProgressBar_Muhon,
        Label_MuhonNum,
        DrawTexture_EXPBG,
        ProgressBar_EXP,
        Label_EXPNum,
        DrawTexture_TalentBG,
        Label_Talent01,
        Label_Talent02,
        Label_Talent03,
        Label_Talent04,
        DrawTexture_Power,
        Label_Power,
        Label_PowerNum,
        /// <summary>
        /// Check mark column. SetGeneralInfo writes false to it when the row is built, and the two
        /// click handlers flip its visibility.
        /// </summary>
        DrawTexture_Check,
        Label_ItemName,
        Label_ItemChangeBP,
        DrawTexture_ItemBG,
        DrawTexture_ItemIcn,
        DT_ItemStar0,
        DT_ItemStar1,
        DT_ItemStar2,
        DT_ItemStar3,
        DT_ItemStar4,
        Label_ItemName_C,	
        DrawTexture_StatBG_2,
        Label_POL01_2,
        Label_INT01_2,
        Label_STR01_2,
        Label_CMD01_2,
        Label_POL02_2,
        Label_INT02_2,
        Label_STR02_2,
        Label_CMD02_2,
        Button_Button48,
        DrawTexture_StatBG_C,
        DT_GSet_Stat,
        La_GSetText2,
        DT_GSet_Stat3,
        La_GSetText3,
        DrawTexture_MagicBG_2,
        Label_POL01_3,
        Label_INT01_3,
        Label_STR01_3,
        Label_CMD01_3,
        Label_POL02_3,
        Label_INT02_3,
        Label_STR02_3,
        Label_CMD02_3,
        DrawTexture_MagicBG_C,
        Label_MagicName,
        Button_ButtonMagic,
        DrawTexture_MagicBG,
        DrawTexture_MagicIcn,
        Button_MagicDetail,
        DrawTexture_MagicDetail_BG,
        ScrollLabel_ItemInfo,
        La_MagicName_Detail,
        La_MagicDetail_Title,
        DT_MagicDetailIcn,
        Button_MagicDetail_Close,
    }
    
    /// <summary>
    /// Background image that SetBackGround fills. It is looked up in SetComponent before
    /// SetBackGround runs.
    /// </summary>
    private DrawTexture m_DT_PubBG;
    private DropDownList m_DropDownList_Sort;
    private NewListBox m_NLB_GList;
    private Button m_BT_Ok;
    private Label m_La_Title;
    private CheckBox m_CheckBox_SubGeneral;
    private Label m_La_WhosSubGeneral;
    /// <summary>
    /// Character kind of the single general shown. SetOpenMode chooses it by country, every row
    /// builder reads it, and OnClickSelect hands it on. It stays 0 until SetOpenMode reaches the
    /// country check.
    /// </summary>
    private int m_nKind = 0;
    /// <summary>
    /// Paired with m_nKind for the relationship key lookup in duel mode. It starts at 0.
    /// </summary>
    private int m_nMainKind = 0;
    /// <summary>
    /// Compared against eSUBGENERAL_SLOT values in duel mode to decide which stat label, base text
    /// and add text get the highlight colors. It starts at 0.
    /// </summary>
    private int m_Slot = 0;
    /// <summary>
    /// PlayerPrefs key for the checkbox state. SetSubGeneralList writes it and InitData reads it
    /// back.
    /// </summary>
    private string subGeneralCheck = "TK_Client_SubGeneralCheck";

    /// <summary>
    /// When greater than 0, SetGeneralList selects row 0 after rebuilding the list.
    /// </summary>
    private long m_SubGeneralID = 0;
    /// <summary>
    /// Set from the selected row's Data when a sub-general click replaces an earlier check. It is
    /// reset to 0 when a check is cleared at the limit.
    /// </summary>
    private long m_SelectSubGeneralID = 0;

    /// <summary>
    /// Index of the dropdown entry last chosen. It is written to PlayerPrefs only in equipped mode.
    /// </summary>
    private int m_Sort = 0;
    /// <summary>
    /// Upper bound on checked rows, set to 10 by SetOpenMode. A value of 1 also makes a click
    /// outside the duel and equipped modes act as a direct pick and hides the OK button.
    /// </summary>
    private int m_GeneralMaxCount = 0;
    /// <summary>
    /// Number of checks counted in sub-general mode, compared against m_GeneralMaxCount in
    /// SubGeneral_General_List_Click.
    /// </summary>
    private int m_SelectGeneralCount = 0;
    
    /// <summary>
    /// Generals checked in the consume modes, or the one picked general in the direct expedition
    /// pick. Each add or remove in the consume path is paired with the same change to bonusStat.
    /// </summary>
    private List<NrGeneral> m_RegisterGeneralList = new List<NrGeneral>();
    /// <summary>
    /// Running sum of buff bonuses from registered generals. In expedition and mail modes,
    /// Set_General_Stats adds its command, strength and intelligence fields to the base values.
    /// </summary>
    private NrGeneral.Stat bonusStat = new NrGeneral.Stat();
    
    /// <summary>
    /// PlayerPrefs key for the last sort index, written only in equipped mode.
    /// </summary>
    private string equippedSortString = "TK_Client_EquippedSort";
    
    /// <summary>
    /// Selects almost every branch in this class. While it is UNKNOWN, SetGeneralList returns
    /// without touching the list. SetOpenMode sets it to the duel mode.
    /// </summary>
    private Protocol.Plugin.Define.OpenMode m_OpenMode = Protocol.Plugin.Define.OpenMode.UNKNOWN;
    /// <summary>
    /// Check mark shown by the last accepted sub-general click. It is hidden when a later click
    /// replaces the choice at the limit, so only one new check stays visible.
    /// </summary>
    private DrawTexture m_PrevSelectImage;

    /// <summary>
    /// Building cell used to look up the user's building in the training and upgrade modes, and
    /// passed when a general is assigned to a building.
    /// </summary>
    private int m_nCellpos = 0;
    /// <summary>
    /// Kind whose upgrade requirement Set_General_Stats reads when the building's function type
    /// equals 17.
    /// </summary>
    private int m_nNextKind = 0;
    
    /// <summary>
    /// Loads the mobile layout into this form under the tutorial dialog ID, keeps the form on top
    /// on the common notice layer, and centres it. SetComponent looks controls up by name, so this
    /// load must happen first.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.mobile, ref form, "General/DLG_SubGeneral_Select_mobile", G_ID.TUTORIAL_SUBGENERAL_SELECT_DLG, false);
        
        this.TopMost = true;
        SetLocation(0, 0, G_UI_LAYER.COMMON_NOTICE_ALERT);
        SetScreenCenter();
    }

    public override void SetComponent()
    {
        // Each control is looked up by its layout name. If a name does not resolve to the expected
        // type, the as cast yields null and the next member access throws.
        Button btn = GetControl("Button_Close") as Button;
        SetCloseButton(btn);
        
        m_DT_PubBG = GetControl("DT_PubBG") as DrawTexture;
        // Reads m_DT_PubBG, so it must follow the lookup on the line above.
        SetBackGround();
        m_La_Title = GetControl("La_Title") as Label;

        // ListBox
        m_NLB_GList = GetControl("NLB_GList") as NewListBox;
        // Row clicks go to On_General_Select. With ReUse on, AddGeneralList asks the list through
        // IsReUseListItemsExcced whether to fill a new row.
        m_NLB_GList.AddValueChangedDelegate(On_General_Select);
        m_NLB_GList.ReUse = true;
        
        m_CheckBox_SubGeneral = GetControl("CheckBox_SubGeneral") as CheckBox;
        // Toggling this checkbox saves its state and rebuilds the list through SetSubGeneralList.
        m_CheckBox_SubGeneral.CheckedChanged += SetSubGeneralList;
		
        // The checkbox starts hidden, but InitData still restores its saved state.
        m_CheckBox_SubGeneral.Visible = false;

        m_DropDownList_Sort = GetControl("DropDownList_Sort") as DropDownList;
        // Choosing a dropdown entry records the index and rebuilds the list through
        // OnClickDropBox.
        m_DropDownList_Sort.AddValueChangedDelegate(OnClickDropBox);

        m_BT_Ok = GetControl("Button_OK") as Button;
        // Click is assigned rather than added, so this replaces any earlier handler on the button.
        m_BT_Ok.Click = OnClickSelect;
		
        m_La_WhosSubGeneral = GetControl("La_WhosSubGeneral") as Label;
        // The label starts hidden, and SetComponentSetting hides it again outside the duel mode.
        m_La_WhosSubGeneral.Visible = false;
    }
    
    /// <summary>
    /// Loads the territory background texture from Resources and applies it. If the load fails, the
    /// background texture is left unchanged and only a warning is logged.
    /// </summary>
    private void SetBackGround()
    {
        string PathRoot = "Texture/Territory/";
        
        // The path resolves to Texture/Territory/territory_general_bg. The as cast gives null when
        // the asset is missing or is not a Texture2D, which leads to the warning branch.
        Texture2D Poster = ResourceCache.LoadFromResources(PathRoot +
            "territory_general_bg") as Texture2D;

        if (Poster != null)
        {
            m_DT_PubBG.SetTexture(Poster);
        }
        else
        {
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
        }
    }
    
    /// <summary>
    /// Restores the checkbox from PlayerPrefs after the base initialisation. A missing key reads as
    /// 0.
    /// </summary>
    public override void InitData()
    {
        base.InitData();
        
        int iCheckedState = 0;
        
        // Both branches end up with the stored value: a stored 0 gives 0, and any other stored
        // value, for example 1, is read again and used.
        if (PlayerPrefs.GetInt(subGeneralCheck, 0) == 0)
            iCheckedState = 0;
        else 
            iCheckedState = PlayerPrefs.GetInt(subGeneralCheck);
        
        m_CheckBox_SubGeneral.SetCheckState(iCheckedState);
    }

    /// <summary>
    /// Refills the sort dropdown. Mail mode gets 7 entries from GetStoryModeMenuName and every
    /// other mode gets 16 from GetNormalMenuName. The view area is set to the same count.
    /// </summary>
    private void SortTypeSetDefault()
    {
        int MAX_COUNT = 0;

        if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL)
            MAX_COUNT = 7;
		else
			MAX_COUNT = 16;
		
		   
        m_DropDownList_Sort.SetViewArea(MAX_COUNT);
        // Clearing before adding means repeated calls replace the entries instead of appending
        // duplicates.
        m_DropDownList_Sort.Clear();
        
        // The loop bound must not exceed the cases in the matching name method, or the extra
        // entries read "No name".
        for (int i = 0; i < MAX_COUNT; i++)
        {
            string strText = string.Empty;

            if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL)
            {
                strText = GetStoryModeMenuName(i);    
            }
            else
            {
                strText = GetNormalMenuName(i);   
            }

            ListItem item = new ListItem();
            // Each entry has one column, coloured with a text color looked up from the parser.
            item.SetColumnStr(0, strText, NrTSingleton<CTextParser>.Instance.GetTextColor("1605"));
            m_DropDownList_Sort.Add(item);
        }
		
        // Repositioning after all adds lays out the new entries in the dropdown.
        m_DropDownList_Sort.RepositionItems();
    }
    
	/// <summary>
	/// Maps sort index 0 to 15 to its interface text with a leading space. Any other index gives
	/// the literal "No name". The count of 16 in SortTypeSetDefault matches these cases.
	/// </summary>
	public string GetNormalMenuName( int index)
	{
        string strText = string.Empty;
        
        switch (index)
        {
            case 0:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("167");
                break;
            case 1:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("168");
                break;
            case 2:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("652");
                break;
            case 3:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("653");
                break;
            case 4:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("650");
                break;
            case 5:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("651");
                break;
            case 6:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("654");
                break;
            case 7:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("655");
                break;
            case 8:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("656");
                break;
            case 9:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("657");
                break;
            case 10:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("169");
                break;
            case 11:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("170");
                break;
            case 12:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("171");
                break;
            case 13:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("172");
                break;
            case 14:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("173");
                break;
            case 15:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("1425");
                break;
            default:
                strText = "No name";
                break;
        }
        return strText;
	}

    /// <summary>
    /// Names for the seven mail-mode entries. Indices 1 to 6 reuse the text keys of normal indices
    /// 2 to 7, so the same index names a different entry in the two modes. For example, index 1
    /// here and index 2 there both use "652".
    /// </summary>
    public string GetStoryModeMenuName( int index)
    {
        string strText = string.Empty;
        switch (index)
        {
            case 0:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("1410");
                break;
            case 1:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("652");
                break;
            case 2:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("653");
                break;
            case 3:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("650");
                break;
            case 4:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("651");
                break;
            case 5:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("654");
                break;
            case 6:
                strText = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("655");
                break;
            default:
                strText = "No name";
                break;
        }
        return strText;
    }

    /// <summary>
    /// Prepares the dialog for the duel mode by setting the limit to 10 and the mode, then picking
    /// m_nKind from the player's country. Without a player character it returns right after setting
    /// the mode, leaving m_nKind unchanged and the dropdown and list unfilled.
    /// </summary>
    public void SetOpenMode()
    {
        m_GeneralMaxCount = 10;
        m_OpenMode = Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL;


        NrMyCharInfo myChar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

        if (null == myChar)
            return;

        // Wei and Shu each map to their own fixed kind, and any other country takes the last one.
        if (myChar.COUNTRY == Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI)
        {
            m_nKind = 164;
        }
        else if (myChar.COUNTRY == Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU)
        {
            m_nKind = 14;
        }
        else
        {
            m_nKind = 69;
        }

        // The order matters: the dropdown and component settings read m_OpenMode, and
        // SetGeneralList needs m_nKind set before it builds the row.
        SortTypeSetDefault();
        SetComponentSetting(m_GeneralMaxCount);
        SetGeneralList();
    }

    /// <summary>
    /// Adjusts controls for the current mode. In the duel mode set by SetOpenMode with a limit of
    /// 10, none of the three conditions holds, so nothing is hidden and the layout's own title
    /// stays.
    /// </summary>
    void SetComponentSetting(int generalMaxCount)
    {
        if (m_OpenMode != Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL)
        {
            m_CheckBox_SubGeneral.Visible = false;
            m_La_WhosSubGeneral.Visible = false;
        }

        // Only a limit of 1 outside the duel and equipped modes hides OK, because there a click
        // picks the general directly.
        if (generalMaxCount == 1)
        {
            if (m_OpenMode != Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL &&
                m_OpenMode != Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE)
            {
                m_BT_Ok.Visible = false;
            }
        }
        
        // Every mode except duel gets the same interface title text.
        if (m_OpenMode != Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL)
        {
            m_La_Title.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("743"));   
        }
    }
    
    ///////////////////////////////////////////////////////////////////////////////////////
    // OnClick Function
    ///////////////////////////////////////////////////////////////////////////////////////

    void OnClickDropBox(IUIObject obj)
    {
        // Records the chosen entry index and rebuilds the list. The index is saved only in
        // equipped mode, under equippedSortString.
        DropDownList list = (DropDownList)obj;

        m_Sort = list.SelectIndex;

        if (m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE)
            PlayerPrefs.SetInt(equippedSortString, m_Sort);

        SetGeneralList();
    }

    void On_General_Select(IUIObject obj)
    {
        // The tutorial trigger and click sound come before the null checks, so they fire even when
        // the click is then ignored.
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_SUBGENERAL_SELECT_DLG, "NLB_GList", 1);
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        IUIListObject item = null;
        item = m_NLB_GList.GetSelectItem();

        // Clicks that leave no selected item, or hit a row without Data, are ignored.
        // SetGeneralInfo stores 1 in Data, so the row built here passes this check.
        if (item == null)
            return;
        if (item.Data == null)
            return;

        // Direct-pick branch, taken only with a limit of 1 outside the duel and equipped modes.
        // The click hands the general to the dialog matching the mode and then closes this dialog.
        if (m_OpenMode != Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL &&
            m_OpenMode != Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE && m_GeneralMaxCount == 1)
        {
            // Only one general may be registered in this branch, so an earlier pick is dropped
            // before the new one is added.
            if (m_RegisterGeneralList.Count == 1)
            {
                m_RegisterGeneralList.Clear();
            }

            // An ID with no matching general returns here without closing the dialog.
            NrGeneral nrGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral((long)item.Data);

            if (nrGeneral == null)
                return;

            // The array handed to the expedition dialog already includes the general just added.
            if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION)
            {
                m_RegisterGeneralList.Add(nrGeneral);

                Expedition_detail_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Expedition_detail_Dlg>(G_ID.EXPEDITION_DETAIL_DLG, string.Empty);
                if (dlg != null)
                {
                    dlg.SetGeneralList(m_RegisterGeneralList.ToArray());
                }
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_FORGE_MODE)
            {
                // The forge, staff office and other target dialogs are only updated if they are
                // open; otherwise the pick is dropped but this dialog still closes.
                Forge_Dlg forgeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Forge_Dlg>(G_ID.FORGE_DLG, string.Empty);
                if (forgeDlg != null)
                {
                    forgeDlg.SetGeneral(nrGeneral);
                }
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD)
            {
                Building_Training_Sword_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Building_Training_Sword_DLG>(G_ID.BUILD_TRAINING, string.Empty);
                if (dlg != null)
                {
                    dlg.Set_General((long)item.Data);
                }
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_BUILDING_COMMAND)
            {
                DLG_Build_Upgrade dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Build_Upgrade>(G_ID.BUILDING_UPGRADE_DLG, string.Empty);
                if (dlg != null)
                {
                    dlg.SetGeneralComponent((long)item.Data);
                }
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_SOL_UPGRADE)
            {
                DLG_Sol_Upgrade dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Sol_Upgrade>(G_ID.SOL_UPGRADE_DLG, string.Empty);
                if (dlg != null)
                {
                    dlg.Set_GeneralInfo((long)item.Data);
                }
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING)
            {

                    // Assigns the general to the building at m_nCellpos, then fires the visit
                    // dialog's list trigger.
                    Common_Building_Manager.Set_Buiding_General(m_nCellpos, (long)item.Data);

                NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.VISIT_DLG, "NLB_GList", null);
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_PORT)
            {
                DlgStaffOfficeDetail dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL, string.Empty);
                if (dlg != null)
                {
                    dlg.SetGeneralInfo(nrGeneral);
                }
            }
            else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_GOONZU_CHANGE_PORTRAIT)
            {
                // Sends a portrait change request carrying the general's character kind. No reply
                // is handled here.
                PROTOCOL.GAME.GS_GOONZU_PORTRAIT_CHANGE_REQ kPacket = new PROTOCOL.GAME.GS_GOONZU_PORTRAIT_CHANGE_REQ();

                kPacket.i32CharKind = nrGeneral.GetCharKind();

                PROTOCOL.SendPacket.GetInstance().SendObject(
                    (ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GOONZU_PORTRAIT_CHANGE_REQ,
                    kPacket);
            }
            // Every direct pick closes the dialog, including modes that match none of the cases
            // above.
            this.Close();
            return;
        }
        
        // Duel and equipped modes treat the click as a sub-general choice. All other modes use the
        // consume logic with stat bonuses. After SetOpenMode, clicks take the sub-general path.
        if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL ||
            m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE)
        {
            SubGeneral_General_List_Click();
        }
        else
        {
            Consume_General_List_Click();
        }


        // After handling, a row still marked selected is set back to focus and unselected, so the
        // list does not keep it selected.
        UIListItemContainer itemSelected = (UIListItemContainer)item;
        if (itemSelected != null)
        {
            if (itemSelected.selected)
            {
                itemSelected.SetControlState(UIListItemContainer.CONTROL_STATE.FOCUS_IN);
                itemSelected.selected = false;                
            }
        }
    }

    /// <summary>
    /// Hands m_nKind to the tutorial general list form if it is open, fires the OK trigger and
    /// closes. Only the kind is passed; neither the checks nor m_SelectSubGeneralID are sent.
    /// </summary>
    private void OnClickSelect(IUIObject obj)
    {
        Tutorial_General_List_Dlg dlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.TUTORIAL_GENERAL_LIST_DLG) as Tutorial_General_List_Dlg;
        if (dlg != null)
            dlg.SubGeneralInfo(m_nKind);

        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_SUBGENERAL_SELECT_DLG, "Button_OK", null);
        this.Close();
    }
    
    ///////////////////////////////////////////////////////////////////////////////////////
    // SetInfomation Function
    ///////////////////////////////////////////////////////////////////////////////////////
    public void SetGeneralList()
    {
        // Nothing is built until SetOpenMode has set a mode.
        if (m_OpenMode == Protocol.Plugin.Define.OpenMode.UNKNOWN)
        {
            return;
        }
        
        // The list is cleared first, so every rebuild shows exactly the one row added below.
        m_NLB_GList.Clear();

        // In soldier training mode, a missing building at m_nCellpos leaves the list empty,
        // because it was already cleared.
        if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING)
        {
            Protocol.Plugin.Define.Building pBuilding = null;
            pBuilding = Common_Building_Manager.Get_UserBuilding( m_nCellpos );

            if (pBuilding == null)
                return;
        }
        
        // Only duel mode looks up the sub-general ID before the row is built.
        if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL)
        {
            SetSubGeneralInfo();
        }

        // GeneralList
        AddGeneralList();
        
        // Repositioning after the add lays out the new row.
        m_NLB_GList.RepositionItems();

        // The single row is preselected only when m_SubGeneralID is positive; while it is still 0,
        // no row is selected.
        if (m_SubGeneralID > 0)
        {
            m_NLB_GList.SetSelectedItem(0);
        }
    }

    /// <summary>
    /// Adds exactly one row for m_nKind. If IsReUseListItemsExcced reports true, the row is added
    /// without any of the data SetGeneralInfo would set, including the Data that On_General_Select
    /// requires.
    /// </summary>
    private void AddGeneralList()
    {
        NewListItem item = new NewListItem(m_NLB_GList.ColumnNum);
        
        if(!m_NLB_GList.IsReUseListItemsExcced())
        {                   
            SetGeneralInfo(ref item);
        }
        

        m_NLB_GList.Add(item);
    }
    
    /// <summary>
    /// Looks up a general only when general_id is positive, and then stores the ID in
    /// m_SubGeneralID. With general_id starting at 0, the block is skipped and m_SubGeneralID keeps
    /// its value.
    /// </summary>
    private void SetSubGeneralInfo()
    {
        long general_id = 0;

        if (general_id > 0)
        {
            NrGeneral Sub_General_Info = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(general_id);
            if (Sub_General_Info == null)
                return;

            m_SubGeneralID = (long)general_id;    
        }
    }

    /// <summary>
    /// Fills the row from static tables for m_nKind rather than from a live general. The level is
    /// fixed at 1, the star, level and evolution lookups all receive 12, and the power text uses
    /// the constant 2170. Which columns are filled, hidden or blanked depends on m_OpenMode. Stats
    /// come from Set_General_Stats, and the talent and check columns are blanked last.
    /// </summary>
    private void SetGeneralInfo(ref NewListItem _Item)
    {
	    // Gives the row non-null Data so that On_General_Select accepts clicks on it.
	    _Item.Data = 1;

	    if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
	    {
		    // In duel mode, the relationship key for the pair m_nMainKind and m_nKind is turned
		    // into a character text index for the relationship column.
		    int key = NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Get_GeneralRelationShipKey(m_nMainKind,m_nKind);
			_Item.SetListItemData((int)NLB_GList_Columns.La_relationship, NrTSingleton<TableText>.Instance.GetTextByCharInfo(key.ToString()));
	    }

	    _Item.SetListItemData((int)NLB_GList_Columns.DT_SolImage, m_nKind);

		_Item.SetListItemData((int)NLB_GList_Columns.La_GeneralsSub, false);	
		_Item.SetListItemData((int)NLB_GList_Columns.La_Solname2, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(m_nKind));
		_Item.SetListItemData((int)NLB_GList_Columns.La_Solname, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nKind));
		
	    {
		    // The fixed level 1 feeds the level text here and the level arguments of the stat
		    // lookups in Set_General_Stats.
		    const int iLevel = 1;

		    _Item.SetListItemData((int)NLB_GList_Columns.La_SolLv, Plugin_Common.Get_Lv(iLevel));

		    // DT_Star0 is index 8, so i from 0 to 4 fills columns 8 to 12, each with
		    // GetGeneralStar(i, 12).
		    const int Idx = (int)NLB_GList_Columns.DT_Star0;
		    for (int i = 0; i < 5; i++)
		    {
			    _Item.SetListItemData(Idx + i, Common_General.GetGeneralStar(i, 12));
		    }

		    // The kind's country chooses the nation image.
		    Protocol.Plugin.Define.eCOUNTRY enCountry = (Protocol.Plugin.Define.eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(m_nKind);

		    _Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_Nation, Common_General.GetNationImageName(enCountry));
		    // Layers 7 and 8 of the row start hidden. Mail mode turns layer 7 back on further
		    // down.
		    m_NLB_GList.SetVisibleLayer(ref _Item, 7, false);	
		    m_NLB_GList.SetVisibleLayer(ref _Item, 8, false);	
	    }	
		   	
	    // Stat name labels depend on the mode. Duel colours only the label chosen by m_Slot,
	    // equipped writes false to all four, and every other mode writes all four names with one
	    // shared color.
	    if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
	    {
		    SetStatColor(ref _Item);
	    }
	    else if( m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE )
	    {
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_CMD01, false);
            _Item.SetListItemData((int)NLB_GList_Columns.Label_STR01, false);
            _Item.SetListItemData((int)NLB_GList_Columns.Label_INT01, false);
            _Item.SetListItemData((int)NLB_GList_Columns.Label_POL01, false);
	    }
	    else
	    {
	        string statString = string.Empty;
		    statString = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
		    statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_CMD01, statString);

		    statString = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
            statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
            _Item.SetListItemData((int)NLB_GList_Columns.Label_STR01, statString);
		    
		    statString = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
            statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
            _Item.SetListItemData((int)NLB_GList_Columns.Label_INT01, statString);
            
            statString = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
            statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
            _Item.SetListItemData((int)NLB_GList_Columns.Label_POL01, statString);
	    }

	    // Equipped mode hides layer 3 and writes false to the second stat, Muhon, EXP and power
	    // columns. Other modes hide layer 4 and then split into mail, which shows magic, and the
	    // rest, which show the Muhon, EXP and power values.
	    if( m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE )
	    {
		    m_NLB_GList.SetVisibleLayer(ref _Item, 3, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_STR02, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_INT02, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_POL02, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.ProgressBar_Muhon, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_MuhonNum, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.ProgressBar_EXP, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_EXPNum, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_PowerNum, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_Power, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_Muhon, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_MuhonBG, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_EXPBG, false);
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_Power, false);
			_Item.SetListItemData((int)NLB_GList_Columns.Label_Muhon, false);
	    }
	    else
	    {
		    m_NLB_GList.SetVisibleLayer(ref _Item, 4, false);
		    
		    if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL )
		    {
				m_NLB_GList.SetVisibleLayer(ref _Item, 3, false);
                m_NLB_GList.SetVisibleLayer(ref _Item, 7, true);
				// Mail mode shows the kind's first magic. With no magic list, or an empty one, the
				// method returns here, so Set_General_Stats and the talent and check blanking
				// below are skipped for this row.
				List<MagicKindInfoTable> pMagicList = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralMagics((int)m_nKind);

				if (pMagicList == null || pMagicList.Count <= 0)
					return;

				MagicKindInfoTable magicinfo = pMagicList[0];  // 일단 0번( 고유마법으로 )

				short langno = magicinfo.langType;
				string m_MagicName = string.Empty;
				// The magic name text is looked up with the table's own language type and name
				// index.
				m_MagicName = string.Format("{0}", NrTSingleton<TableText>.Instance.GetText(langno, magicinfo.langIndexName));

				_Item.SetListItemData((int)NLB_GList_Columns.Label_MagicName, m_MagicName);
				_Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_MagicIcn, NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconTexture(magicinfo.iconPath, magicinfo.iconIndex));

			    
		    }
		    else
		    {
			    SetEvolutionInfo(ref _Item);
			    
			    // Inputs for the experience bar at level 1 with argument 12. need_exp is the start
			    // of the span and max_exp its end, while the current experience is taken as 0.
			    long need_exp = NrTSingleton<NrLevelMgr>.Instance.GetExp(1, 12);
			    long max_exp = NrTSingleton<NrLevelMgr>.Instance.GetNextExp(1, 12);

			    // When GetMaxLevel(12) returns 12, the bar is shown full with a fixed text instead
			    // of numbers.
			    if (NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(12) == 12)
			    {
				    _Item.SetListItemData((int)NLB_GList_Columns.ProgressBar_EXP, 1.0f);
				    _Item.SetListItemData((int)NLB_GList_Columns.Label_EXPNum,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("3116"));
			    }
			    else
			    {
				    // Fraction (0 - need_exp) / (max_exp - need_exp), capped at 1. For example,
				    // need_exp 0 and max_exp 200 give 0.
				    _Item.SetListItemData((int)NLB_GList_Columns.ProgressBar_EXP, Math.Min(1.0f, (float)(0 - need_exp) / (float)(max_exp - need_exp)));

				    string strExp = string.Empty;
				    // The text template gets "nowexp" as 0 - need_exp and "nextexp" as the span,
				    // both formatted by Number_Format. For example, need_exp 0 and max_exp 200
				    // show 0 and 200.
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strExp,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("166"),
					    "nowexp", Plugin_Common.Number_Format(0 - need_exp), "nextexp", Plugin_Common.Number_Format(max_exp - need_exp));

				    _Item.SetListItemData((int)NLB_GList_Columns.Label_EXPNum, strExp);
			    }

			    string strPower = string.Empty;
			    // The power text fills "BTPoint" with the constant 2170 formatted by
			    // Number_Format.
			    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPower, NrTSingleton<TableText>.Instance.GetTextByInterface("156"), "BTPoint", Plugin_Common.Number_Format(2170L));
			    _Item.SetListItemData((int)NLB_GList_Columns.Label_PowerNum, strPower);
		    }
	    }

	    ////////////////////////////////////////////
	    //General Stat
	    Set_General_Stats(ref _Item);

	    ////////////////////////////
	    // subgeneral
		_Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_TalentBG, false);
	    // Every mode blanks the talent columns and writes false to the check mark when the row is
	    // built; the click handlers then toggle the check.
	    _Item.SetListItemData((int)NLB_GList_Columns.Label_Talent01, false);
	    _Item.SetListItemData((int)NLB_GList_Columns.Label_Talent02, false);
	    _Item.SetListItemData((int)NLB_GList_Columns.Label_Talent03, false);
        _Item.SetListItemData((int)NLB_GList_Columns.Label_Talent04, false);
			
        _Item.SetListItemData((int)NLB_GList_Columns.DrawTexture_Check, false);	
    }
	
    /// <summary>
    /// Writes command, strength, intelligence and politics for m_nKind at level 1 with the same
    /// four steps each. The base value comes from the table plus any bonus, the final value comes
    /// from the same table call, their difference is the add value, and then a mode-specific text
    /// goes into a mode-specific column. Because base and final come from the same call, add is 0
    /// unless bonusStat raises the base in expedition or mail mode. In the training and upgrade
    /// modes, the building's required stats decide which labels are highlighted.
    /// </summary>
    private void Set_General_Stats(ref NewListItem _Item)
	{
		String toTalStatString = string.Empty;
		String addStatString = string.Empty;
		String statString = string.Empty;

		int reqState1Value = 0;
		int reqState2Value = 0;
		int reqState3Value = 0;
		int reqState4Value = 0;

		// Requirements are read only in the three building modes. Otherwise all four stay 0 and
		// match none of the values 1 to 4 tested below.
		if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_SOL_UPGRADE)
		{
			Protocol.Plugin.Define.Building pBuilding = null;
			
			pBuilding = Common_Building_Manager.Get_UserBuilding( m_nCellpos );

			// Without a building at m_nCellpos, the method returns before writing any stat.
			if (pBuilding == null)
				return;
			
			// When the building's function type equals 17, the first requirement comes from the
			// soldier upgrade table for m_nNextKind and the second stays 0. Other types read both
			// from the building table. The third and fourth always come from the building.
			if (Territory_Total_Manager.Get_Instance().Get_FunctionType(pBuilding.Building_Unique) == 17)
			{
				reqState1Value = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState1(m_nNextKind);
			}
			else
			{
				reqState1Value = Territory_Total_Manager.Get_Instance().Get_NeedState1(pBuilding.Building_Unique);
				reqState2Value = Territory_Total_Manager.Get_Instance().Get_NeedState2(pBuilding.Building_Unique);
			}
			
			reqState3Value = Territory_Total_Manager.Get_Instance().Get_NeedState3(pBuilding.Building_Unique);
			reqState4Value = Territory_Total_Manager.Get_Instance().Get_NeedState4(pBuilding.Building_Unique);
		}

		float baseValue = 0f;
		float finalValue = 0f;
		float addValue = 0f;

		////////////////////
		// CMD
		baseValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(m_nKind, 1);

		// The bonus is added to the base only in expedition and mail modes.
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION || 
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL )
		{
			if( bonusStat != null )
			{
				baseValue += bonusStat.m_Cmd;		
			}
		} 

		finalValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(m_nKind, 1);

		// Worked example: base 80 plus a bonus of 5 gives 85, final 80 and add 5. Without a bonus,
		// base equals final and add is 0.
		addValue = baseValue - finalValue;

		// Stat Text
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			// The "#.#" format keeps at most one decimal and prints 0 as an empty string. For
			// example, 80 shows as "80" and 12.34 as "12.3".
			toTalStatString = string.Format("{0:#.#}", baseValue);
			statString = string.Format("{0:#.#}", finalValue);

			// Duel mode colours the base and total for SLOT1 according to whether it matches
			// m_Slot.
			SetBasicStatString(ref statString, ref toTalStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT1);
		}
		else
		{
			// Other modes wrap the total and base in fixed colors taken from the parser.
			toTalStatString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), baseValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
			statString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), finalValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1304"));
		}

		// Add Text
		addStatString = string.Format("{0:#.#}", addValue);

		// The add text gets the same slot-based coloring in duel mode and a trailing color code in
		// other modes.
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			SetAddStatString(ref addStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT1);
		}
		else
		{
			addStatString = string.Format("{0}{1}", addStatString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}

		// Only a positive add replaces statString with the template that combines total, base and
		// add. Otherwise statString keeps the plain final value.
		if( addValue > 0 )
		{
		    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				"total", toTalStatString, "base", statString, "add", addStatString);
		}

		// The target column differs by mode. Equipped writes the _2 column, mail the _3 column,
		// and the building and forge modes rebuild the text and also set the label. All other
		// modes, duel included, write Label_CMD02.
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE )
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02_2, statString);
		}
		else if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_SOL_UPGRADE )
		{		
			// A requirement value of 1 in any of the four slots selects the highlighted form for
			// command. The strength, intelligence and politics blocks test 2, 3 and 4 the same
			// way.
			if( reqState1Value == 1 || reqState2Value == 1 || reqState3Value == 1 || reqState4Value == 1 )
			{
				if(addValue <= 0)
				{
					// This rebuilds statString from the raw baseValue and discards the text built
					// above. Float ToString is not limited to one decimal, so 12.34 shows in full.
					statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), baseValue.ToString());
				}
				else
				{
				    // This template form takes raw float values instead of the coloured strings
				    // built above.
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

                _Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02, statString);
				
                string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), labelName);
				
                _Item.SetListItemData((int)NLB_GList_Columns.Label_CMD01, labelName);
			}
			else
			{
				if(addValue <= 0)
				{
					statString = baseValue.ToString();
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

 				// Stats that are not required get the same color on the value and on the label
 				// below.
 				statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
                
				_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02, statString);
				
				string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
				
				_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD01, labelName);
			}
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_BUILDING_COMMAND ||
            m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_FORGE_MODE ||
            m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_PORT)
		{
			string labelName = string.Empty;
			labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
			labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
			
			_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD01, labelName);
		
			if(addValue <= 0)
			{
				statString = baseValue.ToString();
			}
			else
			{
			    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				    "total", baseValue, "base", finalValue, "add", addValue);
			}

			statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
            
			_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02, statString);
		}
		else if(m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL)
		{
		    // Mail mode writes the prepared text into the third stat panel's column.
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02_3, statString);
		}
		else
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD02, statString);										
		}

		////////////////////
		// STR
		baseValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(m_nKind, 1);

		// Strength repeats the command steps with SLOT2, the m_Str bonus and requirement value 2.
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION || 
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL )
		{
			if( bonusStat != null )
			{
				baseValue += bonusStat.m_Str;		
			}
		} 

		finalValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(m_nKind, 1);

		addValue = baseValue - finalValue;

		// Stat Text
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			toTalStatString = string.Format("{0:#.#}", baseValue);
			statString = string.Format("{0:#.#}", finalValue);

			SetBasicStatString(ref statString, ref toTalStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT2);
		}
		else
		{
			toTalStatString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), baseValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
			statString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), finalValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1304"));
		}

		// Add Text
		addStatString = string.Format("{0:#.#}", addValue);

		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			SetAddStatString(ref addStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT2);
		}
		else
		{
			addStatString = string.Format("{0}{1}", addStatString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}

		if( addValue > 0 )
		{
		    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				"total", toTalStatString, "base", statString, "add", addStatString);
		}

		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE )
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_STR02_2, statString);
		}
		else if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_SOL_UPGRADE )
		{
			if( reqState1Value == 2 || reqState2Value == 2 || reqState3Value == 2 || reqState4Value == 2 )
			{
				if(addValue <= 0)
				{
					statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), baseValue.ToString());
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

				_Item.SetListItemData((int)NLB_GList_Columns.Label_STR02, statString);
				
	            string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), labelName);
				
			    _Item.SetListItemData((int)NLB_GList_Columns.Label_STR01, labelName);
			}
			else
			{
				if(addValue <= 0)
				{
					statString = baseValue.ToString();
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

 				statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
                
			    _Item.SetListItemData((int)NLB_GList_Columns.Label_STR02, statString);
				
				string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
				
				_Item.SetListItemData((int)NLB_GList_Columns.Label_STR01, labelName);
			}
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_BUILDING_COMMAND ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_FORGE_MODE ||
            m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_PORT)
		{
			string labelName = string.Empty;
			labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
			labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
			
			_Item.SetListItemData((int)NLB_GList_Columns.Label_STR01, labelName);

			if(addValue <= 0)
			{
				statString = baseValue.ToString();
			}
			else
			{
			    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				    "total", baseValue, "base", finalValue, "add", addValue);
			}

			statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
            
		    _Item.SetListItemData((int)NLB_GList_Columns.Label_STR02, statString);
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL)
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_STR02_3, statString);
		}
		else
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_STR02, statString);							
		}

		////////////////////
		// INT
		baseValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(m_nKind, 1);

		// Intelligence repeats the steps with SLOT3, the m_Int bonus and requirement value 3.
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION || 
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL )
		{
			if( bonusStat != null )
			{
				baseValue += bonusStat.m_Int;		
			}
		} 

		finalValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(m_nKind, 1);

		addValue = baseValue - finalValue;

		// Stat Text
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			toTalStatString = string.Format("{0:#.#}", baseValue);
			statString = string.Format("{0:#.#}", finalValue);

			SetBasicStatString(ref statString, ref toTalStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT3);
		}
		else
		{
			toTalStatString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), baseValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
			statString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), finalValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1304"));
		}

		// Add Text
		addStatString = string.Format("{0:#.#}", addValue);

		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			SetAddStatString(ref addStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT3);
		}
		else
		{
			addStatString = string.Format("{0}{1}", addStatString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}

		if( addValue > 0 )
		{
		    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				"total", toTalStatString, "base", statString, "add", addStatString);
		}

		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE )
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_INT02_2, statString);
		}
		else if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_SOL_UPGRADE )
		{
			if( reqState1Value == 3 || reqState2Value == 3 || reqState3Value == 3 || reqState4Value == 3 )
			{
				if(addValue <= 0)
				{
					statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), baseValue.ToString());
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

			    _Item.SetListItemData((int)NLB_GList_Columns.Label_INT02, statString);
				
	            string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), labelName);
				
			    _Item.SetListItemData((int)NLB_GList_Columns.Label_INT01, labelName);
			}
			else
			{
				if(addValue <= 0)
				{
					statString = baseValue.ToString();
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

 				statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
                
			    _Item.SetListItemData((int)NLB_GList_Columns.Label_INT02, statString);
				
				string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
				
				_Item.SetListItemData((int)NLB_GList_Columns.Label_INT01, labelName);
			}
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_BUILDING_COMMAND)
		{
			string labelName = string.Empty;
			labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
			labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
			
			_Item.SetListItemData((int)NLB_GList_Columns.Label_INT01, labelName);

			if(addValue <= 0)
			{
				statString = baseValue.ToString();
			}
			else
			{
			    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				    "total", baseValue, "base", finalValue, "add", addValue);
			}

			statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
            
			_Item.SetListItemData((int)NLB_GList_Columns.Label_INT02, statString);
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL)
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_INT02_3, statString);
		}
		else
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_INT02, statString);						
		}

		////////////////////
		// POL
		baseValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(m_nKind, 1);
	
		// Politics takes no bonus in any mode, so base and final are equal and add is 0. Only the
		// plain text paths below produce output.
		finalValue = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(m_nKind, 1);

		addValue = baseValue - finalValue;

		// Stat Text
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			toTalStatString = string.Format("{0:#.#}", baseValue);
			statString = string.Format("{0:#.#}", finalValue);

			// Politics uses SLOT4, which SetBasicStatString also matches when m_Slot is at or
			// beyond SLOT4.
			SetBasicStatString(ref statString, ref toTalStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT4);
		}
		else
		{
			toTalStatString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), baseValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
			statString = string.Format("{0}{1:#.#}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), finalValue, NrTSingleton<CTextParser>.Instance.GetTextColor("1304"));
		}

		// Add Text
		addStatString = string.Format("{0:#.#}", addValue);

		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_DUEL )
		{
			SetAddStatString(ref addStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT4);
		}
		else
		{
			addStatString = string.Format("{0}{1}", addStatString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}

		if( addValue > 0 )
		{
		    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				"total", toTalStatString, "base", statString, "add", addStatString);
		}

		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.DLD_GENERAL_INFO_TY_EQUIPPED_MODE )
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_POL02_2, statString);
		}
		else if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_SOL_UPGRADE )
		{
			if( reqState1Value == 4 || reqState2Value == 4 || reqState3Value == 4 || reqState4Value == 4 )
			{
				if(addValue <= 0)
				{
					statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), baseValue.ToString());
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("1214"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

			    _Item.SetListItemData((int)NLB_GList_Columns.Label_POL02, statString);
				
	            string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), labelName);
				
			    _Item.SetListItemData((int)NLB_GList_Columns.Label_POL01, labelName);
			}
			else
			{
				if(addValue <= 0)
				{
					statString = baseValue.ToString();
				}
				else
				{
				    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
					    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
					    "total", baseValue, "base", finalValue, "add", addValue);
				}

 				statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
                
				_Item.SetListItemData((int)NLB_GList_Columns.Label_POL02, statString);
				
				string labelName = string.Empty;
				labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
				labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
				
				_Item.SetListItemData((int)NLB_GList_Columns.Label_POL01, labelName);
			}
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL)
		{
			string labelName = string.Empty;
			labelName = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
			labelName = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), labelName);				
			_Item.SetListItemData((int)NLB_GList_Columns.Label_POL01_3, labelName);
		
			if(addValue <= 0)
			{
				statString = baseValue.ToString();
			}
			else
			{
			    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statString,
				    NrTSingleton<TableText>.Instance.GetTextByInterface("3103"),
				    "total", baseValue, "base", finalValue, "add", addValue);
			}

			statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
            
			_Item.SetListItemData((int)NLB_GList_Columns.Label_POL02_3, statString);
		}
		else
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_POL02, statString);						
		}
		
		/////////////////////////////////////////////////
		// Sub Stat
		if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_BUILDING_COMMAND)
		{
			string subStatString = string.Empty;
            
			_Item.SetListItemData((int)NLB_GList_Columns.DT_GSet_Stat, true);
            _Item.SetListItemData((int)NLB_GList_Columns.La_GSetText2, subStatString);
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_FORGE_MODE)
		{
		    Forge_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Forge_Dlg>(G_ID.FORGE_DLG, string.Empty);
			if (dlg != null)
			{
				String subStatString = string.Empty;
                
				_Item.SetListItemData((int)NLB_GList_Columns.DT_GSet_Stat, true);
				_Item.SetListItemData((int)NLB_GList_Columns.La_GSetText2, subStatString);
			}
		}
		else if (m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_PORT)
		{
			double percent = 0.0;		    
			string subStateString = string.Empty;
			// Port mode fills "num1" with a percent of 0. The "G0" format prints it as "0".
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref subStateString, NrTSingleton<TableText>.Instance.GetTextByInterface("1421"), "num1", percent.ToString("G0"));
            
			_Item.SetListItemData((int)NLB_GList_Columns.DT_GSet_Stat, true);
			_Item.SetListItemData((int)NLB_GList_Columns.La_GSetText2, subStateString);
			
		}
        else if (m_OpenMode != Protocol.Plugin.Define.OpenMode.to_DLG_GENERAL_INFO_TY_SOL_TRAINING &&
            m_OpenMode != Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_TRAINING_SWORD)
        {
			_Item.SetListItemData((int)NLB_GList_Columns.DT_GSet_Stat, false);
			_Item.SetListItemData((int)NLB_GList_Columns.La_GSetText2, false);
        }		
	}

    /// <summary>
    /// Fills the Muhon bar and count using argument 12. When GetGeneralUnitsDigit(12) is below 5,
    /// the bar shows progress and the label shows numbers. Otherwise the bar is full and a fixed
    /// text replaces the numbers.
    /// </summary>
    private void SetEvolutionInfo(ref NewListItem _Item)
    {
		long need_exp = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionExp(12);
		// max_exp defaults to need_exp and is only raised when the digit is below 5, which is the
		// only case where the division below runs.
		long max_exp = need_exp;
		if (Common_General.GetGeneralUnitsDigit(12) < 5)
		{
			max_exp = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionNextExp(12);
		}

	    float fExp = 0.0f;
        if (Common_General.GetGeneralUnitsDigit(12) < 5)
	    {
            // The current experience is taken as 1. For example, need_exp 0 and max_exp 10 give (1
            // - 0) / (10 - 0) = 0.1.
            fExp = Math.Min(1.0f, (float)(1 - need_exp) / (float)(max_exp - need_exp));
	    }
	    else
	    {
	        fExp = 1.0f;
	    }
	    
	    _Item.SetListItemData((int)NLB_GList_Columns.ProgressBar_Muhon, fExp);

        string strExp = string.Empty;
		// The number text is built in both cases but used only when the digit is below 5.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strExp,
			NrTSingleton<TableText>.Instance.GetTextByInterface("166"),
			"nowexp", Plugin_Common.Number_Format(1 - need_exp),
	        "nextexp", Plugin_Common.Number_Format(max_exp - need_exp));
		
		if (Common_General.GetGeneralUnitsDigit(12) < 5)
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_MuhonNum, strExp);
		}
        else
		{
			_Item.SetListItemData((int)NLB_GList_Columns.Label_MuhonNum, NrTSingleton<TableText>.Instance.GetTextByInterface("339"));
		}
    }

    /// <summary>
    /// Colours only the stat name chosen by m_Slot. SLOT1, SLOT2 and SLOT3 map to command, strength
    /// and intelligence, and any other value falls to politics.
    /// </summary>
    private void SetStatColor(ref NewListItem _Item)
    {
		String statString = string.Empty;

		switch (m_Slot)
		{
			case (int)Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT1:
				statString = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
                statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
				_Item.SetListItemData((int)NLB_GList_Columns.Label_CMD01, statString);
				break;
			case (int)Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT2:
				statString = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
                statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
				_Item.SetListItemData((int)NLB_GList_Columns.Label_STR01, statString);
				break;
			case (int)Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT3:
                statString = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
				statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
				_Item.SetListItemData((int)NLB_GList_Columns.Label_INT01, statString);
				break;
			default:
				statString = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
                statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1604"), statString);
				_Item.SetListItemData((int)NLB_GList_Columns.Label_POL01, statString);
				break;
		}
    } 	

	/// <summary>
	/// Colours the base and total strings of one stat in duel mode. The slot equal to m_Slot gets
	/// both wrapped in the highlight colors. When m_Slot is at or past SLOT4, the SLOT4 stat gets a
	/// prefix on its base only and keeps its total. Every other slot gets the same plain color on
	/// both.
	/// </summary>
	private void SetBasicStatString(ref String statString, ref String toTalStatString, Protocol.Plugin.Define.eSUBGENERAL_SLOT slot)
	{
		if (m_Slot == (int)slot)
		{
			statString = string.Format("{0}{1}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), statString, NrTSingleton<CTextParser>.Instance.GetTextColor("1105"));
			toTalStatString = string.Format("{0}{1}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), toTalStatString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}
        else if (m_Slot >= (int)Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT4 && slot == Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT4)
		{
			statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1002"), statString, NrTSingleton<CTextParser>.Instance.GetTextColor("1105"));
		}
		else
		{
		    statString = string.Format("{0}{1}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString, NrTSingleton<CTextParser>.Instance.GetTextColor("1102"));
			toTalStatString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), toTalStatString);
		}
	}

	/// <summary>
	/// Applies the same slot rule to the add text. The matching slot, or SLOT4 when m_Slot is at or
	/// past SLOT4, is wrapped in the highlight and reset colors. Other slots get only the plain
	/// color prefix.
	/// </summary>
	private void SetAddStatString(ref String statString, Protocol.Plugin.Define.eSUBGENERAL_SLOT slot)
	{
		if (m_Slot == (int)slot)
		{
			statString = string.Format("{0}{1}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1304"), statString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}
        else if (m_Slot >= (int)Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT4 && slot == Protocol.Plugin.Define.eSUBGENERAL_SLOT.SLOT4)
		{
			statString = string.Format("{0}{1}{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1304"), statString, NrTSingleton<CTextParser>.Instance.GetTextColor("1002"));
		}
		else
		{
			statString = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), statString);
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////
	// Subgeneral 장수 리스트 클릭시
	///////////////////////////////////////////////////////////////////////////////////////

	private void SubGeneral_General_List_Click()
	{
		// Handles a sub-general click by toggling the check of the current row against the limit.
		// Below the limit the check flips and is remembered. At the limit a shown check is cleared
		// and the count drops. Otherwise the previous check is hidden and the new one shown. With
		// a limit of 10 and a count of 0, each click takes the first branch and only flips the
		// check.
		DrawTexture DT_Check = m_NLB_GList.Get_Element<DrawTexture>((int)NLB_GList_Columns.DrawTexture_Check);

		if (m_SelectGeneralCount < m_GeneralMaxCount)
		{
            if (DT_Check != null)
            {
                DT_Check.Visible = !DT_Check.Visible;

			    m_PrevSelectImage = DT_Check;
            }
		}
		else if (m_SelectGeneralCount == m_GeneralMaxCount && DT_Check.Visible)
		{
	        // Unchecking at the limit also clears the stored choice and frees one place in the
	        // count.
	        DT_Check.Visible = !DT_Check.Visible;

			if (m_NLB_GList.SelectedItem != null)
			{
				m_SelectSubGeneralID = 0;
				m_SelectGeneralCount--;
			}
		}
		else
		{
			// Replacing a choice hides the previously shown check first, so only the newly clicked
			// row shows one.
			if (m_PrevSelectImage != null && m_PrevSelectImage.Visible)
                m_PrevSelectImage.Visible = !m_PrevSelectImage.Visible;

			if (DT_Check != null)
            {
                DT_Check.Visible = !DT_Check.Visible;

			    m_PrevSelectImage = DT_Check;
            }

			if (m_NLB_GList.SelectedItem != null)
			{
				m_SelectSubGeneralID = (long)m_NLB_GList.SelectedItem.Data;	
			}		
		}
	}

	/// <summary>
	/// Checkbox handler. It plays the click sound, saves the new state under subGeneralCheck so
	/// InitData restores it next time, then rebuilds the list.
	/// </summary>
	private void SetSubGeneralList(IUIObject obj)
	{
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        PlayerPrefs.SetInt(subGeneralCheck, m_CheckBox_SubGeneral.StateNum);

		SetGeneralList();
	}

	/// <summary>
	/// Multi-pick logic for modes other than duel and equipped. Below the limit, a click flips the
	/// check and adds or removes the general from m_RegisterGeneralList, adjusting bonusStat to
	/// match. At the limit a click can only uncheck a row. Any other click opens a notice and
	/// changes nothing. The Contains checks keep the list free of duplicates.
	/// </summary>
	private void Consume_General_List_Click()
    {
        DrawTexture DT_Check = m_NLB_GList.Get_Element<DrawTexture>((int)NLB_GList_Columns.DrawTexture_Check);

		if (m_RegisterGeneralList.Count < m_GeneralMaxCount)
		{
		    if (DT_Check != null)
                DT_Check.Visible = !DT_Check.Visible;

			if (m_NLB_GList.SelectedItem != null)
			{
				NrGeneral generalToCheck = NrTSingleton<NrCharacterManager>.Instance.GetGeneral((long)m_NLB_GList.SelectedItem.Data);

				// The new visibility decides between add and remove, so the registered list
				// follows what is shown on screen.
				if (DT_Check.Visible)
				{
					if (!m_RegisterGeneralList.Contains(generalToCheck))
					{
						m_RegisterGeneralList.Add(generalToCheck);

						// 전투력도 즉시 반영 한다.
						AddGeneralStatBonus(generalToCheck);
					}
				}
				else
				{
					// 장수 선택 해제
					if (m_RegisterGeneralList.Contains(generalToCheck))
					{
						m_RegisterGeneralList.Remove(generalToCheck);

						// 전투력도 즉시 반영 한다.
						RemoveGeneralStatBonus(generalToCheck);
					}
				}
			}
		}
		else if (m_RegisterGeneralList.Count == m_GeneralMaxCount && DT_Check.Visible)
		{
	        DT_Check.Visible = !DT_Check.Visible;

			if (m_NLB_GList.SelectedItem != null)
			{
				// Unchecking at the limit removes the general and takes its bonus back out,
				// freeing a place for the next pick.
				NrGeneral generalToCheck = (NrGeneral)NrTSingleton<NrCharacterManager>.Instance.GetGeneral((long)m_NLB_GList.SelectedItem.Data);

				if (m_RegisterGeneralList.Contains(generalToCheck))
				{
					m_RegisterGeneralList.Remove(generalToCheck);

					RemoveGeneralStatBonus(generalToCheck);
				}
			}
		}
		else
		{
            // Clicking an unchecked row while the list is full opens this notice instead of
            // changing any state.
            DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open< DLG_Notify_Message_mobile> (G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
            if( null != dlg)
            {
                string strNotifyDetail = NrTSingleton<TableText>.Instance.GetTextByNotify("763");
                dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, strNotifyDetail);
            }
		}
    }

	/// <summary>
	/// Bonuses are accumulated only in expedition and mail modes, the same modes in which
	/// Set_General_Stats adds bonusStat to the base values. In other modes, registering a general
	/// leaves bonusStat unchanged.
	/// </summary>
	void AddGeneralStatBonus(NrGeneral general)
	{
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL )
		{
		    bool bResult = NrTSingleton<CharBuffManager>.Instance.AddGeneralBuffBonusStats(ref bonusStat, general);
		}
	}

	/// <summary>
	/// Mirrors AddGeneralStatBonus, so removing a general takes its bonus back out of bonusStat in
	/// the same two modes.
	/// </summary>
	void RemoveGeneralStatBonus(NrGeneral general)
	{
		if( m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION ||
			m_OpenMode == Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_MAIL )
		{
			bool bResult = NrTSingleton<CharBuffManager>.Instance.RemoveGeneralBuffBonusStats(ref bonusStat, general);
		}
	}
}
