/*
 * Lets the player pick a world-map cell for a guild building and send the build request.
 * SetGuildBuildingUnique reads the building's cell sizes, InitGrid sizes the placement grid from
 * them, and OnLoad hides the HUD and takes the world map's screen centre as the first position.
 * ShowMinimap builds a masked minimap, which Update then recentres every frame. OK runs local
 * placement checks and opens a confirm box, and its Yes_Del callback sends the packet. Both
 * Yes_Del and the No button end in RestoreUI, which undoes the grid, minimap and HUD changes and
 * closes the dialog. Locking the grid freezes the chosen position.
 */
using UnityForms;
using UnityEngine;
using PROTOCOL;

public class DLG_World_GuildBuilding_Build : UnityForms.EzForm
{
	MaskMinimap minimap;
	/// <summary>
	/// Set only at the end of ShowMinimap, so Update skips the minimap work until the minimap has
	/// been built.
	/// </summary>
	bool initComplete;

	static readonly string MASK_TEXTURE_PATH = "bundle/ui_image/enthrone_minimapalpha";
	static readonly string FREAME_TEXTURE_PATH = "bundle/ui_image/enthrone_minimap";
	static readonly string MY_AREA_TEXTURE_PATH = "bundle/world/enthrone_line2";
	static readonly string OTHER_AREA_TEXTURE_PATH = "bundle/world/enthrone_line";
	static readonly string WORLD_TEXUTRE_PATH = "Fenbetix/Korea/Mobile/Texture/World/worldmap";
	/// <summary>
	/// Pixel size of a 10-cell area. It is divided by the cell count to get pixels per cell and is
	/// also used as the divisor in the minimap scale.
	/// </summary>
	static readonly float AREA_SIZE = 120.0f;

	/// <summary>
	/// Computed in ShowMinimap: 10 cells times (120 / 10) gives (120, 120).
	/// </summary>
	Vector2 areaPixelSize;

	private UnityForms.DrawTexture DT_Vignetting;
	private UnityForms.Button Button_OK;
	private UnityForms.Button Button_No;
	private UnityForms.Label La_GPS;
	private UnityForms.Button Button_GPS; // GPS
	private UnityForms.Button BT_MyCastle;
	private UnityForms.Button BT_BookMark;
	private UnityForms.Button BT_Lock;

	int m_Selected_GB_Unique;
	/// <summary>
	/// Footprint in cells along each side. It is used for the empty-cell and build-area checks, and
	/// for the grid when m_Selected_GB_BuffSize is not positive.
	/// </summary>
	int m_Selected_GB_Size;
	int m_Selected_GB_BuffSize;
	/// <summary>
	/// Holds whole-number server coordinates written by SetCoord. OnClickOk checks them and Yes_Del
	/// sends them.
	/// </summary>
	Vector2 m_GuildBuilding_pos;
	/// <summary>
	/// While true, WorldMapGrid is fixed and SetCoord returns early, so panning the map does not
	/// move the chosen position.
	/// </summary>
	bool m_bGridLock;

	public override void Update()
	{
		base.Update();

		if (initComplete == false)
			return;

		World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (worldMap == null)
		{
			Debug.LogError("world map is null.");
			return;
		}

		// The screen centre is converted to server coordinates every frame without truncation, so
		// the minimap can follow fractional positions.
		Vector2 screenCenter = worldMap.Get_ScreenCenter_Position();
        Vector2 coord = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);

