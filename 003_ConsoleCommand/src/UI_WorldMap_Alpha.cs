/*
 * Draws a world map dialog with markers for castles, battlefields and gates from the DUNGEON table
 * and an arrow for the player, in either a full 1024-unit view or a 405 by 337.5 minimized corner
 * view. InitializeComponent builds one icon and label per shown entry into three lists, and
 * SetFrame sizes the form for the current mode. Each Update calls SetUserPos first, because the
 * arrow, offset and draw passes all read m_v3UserPos. The draw passes move controls only when the
 * map offset differs from the one cached on the previous frame. UI_WorldMap_Setting is a separate
 * dialog that pushes small-map mode and category visibility into the UI_WorldMap form.
 */
using System;
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public class UI_WorldMap_Alpha : UnityForms.EzForm
{
    /// <summary>
    /// Side length of the full map in UI units; map Y coordinates are flipped against it, and UV
    /// offsets in the minimized view are divided by it.
    /// </summary>
    private const int SIZE = 1024;
    /// <summary>
    /// One placed marker: its icon, its name label and its unscaled top-left position on the 1024
    /// map, which the view passes scale by m_fHeighRate and shift by the current map offset.
    /// </summary>
    public class MapData
    {
        public UnityForms.DrawTexture m_DrawTexture = null;
        public UnityForms.Label m_Label = null;
        public Vector2 m_vBasePos = Vector2.zero;
    }
    private NrTextMgr m_textMgr = NrTSingleton<NrTextMgr>.Instance;
    private UnityForms.DrawTexture	m_DtTransMap_BG;		// 배경이미지
    private UnityForms.DrawTexture	m_DtTransMap_caslte;		// 성 아이콘
    private UnityForms.DrawTexture	m_DtTransMap_battleField;	// 전장아이콘
    private UnityForms.Label	m_LblTransMap_castleLabel;		// 성 이름
    private UnityForms.Label	m_LblTransMap_battleFieldLabel;	// 전장 이름
    private UnityForms.DrawTexture	m_DtTransMap_UserArrow;		// 유저 화살표

    private float				m_fMapMoveX = 0;			// Map X축 이동 값
    private float				m_fMapMoveY = 0;			// Map Y축 이동 값

    private UnityEngine.GameObject m_TargetUser = null;			// 월드맵 표시될 유저 오브젝트
    private Vector3				m_v3UserPos = Vector3.zero;	// 유저의 월드 위치
    private bool				m_bLoadUser = false;		// 맵에 표시될 유저 불러왔는지 체크

    private float				m_fScreenWidth = 0;			// 스크린 넓이
    private float				m_fScreenHeight = 0;		// 스크린 높이

    private float				m_fPrevUserPosX = 0;		// 이전 프레임 유저 X 좌표
    private float				m_fPrevUserPosY = 0;		// 이전 프레임 유저 Y 좌표
    /// <summary>
    /// Start at -1 so the first draw pass normally sees a change and positions everything;
    /// afterwards they hold the offsets of the last drawn frame.
    /// </summary>
    private float				m_fOldMovX = -1;			// 이전 프레임 맵 X위치
    private float				m_fOldMovY = -1;			// 이전 프레임 맵 Y위치

    /// <summary>
    /// Last arrow rotation applied, so the transform is written only when the character turns.
    /// </summary>
    private Vector3				m_vPrevUserAngle = Vector3.zero;

    private List<MapData>		m_CastleList = new List<MapData>();
    private List<MapData>		m_GwanList = new List<MapData>();
    private List<MapData>		m_DungeonList = new List<MapData>();
    
    private NrCharMapInfo		m_kCharMapInfo = new NrCharMapInfo();

    private bool m_bMinimize = false;
    public bool Minimize
    {
        get { return m_bMinimize; }
        set { m_bMinimize = value; }
    }

    /// <summary>
    /// Scale factor from UI_WorldMap.GetMapRate, applied to every map coordinate, marker position
    /// and UV offset.
    /// </summary>
    private float m_fHeighRate = 1.0f;

    private float WIDTH = SIZE;
    private float HEIGHT = SIZE;
    /// <summary>
    /// Size of the minimized corner view; SetFrame anchors it to the bottom-right of the screen.
    /// </summary>
    private float MINI_WIDTH = 405f; 
    private float MINI_HEIGHT = 337.5f;

    /// <summary>
    /// Reused UV rectangle: the full view sets it to the whole texture, and the minimized view sets
    /// it to a window around the player.
    /// </summary>
    private Rect m_rtUVs = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Loads the mobile layout, creates the template controls and the per-dungeon markers, then
    /// hides the templates so only the cloned markers show. The castle template must be created
    /// before InitDrawTextureData, because every marker's base position is centred using its size.
    /// The panel is made non-draggable, and its box collider is shrunk to zero so it offers no hit
    /// area. m_fHeighRate is read last and is used from the first Update on.
    /// </summary>
    public override void InitializeComponent()
    {
        // LoadForm.cs 참고
        UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;

        // dlg_worldmapalpha.cs
        UnityForms.EzForm ApplicationForm = this;

        uiBaseFileManager.LoadFile(eUIOsType.UIOS_MOBILE, ref ApplicationForm, "dlg_worldmapalpha_Mobile", G_ID.WORLDMAP_ALPHA_DLG, true);

        uiBaseFileManager.CreateControl(ref m_DtTransMap_BG, "transmap_BG");
        uiBaseFileManager.CreateControl(ref m_DtTransMap_caslte, "transmap_DrawTexture_castle1");
        uiBaseFileManager.CreateControl(ref m_DtTransMap_battleField, "transmap_DrawTexture_battleField2");
        uiBaseFileManager.CreateControl(ref m_LblTransMap_castleLabel, "transmap_castleLabel");
        uiBaseFileManager.CreateControl(ref m_LblTransMap_battleFieldLabel, "transmap_battleFieldLabel");

        InitDrawTextureData(uiBaseFileManager);

		uiBaseFileManager.CreateControl(ref m_DtTransMap_UserArrow, "transmap_userArrow");
		m_DtTransMap_UserArrow.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;

		// 개별적 이미지들은 안 보임, 성지역만 나오게 수정
		m_DtTransMap_caslte.Visible = false;
		m_DtTransMap_battleField.Visible = false;
		m_LblTransMap_castleLabel.Visible = false;
		m_LblTransMap_battleFieldLabel.Visible = false;

		// 맵 및 UI 드래그 안되게 처리
		this.InteractivePanel.draggable = false;
		BoxCollider boxCollider = this.InteractivePanel.gameObject.GetComponent(typeof(UnityEngine.BoxCollider)) as UnityEngine.BoxCollider;
		boxCollider.size = new Vector3( 0.0f, 0.0f, 0.0f );
		boxCollider.center = new Vector3( 0.0f, 0.0f, 0.0f );
		SetLocation(GetLocation().x, GetLocationY());

        m_fHeighRate = UI_WorldMap.GetMapRate();
        
    }

    // 지역 좌표 지정하여 생성
    private void InitDrawTextureData(UIBaseFileManager uiBaseFileManager)
    {
        // Each entry with Show_Map above zero becomes a marker cloned from the template that
        // matches its TYPE.
        Dictionary<long, DUNGEON> dicObject = DUNGEON_Manager.Get_Instance().Get_Collection();
        foreach (DUNGEON item in dicObject.Values)
        {
            if (item.Show_Map <= 0)
                continue;

            MapData data = new MapData();
            // Control names use the id padded to two digits; for example, DUN_ID 7 gives DtDun_07
            // and LbDun_07.
            string drawTextureName = "DtDun_" + item.DUN_ID.ToString("00");
            string labelName = "LbDun_" + item.DUN_ID.ToString("00");
            string drawTextureOri = string.Empty;
            string labelOri = string.Empty;

            // A TYPE outside 1 to 3 leaves both template names empty, and below the entry joins
            // none of the three lists, so no view pass ever moves it.
            switch (item.TYPE)
            {
                case 1: // 성
                    drawTextureOri = "transmap_DrawTexture_castle1";
                    labelOri = "transmap_castleLabel";
                    break;
                case 2: // 전장
                    drawTextureOri = "transmap_DrawTexture_battleField2";
                    labelOri = "transmap_battleFieldLabel";
                    break;
                case 3: // 관문
                    drawTextureOri = "transmap_DrawTexture_fort2";
                    labelOri = "transmap_fortLabel";
                    break;
            }
            // Halves world coordinates onto the 1024 map, flips Y, and centres on the point using
            // the castle template size for every type. Example: WORLDMAP_X 800, WORLDMAP_Y 600 and
            // a 40 by 40 template give (400 - 20, 1024 - 300 - 20) = (380, 704).
            data.m_vBasePos = new Vector2(item.WORLDMAP_X * 0.5f - m_DtTransMap_caslte.GetSize().x * 0.5f, SIZE - item.WORLDMAP_Y * 0.5f - m_DtTransMap_caslte.GetSize().y * 0.5f);

            UnityForms.DrawTexture drawTexture = null;
            uiBaseFileManager.CreateControl(ref drawTexture, drawTextureOri);
            drawTexture.SetLocation(data.m_vBasePos.x, data.m_vBasePos.y);
            drawTexture.name = drawTextureName;
            this.AddDictionaryControl(drawTextureName, drawTexture);

            UnityForms.Label label = null;
            uiBaseFileManager.CreateControl(ref label, labelOri);
            // Initial label position is directly under the icon; SetLocationData later centres it
            // horizontally.
            label.SetLocation(drawTexture.GetLocation().x, drawTexture.GetLocationY() + drawTexture.GetSize().y);
            label.Text = m_textMgr.GetText(item.LANG_TYPE, item.LANG_IDX);
            label.name = labelName;
            this.AddDictionaryControl(labelName, label);

            data.m_DrawTexture = drawTexture;
            data.m_Label = label;
            
            // The list chosen here decides which view pass repositions the marker.
            switch (item.TYPE)
            {
                case 1: // 성
                    {
                        m_CastleList.Add(data);
                    }
                    break;
                case 2: // 전장
                    {
                        m_DungeonList.Add(data);
                    }
                    break;
                case 3: // 관문
                    {
                        m_GwanList.Add(data);
                    }
                    break;
            }
        }
    }

    // 창이 열리며 초기화할 때 반드시 불러야 합니다.
    public override void InitData()
    {
        // The alpha map does not stay open alongside the full world map dialog.
        if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.WORLDMAP_FULL_DLG))
        {
            Close();
        }
        
		base.InitData();

        // SetFrame sizes the form for the current Minimize mode and clears m_bLoadUser, so the
        // next Update looks up the player again.
        SetFrame();
    }

	public override void Update()
	{
        if (Visible == false)
            return;

        if (Visible)
		{
            // A cached size that differs from the camera means the screen changed, so the frame is
            // rebuilt; SetFrame also refreshes the cache.
            if (m_fScreenWidth != GUICamera.width || m_fScreenHeight != GUICamera.height )
            {
                SetFrame();
            }

            // Update itself does not call SetFrame when Minimize changes, so the form keeps its
            // old size until InitData or a screen change.
            if (m_bMinimize)
            {
                SetUserPos();
                UserViewForMinimize();
                SetMapPosForMinimize();
                ShowAllForMinimize();
            }
            else
            {
                SetUserPos();
                // UserView runs before SetMapPos, so the arrow uses the offset computed on the
                // previous frame; once the player stays put, the two agree and the arrow sits at
                // the screen centre.
                UserView();
                SetMapPos();
                ShowAll();
            }
		}
	}

    /// <summary>
    /// 창이 종료될 때 호출되는 함수입니다.
    /// </summary>
    public override void OnClose()
    {
		base.OnClose();
		// With both references dropped, GetTarget fetches the character and its map info again
		// once m_bLoadUser is cleared on the next InitData.
		m_TargetUser = null;
        m_kCharMapInfo = null;
    }

    public override void CloseForm(IUIObject obj)
    {
        base.CloseForm(obj);
        OnClose();
    }

	// 가장 기본적으로 필요한 월드맵 표시 오브젝트
	bool GetTarget()
	{
		// The lookup happens only while no target is held; once one is found, the method returns
		// true without touching m_kCharMapInfo.
		if (null == m_TargetUser)
		{
            // Character 1 is queried. Its scene object is taken only when its 3D model is ready,
            // but the map info is refreshed regardless, so SetUserPos can place the player before
            // the model loads.
            NrCharBase charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
            if (charBase != null && charBase.IsReady3DModel())
                m_TargetUser = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetMyCharObject();
            
            m_kCharMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;
            

            if (null == m_TargetUser)
            {
                return false;
            }

            if (charBase == null)
            {
                return false;
            }
        }

        return true;
	}

	// 표시 오브젝트에 따른 유저의 월드 좌표 설정
	void SetUserPos()
	{
        // GetTarget is retried every frame until it succeeds; SetFrame clears the flag to force
        // another try.
        if (m_bLoadUser == false)
		    m_bLoadUser = GetTarget();

		if (m_TargetUser != null)
        {
            if (m_kCharMapInfo != null)
            {
                // In both branches the player is placed at the world position of the castle for
                // the current map index, not at the character's transform. The y component is not
                // read by any method here; only x and z drive the map.
                DUNGEON dungeon = DUNGEON_Manager.Get_Instance().Get_Castle((int)m_kCharMapInfo.m_siMapIndex);

                m_v3UserPos.x = (float)dungeon.WORLDMAP_X;
                m_v3UserPos.y = 100;
                m_v3UserPos.z = (float)dungeon.WORLDMAP_Y;
            }
        }
        else
        {
            // 캐릭터 성 따라 존 넘겨주면 거기 따라 그대로 셋팅

            if (m_kCharMapInfo != null)
            {
                DUNGEON dungeon = DUNGEON_Manager.Get_Instance().Get_Castle((int)m_kCharMapInfo.m_siMapIndex);

                m_v3UserPos.x = (float)dungeon.WORLDMAP_X;
                m_v3UserPos.y = 100;
                m_v3UserPos.z = (float)dungeon.WORLDMAP_Y;
            }
        }
	}

	// 화살표 회전
	void UserView()
	{
		if ( m_TargetUser != null )
		{
			Vector3 vCharStand = Vector3.zero;
			vCharStand.x = 0;
			vCharStand.y = 0;
			// The character's yaw becomes a negated Z rotation of the arrow, so it turns the same
			// way on the flat map.
			vCharStand.z = -m_TargetUser.transform.rotation.eulerAngles.y;
			if(m_vPrevUserAngle != vCharStand)
			{
				m_DtTransMap_UserArrow.gameObject.transform.localEulerAngles = vCharStand;
				m_vPrevUserAngle = vCharStand;
			}
			
			// Uses the same halving and Y flip as the marker base positions, scaled by
			// m_fHeighRate, then shifted by the map offset.
			float xPos = (m_v3UserPos.x * m_fHeighRate * 0.5f) - m_fMapMoveX;
			float yPos = (1024 * m_fHeighRate) - ((m_v3UserPos.z * m_fHeighRate) * 0.5f) - m_fMapMoveY;
			
			// The arrow is moved only when its position changes.
			if( m_fPrevUserPosX != xPos || m_fPrevUserPosY != yPos )
			{
				m_DtTransMap_UserArrow.SetLocation(xPos, yPos);
				m_fPrevUserPosX = xPos;
				m_fPrevUserPosY = yPos;
			}
		}
        else if (m_kCharMapInfo != null)
        {
            float xPos = (m_v3UserPos.x * m_fHeighRate * 0.5f) - m_fMapMoveX;
            float yPos = (1024 * m_fHeighRate) - ((m_v3UserPos.z * m_fHeighRate) * 0.5f) - m_fMapMoveY;

            if (m_fPrevUserPosX != xPos || m_fPrevUserPosY != yPos)
            {
                m_DtTransMap_UserArrow.SetLocation(xPos, yPos);
                m_fPrevUserPosX = xPos;
                m_fPrevUserPosY = yPos;
            }   
        }
	}

	// 맵 이동
	void SetMapPos()
	{
        // This offset puts the player's map point at the screen centre. Example: rate 1, user x
        // 800 and z 600 on a 1280 by 720 screen give 400 - 640 = -240 and 1024 - 300 - 360 = 364,
        // so the background sits at (240, -364).
        m_fMapMoveX = (m_v3UserPos.x * m_fHeighRate * 0.5f) - GUICamera.width * 0.5f;
        m_fMapMoveY = (1024 * m_fHeighRate) - ((m_v3UserPos.z * m_fHeighRate) * 0.5f) - GUICamera.height * 0.5f;
    }

    // 월드 맵에 표기
    void ShowAll()
    {
        // The full-texture UVs are restored here because the minimized view crops them; the
        // background moves by the negative offset.
        if (m_fOldMovX != m_fMapMoveX || m_fOldMovY != m_fMapMoveY)
        {

            m_rtUVs.x = 0;
            m_rtUVs.y = 0;
            m_rtUVs.width = 1;
            m_rtUVs.height = 1;

            m_DtTransMap_BG.SetUVs(m_rtUVs);
            m_DtTransMap_BG.SetLocation(-m_fMapMoveX, -m_fMapMoveY);
        }
        // These passes run before the cached offsets are updated, so each one sees the change;
        // updating the cache first would make them skip every frame.
        CastleView();
        DungeonView();
        GwanView();

        m_fOldMovX = m_fMapMoveX;
        m_fOldMovY = m_fMapMoveY;
    }

    // 성 영역
    void CastleView()
    {
        // Nothing moves unless the offset changed since the last drawn frame.
        if (m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY)
            return;

        foreach (MapData data in m_CastleList)
        {
            // A failure on one marker is logged, and the remaining markers are still placed.
            try
            {
                SetLocationData(data);
            }
            catch (Exception e)
            {
                TsLog.LogError(e);
            }
        }
    }

    // 전장 영역
    void DungeonView()
    {
        if (m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY)
            return;
        foreach (MapData data in m_DungeonList)
        {
            try
            {
                SetLocationData(data);
            }
            catch (Exception e)
            {
                TsLog.LogError(e);
            }
        }
    }

    // 관문 영역
    void GwanView()
    {
        if (m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY)
            return;
        foreach (MapData data in m_GwanList)
        {
            try
            {
                SetLocationData(data);
            }
            catch (Exception e)
            {
                TsLog.LogError(e);
            }
        }
    }

    // 오브젝트 위치 설정
    private void SetLocationData(MapData data)
    {
        data.m_DrawTexture.Visible = true;
        // Position is the scaled base position minus the map offset.
        data.m_DrawTexture.SetLocation(data.m_vBasePos.x * m_fHeighRate - m_fMapMoveX, data.m_vBasePos.y * m_fHeighRate - m_fMapMoveY);

        data.m_Label.Visible = true;
        // Centres the label under the icon: with an icon 40 wide and a label 100 wide, the label
        // starts 30 units left of the icon.
        data.m_Label.SetLocation(data.m_DrawTexture.GetLocation().x - (data.m_Label.GetSize().x * 0.5f - data.m_DrawTexture.GetSize().x * 0.5f), data.m_DrawTexture.GetLocationY() + data.m_DrawTexture.GetSize().y);
    }
    
    // 작게 하기 //
    public void SetFrame()
    {
        m_fScreenWidth = GUICamera.width;
        m_fScreenHeight = GUICamera.height;
        // Clearing this makes SetUserPos call GetTarget again on the next update.
        m_bLoadUser = false;

        if (m_bMinimize)
        {
            m_DtTransMap_BG.SetSize(MINI_WIDTH, MINI_HEIGHT);
            SetSize(MINI_WIDTH, MINI_HEIGHT);
            // The minimized view sits in the bottom-right corner, e.g. (1280 - 405, 720 - 337.5) =
            // (875, 382.5) on a 1280 by 720 screen.
            SetLocation(GUICamera.width - MINI_WIDTH, GUICamera.height - MINI_HEIGHT);
        }
        else
        {
            m_DtTransMap_BG.SetSize(WIDTH, HEIGHT);
            SetSize(WIDTH, HEIGHT);
            SetLocation(0, 0);
        }
    }

    // 화살표 회전
    private void UserViewForMinimize()
    {
        if (m_TargetUser != null)
        {
            Vector3 vCharStand = Vector3.zero;
            vCharStand.x = 0;
            vCharStand.y = 0;
            vCharStand.z = -m_TargetUser.transform.rotation.eulerAngles.y;
            if (m_vPrevUserAngle != vCharStand)
            {
                m_DtTransMap_UserArrow.gameObject.transform.localEulerAngles = vCharStand;
                m_vPrevUserAngle = vCharStand;
            }
        }
        // In the minimized view the map scrolls under a fixed arrow at the centre of the 405 by
        // 337.5 frame.
        float xPos = MINI_WIDTH * 0.5f;
        float yPos = MINI_HEIGHT * 0.5f;

        if (m_fPrevUserPosX != xPos || m_fPrevUserPosY != yPos)
        {
            m_DtTransMap_UserArrow.SetLocation(xPos, yPos);
            m_fPrevUserPosX = xPos;
            m_fPrevUserPosY = yPos;
        }
    }

    // 맵 이동
    private void SetMapPosForMinimize()
    {
        // These values are not used for placement in the minimized view, since
        // SetLocationDataFormMinimize and the UV window read m_v3UserPos directly; they only serve
        // as change keys for the minimized draw passes.
        m_fMapMoveX = m_v3UserPos.x * m_fHeighRate;
        m_fMapMoveY = m_v3UserPos.z * m_fHeighRate;
    }

    // 월드 맵에 표기
    private void ShowAllForMinimize()
    {
        if (m_fOldMovX != m_fMapMoveX || m_fOldMovY != m_fMapMoveY)
        {
            // The UV window is 405 by 337.5 units around the player's map point, as fractions of
            // SIZE; the vertical term counts from the opposite edge and adds (1 - rate) * SIZE.
            // Example with rate 1, user x 800, z 600: u = 197.5 / 1024 ≈ 0.193, v = 131.25 / 1024
            // ≈ 0.128, width ≈ 0.396, height ≈ 0.330.
            float width = 1.0f/SIZE * (m_v3UserPos.x * m_fHeighRate * 0.5f - MINI_WIDTH * 0.5f);
            float height = 1.0f/SIZE * (m_v3UserPos.z * m_fHeighRate * 0.5f - MINI_HEIGHT * 0.5f + (1 - m_fHeighRate) * SIZE);
            float wSize = 1.0f / SIZE * MINI_WIDTH;
            float hSize = 1.0f / SIZE * MINI_HEIGHT;
            

            m_rtUVs.x = width;
            m_rtUVs.y = height;
            m_rtUVs.width = wSize;
            m_rtUVs.height = hSize;

            m_DtTransMap_BG.SetUVs(m_rtUVs);
            // The background stays at the frame origin; only its UVs scroll.
            m_DtTransMap_BG.SetLocation(0, 0);
        }
        // As in ShowAll, the passes run before the cached offsets are updated.
        CastleViewForMinimize();
        DungeonViewForMinimize();
        GwanViewForMinimize();

        m_fOldMovX = m_fMapMoveX;
        m_fOldMovY = m_fMapMoveY;
    }

    // 성 영역
    private void CastleViewForMinimize()
    {
        if (m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY)
            return;

        foreach (MapData data in m_CastleList)
        {
            try
            {
                SetLocationDataFormMinimize(data); ;
            }
            catch (Exception e)
            {
                TsLog.LogError(e);
            }
        }
    }

    // 전장 영역
    private void DungeonViewForMinimize()
    {
        if (m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY)
            return;
        foreach (MapData data in m_DungeonList)
        {
            try
            {
                SetLocationDataFormMinimize(data); ;
            }
            catch (Exception e)
            {
                TsLog.LogError(e);
            }
        }
    }

    // 관문 영역
    private void GwanViewForMinimize()
    {
        if (m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY)
            return;
        foreach (MapData data in m_GwanList)
        {
            try
            {
                SetLocationDataFormMinimize(data); ;
            }
            catch (Exception e)
            {
                TsLog.LogError(e);
            }
        }
    }

    // 오브젝트 위치 설정
    private void SetLocationDataFormMinimize(MapData data)
    {
        // Marker position relative to the UV window's top-left corner. Example: rate 1, base (380,
        // 704), user x 800, z 600 give x = 380 - 197.5 = 182.5 and y = 704 - (1024 - 300 - 168.75)
        // = 148.75.
        float xPos = -(m_v3UserPos.x * m_fHeighRate * 0.5f - MINI_WIDTH * 0.5f - data.m_vBasePos.x * m_fHeighRate);
        float yPos = -(SIZE * m_fHeighRate - m_v3UserPos.z * m_fHeighRate * 0.5f - MINI_HEIGHT * 0.5f - data.m_vBasePos.y * m_fHeighRate);

        // A marker and its label are hidden unless the whole icon lies inside the frame; the
        // marker is moved either way, and the label's own extent is not tested.
        if (xPos < 0 || xPos + data.m_DrawTexture.GetSize().x > MINI_WIDTH ||
            yPos < 0 || yPos + data.m_DrawTexture.GetSize().y > MINI_HEIGHT)
        {
            data.m_DrawTexture.Visible = false;
            data.m_Label.Visible = false;
        }
        else
        {
            data.m_DrawTexture.Visible = true;
            data.m_Label.Visible = true;
        }

        data.m_DrawTexture.SetLocation(xPos, yPos);
        data.m_Label.SetLocation(xPos - (data.m_Label.GetSize().x * 0.5f - data.m_DrawTexture.GetSize().x * 0.5f), yPos + data.m_DrawTexture.GetSize().y);
    }

    public override void Show()
    {
        base.Show();
        // Opening the form also reports to the quest system through IncreaseQuestParamVal.
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(90, 0L, 0L);
    }
}
/// <summary>
/// Settings dialog whose controls write small-map mode and castle, battlefield and gate visibility
/// into the UI_WorldMap form fetched through FormsManager.LoadForm. Changes apply at once, and the
/// OK button reapplies them all and closes the dialog.
/// </summary>
public class UI_WorldMap_Setting : UnityForms.EzForm
{
    private UnityForms.Toggle[] m_tgSmallMap = null;
    private UnityForms.CheckBox[] m_ckSelectView = null;
    private UnityForms.Button m_btSelectOK = null;

