/*
 * Runs the soldier upgrade dialog: it shows the current and next soldier kind, picks a general
 * whose stats add to the success rate and cut time and resources, and lets the player choose how
 * many soldiers to upgrade. InitData fills the shared fields in a fixed order: owned resources,
 * then the general, then the maximum count, then costs. After that the plus and minus buttons, the
 * text field and the slider (polled in Update) each change m_nUpgrade_Num and redraw the costs,
 * time and result count. The make button sends the request at once. The cash button first opens a
 * message box whose OK sends it with a different mode flag.
 */
using UnityEngine;
using Teldetec.Memory;
using PROTOCOL;
using Protocol.Plugin;
using Protocol.Plugin.Define;

public class DLG_Sol_Upgrade : Form , IUpdateable
{
    /// <summary>
    /// Need-resource labels. Index 0 to 3 lines up with m_dtNeedItem, btBuyResource and
    /// m_anGetItemCNT, so Set_NeedItemNum can walk all four arrays with one index.
    /// </summary>
    UILabel[] m_laNeedItem = new UILabel[4];
    UISprite[] m_dtNeedItem = new UISprite[4];
    /// <summary>
    /// Names of the two stats the next soldier kind needs, filled by Set_GeneralState.
    /// Set_GeneralInfo reads index 0 back into the comment label.
    /// </summary>
    UILabel[] m_laState = new UILabel[2];
    UILabel[] m_laGeneral_State = new UILabel[2];
    UITextButton[] btBuyResource = new UITextButton[4] ;

    UITexture       m_dtPubBG = null;
    UITextButton    m_btClose = null;

    UILabel         m_laWinRate = null;
    UILabel         m_laWinRatePlus = null;
    UITexture       m_dtSol_Befor = null;
    UITexture       m_dtSol_After = null;

    UILabel         m_laSolName_Befor = null;
    UILabel         m_laSolName_After = null;

    UILabel         m_laSolNum_Befor = null;
    UILabel         m_laSolNum_After = null;

    UILabel         m_laTier_Befor = null;
    UILabel         m_laTier_After = null;

    UITextButton    m_btCashUP = null;
    UILabel         m_laCashNum = null;
    UITextButton    m_btMake = null;

    UILabel         m_laUpTime = null;

    UISlider        m_hslSolNum = null;
    UIInput         m_tfsolNum = null;
    UITextButton    m_btMinus = null;
    UITextButton    m_btPlus = null;

    UITexture       m_dtGeneral = null;
    UILabel         m_laGeneral = null;
    UITextButton    m_btGeneral = null;
    UITextButton    m_btGeneral2 = null;
    UILabel         m_laStat = null;

    UILabel         m_laComment02 = null;

    UILabel         m_La_Gold = null;
    UILabel         m_La_Rice = null;
    UILabel         m_La_Wood = null;
    UILabel         m_La_Copper = null;
    UILabel         m_La_Iron = null;

    #region - 자원 구입-
    UITextButton m_btGoldAdd = null;
    UITextButton m_btRiceAdd = null;
    UITextButton m_btWoodAdd = null;
    UITextButton m_btCopperAdd = null;
    UITextButton m_btIronAdd = null;
    #endregion

    /// <summary>
    /// Kind passed to InitData. m_nNext_SolKind is the kind it upgrades into, and most table
    /// lookups here use the next kind.
    /// </summary>
    private int m_nSelect_SolKind;
    private int m_nNext_SolKind;
    /// <summary>
    /// Number of soldiers the player has chosen. It is kept at 10 or more by Upgrade_Num_Item,
    /// Update and the minus button.
    /// </summary>
    private int m_nUpgrade_Num;
    /// <summary>
    /// Chosen count scaled by the success rate. It is sent with the request next to the chosen
    /// count.
    /// </summary>
    private int m_nRealUpgrad_Num;
    /// <summary>
    /// Soldiers of the selected kind the player owns. It is the slider's full range and the plus
    /// button's ceiling.
    /// </summary>
    private int m_nMaxUpgrade_Num;

    /// <summary>
    /// m_nBaseRate comes from the table. m_nAddRate is the general's bonus, capped at 40.
    /// m_nTotalRate is their sum, capped at 100.
    /// </summary>
    private int m_nBaseRate;
    private int m_nAddRate;
    private int m_nTotalRate;
    /// <summary>
    /// Fraction of the upgrade time the general removes, from 0 to 1.
    /// </summary>
    private float m_fTime;

    private int m_nCellPos;
    private long m_lGeneralId;

    /// <summary>
    /// Owned amounts of the four resources, read by Set_MineItemNum. Upgrade_Num_Item divides them
    /// and Set_NeedItemNum compares against them.
    /// </summary>
    private int[] m_anGetItemCNT    = new int[4];

    /// <summary>
    /// Last slider value this class wrote or handled. Update compares it to the slider to tell a
    /// user drag from its own writes.
    /// </summary>
    private float m_fOldTrainingValue;

    /// <summary>
    /// Cost and reduced time from the last Set_NeedItemNum, passed to the cash message box.
    /// </summary>
    private int m_i32NeedGold = 0;
    private long m_lConTime = 0L;

    public DLG_Sol_Upgrade()
    {
    }