		if (minimap != null)
			minimap.SetPosition(coord);
	}

	public void ShowMinimap()
	{
		minimap = new MaskMinimap();

		Vector2 cellCount = new Vector2(10, 10);

		// 1. Grid Size (pixel)
		float adjust = ((float)AREA_SIZE / (float)cellCount.x);
		areaPixelSize = cellCount * adjust;


		MaskMinimap.Options option;
		option.maskAreaStartPosition = new Vector2(30f, 30f);
		option.maskAreaSize = new Vector2(250f, 250f);
		option.pixcelPerSize = WorldCellManager.CELL_WIDTH;
		option.mapSize = new Vector2(1200f, 1200f);
		// scale = 10 * CELL_WIDTH / 120. For example, a CELL_WIDTH of 24 gives 2.
		option.scale = (float)cellCount.x * WorldCellManager.CELL_WIDTH / AREA_SIZE;
		option.maskSize = new Vector2(1284, 722);


		minimap.InstantiateCameraMask(option);

		// GetPath adds the platform bundle suffix before each texture is loaded. Quads are created
		// in this order: mask, frame, own-area outline, then the world map.
		string maskImage = GetPath(MASK_TEXTURE_PATH);
        Texture texMask = TsPlatform.Operator.GetTextureAtFile(maskImage);
		minimap.CreateMaskQuad(option.maskSize.x, option.maskSize.y, texMask);

		string freamImage = GetPath(FREAME_TEXTURE_PATH);
        Texture texFream = TsPlatform.Operator.GetTextureAtFile(freamImage);
		minimap.CreateUnitQuad(300, 300, texFream, 3f);

		string myAreaImage = GetPath(MY_AREA_TEXTURE_PATH);
		Texture texMyArea = TsPlatform.Operator.GetTextureAtFile(myAreaImage);
        minimap.CreateUnitQuad(areaPixelSize.x, areaPixelSize.y, texMyArea, 5.5f);

        Texture worldMap = Resources.Load<Texture>(WORLD_TEXUTRE_PATH);

		// The world quad shrinks the mask size by scale and enlarges it by 200; with scale 2 this
		// gives 200 * 1284 / 2 = 128400 wide.
		float width = 200.0f * option.maskSize.x / option.scale;
		float height = 200.0f * option.maskSize.y / option.scale;
		int index = minimap.CreateUnitQuad(width, height, worldMap, 6.0f, false);

		
		// The first placement uses the truncated screen centre from GetScreenCenterPos; later
		// frames go through Update.
		minimap.SetPosition(GetScreenCenterPos());

		initComplete = true;
	}

	/// <summary>
	/// Android builds get "_mobile_and.assetbundle" and every other platform gets
	/// "_mobile_ios.assetbundle"; for example, ".../enthrone_minimap" on Android becomes
	/// ".../enthrone_minimap_mobile_and.assetbundle".
	/// </summary>
	string GetPath(string l_strPath)
	{
		var textureType = TsPlatform.IsAndroid ? "_mobile_and.assetbundle" : "_mobile_ios.assetbundle";
		return string.Format("{0}{1}", l_strPath, textureType);
	}

	/// <summary>
	/// Returns (0, 0) when the world map dialog is not open. Otherwise both axes are cast to int,
	/// which truncates toward zero.
	/// </summary>
	private Vector2 GetScreenCenterPos()
	{
		Vector2 coord = new Vector2();
		World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (worldMap == null)
		{
			Debug.LogError("world map is null.");
			return coord;
		}

		Vector2 screenCenter = worldMap.Get_ScreenCenter_Position();
		coord = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);
		coord.x = (int)coord.x;
		coord.y = (int)coord.y;

		return coord;
	}
	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._960x640, ref form, "World/DLG_World_Guildbuilding_build_mobile", G_ID.DLG_WORLD_GUILDBUILDING_BUILD_DLG, false);
	}

	public override void SetComponent()
	{
		DT_Vignetting = GetControl("DT_Vignetting") as DrawTexture;
		Button_OK = GetControl("Button_OK") as Button;
		Button_No = GetControl("Button_No") as Button;
		La_GPS = GetControl("La_GPS") as Label;
		Button_GPS = GetControl("Button_GPS") as Button;
		BT_MyCastle = GetControl("BT_MyCastle") as Button;
		BT_BookMark = GetControl("BT_BookMark") as Button;
		BT_Lock = GetControl("BT_Lock") as Button;

		string pathVignetting = string.Format("{0}{1}{2}", "bundle/ui_image/world_vignetting", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

		BindEvent();
	}
	private void BindEvent()
	{
		Button_OK.Click = OnClickOk;
		Button_No.Click = OnClickNo;
		Button_GPS.Click = OnClickGPS;
		BT_MyCastle.Click = OnClickMyCastle;
		BT_BookMark.Click = OnClickBookMark;
		BT_Lock.Click = OnClickGridLock;
	}

	public override void OnLoad()
	{
		base.OnLoad();

		// SetCoord is skipped when the world map is absent, which leaves the label and the
		// position unset. The HUD hidden below is shown again by RestoreUI.
		World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (worldMap != null)
		{
			Vector2 screenCenter = worldMap.Get_ScreenCenter_Position();
            Vector2 coord = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);
			SetCoord(coord);
		}

		SetLocation(0f, 0f);


		Hud_Dlg HUD = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD);
		if (HUD != null)
		{
			HUD.Hide();
		}
	}

	/// <summary>
	/// This always unlocks the grid. Call it after SetGuildBuildingUnique, because before that both
	/// sizes are 0 and the grid gets size 0.
	/// </summary>
	public void InitGrid()
	{
		 m_bGridLock = false;
		 SetShowLayer(1, m_bGridLock);
		 // Uses the function cell size when it is positive, otherwise the building size. For
		 // example, size 3 with buff size 0 gives 3, and buff size 5 gives 5.
		 int nIconSize = m_Selected_GB_BuffSize;
		 if ( m_Selected_GB_BuffSize <= 0 )
			 nIconSize = m_Selected_GB_Size;
		 NrTSingleton<WorldMapGrid>.Instance.SetGridFixed(m_bGridLock);

		 WorldMapGrid.Options opt = new WorldMapGrid.Options();
		 opt.SetTileSize(WorldCellManager.CELL_WIDTH);
		 opt.SetScale(nIconSize);
		 opt.SetGridTile(nIconSize);
		 opt.SetDefaultParent();
		 opt.SetDefaultTexture();
		 // The grid is cleared before the new options are applied and repositioned, so no tiles
		 // from an earlier setup remain.
		 NrTSingleton<WorldMapGrid>.Instance.Clear();
		 NrTSingleton<WorldMapGrid>.Instance.SetOption(opt);
		 NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();
	}

	/// <summary>
	/// 중심 좌표값으로 세팅.
	/// </summary>
	/// <param name="_center"></param>
	public void SetCoord(Vector2 _center)
	{
		// When the grid is locked, the label, the stored position and the world map marker all
		// keep their last values.
		if (NrTSingleton<WorldMapGrid>.Instance.IsGridFixed())
			return;

		string strMessage = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, NrTSingleton<TableText>.Instance.GetTextByInterface("249"), "X", ((int)_center.x).ToString(), "Y", ((int)_center.y).ToString() );
		La_GPS.Text = strMessage;

		Vector2 coord = Vector2.zero;
		// Truncation is toward zero, so (12.7, -3.2) is stored as (12, -3). The world map below
		// still receives the untruncated centre.
		coord.x = (int)System.Math.Truncate(_center.x);
		coord.y = (int)System.Math.Truncate(_center.y);
		m_GuildBuilding_pos = coord;

		World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (worldMap != null)
			worldMap.SetGuildbuildingCoord(_center);
	}

	public void SetGuildBuildingUnique(int i32GBUnique)
	{
		// The unique is stored before the lookup. If no table row exists, the sizes keep whatever
		// values they had before.
		m_Selected_GB_Unique = i32GBUnique;

		// The size data is read from the table row of the basic unique returned by
		// GetBasicGBUnique, not directly from the given unique.
		int	UniqueValue = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique(m_Selected_GB_Unique);
		NrDataGuildBuildingKind kData = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(UniqueValue);
		if (kData == null )
			return;

		m_Selected_GB_Size = kData.m_nBD_Cell_Size;
		m_Selected_GB_BuffSize = kData.m_nFunction_Cell_Size;
	}

	void OnClickOk(IUIObject obj)
	{
		// The footprint checked is a square of m_Selected_GB_Size cells on each side, starting at
		// the stored position. This check and the next two show the same notify text.
		if (!NrTSingleton<WorldCellManager>.Instance.IsCellEmpty((int)m_GuildBuilding_pos.x, (int)m_GuildBuilding_pos.y, m_Selected_GB_Size, m_Selected_GB_Size))
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("332");
			Main_UI_SystemMessage.ADDMessage(msg);
			return;
		}

		if (!NrTSingleton<NrTableWorld_FlagSet_Manager>.Instance.IsFlagSetArea((int)m_GuildBuilding_pos.x, (int)m_GuildBuilding_pos.y))
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("332");
			Main_UI_SystemMessage.ADDMessage(msg);
			return;
		}

		if (NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsInDeathLand((int)m_GuildBuilding_pos.x, (int)m_GuildBuilding_pos.y))
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("332");
			Main_UI_SystemMessage.ADDMessage(msg);
			return;
		}

		// A non-positive unique means SetGuildBuildingUnique was never given a valid value.
		if (m_Selected_GB_Unique <= 0)
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("184");
			Main_UI_SystemMessage.ADDMessage(msg);
			return;
		}

		TsLog.LogError("GBIDX:{0} posX:{1} posY:{2}", m_Selected_GB_Unique, (int)m_GuildBuilding_pos.x, (int)m_GuildBuilding_pos.y);

		// An existing building with this unique is only logged, and the player sees no message.
		CGuildBuilding guildbuilding = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(m_Selected_GB_Unique);
		if (guildbuilding != null)
		{
			TsLog.LogError("Already Exist! unique : {0}", m_Selected_GB_Unique);
			return;
		}

		// The build info is fetched with the unique and a second key of 1. A missing row stops
		// here silently.
		NrDataGuildBuildingBuildInfo data = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(m_Selected_GB_Unique, 1);
		if (data == null)
			return;

		// A parent index above zero requires the footprint to lie inside the parent's build area.
		if (data.m_nBD_Parent_IDX > 0 && !NrTSingleton<GuildBuildingManager>.Instance.IsBuildArea(data.m_nBD_Parent_IDX, (int)m_GuildBuilding_pos.x, (int)m_GuildBuilding_pos.y, m_Selected_GB_Size))
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("331");
			Main_UI_SystemMessage.ADDMessage(msg);
			return;
		}

		// The result uses integer division. For example, HPMax 1000, HPBase 400 and ProgressSec
		// 288 give 600 * 288 / 86400 = 2, which fills the "Day" placeholder.
		long HpRegenTime = (data.m_nBD_HPMax - data.m_nBD_HPBase) * data.m_nBD_Time_ProgressSec / 86400;
		string strName = NrTSingleton<TableText>.Instance.GetText(data.m_nGBName_Type, data.m_strGBName_Key);


		string strMessage = string.Empty;
		string format = string.Empty;
		// Buildings that cost gold use a template with an extra "Gold" placeholder; all others use
		// a template without it.
		if (data.m_nNeedGold > 0)
		{
			format = NrTSingleton<TableText>.Instance.GetText("MessageBox", "94");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, format, "GBDName", strName, "Day", HpRegenTime.ToString(), "GPoint", data.m_nNeedGuildPoint.ToString(), "Gold", data.m_nNeedGold);
		}
		else
		{
			format = NrTSingleton<TableText>.Instance.GetText("MessageBox", "102");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, format, "GBDName", strName, "Day", HpRegenTime.ToString(), "GPoint", data.m_nNeedGuildPoint.ToString());
		}

		// The unique is passed as the callback object, and Yes_Del logs it by casting it back to
		// int.
		MsgBoxUI msgbox = MsgBoxUI.Create(Yes_Del, m_Selected_GB_Unique, string.Empty, strMessage, eMsgType.MB_OK_CANCEL);
	}

	/// <summary>
	/// The packet is built from the current fields, not from obj. The dialog is then torn down
	/// right after sending, without waiting for a reply.
	/// </summary>
	public void Yes_Del(MsgBoxUI MsgBox, object obj)
	{
		TsLog.Log("Yes_Del : {0}", (int)obj);

		PROTOCOL.GAME.GS_GUILDBUILDING_BUILD_REQ kPacket = new PROTOCOL.GAME.GS_GUILDBUILDING_BUILD_REQ();

		kPacket.i32GBUnique = m_Selected_GB_Unique;
		kPacket.Pos_X = (int)m_GuildBuilding_pos.x;
		kPacket.Pos_Y = (int)m_GuildBuilding_pos.y;

		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_BUILD_REQ, kPacket);

		RestoreUI();
	}
	void OnClickNo(IUIObject obj)
	{
		RestoreUI();
	}

	/// <summary>
	/// Shows the HUD, hides and unfixes the grid, releases the minimap and leaves the world map's
	/// guild-building mode, then closes. This is the exit path for both Yes and No.
	/// </summary>
	void RestoreUI()
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Show(G_ID.HUD, string.Empty);
		NrTSingleton<WorldMapGrid>.Instance.ShowGrid(false);
		NrTSingleton<WorldMapGrid>.Instance.SetGridFixed(false);

		if (minimap != null)
			minimap.ReleaseMinimap();

		CloseWorldGuildBuildingDlg();

		// close
		Close();
	}

	void CloseWorldGuildBuildingDlg()
	{
		World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (worldMap != null)
			worldMap.CloseGuildBuilding();
	}

	void OnClickGPS(IUIObject obj)
	{
		World_Gps_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_Gps_Dlg>(G_ID.WORLD_GPS_DLG);
	}

	void OnClickMyCastle(IUIObject obj)
	{
		World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (worldMap != null)
			worldMap.move_view_my_castle();
	}

	void OnClickBookMark(IUIObject obj)
	{
		World_BookMarkList_Dlg BookMarkDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMarkList_Dlg>(G_ID.WORLD_BOOKMARKLIST_DLG);
	}

	void OnClickGridLock(IUIObject obj)
	{
		TsLog.LogError("OnClickGridLock");
		m_bGridLock = !m_bGridLock;
		SetShowLayer(1, m_bGridLock);
		NrTSingleton<WorldMapGrid>.Instance.SetGridFixed(m_bGridLock);

		// The grid is unfixed before SetCoord runs, so IsGridFixed is false and the coordinate
		// resynchronises to the current screen centre, which SetCoord ignored while the grid was
		// locked.
		if (m_bGridLock == false)
		{
			NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();
			World_Main_Dlg worldMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
			if (worldMap != null)
			{
				Vector2 screenCenter = worldMap.Get_ScreenCenter_Position();
				Vector2 coord = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);
				SetCoord(coord);
			}
		}
	}
}