    public override void InitializeComponent()
    {
        // LoadForm.cs 참고
        UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;

        UnityForms.EzForm ApplicationForm = this;
        TopMost = true;

        uiBaseFileManager.LoadFileAll(eUIOsType.UIOS_MOBILE, ref ApplicationForm, "dlg_WorldMapSetting_mobile", G_ID.WORLDMAP_SETTING_DLG, true);
    }

    public override void SetComponent()
    {
        // Two radio toggles that ToggleSmallMap keeps opposite; index 0 checked means the small
        // map is on.
        m_tgSmallMap = new UnityForms.Toggle[2];
        m_tgSmallMap[0] = GetControl("Toggle_ToggleRadio01") as UnityForms.Toggle;
        m_tgSmallMap[1] = GetControl("Toggle_ToggleRadio02") as UnityForms.Toggle;
        m_tgSmallMap[0].CheckedChanged += new EZValueChangedDelegate(ToggleSmallMap);
        m_tgSmallMap[1].CheckedChanged += new EZValueChangedDelegate(ToggleSmallMap);
        m_tgSmallMap[0].Value = true;
        m_tgSmallMap[1].Value = false;

        // Checkbox 0 is the show-all box, and 1 to 3 map to castle, battlefield and gate; each box
        // stores its index so ToggleCheck_Option can tell them apart.
        m_ckSelectView = new UnityForms.CheckBox[4];
        for (int i = 0; i < 4; ++i)
        {
            m_ckSelectView[i] = GetControl("Toggle_ToggleCheck" + (i + 1).ToString("00")) as UnityForms.CheckBox;
            m_ckSelectView[i].SetCheckState(1);
            m_ckSelectView[i].Data = i;
            m_ckSelectView[i].SetValueChangedDelegate(new EZValueChangedDelegate(ToggleCheck_Option));
        }

        m_btSelectOK = GetControl("Button_ButtonOK") as UnityForms.Button;
        m_btSelectOK.Click += new EZValueChangedDelegate(BtnConfirmClick);

        SetLocation(GetLocation().x, GetLocationY(), 90f);
    }