    /// <summary>
    /// Binds every control by name and wires the handlers. It must run before InitData, which
    /// writes to these controls.
    /// </summary>
    public override void OnInitComponent()
    {
        m_dtPubBG           = GetControl<UITexture>("DT_PubBG");
        m_btClose           = GetControl<UITextButton>("BT_Close");        
        m_btClose.Click     = (UITextButton obj) =>
        {
            Close();
        };

        m_laWinRate         = GetControl<UILabel>("La_WinRate");
        m_laWinRatePlus     = GetControl<UILabel>("La_WinRatePlus");

        m_dtSol_Befor       = GetControl<UITexture>("DT_Before");
        m_dtSol_After       = GetControl<UITexture>("DT_After");

        m_laSolName_Befor   = GetControl<UILabel>("La_BeforeSol");
        m_laSolName_After   = GetControl<UILabel>("La_AfterSol");

        m_laSolNum_Befor    = GetControl<UILabel>("La_BeforeSolNum");
        m_laSolNum_After    = GetControl<UILabel>("La_AfterSolNum");

        m_laTier_Befor      = GetControl<UILabel>("La_Tier0");
        m_laTier_After      = GetControl<UILabel>("La_Tier1");

        m_btCashUP          = GetControl<UITextButton>("BT_cashup");
        // The byte stored here is how On_Upgrade tells the two buttons apart: 1 goes through the
        // message box and 0 sends at once.
        m_btCashUP.data = (byte)1;
        m_btCashUP.Click    = On_Upgrade;
        m_laCashNum         = GetControl<UILabel>("La_cashnum");
        m_btMake            = GetControl<UITextButton>("BT_make");
        m_btMake.data       = (byte)0;
        m_btMake.Click      = On_Upgrade;
        
        m_laUpTime          = GetControl<UILabel>("La_uptime");

        m_hslSolNum         = GetControl<UISlider>("HS_Solnum");
        m_tfsolNum          = GetControl<UIInput>("Tf_SolNum");
        m_tfsolNum.validation   = UIInput.Validation.Integer;
        m_tfsolNum.keyboardType = UIInput.KeyboardType.NumberPad;
        // Typing and submitting both run OnInputText. That handler only moves the slider, and
        // Update then turns the slider value into the count.
        m_tfsolNum.onChange.Add(new EventDelegate(OnInputText));
        m_tfsolNum.onSubmit.Add(new EventDelegate(OnInputText));        

        m_laComment02      = GetControl<UILabel>("Label_Comment02");
        m_laNeedItem[0]     = GetControl<UILabel>("La_RiceNum");
        m_laNeedItem[1]     = GetControl<UILabel>("La_WoodNum");
        m_laNeedItem[2]     = GetControl<UILabel>("La_CopperNum");
        m_laNeedItem[3]     = GetControl<UILabel>("La_IronNum");

        m_dtNeedItem[0]     = GetControl<UISprite>("DT_RiceIcon02");
        m_dtNeedItem[1]     = GetControl<UISprite>("DT_WoodIcon02");
        m_dtNeedItem[2]     = GetControl<UISprite>("DT_CopperIcon02");
        m_dtNeedItem[3]     = GetControl<UISprite>("DT_IronIcon02");

        m_btMinus           = GetControl<UITextButton>("BT_HSMinus");
        m_btMinus.Click     = On_Minus_Button;
        m_btPlus            = GetControl<UITextButton>("BT_HSPlus");
        m_btPlus.Click      = On_Plus_Button;

        m_dtGeneral         = GetControl<UITexture>("DT_G");
        m_btGeneral         = GetControl<UITextButton>("BT_Gselect");
        m_btGeneral.Click   = On_GeneralSelect;
        m_btGeneral2        = GetControl<UITextButton>("BT_Gselect2");
        m_btGeneral2.Click  = On_GeneralSelect;
        m_laGeneral         = GetControl<UILabel>("La_GName");
        m_laStat            = GetControl<UILabel>("La_Stat_Detail");
        m_laState[0]        = GetControl<UILabel>("Label_Stat1");
        m_laState[1]        = GetControl<UILabel>("Label_Stat2");
        m_laGeneral_State[0]    = GetControl<UILabel>("Label_Stat1num");
        m_laGeneral_State[1]    = GetControl<UILabel>("Label_Stat2Num");        

        m_La_Gold           = GetControl<UILabel>("LB_GoldRemain");
        m_La_Rice           = GetControl<UILabel>("LB_RiceRemain");
        m_La_Wood           = GetControl<UILabel>("LB_WoodRemain");
        m_La_Copper         = GetControl<UILabel>("LB_CopperRemain");
        m_La_Iron           = GetControl<UILabel>("LB_IronrRemain");

        m_btGoldAdd         = GetControl<UITextButton>("BT_GoldBuy");
        // A long is stored because OnClick_BuyResource unboxes data as long. The other buy buttons
        // store int for OnClickBuyResource, which unboxes as int. Unboxing to a different type
        // throws, so data type and handler must match.
        m_btGoldAdd.data = 700001L;
        m_btGoldAdd.Click = OnClick_BuyResource;
        m_btRiceAdd         = GetControl<UITextButton>("BT_RiceBuy");
        m_btRiceAdd.data = 600001;
        m_btRiceAdd.Click = OnClickBuyResource;
        m_btWoodAdd         = GetControl<UITextButton>("BT_WoodBuy");
        m_btWoodAdd.data = 600011;
        m_btWoodAdd.Click = OnClickBuyResource;
        m_btCopperAdd       = GetControl<UITextButton>("BT_CopperBuy");
        m_btCopperAdd.data = 600021;
        m_btCopperAdd.Click = OnClickBuyResource;
        m_btIronAdd         = GetControl<UITextButton>("BT_IronBuy");
        m_btIronAdd.data = 600031;
        m_btIronAdd.Click = OnClickBuyResource;
        

        btBuyResource[0] = GetControl<UITextButton>("BT_Rice");
        btBuyResource[0].Click = OnClickBuyResource;
        btBuyResource[0].data = 600001;

        btBuyResource[1] = GetControl<UITextButton>("BT_Wood");
        btBuyResource[1].Click = OnClickBuyResource;
        btBuyResource[1].data = 600011;

        btBuyResource[2] = GetControl<UITextButton>("BT_Copper");
        btBuyResource[2].Click = OnClickBuyResource;
        btBuyResource[2].data = 600021;

        btBuyResource[3] = GetControl<UITextButton>("BT_Iron");
        btBuyResource[3].Click = OnClickBuyResource;
        btBuyResource[3].data = 600031;


    }

