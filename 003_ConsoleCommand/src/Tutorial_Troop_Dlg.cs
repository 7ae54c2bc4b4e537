/*
 * A tutorial world-map dialog that shows a general's portrait and a troop of tk2d soldier sprites,
 * and moves the dialog's InteractivePanel across the map with LeanTween. Set_Dlg fills the
 * portrait layer and builds the troop through the nested Troops class, whose sprites are parented
 * under InteractivePanel so they travel with it. SetPosition converts server cell coordinates to
 * UI coordinates, places or tweens the panel, and then asks Troops for a walking or attacking
 * formation based on the war state. Set_Battle and Set_Move drive the scripted battle steps,
 * Update forwards to Troops every frame, and Set_Delete or Set_Reset release the sprites.
 */
using UnityEngine;
using UnityForms;
using System;
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin.Define;

/// <summary>
/// SetComponent reads controls that InitializeComponent's layout load creates, and Set_Dlg must run
/// before SetPosition has any stored battle info to act on.
/// </summary>
public class Tutorial_Troop_Dlg : EzForm
{
	private DrawTexture m_dtTimeBG;
	private DrawTexture m_dtGeneralBG;
	private DrawTexture m_DT_GImage128;
	
	//레벨
	private Label m_La_GeneralLv;
	
	//시간 텍스쳐
	private DrawTexture m_dtTime;
	//시간
	private Label m_La_Time;


	/// <summary>
	/// Five star textures, looked up by name as DT_Star0 through DT_Star4 in SetComponent.
	/// </summary>
	private DrawTexture[] m_DT_Star = new DrawTexture[5];

	private UnityForms.Button m_Button_OtherInfo;

	private UnityForms.Button m_BT_Info;
	private Label m_LB_Info;

	/// <summary>
	/// Stored by Set_Dlg; its march_solnum gives the troop counts, and SetPosition reads its state,
	/// war_type and arrive_time.
	/// </summary>
	private BATTLE_INFO m_move_info;
	/// <summary>
	/// SetPosition falls back to this only when m_move_info is null; if both are null SetPosition
	/// returns without placing the panel.
	/// </summary>
	private WAR_OTHERS_INFO m_others_move_info;
	private Troops m_Troops;
	/// <summary>
	/// Copied from Troops after SetTroops, so it stays false if Set_Dlg was never given troop data.
	/// </summary>
	public bool m_bIsCreate;

	/// <summary>
	/// Loads the layout into this form, keeps it on top, fixed in place and not closed by Escape,
	/// and creates the Troops instance here so Set_Dlg and Update have one to use; the Troops
	/// constructor fills an empty line list for every weapon type.
	/// </summary>
	public override void InitializeComponent()
	{
		UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		TopMost = true;
		fileManager.LoadFileAll(eUIOsType.ANDROID, ref form, "World/DLG_World_General_mobile", (G_ID)WindowID, false);

		Draggable = false;
		m_bDontCloseByEscape = true;

		m_Troops = new Troops();
	}

	/// <summary>
	/// Each control is fetched by name with an "as" cast, so a name missing from the layout leaves
	/// its field null and the first later call on it throws; the layout must contain every name
	/// used here.
	/// </summary>
	public override void SetComponent()
	{
		m_dtTimeBG = GetControl("DT_TimeBG") as DrawTexture;
		m_dtGeneralBG = GetControl("DT_GeneralBG") as DrawTexture;
		m_DT_GImage128 = GetControl("DT_GImage128") as DrawTexture;
		m_La_GeneralLv = GetControl("La_GeneralLv") as Label;
		
		m_dtTime = GetControl("DT_Time") as DrawTexture;
		m_La_Time = GetControl("La_Time") as Label;

		// Builds the names DT_Star0, DT_Star1 … DT_Star4 to match the array length of five.
		for (int i = 0; i < m_DT_Star.Length; i++)
		{
			string strStar = string.Format("DT_Star{0}", i);
			m_DT_Star[i] = GetControl(strStar) as DrawTexture;
		}
		m_Button_OtherInfo = GetControl( "Button_OtherInfo" ) as UnityForms.Button;

		//풍선 도움말
		m_BT_Info = GetControl("BT_Info") as UnityForms.Button;
		m_LB_Info = GetControl("La_Info") as Label;

		//닫힌 경황에 대하여

		SetShowLayer(1, false);

		// The info button, its label and layer 2 start hidden; layer 0, the portrait layer, is
		// shown or hidden later by Set_Dlg and Set_General_Visible.
		m_BT_Info.Visible = false;
		m_LB_Info.Visible = false;		
		SetShowLayer(2, false);
	}
	
	//무장상세정보 다이얼로그 열어오기
	public void Set_Dlg(int a_nCharKind, BATTLE_INFO _move_info)
	{
		// With null info the call returns before anything is shown and the previously stored
		// m_move_info is kept.
		if (_move_info == null)
			return;
		m_move_info = _move_info;
		//무장

		if (0 < a_nCharKind)
		{
			//배경
			m_dtTimeBG.SetLocationZ(-4f);
			// Background, general background, portrait, name label, level label and stars get z
			// values -4, -4.2, -4.4, -4.6, -4.8 and -5, one step of 0.2 apart, so each piece has
			// its own depth; the character name is written into the time label m_La_Time.
			m_dtGeneralBG.SetLocationZ(-4.2f);
			//캐릭터 리소스
			m_DT_GImage128.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(a_nCharKind, eCHAR_IMG_TYPE.BIG));
			m_DT_GImage128.SetLocationZ(-4.4f);
			//캐릭터 이름
			m_La_Time.Text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(a_nCharKind);
			m_La_Time.SetLocationZ(-4.6f);
			//레벨표시
			m_La_GeneralLv.SetText(Plugin_Common.Get_Lv(30));
			m_La_GeneralLv.SetLocationZ(-4.8f);

			// Every star gets the same texture key, so all five show whatever the character; the
			// level shown just above is the fixed value 30 passed to Get_Lv, not a value from the
			// battle info.
			for (int i = 0; i < m_DT_Star.Length; i++)
			{
				m_DT_Star[i].SetTextureKey("Win_I_Star");
				m_DT_Star[i].SetLocationZ(-5.0f);
			}
			//열어준다
			SetShowLayer(0, true);

			// After the portrait layer is shown, the other-info button and the time icon are
			// hidden and the whole form is moved to z -5.
			m_Button_OtherInfo.Visible = false;
			m_dtTime.Visible = false;
			SetLocationZ(-5f);
		}
		else
		{
			// For a character kind of zero or less the portrait layer stays hidden, but the troop
			// below is still built and the form still shown.
			SetShowLayer(0, false);
		}

		// Unity's GetComponent returns null when the panel has no collider, so the enable step is
		// skipped in that case.
		var collider = InteractivePanel.GetComponent<Collider>();
		if (collider != null)
			collider.enabled = true;

		// march_solnum supplies one count per weapon-type index: index 0 makes a leader line and
		// the later indexes make up to ten lines each. The panel is the root, so the soldiers move
		// when the panel is tweened, and -0.2 becomes the troop's z depth.
		m_Troops.SetTroops(m_move_info.march_solnum, InteractivePanel.gameObject, true, -0.2f);

		// SetTroops returns early on a null count array without touching its flag, so this copy
		// then keeps the earlier value, false on first use.
		m_bIsCreate = m_Troops.m_bIsCreate;

