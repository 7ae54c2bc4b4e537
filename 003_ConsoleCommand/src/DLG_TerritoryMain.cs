/*
 * Builds and runs the territory main screen: it binds the background, cloud, forest and soldier
 * widgets, creates one sub-dialog per territory cell from a cached prefab, places the expansion
 * forest areas, and starts the assembly area, resident, soldier academy, ferry, factory and
 * colosseum helpers. The framework calls OnInitComponent first, which sizes the root widget and
 * binds controls. OnInitData then sends guild and mail requests, initializes the helpers and
 * registers event buttons. OnEnter places seals, starts cell creation once and lays out
 * backgrounds, while OnClose resets the init flags. Cell state lives in m_arrCellData, which is
 * indexed by 1-based cell position. Both InitializeFactory and Create_Cell push building textures
 * to the factory helper, so the result does not depend on which of them runs first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using Teldetec.Framework.Stage;
using UI;
using Global;


public partial class DLG_TerritoryMain : Form, IUpdateable, IDragInertiaPanel
{
    private const float TouchPressTime_BuildingInfo = 0.2f;

    private const int UPDATE_UNIT_CNT = 5;

    /// <summary>
    /// Indexed by 1-based cell position, so slot 0 is never written and cells skipped for missing
    /// data or a zero X also stay null; Create_Cell stores cell index i at slot i + 1.
    /// </summary>
    CellControl[] m_arrCellData;

    UIBaseFileManager lFile;

    Texture2D m_texBG;

    UITexture m_dtBG;
    UITexture m_DT_Cloud;
    UITexture m_DT_Cloud2;
    UITexture m_dt_Soldier_Walk_1;
    UITexture m_dt_Soldier_Walk_2;
    UITexture m_dtAltar_Effect;
    UITexture m_dtTree;

    UITextButton m_btBG;
    UITexture[] m_dtForest;
    UISprite[] m_dtForestSeal;
    UITextButton[] m_btForest;
    /// <summary>
    /// Unlock effect handles, one per forest slot; Set_CellSeal creates each one lazily and keeps
    /// it, so repeated calls never stack a second effect on the same slot.
    /// </summary>
    BaseEffect[] m_btForestSeal;

    UITexture m_dtBG2;
    UITexture m_dtBG3;

    BaseEffect[] m_beEffect;
    SortedDictionary<int, BaseEffect> m_sdBD_UpgradeEffect;
    BaseEffect m_beJobPay;

    /// <summary>
    /// Cached cell count used as the loop bound when the soldier academy and factory helpers scan
    /// building indices 0 to count - 1.
    /// </summary>
    int m_nCellNum;

    public bool m_bNotify;
    Vector3 devicePosition = Vector3.zero;

    public DLG_TerritoryMain()
    {		
        // One extra slot so that the highest 1-based cell position, equal to the count, is a valid
        // index.
        m_arrCellData = new CellControl[Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count() + 1];

        lFile = NrTSingleton<UIBaseFileManager>.Instance;

        // Set_CellSeal indexes these four-slot arrays with 0 to expansion count - 1, so the
        // expansion count must not exceed four.
        m_dtForest = new UITexture[4];
        m_dtForestSeal = new UISprite[4];
        m_btForest = new UITextButton[4];
        m_btForestSeal = new BaseEffect[4];

        m_beEffect = new BaseEffect[Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count() + 1];

        m_sdBD_UpgradeEffect = new SortedDictionary<int, BaseEffect>();

        m_nCellNum = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count();
        // Holds the two colosseum soldier object ids; a value of 0 means no unit is live in that
        // slot, and IntializeColosseum relies on this.
        m_ColosseumUnit = new long[2];
    }
    #region fixed var

    public bool m_bShowAllBuildingInfo = false;
    public bool m_bShowFunctionBtn = false;

    private float m_CollectCheckTime = 0.0f;
    long m_nAllGuildSupportCheckTime = 0;
    long m_nColosseumCheckTime = 0;
    long m_nUpdateDelay = 0;

    #endregion

    #region Manager
    public AssemblyAreaManager assemblyAreaManager;
    public ResidentManager residentManager;
    public SoldierAcademyManager soldierAcademyManager;
    public FerryManager ferryManager;
    public FactoryManager factoryManager;
    #endregion

    #region colosseum
    long[] m_ColosseumUnit;
    #endregion
    /// <summary>
    /// Prefab cache keyed by sub-dialog path: Load_SubDLG calls Resources.Load once per path and
    /// then instantiates copies, so all cells of one type share a prefab; whatever the load returns
    /// is stored, including a null result.
    /// </summary>
    Dictionary<string, GameObject> cellPrefab_Dic = new Dictionary<string, GameObject>();
    List<BaseEffect> backGroundEffect = new List<BaseEffect>();
    bool hasPresetData;
    int presetData;
    SelectionObjectEffect currentSelectEffect;
    public CellControl[] GetTerritoryCellData() { return m_arrCellData; }
    /// <summary>
    /// Set true only as the last step of OnInitData and cleared in OnClose, so a true value means
    /// every init step above has already run.
    /// </summary>
    public bool TerritoryInitEnd { get; private set; }

    /// <summary>
    /// Size in UI units given to the root container; the anchors and cell transforms set later are
    /// relative to this widget.
    /// </summary>
    int width = 4800;
    int height = 2700;

    UIWidget buildGorup_Widget;
    MainBottom_Dlg mainBottom_dlg;
    /// <summary>
    /// The root widget is fetched and resized only while the field is null, so a second call keeps
    /// the first binding; SetControl still rebinds its widgets on every call.
    /// </summary>
    public override void OnInitComponent()
    {
        container.isFormBg = false;
        uiType = Form.UI_TYPE.STANDALONE;

        if (buildGorup_Widget == null)
        {
            buildGorup_Widget = dataBindContext.Get<UIWidget>("RootContainer");
            buildGorup_Widget.width = width;
            buildGorup_Widget.height = height;
        }
        SetControl();
    }

    public override void OnInitData()
    {
        // These requests go out before the helpers are built; nothing in this method waits for
        // their replies.
        NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_SUPPORT_INFO_GET_REQ(false);
        NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_SUGGESTION_INFO_REQ();
        NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
        NrTSingleton<ThiefManager>.Instance.Make_ReservationThief(this);

        // InitializeFactory reads m_arrCellData, which may still be empty here because cells are
        // built later by the coroutine started in OnEnter; Create_Cell covers that case by setting
        // the factory texture itself once factoryManager exists.
        InitializeAssemblyArea();
        InitializeResident();
        InitializeSoldierAcademy();
        InitializeFerry();
        InitializeFactory();
        IntializeColosseum();

        ShowWarning();	// 이용제한
        ShowCharacterNoti();

        InitEvent();

        // Each call maps an event code string to a callback; the five codes hideout00 to hideout04
        // all route to ShowRaidEvent.
        Event_Dlg.SetEventButton(NrTSingleton<OpenEventManager>.Instance.GetEventCode(), ShowOpenEvent);
        Event_Dlg.SetEventButton(NrTSingleton<GrowthEventManager>.Instance.GetEventCode(), ShowGrowthEvent);
        Event_Dlg.SetEventButton(NrTSingleton<GrowthEvent2Manager>.Instance.GetEventCode(), ShowGrowthEvent2);
        Event_Dlg.SetEventButton(Christmas_Daily_RewardManager.GetEventCode(), ShowChristmasEvent);
        Event_Dlg.SetEventButton(NrTSingleton<PickupGachaEventManager>.Instance.GetEventCode(), ShowPickupGachaEvent);
        Event_Dlg.SetEventButton("event_board", ShowNaverSDKEvent);
        Event_Dlg.SetEventButton("hideout00", this.ShowRaidEvent);
        Event_Dlg.SetEventButton("hideout01", this.ShowRaidEvent);
        Event_Dlg.SetEventButton("hideout02", this.ShowRaidEvent);
        Event_Dlg.SetEventButton("hideout03", this.ShowRaidEvent);
        Event_Dlg.SetEventButton("hideout04", this.ShowRaidEvent);
		Event_Dlg.SetEventButton("Exchange_shop2", ShowExchange_shop2);
        TerritoryInitEnd = true;
    }

    /// <summary>
    /// If the event dialog is still waiting it shows a message box and sends no request; otherwise
    /// it asks the raid system for raid info. The event dialog must already be registered with the
    /// UI manager, because its flag is read without a null check.
    /// </summary>
    public void ShowRaidEvent()
    {
        Event_Dlg eventDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Event_Dlg>( G_ID.EVENT_DLG );

        if( eventDLG.IS_WAIT_EVENT )
        {
            string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox( "2" );		// 이벤트를 확인하는 중입니다. 잠시만 기다려주세요.
            string message = NrTSingleton<TableText>.Instance.GetTextByNotify( "910" );		// 이벤트 보상이 없습니다.

            MsgBoxUI.CreateOnce( title, message );
        }
        else
        {
            Debug.LogError( "ShowRaidEvent()" );

            RaidSystem.Instance.GetRaidInfo();
        }
    }

    public override void OnShow()
    {
        // The camera gets the background texture size, so m_dtBG must already be bound by
        // SetControl before the form is shown.
        MonoBehaviour_Singleton<CameraMgr>.Instance.SetTerritoryCamHandler(this.m_dtBG.width, this.m_dtBG.height);
        if (mainBottom_dlg != null)
        {
            mainBottom_dlg.isVisableMenu = true;
        }
    }

    public override void OnHide()
    {
        if (mainBottom_dlg != null)
        {
            mainBottom_dlg.isVisableMenu = false;
        }

        // The resident helper is dereferenced without a check, so OnInitData, which always
        // constructs it, must have run before the form is hidden.
        residentManager.Clear();
    }

    /// <summary>
    /// Seals are placed first and the cell coroutine next. SetLocation runs last, after each
    /// Create_Cell has run up to its first yield.
    /// </summary>
    public override void OnEnter()
    {
        Set_CellSeal();

        m_dtAltar_Effect = dataBindContext.Get<UITexture>("DT_Altar_Effect");
        // The altar effect widget is looked up again on every enter and moved to a fixed position,
        // so any change to its position made elsewhere is overwritten.
        m_dtAltar_Effect.transform.localPosition = new Vector3(-733, 920, 0);
        NrTSingleton<NrTableRecruitPubNotifyManager>.Instance.NotifyCheck = false;

        // initCell is also set inside Set_CellData_Async and is never cleared in OnClose, so cells
        // are built once per form instance; later enters reuse them.
        if (initCell == false)
        {
            StartCoroutine(Set_CellData_Async());
        }

        // StartCoroutine runs each coroutine up to its first yield, so by this point every cell
        // sub-dialog is instantiated and layered, while its buttons and images are set on the next
        // frame.
        SetLocation();
    }

    /// <summary>
    /// Clearing assemblyInitComplete lets the next OnInitData rebuild the assembly area.
    /// ferryManager is cleared but kept, so InitializeFerry will not construct a new one.
    /// </summary>
    public override void OnClose()
    {
        assemblyInitComplete = false;
        TerritoryInitEnd = false;
        ferryManager.Clear();
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Binds widgets by name from the form's data context; each name must exist in the form prefab,
    /// because the results are used without null checks.
    /// </summary>
    void SetControl()
    {
        m_dtBG = dataBindContext.Get<UITexture>("DrawTexture_BG");
        m_btBG = dataBindContext.Get<UITextButton>("BT_BG");
        m_btBG.onClick.Add(new EventDelegate(OnBGButton));

        m_DT_Cloud = dataBindContext.Get<UITexture>("DT_Cloud");
        // Only the z value is replaced; the x and y set in the prefab are kept.
        m_DT_Cloud.mainTexture = (Texture2D)Teldetec.Memory.ResourceCache.LoadFromResources("Texture/Territory/territory_cloud_up");
        m_DT_Cloud.transform.localPosition = new Vector3(m_DT_Cloud.transform.localPosition.x
                                                        , m_DT_Cloud.transform.localPosition.y
                                                        , -7);

        m_DT_Cloud2 = dataBindContext.Get<UITexture>("DT_Cloud2");
        m_DT_Cloud2.mainTexture = (Texture2D)Teldetec.Memory.ResourceCache.LoadFromResources("Texture/Territory/territory_cloud_down");
        // The lower cloud starts hidden.
        m_DT_Cloud2.gameObject.SetActive(false);

        m_dt_Soldier_Walk_1 = dataBindContext.Get<UITexture>("DT_Soldier_Walk1");
        m_dt_Soldier_Walk_1.gameObject.transform.localPosition = new Vector3(-1251, 238);

        m_dt_Soldier_Walk_2 = dataBindContext.Get<UITexture>("DT_Soldier_Walk2");
        m_dt_Soldier_Walk_2.gameObject.transform.localPosition = new Vector3(-934, 467);

        m_dtTree = dataBindContext.Get<UITexture>("DT_Tree");
        // Binds the four numbered forest slots (DT_Forest0 to DT_Forest3 and their buttons and
        // seals) and hides them; Set_CellSeal decides which of them to show.
        for (int i = 0; i < m_dtForest.Length; i++)
        {
            m_dtForest[i] = dataBindContext.Get<UITexture>(string.Format("DT_Forest{0}", i));
            m_btForest[i] = dataBindContext.Get<UITextButton>(string.Format("BT_Forest{0}", i));
            m_dtForestSeal[i] = dataBindContext.Get<UISprite>(string.Format("DT_ForestSeal{0}", i));
            m_dtForest[i].gameObject.SetActive(false);
            m_btForest[i].gameObject.SetActive(false);
        }

        m_dtBG2 = dataBindContext.Get<UITexture>("DrawTexture_BG2");

        // The cloud base texture comes from the asset bundle at territory/territory_cloud_base and
        // not from Resources, unlike the two cloud layers above.
        string strSub = string.Empty;
        strSub = string.Format("territory/{0}", (string)"territory_cloud_base");
        BundleDownload(m_dtBG2, strSub);
        m_dtBG2.transform.localPosition = new Vector3(m_dtBG2.transform.localPosition.x
                                                        , m_dtBG2.transform.localPosition.y
                                                        , -81);


        m_dtBG3 = dataBindContext.Get<UITexture>("DrawTexture_BG3");
    }

    void SetLocation()
    {
        SetBackGround();
        Vector3 v = m_DT_Cloud2.transform.localPosition;

        SetMovingCloud();

        // Runs only while the static destroyCastle flag is set and the castle fire end time is
        // still in the future. The old effect is removed and nulled before ShowDestroyCastle, so
        // at most one burning effect exists.
        if (DLG_TerritoryMain.destroyCastle && NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime() > Plugin_Common.GetCurTime()) //territory 실행되고 성불탄후 데러올경우
        {
            BaseEffectManager.GetInstance().RemoveInstantEffect(destroyCastleEffect);
            destroyCastleEffect = null;
            ShowDestroyCastle();
            NrTSingleton<UserData>.Instance.CastleWall.ClearTerrotoryMain();
        }
    }
    /// <summary>
    /// The background path is Texture/Territory/ plus the season's path; if loading fails, the
    /// previous texture stays and only a warning is logged.
    /// </summary>
    public void SetSeasonBackGround()
    {
        string strSubBg = @"Texture/Territory/";
        string path = NrTSingleton<SeasonManager>.Instance.GetSeasonPath();
        m_texBG = (Teldetec.Memory.ResourceCache.LoadFromResources(strSubBg + path)) as Texture2D;
        if (m_texBG != null)
        {
            m_dtBG.mainTexture = m_texBG;
        }
        else
        {
            Debug.LogWarning("NULL~~!!!");
        }

        // Only winter sets the BG3 overlay texture and moves it to z -14.5; in other seasons BG3
        // keeps whatever it already had.
        if (NrTSingleton<SeasonManager>.Instance.GetSeason() == (int)eSEASON_TYPE.SEASON_WINTER)
        {
            Texture2D texBG = (Teldetec.Memory.ResourceCache.LoadFromResources(strSubBg + "Winter2_BG")) as Texture2D;
            if (texBG != null)
            {
                m_dtBG3.mainTexture = texBG;
            }
            else
            {
                Debug.LogWarning("NULL~~!!!");
            }
            m_dtBG3.transform.localPosition = new Vector3(m_dtBG3.transform.localPosition.x
                                                            , m_dtBG3.transform.localPosition.y
                                                            , -14.5f);
        }
    }

    /// <summary>
    /// Opens the restriction dialog only when the warning count is positive and the dialog is not
    /// already open. The count is cast to byte, so a value of 256 reaches SetRestriction as 0.
    /// </summary>
    public void ShowWarning()
    {
        int warning = NrTSingleton<UserData>.Instance.Restrict.GetWarning();
        if (warning > 0)
        {
            Dlg_Restriction dlg_Resriction = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Dlg_Restriction>(G_ID.DLG_RESTRICTION);
            if (dlg_Resriction == null)
            {
                dlg_Resriction = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Dlg_Restriction>(G_ID.DLG_RESTRICTION);
                dlg_Resriction.SetRestriction((byte)warning, 0);
            }
        }
    }

    public void ShowCharacterNoti()
    {
        NrTSingleton<UserData>.Instance.SendLoginEnter();
        NrTSingleton<UserData>.Instance.Notify.CheckCharacterNotify();
    }

    /// <summary>
    /// Collects ranking events whose group is 0 and registers each code with OnClickEventDetail,
    /// passing the code itself as the callback argument.
    /// </summary>
    void InitEvent()
    {
        List<string> list = new List<string>();

        Dictionary<int, DataRankingEvent> table = NrTSingleton<TableRankingEvent>.Instance.GetTable();
        foreach (DataRankingEvent info in table.Values)
        {
            if (info.group != 0) continue;

            list.Add(info.eventCode);
        }

        for (int i = 0; i < list.Count; ++i)
        {
            Event_Dlg.SetEventButton(list[i], OnClickEventDetail, list[i]);
        }
    }

    /// <summary>
    /// Returns at once when ranking events are not allowed. The argument must be the event code
    /// string registered in InitEvent, because it is cast directly.
    /// </summary>
    void OnClickEventDetail(object obj)
    {
        if (NrTSingleton<ContentLimitManager>.Instance.CanEventRanking() == false) return;

        string eventCode = (string)obj;
        TsLog.Log("OnClickEventDetail " + eventCode);

        DLG_EventRanking dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.EVENTRANKING_DLG) as DLG_EventRanking;
        if (dlg != null)
        {
            dlg.SetEventCode(eventCode);
        }
    }

    #region 지역
    /// <summary>
    /// Reset by OnClose and ReloginRefreshAssemblyArea; set only when InitializeAssemblyArea builds
    /// a manager.
    /// </summary>
    bool assemblyInitComplete = false;
    public bool AssemblyInitComplete
    {
        get { return assemblyInitComplete; }
    }

    /// <summary>
    /// Each early return (already built, no character with id 1, no person info, no soldiers)
    /// leaves the flag false, so a later call retries. For example, a user with no soldiers gets no
    /// new assembly manager until soldiers exist.
    /// </summary>
    public void InitializeAssemblyArea()
    {
        if (assemblyInitComplete)
            return;

        NrCharUser pkUserInfo = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
        if (pkUserInfo == null) return;

        NrPersonInfoUser user = pkUserInfo.GetPersonInfo();
        if (user == null) return;


        if (user.m_kSoldierList == null || user.m_kSoldierList.HasAnySoldier() == false)
            return;

        assemblyAreaManager = new AssemblyAreaManager();
        assemblyAreaManager.Initialize(this);
        assemblyInitComplete = true;
    }

    /// <summary>
    /// The helper is constructed once, but it is initialized only when the castle fire end time is
    /// already past; during a fire it exists but stays uninitialized.
    /// </summary>
    public void InitializeResident()
    {
        if (residentManager == null)
        {
            residentManager = new ResidentManager();
        }

        if (NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime() < Plugin_Common.GetCurTime()) //성채 불타는 시간이 아닐 경우
        {
            residentManager.Initialize(this);
        }
    }

    /// <summary>
    /// A new helper replaces the old one on every call, and then each building index 0 to
    /// m_nCellNum - 1 is checked for recruiting.
    /// </summary>
    public void InitializeSoldierAcademy()
    {
        soldierAcademyManager = new SoldierAcademyManager();
        soldierAcademyManager.Initialize(this);
        for (int i = 0; i < m_nCellNum; i++)
        {
            Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(i);
            soldierAcademyManager.CheckAndSetRecruit(building);
        }
    }

    /// <summary>
    /// Built and given the ferry state only on the first call; later calls leave the existing
    /// helper and its state unchanged.
    /// </summary>
    public void InitializeFerry()
    {
        if (ferryManager == null)
        {
            ferryManager = new FerryManager();
            ferryManager.Initialize(this);
            ferryManager.SetFerryState(Time_RewardManager.GetCheckState(), Time_RewardManager.GetLeftTime());
        }
    }

    /// <summary>
    /// The helper is created once, but every call rechecks all buildings and pushes building
    /// textures for the cells that pass IsValidCellData.
    /// </summary>
    public void InitializeFactory()
    {
        if (factoryManager == null)
        {
            factoryManager = new FactoryManager();
            factoryManager.Initialize(this);
        }

        for (int i = 0; i < m_nCellNum; ++i)
        {
            var building = Common_Building_Manager.Get_UserBuilding(i);
            factoryManager.CheckAndSetFactory(building);
            if (IsValidCellData(i))
                factoryManager.SetFactoryDrawTexture(i, m_arrCellData[i].m_dtBuildingIMG);
        }
    }
    #endregion

    #region colosseum
    /// <summary>
    /// Any live units from an earlier call are disabled and their slots zeroed first, so repeated
    /// calls never leave extra soldiers. Two soldiers are then spawned under the form, facing
    /// SouthEast and NorthWest in the attack state, and their ids are stored.
    /// </summary>
    public void IntializeColosseum()
    {
        for (int i = 0; i < 2; ++i)
        {
            if (m_ColosseumUnit[i] > 0)
            {
                NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(m_ColosseumUnit[i], false);
                m_ColosseumUnit[i] = 0;
            }
        }

        Vector3 pos = new Vector3(-1050, 300, 0);
        long id = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.ARMY_SOLDIER, container.formUI.transform, pos, 12));
        NrTSingleton<tk2dManager>.Instance.SetDirection(id, tk2dManager.Tk2dObject.eDirection.SouthEast);
        NrTSingleton<tk2dManager>.Instance.SetState(id, tk2dManager.Tk2dObject.eState.attack);
        m_ColosseumUnit[0] = id;

        pos = new Vector3(-970, 260, 0);
        id = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.ARMY_SOLDIER, container.formUI.transform, pos, 12));
        NrTSingleton<tk2dManager>.Instance.SetDirection(id, tk2dManager.Tk2dObject.eDirection.NorthWest);
        NrTSingleton<tk2dManager>.Instance.SetState(id, tk2dManager.Tk2dObject.eState.attack);
        m_ColosseumUnit[1] = id;
    }

    #endregion

    /// <summary>
    /// Clearing the flag first bypasses the guard at the top of InitializeAssemblyArea, which
    /// forces a rebuild.
    /// </summary>
    public void ReloginRefreshAssemblyArea()
    {
        assemblyInitComplete = false;
        InitializeAssemblyArea();
    }

    //CELL 1~8까지 세팅한다.
    public void Set_CellSeal()
    {
        // Expansion ids are 1-based and map to forest slot i. A sealed area hides its forest. An
        // open area shows its forest and an OnUnLock button carrying the id, with a lock sprite.
        // For example, with a limit level of 5 and a building 1 level of 6, the sprite turns
        // transparent and the unlock effect appears.
        for (int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Expansion_Count(); i++)
        {
            if (Common_Building_Manager.IsSealArea(i + 1))
            {
                m_dtForest[i].gameObject.SetActive(false);
                m_btForest[i].gameObject.SetActive(false);
                m_dtForestSeal[i].spriteName = "Win_T_Transparant";
            }
            else
            {
                m_dtForest[i].gameObject.SetActive(true);
                m_btForest[i].gameObject.SetActive(true);

                m_btForest[i].Click = OnUnLock;
                m_btForest[i].data = i + 1;
                m_dtForestSeal[i].spriteName = "Win_I_LockBuild";

                if (Territory_Total_Manager.Get_Instance().Get_Expansion_LimitLV(i + 1) <= Common_Building_Manager.Get_Building_Level(1))
                {
                    m_dtForestSeal[i].spriteName = "Win_T_Transparant";
                    if (m_btForestSeal[i] == null)
                    {
                        Vector3 vecac = Vector3.zero;
                        // Given an infinite duration, so the effect stays until it is removed
                        // elsewhere; it is created only while its slot is null.
                        m_btForestSeal[i] = BaseEffectManager.GetInstance().CreateUnit(m_dtForestSeal[i].gameObject, m_dtForestSeal[i].gameObject, "fx_ui_unlock", float.PositiveInfinity, vecac);
                        m_btForestSeal[i].SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);
                        m_btForestSeal[i].SetLocalScale(0.1f, 0.1f, 0.1f);
                    }
                }
                Vector3 v;
                v = new Vector3();

                // Table coordinates are placed with y negated, and the forest and its button get
                // different z values.
                v.x = Territory_Total_Manager.Get_Instance().Get_Expansion_Area_PosX(i + 1);
                v.y = Territory_Total_Manager.Get_Instance().Get_Expansion_Area_PosY(i + 1);
                m_dtForest[i].transform.localPosition = new Vector3(v.x, -v.y, -2);
                m_btForest[i].transform.localPosition = new Vector3(v.x, -v.y, -3);
                // The seal sprite is reparented under the forest texture and centred on it, so it
                // follows the forest's position.
                m_dtForestSeal[i].transform.parent = m_dtForest[i].transform;
                m_dtForestSeal[i].transform.localPosition = Vector3.zero;
                m_dtForest[i].width = Territory_Total_Manager.Get_Instance().Get_Expansion_Area_Width(i + 1);
                m_dtForest[i].height = Territory_Total_Manager.Get_Instance().Get_Expansion_Area_Height(i + 1);
                m_btForest[i].width = Territory_Total_Manager.Get_Instance().Get_Expansion_Area_Width(i + 1);
                m_btForest[i].height = Territory_Total_Manager.Get_Instance().Get_Expansion_Area_Height(i + 1);

                UIWidget m_dtForest_UIWidget = m_dtForest[i].GetComponent<UIWidget>();
                // Both widgets are anchored to the root container widget at their current local
                // positions.
                SetAnchors(ref m_dtForest_UIWidget, buildGorup_Widget.transform, m_dtForest[i].transform.localPosition, m_dtForest[i].name);

                UIWidget m_btForest_UIWidget = m_btForest[i].GetComponent<UIWidget>();
                SetAnchors(ref m_btForest_UIWidget, buildGorup_Widget.transform, m_btForest[i].transform.localPosition, m_btForest[i].name);

                // The bundle path is the expansion path plus the season suffix, so each season
                // loads a different forest texture.
                string strSub = Territory_Total_Manager.Get_Instance().Get_Expansion_BundlePath(i + 1);
                strSub = string.Format("{0}{1}", strSub, NrTSingleton<SeasonManager>.Instance.GetSeasonBundlePath());
                BundleDownload(m_dtForest[i], strSub);
            }
    }

    }
    /// <summary>
    /// Synchronous alternative to the coroutine path. It skips cells with no data, an index of 47
    /// or more, or a zero X. It does not set m_bLoadComplete or factory textures.
    /// </summary>
    public void Set_CellData()
    {
        /*
         자동 라인별로 배치된 셀들을  좌상에서 우하로 UI를 순차적으로 쌓는 구조 입니다.
         상측 대각선에 배치된 건물들은 가장먼저등록된 레이어가 가장 하단으로 가게 됩니다.

         즉,  광장 -> 요새 패턴 으로 처리된다면 요새가 가장 위의 레이어를 차지하게 됩니다.*/

        Territory_Cell celldata = null;
        Vector3 v3CellPos = new Vector3();

        string strSubDlgPath = string.Empty;
        for (int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); i++)
        {
            celldata = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Value(i + 1);
            if (celldata == null || celldata.m_i32Cell_Index >= 47 || celldata.m_i32Cell_X == 0)
                continue;

            CellControl Cell = new CellControl();
            Cell.m_i16CellType = celldata.m_i16Cell_Type;
            Cell.m_nCellpos = i + 1;

            Cell.m_v3CellVector.x = celldata.m_i32Cell_X;
            Cell.m_v3CellVector.y = -celldata.m_i32Cell_Y;
            v3CellPos.x = celldata.m_i32Cell_X;
            v3CellPos.y = -celldata.m_i32Cell_Y;

            // v3CellPos is reused across the loop, so z keeps falling: the first placed cell gets
            // -1, the second -2, and so on; skipped cells do not lower it.
            v3CellPos.z--;

            strSubDlgPath = string.Format("Territory/DLG_territory_CELLTYPE{0}", celldata.m_i16Cell_Type.ToString());
            Load_SubDLG(Cell, celldata.m_i16Cell_Type, strSubDlgPath, v3CellPos);
            m_arrCellData[i + 1] = Cell;

            SetShowLayer_SubDLG(i + 1, 100, false);
            Set_CustomButton(i + 1, true);

            Set_ButtonFunc(i + 1);
            Set_General_Button(i + 1);
            Set_PanelImage(i + 1);

        }
    }
    #region async create territory cell
    bool initCell = false;
    /// <summary>
    /// Starts one Create_Cell per cell index, then waits until the content limit data is
    /// initialized before marking the main frame as shown and opening the HUD.
    /// </summary>
    public IEnumerator Set_CellData_Async()
    {
        if (initCell == false)
        {
            for (int i = 0; i < Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count(); i++)
            {
                StartCoroutine(Create_Cell(i));
            }

            initCell = true;
        }

        yield return new WaitUntil(() =>
        {
            bool v = true;
            return NrTSingleton<ContentLimitManager>.Instance.isInitData == v;
        });

        UnityForms.ShowFormBehaviour.mainFrameShowEnd = true;
        MonoBehaviour_Singleton<UIMgr>.Instance.Open<Hud_Dlg>(G_ID.HUD);

        yield return true;
    }

    /// <summary>
    /// Works in two phases split by a yield: the first frame loads and layers the sub-dialog, and
    /// the next frame sets buttons and images and marks the cell loaded. Cells with no data or a
    /// zero X create nothing, so their slot stays null. Unlike Set_CellData, there is no index-47
    /// check and z is always 0.
    /// </summary>
    IEnumerator Create_Cell(int _index)
    {
        Territory_Cell l_cCellData = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Value(_index + 1);

        if (l_cCellData == null || l_cCellData.m_i32Cell_X == 0)
        {
        }
        else
        {
            CellControl l_cCellControl = new CellControl();
            l_cCellControl.m_i16CellType = l_cCellData.m_i16Cell_Type;
            l_cCellControl.m_nCellpos = _index + 1;

            l_cCellControl.m_v3CellVector.x = l_cCellData.m_i32Cell_X;
            l_cCellControl.m_v3CellVector.y = -l_cCellData.m_i32Cell_Y;

            Vector3 l_v3Cellpos = new Vector3(l_cCellData.m_i32Cell_X, -l_cCellData.m_i32Cell_Y, 0);
            string l_strSubDlgPath = string.Format("Territory/DLG_territory_CELLTYPE{0}", l_cCellData.m_i16Cell_Type.ToString());

            Load_SubDLG(l_cCellControl, l_cCellData.m_i16Cell_Type, l_strSubDlgPath, l_v3Cellpos);
            m_arrCellData[_index + 1] = l_cCellControl;

            SetShowLayer_SubDLG(_index + 1, 100, false);

            yield return true;

            Set_CustomButton(_index + 1, true);
            Set_ButtonFunc(_index + 1);
            Set_General_Button(_index + 1);
            Set_PanelImage(_index + 1);
            l_cCellControl.m_bLoadComplete = true;
            // Covers cells that finish after InitializeFactory has already run, so they still get
            // their factory texture.
            if (factoryManager != null)
            {
                factoryManager.SetFactoryDrawTexture(l_cCellControl.m_nCellpos, l_cCellControl.m_dtBuildingIMG);
            }
        }
        yield return true;
    }
    #endregion

    #region async create territory cell
    /// <summary>
    /// Instantiates the cell's prefab under the form, hides layers 1 to 14, clears all 16 create
    /// flags, builds layers 0 and 1, and then hands off to the loader for the cell type.
    /// </summary>
    private void Load_SubDLG(CellControl a_cCellData, int a_nCellType, string a_strDLGpath, Vector3 a_v3CellPos)
    {
        // 셀타입13 : 축제광장 : 사용안함

        if (a_nCellType == 13)
            return;

        // The first request for a path loads it and adds it to the cache; later requests for the
        // same path reuse the stored prefab.
        GameObject originGo = null;
        if (cellPrefab_Dic.ContainsKey(a_strDLGpath) == true)
        {
            originGo = cellPrefab_Dic[a_strDLGpath];
        }
        else
        {
            originGo = Resources.Load("UI/" + a_strDLGpath) as GameObject;
            cellPrefab_Dic.Add(a_strDLGpath, originGo);
        }
        GameObject go = UnityEngine.Object.Instantiate(originGo, Vector3.zero, Quaternion.identity) as GameObject;
        go.AddComponent<IndexView>().cellIndex = a_cCellData.m_nBD_Index;
        // SetParent with false keeps the prefab's local values instead of preserving its world
        // position.
        go.transform.SetParent(container.formUI.transform, false);
        go.transform.localScale = new Vector3(1, 1, 1);

        a_cCellData.templateCellGo = go;
        SetLocalTransform(buildGorup_Widget.transform, a_cCellData.templateCellGo, a_v3CellPos);

        // Layer flags are indexed 0 to 15, so m_bCreateLayer must hold at least 16 entries.
        for (int i = 1; i < 15; i++)
        {
            a_cCellData.SetLayer(i, false);
        }

        for (int j = 0; j < 16; j++)
        {
            a_cCellData.m_bCreateLayer[j] = false;
        }

        Set_Layer0(a_cCellData);
        Set_Layer1(a_cCellData);

        // Types 1 to 23 each have their own loader; any other type keeps only layers 0 and 1.
        switch (a_nCellType)
        {
            case 1: Set_LoadType1(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 2: Set_LoadType2(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 3: Set_LoadType3(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 4: Set_LoadType4(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 5: Set_LoadType5(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 6: Set_LoadType6(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 7: Set_LoadType7(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 8: Set_LoadType8(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 9: Set_LoadType9(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 10: Set_LoadType10(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 11: Set_LoadType11(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 12: Set_LoadType12(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 13: Set_LoadType13(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 14: Set_LoadType14(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 15: Set_LoadType15(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 16: Set_LoadType16(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 17: Set_LoadType17(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 18: Set_LoadType18(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 19: Set_LoadType19(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 20: Set_LoadType20(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 21: Set_LoadType21(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 22: Set_LoadType22(a_cCellData, a_nCellType, a_v3CellPos); break;
            case 23: Set_LoadType23(a_cCellData, a_nCellType, a_v3CellPos); break;
            default: break;
        }
    }
    #endregion
    /// <summary>
    /// Reads the position from the first touch if it has just begun, or from a left mouse press; in
    /// every case it then calls Set_Visible_Button.
    /// </summary>
    private void OnBGButton()
    {
        Vector3 pos = Vector3.zero;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                pos = (Vector3)touch.position;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Vector3 temp = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            temp.z = 0;
            pos = temp;
        }

        Set_Visible_Button();
    }

    int userBuildingLength;
    StringBuilder strEffectKey = new StringBuilder();

    #region NightHawk_Task
    /// <summary>
    /// Cell positions are 1-based, so a value of 0 cannot match any real cell.
    /// </summary>
    int ferry_CellPos = 0;
    int blacksmith_CellPos = 0;

    // 지휘소 처리
    int staffOffice_CellPos = 0;

    int dock_CellPos = 0;

    int generalOffice_CellPos = 0;

    int pub_CellPos = 0;
    #endregion
    #region OverWrite
    bool bNeedActionTriggerStart = true;
    bool bDontNeedOpenDailyReward = false;
    #endregion

    float lastTouchPressTime;
    int lastUpdateIndex;
    float lastMediCheckTime = 0.0f;

    /// <summary>
    /// Static, so the flag is shared by all instances and survives the form closing; SetLocation
    /// reads it on every enter.
    /// </summary>
    static bool destroyCastle = false;

    private static System.Action xu;    //공성전 땜에 추가 -> 건물 종류가 차후에 늘어날수 있어 부득이하게 이방식을 사용
    /// <summary>
    /// Static effect handle that SetLocation removes and nulls before calling ShowDestroyCastle.
    /// </summary>
    private static BaseEffect destroyCastleEffect = null;
}
