/*
 * Shows a form where the player picks one of four resource types and places a flag at the cell
 * under the world map's screen center. OnLoad sends a deploy-info request, resets the choice to
 * rice, writes the current coordinate into the GPS label and m_flag_pos, and resets the world map
 * grid. ShowMinimap builds a masked minimap from mask, frame, own-area and world-map quads plus
 * one quad per known enemy flag, then sets initComplete so that Update keeps the minimap centered
 * on the world map view every frame. OnClickOk validates the stored choice and position before
 * sending a set request. Every path out of OnClickOk and OnClickNo goes through RestoreUI, which
 * undoes the OnLoad changes and closes the form.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;
using UnityForms;

public class DLG_World_Flag_SetMenu : EzForm
{
    #region Type Definitions
    #endregion

    #region Member Variables
    /// <summary>
    /// The mask and frame paths are prefixes only; GetEndPath adds the platform bundle suffix
    /// before loading.
    /// </summary>
    private static readonly string MASK_TEXTURE_PATH = "bundle/ui_image/enthrone_minimapalpha";
    private static readonly string FREAME_TEXTURE_PATH = "bundle/ui_image/enthrone_minimap";

    /// <summary>
    /// Texture for the flag area of the player's own flag; OTHER_AREA_TEXTURE_PATH is used for each
    /// enemy flag quad.
    /// </summary>
    private static readonly string MY_AREA_TEXTURE_PATH = "bundle/world/enthrone_line2";


    private static readonly string OTHER_AREA_TEXTURE_PATH = "bundle/world/enthrone_line";


    /// <summary>
    /// Width in minimap units that one flag area takes up. ShowMinimap divides it by the table's
    /// area width to get the per-cell pixel size.
    /// </summary>
    private static readonly float AREA_SIZE = 120f;
    /// <summary>
    /// Loaded through Resources.Load, not from an asset bundle, so no platform suffix is added.
    /// </summary>
    private static readonly string WORLD_TEXUTRE_PATH = @"Fenbetix/Korea/Mobile/Texture/World/worldmap";

    /// <summary>
    /// Stays null until ShowMinimap runs, and SetNewEnemyFlag and RemoveEnemyFlag do nothing while
    /// it is null.
    /// </summary>
    private MaskMinimap minimap = null;
    /// <summary>
    /// OnClickOk accepts only values from RICE through IRON and closes without sending for anything
    /// outside that range.
    /// </summary>
    private int m_selected_resource_type = (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_RICE;
    /// <summary>
    /// Defaults to 0, which OnClickOk rejects, so SetBuildingKind must set a positive value before
    /// OK can send a request.
    /// </summary>
    private int m_selected_building_kind;
    /// <summary>
    /// Integer (truncated) server cell coordinates written by SetCoord; OnClickOk validates them
    /// and sends them.
    /// </summary>
    private Vector2 m_flag_pos;


    /// <summary>
    /// Keeps Update from touching the minimap before ShowMinimap has built it.
    /// </summary>
    private bool initComplete = false;
    /// <summary>
    /// Size of one flag area on the minimap, computed in ShowMinimap. SetNewEnemyFlag reads it, so
    /// enemy flags added before ShowMinimap would get a zero size if the minimap existed.
    /// </summary>
    private Vector2 areaPixelSize;

    /// <summary>
    /// Maps a cell unit ID to the quad handle that CreateUnitQuad returned. Adding the same ID
    /// again replaces the stored handle.
    /// </summary>
    private Dictionary<long, int> enemyFlags = new Dictionary<long, int>();



    private UnityForms.DrawTexture DT_Vignetting;

    private UnityForms.Button Button_OK;

    private UnityForms.Button Button_No;

    private UnityForms.Button BT_Rice;

    private UnityForms.Button BT_Wood;

    private UnityForms.Button BT_Copper;

    private UnityForms.Button BT_Iron;

    private UnityForms.Label La_GPS;

    private UnityForms.Button Button_GPS;

    private UnityForms.Button BT_MyCastle;

    private UnityForms.Button BT_BookMark;

    private UnityForms.DrawTexture DT_RiceBG;

    private UnityForms.DrawTexture DT_WoodBG;

    private UnityForms.DrawTexture DT_CopperBG;

    private UnityForms.DrawTexture DT_IronBG;
    #endregion

    #region Functions
    /// <summary>
    /// After initialization, each frame converts the world map's screen center to server
    /// coordinates and moves the minimap there. Unlike GetScreenCenterPos, this value is not
    /// truncated.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (initComplete == false) return;

        World_Main_Dlg worldMap = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (worldMap == null)
        {
            Debug.LogError("world map is null.");
            return;
        }

        Vector2 screenCenter = worldMap.Get_ScreenCenter_Position();
        Vector2 serverCoord = WorldCellManager.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);
        minimap.SetPosition(serverCoord);
    }

    public void ShowMinimap()
    {
        // Each call builds a new minimap and clears enemyFlags, so handles from an earlier minimap
        // are never reused.
        minimap = new MaskMinimap();
        enemyFlags.Clear();
        var endPath = GetEndPath();

        // Two enthrone constants that the code treats as the flag area's width and height in
        // cells.
        Vector2 coord = new Vector2(NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue(13, 0), NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue(13, 1));
        // Units per cell that make the area's width exactly AREA_SIZE. For example, coord (10, 8)
        // gives pixelSize 12 and areaPixelSize (120, 96), which keeps the aspect ratio.
        float pixelSize = AREA_SIZE / coord.x;

        areaPixelSize = coord * pixelSize;

        // scale is the ratio of the area's world width to its minimap width. With coord.x 10 and a
        // cell width of 48, scale = 480 / 120 = 4.
        var options = new MaskMinimap.Options
        {
            maskAreaStartPosition = new Vector2(30, 30),
            maskAreaSize = new Vector2(250, 250),
            pixcelPerSize = WorldCellManager.CELL_WIDTH,
            mapSize = new Vector2(1200, 1200),
            scale = coord.x*WorldCellManager.CELL_WIDTH / AREA_SIZE,
            maskSize = new Vector2(1284, 722),
        };
        
        // The camera mask must exist before any quad is created on it.
        minimap.InstantiateCameraMask(options);

        //미니맵의 Mask 텍스쳐 설정
        var maskPath = string.Format("{0}{1}", MASK_TEXTURE_PATH, endPath);
        var maskTexture = TsPlatform.Operator.GetTextureAtFile(maskPath);
        // The mask quad takes the full maskSize, not the visible 250 x 250 mask area.
        minimap.CreateMaskQuad(options.maskSize.x, options.maskSize.y, maskTexture);



        //미니맵 프레임의 텍스쳐 설정
        var felemePath = string.Format("{0}{1}", FREAME_TEXTURE_PATH, endPath);
        var felemeTexture = TsPlatform.Operator.GetTextureAtFile(felemePath);
        minimap.CreateUnitQuad(300, 300, felemeTexture, 3);


        var myAreePath = string.Format("{0}{1}", MY_AREA_TEXTURE_PATH, endPath);
        var myAreeTexture = TsPlatform.Operator.GetTextureAtFile(myAreePath);
        // The own-area quad uses the same areaPixelSize as the enemy quads, so all flag areas
        // appear at the same scale.
        minimap.CreateUnitQuad(areaPixelSize.x, areaPixelSize.y, myAreeTexture, 5.5f);

        //월드맵 아틀라스 텍셔쳐 설정

        var worldTexture = Resources.Load<Texture>(WORLD_TEXUTRE_PATH);
        // The world texture quad is sized against scale. With scale 4 it is 200 * 1284 / 4 = 64200
        // wide and 200 * 722 / 4 = 36100 high.
        float width = (200) * options.maskSize.x / options.scale;
        float height = (200) * options.maskSize.y / options.scale;
        int baby = minimap.CreateUnitQuad(width, height, worldTexture, 6, false);

        //미니맵 시작위치는 화면의 중앙
        minimap.SetPosition(GetScreenCenterPos());

        // Seeds the flags that are already known. This must come after areaPixelSize is set,
        // because SetNewEnemyFlag uses it.
        var mps = NrTSingleton<WorldCellManager>.Instance.GetEnthroneFlagPosList();
        foreach (var x in mps)
        {
            SetNewEnemyFlag(x.Key, x.Value);
        }

        // Set last so Update never moves a minimap that is only partly built.
        initComplete = true;
    }

    /// <summary>
    /// Adds one area quad for an enemy flag and places it at cellPos. It can be called again after
    /// ShowMinimap whenever a new flag appears.
    /// </summary>
    public void SetNewEnemyFlag(long cellUnitID, Vector2 cellPos)
    {
        if (minimap == null || enemyFlags == null) return;

        var endPath = GetEndPath();
        var otherAreePath = string.Format("{0}{1}", OTHER_AREA_TEXTURE_PATH, endPath);
        var thisAreeTexture = TsPlatform.Operator.GetTextureAtFile(otherAreePath);
        // Each call creates a new quad, even for an ID that is already in the dictionary.
        enemyFlags[cellUnitID] = minimap.CreateUnitQuad(areaPixelSize.x, areaPixelSize.y, thisAreeTexture, 5.5f, false);

        // cellPos is passed to the minimap unchanged, with z set to 0.
        var pos = new Vector3(cellPos.x, cellPos.y, 0);
        minimap.SetUnitPosition(enemyFlags[cellUnitID], pos);
    }

    /// <summary>
    /// Hides the flag's quad but keeps its dictionary entry, so a later SetNewEnemyFlag with the
    /// same ID creates a new quad and replaces the handle.
    /// </summary>
    public void RemoveEnemyFlag(long cellUnitID)
    {
        if (minimap == null || enemyFlags == null || enemyFlags.ContainsKey(cellUnitID) == false) return;
        minimap.HideQuad(enemyFlags[cellUnitID]);
    }

    /// <summary>
    /// Android gets the Android suffix, and every other platform falls through to the iOS suffix.
    /// DLG_World_Guide's GetGuideImg instead leaves the suffix empty on platforms that are neither.
    /// </summary>
    private string GetEndPath()
    {
        if (TsPlatform.IsAndroid)
        {
            return "_mobile_and.assetbundle";
        }
        else
        {
            return "_mobile_ios.assetbundle";
        }
    }

    /// <summary>
    /// Returns the world map's screen center in server coordinates, cut to whole cells. The int
    /// cast truncates toward zero, so (123.7, 45.2) becomes (123, 45) and -3.5 becomes -3.
    /// </summary>
    private Vector2 GetScreenCenterPos()
    {
      
        Vector2 zero = new Vector2();

        World_Main_Dlg worldMap = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);

        if (worldMap == null)
        {
            Debug.LogError("world map is null.");
            return zero;
        }

        Vector2 screenCenter = worldMap.Get_ScreenCenter_Position();
        zero = WorldCellManager.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);

        zero.x = (int)zero.x;
        zero.y = (int)zero.y;
        
        return zero;
    }

    #endregion

    #region UIControl Functions
    /// <summary>
    /// Loads this form's control layout from the named UI file under the form ID.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll((eUIOsType)3, ref form, "World/DLG_World_Flag_SetMenu_mobile", G_ID.WORLD_FLAG_SET_MENU, false);
    }


    /// <summary>
    /// Binds controls by name and wires the click handlers. If a name is missing, "as" yields null
    /// and the Click assignment that follows throws a NullReferenceException.
    /// </summary>
    public override void SetComponent()
    {
        this.DT_Vignetting = (base.GetControl("DT_Vignetting") as UnityForms.DrawTexture);

        // Begin Add Button Event
        this.Button_OK = (base.GetControl("Button_OK") as UnityForms.Button);

        this.Button_OK.Click = new EZValueChangedDelegate(this.OnClickOk);


        this.Button_No = (base.GetControl("Button_No") as UnityForms.Button);

        this.Button_No.Click = new EZValueChangedDelegate(this.OnClickNo);


        this.BT_Rice = (base.GetControl("BT_Rice") as UnityForms.Button);

        this.BT_Rice.Click = new EZValueChangedDelegate(this.OnClickRice);


        this.BT_Wood = (base.GetControl("BT_Wood") as UnityForms.Button);

        this.BT_Wood.Click = new EZValueChangedDelegate(this.OnClickWood);


        this.BT_Copper = (base.GetControl("BT_Copper") as UnityForms.Button);

        this.BT_Copper.Click = new EZValueChangedDelegate(this.OnClickCopper);


        this.BT_Iron = (base.GetControl("BT_Iron") as UnityForms.Button);

        this.BT_Iron.Click = new EZValueChangedDelegate(this.OnClickIron);


        this.La_GPS = (base.GetControl("La_GPS") as UnityForms.Label);

        this.Button_GPS = (base.GetControl("Button_GPS") as UnityForms.Button);

        this.Button_GPS.Click = new EZValueChangedDelegate(this.OnClickGPS);


        this.BT_MyCastle = (base.GetControl("BT_MyCastle") as UnityForms.Button);

        this.BT_MyCastle.Click = new EZValueChangedDelegate(this.OnClickMyCastle);


        this.BT_BookMark = (base.GetControl("BT_BookMark") as UnityForms.Button);

        this.BT_BookMark.Click = new EZValueChangedDelegate(this.OnClickBookMark);
        // End Add Button Event


        this.DT_RiceBG = (base.GetControl("DT_RiceBG") as UnityForms.DrawTexture);

        this.DT_WoodBG = (base.GetControl("DT_WoodBG") as UnityForms.DrawTexture);

        this.DT_CopperBG = (base.GetControl("DT_CopperBG") as UnityForms.DrawTexture);

        this.DT_IronBG = (base.GetControl("DT_IronBG") as UnityForms.DrawTexture);
        string path = string.Format("{0}{1}{2}", "bundle/ui_image/world_vignetting", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
    }


    /// <summary>
    /// Runs each time the form loads, so any selection or highlight from an earlier opening is
    /// reset here.
    /// </summary>
    public override void OnLoad()
    {
        base.OnLoad();

        PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ kReq = new PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ();

        // Sends the request and continues without waiting for a reply.
        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ, kReq);

        // Resets the choice to rice and shows only the rice highlight, matching OnClickRice.
        m_selected_resource_type = (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_RICE;

        AutoSpriteControlBase dt_rice = this.DT_RiceBG;
        dt_rice.Visible = true;

        AutoSpriteControlBase dt_wood = this.DT_WoodBG;
        dt_wood.Visible = false;

        AutoSpriteControlBase dt_copper = this.DT_CopperBG;
        dt_copper.Visible = false;

        AutoSpriteControlBase dt_iron = this.DT_IronBG;
        dt_iron.Visible = false;

        World_Main_Dlg worldmap = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);

        // Without the world map dialog, the label and m_flag_pos keep whatever they held before.
        if (worldmap != null)
        {
            Vector2 Center = worldmap.Get_ScreenCenter_Position();
            Vector2 serveCoord = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(Center.x,
                Center.y);
            SetCoord(serveCoord);
        }

        SetLocation(0, 0);

        // Hidden while this form is open; RestoreUI shows it again.
        UIMgr.Instance.Hide(G_ID.WORLD_MINI_COORD_DLG);

        // The grid is cleared, given its options and then repositioned, in that order.
        NrTSingleton<WorldMapGrid>.Instance.Clear();
        NrTSingleton<WorldMapGrid>.Instance.SetOption();


        NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();
    }

    /// <summary>
    /// Writes the coordinate into the GPS label, stores it as m_flag_pos and passes the unrounded
    /// value to the world map. For (57.9, 12.3) the label shows 57 and 12 and m_flag_pos becomes
    /// (57, 12), because the cast and Math.Truncate both round toward zero.
    /// </summary>
    public void SetCoord(Vector2 _center)
    {
        string strTemp = string.Empty;

        // Fills the interface text template by pairing the "X" and "Y" parameters with the integer
        // coordinates.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTemp, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X",
            (int)_center.x,
            "Y",
            (int)_center.y
        });

        La_GPS.Text = "";
        La_GPS.Text = strTemp;

        Vector2 cell_pos = Vector2.zero;

        cell_pos.x = (int)System.Math.Truncate((double)_center.x);
        cell_pos.y = (int)System.Math.Truncate((double)_center.y);
        m_flag_pos = cell_pos;

        World_Main_Dlg worldMap = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);

        if (worldMap != null)
        {
            worldMap.SetEnthroneFlagCoord(_center);
        }
    }

    /// <summary>
    /// OnLoad does not reset this value, so it lasts across openings of the same instance until it
    /// is set again.
    /// </summary>
    public void SetBuildingKind(int i32BuildingKind)
    {
        m_selected_building_kind = i32BuildingKind;
    }

    #region UIControl Event Functions
    /// <summary>
    /// Checks run in this order: resource range, empty cells, flag-set area, death land, then
    /// building kind. The first failure closes the form, and every failure except the resource
    /// range also shows a system message.
    /// </summary>
    private void OnClickOk(IUIObject obj)
    {
        //자원 타입 체크
        if (m_selected_resource_type < (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_RICE || m_selected_resource_type > (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_IRON)
        {
            RestoreUI();
            return;
        }

        // 중복 설치 불가 셀인지 체크
        if (!NrTSingleton<WorldCellManager>.Instance.IsCellEmpty((int)(m_flag_pos.x), (int)(m_flag_pos.y), (int)WORLD_POS.SIZE_2_EMPIRE_LAND, (int)WORLD_POS.SIZE_2_EMPIRE_LAND))
        {
            // RestoreUI runs before the message is queued, so the form closes and the message
            // still appears.
            RestoreUI();
            string strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("183");    // 설치위치에 자원깃발 불가 상황
            Main_UI_SystemMessage.ADDMessage(strTemp, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
            return;
        }

        // 자원 깃발 설치불가 셀인지 체크
        if (!NrTSingleton<NrTableWorld_FlagSet_Manager>.Instance.IsFlagSetArea((int)m_flag_pos.x, (int)m_flag_pos.y))
        {
            RestoreUI();
            string strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("183");    // 설치위치에 자원깃발 불가 상황
            Main_UI_SystemMessage.ADDMessage(strTemp, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
            return;
        }

        // 사망의 땅인지 체크
        if (NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsInDeathLand((int)m_flag_pos.x, (int)m_flag_pos.y))
        {
            RestoreUI();
            string strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("183");    // 설치위치에 자원깃발 불가 상황
            Main_UI_SystemMessage.ADDMessage(strTemp, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
            return;
        }

        // 점령지 태그가 지정되지 않음
        if (m_selected_building_kind <= 0)
        {
            RestoreUI();
            string strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("184");    // 원점령지로 지정되지 않음
            Main_UI_SystemMessage.ADDMessage(strTemp, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
            return;
        }

        // Only values that passed every check above reach the request, all as integer cell
        // coordinates.
        PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_SET_REQ req = new PROTOCOL.GAME.GS_WORLD_ENTHRONE_FLAG_SET_REQ();

        req.i32PosX = (int)m_flag_pos.x;
        req.i32PosY = (int)m_flag_pos.y;
        req.i32ResourceType = m_selected_resource_type;		//자원타입
        req.i32BuildingKind = m_selected_building_kind;       //건물 종류        

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_SET_REQ, req);

        // The form closes right after sending, without waiting for the server's answer.
        RestoreUI();
    }

    private void OnClickNo(IUIObject obj)
    {
        RestoreUI();
    }

    /// <summary>
    /// Undoes OnLoad and ShowMinimap: it shows the mini coordinate dialog again, hides the grid,
    /// releases the minimap if one was built, clears the world map's flag state and closes.
    /// </summary>
    private void RestoreUI()
    {
        UIMgr.Instance.Show(G_ID.WORLD_MINI_COORD_DLG);

        NrTSingleton<WorldMapGrid>.Instance.ShowGrid(false);

        if (minimap != null)
        {
            minimap.ReleaseMinimap();
        }

        CloseWorldFlagDlg();
        Close();
    }

    /// <summary>
    /// Clears the enthrone flag state on the world map dialog, if that dialog exists.
    /// </summary>
    private void CloseWorldFlagDlg()
    {
        World_Main_Dlg dlg = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null) dlg.CloseEnthroneFlag();
    }

    /// <summary>
    /// Each of the four resource handlers sets the type and makes only its own highlight visible,
    /// so exactly one highlight shows after any click.
    /// </summary>
    private void OnClickRice(IUIObject obj)
    {
        m_selected_resource_type = (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_RICE;

        AutoSpriteControlBase dt_rice = this.DT_RiceBG;
        dt_rice.Visible = true;

        AutoSpriteControlBase dt_wood = this.DT_WoodBG;
        dt_wood.Visible = false;

        AutoSpriteControlBase dt_copper = this.DT_CopperBG;
        dt_copper.Visible = false;

        AutoSpriteControlBase dt_iron = this.DT_IronBG;
        dt_iron.Visible = false;
    }

    /// <summary>
    /// 벌목 깃발
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickWood(IUIObject obj)
    {
        m_selected_resource_type = (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_WOOD;

        AutoSpriteControlBase dt_rice = this.DT_RiceBG;
        dt_rice.Visible = false;

        AutoSpriteControlBase dt_wood = this.DT_WoodBG;
        dt_wood.Visible = true;

        AutoSpriteControlBase dt_copper = this.DT_CopperBG;
        dt_copper.Visible = false;

        AutoSpriteControlBase dt_iron = this.DT_IronBG;
        dt_iron.Visible = false;
    }

    private void OnClickCopper(IUIObject obj)
    {
        m_selected_resource_type = (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_COPPER;

        AutoSpriteControlBase dt_rice = this.DT_RiceBG;
        dt_rice.Visible = false;

        AutoSpriteControlBase dt_wood = this.DT_WoodBG;
        dt_wood.Visible = false;

        AutoSpriteControlBase dt_copper = this.DT_CopperBG;
        dt_copper.Visible = true;

        AutoSpriteControlBase dt_iron = this.DT_IronBG;
        dt_iron.Visible = false;
    }

    private void OnClickIron(IUIObject obj)
    {
        m_selected_resource_type = (int)WORLD_ENTHRONE_FLAG_RESORCE_TYPE.E_WORLD_ENTHRONE_FLAG_IRON;

        AutoSpriteControlBase dt_rice = this.DT_RiceBG;
        dt_rice.Visible = false;

        AutoSpriteControlBase dt_wood = this.DT_WoodBG;
        dt_wood.Visible = false;

        AutoSpriteControlBase dt_copper = this.DT_CopperBG;
        dt_copper.Visible = false;

        AutoSpriteControlBase dt_iron = this.DT_IronBG;
        dt_iron.Visible = true;
    }

    /// <summary>
    /// Opens the GPS dialog. Moving the view changes the minimap through Update, but only SetCoord
    /// changes the label and m_flag_pos.
    /// </summary>
    private void OnClickGPS(IUIObject obj)
    {
        UIMgr.Instance.Open<World_Gps_Dlg>(G_ID.WORLD_GPS_DLG);
    }

    /// <summary>
    /// Moves the world map view to the player's castle, and Update then follows it on the minimap.
    /// </summary>
    private void OnClickMyCastle(IUIObject obj)
    {
        World_Main_Dlg dlg = UIMgr.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null) dlg.move_view_my_castle();
    }

    
    /// <summary>
    /// Opens the bookmark list dialog on top of this form.
    /// </summary>
    private void OnClickBookMark(IUIObject obj)
    {
        UIMgr.Instance.Open<World_BookMarkList_Dlg>(G_ID.WORLD_BOOKMARKLIST_DLG);
    }    
    #endregion

    #endregion

}