		Show();
	}


	//애니메이션 끝났을때...
	
	public void Set_General_Visible()
	{
		// Hides the portrait layer; Set_Battle_Start calls this when the Set_Move tween ends.
		SetShowLayer(0, false);
	}



	public long m_lMoveTick = 0;
	public bool m_bIsMove = false;

	/// <summary>
	/// Places this dialog for a march from one cell to another. moveFactor is the fraction of the
	/// line already covered and remainTime is the tween length in seconds. After the panel is
	/// placed, Troops gets a walk formation for marching states and an attack formation for
	/// WAR_BATTLE.
	/// </summary>
	public void SetPosition(CELL_POS _line_startpos, CELL_POS _line_endpos, float _pictureDepth, float moveFactor, float remainTime)
	{
		// Both ends come from server cell coordinates; the cell size is then added to each, as the
		// existing note says.
		Vector2 start = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(_line_startpos.m_iPosX, _line_startpos.m_iPosY);
		Vector2 end = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(_line_endpos.m_iPosX, _line_endpos.m_iPosY);

		// 서버 셀 죄표로부터 UI 좌표로 변환하기 위해 워드맵 셀 크기를 더해줌
		start.x += WorldCellManager.CELL_WIDTH;
		start.y += WorldCellManager.CELL_HEIGHT;

		end.x += WorldCellManager.CELL_WIDTH;
		end.y += WorldCellManager.CELL_HEIGHT;

		// UI 좌표로 전환 하기 위해 dlg size만큼 이동하고 y는 +로 전환한다
		Vector3 sp = Vector3.zero;
		Vector3 ep = Vector3.zero;

		// Both points take the caller's picture depth as z; the later reassignments of sp and ep
		// keep that depth.
		sp.z = _pictureDepth;
		ep.z = _pictureDepth;

		// Any tween still running on the panel is stopped first, so an older move cannot keep
		// dragging the panel after the new position is set; this happens even when the method then
		// returns for lack of battle info.
		LeanTween.cancel(InteractivePanel.gameObject);
		
		{
			// Example: end (300, 200) with a form size of 200 × 100 gives ep.x = 300 − 100 = 200
			// and ep.y = −(200 − 100) = −100.
			ep = new Vector3( end.x, end.y, sp.z );
			ep.x = ep.x - GetSizeX() / 2;
			ep.y = ep.y - GetSizeY();
			ep.y = -ep.y;
			// The state defaults to retreat but is replaced from whichever info is set; with
			// neither set the method stops here.
			WAR_STATE eMoveState = WAR_STATE.WAR_RETREAT;			
			if (m_move_info != null)
			{
				eMoveState = (WAR_STATE)m_move_info.state;
			}
			else if (m_others_move_info != null)
			{
				eMoveState = (WAR_STATE)m_others_move_info.state;
			}
			else
			{
				return;
			}

			//행군, 주둔 
			bool bmove = (eMoveState == WAR_STATE.WAR_MARCH || eMoveState == WAR_STATE.WAR_MARCH_WAIT)?true: false;
			// March and march-wait are animated from the current point along the line; every other
			// state snaps the panel to the end point.
			if( bmove )
			{
				// Example: start (100, 200), end (300, 200), moveFactor 0.25 give vdiff (50, 0);
				// with a 200 × 100 form sp becomes (150 − 100, −(200 − 100)) = (50, −100) before
				// the half-height lift.
				Vector2 vdiff = ( end - start ) * moveFactor;
				sp = new Vector3( start.x + vdiff.x, start.y + vdiff.y, _pictureDepth );
				sp.x = sp.x - GetSizeX() / 2f;
				sp.y = sp.y - GetSizeY();
				sp.y = ( sp.y * -1.0f );

				// Both points are raised by half the portrait height; only this march branch adds
				// that lift, the snapping branch below places the panel at ep without it.
				float fHalfHeight = m_DT_GImage128.GetSize().y * 0.5f;

				sp.y += fHalfHeight;
				ep.y += fHalfHeight;

				InteractivePanel.transform.localPosition = sp;
				// The panel jumps to the interpolated start and then moves at constant speed to
				// the end over remainTime seconds.
				LeanTween.moveLocal(InteractivePanel.gameObject, ep, remainTime).setEase(LeanTweenType.linear);

				if( m_move_info != null )
				{
					// For march-wait or a RESIST war, the ally or support war info is looked up;
					// if that force is retreating, its own move dialog is snapped to its to_pos,
					// converted the same way as ep but without the half-height lift.
					if( eMoveState == WAR_STATE.WAR_MARCH_WAIT || m_move_info.war_type == (int)WAR_TYPE.RESIST )
					{
						MyWarInfoClient myInfo= NrTSingleton<WarManager>.Instance.GetWarInfoAllyOrSupport( m_move_info );		

						if( myInfo != null )
						{
							if( myInfo.battle_info.state == (int)WAR_STATE.WAR_RETREAT )
							{
								Vector2 vect = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient( myInfo.battle_info.to_pos.m_iPosX, myInfo.battle_info.to_pos.m_iPosY );
								// 서버 셀 죄표로부터 UI 좌표로 변환하기 위해 워드맵 셀 크기를 더해줌
								vect.x += WorldCellManager.CELL_WIDTH;
								vect.y += WorldCellManager.CELL_HEIGHT;
								// UI 좌표로 전환 하기 위해 dlg size만큼 이동하고 y는 +로 전환한다		
								ep = new Vector3( vect.x,vect.y , sp.z );
								ep.x = ep.x - GetSizeX() / 2;
								ep.y = ep.y - GetSizeY();
								ep.y = -ep.y;
								myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition = ep;//새로 바뀐 위치 설정
							}
						}
					}
				}
			}
			else 
			{
				// 행군이 아니면 pos의 값을 바로 적용한다.
				InteractivePanel.transform.localPosition = ep;
				// Two retreating dialogs that land on the same cell are pulled 70 units apart: the
				// one arriving earlier goes left, the other right.
				if( m_move_info != null && m_move_info.state == (int)WAR_STATE.WAR_RETREAT )
				{
					MyWarInfoClient myInfo= NrTSingleton<WarManager>.Instance.GetWarInfoAllyOrSupport( m_move_info );		
					// Example: ep.x 200 and this force arriving first: the ally dialog, if it sits
					// exactly at ep, moves to 270, and this panel moves to 130.
					if( myInfo != null && m_move_info.arrive_time < myInfo.battle_info.arrive_time )
					{
						if( myInfo.MoveGeneral.move_dlg != null )
						{
							if( ep.x == myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition.x )
							{
								if( ep.y == myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition.y )
								{
									Vector3 v = new Vector3( ep.x + 70.0f , ep.y, ep.z );
									myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition = v;
								}
							}
						}
					
						// This panel is shifted by 70 even when the ally dialog was not at the
						// same spot, because the equality tests above only guard the ally's move.
						ep.x = ep.x - 70.0f ;
						InteractivePanel.transform.localPosition = ep;
					}
					else if( myInfo != null )
					{
						// Here the ally arrives first (or at the same time), so the roles swap:
						// the ally goes to ep.x − 70 and this panel to ep.x + 70.
						if( myInfo.MoveGeneral.move_dlg != null )
						{
							if( ep.x == myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition.x )
							{
								if( ep.y == myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition.y )
								{
									Vector3 v = new Vector3( ep.x - 70.0f , ep.y, ep.z );
									myInfo.MoveGeneral.move_dlg.container.formUI.transform.localPosition = v;
								}
							}
						}

						ep.x = ep.x + 70.0f ;
						InteractivePanel.transform.localPosition = ep;
					}
				}
			}

			// 병사 이동
			World_Main_Dlg main = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
			// Formations need both the portrait control, whose position and size anchor the troop,
			// and the world main dialog, whose transform turns the start point into world space;
			// without either the troop is left as it was.
			if (m_DT_GImage128 != null && main != null)
			{
				tk2dManager.Tk2dObject.eState state = tk2dManager.Tk2dObject.eState.idle;
				Vector3 localPosition = m_DT_GImage128.transform.localPosition;
				Vector2 generalSize = m_DT_GImage128.GetSize();

				switch (eMoveState)
				{					
					// The default label shares this block, so any state not listed here also gets
					// the walking formation.
					case WAR_STATE.WAR_MARCH_WAIT:
					case WAR_STATE.WAR_MARCH:
					default:
					{
						// 이동
						state = tk2dManager.Tk2dObject.eState.walk;
						// The troop anchor sits below the portrait: x is the portrait's local x
						// plus half its width, y is minus (local y plus twice its height).
						// Example: a portrait at (10, 20) sized 128 × 128 gives (74, −276, 0).
						Vector3 formationOffset = new Vector3(localPosition.x + generalSize.x * 0.5f, -(localPosition.y + generalSize.y * 2f), 0f);
						// The facing comes from the map vector of the whole line, not the
						// remaining part; the start point's y is negated to UI space and converted
						// to world space through the main dialog's form.
						Vector3 moveDirection = (end - start).normalized;
						Vector3 startPosition = new Vector3(start.x, -start.y, 0f);
						startPosition = main.container.formUI.transform.TransformPoint(startPosition);

						m_Troops.SetMoveFormation(moveDirection, startPosition, formationOffset, state);
					}
					break;

					// Occupying and retreating troops keep whatever formation and animation they
					// already had.
					case WAR_STATE.WAR_OCCUPY:
					case WAR_STATE.WAR_RETREAT:
					break;

					case WAR_STATE.WAR_BATTLE:
					{
						// 공격대형
						state = tk2dManager.Tk2dObject.eState.attack;
						// The attack anchor uses 1.5 × the portrait height instead of 2, placing
						// the troop closer under the portrait than the walking anchor.
						Vector3 formationOffset = new Vector3(localPosition.x + generalSize.x * 0.5f, -(localPosition.y + generalSize.y * 1.5f), 0f);
						m_Troops.SetAttackFormation(state, formationOffset);
					}
					break;
				}
			}
		}
	}

	// 병사 update
	public override void Update()
	{
		// Runs every frame so lines still flagged active get their GameObjects switched back on.
		m_Troops.Update();
	}

	/// <summary>
	/// Switches the troop into one of the scripted attack layouts: values 1 to 4 pick a numbered
	/// variant and any other value picks the standard one; the anchor is the same as SetPosition's
	/// battle anchor.
	/// </summary>
	public void Set_Battle(int a_nUnit_Num)
	{
		World_Main_Dlg main = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		if (m_DT_GImage128 != null && main != null)
		{
			tk2dManager.Tk2dObject.eState state = tk2dManager.Tk2dObject.eState.idle;
			Vector3 localPosition = m_DT_GImage128.transform.localPosition;
			Vector2 generalSize = m_DT_GImage128.GetSize();

			// 공격대형
			state = tk2dManager.Tk2dObject.eState.attack;
			Vector3 formationOffset = new Vector3(localPosition.x + generalSize.x * 0.5f, -(localPosition.y + generalSize.y * 1.5f), 0f);

			switch(a_nUnit_Num)
			{	
			case 1:
				m_Troops.SetAttackFormation_1(state, formationOffset);
				break;
			case 2:
				m_Troops.SetAttackFormation_2(state, formationOffset);
				break;
			case 3:
				m_Troops.SetAttackFormation_3(state, formationOffset);
				break;
			case 4:
				m_Troops.SetAttackFormation_4(state, formationOffset);
				break;
			default : 
				m_Troops.SetAttackFormation(state, formationOffset);
				break;
			}
		}
	}

	//공성유닛 때리는 부분..(애니메이션 나오기...)
	public void Set_Move(CELL_POS _line_endpos)
	{
		// Unlike SetPosition, no cell size is added to the target and z is fixed at -10; the point
		// is shifted by the form size, y-flipped and lifted by half the portrait height.
		Vector2 end = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(_line_endpos.m_iPosX, _line_endpos.m_iPosY);
		Vector3 ep = Vector3.zero;
		ep = new Vector3(end.x, end.y);
		ep.x = ep.x - GetSizeX() / 2;
		ep.y = ep.y - GetSizeY();
		ep.z = -10f;
		ep.y = -ep.y;
		float fHalfHeight = m_DT_GImage128.GetSize().y * 0.5f;
		ep.y += fHalfHeight;

		// Both branches tween the panel linearly for 3 seconds; only when FistMilitary.m_bIsMoveOK
		// is true does the end of the tween call Set_Battle_Start.
		if (FistMilitary.m_bIsMoveOK == true)
		{
			LeanTween.moveLocal(InteractivePanel.gameObject, ep, 3f).setEase(LeanTweenType.linear).setOnComplete(Set_Battle_Start);
		}
		else
		{
			LeanTween.moveLocal(InteractivePanel.gameObject, ep, 3f).setEase(LeanTweenType.linear);
		}
	}

	//공성병기 전투 모드
	public void Set_Battle_Start()
	{
		// The portrait layer is hidden first; the battle step is handed to FistMilitary only when
		// FistMilitary.IsActive is true.
		Set_General_Visible();

		if (FistMilitary.IsActive == true)
		{
			FistMilitary.Instance.Set_Battle();
		}
	}
	
	public void Set_Direction(tk2dManager.Tk2dObject.eDirection a_direction)
	{
		// The facing is read by the battle position and direction lookups in Troops, and
		// SetMoveFormation overwrites it with the result of LookAt.
		m_Troops.direction = a_direction;
	}

	//강제로 닫을때...
	public void Set_Delete()
	{
		// Sprites and the start-point object are released before the form closes.
		m_Troops.Release();

		Close();
	}

	public void Set_Reset()
	{
		// Releases sprites but keeps the dialog and the line entries, so SetTk2dObject or
		// SetActive(true) can create the sprites again.
		m_Troops.Release();
	}


	/// <summary>
	/// Keeps one list of lines per weapon type. Each line owns a parent GameObject under the root
	/// plus one tk2d sprite id, and the catapult line also owns two sub-sprite ids; the general is
	/// a separate knight sprite on the root. An id of -1 means no sprite is held, which lets the
	/// release and recreate methods run repeatedly without duplicates.
	/// </summary>
	private class Troops
	{
		/// <summary>
		/// Taken from the first SetTroops call that gets a root and not replaced afterwards;
		/// SetActive does nothing while it is null.
		/// </summary>
		private Transform rootTransform;
		/// <summary>
		/// Saved by SetMoveFormation and reused by SetTk2dObject to place a recreated general.
		/// </summary>
		private Vector3 rootOffset;
		/// <summary>
		/// Created lazily by SetMoveFormation and destroyed by Release; Unity's null comparison
		/// reports a destroyed object as null, so the next SetMoveFormation makes a new one.
		/// </summary>
		private Transform startTransform;
		/// <summary>
		/// The z used for line parents (offset by 2 in SetTroops) and for the general sprite.
		/// </summary>
		private float depth;
		public bool m_bIsCreate;

		/// <summary>
		/// Filled by Init with one list for every weapon-type value from 0 to MONSTER, so its Count
		/// is MONSTER + 1.
		/// </summary>
		private Dictionary<eSOLDIER_WEAPON_TYPE, List<LineInfo>> soldierIds = new Dictionary<eSOLDIER_WEAPON_TYPE, List<LineInfo>>();
		/// <summary>
		/// The general's sprite id; SetMoveFormation or SetTk2dObject creates it, and SetInvisible
		/// or DisableTk2dObj frees it and resets it to -1.
		/// </summary>
		private long generalID = -1;

		/// <summary>
		/// Facing read by the battle lookups; Set_Direction sets it directly and SetMoveFormation
		/// sets it from the general's LookAt.
		/// </summary>
		public tk2dManager.Tk2dObject.eDirection direction = tk2dManager.Tk2dObject.eDirection.NorthWest;

		/// <summary>
		/// One on-screen rank: a parent GameObject positioned by the formations, the sprite types
		/// it was built with, and the sprite ids hanging under it.
		/// </summary>
		private class LineInfo
		{
			public GameObject parent;
			public tk2dManager.eTK2D_TYPE tk2dType;
			public tk2dManager.eTK2D_TYPE tk2dSubType;
			public long tk2dId;
			/// <summary>
			/// Holds SUBUNIT_NUM ids; they are used only when tk2dSubType is not INVALID.
			/// </summary>
			public long[] tk2dSubIds = new long[SUBUNIT_NUM];
			/// <summary>
			/// Cleared by SetInvisible and by the attack formations when a rank is hidden; Update
			/// only re-shows ranks whose flag is still true.
			/// </summary>
			public bool active;
		}

		/// <summary>
		/// Gap between the general and the first rank in the move formation, also the start value
		/// in Update.
		/// </summary>
		public static readonly float PARENT_DISTANCE = 50f;
		/// <summary>
		/// Cap on ranks per weapon type; a count of 12 in SetTroops still yields 10 ranks.
		/// </summary>
		public static readonly int MAX_LINE_PER_UNIT = 10;

		/// <summary>
		/// Extra space added after each non-empty weapon group in the move formation.
		/// </summary>
		public static readonly float WEAPON_GAP_DISTANCE = 20f;
		public static readonly int SUBUNIT_NUM = 2; // 발석차, 회전식발리스타 2개

		/// <summary>
		/// Indexed by weapon-type value: index 0 is INVALID because the leader rank is built as
		/// KNIGHT directly, and index 4, CATAPULT, is the only type with a sub type (SIEGE) below.
		/// </summary>
		public static tk2dManager.eTK2D_TYPE[] tk2dTypes = { tk2dManager.eTK2D_TYPE.INVALID, tk2dManager.eTK2D_TYPE.ARMY_SOLDIER, tk2dManager.eTK2D_TYPE.ARMY_ARCHER, tk2dManager.eTK2D_TYPE.ARMY_KNIGHT, tk2dManager.eTK2D_TYPE.CATAPULT };
		public static tk2dManager.eTK2D_TYPE[] tk2dSubTypes = { tk2dManager.eTK2D_TYPE.INVALID, tk2dManager.eTK2D_TYPE.INVALID, tk2dManager.eTK2D_TYPE.INVALID, tk2dManager.eTK2D_TYPE.INVALID, tk2dManager.eTK2D_TYPE.SIEGE };

		/// <summary>
		/// Rank spacing per weapon-type value 0 to 4; the formation loops skip types outside 1 to 4
		/// so these five entries cover every index they use.
		/// </summary>
		public static float[] unitDistanceInfo = { 40f, 40f, 40f, 60f, 65f };

		public Troops()
		{
			Init();
		}

		/// <summary>
		/// Casts each int to the enum, so there is a key for every value up to MONSTER even if the
		/// enum does not name it.
		/// </summary>
		private void Init()
		{
			for (int i = 0; i <= (int)eSOLDIER_WEAPON_TYPE.MONSTER; ++i)
			{
				soldierIds[(eSOLDIER_WEAPON_TYPE)i] = new List<LineInfo>();
			}
		}

		/// <summary>
		/// Before SetTroops has set the root this does nothing; false frees the sprites, true
		/// recreates any that are missing.
		/// </summary>
		public void SetActive(bool active)
		{
			if (rootTransform == null)
				return;

			if (active == false)
			{
				Release();
			}
			else
			{
				SetTk2dObject();
			}
		}

		/// <summary>
		/// Frees sprites but keeps LineInfo entries and their parent GameObjects, marking each
		/// freed id -1; ranks already at -1 are skipped, so calling this twice is harmless.
		/// </summary>
		public void DisableTk2dObj()
		{
			foreach (var item in soldierIds)
			{
				foreach (var line in item.Value)
				{
					if (line == null)
						continue;

					if (line.tk2dId < 0)
						continue;

					NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(line.tk2dId, false);
					line.tk2dId = -1;

					// Sub sprites are freed only for ranks that were built with a sub type.
					if (line.tk2dSubType != tk2dManager.eTK2D_TYPE.INVALID)
					{
						for (int i = 0; i < SUBUNIT_NUM; ++i)
						{
							NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(line.tk2dSubIds[i], false);
							line.tk2dSubIds[i] = -1;
						}
					}
				}
			}

			if (generalID >= 0)
			{
				NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(generalID, false);
				generalID = -1;
			}
		}

		/// <summary>
		/// Recreates sprites only for ranks whose id is negative, so ranks that still hold a sprite
		/// are not duplicated.
		/// </summary>
		public void SetTk2dObject()
		{
			foreach (var item in soldierIds)
			{
				List<LineInfo> unitList = item.Value;
				for (int i = 0; i < unitList.Count; ++i)
				{
					if (unitList[i] == null)
						continue;

					if (unitList[i].tk2dId >= 0)
						continue;

					unitList[i].tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(unitList[i].tk2dType, unitList[i].parent.transform, Vector3.zero, 12), true, false);
					if (unitList[i].tk2dSubType != tk2dManager.eTK2D_TYPE.INVALID)
					{
						for (int j = 0; j < SUBUNIT_NUM; ++j)
						{
							unitList[i].tk2dSubIds[j] = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(unitList[i].tk2dSubType, unitList[i].parent.transform, Vector3.zero, 12), true, false);
						}
					}
				}
			}

			// A recreated general goes at the last move-formation anchor with the troop depth as
			// z.
			if (generalID < 0)
			{
				Vector3 position = rootOffset;
				position.z = depth;
				generalID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.KNIGHT, rootTransform, position, 12), false, false);
			}
		}

		/// <summary>
		/// Frees every sprite, then destroys the start-point object if one exists.
		/// </summary>
		public void Release()
		{
			DisableTk2dObj();

			if (startTransform != null)
			{
				UnityEngine.Object.Destroy(startTransform.gameObject);
			}
		}

		/// <summary>
		/// Builds ranks from per-type counts. Each call appends one new leader rank to list 0,
		/// while other types are only topped up to min(10, count) ranks. Example: counts {1, 3, 0}
		/// place the leader at x 0 and three type-1 ranks at x 40, 80 and 120.
		/// </summary>
		public void SetTroops(byte[] soldiers, GameObject root, bool onMove, float _depth)
		{
			if (soldiers == null || root == null)
				return;

			if (rootTransform == null)
			{
				rootTransform = root.transform;
			}

			depth = _depth;

			// Running x offset; every new rank is placed at it and it then grows by that type's
			// spacing.
			float distance = 00f;
			for (int i = 0; i < soldiers.Length; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				List<LineInfo> unitList = soldierIds[type];

				// 대장, 주사용 병사만 배치
				if (i == 0)
				{
					// Index 0 always makes a single KNIGHT rank with no sub sprites, whatever
					// count was sent for it.
					LineInfo line = new LineInfo();
					line.parent = new GameObject(tk2dManager.eTK2D_TYPE.KNIGHT.ToString());
					line.parent.transform.parent = root.transform;

					line.parent.transform.localPosition = new Vector3(distance, -197f, 2f + depth);
					distance += unitDistanceInfo[i];
					line.parent.gameObject.SetActive(true);

					line.tk2dType = tk2dManager.eTK2D_TYPE.KNIGHT;
					line.tk2dSubType = tk2dManager.eTK2D_TYPE.INVALID;
					line.tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.KNIGHT, line.parent.transform, Vector3.zero, 12), true, false);
					line.active = true;

					SetSubUnitMovePosition(line);
					SetLineState(line, tk2dManager.Tk2dObject.eState.walk, true);
					NrTSingleton<tk2dManager>.Instance.SetDirection(line.tk2dId, tk2dManager.Tk2dObject.eDirection.West);
					unitList.Add(line);
				}
				else if (i < (int)eSOLDIER_WEAPON_TYPE.MONSTER)
				{
					// Indexes from 1 up to MONSTER − 1 use the type tables; MONSTER and above get
					// no ranks.
					tk2dManager.eTK2D_TYPE mainType = tk2dTypes[i];
					tk2dManager.eTK2D_TYPE subType = tk2dSubTypes[i];
					int max = soldiers[i];
					// The byte count is capped at MAX_LINE_PER_UNIT, so 0 to 255 becomes 0 to 10.
					max = Math.Min(MAX_LINE_PER_UNIT, max);
					// Only the shortfall is added, so repeating the call with the same counts adds
					// no further ranks for these types.
					if (max > unitList.Count)
					{
						int addNum = max - unitList.Count;
						for (int k=0; k < addNum; ++k)
						{
							LineInfo line = new LineInfo();
							line.parent = new GameObject(type.ToString());
							line.parent.transform.parent = root.transform;

							// New ranks start in a row at y -197 with z 2 above depth;
							// SetMoveFormation later moves them.
							line.parent.transform.localPosition = new Vector3(distance, -197f, 2f + depth);
							distance += unitDistanceInfo[i];
							line.parent.gameObject.SetActive(true);

							line.tk2dType = mainType;
							line.tk2dSubType = subType;
							line.tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(mainType, line.parent.transform, Vector3.zero, 12), true, false);
							if (subType != tk2dManager.eTK2D_TYPE.INVALID)
							{
								for (int j = 0; j < SUBUNIT_NUM; ++j)
								{
									line.tk2dSubIds[j] = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(subType, line.parent.transform, Vector3.zero, 12), true, false);
								}
							}
							line.active = true;

							SetSubUnitMovePosition(line);
							SetLineState(line, tk2dManager.Tk2dObject.eState.walk, true);
							NrTSingleton<tk2dManager>.Instance.SetDirection(line.tk2dId, tk2dManager.Tk2dObject.eDirection.West);
							// 성문파괴기 사이즈 축소
							if (type == eSOLDIER_WEAPON_TYPE.ENGINE)
							{
								// ENGINE ranks are drawn at 0.65 scale, the same factor
								// SetMoveFormation applies, and both sub sprites are turned West
								// like the main sprite.
								SetLineScale(line, 0.65f);

								NrTSingleton<tk2dManager>.Instance.SetDirection(line.tk2dSubIds[0], tk2dManager.Tk2dObject.eDirection.West);
								NrTSingleton<tk2dManager>.Instance.SetDirection(line.tk2dSubIds[1], tk2dManager.Tk2dObject.eDirection.West);
							}
							unitList.Add(line);
						}
					}
				}
			}

			// Set once both inputs were non-null, even if every count was zero.
			m_bIsCreate = true;
		}

		/// <summary>
		/// Applies the same scale to the main sprite and, for ranks with a sub type, to both sub
		/// sprites.
		/// </summary>
		private void SetLineScale(LineInfo line, float scale)
		{
			if (line == null)
				return;

			NrTSingleton<tk2dManager>.Instance.SetScale(line.tk2dId, scale);
			if (line.tk2dSubType != tk2dManager.eTK2D_TYPE.INVALID)
			{
				for (int j = 0; j < SUBUNIT_NUM; ++j)
				{
					NrTSingleton<tk2dManager>.Instance.SetScale(line.tk2dSubIds[j], scale);
				}
			}
		}

		/// <summary>
		/// Same pattern as SetLineScale, for facing.
		/// </summary>
		private void SetLineDirection(LineInfo line, tk2dManager.Tk2dObject.eDirection direction)
		{
			if (line == null)
				return;

			NrTSingleton<tk2dManager>.Instance.SetDirection(line.tk2dId, direction);
			if (line.tk2dSubType != tk2dManager.eTK2D_TYPE.INVALID)
			{
				for (int j = 0; j < SUBUNIT_NUM; ++j)
				{
					NrTSingleton<tk2dManager>.Instance.SetDirection(line.tk2dSubIds[j], direction);
				}
			}
		}

		/// <summary>
		/// Same pattern again, for animation state and looping.
		/// </summary>
		private void SetLineState(LineInfo line, tk2dManager.Tk2dObject.eState state, bool loop)
		{
			if (line == null)
				return;

			NrTSingleton<tk2dManager>.Instance.SetState(line.tk2dId, state, loop, null);
			if (line.tk2dSubType != tk2dManager.eTK2D_TYPE.INVALID)
			{
				for (int j = 0; j < SUBUNIT_NUM; ++j)
				{
					NrTSingleton<tk2dManager>.Instance.SetState(line.tk2dSubIds[j], state, loop, null);
				}
			}
		}

		/// <summary>
		/// Lays out the walking column. The general goes at the anchor, faces a point two units
		/// along the move direction with y flipped, and that facing is stored in direction. Groups
		/// for types 1 to 4 follow one behind another, then the start-point object is placed at the
		/// given world position.
		/// </summary>
		public void SetMoveFormation(Vector3 normalizedDirection, Vector3 startPosition, Vector3 rootOffset, tk2dManager.Tk2dObject.eState state)
		{
			// 이동대형

			float currentDistance = 0f;

			this.rootOffset = rootOffset;

			Vector3 lookDirection = normalizedDirection;
			// Map y grows opposite to sprite y, so the y of the direction is inverted before
			// LookAt.
			lookDirection.y *= -1f;

			Vector3 sp = rootOffset;
			
			sp.z = depth;
			if (generalID < 0)
			{
				generalID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.KNIGHT, rootTransform, sp, 12), false, false);
			}
			else
			{
				NrTSingleton<tk2dManager>.Instance.SetPostiion(generalID, sp);
			}

			// direction is updated here so the ranks laid out below take the general's facing.
			direction = NrTSingleton<tk2dManager>.Instance.LookAt(generalID, rootOffset + (lookDirection * 2f));
			NrTSingleton<tk2dManager>.Instance.SetState(generalID, state, true, null);

			// The loop starts at 1, so the leader rank of type 0 is not moved here.
			for (int i = 1; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if ((int)type <= 0 || (int)type >= 5)
					continue;

				List<LineInfo> unitList = soldierIds[type];
				float scale = 1f;
				
				// 성문파괴기는 축소한다
				// SetMoveFormation 에서 이동 방향 및 시작 위치를 정한다.
				if (type == eSOLDIER_WEAPON_TYPE.ENGINE)
					scale = 0.65f;

				SetMoveFormation(normalizedDirection, type, state, unitList, currentDistance, scale);

				// Example: three type-1 ranks with spacing 40 push the next group to 3 × 40 + 20 =
				// 140; an empty group adds nothing, not even the gap.
				currentDistance += unitList.Count * unitDistanceInfo[i] ;

				// 현재 유닛대형이 1개라도 있으면 WEAPON_GAP_DISTANCE 간격을 둔다
				if (unitList.Count > 0)
					currentDistance += WEAPON_GAP_DISTANCE;
			}

			World_Main_Dlg main = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
			if (main == null || main.container.formUI == null)
				return;

			// Nothing here ever moves the general or ranks toward this point; it only marks where
			// the march began, and it is skipped when the main dialog or its form is missing.
			if (startTransform == null)
			{
				GameObject op = new GameObject("START_POINT");
				startTransform = op.transform;
			}
			startTransform.parent = main.container.formUI.transform;
			startTransform.position = startPosition;
		}

		/// <summary>
		/// Places one weapon group along the line from the anchor, using x mirrored from the move
		/// direction, as the note above explains.
		/// </summary>
		private void SetMoveFormation(Vector3 normalizedDirection, eSOLDIER_WEAPON_TYPE weaponType, tk2dManager.Tk2dObject.eState state, List<LineInfo> lines, float preDistance, float scale)
		{
			// offset 이 음수 일경우 대장을 기준으로 뒤쪽에 배치를 하여야 하기 때문에 정방향으로 바꾼다
			Vector3 offsetDirection = new Vector3(-normalizedDirection.x, normalizedDirection.y, normalizedDirection.z);
			for (int i = 0; i < lines.Count; ++i)
			{
				if (lines[i] == null || lines[i].parent == null)
				{
					TsLog.LogError("SetFormation: lineinfo is null.");
					continue;
				}
				// Example: direction (1, 0, 0), spacing 40, preDistance 140, rank 2 gives a
				// distance of 80 + 50 + 140 = 270 and an offset of (−270, 0) plus the anchor, at
				// the troop depth.
				Vector3 offset = offsetDirection * (i * unitDistanceInfo[(int)(weaponType)] + PARENT_DISTANCE + preDistance);
				offset += rootOffset;
				offset.z = depth;
				
				lines[i].parent.transform.localPosition = offset;
				SetSubUnitMovePosition(lines[i]);
				SetLineScale(lines[i], scale);
				SetLineDirection(lines[i], direction);
				SetLineState(lines[i], state, true);
			}
		}

		/// <summary>
		/// Places the two sub sprites of a rank with a fixed rightward layout that does not depend
		/// on the troop's facing; ranks without a sub type are left alone.
		/// </summary>
		private void SetSubUnitMovePosition(LineInfo line)
		{
			if (line == null || line.tk2dSubType == tk2dManager.eTK2D_TYPE.INVALID)
				return;

			Vector3 normalizedDirection = Vector3.right;
			Vector3 perpendicular = new Vector3(normalizedDirection.y, -normalizedDirection.x, normalizedDirection.z);
			// With direction (1, 0, 0) the perpendicular is (0, −1, 0), so sp0 is (35, −1, 0) and
			// becomes (35, −51, 0) after the y shift, and sp1 is (35, 45, 0).
			Vector3 sp0 = normalizedDirection * 35f + perpendicular;
			sp0.y -= 50f;
			Vector3 sp1 = normalizedDirection * 35f + (-perpendicular * 45f);
			NrTSingleton<tk2dManager>.Instance.SetPostiion(line.tk2dSubIds[0], sp0);
			NrTSingleton<tk2dManager>.Instance.SetPostiion(line.tk2dSubIds[1], sp1);
		}

		private Vector3 GetSiegeMoveDirection()
		{
			switch (direction)
			{
			case tk2dManager.Tk2dObject.eDirection.NorthWest:
				return new Vector3(1f, -1.4f, 0f).normalized;
			case tk2dManager.Tk2dObject.eDirection.SouthWest:
				return new Vector3(1f, 1.4f, 0f).normalized;
			case tk2dManager.Tk2dObject.eDirection.NorthEast:
				return new Vector3(-1f, -1.4f, 0f).normalized;
			case tk2dManager.Tk2dObject.eDirection.SouthEast:
				return new Vector3(-1f, 1.4f, 0f).normalized;
			case tk2dManager.Tk2dObject.eDirection.West:
				return Vector3.right;
			case tk2dManager.Tk2dObject.eDirection.East:
				return Vector3.left;
			case tk2dManager.Tk2dObject.eDirection.South:
				return Vector3.up;
			case tk2dManager.Tk2dObject.eDirection.North:
				return Vector3.down;
			}

			return Vector3.up;
		}

		/// <summary>
		/// Standard attack layout: SetInvisible hides all ranks of types 1 to 4 and the general,
		/// then only the first rank of each group is shown at its battle offset from the anchor.
		/// The leader rank is hidden, and groups that are empty or whose first rank has no sprite
		/// stay hidden.
		/// </summary>
		public void SetAttackFormation(tk2dManager.Tk2dObject.eState state, Vector3 rootOffset)
		{
			SetInvisible();
			for (int i = 0; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				List<LineInfo> unitList = soldierIds[type];
				// Only index 0 is tested for the leader, so a KNIGHT rank in any other list is
				// shown like a soldier.
				if ( i == 0 && unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.KNIGHT )
				{
					unitList[0].parent.SetActive(false);
					unitList[0].active = false;
				}
				else
				{
					// Lists are read from index 0, so a group with several ranks still shows just
					// one in battle.
					if (unitList == null || unitList.Count <= 0 || unitList[0].tk2dId < 0)
						continue;

					tk2dManager.Tk2dObject.eDirection battleDirection = GetBattleDirection(type);
					Vector3 battlePosition = GetBattlePosition(type);
					NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dId, battleDirection);
					unitList[0].parent.transform.localPosition = battlePosition + rootOffset;
					unitList[0].parent.SetActive(true);
					SetLineState(unitList[0], state, true);

					//성문파괴기라면 SiegeUnit을 무기위치에 배치한다
					if(unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.CATAPULT)
					{
						// The sub sprites are set relative to the rank's parent, so subtracting
						// the battle offset makes them land at the siege position measured from
						// the anchor; for example, facing West the siege point is (95, 0, 2).
						Vector3 siegeOffset = GetSiegeBattlePosition() - battlePosition;
						tk2dManager.Tk2dObject.eDirection siegeDirection = GetSiegeBattleDirection();
					
						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[0], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[0], siegeOffset);

						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[1], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[1], siegeOffset);
					}
				}
			}    
		}

		/// <summary>
		/// Variant 1 hides the leader and the ARMY_SOLDIER group as well, and moves the catapult
		/// rank by (72, −94) before computing its sub-sprite offset.
		/// </summary>
		public void SetAttackFormation_1(tk2dManager.Tk2dObject.eState state, Vector3 rootOffset)
		{
			SetInvisible();
			for (int i = 0; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if (type >= eSOLDIER_WEAPON_TYPE.MONSTER)
					continue;

				List<LineInfo> unitList = soldierIds[type];
				// Unlike the standard layout, this test reads the sprite type, so a leader or
				// foot-soldier rank is hidden whichever list it sits in; MONSTER and above are
				// skipped.
				if( unitList.Count > 0 &&
					( unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.KNIGHT ||
					unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.ARMY_SOLDIER ) )
				{
					unitList[0].parent.SetActive(false);
					unitList[0].active = false;
				}
				else
				{
					if (unitList == null || unitList.Count <= 0 || unitList[0].tk2dId < 0)
						continue;

					tk2dManager.Tk2dObject.eDirection battleDirection = GetBattleDirection(type);
					Vector3 battlePosition = GetBattlePosition(type);
					NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dId, battleDirection);
					unitList[0].parent.transform.localPosition = battlePosition + rootOffset;
					unitList[0].parent.SetActive(true);
					SetLineState(unitList[0], state, true);

					//성문파괴기라면 SiegeUnit을 무기위치에 배치한다
					if(unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.CATAPULT)
					{
						// Because battlePosition is changed before the subtraction, the sub
						// sprites still end up at the siege point measured from the anchor.
						battlePosition.x += 72.0f;
						battlePosition.y += -94;
						unitList[0].parent.transform.localPosition = battlePosition + rootOffset;

						Vector3 siegeOffset = GetSiegeBattlePosition() - battlePosition;
						tk2dManager.Tk2dObject.eDirection siegeDirection = GetSiegeBattleDirection();
					
						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[0], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[0], siegeOffset);

						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[1], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[1], siegeOffset);
					}
				}
			}    
		}

		/// <summary>
		/// Variant 2 matches the standard layout except that types from MONSTER up are skipped and
		/// the catapult rank is moved by (84.5, 68).
		/// </summary>
		public void SetAttackFormation_2(tk2dManager.Tk2dObject.eState state, Vector3 rootOffset)
		{
			SetInvisible();
			for (int i = 0; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if (type >= eSOLDIER_WEAPON_TYPE.MONSTER)
					continue;

				List<LineInfo> unitList = soldierIds[type];
				if( i == 0 && unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.KNIGHT )
				{
					unitList[0].parent.SetActive(false);
					unitList[0].active = false;
				}
				else
				{
					if (unitList == null || unitList.Count <= 0 || unitList[0].tk2dId < 0)
						continue;

					tk2dManager.Tk2dObject.eDirection battleDirection = GetBattleDirection(type);
					Vector3 battlePosition = GetBattlePosition(type);
					NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dId, battleDirection);
					unitList[0].parent.transform.localPosition = battlePosition + rootOffset;
					unitList[0].parent.SetActive(true);
					SetLineState(unitList[0], state, true);

					//성문파괴기라면 SiegeUnit을 무기위치에 배치한다
					if(unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.CATAPULT)
					{
						// The shifted battlePosition is also used in the subtraction below, so the
						// sub sprites stay at the siege point.
						battlePosition.x += 84.5f;
						battlePosition.y += 68f;
						unitList[0].parent.transform.localPosition = battlePosition + rootOffset;

						Vector3 siegeOffset = GetSiegeBattlePosition() - battlePosition;
						tk2dManager.Tk2dObject.eDirection siegeDirection = GetSiegeBattleDirection();
					
						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[0], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[0], siegeOffset);

						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[1], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[1], siegeOffset);
					}
				}
			}    
		}

		/// <summary>
		/// Variant 3 hides the leader, soldier, archer and knight-army groups, leaving the catapult
		/// group, which is moved by (72, −130).
		/// </summary>
		public void SetAttackFormation_3(tk2dManager.Tk2dObject.eState state, Vector3 rootOffset)
		{
			SetInvisible();
			for (int i = 0; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if (type >= eSOLDIER_WEAPON_TYPE.MONSTER)
					continue;

				List<LineInfo> unitList = soldierIds[type];
				// The test reads sprite types, so the only ranks left visible are those of any
				// other type, such as CATAPULT.
				if( unitList.Count > 0 &&
					( unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.KNIGHT ||
			 		unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.ARMY_SOLDIER ||
			 		unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.ARMY_ARCHER ||
			 		unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.ARMY_KNIGHT ) )
				{
					unitList[0].parent.SetActive(false);
					unitList[0].active = false;
				}
				else
				{
					if (unitList == null || unitList.Count <= 0 || unitList[0].tk2dId < 0)
						continue;

					tk2dManager.Tk2dObject.eDirection battleDirection = GetBattleDirection(type);
					Vector3 battlePosition = GetBattlePosition(type);
					NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dId, battleDirection);
					unitList[0].parent.transform.localPosition = battlePosition + rootOffset;
					unitList[0].parent.SetActive(true);
					SetLineState(unitList[0], state, true);

					//성문파괴기라면 SiegeUnit을 무기위치에 배치한다
					if(unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.CATAPULT)
					{
						battlePosition.x += 72f;
						battlePosition.y += -130f;
						unitList[0].parent.transform.localPosition = battlePosition + rootOffset;

						// Here the sub sprites are scaled to 0 instead of positioned, so only the
						// main catapult sprite shows.
						NrTSingleton<tk2dManager>.Instance.SetScale(unitList[0].tk2dSubIds[0], 0f);
						NrTSingleton<tk2dManager>.Instance.SetScale(unitList[0].tk2dSubIds[1], 0f);
					}
				}
			}    
		}

		/// <summary>
		/// Variant 4 matches variant 2 except for a catapult shift of (84.5, 68.5).
		/// </summary>
		public void SetAttackFormation_4(tk2dManager.Tk2dObject.eState state, Vector3 rootOffset)
		{
			SetInvisible();
			for (int i = 0; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if (type >= eSOLDIER_WEAPON_TYPE.MONSTER)
					continue;

				List<LineInfo> unitList = soldierIds[type];
				if( i == 0 && unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.KNIGHT )
				{
					unitList[0].parent.SetActive(false);
					unitList[0].active = false;
				}
				else
				{
					if (unitList == null || unitList.Count <= 0 || unitList[0].tk2dId < 0)
						continue;

					tk2dManager.Tk2dObject.eDirection battleDirection = GetBattleDirection(type);
					Vector3 battlePosition = GetBattlePosition(type);
					NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dId, battleDirection);
					unitList[0].parent.transform.localPosition = battlePosition + rootOffset;
					unitList[0].parent.SetActive(true);
					SetLineState(unitList[0], state, true);

					//성문파괴기라면 SiegeUnit을 무기위치에 배치한다
					if(unitList[0].tk2dType == tk2dManager.eTK2D_TYPE.CATAPULT)
					{
						// As in variant 2, the sub sprites are then positioned relative to the
						// shifted point so they stay at the siege point.
						battlePosition.x += 84.5f;
						battlePosition.y += 68.5f;
						unitList[0].parent.transform.localPosition = battlePosition + rootOffset;

						Vector3 siegeOffset = GetSiegeBattlePosition() - battlePosition;
						tk2dManager.Tk2dObject.eDirection siegeDirection = GetSiegeBattleDirection();
					
						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[0], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[0], siegeOffset);

						NrTSingleton<tk2dManager>.Instance.SetDirection(unitList[0].tk2dSubIds[1], siegeDirection);
						NrTSingleton<tk2dManager>.Instance.SetPostiion(unitList[0].tk2dSubIds[1], siegeOffset);
					}
				}
			}    
		}

		/// <summary>
		/// Battle offset of a weapon group from the anchor, 95 units per step, with x mirrored for
		/// eastward facings. Example: ARCHER facing West gives (171, 0, 2). Weapon types or facings
		/// not listed here return the zero vector.
		/// </summary>
		private Vector3 GetBattlePosition(eSOLDIER_WEAPON_TYPE weapon)
		{
			float distance = 95f;
			switch (weapon)
			{
				case eSOLDIER_WEAPON_TYPE.INFRATY:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return new Vector3(distance, distance, 2);
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return new Vector3(-distance, distance, 2);
							case tk2dManager.Tk2dObject.eDirection.South:
								return new Vector3(-distance, distance, 2);
							case tk2dManager.Tk2dObject.eDirection.North:
								return new Vector3(-distance, -distance, 2);
						}
					}
					break;
				case eSOLDIER_WEAPON_TYPE.ARCHER:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return new Vector3(distance * 1.8f, 0, 2);
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return new Vector3(-distance * 1.8f, 0, 2);
							case tk2dManager.Tk2dObject.eDirection.South:
								return new Vector3(0, distance * 1.8f, 2);
							case tk2dManager.Tk2dObject.eDirection.North:
								return new Vector3(0, -distance * 1.8f, 2);
						}
					}
					break;
				case eSOLDIER_WEAPON_TYPE.KNIGHT:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return new Vector3(distance * 0.7f, -distance, 2); 
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return new Vector3(-distance * 0.7f, -distance, 2);
							case tk2dManager.Tk2dObject.eDirection.South:
								return new Vector3(distance, distance, 2);
							case tk2dManager.Tk2dObject.eDirection.North:
								return new Vector3(distance, -distance, 2);
						}
					}
					break;
				case eSOLDIER_WEAPON_TYPE.ENGINE:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return new Vector3(distance * 1.5f, -distance * 1.5f, 2);
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return new Vector3(-distance * 1.5f, -distance * 1.5f, 2);
							case tk2dManager.Tk2dObject.eDirection.South:
								return new Vector3(distance * 1.5f, distance * 1.5f, 2);
							case tk2dManager.Tk2dObject.eDirection.North:
								return new Vector3(distance * 1.5f, -distance * 1.5f, 2);
						}
					}
					break;
			} 
			// Also reached when the facing is not among the eight listed, since the inner switches
			// have no default.
			return Vector3.zero;
		}

		/// <summary>
		/// Where catapult sub sprites stand in battle: 95 units toward the facing side, or along y
		/// for South and North, with z 2.
		/// </summary>
		private Vector3 GetSiegeBattlePosition()
		{
			float distance = 95f;

			switch (direction)
			{
				case tk2dManager.Tk2dObject.eDirection.NorthWest:
				case tk2dManager.Tk2dObject.eDirection.West:
				case tk2dManager.Tk2dObject.eDirection.SouthWest:
					return new Vector3(distance, 0, 2);
				case tk2dManager.Tk2dObject.eDirection.NorthEast:
				case tk2dManager.Tk2dObject.eDirection.East:
				case tk2dManager.Tk2dObject.eDirection.SouthEast:
					return new Vector3(-distance, 0, 2);
				case tk2dManager.Tk2dObject.eDirection.South:
					return new Vector3(0, distance, 2);
				case tk2dManager.Tk2dObject.eDirection.North:
					return new Vector3(0, -distance, 2);
			}
			return Vector3.zero;
		}

		/// <summary>
		/// Facing each weapon group takes in battle; infantry turns to a southern diagonal, archers
		/// to the straight side, and knights and engines to a northern diagonal for West or East
		/// facings. Anything not listed falls back to NorthWest.
		/// </summary>
		private tk2dManager.Tk2dObject.eDirection GetBattleDirection(eSOLDIER_WEAPON_TYPE weapon)
		{
			switch (weapon)
			{
				case eSOLDIER_WEAPON_TYPE.INFRATY:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return tk2dManager.Tk2dObject.eDirection.SouthWest;
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return tk2dManager.Tk2dObject.eDirection.SouthEast;
							case tk2dManager.Tk2dObject.eDirection.South:
								return tk2dManager.Tk2dObject.eDirection.SouthEast;
							case tk2dManager.Tk2dObject.eDirection.North:
								return tk2dManager.Tk2dObject.eDirection.NorthEast;
						}
					}
					break;
				case eSOLDIER_WEAPON_TYPE.ARCHER:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return tk2dManager.Tk2dObject.eDirection.West;
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return tk2dManager.Tk2dObject.eDirection.East;
							case tk2dManager.Tk2dObject.eDirection.South:
								return tk2dManager.Tk2dObject.eDirection.South;
							case tk2dManager.Tk2dObject.eDirection.North:
								return tk2dManager.Tk2dObject.eDirection.North;
						}
					}
					break;
				case eSOLDIER_WEAPON_TYPE.KNIGHT:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return tk2dManager.Tk2dObject.eDirection.NorthWest;
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return tk2dManager.Tk2dObject.eDirection.NorthEast;
							case tk2dManager.Tk2dObject.eDirection.South:
								return tk2dManager.Tk2dObject.eDirection.SouthWest;
							case tk2dManager.Tk2dObject.eDirection.North:
								return tk2dManager.Tk2dObject.eDirection.NorthWest;
						}
					}
					break;
				case eSOLDIER_WEAPON_TYPE.ENGINE:
					{
						switch (direction)
						{
							case tk2dManager.Tk2dObject.eDirection.NorthWest:
							case tk2dManager.Tk2dObject.eDirection.West:
							case tk2dManager.Tk2dObject.eDirection.SouthWest:
								return tk2dManager.Tk2dObject.eDirection.NorthWest;
							case tk2dManager.Tk2dObject.eDirection.NorthEast:
							case tk2dManager.Tk2dObject.eDirection.East:
							case tk2dManager.Tk2dObject.eDirection.SouthEast:
								return tk2dManager.Tk2dObject.eDirection.NorthEast;
							case tk2dManager.Tk2dObject.eDirection.South:
								return tk2dManager.Tk2dObject.eDirection.SouthWest;
							case tk2dManager.Tk2dObject.eDirection.North:
								return tk2dManager.Tk2dObject.eDirection.NorthWest;
						}
					}
					break;
			}
			return tk2dManager.Tk2dObject.eDirection.NorthWest;
		}

		/// <summary>
		/// Collapses the facing to one of four straight directions for the catapult sub sprites;
		/// unlisted values give NorthWest.
		/// </summary>
		private tk2dManager.Tk2dObject.eDirection GetSiegeBattleDirection()
		{
			switch (direction)
			{
				case tk2dManager.Tk2dObject.eDirection.NorthWest:
				case tk2dManager.Tk2dObject.eDirection.West:
				case tk2dManager.Tk2dObject.eDirection.SouthWest:
					return tk2dManager.Tk2dObject.eDirection.West;
				case tk2dManager.Tk2dObject.eDirection.NorthEast:
				case tk2dManager.Tk2dObject.eDirection.East:
				case tk2dManager.Tk2dObject.eDirection.SouthEast:
					return tk2dManager.Tk2dObject.eDirection.East;
				case tk2dManager.Tk2dObject.eDirection.South:
					return tk2dManager.Tk2dObject.eDirection.South;
				case tk2dManager.Tk2dObject.eDirection.North:
					return tk2dManager.Tk2dObject.eDirection.North;
			}
			return tk2dManager.Tk2dObject.eDirection.NorthWest;
		}

		/// <summary>
		/// Hides every rank of types 1 to 4 and frees the general's sprite; rank sprites are kept,
		/// and the leader rank of type 0 is not touched.
		/// </summary>
		public void SetInvisible()
		{
			for (int i = 1; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if ((int)type <= 0 || (int)type >= 5)
					continue;
				List<LineInfo> unitList = soldierIds[type];
				for (int j = 0; j < unitList.Count; ++j)
				{
					if (!unitList[j].active || unitList[j] == null || unitList[j].parent == null)
						continue;

					unitList[j].parent.SetActive(false);
					unitList[j].active = false;
				}
			}

			// After this the general has no sprite until SetMoveFormation or SetTk2dObject creates
			// a new one.
			if (generalID >= 0)
			{
				NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(generalID, false);
				generalID = -1;
			}
		}

		/// <summary>
		/// Walks the ranks of types 1 to 4 and switches back on the parent of any rank still
		/// flagged active whose GameObject has been switched off; ranks cleared by SetInvisible or
		/// the attack layouts stay hidden.
		/// </summary>
		public void Update()
		{
			float currentDistance = PARENT_DISTANCE;
			int updateCnt = 0;
			for (int i = 1; i < soldierIds.Count; ++i)
			{
				eSOLDIER_WEAPON_TYPE type = (eSOLDIER_WEAPON_TYPE)i;
				if ((int)type <= 0 || (int)type >= 5)
					continue;

				List<LineInfo> unitList = soldierIds[type];
				for (int j = 0; j < unitList.Count; ++j)
				{
					updateCnt++;
					if (!unitList[j].active || unitList[j] == null || unitList[j].parent == null)
						continue;

					// Only ranks flagged active reach this point, so this brings back GameObjects
					// that were switched off without the active flag being cleared.
					if (!unitList[j].parent.activeSelf)
					{
						unitList[j].parent.SetActive(true);
					}

					currentDistance += unitDistanceInfo[(int) type];
				}
			}
		}
	}
}
