/*
 * Drives the world map screen. It owns the tiled background and the hex map, creates the player's
 * castle widget and the popup menus once, and each frame turns camera drags into area requests to
 * WorldCellManager. Update watches the territory camera's touch state. Once the view has moved
 * more than CheckLocationTh it sends a centre move; when the view settles for a few frames, or on
 * the first load after OnInitData, it asks for a full refresh. m_cur_location, m_before_location
 * and m_center_cellpos are shared by Update, the tween helpers and OnInitData. Castle effects are
 * keyed by kind, owner id and index through one shared StringBuilder, which lets DrawEffect skip
 * duplicates and RemoveEffect find them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Teldetec.Memory;

using Protocol;
using PROTOCOL;

using Protocol.Plugin;
using Protocol.Plugin.Define;

public partial class World_Main_Dlg : Form, IUpdateable
{
    /// <summary>
    /// Gives the full map extent from the static mapWidth and mapHeight fields, which are
    /// initialised to 120000 each.
    /// </summary>
    public Vector2 GetSize()
    {
        return new Vector2((float)mapWidth, (float)mapHeight);
    }

    private const float WORLD_MAX_ZVALUE = -95f;

    // The guild castle and resource marker pools that UseOff_GuildBuilding walks by index: no table,
    // constant or packet sizes them, and the pools start empty and grow on demand, so no entry is
    // sure to exist.
    public const uint MAX_GUILD_CASTLE = 0;
    public const uint MAX_GUILD_RESOURCE = 0;

    /// <summary>
    /// Map size in client units. Half of each (60000) is the origin offset in both Convert_
    /// methods, and OnShow passes both values to the territory camera handler setup.
    /// </summary>
    public static int mapWidth = 120000;
    public static int mapHeight = 120000;


    const float LOAD_DELAY = 0.2f;

    /// <summary>
    /// Distance in client units the view must drift from m_before_location before Update sends a
    /// centre move. m_before_location only moves when this is passed, so small moves add up: drifts
    /// of 30 and then 30 more give a distance of 60 and trigger it.
    /// </summary>
    private const float CheckLocationTh = 50.0f;
    private float m_lastMoveTime = 0;

    private const float lastTeleportCheckTimeInterval = 0.3f;
    private const float lastEnthroneCheckTimeInterval = 0.5f;
    private const float lastEnthroneCatapultAttackTimeInterval = 0.5f;
    private const float lastNpcEventCheckTimeInterval = 1f;

    /// <summary>
    /// Last centre sent to WorldCellManager. Update's settle path and MoveTwenEnd store server
    /// coordinates here, while Update's move path stores the client camera position.
    /// </summary>
    public Vector2 CenterCellPos
    {
        get { return m_center_cellpos; }
        set { m_center_cellpos = value; }
    }

    /// <summary>
    /// Raw server coordinates of the player's territory, read straight from the territory info
    /// without the scale and centring that GetMyCastlePosition applies.
    /// </summary>
    public Vector2 TerritoryPos
    {
        get
        {
            TERRITORY_INFO kInfo = UserTerritroyManager.Get_UserTerritoryInfo();
            Vector2 kPos = new Vector2(kInfo.i32PosX, kInfo.i32PosY);
            return kPos;
        }
    }

    /// <summary>
    /// Tick at which Update next runs UpdateLeaveList; Update re-arms it with
    /// LossSecond_To_Ticks(1) each time Plugin_Common.Is_End_Time reports it reached.
    /// </summary>
    private long warInfoClientTick = 0;

    HexMap_Content m_HexMap = null;
    UITexture m_DT_World = null;
    List<World_User_SubDlg> m_list_subdlg_other_user = new List<World_User_SubDlg>();
    World_UserMenu_SubDlg m_subdlg_other_user_menu;
    World_MainUser_SubDlg m_subdlg_me;
    private DLG_World_FlagMenu m_subdlg_FlagMenu;
    World_GuildCastleMenu_SubDlg m_subdlg_guildcastle_menu = null;
    World_GuildAttackTowerMenu_SubDlg m_subdlg_guildattacktower_menu = null;
    World_GuildResourceMenu_SubDlg m_subdlg_guildresource_menu = null;
    World_GuildWareHouseMenu_SubDlg m_subdlg_guildwarehouse_menu = null;


    List<World_Hideout_SubDlg> m_list_subdlg_hideout = new List<World_Hideout_SubDlg>();
    List<World_Monster_SubDlg> m_list_subdlg_monster = new List<World_Monster_SubDlg>();
    List<World_Resource_SubDlg> m_list_subdlg_resource = new List<World_Resource_SubDlg>();
    List<World_Deco_SubDlg> m_list_subdlg_deco = new List<World_Deco_SubDlg>();
    List<World_Flag_SubDlg> m_list_subdlg_flag = new List<World_Flag_SubDlg>();
    List<World_Enthrone_SubDlg> m_list_subdlg_enthrone = new List<World_Enthrone_SubDlg>();
    List<World_Enthrone_Tile_SubDlg> m_list_subdlg_enthrone_tile = new List<World_Enthrone_Tile_SubDlg>();
    List<World_Enthrone_Catapult_SubDlg> m_list_subdlg_enthrone_catapult = new List<World_Enthrone_Catapult_SubDlg>();

    List<World_Npc_Castle_SubDlg> m_list_subdlg_NpcCastle = new List<World_Npc_Castle_SubDlg>();

    List<World_GuildArea> m_GuildAreaList = new List<World_GuildArea>();
    List<World_GuildCastle_SubDlg> m_list_subdlg_GuildCastle = new List<World_GuildCastle_SubDlg>();
    List<World_GuildAttackTower_SubDlg> m_list_subdlg_GuildAttackTower = new List<World_GuildAttackTower_SubDlg>();
    List<World_GuildResource_SubDlg> m_list_subdlg_GuildResource = new List<World_GuildResource_SubDlg>();
    List<World_GuildWareHouse_SubDlg> m_list_subdlg_GuildWareHouse = new List<World_GuildWareHouse_SubDlg>();
    //DLG
    DLG_World_EmptyMenu WorldEmptyDlg;
    DLG_World_Flag WorldFlagDlg;
    public World_General_Dlg lastWorldGeneralDlg = null;
    DLG_World_AllyUserMenu WorldAllyDlg;
    World_ResourceMenu_Dlg WorldResourceDlg;
    DLG_World_GuildBuilding WorldGuildBuildingDlg;

    //End DLG
    World_Enthrone_CapitalMenu_Dlg m_menu_EnthroneCapital = null;
    World_Enthrone_StateCastleMenu_Dlg m_menu_EnthroneStateCastle = null;
    World_Enthrone_CatapultMenu_Dlg m_menu_EnthroneCatapult = null;

    DLG_World_Npc_Castle_Menu WorldNpcCastleMenuDlg = null;

    private long m_next_update_time;
    /// <summary>
    /// View centre in client coordinates. OnInitData sets it to the castle, and Update sets it to
    /// the camera's local position when a touch ends. m_before_location holds the value last acted
    /// on, and the gap between the two drives Update.
    /// </summary>
    Vector3 m_cur_location = new Vector3();
    Vector3 m_before_location = new Vector3();
    Vector2 m_center_cellpos = new Vector2();

    Dictionary<long, long> m_mapEnthroneFlagDemolish = new Dictionary<long, long>();
    Dictionary<long, List<AllyBattleInfo>> allyBattleLeaveList = new Dictionary<long, List<AllyBattleInfo>>();
    Dictionary<long, float> allyBattleLastLeaveTime = new Dictionary<long, float>();
    List<Tuple<float, UIBasicSprite>> teleportEffectList = new List<Tuple<float, UIBasicSprite>>();
    float lastTeleportCheckTime = 0.0f;
    float lastEnthroneCheckTime = 0.0f;
    long m_lastUpdateTimeEnthroneFlag = 0;
    float lastEntthroneCatapultAttackTime = 0.0f;
    float lastNpcEventCheckTime = 0.0f;

    /// <summary>
    /// Returns Vector2.zero when no territory info exists. Otherwise the server position is scaled
    /// to client units, then shifted from a top-left corner into the centred space with a 300 by
    /// 300 box, so the result is the middle of the castle footprint.
    /// </summary>
    public Vector2 GetMyCastlePosition()
    {
        TERRITORY_INFO user_territory_info = UserTerritroyManager.Get_UserTerritoryInfo();
        if (user_territory_info == null)
        {
            return Vector2.zero;
        }

        Vector2 offset = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(user_territory_info.i32PosX, user_territory_info.i32PosY);
        return Convert_TopLeft_To_MidCenter(offset, new Vector2(300, 300));
    }
    /// <summary>
    /// Gives the stored view centre, not the live camera: during a drag it still holds the position
    /// from the last touch end or from OnInitData.
    /// </summary>
    public Vector2 Get_ScreenCenter_Position()
    {
        Vector2 vServerPos = new Vector2(m_cur_location.x, m_cur_location.y);
        return vServerPos;
    }

    /// <summary>
    /// Set by OnInitData so the next Update runs the full-refresh path at the castle and skips the
    /// move path. Update clears it only once a refresh is actually sent, so while the camera is
    /// being dragged it stays set and the refresh is retried.
    /// </summary>
    public bool m_needWorldInitFirstLoading = false;
    public bool WorldInitEnd { get; private set;}
    public bool m_IsAllLoadingEnd = false;
    private int m_updateCount = 0;
    /// <summary>
    /// Number of Update calls after the last big move before the settle refresh. The check is
    /// m_updateCount &gt; 3, so it fires on the fourth call.
    /// </summary>
    private readonly int WAITUPDATECOUNT = 3;

    public World_Main_Dlg()
    {
    }

    /// <summary>
    /// Builds the widgets this dialog keeps for its lifetime. The background is a tiled texture
    /// 125000 units square, larger than the 120000 map, and tile presses on the hex map go to
    /// OnTilePress. Each menu and the castle widget is created only while its field is null, so a
    /// second call reuses them. Menus get MENU depth and the castle gets OBJECT depth from
    /// BUFFER_ISSURE.
    /// </summary>
    public override void OnInitComponent()
    {
        uiType = UI_TYPE.INVALIDE;

        m_DT_World = NGUITools.AddChild<UITexture>(root.gameObject);
        m_DT_World.type = UIBasicSprite.Type.Tiled;
        m_DT_World.width = 125000;
        m_DT_World.height = 125000;
            
        m_HexMap = dataBindContext.Get<HexMap_Content>("HexMap");
        m_HexMap.onPressDelegate = OnTilePress;


        if (m_subdlg_other_user_menu == null)
        {
            m_subdlg_other_user_menu = World_UserMenu_SubDlg.Create();
            m_subdlg_other_user_menu.SetPosZ(BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.MENU));
        }
        
        if (WorldAllyDlg == null)
        {
            WorldAllyDlg = DLG_World_AllyUserMenu.Create();
            WorldAllyDlg.SetPosZ(BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.MENU));
        }

        if (m_subdlg_me == null)
        {
            m_subdlg_me = World_MainUser_SubDlg.Create();
            m_subdlg_me.SetPosZ(BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.OBJECT));
        }

		if (m_subdlg_FlagMenu == null)
		{
            m_subdlg_FlagMenu = DLG_World_FlagMenu.Create();
			m_subdlg_FlagMenu.SetPosZ(BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.MENU));
		}
		CreateGuildBuildingMenu();
	}
	/// <summary>
	/// Prepares the next entry to the map. m_before_location takes the old view before
	/// m_cur_location jumps to the castle. m_needWorldInitFirstLoading makes Update send a full
	/// refresh at the castle rather than a centre move. The monster and flag issuers are
	/// initialised here and cleared again in OnHide.
	/// </summary>
	public override void OnInitData()
    {
		m_needWorldInitFirstLoading = true;
		m_IsAllLoadingEnd = false;
		WorldInitEnd = true;

		m_before_location = m_cur_location;
		NrTSingleton<WorldMonsterTk2dIssuer>.Instance.Initialize();
		NrTSingleton<WorldFlagTk2dIssuer>.Instance.Initialize();

		m_cur_location = GetMyCastlePosition();
	}



    /// <summary>
    /// Hands the map size to the camera handler, then points the territory camera at
    /// m_cur_location, which OnInitData set to the castle or Update set at the last touch end. Both
    /// war managers' move lines are redrawn afterwards.
    /// </summary>
    public override void OnShow()
    {
        FocusEffect.DisableEffect();
        MonoBehaviour_Singleton<CameraMgr>.Instance.SetTerritoryCamHandler((float)mapWidth, (float)mapHeight);
        MonoBehaviour_Singleton<CameraMgr>.Instance.SetTerritoryCameraLocalPosition(m_cur_location);
        NrTSingleton<TapjoyEventManager>.Instance.Placement("world_map");

        NrTSingleton<WarManager>.Instance.RefreshMoveLine();
        NrTSingleton<OthersWarManager>.Instance.RefreshMoveLine();
    }

    /// <summary>
    /// Sends a scene-change log packet with sceneType 0 before the mail check, castle drawing and
    /// seasonal background load.
    /// </summary>
    public override void OnEnter()
    {
        var pkt = new PROTOCOL.GAME.GS_SCENE_CHANGE_LOG_NFY();
        pkt.sceneType = 0;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SCENE_CHANGE_LOG_NFY, pkt);

        // 메일 정보 갱신
        NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();

        // 영지 건설
        DrawMyCastle();
        BackGroundChange();
    }

    public override void OnClose()
    {
        // 군대 표시 라인 삭제
        NrTSingleton<WarManager>.Instance.ClearDrawLine();
        NrTSingleton<OthersWarManager>.Instance.ClearDrawLine();
    }
        
    /// <summary>
    /// Resets the map's per-visit state: move lines, the cell manager, drawn units, both issuers
    /// and the ally battle leave records. WorldInitEnd turns false until OnInitData sets it again,
    /// whereas OnClose only clears the lines.
    /// </summary>
    public override void OnHide()
    {
        NrTSingleton<WarManager>.Instance.ClearDrawLine();
        NrTSingleton<OthersWarManager>.Instance.ClearDrawLine();

        NrTSingleton<WorldCellManager>.Instance.Init();
        ClearAllUnit(); //초기화 방어

        NrTSingleton<WorldMonsterTk2dIssuer>.Instance.Clear();
        NrTSingleton<WorldFlagTk2dIssuer>.Instance.Clear();

        // 월드에서 벗어날경우 정보 삭제.
        allyBattleLeaveList.Clear();
        allyBattleLastLeaveTime.Clear();
        WorldInitEnd = false;
        WarAmbientSound.ReleaseAll();
    }

    public override void OnRefresh()
    {
    }



    /// <summary>
    /// Loads "Texture/World/" plus the season path from SeasonManager. When the load gives no
    /// Texture2D, the previous texture stays on the background and only an error is logged.
    /// </summary>
    public void BackGroundChange()
    {
        string basePath = "Texture/World/";
        string checkPath = NrTSingleton<SeasonManager>.Instance.GetWorldMapSeasonPath();

        Texture2D worldMapTexture = ResourceCache.LoadFromResources(basePath + checkPath) as Texture2D;
        if (null != worldMapTexture)
        {
            m_DT_World.mainTexture = worldMapTexture;
        }
        else
        {
            TsLog.LogError("Not Found Texture!!!! {0}", (basePath + checkPath));
        }
    }

    /// <summary>
    /// Same as BackGroundChange, but always uses the spring map whatever the current season.
    /// </summary>
    public void TutorialBackGruondChange()
    {
        string basePath = "Texture/World/";
        string checkPath = "Spring_world_map_bg";

        Texture2D worldMapTexture = ResourceCache.LoadFromResources(basePath + checkPath) as Texture2D;
        if (null != worldMapTexture)
        {
            m_DT_World.mainTexture = worldMapTexture;
        }
        else
        {
            TsLog.LogError("Not Found Texture!!!! {0}", (basePath + checkPath));
        }
    }

    /// <summary>
    /// Runs once per frame in a fixed order: bookmark moves, drag handling and area requests, then
    /// war lines, effect timers, the once-per-tick leave list, the enthrone and NPC timers, and
    /// finally the guild building UI.
    /// </summary>
    public void Update()
    {
        m_updateCount++;

        // A place asked for while the world map was open (a guild building's or a report's Go: WORLDCHECK) is
        // moved to here; the move's end asks for the units there.
        if (NrTSingleton<BookMarkManager>.Instance.WORLDCHECK)
            NrTSingleton<BookMarkManager>.Instance.WorldMapMove();

        bool isChangePos = false;
        // Moved updates the hex map and hides menus via MoveOff on every drag frame. Only Ended
        // copies the camera position into m_cur_location, so area requests follow the released
        // position rather than each drag frame.
        switch (MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.touchState)
        {
            case CameraHandler.TouchState.Began:
                break;
            case CameraHandler.TouchState.Moved:
                isChangePos = true;
                m_HexMap.UpdatePosition();
                MoveOff();
                break;
            case CameraHandler.TouchState.Ended:
                m_cur_location = MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.cam.transform.localPosition;
                isChangePos = false;
                break;
        }
        // IsStop is static, so other code can read whether the map was dragged this frame.
        IsStop = !isChangePos;

        #region OnTouch 중에 위치가 변경되면 갱신 요청을 하지 않는다.
        float dist = Vector3.Distance(m_before_location, m_cur_location);
        // Move path: the view has passed the threshold. The counter and m_lastMoveTime are reset
        // so the settle path waits for more than WAITUPDATECOUNT quiet calls.
        if (dist > CheckLocationTh && m_needWorldInitFirstLoading == false)
        {
            m_updateCount = 0;
            m_lastMoveTime = Time.realtimeSinceStartup;

            if (!isChangePos)
            {
                // The centre is turned into the top-left corner of a 100 by 100 box and scaled to
                // server units before the move notice; Convert_MidCenterTo_TopLeft shows the
                // numbers.
                Vector3 kConvPos = Convert_MidCenterTo_TopLeft(m_cur_location, new Vector3(100, 100));
                Vector3 serverPos = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(kConvPos.x, kConvPos.y);
                NrTSingleton<WorldCellManager>.Instance.NotifyCenterMove(serverPos, eWORLDMAP_DRAW_TYPE.MOVE);
                m_center_cellpos = m_cur_location;
            }
            // Open menus are hidden and the cell labels move to the new centre even while a drag
            // is still going, though the server notice above waits for the touch to end.
            SetAllHideOtherDlg();
            RefreshLebelCellPos(m_center_cellpos);

            NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();

            // Moving the baseline only here is what lets small drifts add up to the threshold.
            m_before_location = m_cur_location;
        }
        else if ((m_lastMoveTime != 0 && m_updateCount > WAITUPDATECOUNT) || m_needWorldInitFirstLoading)
        {
            // Settle path: reached after more than WAITUPDATECOUNT quiet calls following a move,
            // or at once while the first-load flag is set. m_lastMoveTime is cleared so this runs
            // once per move.
            m_updateCount = 0;
            m_lastMoveTime = 0;

            // 갱신히 멈춘 시점에 첫 갱신위치를 기억함.
            if (!isChangePos)
            {
                Vector3 kConvPos = Convert_MidCenterTo_TopLeft(m_cur_location, new Vector3(100, 100));
                Vector3 serverPos = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(kConvPos.x, kConvPos.y);
                // Here the centre is kept in server coordinates. The first-load flag is passed to
                // NotifyAllRefresh and then cleared.
                m_center_cellpos = serverPos;
                NrTSingleton<WorldCellManager>.Instance.NotifyAllRefresh(serverPos, m_needWorldInitFirstLoading);
                m_needWorldInitFirstLoading = false;
            }
            RefreshLebelCellPos(m_center_cellpos);
            NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();
        }
        #endregion

        // Line rendering is throttled: lineCheckTime gathers deltaTime and the lines are redrawn
        // once it passes one second, while LineMove below runs every frame.
        if (lineCheckTime > 1f)
        {
            NrTSingleton<WarManager>.Instance.LineRendering();
            NrTSingleton<OthersWarManager>.Instance.LineRendering();

            lineCheckTime = 0;
        }
        lineCheckTime += Time.deltaTime;

        NrTSingleton<WarManager>.Instance.LineMove();
        NrTSingleton<OthersWarManager>.Instance.LineMove();

        UpdateTeleportEffectCheck();
        UpdateEnthroneFlagDemolishEffectCheck();

        if (Plugin_Common.Is_End_Time(warInfoClientTick))
        {
            warInfoClientTick = Plugin_Common.LossSecond_To_Ticks(1);
            UpdateLeaveList();
        }

        UpdateEnthroneTimeCheck();
        UpdateEnthroneFlagCoolTimeCheck();
        UpdateEnthroneCatapultAttackCheck();

        UpdateNpcEventTimeCheck();

        Update_GuildBuilding_UI();
    }

    /// <summary>
    /// Resets WorldCellManager and then tweens to the castle; the tween's end sends the full
    /// refresh for the new place.
    /// </summary>
    public void move_view_my_castle()
    {
        NrTSingleton<WorldCellManager>.Instance.Init();
        DrawMyCastleTween();
    }

    /// <summary>
    /// Jumps the camera without a tween and redraws the hex map. m_cur_location is left unchanged
    /// here, so Update's distance check does not see this jump.
    /// </summary>
    public void move_view(float _x, float _y)
    {
        MonoBehaviour_Singleton<CameraMgr>.Instance.SetTerritoryCameraLocalPosition(new Vector3(_x, _y));

        m_HexMap.UpdatePosition();
        m_HexMap.UpdateHexVisuals();
    }

    /// <summary>
    /// Eases the camera from its current position to the target over 0.35 seconds with
    /// easeInOutQuad. With _IsConvertTopToMiddle true, the target is treated as a top-left position
    /// and converted by WorldCellManager with a 300 by 300 box. Callers that already pass a centred
    /// position, as DrawMyCastleTween does, pass false.
    /// </summary>
    public void move_view_tween(float _x, float _y, bool _IsConvertTopToMiddle = true)
    {
        float x = _x;
        float y = _y;
        if (_IsConvertTopToMiddle)
        {
            Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(new Vector2(_x, _y), new Vector2(300, 300));
            x = pos.x;
            y = pos.y;
        }

        // The start is read from the camera handler's transform, so a tween begun during another
        // tween starts from wherever the camera stands now.
        Vector3 curPos = MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.transform.localPosition;
        tweenPosX1 = curPos.x;
        tweenPosY1 = curPos.y;
        // Start and offset are stored rather than start and end, so TweenLocation needs one
        // multiply-add per axis. From (0, 0) to (1000, -500) the offset is (1000, -500), and at
        // val 0.5 the camera stands at (500, -250).
        tweenPosX2 = x - tweenPosX1;
        tweenPosY2 = y - tweenPosY1;

        LTDescr temp = LeanTween.value(MonoBehaviour_Singleton<CameraMgr>.Instance.territoryCamHander.gameObject, TweenLocation, 0.0f, 1f, 0.35f).setEase(LeanTweenType.easeInOutQuad);
        temp.onComplete = MoveTwenEnd;

        isOnMove = true;
    }

    public static bool IsStop;
    private bool isOnMove = false;
    private float lineCheckTime = 0.0f;
    private float gcTime = 0.0f;

    /// <summary>
    /// Runs when the tween ends. The centre from Get_ScreenCenter_Position goes through the 100 by
    /// 100 top-left conversion and the server scale. A negative coordinate ends the method before
    /// any refresh and leaves isOnMove set; otherwise a full refresh is asked for at that cell.
    /// </summary>
    private void MoveTwenEnd()
    {
        Vector2 _pos = Convert_MidCenterTo_TopLeft(Get_ScreenCenter_Position(), new Vector2(100, 100));
        m_center_cellpos = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(_pos.x, _pos.y);
        if (m_center_cellpos.x < 0 || m_center_cellpos.y < 0)
        {
            return;
        }

        NrTSingleton<WorldCellManager>.Instance.NotifyAllRefresh(m_center_cellpos, true);
        m_IsAllLoadingEnd = false;

        isOnMove = false;
    }

    /// <summary>
    /// LeanTween calls this with the eased val running from 0 to 1; 0 places the camera at the
    /// start and 1 at the target.
    /// </summary>
    private void TweenLocation(float val)
    {
        MonoBehaviour_Singleton<CameraMgr>.Instance.SetTerritoryCameraLocalPosition(new Vector3(tweenPosX1 + tweenPosX2 * val, tweenPosY1 + tweenPosY2 * val));
    }

    private float tweenPosX1 = 0.0f;
    private float tweenPosX2 = 0.0f;
    private float tweenPosY1 = 0.0f;
    private float tweenPosY2 = 0.0f;

    /// <summary>
    /// Asks for the cells around m_center_cellpos with both parts truncated to int, and records the
    /// same cell as WorldCellManager's last unit request. m_IsAllLoadingEnd is cleared, as in
    /// MoveTwenEnd.
    /// </summary>
    public void RefreshCurCell()
    {
        NrTSingleton<WorldCellManager>.Instance.cell_refresh((int)m_center_cellpos.x, (int)m_center_cellpos.y, eWORLDMAP_DRAW_TYPE.DEFAULT);
        NrTSingleton<WorldCellManager>.Instance.m_last_cellpos_worldunit_req = new Vector2((int)m_center_cellpos.x, (int)m_center_cellpos.y);
        m_IsAllLoadingEnd = false;
    }

    float CalcMoveEnd_X()
    {
        float kPosX = 0;
        return kPosX;
    }
    float CalcMoveEnd_Y()
    {
        float kPosY = 0;
        return kPosY;
    }

    /// <summary>
    /// Draws nothing while FistMilitary.IsActive; otherwise it is the same as DrawMyCastleInfo.
    /// </summary>
    public void DrawMyCastle()
    {
        if (FistMilitary.IsActive)
            return;

        DrawMyCastleInfo();
    }
    /// <summary>
    /// Redraws the castle, then tweens to it. False is passed because GetMyCastlePosition already
    /// gives a centred position.
    /// </summary>
    public void DrawMyCastleTween()
    {
        DrawMyCastleInfo();
        move_view_tween(GetMyCastlePosition().x, GetMyCastlePosition().y, false);
    }
    /// <summary>
    /// Does nothing when the territory info is null. The castle level is the level of building kind
    /// 100. It selects the bundle path (with the season and platform postfix) and the table size
    /// that scales the effects below. Each timed effect is drawn with its remaining time, end minus
    /// now, or removed once that end has passed. Because DrawEffect skips existing keys, calling
    /// this again refreshes the castle rather than stacking effects.
    /// </summary>
    public void DrawMyCastleInfo()
    {
        TERRITORY_INFO user_territory_info = UserTerritroyManager.Get_UserTerritoryInfo();
        if (user_territory_info != null)
        {
            m_subdlg_me.UseOn();
            int nCastleLv = Common_Building_Manager.Get_Building_Level_byKind(100);
            string mesh_path = string.Format("{0}{1}{2}",
                NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(nCastleLv, NrTSingleton<SeasonManager>.Instance.GetSeason())
                ,TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

            m_subdlg_me.SetBuildingLevelPanel(nCastleLv);
            BundleLoadManager.Load(m_subdlg_me.DT_Castle, mesh_path, this, true);

            string name_color = NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
            string userName = NrTSingleton<NrCharacterManager>.Instance.Get_Name();
            string strUserName = string.Empty;

            // At GM level 220 or above, the character ID is appended in parentheses after the
            // name.
            if (NrGlobalReference.Instance.GetGMLevel() >= 220)
            {
                strUserName = string.Format("{0}{1}({2})", name_color, userName, NrTSingleton<NrCharacterManager>.Instance.GetCharID());
            }
            else
            {
                strUserName = string.Format("{0}{1}", name_color, userName);
            }

            m_subdlg_me.SetUserName(strUserName, NrTSingleton<MGMGManager>.Instance.GetMyJob(), NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);

            //길드 텍스트는 공통으로 출력
            string subGuildName = NrTSingleton<NewGuildManager>.Instance.GetSubGuildName();
            string guildName = NrTSingleton<NewGuildManager>.Instance.GetGuildName();

            // A non-empty sub-guild name is shown in brackets before the guild name, for example
            // "[A] B".
            if (subGuildName != string.Empty)
                guildName = string.Format("[{0}] {1}", subGuildName, guildName);

            m_subdlg_me.La_GuildName.text = guildName;

            // With a guild ID above zero, the guild's flag texture is set, falling back to the
            // basic texture when GetGuilFlagTexture reports false. With no guild, a transparent
            // texture is shown.
            if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() > 0)
            {
                long lGuildId = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
                NrTSingleton<GuildFlagManager>.Instance.GetGuilFlagTexture(lGuildId, m_subdlg_me.DT_GuildFlag);

                if (NrTSingleton<GuildFlagManager>.Instance.GetGuilFlagTexture(lGuildId, m_subdlg_me.DT_GuildFlag) == false)
                    NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(m_subdlg_me.DT_GuildFlag);
            }
            else
            {
                m_subdlg_me.DT_GuildFlag.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
            }
            m_subdlg_me.BT_Castle.Click = Click_MyCastle;

            //무적 시간 일경우
            long lProtectTime = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime();
            long lCurTime = Plugin_Common.GetCurTime();
            // The remaining protection, lProtectTime - lCurTime, becomes the effect's lifetime: an
            // end 600 units after now gives an effect lasting 600 in the same units.
            if (lProtectTime > lCurTime)
            {
                float _outSizeX;
                float _outSizeZ;
                NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(nCastleLv, out _outSizeX, out _outSizeZ);
                BaseEffect pcEffect = DrawEffect(EffectDefine.eEffectKind.E_BOSSWALL_STUN,
                    NrTSingleton<NrCharacterManager>.Instance.GetCharID()
                    , m_subdlg_me.DT_Castle,
                    lProtectTime - lCurTime, _outSizeX, _outSizeZ, 1.0f);
                m_subdlg_me.AddEffect(pcEffect);
            }
            else
            {
                RemoveEffect(EffectDefine.eEffectKind.E_BOSSWALL_STUN, NrTSingleton<NrCharacterManager>.Instance.GetCharID());
            }

            long lWallFireTime = NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime();
            if (lWallFireTime > lCurTime)
            {
                float outSizeX, outSizeZ;
                NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(nCastleLv, out outSizeX, out outSizeZ);
                m_subdlg_me.AddEffect(DrawEffect(EffectDefine.eEffectKind.E_CASTLE_WALL_FIRE, NrTSingleton<NrCharacterManager>.Instance.GetCharID()
                , m_subdlg_me.DT_Castle, lWallFireTime - lCurTime, outSizeX, outSizeZ, 1.0f));
            }
            else
            {
                RemoveEffect(EffectDefine.eEffectKind.E_CASTLE_WALL_FIRE, NrTSingleton<NrCharacterManager>.Instance.GetCharID());
            }

            // A buff index of zero or less means no buff, so the icon is hidden. For a positive
            // index, the effect key and icon come from NrTableEnthroneBuff, and an expired buff
            // has its effect removed and its icon hidden.
            int nBuffIdx = NrTSingleton<UserData>.Instance.Enthrone.buffIdx;
            if (nBuffIdx > 0)
            {
                long lBuffEndTime = NrTSingleton<UserData>.Instance.Enthrone.buffEndTime;
                int nEffectKey = NrTSingleton<NrTableEnthroneBuff>.Instance.GetEffectKey(nBuffIdx);
                string strIconKey = NrTSingleton<NrTableEnthroneBuff>.Instance.GetIcon(nBuffIdx);
                if (lBuffEndTime > lCurTime)
                {
                    float outSizeX, outSizeZ;
                    NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(nCastleLv, out outSizeX, out outSizeZ);
                    BaseEffect pcEffect = DrawEffect(nEffectKey, NrTSingleton<NrCharacterManager>.Instance.GetCharID()
                    , m_subdlg_me.DT_BuffIcon, lBuffEndTime - lCurTime, outSizeX, outSizeZ, 1.0f);

                    m_subdlg_me.AddEffect(pcEffect);
                    m_subdlg_me.DT_BuffIcon.gameObject.SetActive(true);
                    m_subdlg_me.DT_BuffIcon.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(strIconKey);
                }
                else
                {
                    RemoveEffect(nEffectKey, NrTSingleton<NrCharacterManager>.Instance.GetCharID());
                    m_subdlg_me.DT_BuffIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                m_subdlg_me.DT_BuffIcon.gameObject.SetActive(false);
            }

            // The widget is placed at the same centred castle position that DrawMyCastleTween aims
            // the camera at.
            m_subdlg_me.SetPos(GetMyCastlePosition());
            RaidSystem.Instance.ExecuteWorldAction();
        }
    }

    /// <summary>
    /// Maps a top-left position with y growing down to a map-centred one with y growing up, aimed
    /// at the middle of a box of _localISze. For the 120000 map the half is 60000. With (70000,
    /// 10000) and a 300 box: x = |60000 - 70150| = 10150 and y = 60000 - 10150 = 49850. At (60000,
    /// 60000) the result is (150, -150).
    /// </summary>
    public Vector2 Convert_TopLeft_To_MidCenter(Vector2 _pos, Vector2 _localISze)
    {
        float map_x_harf = mapWidth / 2;
        float map_y_harf = mapHeight / 2;
        float _width = _localISze.x;
        float _height = _localISze.y;

        float x_pos = 0.0f;
        if (map_x_harf < _pos.x)
        {
            x_pos = map_x_harf - (_pos.x + _width / 2);
            x_pos = Mathf.Abs(x_pos);
        }
        else
        {
            x_pos = _pos.x + _width / 2 - map_x_harf;
        }

        float y_pos = 0.0f;
        if (map_y_harf <= _pos.y)
        {
            y_pos = map_y_harf - (_pos.y + (_height / 2));

        }
        else
        {
            y_pos = map_y_harf - (_pos.y + (_height / 2));
        }

        return new Vector2(x_pos, y_pos);

    }

    /// <summary>
    /// Converts the other way, from a centred position back to the top-left corner of a box of
    /// _localISze. With (10150, 49850) and a 100 box: x = 10150 + 59950 = 70100 and y = 60000 - 50
    /// - 49850 = 10100. A centred y of -150 gives 59950 + 150 = 60100.
    /// </summary>
    public Vector2 Convert_MidCenterTo_TopLeft(Vector2 _pos, Vector2 _localISze)
    {
        float map_x_harf = mapWidth / 2;
        float map_y_harf = mapHeight / 2;
        float _width = _localISze.x;
        float _height = _localISze.y;

        float x_pos = 0.0f;
        if (map_x_harf < _pos.x)
        {
            x_pos = _pos.x + (map_x_harf - _width / 2);
            x_pos = Mathf.Abs(x_pos);
        }
        else
        {
            x_pos = _pos.x + (map_x_harf - _width / 2);
        }

        float y_pos = 0.0f;
        if (map_y_harf > _pos.y)
        {
            y_pos = map_y_harf - (_height / 2) - _pos.y;

        }
        else
        {

            y_pos = (map_y_harf - (_height / 2)) + Mathf.Abs(_pos.y);
        }

        return new Vector2(x_pos, y_pos);

    }

    /// <summary>
    /// One builder shared by DrawEffect and RemoveEffect. Each call clears it first, so keys are
    /// built one at a time and read with ToString before the next call.
    /// </summary>
    private StringBuilder strEffectKey = new StringBuilder();

    /// <summary>
    /// Shorthand that uses scale 1 on every axis.
    /// </summary>
    public BaseEffect DrawEffect(EffectDefine.eEffectKind effectKind, long id, UIWidget uiObj,
                                    float time, bool forceMake = false)
    {
        return DrawEffect((int)effectKind, id, uiObj, time, 1, 1, 1, forceMake);
    }

    public BaseEffect DrawEffect(EffectDefine.eEffectKind effectKind, long id, UIWidget uiObj,
                                    float time, float scaleX, float scaleY, float scaleZ, bool forceMake = false)
    {
        return DrawEffect((int)effectKind, id, uiObj, time, scaleX, scaleY, scaleZ, forceMake);
    }

    /// <summary>
    /// Returns null for a null widget, when creation fails, or when an instant effect with the key
    /// C_kind_id_index already exists and forceMake is false. The effect sits at the widget's
    /// origin on the EFFECT_LOW layer with zoom rate 0.1. Its local scale is reset to one before
    /// the requested scale is applied.
    /// </summary>
    public BaseEffect DrawEffect(int effectKind, long id, UIWidget uiObj, float time,
                                float scaleX, float scaleY, float scaleZ, bool forceMake = false, int _force_idx = 0)
    {
        if( null == uiObj)
        {
            return null;
        }

        strEffectKey.Length = 0;
        // Key example: kind 5, id 1234 and index 0 give C_5_1234_0. _force_idx lets one owner hold
        // several effects of the same kind.
        strEffectKey.AppendFormat("C_{0}_{1}_{2}", effectKind, id, _force_idx);
        String strEffectName = NrTSingleton<NrEffectPFUnitManager>.Instance.GetEffectKey(effectKind);

        if (forceMake == false && BaseEffectManager.GetInstance().ContainsInstantEffectKey(strEffectKey.ToString()))
        {
            return null;
        }

        Vector3 pos = Vector3.zero;
        BaseEffect bEffect = BaseEffectManager.GetInstance().MakeInstantEffect(strEffectKey.ToString(), strEffectName, uiObj.gameObject, time, pos);
        if(bEffect == null)
        {
            TsLog.LogError("BaseEffectManager CreateEffect " + strEffectName + " is Null");
            return bEffect;
        }
        bEffect.SetLayer((int)UnityDefine.TsLayer.EFFECT_LOW);

        bEffect.SetZoomRate(0.1f);
        bEffect.GetEffect().transform.localScale = Vector3.one;
        bEffect.SetLocalScale(scaleX, scaleY, scaleZ);
        return bEffect;
    }

    /// <summary>
    /// The enum is cast to int first, so the key uses the number, as the DrawEffect overloads do.
    /// </summary>
    public void RemoveEffect(EffectDefine.eEffectKind effectKind, long id, int _force_idx = 0)
    {
        RemoveEffect((int)effectKind, id, _force_idx);
    }

    /// <summary>
    /// Builds the same C_kind_id_index key as DrawEffect, so a draw and a remove match only when
    /// kind, id and index all agree. ToString on the int gives the same digits that AppendFormat
    /// would.
    /// </summary>
    public void RemoveEffect(int effectKind, long id, int _force_idx = 0)
    {
        strEffectKey.Length = 0;
        strEffectKey.AppendFormat("C_{0}_{1}_{2}", effectKind.ToString(), id, _force_idx);
        BaseEffectManager.GetInstance().RemoveInstantEffect(strEffectKey.ToString());
    }
}
