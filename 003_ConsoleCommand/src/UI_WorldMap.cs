/*
 * Runs a scrollable world map form: it builds one button and name label per map entry from the
 * dungeon and resource tables, and keeps a scroll offset (m_fMapMoveX/Y) that positions the
 * background, every icon and the user arrow. Each Update converts the mouse position into
 * GUI-camera space and routes clicks: child settings form first, then the open section list, then
 * the mini-map box or viewer, and otherwise a background drag. The drag handlers change the offset
 * and the mini-map box position together, scaled by m_fMoveRateX/Y, and CalcBound clamps both.
 * ShowAll then redraws only when the offset changed since the last frame. Clicking an entry opens
 * its section list, keyed so the warp methods can unpack dungeon and section IDs from one int.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Debug = TsLog;
using UnityForms;

/// <summary>
/// Both input modes end by calling ShowAll each frame: free drag and click in normal mode, and a
/// timed camera glide driven by SetMapPos in operation-map mode.
/// </summary>
public class UI_WorldMap : EzForm
{
	#region WIDGET
	private	UnityForms.DrawTexture	m_DtWorldmap_BG				= null;
	private UnityForms.DrawTexture	m_DtWorldmap_MainBar		= null;
	private UnityForms.Button		m_BtnWorldmap_Close			= null;
	private	UnityForms.DrawTexture	m_DtWorldmap_UserArrow		= null;
	private UnityForms.Button		m_BtnWorldmap_Castle		= null;
	private UnityForms.Button		m_BtnWorldmap_battleField	= null;
	private FlashLabel				m_LblWorldmap_castleLabel	= null;
	private FlashLabel				m_LblWorldmap_battleFieldLabel = null;
	 UnityForms.Button m_BtnWorldMap_Mine;
	 FlashLabel m_LBlWorldmap_MineLabel;
	
	private UnityForms.Box			m_BoxWorldmap_ListBg		= null;
	private UnityForms.ListBox		m_LbWorldmap_List			= null;

	private	UnityForms.DrawTexture	m_DtWorldmap_viewerFrame	= null;
	private	UnityForms.DrawTexture	m_DtDrawTexture_DrawTexture22= null;
	private	UnityForms.DrawTexture	m_DtDrawTexture_DrawTexture21= null;
	private	UnityForms.DrawTexture	m_DtWorldmap_viewer			= null;
	private	UnityForms.DrawTexture	m_DtWorldmap_SeeHere		= null;

	private UnityForms.DrawTexture	m_DrawTexture_Blue			= null;
	private UnityForms.DrawTexture	m_DrawTexture_Red			= null;

	private UnityForms.Button		m_worldmap_unity = null;

	private UnityForms.Toggle		m_Toggle_Toggle1			= null;
	private UnityForms.Toggle		m_Toggle_Toggle2			= null;

	private UnityForms.Label		m_Label_unity_Mfont			= null;
	private UnityForms.Label		m_Label_unity_Mfont2		= null;

	/// <summary>
	/// Chooses the branch of Update: false for the interactive map, true for the timed camera glide
	/// with the chrome hidden.
	/// </summary>
	bool	m_bOperationMapMode	= false;
	public bool OperationMapMode
	{
		set
		{
			m_bOperationMapMode		= value;
		}
		get
		{
			return m_bOperationMapMode;
		}
	}

	/// <summary>
	/// GUI camera size the layout was last built for; Update calls ResetControl whenever
	/// GUICamera.width or height differs from these.
	/// </summary>
	float	m_fScreenWidth			= 0f;
	float	m_FScreenHeight			= 0f;

	/// <summary>
	/// Seconds the operation-mode glide takes; 0 disables the glide, since Update requires it to be
	/// above zero.
	/// </summary>
	float	m_fCameraMoveTime		= 0f;
	/// <summary>
	/// Top-left of the mini-map "see here" box, relative to the viewer texture.
	/// </summary>
	float	m_fMovePosX				= 0f;
	float	m_fMovePosY				= 0f;
	/// <summary>
	/// Mouse position from the previous frame of a drag; each drag step works on the difference
	/// from it.
	/// </summary>
	float	m_fTempPosX				= 0f;
	float	m_fTempPosY				= 0f;
	/// <summary>
	/// Scroll offset of the full map in GUI units; every icon is drawn at its base position times
	/// the height ratio minus this value.
	/// </summary>
	float	m_fMapMoveX				= 0f;
	float	m_fMapMoveY				= 0f;
	/// <summary>
	/// Full-map units per mini-map unit, so that a box move of d scrolls the map by d times this
	/// rate.
	/// </summary>
	float	m_fMoveRateX			= 0f;
	float	m_fMoveRateY			= 0f;
	/// <summary>
	/// Dungeon ID whose section list was built last; ButtonEvent uses it to ignore a repeated click
	/// while that list is open.
	/// </summary>
	int		m_nSelectDungeonID		= 0;
	/// <summary>
	/// Set by a mouse-down on the background or the mini-map and cleared by any mouse-up; while
	/// set, Update feeds the mouse into the matching drag handler.
	/// </summary>
	bool	m_bDragMove				= false;
	bool	m_bSmallMapDragMove		= false;
	#endregion

	#region VALUABLE
    /// <summary>
    /// Side length of the map in GUI units; InitializeComponent sets it to 1024 before building
    /// anything that depends on it.
    /// </summary>
    int SIZE = 2048;
    /// <summary>
    /// Offset used by the previous ShowAll; the start value of -1 differs from the initial offset
    /// of 0, so the first ShowAll always places every icon.
    /// </summary>
    float m_fOldMovX = -1;
    float m_fOldMovY = -1;
    float DRAWTEXTUREMOVEX = 13f;
    float DRAWTEXTUREMOVEY = 14f;

	/// <summary>
	/// Depth just in front of the background texture, used for world pieces so they draw over the
	/// map.
	/// </summary>
	float	WORLDPEICE_Z			= 0f;
	float	m_fTime					= 0f;
	/// <summary>
	/// SIZE divided by 2048, i.e. 0.5 after initialisation; scales world positions down onto the
	/// 1024 map.
	/// </summary>
	float	m_fSizeRate				= 0f;
	/// <summary>
	/// Half-width of the square around the target position that counts as arrival in
	/// CheckWarp_Mobile.
	/// </summary>
	float	m_fWarpRadius			= 3f;

    /// <summary>
    /// Icons are kept by kind so that each kind can be shown, hidden and repositioned on its own;
    /// lookups by name search castles, then dungeons, then mines.
    /// </summary>
    List<MapData> m_CastleList = new List<MapData>();
	List<MapData> m_GwanList = new List<MapData>();
	List<MapData> m_DungeonList = new List<MapData>();
	List<MapData> m_MineList = new List<MapData>();

	/// <summary>
	/// Sections of the selected dungeon, filled and sorted by ButtonEvent before the list items are
	/// built from it.
	/// </summary>
	List<DUNGEON_SECTION> m_DungeonSectionList = new List<DUNGEON_SECTION>();
	StringBuilder m_strBuilder = new StringBuilder();

	NrTextMgr m_textMgr = NrTSingleton<NrTextMgr>.Instance;

	/// <summary>
	/// Per-kind visibility flags read by ShowAll; the Set*View methods update them along with the
	/// controls.
	/// </summary>
	public bool m_bShow_Castle = true;
	public bool m_bShow_Gwan = true;
	public bool m_bShow_Dungeon = true;
	public bool m_bShow_SmallMap = true;
	public bool m_bShow_Mine = true;
	/// <summary>
	/// Label offset from its button: half label width minus half button width in X, and button
	/// height plus 2 in Y, which centres the label 2 px under the button.
	/// </summary>
	int LABELMOVEX;
	int LABELMOVEY;

	/// Mine 전용
	int LABELMINEMOVEX;
	/// <summary>
	/// Same offsets computed from the mine button and label templates, which can have other sizes.
	/// </summary>
	int LABELMINEMOVEY;

	/// 유저위치 표시
	public bool		m_bFollowMove			= false;
	/// <summary>
	/// User's world position; UserView and GetMapPos read its x and z as the map's horizontal and
	/// vertical axes.
	/// </summary>
	Vector3			m_v3UserPos				= Vector3.zero;
	/// <summary>
	/// Player object, cached by GetTarget once the 3D model is ready; UserView rotates the arrow
	/// from its yaw.
	/// </summary>
	GameObject		m_TargetUser			= null;
	NrCharMapInfo	m_kCharMapInfo			= new NrCharMapInfo();

	/// <summary>
	/// Start and end of the operation-mode glide, and the point currently reached; set by
	/// SetMapPos(string, …) and advanced in Update.
	/// </summary>
	Vector2			m_vPrevPos				= Vector2.zero;
	Vector2			m_vCurPos				= Vector2.zero;
	Vector2			m_vTempPos				= Vector2.zero;

	/// 보스몬스터 이동 정보
	static TargetMoveMapData m_TargetMoveMapData = null;

	/// <summary>
	/// One map icon: a button, a name label and the optional event-city marker (background, tooltip
	/// frame and text), plus the unscrolled position the button is drawn from.
	/// </summary>
	public class MapData
	{
		public int					m_i32DUN_ID		= 0;
		public Button				m_Button		= null;
		public FlashLabel			m_Label			= null;
		public UnityForms.DrawTexture				m_dtMilitaryUnity = null;
		public UnityForms.DrawTexture				m_dtPiece = null;

		/// 전황/이벤트도시 표시
		public UnityForms.DrawTexture				m_dtEventBG				= null;
		public UnityForms.DrawTexture				m_dtEventTooltipBG		= null;
		public UnityForms.Label						m_lblEventCity			= null;
		
		/// <summary>
		/// Unscrolled button position on the 1024 map, already shifted by half a button so the icon
		/// centres on the table coordinate.
		/// </summary>
		public Vector2				m_vBasePos		= Vector2.zero;
		public string				m_strDunName	= string.Empty;
		/// <summary>
		/// Message of the event-city tooltip; when empty, SetVisible_EventCity keeps the tooltip
		/// and its label hidden.
		/// </summary>
		public string				m_strEventCity	= string.Empty;

		/// <summary>
		/// Shows or hides only the button and label; the event-city marker is controlled separately
		/// by SetVisible_EventCity.
		/// </summary>
		public void SetVisible( bool bVisible )
		{
			m_Button.Visible = bVisible;
			m_Label.Visible = bVisible;
		}

		public void SetVisible_dtMilitaryUnity( bool bVisible )
		{
		}

		public void SetVisible_dtPiece( bool bVisible )
		{
		}

		/// <summary>
		/// Does nothing unless all three marker controls exist. The background follows bVisible,
		/// while the tooltip frame and text are also hidden when there is no message.
		/// </summary>
		public void SetVisible_EventCity( bool bVisible )
		{
			if( null != m_dtEventBG &&
				null != m_dtEventTooltipBG &&
				null != m_lblEventCity )
			{
				m_dtEventBG.Visible = bVisible;

				// An empty message forces the tooltip off even when bVisible is true, so a marker
				// without text shows only its background.
				if( string.IsNullOrEmpty( m_strEventCity ) )
					bVisible = false;

				m_dtEventTooltipBG.Visible = bVisible;
				m_lblEventCity.Visible = bVisible;
			}
		}

		/// <summary>
		/// Places the event marker relative to a button at (fPosX, fPosY) and sizes the tooltip to
		/// an estimate of the text width.
		/// </summary>
		public void SetLocation_EventCity( float fPosX, float fPosY )
		{
			// The 77-unit background is centred over a 50-unit area, so it is shifted by (77-50)/2
			// = 13.5 up and left.
			float fBG_W					= 50f;
			float fBG_H					= 50f;
			float fBG_Origin_W			= 77f;
			float fBG_Origin_H			= 77f;
			float fOffsetPosY			= 34f;
			float fDefaultTextMarginX	= 10f;	// 좌우 여분을 두고, 글자폭과 비교.
			float fTextMoveY			= 7f;	// 글자 Y Offset

			// 글씨 길이 고려
			float fCalcLength			= 0f;	// 적정 길이 계산
			// Estimates text width: characters strictly between 44032 and 55199 count 15 units and
			// any other character counts 8. "AB" gives 16, plus a 10-unit margin on each side
			// makes 36.
			for( int i = 0; i < m_strEventCity.Length ; i++ )
			{
				// 한글은 넓게.
				if( 44032 < m_strEventCity[i]	&& 55199 > m_strEventCity[i] )
				{
					fCalcLength += 15f;
				}
				// 나머지 글씨는 짧게.
				else
				{
					fCalcLength += 8f;
				}
			}
			fCalcLength += fDefaultTextMarginX * 2.0f;
			
			if( null != m_dtEventBG &&
				null != m_dtEventTooltipBG &&
				null != m_lblEventCity )
			{
				// The tooltip is centred on the 77-unit background and raised 34 units above it;
				// the label is centred the same way and moved down 7 inside the tooltip.
				m_dtEventBG.SetLocation( fPosX - ( fBG_Origin_W - fBG_W ) *0.5f, fPosY - ( fBG_Origin_H - fBG_H ) * 0.5f );
				m_dtEventTooltipBG.SetSize( fCalcLength, m_dtEventTooltipBG.GetSize().y );// 넓이 Size 반영
				// Example: width 36 gives x = fPosX - 13.5 + (77-36)/2 = fPosX + 7 and y = fPosY -
				// 13.5 - 34 = fPosY - 47.5.
				m_dtEventTooltipBG.SetLocation( fPosX - ( fBG_Origin_W - fBG_W ) *0.5f + ( ( fBG_Origin_W - fCalcLength ) * 0.5f ), fPosY - ( fBG_Origin_H - fBG_H ) * 0.5f -fOffsetPosY );
				m_lblEventCity.SetLocation( fPosX - ( fBG_Origin_W - fBG_W ) *0.5f + ( ( fBG_Origin_W - m_lblEventCity.GetSize().x ) * 0.5f ), fPosY - ( fBG_Origin_H - fBG_H ) * 0.5f - fOffsetPosY + fTextMoveY);
			}
		}
	}

	/// 전황/이벤트도시 표시
	public class StrategicPoint
	{
		/// <summary>
		/// Event-city controls with their own position, timing and margin fields; SetVisible
		/// assumes all three controls are assigned.
		/// </summary>
		public UnityForms.DrawTexture		m_dtEventBg2			= null;
		public UnityForms.DrawTexture		m_dtEventTooltipBg		= null;
		public UnityForms.Label				m_lblEventCity			= null;

		public string		m_strDunName = string.Empty;
		public string		m_strMsg = string.Empty;
		public string		m_strImgKey = string.Empty;

		public Vector2		m_v2PrevPos				= Vector2.zero;
		public Vector2		m_v2CurPos				= Vector2.zero;
		public Vector2		m_v2TempPos				= Vector2.zero;

		public float		m_fMarginX				= 0.0f;
		public float		m_fMarginY				= 0.0f;
		public float		m_fTime					= 0.0f;

		public void SetVisible( bool bVisible )
		{
			m_dtEventBg2.Visible = bVisible;
			m_dtEventTooltipBg.Visible = bVisible;
			m_lblEventCity.Visible = bVisible;
		}
	}

	/// 보스몬스터 이동 대상
	public class TargetMoveMapData
	{
		/// <summary>
		/// Target of a boss auto-move: the packed key is m_sDunID*100 + m_bySecID, and m_v2WorldPos
		/// holds the x and z of the arrival point.
		/// </summary>
		public bool			m_bMoveing				= false;
		public short		m_sDunID				= 0;
		public byte			m_bySecID				= 0;
		public Vector2		m_v2WorldPos			= Vector2.zero;
	}
	#endregion

	#region UNITY_CALLBACK
	/// <summary>
	/// Builds the form in a fixed order. SIZE is set to 1024 first. The background is created next
	/// so the world-piece depth can be derived from it. The castle and mine template buttons are
	/// created before InitButtonData because their half sizes place every icon. The list box gets a
	/// single column, its slider is removed and it is hidden, the form is raised to panel layer 38,
	/// and the shared boss-move record is created once for all instances. When the military-unity
	/// system is switched off, its button, toggles and labels are hidden; otherwise the toggles
	/// start with unity info on and siege info off.
	/// </summary>
	public override void InitializeComponent()
    {
        SIZE = 1024;
		m_fSizeRate = SIZE / 2048f;

		UIBaseFileManager UIbase	= NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		UIbase.LoadFile( eUIOsType.MOBILE, ref form, "dlg_worldmap_mobile", (G_ID)base.WindowID, true );
		
		UIbase.CreateControl( ref m_DtWorldmap_BG, "worldmap_BG" );
		m_DtWorldmap_BG.SetSize( SIZE*1f, SIZE*1f );
		m_DtWorldmap_BG.AddBoxCollider();
		m_DtWorldmap_BG.SetUseBoxCollider( true );
        WORLDPEICE_Z = m_DtWorldmap_BG.GetLocation().z-0.001f;

		/// 메인 UI
		UIbase.CreateControl( ref m_BtnWorldmap_Castle,				"worldmap_castle" );
		UIbase.CreateControl( ref m_BtnWorldmap_battleField,		"worldmap_battleField" );
		UIbase.CreateControl( ref m_BtnWorldMap_Mine,		"worldmap_Mine" );
		m_BtnThisPosHalfSizeX = (int)( m_BtnWorldmap_Castle.GetSize().x * 0.5f );
		m_BtnThisPosHalfSizeY = (int)( m_BtnWorldmap_Castle.GetSize().y * 0.5f );
		m_BtnWorldMap_MineHalfSizeX = (int)( m_BtnWorldMap_Mine.GetSize().x * 0.5f );
		m_BtnWorldMap_MineHalfSizeY = (int)( m_BtnWorldMap_Mine.GetSize().y * 0.5f );

		UIbase.CreateControl( ref m_LblWorldmap_castleLabel,		"worldmap_castleLabel" );
		UIbase.CreateControl( ref m_LblWorldmap_battleFieldLabel,	"worldmap_battleFieldLabel" );
		UIbase.CreateControl( ref m_LBlWorldmap_MineLabel,	"worldmap_MineLabel" );

		// MapData_Init
		InitButtonData( UIbase );

		UIbase.CreateControl( ref m_DtWorldmap_UserArrow,			"worldmap_userArrow" );
		m_DtWorldmap_UserArrow.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER;
		m_DtWorldmap_UserArrow.SetLocationZ( m_DtWorldmap_UserArrow.GetLocation().z-0.1f );

		UIbase.CreateControl( ref m_DtWorldmap_viewerFrame,			"worldmap_viewer_C" );
		m_DtWorldmap_viewerFrame.AddBoxCollider();
		m_DtWorldmap_viewerFrame.SetUseBoxCollider( true );
		m_DtWorldmap_viewerFrame.SetLocationZ( m_DtWorldmap_viewerFrame.GetLocation().z-0.1f );

		UIbase.CreateControl( ref m_DtDrawTexture_DrawTexture21,			"DrawTexture_DrawTexture21" );
		m_DtDrawTexture_DrawTexture21.AddBoxCollider();
		m_DtDrawTexture_DrawTexture21.SetUseBoxCollider( true );
		m_DtDrawTexture_DrawTexture21.SetLocationZ( m_DtDrawTexture_DrawTexture21.GetLocation().z-0.1f );

		UIbase.CreateControl( ref m_DtWorldmap_viewer,				"worldmap_viewer" );
		m_DtWorldmap_viewer.AddBoxCollider();
		m_DtWorldmap_viewer.SetUseBoxCollider( true );
		m_DtWorldmap_viewer.SetLocationZ( m_DtWorldmap_viewer.GetLocation().z-0.1f );

		UIbase.CreateControl( ref m_DtWorldmap_SeeHere,				"worldmap_seeHere" );
		m_DtWorldmap_SeeHere.AddBoxCollider();
		m_DtWorldmap_SeeHere.SetUseBoxCollider( true );
		m_DtWorldmap_SeeHere.SetLocationZ( m_DtWorldmap_SeeHere.GetLocation().z-0.1f );
		

		UIbase.CreateControl( ref m_BoxWorldmap_ListBg,				"worldmap_ListBg" );
		m_BoxWorldmap_ListBg.SetLocationZ( m_BoxWorldmap_ListBg.GetLocation().z-0.1f );
		
		UIbase.CreateControl( ref m_LbWorldmap_List,				"worldmap_List" );
		m_LbWorldmap_List.UseColumnRect = false;
		m_LbWorldmap_List.ColumnNum		= 1;
		m_LbWorldmap_List.LineHeight	= 22f;
		m_LbWorldmap_List.SetColumnWidth( (int)( m_LbWorldmap_List.GetSize().x ), 0, 0, 0, 0 );
		m_LbWorldmap_List.SelectionChange += this.SelectMove;
		m_LbWorldmap_List.AutoListBox = false;
		m_LbWorldmap_List.SetLocationZ( m_LbWorldmap_List.GetLocation().z-0.1f );
		m_LbWorldmap_List.BG.enabled = true;
		if( null != m_LbWorldmap_List.slider )
		{
			UnityEngine.GameObject.Destroy( m_LbWorldmap_List.slider.gameObject );
		}

		UIbase.CreateControl( ref m_DtWorldmap_MainBar,				"worldmap_mainbar" );
		UIbase.CreateControl( ref m_BtnWorldmap_Close,				"worldmap_close" );
		m_BtnWorldmap_Close.Click							+= this.CloseForm;

		UIbase.CreateControl( ref m_Label_unity_Mfont,			"Label_unity_Mfont" );
		UIbase.CreateControl( ref m_Label_unity_Mfont2,			"Label_unity_Mfont2" );
		string msg = string.Empty;
		CTextParser kTextParser = NrTSingleton<CTextParser>.Instance;
		kTextParser.ReplaceParam( ref msg, NrTSingleton<TableText>.Instance.GetTextByInterface("2201"), "unitynum", NrTSingleton<MilitaryUnitySystem>.Instance.MY_CLEAR_COUNT+1);
		m_Label_unity_Mfont.Text = msg;

		UIbase.CreateControl( ref m_worldmap_unity, "worldmap_unity" );
		m_worldmap_unity.Click += new EZValueChangedDelegate(this.ClickMilitaryUnity);
	
		UIbase.CreateControl( ref m_DrawTexture_Red, "DrawTexture_Red" );
		UIbase.CreateControl( ref m_DrawTexture_Blue, "DrawTexture_Blue" );


		UIbase.CreateControl( ref m_Toggle_Toggle1,		"Toggle_Toggle1" );
		m_Toggle_Toggle1.CheckedChanged	+= this.CheckChangedUnityM;

		UIbase.CreateControl( ref m_Toggle_Toggle2,		"Toggle_Toggle2" );
		m_Toggle_Toggle2.CheckedChanged += this.CheckChangedSiege;

		m_DrawTexture_Red.Visible = false;
		m_DrawTexture_Blue.Visible = false;

		m_BtnWorldmap_Castle.Visible				= false;
		m_BtnWorldmap_battleField.Visible			= false;
		m_BtnWorldMap_Mine.Visible		= false;
		m_LblWorldmap_castleLabel.Visible			= false;
		m_LblWorldmap_battleFieldLabel.Visible		= false;
		m_LBlWorldmap_MineLabel.Visible		= false;
		m_LbWorldmap_List.Visible					= false;
		m_BoxWorldmap_ListBg.Visible				= false;

		//스크린 드래그 안됨
		this.InteractivePanel.draggable				= false;

		// Font 이동값
		LABELMOVEX				= ( (int)(m_LblWorldmap_castleLabel.width*0.5f) ) - ( (int)(m_BtnWorldmap_Castle.GetSize().x*0.5f) );
		LABELMOVEY				= (  (int)m_BtnWorldmap_Castle.GetSize().y ) + 2;

		/// 마을 버튼
		LABELMINEMOVEX			= ( (int)(m_LBlWorldmap_MineLabel.width*0.5f) ) - ( (int)(m_BtnWorldMap_Mine.GetSize().x*0.5f) );
		LABELMINEMOVEY			= (  (int)m_BtnWorldMap_Mine.GetSize().y ) + 2;

		// 맵으로 이동시키기 이전에 Z 축 올려 놓아야 기존값으로 변경되지 않게 함
		this.SetLocation( this.GetLocation().x, this.GetLocationY(), G_UI_LAYER.ePANEL38 );	//인풋Texture37보다 위에 보여지게 합니다.
		
		/// 보스몬스터 이동 처리
		if ( m_TargetMoveMapData == null )
			m_TargetMoveMapData = new TargetMoveMapData();

		// 초기 도시 아이콘은 비활성 
		SetVisibleStrategicPointAll( false );

		if(NrTSingleton<NrContentsDisableManager>.Instance.Is_System(Plugin_Common.E_SYSTEM_ON_OFF_TYPE.E_SYSTEM_ON_OFF_TYPE_MILITARY_UNITY) == true)
		{
			m_worldmap_unity.Visible = false;
			m_Toggle_Toggle1.Visible = false;
			m_Toggle_Toggle2.Visible = false;

			m_Label_unity_Mfont.Visible = false;
			m_Label_unity_Mfont2.Visible = false;
		}
		else
		{
			ToggleFirstSetting( );
		}
	}

	/// <summary>
	/// Default toggle state: military-unity view on, siege view off.
	/// </summary>
	void ToggleFirstSetting( )
	{
		m_Toggle_Toggle1.SetToggleState(true);
		m_Toggle_Toggle2.SetToggleState(false);
	}

	/// <summary>
	/// Creates the map controls. Dungeons come first: only those with Show_Map above zero are
	/// included, and TYPE selects the template and the list. Resources with GROUP_ASSIGNED above
	/// zero follow as mine icons.
	/// </summary>
	void InitButtonData(UIBaseFileManager uiBaseFileManager)
	{
		// Dictionary iteration order decides creation order, and with it the order of the icon
		// lists.
		Dictionary<long, DUNGEON> dungeonList = DUNGEON_Manager.Get_Instance().Get_Collection();

		foreach (DUNGEON dungeentb in dungeonList.Values)
		{
			// Entries whose Show_Map is zero or negative get no controls and never appear on the
			// map.
			if(dungeentb.Show_Map <= 0)
				continue;

			MapData mapData = new MapData();
			mapData.m_i32DUN_ID = dungeentb.DUN_ID;

			// 이벤트 도시 컨트롤 생성을 위한 임시 변수
			string strButtonName = "BtnDun_" + dungeentb.DUN_ID.ToString("00");
			string strLabelName = "lbDun_" + dungeentb.DUN_ID.ToString("00");
			string strEventBgName = "DrawTextureEventBg_" + dungeentb.DUN_ID.ToString("00");
			string strEventBgTooltipName = "DrawTextureEventTooltipBg_" + dungeentb.DUN_ID.ToString("00");
			string strEventCity = "LabelEventCity_" + dungeentb.DUN_ID.ToString("00");//① 이벤트도시

			string strButtonType = string.Empty;
			string strLabelType = string.Empty;
			// Type 1 uses the castle template, types 2 and 4 the battlefield template, and type 3
			// the fort template.
			switch( dungeentb.TYPE )
			{
			case 1:// 성
				{
					strButtonType = "worldmap_castle";
					strLabelType = "worldmap_castleLabel";
				}
				break;
			case 2:// 던전
			case 4:// 요새
				{
					strButtonType = "worldmap_battleField";
					strLabelType = "worldmap_battleFieldLabel";
				}
				break;
			case 3:// 관문
				{
					strButtonType = "worldmap_fort";
					strLabelType = "worldmap_fortLabel";
				}
				break;
			}

			// Table coordinates are halved onto the 1024 map and Y is flipped so a larger
			// WORLDMAP_Y sits higher. Example: X 800, Y 600 and a half button of 16 give (400-16,
			// 1024-300-16) = (384, 708).
			mapData.m_vBasePos = new Vector2( (int)( dungeentb.WORLDMAP_X * 0.5f ) - (int)m_BtnThisPosHalfSizeX, (int)( SIZE - dungeentb.WORLDMAP_Y*0.5f ) - (int)m_BtnThisPosHalfSizeY );

			Button button = null;
			uiBaseFileManager.CreateControl(ref button, strButtonType);
			button.SetLocation( (int)mapData.m_vBasePos.x, ( (int)mapData.m_vBasePos.y ) );
			// TabIndex carries the dungeon ID; ButtonEvent reads it back to find the sections.
			button.TabIndex = dungeentb.DUN_ID;
			button.name = strButtonName;
			button.Click += this.ButtonEvent;

			FlashLabel label = null;
			string strDunName = string.Empty;
			uiBaseFileManager.CreateControl(ref label, strLabelType);
			label.SetLocation( ( button.GetLocation().x-LABELMOVEX ), button.GetLocationY()+LABELMOVEY );
			strDunName = m_textMgr.GetText( dungeentb.LANG_TYPE, dungeentb.LANG_IDX );
			label.Text = strDunName;
			label.name = strLabelName;

			#region 이벤트 도시 초기화
			/// 전황/이벤트도시 표시
			uiBaseFileManager.CreateControl( ref mapData.m_dtEventBG, "DrawTexture_eventbg2" );
			mapData.m_dtEventBG.SetLocation( ( button.GetLocation().x ), button.GetLocationY() );
			mapData.m_dtEventBG.name = strEventBgName;

			uiBaseFileManager.CreateControl( ref mapData.m_dtEventTooltipBG, "DrawTexture_Event_tooltipBG" );
			mapData.m_dtEventTooltipBG.SetLocation( ( button.GetLocation().x ), button.GetLocationY() );
			mapData.m_dtEventTooltipBG.name = strEventBgTooltipName;

			uiBaseFileManager.CreateControl( ref mapData.m_lblEventCity, "Label_EventCity" );
			mapData.m_lblEventCity.SetLocation( ( button.GetLocation().x ), button.GetLocationY() );
			mapData.m_lblEventCity.name = strEventCity;
			#endregion

			mapData.m_Button				= button;
			mapData.m_Label					= label;
			mapData.m_strDunName			= strDunName;

			// Only types 1, 2 and 3 are stored; a type 4 entry still gets its controls but is in
			// no list, so the view and show methods never touch it.
			switch ( dungeentb.TYPE )
			{
			case 1:// 성
				m_CastleList.Add( mapData );
				break;
			case 2:// 던전
				m_DungeonList.Add( mapData );
				break;
			case 3:// 관문
				m_GwanList.Add( mapData );
				break;
			}
		}

		//마을 버튼 초기화
		int iCount				= 0;
		// Mine icons use a running counter for names and DUN_ID 0, and get no click handler.
		Dictionary<int, ResourceInfoTable> kTable = ResourceInfoManager.Get_Instance().Get_Collection();
		foreach( ResourceInfoTable kResource in kTable.Values )
		{
			if( kResource.GROUP_ASSIGNED > 0 )
			{
				MapData mapData = new MapData();
				// Overwritten a few lines below; the second assignment, with halved and flipped
				// coordinates, is the one used.
				mapData.m_i32DUN_ID = 0;
				mapData.m_vBasePos = new Vector2( (int)( kResource.POSX ), (int)( kResource.POSY ) );

				string strButtonName = "BtnMine_" + iCount.ToString("00");
				string strLabelName		= "lbMine_" + iCount.ToString("00");	
				string strEventBgName = "DrawTextureEventBg_" + iCount.ToString("00");
				string strEventBgTooltipName = "DrawTextureEventTooltipBg_" + iCount.ToString("00");
				string strEventCity = "LabelEventCity_" + iCount.ToString("00");//① 이벤트도시

				string strButtonType = "worldmap_Mine";
				string strLabelType = "worldmap_MineLabel";
				// Same transform as for dungeons, but centred with the mine template's half size.
				mapData.m_vBasePos = new Vector2( (int)( kResource.POSX*0.5f ) - (int)m_BtnWorldMap_MineHalfSizeX, (int)( SIZE - kResource.POSY*0.5f ) - (int)m_BtnWorldMap_MineHalfSizeY );

				Button button = null;
				uiBaseFileManager.CreateControl(ref button, strButtonType);
				button.SetLocation( (int)mapData.m_vBasePos.x, ( (int)mapData.m_vBasePos.y ) );
				button.name = strButtonName;
				
				FlashLabel label = null;
				string strDunName = string.Empty;
				uiBaseFileManager.CreateControl(ref label, strLabelType);
				label.SetLocation( ( button.GetLocation().x-LABELMINEMOVEX ), button.GetLocationY()+LABELMINEMOVEY );
				label.name = strLabelName;
				strDunName	= NrTSingleton<TableText>.Instance.GetText( kResource.LANG_TYPE, kResource.LANG_IDX );
				label.Text = strDunName;

				#region 이벤트 도시 초기화
				UnityForms.DrawTexture dtEventBG		= null;
				uiBaseFileManager.CreateControl( ref dtEventBG, "DrawTexture_eventbg2" );
				dtEventBG.SetLocation( ( button.GetLocation().x ), button.GetLocationY() );
				dtEventBG.name = strEventBgName;

				UnityForms.DrawTexture dtEventTooltipBG		= null;
				uiBaseFileManager.CreateControl( ref dtEventTooltipBG, "DrawTexture_Event_tooltipBG" );
				dtEventTooltipBG.SetLocation( ( button.GetLocation().x ), button.GetLocationY() );
				dtEventTooltipBG.name = strEventBgTooltipName;

				UnityForms.Label lbtemp				= null;
	
				uiBaseFileManager.CreateControl( ref lbtemp, "Label_EventCity" );
				lbtemp.SetLocation( ( button.GetLocation().x ), button.GetLocationY() );
				lbtemp.name = strEventCity;
				#endregion

				mapData.m_Button				= button;
				mapData.m_Label					= label;
				mapData.m_strDunName			= strDunName;
				mapData.m_dtEventBG				= dtEventBG;

#region 액자 드로우 텍스처.
				mapData.m_dtEventTooltipBG		= dtEventTooltipBG;
#endregion
				mapData.m_lblEventCity			= lbtemp;

				m_MineList.Add( mapData );

				++iCount;
			}
		}
	}

	/// <summary>
	/// Closes itself when the auto-path form is already shown, then runs the base setup and
	/// ResetControl regardless.
	/// </summary>
	public override void InitData()
	{
		if( NrTSingleton<FormsManager>.Instance.IsShow(G_ID.TING_AUTO_PATH) )
		{
			Close();
		}
			
		base.InitData();

		ResetControl();
	}

	/// <summary>
	/// Does nothing for the full-screen world-map window ID or while hidden. Otherwise it handles
	/// input and positioning for the current mode and redraws through ShowAll.
	/// </summary>
	public override void Update()
	{		
		if( base.WindowID == (int)G_ID.WORLDMAP_FULL_UI )
		{
			return;
		}

		if( base.Visible == false )
			return;
		
		if( base.Visible )
		{
			// Interactive mode: a rebuild on screen-size change, click routing, drag updates, then
			// the user arrow and icons.
			if (m_bOperationMapMode == false)
			{
				if( GUICamera.width != m_fScreenWidth ||
					GUICamera.height != m_FScreenHeight )
				{
					ResetControl();
				}

				float	fMousePosX		= 0;
				float	fMousePosY		= 0;

				// Screen pixels are scaled into GUI-camera units and Y is flipped, since the mouse
				// origin is bottom-left. Example: with a 1920x1080 screen and a 960x540 GUI, the
				// mouse at (960, 270) becomes (480, 405).
				fMousePosX = (1f/Screen.width * Input.mousePosition.x) * GUICamera.width;
				fMousePosY = GUICamera.height - (1f/Screen.height * Input.mousePosition.y) * GUICamera.height;
				
				// A new press is routed only when no drag is running and this form is the one
				// under the mouse, so presses over other forms do not scroll the map.
				if( UnityEngine.Input.GetMouseButtonDown(0) == true ||
					UnityEngine.Input.GetMouseButtonDown(1) == true)
				{
					// The order below sets priority: the settings child form, then the open
					// section list, then the mini-map box, then the viewer, and the background
					// last.
					if( m_bDragMove == false &&
						m_bSmallMapDragMove == false &&
						base.WindowID == NrTSingleton<FormsManager>.Instance.MouseOverFormID() )
					{
						// 자식폼의 경우 우선처리
						if( IsChildUI( fMousePosX, fMousePosY ) == true )
						{
							return;
						}

						// 섹션 리스트 영역
						if( IsSectionList( fMousePosX, fMousePosY ) == true )
						{
							return;
						}

						if( UpdateMouseDownEventSeeHere( fMousePosX, fMousePosY ) == false &&
							UpdateMouseDownEventViewer( fMousePosX, fMousePosY ) == false )
						{
							UpdateMouseDownEventWorldMapBG( fMousePosX, fMousePosY );
						}
					}
				}

				// Any button release ends both kinds of drag.
				if( UnityEngine.Input.GetMouseButtonUp(0) == true ||
					UnityEngine.Input.GetMouseButtonUp(1) == true )
				{
					m_bDragMove = false;
					m_bSmallMapDragMove = false;
				}

				// At most one drag flag can be set by a press, so only one handler moves the map
				// per frame.
				if( m_bSmallMapDragMove == true)
				{
					UpdateMousePosOnSeeHere( fMousePosX, fMousePosY );
				}

				if( m_bDragMove == true)
				{		
					UpdateMousePosOnWorldMapBG( fMousePosX, fMousePosY );
				}

				// 맵 이동 중일때, 선택리스트 닫기
				if( m_bSmallMapDragMove == true || m_bDragMove == true )
				{
					// 사냥터 리스트를 닫아 준다.
					if(m_LbWorldmap_List.Visible == true)
					{
						m_LbWorldmap_List.Visible = false;
						m_BoxWorldmap_ListBg.Visible = false;
					}
				}

				// 추가 : 월드맵 유저 표시
				NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar( 1 );
				// When the character is auto-moving (or missing), the map is re-centred on the
				// user every frame; otherwise the map stays where the drag left it.
				if( kChar != null && kChar.IsAutoMove() == false )
				{
					SetUserPos();
					UserView();
					ShowAll();
				}
				else
				{
					SetUserPos();
					SetMapPosForWorld();
					CalcBoundForWorld();
					UserView();
					ShowAll();
				}
			}
			else
			{
				// 카메라 이동 계산
				if( m_fTime <= m_fCameraMoveTime && ( m_fCameraMoveTime > 0 ) )
				{
					// Glide step: adds (cur-prev)·dt/time to the current point, so over
					// m_fCameraMoveTime seconds the total adds up to cur-prev. Example: 100 units
					// over 2 s at dt 0.5 moves 25 per frame.
					Vector2 vMove = m_vCurPos - m_vPrevPos;
					m_fTime += Time.deltaTime;

					// The step is applied through SetMapPos(float, float), which clamps it the
					// same way a named focus is clamped.
					vMove = vMove * Time.deltaTime * ( 1 / m_fCameraMoveTime );
					m_vTempPos = m_vTempPos + vMove;
					
					SetMapPos( m_vTempPos.x, m_vTempPos.y );
				}

				// 맵 해상도 변화
				if( GUICamera.width != m_fScreenWidth ||
					GUICamera.height != m_FScreenHeight )
				{
					ResetControl();
				}

				// 맵 이동 기준.
				float	fMousePosX		= 0f;
				float	fMousePosY		= 0f;

				// With the mouse fixed at (0,0), the press stores 0 as the last position, so both
				// drag handlers see zero deltas and only run CalcBound on the current offset.
				UpdateMouseDownEventWorldMapBG( fMousePosX, fMousePosY );
				UpdateMousePosOnSeeHere( fMousePosX, fMousePosY );
				UpdateMousePosOnWorldMapBG( fMousePosX, fMousePosY );

				// 사냥터 리스트를 닫아 준다.
				if(m_LbWorldmap_List.Visible == true)
				{
					m_LbWorldmap_List.Visible = false;
					m_BoxWorldmap_ListBg.Visible = false;
				}

				// 추가 : 월드맵 유저 표시
				NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar( 1 );
				// Same user tracking as interactive mode, so a moving character still drives the
				// view during the glide.
				if( kChar != null && kChar.IsAutoMove() == false )
				{
					SetUserPos();
					UserView();
					ShowAll();
				}
				else
				{
					SetUserPos();
					SetMapPosForWorld();
					CalcBoundForWorld();
					UserView();
					ShowAll();
				}

				// Called every frame; after the first call has hidden the chrome, ShowOperationMap
				// returns early.
				ShowOperationMap( true );
			}
		}
	}
	#endregion

	#region USER_FUNCTION

	/// <summary>
	/// Glide duration used by the next SetMapPos(string, …); 0 stops gliding.
	/// </summary>
	public void SetCameraMoveTime( float fCameraMoveTime )
	{
		m_fCameraMoveTime = fCameraMoveTime;
	}

	// 자식 폼 영역 확인
	bool IsChildUI( float fMousePosX, float fMousePosY )
	{
		// Returns true only while the settings form is shown and the point lies strictly inside
		// its rectangle.
		if( NrTSingleton<FormsManager>.Instance.IsShow(G_ID.WORLDMAP_SETTING) == true )
		{
			UI_WorldMap_Setting kTemp		= NrTSingleton<FormsManager>.Instance.GetForm(G_ID.WORLDMAP_SETTING) as UI_WorldMap_Setting;
			if( null != kTemp )
			{
				if( fMousePosX > kTemp.GetLocation().x &&
					fMousePosX < kTemp.GetLocation().x + kTemp.GetSize().x &&
					fMousePosY > kTemp.GetLocationY() &&
					fMousePosY < kTemp.GetLocationY() + kTemp.GetSize().y )
				{
					return true;
				}
			}
		}

		return false;
	}

	// 섹션 리스트 영역 확인
	bool IsSectionList( float fMousePosX, float fMousePosY )
	{
		// Returns true only when the list background is visible and the point is strictly inside
		// it, so clicks on the list do not start a map drag.
		if( m_BoxWorldmap_ListBg.Visible == true )
		{
			if( fMousePosX > m_BoxWorldmap_ListBg.GetControlRect().xMin &&
				fMousePosX < m_BoxWorldmap_ListBg.GetControlRect().xMax &&
				fMousePosY > m_BoxWorldmap_ListBg.GetControlRect().yMin &&
				fMousePosY < m_BoxWorldmap_ListBg.GetControlRect().yMax )
			{
				return true;
			}
		}

		return false;
	}

	// 현재 보는 영역 클릭
	bool UpdateMouseDownEventSeeHere( float fMousePosX, float fMousePosY )
	{
		// A press inside the "see here" box starts a box drag from the current point without
		// moving anything yet.
		if( fMousePosX > m_DtWorldmap_SeeHere.GetControlRect().xMin &&
			fMousePosX < m_DtWorldmap_SeeHere.GetControlRect().xMax &&
			fMousePosY > m_DtWorldmap_SeeHere.GetControlRect().yMin &&
			fMousePosY < m_DtWorldmap_SeeHere.GetControlRect().yMax )
		{
			m_fTempPosX = fMousePosX;
			m_fTempPosY = fMousePosY;
			m_bSmallMapDragMove= true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Box drag: moves the box by the mouse delta and the map by delta times the move rate, so a
	/// 10-unit drag at rate 5.12 scrolls the map by 51.2.
	/// </summary>
	void UpdateMousePosOnSeeHere( float fMousePosX, float fMousePosY )
	{
		// The deltas are taken from the previous frame's point, which is stored again at the end
		// so each frame moves only by its own motion.
		float	fDeltaX			= fMousePosX - m_fTempPosX;
		float	fDeltaY			= fMousePosY - m_fTempPosY;

		m_fMapMoveX		+= fDeltaX * m_fMoveRateX;
		m_fMapMoveY		+= fDeltaY * m_fMoveRateY;

		m_fMovePosX		+= fDeltaX;
		m_fMovePosY		+= fDeltaY;

		CalcBound();

		m_fTempPosX		= fMousePosX;
		m_fTempPosY		= fMousePosY;
	}

	// 작은 지도 클릭
	bool UpdateMouseDownEventViewer( float fMousePosX, float fMousePosY )
	{
		// A press anywhere in the viewer frame jumps the box so it centres on the click, then
		// continues as a box drag.
		bool bViewerChecker = false;
		if( fMousePosX > m_DtWorldmap_viewerFrame.GetControlRect().xMin &&
			fMousePosX < m_DtWorldmap_viewerFrame.GetControlRect().xMax &&
			fMousePosY > m_DtWorldmap_viewerFrame.GetControlRect().yMin &&
			fMousePosY < m_DtWorldmap_viewerFrame.GetControlRect().yMax )
		{
			bViewerChecker = true;
		}

		if( bViewerChecker == true )
		{
			// Example: viewer x 760, box width 187.5 and a click at 900 give 900-760-93.75 =
			// 46.25, and a map offset of 46.25·5.12 ≈ 236.8.
			m_fMovePosX = fMousePosX-m_DtWorldmap_viewer.GetLocation().x-m_DtWorldmap_SeeHere.GetSize().x*0.5f;
			m_fMovePosY = fMousePosY-m_DtWorldmap_viewer.GetLocationY()-m_DtWorldmap_SeeHere.GetSize().y*0.5f;
			m_fMapMoveX = m_fMovePosX * m_fMoveRateX;
			m_fMapMoveY = m_fMovePosY * m_fMoveRateY;

			CalcBound();

			m_fTempPosX = fMousePosX;
			m_fTempPosY = fMousePosY;
			m_bSmallMapDragMove= true;
		}

		return bViewerChecker;
	}

	// 월드맵 배경 클릭
	void UpdateMouseDownEventWorldMapBG( float fMousePosX, float fMousePosY )
	{
		// Fallback for any other press: it always starts a background drag, which is why Update
		// calls it last.
		m_fTempPosX = fMousePosX;
		m_fTempPosY = fMousePosY;
		m_bDragMove = true;
	}

	/// <summary>
	/// Background drag moves the opposite way to a box drag: the map offset falls by the delta and
	/// the box by delta divided by the rate, so the content follows the pointer.
	/// </summary>
	void UpdateMousePosOnWorldMapBG( float fMousePosX, float fMousePosY )
	{
		if( m_bDragMove == false )
		{
			return;
		}

		float	fDeltaX			= fMousePosX - m_fTempPosX;
		float	fDeltaY			= fMousePosY - m_fTempPosY;

		m_fMapMoveX -= fDeltaX;
		m_fMapMoveY -= fDeltaY;

		m_fMovePosX -= fDeltaX / m_fMoveRateX;
		m_fMovePosY -= fDeltaY / m_fMoveRateY;

		CalcBound();

		m_fTempPosX		= fMousePosX;
		m_fTempPosY		= fMousePosY;
	}

	/// <summary>
	/// Keeps the offset non-negative and the box inside the viewer. When the box hits its far edge,
	/// the map offset is recomputed from the box so both stay in step.
	/// </summary>
	void CalcBound()
	{
		if( m_fMapMoveX < 0 )
		{
			m_fMapMoveX= 0;
		}
		if( m_fMapMoveY < 0 )
		{
			m_fMapMoveY = 0;
		}

		if( m_fMovePosX < 0)
		{
			m_fMovePosX=0;
		}
		// The upper limit is viewer size minus box size; the map offset has no separate upper
		// clamp and is capped only through this recomputation.
		if( m_fMovePosX > ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x) )
		{
			m_fMovePosX = ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x);
			m_fMapMoveX = m_fMovePosX*m_fMoveRateX;
		}
		if( m_fMovePosY < 0)
		{
			m_fMovePosY = 0;
		}
		if( m_fMovePosY > (( m_DtWorldmap_viewer.GetSize().y ) - m_DtWorldmap_SeeHere.GetSize().y ))
		{
			m_fMovePosY = ( ( m_DtWorldmap_viewer.GetSize().y ) - m_DtWorldmap_SeeHere.GetSize().y );
			m_fMapMoveY = m_fMovePosY*m_fMoveRateY;
		}
	}

	/// <summary>
	/// Drops the cached player references and closes the child forms this map can open.
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();

		m_TargetUser		= null;
		m_kCharMapInfo		= null;

		NrTSingleton<FormsManager>.Instance.CloseForm( G_ID.WORLDMAP_SETTING );
		NrTSingleton<FormsManager>.Instance.CloseForm( G_ID.MILITARY_UNITE );
		NrTSingleton<FormsManager>.Instance.CloseForm( G_ID.MILITARYUNITY_INFO_UI );
	}

	/// <summary>
	/// Base closing first, then the same cleanup as OnClose.
	/// </summary>
	public override void CloseForm( IUIObject sender )
	{
		base.CloseForm( sender );
		OnClose();
	}

	void ResetControl()
	{
	}

	#region BUTTON_EVENT
	/// <summary>
	/// Opens the section list next to the clicked icon. Sections with SORT_ID 0 are skipped, the
	/// list width is estimated from the longest label, the rest are sorted, and the list and its
	/// background are placed 5 units to the right of the button.
	/// </summary>
	void ButtonEvent(IUIObject obj)
	{
		UnityForms.Button button = (UnityForms.Button)obj;
		short itemKey = (short)button.TabIndex;
		float	fButtonWidth		= 0f;
		
		if( button != null )
		{
			// 동일 한 버튼을 누를 경우 리스트 리턴
			if( itemKey == m_nSelectDungeonID )
			{
				// A repeat click on the same icon while its list is open leaves everything as is.
				if( m_LbWorldmap_List.Visible == true )
				{
					return;
				}
			}

			// Both are cleared before the lookups, so if either lookup fails the list stays empty
			// and is not moved.
			m_DungeonSectionList.Clear();
			m_LbWorldmap_List.Clear();
			
			m_nSelectDungeonID = itemKey;
			// Sections and the dungeon are both looked up by the button's TabIndex.
			SortedDictionary<byte, DUNGEON_SECTION> listTable = DUNGEON_SECTION_Manager.Get_Instance().Get_Value( itemKey );		

			// The dungeon record is needed only for its TYPE; type 2 labels get a monster-level
			// suffix.
			if(listTable == null)
				return;

			DUNGEON dungeontb = DUNGEON_Manager.Get_Instance().Get_Castle( m_nSelectDungeonID );
			if(dungeontb == null)
				return;

			// 섹션 이름을 얻어 길이를 체크하여 리스트의 길이를 정한다.
			foreach( DUNGEON_SECTION data_section in listTable.Values )
			{
				// 섹션이 0번은 제외 한다.
				if( data_section.SORT_ID == 0 )
					continue;

				// 스트링의 길이를 체크하여 버튼의 길이를 변경 한다.
				float fLength = 0f;
				string strName		= m_textMgr.GetText( data_section.LANG_TYPE, data_section.LANG_IDX );

				// Difficulty minus one, cast to byte; a difficulty of 0 wraps to 255.
				byte byDif			= (byte)(( NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() ) - 1);
				int nMLevel			= DUNGEON_SECTION_Manager.Get_Instance().GetMonsterLevel( data_section.DUN_ID, data_section.SEC_ID, byDif );

				m_strBuilder.Remove(0, m_strBuilder.Length);
				m_strBuilder.Append( strName );
				// Example: "AB" plus " [Lv. 12]" is 11 narrow characters, so 88 units, plus the
				// 20-unit margin makes 108.
				if( dungeontb.TYPE == 2 )
				{
					m_strBuilder.Append(" [" );
					m_strBuilder.Append( "Lv. ");
					m_strBuilder.Append( nMLevel.ToString() );
					m_strBuilder.Append( "]" );

				}
				// Same width estimate as the event tooltip: 15 units for characters inside the
				// code's range and 8 for any other.
				for( int i = 0; i < m_strBuilder.Length; i++)
				{
					// 한글은 넓게.
					if( 44032 < m_strBuilder[i] && 55199 > m_strBuilder[i] )
					{
						fLength += 15f;
					}
					// 나머지 글씨는 짧게.
					else
					{
						fLength += 8f;
					}
				}
				
				// 줄바꿈이 되지 않도록 여분을 더한다.
				fLength += 20;

				// Keeps the widest label so every row fits in the single column.
				if( fButtonWidth < fLength )
				{
					fButtonWidth = fLength;
				}

				m_DungeonSectionList.Add( data_section );
			}

			// Ascending by SORT_ID, then SEC_ID, so the list order does not depend on the
			// dictionary.
			m_DungeonSectionList.Sort( CompareSortId );

			//ListItem 설정
			m_LbWorldmap_List.SetColumnWidth( (int)fButtonWidth, 0, 0, 0, 0 );
			// Column and box widths both use the estimate so rows do not wrap.
			m_LbWorldmap_List.SetSize( fButtonWidth, m_LbWorldmap_List.GetSize().y );

			foreach( DUNGEON_SECTION data_section in m_DungeonSectionList )
			{
				UnityForms.ListItem item	= new UnityForms.ListItem();
				// The item key packs the dungeon ID and section as ID*100 + SEC_ID. The warp
				// methods decode it with /100 and %100, so SEC_ID must stay below 100 or the two
				// values run together.
				item.Key = (int)(itemKey * 100 + data_section.SEC_ID);

				string strName		= m_textMgr.GetText( data_section.LANG_TYPE, data_section.LANG_IDX );

				byte byDif			= (byte)(( NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty() ) - 1);

				int nMLevel			= DUNGEON_SECTION_Manager.Get_Instance().GetMonsterLevel( data_section.DUN_ID, data_section.SEC_ID, byDif );
				 
				// The colour tag is inserted between the name and the level suffix, so only the
				// suffix takes that colour.
				string strLevelColor	= NrTSingleton<CTextParser>.Instance.GetTextColor( 1106.ToString() );

				m_strBuilder.Remove(0, m_strBuilder.Length);
				m_strBuilder.Append( strName );
				m_strBuilder.Append( strLevelColor );

				if( dungeontb.TYPE == 2 )
				{
					m_strBuilder.Append(" [" );
					m_strBuilder.Append( "Lv. ");
					m_strBuilder.Append( nMLevel.ToString() );
					m_strBuilder.Append( "]" );
				}

				item.SetColumnStr( 0, m_strBuilder.ToString(), NrTSingleton<CTextParser>.Instance.GetTextColor( "01" ) );

				m_LbWorldmap_List.Add( item );
			}

			// The view area covers every row, since the slider was removed in InitializeComponent.
			m_LbWorldmap_List.SetViewArea( m_LbWorldmap_List.Count );
			m_LbWorldmap_List.Visible = true;
			
			// The background is shown only when at least one section passed the SORT_ID filter.
			if(m_DungeonSectionList.Count > 0)
				m_BoxWorldmap_ListBg.Visible = true;
			else
				m_BoxWorldmap_ListBg.Visible = false;
		}

		// When no label was measured, the current list width is used for the background.
		if(fButtonWidth == 0f)
			fButtonWidth = m_LbWorldmap_List.GetSize().x;

		// The offset uses the castle template width for every kind of button.
		m_LbWorldmap_List.SetLocation(	button.GetLocation().x + m_BtnWorldmap_Castle.GetSize().x + 5,
										button.GetLocationY());
		m_BoxWorldmap_ListBg.MagneticMargin = 40;
		// The background frames the list with 1 unit on each side, 5 above and 5 below, matching
		// the +2 width and +10 height below.
		m_BoxWorldmap_ListBg.SetLocation(	button.GetLocation().x + m_BtnWorldmap_Castle.GetSize().x + 5 - 1,
											button.GetLocationY() - 5);
		m_BoxWorldmap_ListBg.SetSize( fButtonWidth+2, m_LbWorldmap_List.GetSize().y + 10 );
	}
	 void Mine_ButtonEvent(IUIObject obj)
	{
	}
	#endregion

	/// <summary>
	/// Comparison for List.Sort: ascending by SORT_ID, with ties broken by ascending SEC_ID, and 0
	/// only for an equal pair.
	/// </summary>
	private static int CompareSortId( DUNGEON_SECTION x, DUNGEON_SECTION y )
	{
		if( x.SORT_ID > y.SORT_ID )
		{
			return 1;
		}
		else if( x.SORT_ID == y.SORT_ID )
		{
			if( x.SEC_ID > y.SEC_ID )
			{
				return 1;
			}
			else if( x.SEC_ID == y.SEC_ID )
			{
				return 0;
			}
		}

		return -1;
	}

	void SelectMove(IUIObject obj)
	{
	}
	
#region Boss 워프
	/// <summary>
	/// Cancels any auto path before the warp request, so the character does not keep walking, and
	/// clears the pending boss move.
	/// </summary>
	public void direct_warp_to_dungeon( int DestMapIndex )
	{
		NrTSingleton<NrAutoPath>.Instance.CancelAutoMove();
		
		NrTSingleton<Warp>.Instance.direct_warp_to_dungeon( Protocol.Plugin.Define.eWARP_TYPE.eWARP_DUNGEON, DestMapIndex, 0, 0 );
		
		// 정상 워프가 일어나면 이동 설정 초기화
		m_TargetMoveMapData.m_bMoveing = false;
	}
#endregion


	/// <summary>
	/// Toggles the settings child form and places it at (0, 47) each time it opens.
	/// </summary>
	void MapSetting(IUIObject obj)
	{
		if( NrTSingleton<UnityForms.FormsManager>.Instance.IsShow( G_ID.WORLDMAP_SETTING ) == true )
		{
			NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm( G_ID.WORLDMAP_SETTING );
		}
		else
		{
			NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( G_ID.WORLDMAP_SETTING );

			// 셋팅은 우선 L-Top에 위치 시킨다.
			NrTSingleton<UnityForms.FormsManager>.Instance.SetPos( G_ID.WORLDMAP_SETTING, (int)( 0 ), (int)( 47 ) );
			// The form is loaded and positioned before Show so it first appears at that spot.
			NrTSingleton<UnityForms.FormsManager>.Instance.Show( G_ID.WORLDMAP_SETTING );
		}
	}

	/// <summary>
	/// Toggles the military-unity child form.
	/// </summary>
	void ClickMilitaryUnity(IUIObject obj)
	{
		if( NrTSingleton<FormsManager>.Instance.IsShow(G_ID.MILITARY_UNITE) == true )
		{
			NrTSingleton<FormsManager>.Instance.CloseForm( G_ID.MILITARY_UNITE );
		}
		else
		{
			this.SetChildForm( G_ID.MILITARY_UNITE );
		}
	}
	
	/// <summary>
	/// Acts only when the toggle turns on; turning it off does not undo the labels here.
	/// </summary>
	void CheckChangedUnityM( IUIObject obj )
	{
		Toggle check = (Toggle)obj;
		
		// Refreshes tooltip and name text for every castle.
		if( check.GetToggleState() )
		{

			foreach(MapData data in m_CastleList)
			{
				ShowMilitaryUnityInfo(data);
			}
		}
	}

	void CheckChangedSiege( IUIObject obj )
	{
		Toggle check = (Toggle)obj;
		
		if( check.GetToggleState() )
		{
			foreach(MapData data in m_CastleList)
			{
				ShowSiegeInfo(data);
			}
		}
	}

	/// <summary>
	/// Reapplies the siege view to all castles, but only while the siege toggle is on.
	/// </summary>
	public void OnRefreshSiegeData()
	{
		if(m_Toggle_Toggle2.GetToggleState())
		{
			foreach(MapData data in m_CastleList)
			{
				ShowSiegeInfo(data);
			}
		}
	}

	/// <summary>
	/// Sets the unity tooltip and label on one castle. It returns early when the castle is hidden,
	/// has no table record or has no unity data for the player.
	/// </summary>
	void ShowMilitaryUnityInfo( MapData info )
	{
		if(info == null)
			return;

		// Hidden castles are skipped, so their text is updated later when SetCastleView shows
		// them.
		if(m_bShow_Castle == false)
			return;

		DUNGEON dungeon = DUNGEON_Manager.Get_Instance().Get_Castle(info.m_i32DUN_ID);
		if(dungeon == null)
			return;

		PROTOCOL.GAME.MYMILITARYUNITY myMilitaryUnity = NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnity_CastleUnique( info.m_i32DUN_ID );
		if(myMilitaryUnity == null)
			return;

		SetMilitaryUnityTooltipText( dungeon, myMilitaryUnity, info.m_Button );
		SetDungeonNameText( dungeon, myMilitaryUnity, info.m_Label );
	}

	/// <summary>
	/// Restores the plain name and turns the tooltip off, under the same lookup checks as
	/// ShowMilitaryUnityInfo.
	/// </summary>
	void HideMilitaryUnityInfo(MapData info)
	{
		if(info == null)
			return;
		
		DUNGEON dungeon = DUNGEON_Manager.Get_Instance().Get_Castle(info.m_i32DUN_ID);
		if(dungeon == null)
			return;
		
		PROTOCOL.GAME.MYMILITARYUNITY myMilitaryUnity = NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnity_CastleUnique(info.m_i32DUN_ID);
		if(myMilitaryUnity == null)
			return;
		
		info.m_Button.ShowToolTip = false;
		if(info.m_Label.Visible)
		{
			string strName		= m_textMgr.GetText( dungeon.LANG_TYPE, dungeon.LANG_IDX );
			info.m_Label.Text = strName;
		}
	}

	/// <summary>
	/// Siege view: plain name on a visible label and the tooltip turned on. It needs only the
	/// dungeon record.
	/// </summary>
	void ShowSiegeInfo( MapData info )
	{
		if(info == null)
			return;
		
		DUNGEON dungeon = DUNGEON_Manager.Get_Instance().Get_Castle(info.m_i32DUN_ID);
		if(dungeon == null)
			return;

		if(info.m_Label.Visible)
		{
			string strName		= m_textMgr.GetText( dungeon.LANG_TYPE, dungeon.LANG_IDX );
			info.m_Label.Text = strName;
		}
		info.m_Button.ShowToolTip = true;
	}

	/// <summary>
	/// Caches the player object once the 3D model is ready. While none is cached, each call
	/// refreshes the map info and returns false.
	/// </summary>
	bool GetTarget()
	{
		if( null == m_TargetUser )
		{
			NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar( 1 );

			if(kChar != null)
			{
				// Until the model is ready the target stays null, and the next call tries again.
				if( kChar.IsReady3DModel() == true )
				{			
					m_TargetUser		= NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetMyCharObject();
				}
			}

			// Refreshed on each call while the target is missing, so UserView can still place the
			// arrow from it.
			m_kCharMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;

			if( null == m_TargetUser )
			{
				return false;
			}

			if(kChar == null)
				return false;
		}

		return true;
	}

	void SetUserPos()
	{
	}

	/// <summary>
	/// Places the user arrow. With a player object it also rotates the arrow by the negated world
	/// yaw, so the arrow turns the same way as the character seen from above. Without one it only
	/// positions the arrow.
	/// </summary>
	void UserView()
	{
		// Viewer height over width; a 200x100 viewer gives 0.5. Map positions are scaled by it
		// everywhere.
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		if( null != m_TargetUser)
		{
			Vector3 vUserRot		= Vector3.zero;
			vUserRot.x = 0;
			vUserRot.y = 0;
			vUserRot.z = -m_TargetUser.transform.rotation.eulerAngles.y;
			m_DtWorldmap_UserArrow.gameObject.transform.localEulerAngles = vUserRot;
			// X is world x·ratio·0.5 minus the scroll; Y is flipped from SIZE·ratio the same way,
			// so the arrow scrolls with the icons.
			m_DtWorldmap_UserArrow.SetLocation( m_v3UserPos.x * fMinMapSizeWeight * m_fSizeRate - m_fMapMoveX, SIZE * fMinMapSizeWeight - m_v3UserPos.z * fMinMapSizeWeight * m_fSizeRate - m_fMapMoveY );
		}
		else if( null != m_kCharMapInfo )
		{
			m_DtWorldmap_UserArrow.SetLocation( m_v3UserPos.x * fMinMapSizeWeight * m_fSizeRate - m_fMapMoveX, SIZE * fMinMapSizeWeight - m_v3UserPos.z * fMinMapSizeWeight * m_fSizeRate - m_fMapMoveY );
		}
	}

	/// <summary>
	/// Returns a focus point for a named icon plus the given offset. Castles, dungeons and mines
	/// are searched in that order and a later match overwrites an earlier one. An empty name
	/// focuses on the user's scaled position. With no match, the outputs keep the caller's values.
	/// </summary>
	void GetMapPos(string strDunName, ref float fFocusPosX, ref float fFocusPosY, float fPosX, float fPosY)
	{
		if( string.IsNullOrEmpty( strDunName ) == false )
		{
			foreach( MapData mapData in m_CastleList )
			{
				// Strips a bracketed prefix: text after the first ']' up to two characters before
				// the last '['. Example: "[1]Abc  [2]" yields "Abc".
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				// A ']' at index 0, or no ']' at all, means the stored name is compared as it is.
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					fFocusPosX = ( mapData.m_vBasePos.x + fPosX );
					fFocusPosY = ( mapData.m_vBasePos.y + fPosY );
					break;
				}
			}

			foreach( MapData mapData in m_DungeonList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					fFocusPosX = ( mapData.m_vBasePos.x+ fPosX );
					fFocusPosY = ( mapData.m_vBasePos.y + fPosY );
					break;
				}
			}

			foreach( MapData mapData in m_MineList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					fFocusPosX = ( mapData.m_vBasePos.x+ fPosX );
					fFocusPosY = ( mapData.m_vBasePos.y + fPosY );
					break;
				}
			}
		}
		else
		{
			// Example: user (400, 600) at rate 0.5 gives (200, 1024-300) = (200, 724).
			fFocusPosX = ( m_v3UserPos.x*m_fSizeRate );
			fFocusPosY = ( SIZE - m_v3UserPos.z*m_fSizeRate );
		}
	}
	
	/// <summary>
	/// Centres the map on a named icon or the user and clamps like CalcBound. It then records the
	/// old target as the glide start and the new one as its end, and restarts the glide timer.
	/// </summary>
	public void SetMapPos( string strDunName, float fPosX, float fPosY )
	{
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		float fFocusPosX = 0.0f;
		float fFocusPosY = 0.0f;
		// The focus starts at (0,0), so an unknown name focuses on the offset alone.
		GetMapPos( strDunName, ref fFocusPosX, ref fFocusPosY, fPosX, fPosY );
		// Subtracting half the screen puts the focus at the screen centre; negative results are
		// clamped to 0 below.
		m_fMapMoveX = fFocusPosX*fMinMapSizeWeight - ( GUICamera.width/2 );
		m_fMapMoveY = fFocusPosY*fMinMapSizeWeight - ( GUICamera.height/2 );

		if( m_fMapMoveX < 0 )
		{
			m_fMapMoveX= 0;
		}
		if( m_fMapMoveY < 0 )
		{
			m_fMapMoveY = 0;
		}

		// The box position is derived from the map offset, the reverse of a box drag.
		m_fMovePosX  = m_fMapMoveX/m_fMoveRateX;
		m_fMovePosY  = m_fMapMoveY/m_fMoveRateY;

		if( m_fMovePosX < 0)	// 상
		{
			m_fMovePosX=0;
		}
		if( m_fMovePosX > ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x) )
		{
			m_fMovePosX = ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x);
			m_fMapMoveX = m_fMovePosX*m_fMoveRateX;
		}
		if( m_fMovePosY < 0)	// 상
		{
			m_fMovePosY = 0;
		}
		if( m_fMovePosY > (( m_DtWorldmap_viewer.GetSize().y ) - m_DtWorldmap_SeeHere.GetSize().y ))
		{
			m_fMovePosY = ( ( m_DtWorldmap_viewer.GetSize().y ) - m_DtWorldmap_SeeHere.GetSize().y );
			m_fMapMoveY = m_fMovePosY*m_fMoveRateY;
		}

		// The glide starts from the previous target unless none was set yet (zero), in which case
		// it starts from the old start point.
		if( m_vCurPos != Vector2.zero )
			m_vPrevPos = m_vCurPos;

		m_vCurPos.x = fFocusPosX;
		m_vCurPos.y = fFocusPosY;
		
		m_fTime = 0;

		// The glide restarts from its start point; Update advances it back toward m_vCurPos.
		m_vTempPos = m_vPrevPos;
	}

	/// <summary>
	/// Same centring and clamping as the named overload but from a raw focus point; it changes no
	/// glide state, which lets the glide step call it every frame.
	/// </summary>
	void SetMapPos( float fPosX, float fPosY )
	{
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		float fFocusPosX = fPosX;
		float fFocusPosY = fPosY;

		m_fMapMoveX = fFocusPosX*fMinMapSizeWeight - ( GUICamera.width/2 );
		m_fMapMoveY = fFocusPosY*fMinMapSizeWeight - ( GUICamera.height/2 );

		if( m_fMapMoveX < 0 )
		{
			m_fMapMoveX= 0;
		}
		if( m_fMapMoveY < 0 )
		{
			m_fMapMoveY = 0;
		}

		m_fMovePosX  = m_fMapMoveX/m_fMoveRateX;
		m_fMovePosY  = m_fMapMoveY/m_fMoveRateY;

		if( m_fMovePosX < 0)	// 상
		{
			m_fMovePosX=0;
		}
		if( m_fMovePosX > ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x) )
		{
			m_fMovePosX = ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x);
			m_fMapMoveX = m_fMovePosX*m_fMoveRateX;
		}
		if( m_fMovePosY < 0)	// 상
		{
			m_fMovePosY = 0;
		}
		if( m_fMovePosY > (( m_DtWorldmap_viewer.GetSize().y ) - m_DtWorldmap_SeeHere.GetSize().y ))
		{
			m_fMovePosY = ( ( m_DtWorldmap_viewer.GetSize().y ) - m_DtWorldmap_SeeHere.GetSize().y );
			m_fMapMoveY = m_fMovePosY*m_fMoveRateY;
		}
	}

	/// <summary>
	/// Half sizes of the castle and mine template buttons, set in InitializeComponent and used to
	/// centre icons on their table coordinates.
	/// </summary>
	int m_BtnThisPosHalfSizeX;
	int m_BtnThisPosHalfSizeY;
	int m_BtnWorldMap_MineHalfSizeX;
	int m_BtnWorldMap_MineHalfSizeY;

	/// <summary>
	/// Moves the background when the offset changed, then redraws each enabled icon kind and the
	/// mini-map. The old offset is saved last because the view methods compare against it to skip
	/// unchanged frames.
	/// </summary>
	void ShowAll()
	{
		// Unchanged offsets skip the background move, and each view method makes the same check.
		if( m_fMapMoveX != m_fOldMovX ||
			m_fMapMoveY != m_fOldMovY )
		{ 
			m_DtWorldmap_BG.SetLocation( -m_fMapMoveX, -m_fMapMoveY );
		}

		if( m_bShow_Castle == true )
		{
			CastleView();
		}

		if( m_bShow_Dungeon == true )
		{
			DungeonView();
		}

		if( m_bShow_Gwan == true )
		{
			GwanView();
		}

		if( m_bShow_SmallMap == true )
		{
			SmallMapView();
		}

		if( m_bShow_Mine == true )
		{
			MineView();
		}

		// Saving any earlier would make every view method see no change and skip its icons.
		m_fOldMovX = m_fMapMoveX;
		m_fOldMovY = m_fMapMoveY;
	}

	/// <summary>
	/// Repositions castle icons only when the offset changed; an exception on one icon is logged
	/// and the rest are still placed.
	/// </summary>
	void CastleView()
	{
		// Same early return as ShowAll, so a frame without scrolling costs nothing here.
		if( m_fOldMovX == m_fMapMoveX &&
			m_fOldMovY == m_fMapMoveY )
		{
			return;
		}

		foreach(MapData data in m_CastleList)
		{
			try
			{
				SetLocationData(data);
			}
			catch(System.Exception e)
			{
				TsLog.LogError( e.ToString() );
			}
		}
	}

	void DungeonView()
	{
		if( m_fOldMovX == m_fMapMoveX &&
			m_fOldMovY == m_fMapMoveY )
		{
			return;
		}

		foreach(MapData data in m_DungeonList)
		{
			try
			{
				SetLocationData(data);
			}
			catch(System.Exception e)
			{
				TsLog.LogError( e.ToString() );
			}
		}
	}

	void GwanView()
	{
		if( m_fOldMovX == m_fMapMoveX &&
			m_fOldMovY == m_fMapMoveY )
		{
			return;
		}

		foreach(MapData data in m_GwanList)
		{
			try
			{
				SetLocationData(data);
			}
			catch(System.Exception e)
			{
				TsLog.LogError( " NAME : " + data.m_strDunName + "\n" + e.ToString() );
			}
		}
	}

	/// <summary>
	/// Mine version, placing with SetLocationMineData for the mine label offsets and logging the
	/// name with any error.
	/// </summary>
	void MineView()
	{
		if( m_fOldMovX == m_fMapMoveX && m_fOldMovY == m_fMapMoveY )
		{
			return;
		}

		foreach(MapData data in m_MineList)
		{
			try
			{
				SetLocationMineData(data);
			}
			catch(System.Exception e)
			{
				TsLog.LogError( " NAME : " + data.m_strDunName + "\n" + e.ToString() );
			}
		}
	}

	/// <summary>
	/// Screen position is base position times the viewer ratio minus the scroll. The label and
	/// event marker are then placed from the button's new position, so they move together.
	/// </summary>
	void SetLocationData(MapData data)
	{
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		// The base position is truncated to int before scaling, so icons land on whole base units.
		data.m_Button.SetLocation( (int)data.m_vBasePos.x * fMinMapSizeWeight - m_fMapMoveX, (int)data.m_vBasePos.y * fMinMapSizeWeight - m_fMapMoveY );
		data.m_Label.SetLocation( ( data.m_Button.GetLocation().x-LABELMOVEX ), data.m_Button.GetLocationY()+LABELMOVEY );

		data.SetLocation_EventCity( ( data.m_Button.GetLocation().x ), data.m_Button.GetLocationY() );
	}

	/// <summary>
	/// Same as SetLocationData but with the mine label offsets.
	/// </summary>
	void SetLocationMineData(MapData data)
	{
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		data.m_Button.SetLocation( (int)data.m_vBasePos.x * fMinMapSizeWeight - m_fMapMoveX, (int)data.m_vBasePos.y * fMinMapSizeWeight - m_fMapMoveY );
		data.m_Label.SetLocation( ( data.m_Button.GetLocation().x-LABELMINEMOVEX ), data.m_Button.GetLocationY()+LABELMINEMOVEY );

		data.SetLocation_EventCity( ( data.m_Button.GetLocation().x ), data.m_Button.GetLocationY() );
	}
	#endregion

	#region USER_FUNCTION :: 전황/이벤트도시 표현
	/// <summary>
	/// Sets the event marker on every icon whose stripped name matches, searching castles, dungeons
	/// and mines; gates are not searched. An empty name does nothing.
	/// </summary>
	public void SetLocationStrategicPoint( string strDunName, string strMsg, float fPosX, float fPosY, string strImgKey )
	{
		// The name matching is the same as in GetMapPos, so a name that matches there also matches
		// here.
		if( string.IsNullOrEmpty( strDunName ) == false )
		{
			foreach( MapData mapData in m_CastleList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					SetLocationStrategicPoint( mapData, strMsg, fPosX, fPosY, strImgKey );
					break;
				}
			}

			foreach( MapData mapData in m_DungeonList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					SetLocationStrategicPoint( mapData, strMsg, fPosX, fPosY, strImgKey );
					break;
				}
			}

			foreach( MapData mapData in m_MineList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					SetLocationStrategicPoint( mapData, strMsg, fPosX, fPosY, strImgKey );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Stores the message, sets the label and background image, places the marker at the button and
	/// shows it. With an empty message only the background appears.
	/// </summary>
	void SetLocationStrategicPoint( MapData data, string strMsg, float fPosX, float fPosY, string strImgKey )
	{
		// Stored as well as displayed, because SetVisible_EventCity checks this field to decide
		// whether the tooltip shows.
		data.m_strEventCity = strMsg;
		data.m_lblEventCity.Text = strMsg;
		data.m_dtEventBG.SetTexture( strImgKey );
		data.SetLocation_EventCity( ( data.m_Button.GetLocation().x ), data.m_Button.GetLocationY() );
		data.SetVisible_EventCity( true );
	}

	// 전황 요새 이벤트 : 설정 UI 활성화(요새 리스트 On/Off)에 따른 요새에 이벤트 컨트롤 Show/Hide
	public void SetVisibleStrategicPoint( string strDunName, bool bVisible )
	{
		// Shows or hides the marker on each matching castle, dungeon and mine; an empty name does
		// nothing.
		if( string.IsNullOrEmpty( strDunName ) == false )
		{
			foreach( MapData mapData in m_CastleList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					SetVisibleStrategicPoint( mapData, bVisible );
					break;
				}
			}

			foreach( MapData mapData in m_DungeonList )
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					SetVisibleStrategicPoint( mapData, bVisible );
					break;
				}	
			}

			foreach(MapData mapData in m_MineList)
			{
				int iCloseBracketIndex = mapData.m_strDunName.IndexOf( "]" );
				int iOpenBracketIndex = mapData.m_strDunName.LastIndexOf( "[" );

				string resultDunName = null;
				if( iCloseBracketIndex > 0 )
					resultDunName = mapData.m_strDunName.Substring( iCloseBracketIndex+1, iOpenBracketIndex- iCloseBracketIndex - 3 );
				else
					resultDunName = mapData.m_strDunName;
				if( resultDunName == strDunName )
				{
					SetVisibleStrategicPoint( mapData, bVisible );
					break;
				}	
			}
		}
	}
	// 현재 전황 요새 이벤트 적용된 요새 전체 On/Off
	public void SetVisibleStrategicPointAll( bool bVisible )
	{
		// Applies to all castles, dungeons and mines; gates are not included. InitializeComponent
		// calls it with false so no marker shows at start.
		foreach( MapData mapData in m_CastleList )
		{
			SetVisibleStrategicPoint( mapData, bVisible );
		}

		foreach( MapData mapData in m_DungeonList )
		{
			SetVisibleStrategicPoint( mapData, bVisible );
		}

		foreach(MapData mapData in m_MineList)
		{
			SetVisibleStrategicPoint( mapData, bVisible );
		}
	}

	/// <summary>
	/// Visibility goes through MapData so an empty message still keeps its tooltip hidden.
	/// </summary>
	void SetVisibleStrategicPoint( MapData data, bool bVisible )
	{
		data.SetVisible_EventCity( bVisible );
	}
	#endregion


	#region MY CHAR 보여주기
	/// <summary>
	/// Pins the mini-map to the bottom-right corner of the GUI camera and places the box at the
	/// viewer origin plus m_fMovePosX/Y. The frame textures sit 1 and 3 units outside it.
	/// </summary>
	void SmallMapView()
	{
		m_DtWorldmap_viewer.SetLocation( GUICamera.width - m_DtWorldmap_viewer.GetSize().x, GUICamera.height - m_DtWorldmap_viewer.GetSize().y );
		m_DtWorldmap_SeeHere.SetLocation( m_DtWorldmap_viewer.GetLocation().x + m_fMovePosX, m_DtWorldmap_viewer.GetLocationY() + m_fMovePosY);
		m_DtWorldmap_viewerFrame.SetLocation( m_DtWorldmap_viewer.GetLocation().x - 1, m_DtWorldmap_viewer.GetLocationY() - 1);
		// 상단 액자 프레임
		m_DtDrawTexture_DrawTexture21.SetLocation( m_DtWorldmap_viewer.GetLocation().x - 3f, m_DtWorldmap_viewer.GetLocationY() - 3);
	}
	#endregion

	#region CALC_FUNCTION
	/// <summary>
	/// Sizes the form and bar to the GUI camera and the mini-map box to the visible share of the
	/// map, then derives the move rates between box and map.
	/// </summary>
	void FrameViewSetting()
	{
		SetSize( GUICamera.width, GUICamera.height );
		this.m_DtWorldmap_MainBar.SetLocation( 0, 0 );
		this.m_DtWorldmap_MainBar.SetSize( GUICamera.width, m_DtWorldmap_MainBar.GetSize().y );
		this.m_BtnWorldmap_Close.SetLocation( GUICamera.width - 40f,7f );

		// 축소 판 크기 변경
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_viewer.GetSize().y;
		// Box width is the visible share of the viewer width: 960/1024 · 200 = 187.5.
		float fRevisedSmallMapX		= ( GUICamera.width / m_DtWorldmap_BG.GetSize().x ) * (m_DtWorldmap_viewer.GetSize().x);
		// In this method the local named fMinMapSizeWeight is width minus height, not a ratio, and
		// height uses viewer height plus it: 540/1024 · (100+100) ≈ 105.5.
		float fRevisedSmallMapY		= (	GUICamera.height / m_DtWorldmap_BG.GetSize().y) * ( (m_DtWorldmap_viewer.GetSize().y) + fMinMapSizeWeight );
	
		m_DtWorldmap_SeeHere.SetSize( fRevisedSmallMapX, fRevisedSmallMapY );
		m_DtWorldmap_viewer.SetLocation( GUICamera.width - m_DtWorldmap_viewer.GetSize().x, GUICamera.height - m_DtWorldmap_viewer.GetSize().y );
		m_DtWorldmap_SeeHere.SetLocation( m_DtWorldmap_viewer.GetLocation().x, m_DtWorldmap_viewer.GetLocationY() );

		// 축소 판 백그라운드 액자 프레임
		m_DtWorldmap_viewerFrame.SetLocation( m_DtWorldmap_viewer.GetLocation().x - 1f, m_DtWorldmap_viewer.GetLocationY() - 1f );
		// 상단 액자 프레임
		m_DtDrawTexture_DrawTexture21.SetLocation( m_DtWorldmap_viewer.GetLocation().x - 3f, m_DtWorldmap_viewer.GetLocationY() - 3);

		// 지도 배율 계산
		m_fMoveRateX = ((float)( SIZE - GUICamera.width)) / ( m_DtWorldmap_viewer.GetSize().x - m_DtWorldmap_SeeHere.GetSize().x);  
		// Rate is scrollable map range over box travel: X (1024-960)/(200-187.5) = 5.12, and Y
		// (1024-540)/(200-105.5) ≈ 5.12.
		m_fMoveRateY = ((float)( SIZE - GUICamera.height)) / ( ( m_DtWorldmap_viewer.GetSize().y + fMinMapSizeWeight) - m_DtWorldmap_SeeHere.GetSize().y);
	}
	#endregion

	/// <summary>
	/// Picks the label text and font effect from the player's points: zero or less gives the plain
	/// name without an effect, below the conquest points uses text 1509 with a border, and at or
	/// above them uses 1510 with the second border.
	/// </summary>
	void	SetDungeonNameText( DUNGEON _dungeon, PROTOCOL.GAME.MYMILITARYUNITY _mymilitaryunity, FlashLabel control )
	{
		string strResult		= string.Empty;
		// The font effect is always applied, but the text below is written only when the label is
		// visible.
		if(_mymilitaryunity.m_i64Point <= 0)
		{
			strResult		= m_textMgr.GetText( _dungeon.LANG_TYPE, _dungeon.LANG_IDX );
			control.SetFontEffect(SpriteText.Font_Effect.FONT_EFFECT_NONE);
		}
		else if(_mymilitaryunity.m_i64Point < _mymilitaryunity.m_i64ConQuestPoint)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
				NrTSingleton<TableText>.Instance.GetTextByInterface("1509"),
				"castlename",			m_textMgr.GetText( _dungeon.LANG_TYPE, _dungeon.LANG_IDX ));
			control.SetFontEffect(SpriteText.Font_Effect.BORDER_STROKE);

		}
		else
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
				NrTSingleton<TableText>.Instance.GetTextByInterface("1510"),
				"castlename",			m_textMgr.GetText( _dungeon.LANG_TYPE, _dungeon.LANG_IDX ));
			control.SetFontEffect(SpriteText.Font_Effect.BORDER_STROKE2);
		}

		// A hidden label keeps its old text; ShowMilitaryUnityInfo runs again when castles are
		// shown.
		if( control.Visible )
			control.Text = strResult;
	}

	/// <summary>
	/// Tooltip with the castle name and current and maximum scores, using the same three point
	/// thresholds as SetDungeonNameText but with texts 1528, 1512 and 1511.
	/// </summary>
	void	SetMilitaryUnityTooltipText( DUNGEON _dungeon, PROTOCOL.GAME.MYMILITARYUNITY _mymilitaryunity, AutoSpriteControlBase control )
	{
		string strResult		= string.Empty;
		if(_mymilitaryunity.m_i64Point <= 0)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
			NrTSingleton<TableText>.Instance.GetTextByInterface("1528"),
			"castlename",			m_textMgr.GetText( _dungeon.LANG_TYPE, _dungeon.LANG_IDX ),
			"nowscore",				ANNUALIZED.Convert( _mymilitaryunity.m_i64Point ),
			"maxscore",				ANNUALIZED.Convert( _mymilitaryunity.m_i64ConQuestPoint ));
			
		}
		else if(_mymilitaryunity.m_i64Point < _mymilitaryunity.m_i64ConQuestPoint)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
			NrTSingleton<TableText>.Instance.GetTextByInterface("1512"),
			"castlename",			m_textMgr.GetText( _dungeon.LANG_TYPE, _dungeon.LANG_IDX ),
			"nowscore",				ANNUALIZED.Convert( _mymilitaryunity.m_i64Point ),
			"maxscore",				ANNUALIZED.Convert( _mymilitaryunity.m_i64ConQuestPoint ));
		
		}
		else
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult,
			NrTSingleton<TableText>.Instance.GetTextByInterface("1511"),
			"castlename",			m_textMgr.GetText( _dungeon.LANG_TYPE, _dungeon.LANG_IDX ),
			"nowscore",				ANNUALIZED.Convert( _mymilitaryunity.m_i64Point ),
			"maxscore",				ANNUALIZED.Convert( _mymilitaryunity.m_i64ConQuestPoint ));
			
		}
		
		control.ToolTip = strResult;
	}



	#region 모바일 전용 함수들
	/// <summary>
	/// Viewer height over width, the same ratio used to scale map positions.
	/// </summary>
	public float GetMapHeightRate()
	{
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		return fMinMapSizeWeight;
	}

	/// <summary>
	/// Loads the map form just to read its ratio, then closes it. Returns 1.0 when the form cannot
	/// be loaded.
	/// </summary>
	public static float GetMapRate()
	{
		float fMinMapSizeWeight		= 1.0f;
		UI_WorldMap worldmap = NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.WORLDMAP_UI ) as UI_WorldMap;

		if( null != worldmap )
		{
			fMinMapSizeWeight = worldmap.GetMapHeightRate( );
			worldmap.Close();
		}

		return fMinMapSizeWeight;
	}

	/// 소형 지도 표시
	void VisibleSmallMap_Mobile( IUIObject sender )
	{
		// Flips the mini-map to the opposite of its current flag.
		if( m_bShow_SmallMap )
		{
			SetSmallMap( false );
		}
		else
		{
			SetSmallMap( true );
		}
	}

	// 미니 맵 표시
	public void SetSmallMap( bool bVisible )
	{
		// Updates the flag read by ShowAll as well as the four mini-map controls.
		m_bShow_SmallMap			= bVisible;

		m_DtWorldmap_viewerFrame.Visible = bVisible;
		m_DtDrawTexture_DrawTexture21.Visible = bVisible;
		m_DtWorldmap_viewer.Visible = bVisible;
		m_DtWorldmap_SeeHere.Visible = bVisible;
	}

	// 지도 아이콘 전체 표시
	public void SetShowAll( bool bVisible )
	{
		// Sets every icon kind to the same visibility.
		SetCastleView( bVisible );
		SetDungeonView( bVisible );
		SetGwanView( bVisible );
		SetMineView( bVisible );
	}

	// 성 표시
	public void SetCastleView( bool bVisible )
	{
		// For each castle: with the unity toggle on and bVisible, unity info is shown. Otherwise,
		// with the siege toggle on, siege info is shown (also while hiding). Otherwise the plain
		// name is restored.
		m_bShow_Castle = bVisible;

		foreach( MapData data in m_CastleList )
		{
			data.SetVisible( bVisible );

			// bVisible is checked here because ShowMilitaryUnityInfo returns early while castles
			// are hidden.
			if( m_Toggle_Toggle1.GetToggleState() && bVisible )
			{
				ShowMilitaryUnityInfo( data );
			}
			else if( m_Toggle_Toggle2.GetToggleState() )
			{
				ShowSiegeInfo( data );
			}
			else
			{
				HideMilitaryUnityInfo( data );
			}
		}
	}

	// 던전 표시
	public void SetDungeonView( bool bVisible )
	{
		// Only button and label visibility change; positions are refreshed by the next ShowAll
		// that sees a changed offset.
		m_bShow_Dungeon = bVisible;

		foreach( MapData data in m_DungeonList )
		{
			data.SetVisible( bVisible );
		}
	}

	// 관문 표시
	public void SetGwanView( bool bVisible )
	{
		m_bShow_Gwan = bVisible;

		foreach( MapData data in m_GwanList )
		{
			data.SetVisible( bVisible );
		}
	}

	// 마을 표시
	public void SetMineView( bool bVisible )
	{
		m_bShow_Mine = bVisible;

		foreach( MapData data in m_MineList )
		{
			data.SetVisible( bVisible );
		}
	}

	/// 지도 섹션 이동 ( 워프 체크 )
	void CheckWarp_Mobile()
	{
		// While following another character, the target is refreshed whenever the auto path's next
		// index differs from the packed ID of the current target.
		if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID > 0)
		{
			int nNextSectionID		= NrTSingleton<NrAutoPath>.Instance.m_iCurNextIdx;
			// Packed as DunID·100 + SecID, e.g. 7 and 3 give 703, which is comparable with
			// m_iCurNextIdx.
			int nSetID				= m_TargetMoveMapData.m_sDunID * 100 + m_TargetMoveMapData.m_bySecID;
			if( nNextSectionID != nSetID)
			{
				SetMoveToTargetDungen_Mobile( NrTSingleton<NrAutoPath>.Instance.m_iCurNextIdx );
			}
		}
		// Arrival is a square of ±m_fWarpRadius around the target on world x and z, with strict
		// bounds. With target (100, 200), a user at (101.5, 198) is inside and one exactly 3 away
		// is not.
		if( m_TargetMoveMapData.m_bMoveing == true )
		{
			if( 	( ( m_TargetMoveMapData.m_v2WorldPos.x + m_fWarpRadius ) > m_v3UserPos.x ) &&
			   		( ( m_TargetMoveMapData.m_v2WorldPos.x - m_fWarpRadius ) < m_v3UserPos.x ) &&
			   		( ( m_TargetMoveMapData.m_v2WorldPos.y + m_fWarpRadius ) > m_v3UserPos.z ) &&
			   		( ( m_TargetMoveMapData.m_v2WorldPos.y - m_fWarpRadius ) < m_v3UserPos.z ) )
			{
				// While the mobile keyboard is open, the target is handed to chat instead and the
				// move ends without a request.
				if( UIManager.instance.IsMobileKeyboard() == true )
				{
					// 모바일 키보드 사용 중에는 채팅 워프 정보로 설정
					NrTSingleton<NrChatManager>.Instance.MobileWarpDataSet( m_TargetMoveMapData.m_sDunID, m_TargetMoveMapData.m_bySecID, 0 );
					m_TargetMoveMapData.m_bMoveing = false;
					return;
				}
				// 패킷으로 워프 요청.
				PROTOCOL.GAME.GS_WARP_REQ WarpReq = new PROTOCOL.GAME.GS_WARP_REQ();
				// The request carries the target castle and section, a warp section of 0, and the
				// followed character's ID; the pending move is cleared once it is sent.
				WarpReq.m_shCastleID = (short)m_TargetMoveMapData.m_sDunID;
				WarpReq.m_bySectionID = (byte)m_TargetMoveMapData.m_bySecID;
				WarpReq.m_i32WarpSectionID = 0;

				WarpReq._cid_following = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID;
				PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_WARP_REQ, WarpReq );
				// 정상 워프가 일어나면 이동 설정 초기화
				m_TargetMoveMapData.m_bMoveing = false;
				if( m_TargetMoveMapData.m_sDunID == (int)DUNGEON_MAP_ID.WHIMSICAL_FOREST && m_TargetMoveMapData.m_bySecID == 2 )
				{
					Debug.LogWarning("<<debug>>  --------7,2,0 warpLog -------- CheckWarp_Mobile ");
				}
			}
		}
	}

	// 이동 될 보스 몬스터 위치로 워프하기 
	void ImmediatelyMoveTargetDungen_Mobile(int _nDunSecID )
	{
		// Unpacks the key: 703 gives dungeon 7 and section 3; this relies on SEC_ID staying below
		// 100.
		int nDunID = _nDunSecID /100;
		byte bSecID = (byte)(_nDunSecID %100);
		// The move is cleared first, so an unknown dungeon leaves no pending move.
		m_TargetMoveMapData.m_bMoveing = false;
		DUNGEON dungeontb = DUNGEON_Manager.Get_Instance().Get_Castle( nDunID );
		if(dungeontb != null)
		{
			if( UIManager.instance.IsMobileKeyboard() == true )
			{
				// 모바일 키보드 사용 중에는 채팅 워프 정보로 설정
				NrTSingleton<NrChatManager>.Instance.MobileWarpDataSet( m_TargetMoveMapData.m_sDunID, m_TargetMoveMapData.m_bySecID, 0 );
				return;
			}
			// The target is stored and the warp request sent at once; the move flag is set, then
			// cleared after sending.
			m_TargetMoveMapData.m_sDunID		= dungeontb.DUN_ID;
			m_TargetMoveMapData.m_bySecID		= bSecID;
			m_TargetMoveMapData.m_v2WorldPos	= new Vector2( dungeontb.WORLDMAP_X, dungeontb.WORLDMAP_Y );
			m_TargetMoveMapData.m_bMoveing		= true;
			PROTOCOL.GAME.GS_WARP_REQ WarpReq = new PROTOCOL.GAME.GS_WARP_REQ();
			WarpReq.m_shCastleID = (short)m_TargetMoveMapData.m_sDunID;
			WarpReq.m_bySectionID = (byte)m_TargetMoveMapData.m_bySecID;
			WarpReq.m_i32WarpSectionID = 0;

			WarpReq._cid_following = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID;
			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_WARP_REQ, WarpReq );
			// 정상 워프가 일어나면 이동 설정 초기화
			m_TargetMoveMapData.m_bMoveing = false;
			if( m_TargetMoveMapData.m_sDunID == (int)DUNGEON_MAP_ID.WHIMSICAL_FOREST && m_TargetMoveMapData.m_bySecID == 2 )
			{
				Debug.LogWarning("<<debug>>  --------7,2,0 warpLog -------- _nDunSecID { 0 } ImmediatelyMoveTargetDungen_Mobile ", _nDunSecID);
			}
		}
	}

	// 지도에서 보스 오토패스 던전 이동
	public void SetMoveToTargetDungen_Mobile(int _nDunSecID )
	{	
		// Sets a pending move for CheckWarp_Mobile. Position comes from the dungeon table, or from
		// the auto path's last point when the character exists and one is available.
		Debug.LogWarning("SetMoveToTargetDungen_Mobile idx:{0}", _nDunSecID );
		// Same unpacking as ImmediatelyMoveTargetDungen_Mobile: key / 100 and key % 100.
		int nDunID = _nDunSecID /100;
		byte bSecID = (byte)(_nDunSecID %100);
		m_TargetMoveMapData.m_bMoveing = false;
		DUNGEON dungeontb = DUNGEON_Manager.Get_Instance().Get_Castle( nDunID );

		// An unknown dungeon leaves the move cleared.
		if(dungeontb != null)
		{
			m_TargetMoveMapData.m_sDunID		= dungeontb.DUN_ID;
			m_TargetMoveMapData.m_bySecID		= bSecID;
			m_TargetMoveMapData.m_bMoveing		= true;
			m_TargetMoveMapData.m_v2WorldPos	= new Vector2( dungeontb.WORLDMAP_X, dungeontb.WORLDMAP_Y );
			
			NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar( 1 );
			if( null != kChar )
			{
				Vector3 autopos	= Vector3.zero;
				// The auto path's last point, as (x, z), replaces the table position so arrival is
				// tested where the path ends.
				if( NrTSingleton<NrAutoPath>.Instance.GetLastPos_Mobile(ref autopos) )
				{
					m_TargetMoveMapData.m_v2WorldPos	= new Vector2( autopos.x, autopos.z );
				}
				else
				{
					// Without a last point the move stays pending with the table position.
					return;
				}
			}
		}
	}
	#endregion

	#region 월드맵 운영자 메뉴
	/// <summary>
	/// Centres the map on the user at the 0.5 world scale, with Y flipped from SIZE·ratio;
	/// CalcBoundForWorld clamps the result.
	/// </summary>
	void SetMapPosForWorld()
	{
		float fMinMapSizeWeight		= m_DtWorldmap_viewer.GetSize().y / m_DtWorldmap_viewer.GetSize().x;

		// Example: ratio 0.5, user x 800 and a 960-wide screen give 800·0.5·0.5 - 480 = -280,
		// which is clamped to 0.
		m_fMapMoveX = m_v3UserPos.x*fMinMapSizeWeight*0.5f - ( GUICamera.width*0.5f );
		m_fMapMoveY = SIZE*fMinMapSizeWeight - m_v3UserPos.z*fMinMapSizeWeight*0.5f - ( GUICamera.height*0.5f );
	}

	/// <summary>
	/// Clamps the offset to [0, SIZE - screen] on each axis, so the map edge never leaves the
	/// screen.
	/// </summary>
	void CalcBoundForWorld()
	{
		if( m_fMapMoveX < 0 )
		{
			m_fMapMoveX= 0;
		}
		if( m_fMapMoveY < 0 )
		{
			m_fMapMoveY = 0;
		}

		// This bound comes from SIZE and the screen size alone, unlike CalcBound, which limits the
		// offset through the mini-map box.
		if( m_fMapMoveX > ( SIZE - GUICamera.width ) )
		{
			m_fMapMoveX= ( SIZE - GUICamera.width );
		}
		if( m_fMapMoveY > ( SIZE - GUICamera.height ) )
		{
			m_fMapMoveY = ( SIZE - GUICamera.height );
		}
	}
	#endregion

	#region 맵툴 전용 처리
	/// <summary>
	/// Turns the form into a static overview: the chrome and all icon kinds are hidden, the panel
	/// is scaled to 0.22, and the background is reset to the origin. Castles are then marked
	/// visible again for the unity info and placement of world pieces.
	/// </summary>
	public void ShowOnlyMilitaryUnityInfo()
	{			
		m_DtWorldmap_UserArrow.Visible	= false;
		m_DtWorldmap_MainBar.Visible	= false;
		m_worldmap_unity.Visible		= false;
		m_Label_unity_Mfont.Visible		= false;
		m_Label_unity_Mfont2.Visible	= false;
		m_Toggle_Toggle1.Visible		= false;
		m_Toggle_Toggle2.Visible		= false;
		m_BtnWorldmap_Close.Visible		= false;

		SetCastleView( false );
		SetDungeonView( false );
		SetGwanView( false );
		SetSmallMap( false );
		SetMineView( false );

		// The 0.22 scale applies to X and Y only; Z stays 1 so draw order is kept.
		Vector3 vScale			= Vector3.zero;
		vScale.x				= 0.22f;
		vScale.y				= 0.22f;
		vScale.z				= 1f;
		// Scaling the panel scales every child control, so icon positions need no change.
		this.InteractivePanel.transform.localScale	= vScale;
		
		m_DtWorldmap_BG.SetLocation( 0,0 );
		
		m_bShow_Castle			= true;

		// m_bShow_Castle was set just above, so ShowMilitaryUnityInfo does not return early even
		// though the castle buttons are hidden.
		foreach(MapData data in m_CastleList)
		{
			ShowMilitaryUnityInfo( data );
			data.SetVisible_dtMilitaryUnity(false);
			if( data.m_dtPiece != null )
			{
				int nXPos				= 0,nZPos = 0;
				// World pieces take positions from the dungeon manager and the depth just in front
				// of the background.
				DUNGEON_Manager.Get_Instance().GetWorldPiecePos( (short)data.m_i32DUN_ID, out nXPos, out nZPos );
				data.m_dtPiece.SetLocation( nXPos, nZPos, WORLDPEICE_Z );
			}
		}
	}

	/// <summary>
	/// Hides the chrome and mini-map for true or shows them for false. The main bar's visibility
	/// serves as the current state, so repeated calls with the same value return immediately.
	/// </summary>
	public void ShowOperationMap( bool bVisible  )
	{			
		// Continues only while the main bar's visibility equals bVisible, i.e. while the state is
		// about to flip.
		if( m_DtWorldmap_MainBar.Visible != bVisible )
		{
			return;
		}

		// Every chrome control takes the opposite of bVisible.
		m_DtWorldmap_MainBar.Visible	= !bVisible;
		m_worldmap_unity.Visible		= !bVisible;
		m_Label_unity_Mfont.Visible		= !bVisible;
		m_Label_unity_Mfont2.Visible	= !bVisible;
		m_Toggle_Toggle1.Visible		= !bVisible;
		m_Toggle_Toggle2.Visible		= !bVisible;
		m_BtnWorldmap_Close.Visible		= !bVisible;

		SetSmallMap( !bVisible );

		// Leaving operation-map mode also hides all event markers.
		if( bVisible == false )
		{
			SetVisibleStrategicPointAll( false );
		}
	}
	
	/// <summary>
	/// Gives callers the background texture, the control that ShowAll and ShowOnlyMilitaryUnityInfo
	/// move.
	/// </summary>
	public DrawTexture GetWorldMapBG()
	{
		return m_DtWorldmap_BG;
	}
	#endregion
}