    /// <summary>
    /// Order matters here. Set_MineItemNum fills m_anGetItemCNT and Set_General fills m_lGeneralId
    /// before Befor_SolInfo uses both to work out the starting count. The cost and result refresh
    /// runs again after that. On the first call m_nAddRate is still 0, so the total rate starts as
    /// the base rate until Set_GeneralInfo recomputes it.
    /// </summary>
    public void	InitData(int a_nSolKind, int a_nCellPos)
    {
        m_nSelect_SolKind   = a_nSolKind;
        
        eCOUNTRY eCountry    = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY;
        m_nNext_SolKind     = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.GetNextSolKind(m_nSelect_SolKind, (int)eCountry);

        m_nCellPos          = a_nCellPos;

        m_nBaseRate         = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_BaseRate(m_nNext_SolKind);
        // Uses whatever m_nAddRate is left from an earlier general. Set_GeneralInfo below replaces
        // it only when a general is found.
        m_nTotalRate        = Mathf.Min(100, m_nBaseRate + m_nAddRate);
        m_laWinRate.text    = string.Format("{0}%", m_nTotalRate);

        SetBackGround();
        Set_MineItemNum();

        Set_General();
        // Set_GeneralInfo also refreshes costs with m_nUpgrade_Num. On the first call that value
        // is not yet set by Befor_SolInfo, which is why the same refresh steps are repeated below.
        Set_GeneralInfo(m_lGeneralId);

        Befor_SolInfo();

        Set_NeedItemNum();        

        After_SolInfo();

        Set_PrograssBar(m_nUpgrade_Num);

        Show();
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
    /// If the load returns null, only a warning is logged and the texture keeps its current value.
    /// </summary>
    void SetBackGround()
    {
        string path = "Texture/Territory/";

        Texture2D Background = ResourceCache.LoadFromResources(path + "territory_general_bg") as Texture2D;
        
        if (Background != null)
            m_dtPubBG.mainTexture = Background;
        else
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
    }

    /// <summary>
    /// Opens the store and picks a tab from the item id in the button data. Any id outside the
    /// listed ones leaves the store open with no tab set.
    /// </summary>
    void OnClick_BuyResource(UITextButton obj)
    {
        if (obj.data == null)
            return;

        Store_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);

        if (dlg == null)
            return;

        long idx = (long)obj.data;

        if (idx == 600001 || idx == 600011 || idx == 600021 || idx == 600031)
        {
            dlg.Set_UserInfo(Store_Dlg.TB_INDEX.MATERIALINDEX);
        }
        else if (idx == 700001)
        {
            dlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
        }
    }