    public override void InitData()
    {
        base.InitData();

        UI_WorldMap target = null;
        target = ((UI_WorldMap)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.WORLDMAP_DLG));

        if (target == null)
            return;

        // The world map's current visibility flags are copied into boxes 1 to 3.
        m_ckSelectView[1].SetCheckState(target.m_bShow_Castle == true ? 1 : 0);
        m_ckSelectView[2].SetCheckState(target.m_bShow_Dungeon == true ? 1 : 0);
        m_ckSelectView[3].SetCheckState(target.m_bShow_Gwan == true ? 1 : 0);

        // Show-all is cleared if any single category is off.
        for (int i = 1; i < 4; ++i)
        {
            if (m_ckSelectView[i].StateNum == 0)
            {
                m_ckSelectView[0].SetCheckState(0);
                break;
            }
        }

        // When the small map is off, the second radio is checked to mirror it.
        m_tgSmallMap[0].Value = target.m_bShow_SmallMap;
        if (!m_tgSmallMap[0].Value)
        {
            m_tgSmallMap[1].Value = true;
        }
    }

    private void ToggleSmallMap(IUIObject obj)
    {
        UnityForms.Toggle radio = (UnityForms.Toggle)obj;

        // Whichever radio changed, the other is set to its opposite, and the mode is then read
        // from radio 0.
        if (m_tgSmallMap[0] == radio)
        {
            if (!m_tgSmallMap[0].Value)
            {
                m_tgSmallMap[1].Value = true;
            }
            else
            {
                m_tgSmallMap[1].Value = false;
            }
        }
        else
        {
            if (!m_tgSmallMap[1].Value)
            {
                m_tgSmallMap[0].Value = true;
            }
            else
            {
                m_tgSmallMap[0].Value = false;
            }
        }

        UI_WorldMap target = null;
        target = ((UI_WorldMap)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.WORLDMAP_DLG));

        if (target == null)
            return;

        target.SetSmallMap(m_tgSmallMap[0].Value);
    }

    private void ToggleCheck_Option(IUIObject obj)
    {
        UnityForms.CheckBox chk = (UnityForms.CheckBox)obj;
        int iValue = chk.StateNum;
        int iNum = (int)chk.data;
        if (iNum == 0)
        {
            // "전체표시"를 선택하면 "성, 관문, 전장"을 모두 체크
            for (int i = 1; i < 4; ++i)
            {
                if (iValue == 0)
                    m_ckSelectView[i].SetCheckState(0);
                else
                    m_ckSelectView[i].SetCheckState(1);
            }
        }
        else
        {
            // "성, 관문, 전장"중 하나라도 체크를 해지하면 "전체표시"의 체크를 해지
            if (iValue == 0)
                m_ckSelectView[0].SetCheckState(0);
        }

        UI_WorldMap target = null;
        target = ((UI_WorldMap)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.WORLDMAP_DLG));

        if (target == null)
            return;

        // Category visibility is applied at once on every checkbox change.
        target.SetCastleView(m_ckSelectView[1].StateNum == 1 ? true : false);
        target.SetDungeonView(m_ckSelectView[2].StateNum == 1 ? true : false);
        target.SetGwanView(m_ckSelectView[3].StateNum == 1 ? true : false);
    }

    private void BtnConfirmClick(IUIObject obj)
    {
        UI_WorldMap target = null;
        target = ((UI_WorldMap)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.WORLDMAP_DLG));

        if (target == null)
            return;

        // Reapplies every setting, including small-map mode, before closing.
        target.SetCastleView(m_ckSelectView[1].StateNum == 1 ? true : false);
        target.SetDungeonView(m_ckSelectView[2].StateNum == 1 ? true : false);
        target.SetGwanView(m_ckSelectView[3].StateNum == 1 ? true : false);
        target.SetSmallMap(m_tgSmallMap[0].Value);

        this.Close();
    }
}