    //미네랄 갯수 표기.
    public void Set_MineItemNum()
    {
        m_anGetItemCNT[0] = Common_Item.GetItemNum(600001);
        m_anGetItemCNT[1] = Common_Item.GetItemNum(600011);
        m_anGetItemCNT[2] = Common_Item.GetItemNum(600021);
        m_anGetItemCNT[3] = Common_Item.GetItemNum(600031);

        m_La_Gold.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700001));
        m_La_Rice.text = Plugin_Common.Decimal_Number_Format((long)m_anGetItemCNT[0]);
        m_La_Wood.text = Plugin_Common.Decimal_Number_Format((long)m_anGetItemCNT[1]);
        m_La_Copper.text = Plugin_Common.Decimal_Number_Format((long)m_anGetItemCNT[2]);
        m_La_Iron.text = Plugin_Common.Decimal_Number_Format((long)m_anGetItemCNT[3]);
    }

    /// <summary>
    /// Builds a platform-specific asset bundle name from the 128 image path. Android adds "_and"
    /// and iPhone adds "_ios"; any other platform gets no name built before the call.
    /// </summary>
    public Texture2D SolList_128BundleDownload(int a_nSolKind)
    {
        string path = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128(a_nSolKind);
        
        string strAssetBundle = string.Empty;

        if (TsPlatform.IsAndroid)
        {
            strAssetBundle = string.Format("{0}_and.assetbundle", path);
        }
        else if (TsPlatform.IsIPhone)
        {
            strAssetBundle = string.Format("{0}_ios.assetbundle", path);
        }
        return TsPlatform.Operator.GetTextureAtFile (strAssetBundle);
    }

    /// <summary>
    /// Same as the 128 version but with the 512 image path. This is the one used for the before and
    /// after soldier textures.
    /// </summary>
    public Texture2D SolList_512BundleDownload(int a_nSolKind)
    {
        string path = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_512(a_nSolKind);
        string strAssetBundle = string.Empty;

        if (TsPlatform.IsAndroid)
        {
            strAssetBundle = string.Format("{0}_and.assetbundle", path);
        }
        else if (TsPlatform.IsIPhone)
        {
            strAssetBundle = string.Format("{0}_ios.assetbundle", path);
        }
        return TsPlatform.Operator.GetTextureAtFile (strAssetBundle);
    }

    /// <summary>
    /// Opens the general picker sorted by the stat the next kind needs: 1 command, 2 strength, 3
    /// intelligence, 4 politics. For any other value the dialog is opened but no mode is set.
    /// </summary>
    void On_GeneralSelect(UITextButton obj)
    {
        int nNeedState = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState1(m_nNext_SolKind);

        SubGeneral_Select_Dlg Subgeneral_dialog = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);

        if (Subgeneral_dialog != null)
        {
            if (nNeedState == 1)
               Subgeneral_dialog.SetOpenMode(OpenMode.Type_Soldier_Upgrade, 1, GENERAL_SORT_SUBGENRAL.GSS_COMMAND, m_nCellPos, m_nNext_SolKind);
            else if (nNeedState == 2)
                Subgeneral_dialog.SetOpenMode(OpenMode.Type_Soldier_Upgrade, 1, GENERAL_SORT_SUBGENRAL.GSS_STR, m_nCellPos, m_nNext_SolKind);
            else if (nNeedState == 3)
                Subgeneral_dialog.SetOpenMode(OpenMode.Type_Soldier_Upgrade, 1, GENERAL_SORT_SUBGENRAL.GSS_INT, m_nCellPos, m_nNext_SolKind);
            else if (nNeedState == 4)
                Subgeneral_dialog.SetOpenMode(OpenMode.Type_Soldier_Upgrade, 1, GENERAL_SORT_SUBGENRAL.GSS_POLITICS, m_nCellPos, m_nNext_SolKind);
        }
    }

    /// <summary>
    /// Chooses a general for m_lGeneralId. First it tries the general assigned to the building
    /// found by unique id. That general is kept only if found, with position type 0 and active flag
    /// 1. Otherwise it scans the active list for the best bonus.
    /// </summary>
    void Set_General()
    {        
        float selected_value = 0f;
        float general_value = 0f;
        long lCharId = 0;

        NrGeneral pGeneral = null;
        int nNeedState = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState1(m_nNext_SolKind);
        long lBuildingId = Common_Building_Manager.Get_UserBuildingID_byUnique(1700L);
        
        if (0 < lBuildingId)
        {
            // 장군이 할당된 건물이 있다면
            if (nNeedState == 2)
                lCharId = NrTSingleton<UserData>.Instance.FirstActingGeneral.GetGeneralID(lBuildingId);
            else 
                lCharId = NrTSingleton<UserData>.Instance.FirstActingGeneral.GetGeneralID2(lBuildingId);

            if (0 < lCharId)
            {
                pGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(lCharId);
                if (pGeneral == null || pGeneral.GetPosType() != 0 || pGeneral.GetActive() != 1)
                {
                    lCharId = 0;
                }
                else
                {
                    selected_value = general_value = Common_General.Get_SolUpgrade_Needstate1(lCharId, m_nNext_SolKind);
                }
            }
        }

        if (lCharId <= 0)
        {
            lCharId = 0;

            NrGeneral[] genList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();

            // Returning here leaves m_lGeneralId at its previous value instead of clearing it.
            if (genList == null)
                return;
            for (int i = 0; i < genList.Length; ++i)
            {
                if (genList[i].GetPosType() != 0)
                    continue;

                general_value = Common_General.Get_SolUpgrade_Needstate1(genList[i].GetGeneralID(), m_nNext_SolKind);

                // Keeps the general with the highest Get_SolUpgrade_Needstate1 value. For example,
                // values 12, 30 and 30 pick the first 30 unless the later one has a higher raw
                // stat of the needed type. A general whose value is 0 can only win through the tie
                // branch, since selected_value starts at 0.
                if (selected_value < general_value)
                {
                    selected_value = general_value;
                    lCharId = genList[i].GetGeneralID();
                }
                else if (selected_value == general_value)
                {
                    int type = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState1(m_nNext_SolKind);
                    
                    float new_value = Common_General.GetStat((eGeneralStatType)type, genList[i].GetGeneralID());
                    float cur_value = Common_General.GetStat((eGeneralStatType)type, lCharId);

                    if (new_value > cur_value)
                    {
                        selected_value = general_value;
                        lCharId = genList[i].GetGeneralID();
                    }
                }
            }
        }

        selected_value = Mathf.Min(100f, selected_value);
        m_lGeneralId = lCharId;
    }

    /// <summary>
    /// Applies a general to the rates and labels, then refreshes cost, result and slider with the
    /// new rates. With an id of 0 or less it only clears the portrait and hides the name, and the
    /// earlier rates and m_fTime stay as they were.
    /// </summary>
    public void Set_GeneralInfo(long a_lGeneralID)
    {
        m_lGeneralId = a_lGeneralID;

        if (0 < m_lGeneralId)
        {

            m_dtGeneral.mainTexture = Common_General.Get_Portrait_Small(m_lGeneralId);

            string strGeneral = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strGeneral, NrTSingleton<TableText>.Instance.GetTextByInterface("378"), "GLV", NrTSingleton<NrCharacterManager>.Instance.GetLevel(m_lGeneralId).ToString(), "GName", NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(m_lGeneralId));
            m_laGeneral.text = strGeneral;

            float nAddRate = Common_General.Get_SolUpgrade_Needstate1(m_lGeneralId, m_nNext_SolKind);
            nAddRate = Mathf.Min(100f, nAddRate);
            // The rate bonus is truncated to an int and then capped at 40. For example, 57.8
            // becomes 57 and then 40.
            m_nAddRate = (int)nAddRate;

            if (40 < m_nAddRate)
                m_nAddRate = 40;

            float addRate = Common_General.Get_SolUpgrade_Needstate2(m_lGeneralId, m_nNext_SolKind);
            // The second stat value is capped by a common constant before it is shown in m_laStat.
            // It is then capped at 100 and divided by 100 into m_fTime, so 25 becomes a 0.25 time
            // cut.
            if (addRate > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_MAX_COMMABD))
                addRate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_MAX_COMMABD);

            string strStat = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strStat, NrTSingleton<TableText>.Instance.GetTextByInterface("3102"), "GSetPer", (object)addRate);
            m_laStat.text = strStat;

            addRate = Mathf.Min(100f, addRate);
            m_fTime = addRate / 100f;

            // For example, base 55 plus bonus 40 gives 95. Base 70 plus 40 gives 110, which is
            // clamped to 100, while the plus label still shows "(70+40)".
            m_nTotalRate = m_nBaseRate + m_nAddRate;

            if (100 < m_nTotalRate)
                m_nTotalRate = 100;

            m_laWinRate.text = string.Format("{0}%", m_nTotalRate);
            m_laWinRatePlus.text = string.Format("({0}+{1})", m_nBaseRate, m_nAddRate);

            // Must run before the comment text below, because that text reads m_laState[0], which
            // Set_GeneralState fills.
            Set_GeneralState();

            string strUpgrade = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strUpgrade, NrTSingleton<TableText>.Instance.GetTextByInterface("1387"), "stat", m_laState[0].text);
            m_laComment02.text = strUpgrade;

            Set_NeedItemNum();
            After_SolInfo();
            Set_PrograssBar(m_nUpgrade_Num);
        }
        else
        {
            m_dtGeneral.mainTexture = null;
            m_laGeneral.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces the small portrait set by Set_GeneralInfo with the big one from the char kind. It
    /// then fills two rows with the name and value of the two stats the next kind needs. A state
    /// value outside 1 to 4 leaves that row's labels unchanged.
    /// </summary>
    void Set_GeneralState()
    {
        if (0 < m_lGeneralId)
        {
            NrGeneral pGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_lGeneralId);

            if (pGeneral == null)
            {
                TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_lGeneralId);
                return;
            }
            m_dtGeneral.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(pGeneral.GetCharKind(), eCHAR_IMG_TYPE.BIG);

            string str = string.Empty;

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("378"), "GLV", pGeneral.GetLevel(), "GName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(pGeneral.GetCharKind()));
            m_laGeneral.text = str;

            int[] state = new int[2];
            state[0] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState1(m_nNext_SolKind);
            state[1] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState2(m_nNext_SolKind);

            float nValue = 0f;
            float nBaseValue = 0f;
            float nAddValue = 0f;

            for (int i = 0; i < 2; ++i)
            {
                if (state[i] == 1) // Command
                {
                    m_laState[i].text = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
                    // Index 0 is passed as the "total" value and index 1 as the "base" value. The
                    // split text appears only when their difference is positive; otherwise just
                    // the total is shown.
                    nValue = pGeneral.Get_CMD(pGeneral.GetGrade(), 0);
                    nBaseValue = pGeneral.Get_CMD(pGeneral.GetGrade(), 1);
                    nAddValue = nValue - nBaseValue;

                    string strText = string.Empty;

                    if(nAddValue > 0)
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", nValue, "base", nBaseValue, "add",       nAddValue);
                    else
                        strText = nValue.ToString();

                    m_laGeneral_State[i].text = strText;

                }
                else if (state[i] == 2) // Strength
                {
                    m_laState[i].text = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
                    nValue = pGeneral.Get_STR(pGeneral.GetGrade(), 0);
                    nBaseValue = pGeneral.Get_STR(pGeneral.GetGrade(), 1);
                    nAddValue = nValue - nBaseValue;

                    string strText = string.Empty;

                    if (nAddValue > 0)
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", nValue, "base", nBaseValue, "add", nAddValue);
                    else
                        strText = nValue.ToString();

                    m_laGeneral_State[i].text = strText;
                }
                else if (state[i] == 3) // Intelligence
                {
                    m_laState[i].text = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
                    nValue = pGeneral.Get_INT(pGeneral.GetGrade(), 0);
                    nBaseValue = pGeneral.Get_INT(pGeneral.GetGrade(), 1);
                    nAddValue = nValue - nBaseValue;

                    string strText = string.Empty;

                    if (nAddValue > 0)
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", nValue, "base", nBaseValue, "add", nAddValue);
                    else
                        strText = nValue.ToString();

                    m_laGeneral_State[i].text = strText;
                }
                else if (state[i] == 4) // Politics
                {
                    m_laState[i].text = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
                    nValue = pGeneral.Get_POL(pGeneral.GetGrade(), 0);
                    nBaseValue = pGeneral.Get_POL(pGeneral.GetGrade(), 1);
                    nAddValue = nValue - nBaseValue;

                    string strText = string.Empty;

                    if (nAddValue > 0)
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", nValue, "base", nBaseValue, "add", nAddValue);
                    else
                        strText = nValue.ToString();

                    m_laGeneral_State[i].text = strText;
                }
            }
        }
        else
        {
            m_laState[0].text = string.Empty;
            m_laState[1].text = string.Empty;
            m_laGeneral_State[0].text = string.Empty;
            m_laGeneral_State[1].text = string.Empty;
        }
    }

    /// <summary>
    /// Reads the owned soldier info of the selected kind from character 1. It sets the maximum to
    /// its Sol_Cnt and the starting count from Upgrade_Num_Item. If that character is not a
    /// NrCharUser, the method returns and both counts keep their old values.
    /// </summary>
    private void Befor_SolInfo()
    {
        NrCharUser pUserInfo = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;

        if (pUserInfo == null)
            return;

        NrSoldierInfo pSoldierInfo = pUserInfo.GetPersonInfo().m_kSoldierList.GetSoldierInfo(m_nSelect_SolKind);
        m_dtSol_Befor.mainTexture = SolList_512BundleDownload(pSoldierInfo.SOLKind);
        
        m_laSolName_Befor.text = Base_Soldier_Manager.Get_Instance().Get_SolName(pSoldierInfo.SOLKind);

        m_nMaxUpgrade_Num = pSoldierInfo.Sol_Cnt;
        m_nUpgrade_Num    = Upgrade_Num_Item();
        
    }

    /// <summary>
    /// Shows tier, name and image for both kinds. The before count is m_nUpgrade_Num and the after
    /// count is that number scaled by m_nTotalRate. Weapon types 4 and 5 use a different text
    /// template and key than the rest.
    /// </summary>
    private void After_SolInfo()
    {
        string str = string.Empty;

        short weapon_type = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_nSelect_SolKind);
        m_laTier_Befor.text = Base_Soldier_Manager.Get_Instance().Get_Tier(m_nSelect_SolKind).ToString();

        if (weapon_type == 4 || weapon_type == 5)
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", m_nUpgrade_Num);
        else
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("210"), "solnum", m_nUpgrade_Num);

        m_laSolNum_Befor.text = str;

        m_dtSol_After.mainTexture = SolList_512BundleDownload(m_nNext_SolKind);
        m_laSolName_After.text = Base_Soldier_Manager.Get_Instance().Get_SolName(m_nNext_SolKind);
        m_laTier_After.text = Base_Soldier_Manager.Get_Instance().Get_Tier(m_nNext_SolKind).ToString();

        // For example, 50 soldiers at 95% gives (int)47.5 = 47. The 100 branch skips the float
        // math so a full rate always returns the exact count.
        int add = (int)(m_nUpgrade_Num / 100f * m_nTotalRate);

        if (m_nTotalRate >= 100)
            add = m_nUpgrade_Num;

        weapon_type = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_nNext_SolKind);
        if (weapon_type == 4 || weapon_type == 5)
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", add);
        else
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("210"), "solnum", add);

        m_laSolNum_After.text = str;
    }

    /// <summary>
    /// Works out the four resource costs, the upgrade time and the cash cost for the current count
    /// and rates. It stores m_nRealUpgrad_Num, m_i32NeedGold and m_lConTime for the upgrade request
    /// and message box.
    /// </summary>
    public void Set_NeedItemNum()
    {
        int[] anNeedItemCNT = new int[4];

        // Uses m_nTotalRate, which is clamped to 100, the same as the expected result shown.
        m_nRealUpgrad_Num = (int)(m_nUpgrade_Num / 100f * m_nTotalRate);
        if (m_nTotalRate >= 100)
            m_nRealUpgrad_Num = m_nUpgrade_Num;
        // Costs scale with the rate-adjusted count, not the chosen count. For example, 20 rice per
        // soldier times 47 gives 940.
        anNeedItemCNT[0] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedRice(m_nNext_SolKind) * m_nRealUpgrad_Num;
        anNeedItemCNT[1] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedWood(m_nNext_SolKind) * m_nRealUpgrad_Num;
        anNeedItemCNT[2] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedCopper(m_nNext_SolKind) * m_nRealUpgrad_Num;
        anNeedItemCNT[3] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedIron(m_nNext_SolKind) * m_nRealUpgrad_Num;

        float nAddRate = Common_General.Get_SolUpgrade_Needstate2(m_lGeneralId, m_nNext_SolKind);
        // The politics reduction applies only when the second stat value reaches the common cap.
        // The rate from the table is divided by 10000 and capped at the constant divided by 100.
        // For example, 1500 gives 0.15, so 940 becomes (int)799.0 = 799.
        if (nAddRate >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_MAX_COMMABD))
        {
            NrGeneral pGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_lGeneralId);

            if (pGeneral != null)
            {
                double state = (NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(eGeneralStatType.POLITICS,
                    (int)pGeneral.Get_POL(pGeneral.GetGrade(), 0)) / 10000.0f);

                if (state > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_POLITICS_RESOURCE_REDUC_PER) / 100f)
                    state = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_POLITICS_RESOURCE_REDUC_PER) / 100f;

                anNeedItemCNT[0] = (int)(anNeedItemCNT[0] - (anNeedItemCNT[0] * state));
                anNeedItemCNT[1] = (int)(anNeedItemCNT[1] - (anNeedItemCNT[1] * state));
                anNeedItemCNT[2] = (int)(anNeedItemCNT[2] - (anNeedItemCNT[2] * state));
                anNeedItemCNT[3] = (int)(anNeedItemCNT[3] - (anNeedItemCNT[3] * state));
            }
        }
        
        // A zero cost hides that row's label, icon and buy button. Otherwise the row is shown with
        // colour "1204" when owned is below the cost and colour "1304" when it is enough.
        for (int i = 0; i < m_anGetItemCNT.Length; ++i)
        {
            if (anNeedItemCNT[i] == 0)
            {
                m_laNeedItem[i].gameObject.SetActive(false);
                m_dtNeedItem[i].gameObject.SetActive(false);
                btBuyResource[i].gameObject.SetActive(false);

            }
            else if (m_anGetItemCNT[i] < anNeedItemCNT[i])
            {
                m_laNeedItem[i].gameObject.SetActive(true);
                m_dtNeedItem[i].gameObject.SetActive(true);
                btBuyResource[i].gameObject.SetActive(true);

                m_laNeedItem[i].text = NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + anNeedItemCNT[i].ToString();
            }
            else
            {
                m_laNeedItem[i].gameObject.SetActive(true); ;
                m_dtNeedItem[i].gameObject.SetActive(true);
                btBuyResource[i].gameObject.SetActive(true);

                m_laNeedItem[i].text = NrTSingleton<CTextParser>.Instance.GetTextColor("1304") + anNeedItemCNT[i].ToString();
            }
        }

        // Time uses the chosen count, not the rate-adjusted one. For example, 60 per soldier times
        // 50 is 3000. With m_fTime 0.25 that gives 3000 - 750 = 2250, and the Max call keeps it
        // from going below 0.
        long lNeedTime = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_UpgradeTime(m_nNext_SolKind) * m_nUpgrade_Num;
        long lTime = 0;
        lTime = lNeedTime - (long)(lNeedTime * m_fTime);
        lTime = (long)Mathf.Max(0f, (float)lTime);

        m_laUpTime.text = Plugin_Common.TimeToText_Normal(lTime);

        // The cash cost is based on the unreduced lNeedTime, rounded up per TRAINING_SOL_CASH_TIME
        // unit. For example, 3000 with a unit of 600 gives 5, and 3001 gives 6.
        double nNeedCoin = System.Math.Ceiling((double)lNeedTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TRAINING_SOL_CASH_TIME));

        // The label turns to colour "1204" when owned gold is below the cost; no branch here sets
        // any other colour.
        if (Common_Item.GetItemNum(700001) < nNeedCoin)
        {
            m_laCashNum.color = NrTSingleton<CTextParser>.Instance.GetTextColorInfo("1204");
        }

        m_laCashNum.text = nNeedCoin.ToString();
        m_i32NeedGold = (int)nNeedCoin;
        m_lConTime = lTime;

    }

    // 할수있는 맥스 수량 체크
    private int Upgrade_Num_Item()
    {
        int curnum = m_nMaxUpgrade_Num;
        int[] NeedItemNum = new int[4];

        NeedItemNum[0] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedRice(m_nNext_SolKind);
        NeedItemNum[1] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedWood(m_nNext_SolKind);
        NeedItemNum[2] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedCopper(m_nNext_SolKind);
        NeedItemNum[3] = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_NeedIron(m_nNext_SolKind);

     
        float nAddRate = Common_General.Get_SolUpgrade_Needstate2(m_lGeneralId, m_nNext_SolKind);
        if (nAddRate >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_MAX_COMMABD))
        {
            NrGeneral pGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_lGeneralId);

            if (pGeneral != null)
            {
                double state = (NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(eGeneralStatType.POLITICS,
                    (int)pGeneral.Get_POL(pGeneral.GetGrade(), 0)) / 10000.0f);

                if (state > COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_POLITICS_RESOURCE_REDUC_PER) / 100f)
                    state = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GENERAL_SETTING_POLITICS_RESOURCE_REDUC_PER) / 100f;

                NeedItemNum[0] = (int)(NeedItemNum[0] - (NeedItemNum[0] * state));
                NeedItemNum[1] = (int)(NeedItemNum[1] - (NeedItemNum[1] * state));
                NeedItemNum[2] = (int)(NeedItemNum[2] - (NeedItemNum[2] * state));
                NeedItemNum[3] = (int)(NeedItemNum[3] - (NeedItemNum[3] * state));
            }
        }                    
        
        for (int i = 0; i < m_anGetItemCNT.Length; ++i)
        {
            // A resource with zero cost is skipped, which also keeps the division below from
            // dividing by zero.
            if (NeedItemNum[i] == 0)
                continue;

            int affordableCount = m_anGetItemCNT[i] / NeedItemNum[i];

            curnum = System.Math.Min(curnum, affordableCount);
        }

        // Any result under 10 becomes 10, even when the resources or owned soldiers allow fewer.
        if (curnum < 10)
            return 10;

        return curnum; ;
    }

    /// <summary>
    /// Writes the count to the text field and the slider. The slider value is num/max, so 30 of 200
    /// gives 0.15. Saving it into m_fOldTrainingValue stops Update from treating this write as a
    /// user drag. With a maximum of 0 the slider is set to 0.
    /// </summary>
    private void Set_PrograssBar(int num)
    {
        m_nUpgrade_Num = num;
        m_tfsolNum.value = m_nUpgrade_Num.ToString();

        float val = 0f;
        if (m_nMaxUpgrade_Num != 0)
            val = (float)m_nUpgrade_Num / 100f * (100f / (float)m_nMaxUpgrade_Num);

        m_hslSolNum.value = val;
        m_fOldTrainingValue = val;
    }

    /// <summary>
    /// Clamps typed numbers to the range 0 to max and writes the clamped text back. It only moves
    /// the slider, so the count and costs change on the next Update. Text that does not parse as an
    /// int is ignored.
    /// </summary>
    void OnInputText()
    {
        int inputCount;

        if (int.TryParse(m_tfsolNum.value, out inputCount))
        {
            if (inputCount > m_nMaxUpgrade_Num)
            {
                inputCount = m_nMaxUpgrade_Num;
                m_tfsolNum.value = inputCount.ToString();
            }
            else if (inputCount < 0)
            {
                inputCount = 0;
                m_tfsolNum.value = inputCount.ToString();
            }

            float val = (float)inputCount / (float)m_nMaxUpgrade_Num;

            m_hslSolNum.value = val;
        }
    }

    /// <summary>
    /// Each press plays the click sound. The count only grows while it stays at or below the owned
    /// soldier count.
    /// </summary>
    void On_Plus_Button(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC"   , "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (m_nUpgrade_Num + 1 <= m_nMaxUpgrade_Num)
        {
            m_nUpgrade_Num = m_nUpgrade_Num + 1;
            Set_NeedItemNum();
            Set_PrograssBar(m_nUpgrade_Num);
            After_SolInfo();
        }
    }

    /// <summary>
    /// Each press plays the click sound. The count never drops below 10.
    /// </summary>
    void On_Minus_Button(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC"   , "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (10 <= m_nUpgrade_Num - 1)
        {
            m_nUpgrade_Num = m_nUpgrade_Num - 1;
            Set_NeedItemNum();
            Set_PrograssBar(m_nUpgrade_Num);
            After_SolInfo();
        }
    }

    /// <summary>
    /// Data 0 sends the request now. Data 1 loads the message box with the cash cost and reduced
    /// time, and its OK and NO callbacks are On_OK and On_NO. Both paths then fire the button-click
    /// trigger with the name "BT_make" and the button's data.
    /// </summary>
    void On_Upgrade(UITextButton obj)
    {
        if ((byte)obj.data == 0)
        {
            On_Upgrade();
        }
        else
        {
            Territory_MessageBox_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGE_BOX_P, string.Empty);

            if (dlg != null)
            {
                dlg.Data_Init(new System.Action<Territory_MessageBox_DLG, object>(On_OK), m_i32NeedGold,
                    new System.Action<Territory_MessageBox_DLG, object>(On_NO), m_lConTime, m_nCellPos, eTerritoryMsgBox_Type.eSOLDIER_NOW_TRAINING);
                dlg.container.Open<Territory_MessageBox_DLG>();
            }
        }

        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.SOLDIER_UPGRADE_P, "BT_make",      obj.data);
    }


    public void On_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        On_NowUpgrade();
    }

    public void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {

        Territory_MessageBox_DLG pMsgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGE_BOX_P, string.Empty);
        if (pMsgBox != null)
            pMsgBox.Close();
    }

    /// <summary>
    /// Sends the request with mode 1, passing the chosen count and the rate-adjusted count. It then
    /// closes this dialog and closes the soldier info dialog if Open returns one.
    /// </summary>
    void On_NowUpgrade()
    {
        Common_Building_Manager.Soldier_Upgrade(m_nCellPos, m_nSelect_SolKind, m_nUpgrade_Num, 1, m_lGeneralId, m_nRealUpgrad_Num);
        
        Close();

        DLG_Soldier_Info_Moblie sol_infodlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Soldier_Info_Moblie>(G_ID.SOLDIER_INFO_DLG, string.Empty);
        
        if (sol_infodlg != null)
            sol_infodlg.Close();
    }

    /// <summary>
    /// Same as On_NowUpgrade but sends mode 0. This is the path for the make button, which needs no
    /// confirmation.
    /// </summary>
    void On_Upgrade()
    {        
        Common_Building_Manager.Soldier_Upgrade(m_nCellPos, m_nSelect_SolKind, m_nUpgrade_Num, 0, m_lGeneralId, m_nRealUpgrad_Num);

        Close();

        DLG_Soldier_Info_Moblie sol_infodlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Soldier_Info_Moblie>(G_ID.SOLDIER_INFO_DLG, string.Empty);

        if (sol_infodlg != null)
            sol_infodlg.Close();

    }

    /// <summary>
    /// Polls the slider each frame and turns a changed value into a count of value times max,
    /// truncated. For example, 0.5 of 200 gives 100. With a maximum of 0, 100f/0 is infinity, so
    /// the result is 0 and is raised to 10. Set_PrograssBar then snaps the slider to the exact
    /// count.
    /// </summary>
    public void Update()
    {
        if (m_hslSolNum.value != m_fOldTrainingValue)
        {
            int changeResult = (int)(m_hslSolNum.value * 100f / (100f / m_nMaxUpgrade_Num));

            if (changeResult % 1 == 0)
            {
                m_nUpgrade_Num = changeResult;

                if (m_nUpgrade_Num < 10)
                    m_nUpgrade_Num = 10;

                m_fOldTrainingValue = m_hslSolNum.value;

                Set_PrograssBar(m_nUpgrade_Num);

                After_SolInfo();
                Set_NeedItemNum();
            }
        }
    }

    /// <summary>
    /// Opens the item picker filtered by the resource id in the button data, and gives it
    /// CheckItemUse as its check callback.
    /// </summary>
    void OnClickBuyResource(UITextButton obj)
    {
        int kind = (int)obj.data;
 
        DLG_CustomUserItem dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
        if (dlg != null)
        {
            dlg.SetItemListResource(kind);
            dlg.CheckItemUse = CheckItemUse;
        }
    }

    /// <summary>
    /// Returns false when Item_Total_Manager has an entry for the kind, and true when it has none.
    /// </summary>
    bool CheckItemUse(long kind)
    {
        Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value(kind);
        if (info != null)
            return false;

        return true;
    }

    void CloseProcess(object obj)
    {
        DLG_CustomUserItem dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);

        if (dlg != null)
        {
            dlg.Close();
        }
    }

    /// <summary>
    /// Returns the kind computed in InitData. It is 0 before InitData has run.
    /// </summary>
    public int GetSelNextSolKind()
    {
        return m_nNext_SolKind;
    }
}
