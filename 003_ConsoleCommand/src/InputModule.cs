/*
 * Turns touch or mouse input into a per-frame gesture state and applies it to the camera or scene,
 * scene by scene. LateUpdate is the entry point. It first stops, resetting first when the UI took
 * the press, while a direction sequence, NPC talk, the tutorial or an unready battle character
 * blocks input. It then classifies by touch count: zero ends gestures or marks a tap, one becomes
 * drag, rotate or long tap, and two starts zoom or continues rotate. Finally it dispatches the
 * state to Drag, Rotate or Zoom. Static fields carry the previous touch count, press position,
 * press time and last rotate and zoom samples across frames.
 */
using System;
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.Base;
using UnityForms;

public static class InputModule
{
	//====================================================================================================
	//	ENUM
	//====================================================================================================

	private enum E_INPUT_STATE
	{
		NONE		= 0,
		TOUCH,
		LONGTAP,
		DRAG,
		ROTATE,
		ZOOM_IN_OUT,
		JOYSTICK,
		MAX
	}

    //====================================================================================================
    //	STRUCT
    //====================================================================================================
    private struct Input_State
	{
		/// <summary>
		/// Current gesture. It persists across frames until Init resets it to NONE.
		/// </summary>
		public E_INPUT_STATE		m_eState;

		/// <summary>
		/// Per-frame amount: the rotation delta in ROTATE and the pinch-distance change in
		/// ZOOM_IN_OUT.
		/// </summary>
		public float				m_fValue;

		/// <summary>
		/// The current pointer position on one-touch frames. In DRAG, and when a gesture starts, it
		/// is replaced by s_v3PositionDown minus that position.
		/// </summary>
		public Vector3				m_v3Position;
		public Vector3				m_v3ScreenPosition;

		public NrCharBase			m_cCharBase;

		public NmBattleGrid			m_gBattleGrid;

		/// <summary>
		/// Returns to NONE with zeroed values. It is called when the UI takes a press, when a
		/// gesture ends on release, and after a tap or long tap is handled.
		/// </summary>
		public void Init()
		{
			m_eState			= E_INPUT_STATE.NONE;
			m_fValue			= 0;

			m_v3Position		= Vector3.zero;
			m_v3ScreenPosition	= Vector3.zero;

			m_cCharBase			= null;

			m_gBattleGrid		= null;
		}
	}

	//====================================================================================================
	//	PRIVATE MEMBER VARIABLES
	//====================================================================================================
	private static Input_State	s_sInputState;

	/// <summary>
	/// Position captured when the touch count changes. Vector3.zero means no press is tracked, and
	/// the release branch reads a nonzero value as "a press just ended". Once a drag or rotate
	/// starts, it holds the offset written by that step instead.
	/// </summary>
	private static Vector3		s_v3PositionDown;

	/// <summary>
	/// Touch count of the previous frame. A change re-captures the press position, and with two
	/// touches also the pinch distance.
	/// </summary>
	private static int			s_nOldTouchCount;

	/// <summary>
	/// Previous horizontal offset, used to turn rotation into a per-frame change. It is reset to 0
	/// on release.
	/// </summary>
	private static float		s_fOldRotate;
	/// <summary>
	/// Previous pinch distance. The zoom value is the drop in distance since the last sample, so
	/// spreading the fingers gives a negative value.
	/// </summary>
	private static float		s_fOldZoom;

	/// <summary>
	/// Time.time when the single touch began, or 0 when unset. A hold longer than 1 second without
	/// moving more than 20 units becomes LONGTAP.
	/// </summary>
	private static float		s_fPressTime;

	/// <summary>
	/// Returns false only while a DRAG or ROTATE gesture is using the touch.
	/// </summary>
	public static bool IsEnableJoyStick()
	{
		if( s_sInputState.m_eState == E_INPUT_STATE.ROTATE || s_sInputState.m_eState == E_INPUT_STATE.DRAG)
		{
			return false;
		}

		return true;
	}

	//====================================================================================================
	//	PUBLIC FUNC
	//====================================================================================================
	public static void LateUpdate()
	{
		// A press consumed by the UI cancels any gesture and clears press tracking. The flag is
		// cleared so the next frame reads input again.
		if( UIManager.instance.pressUI )
		{
			UIManager.instance.pressUI = false;
			s_sInputState.Init();
			s_nOldTouchCount = 0;
			s_v3PositionDown = Vector3.zero;
			return;			
		}

		// These early returns leave all gesture state untouched, unlike the UI case above.
		if(NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime == true)
			return;
		
		if( NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState() == true )
			return;
	
		if( NrTSingleton<FormsManager>.Instance.GetForm( G_ID.TUTORIAL_DLG ) != null )
			return;
		
		// NOTE : 카메라 회전 버그 방어 코드
		if(!Is_Input_Check())
			return;
		
		// In the editor, a held left mouse button counts as one touch. Counts above two match no
		// case and only re-dispatch the stored state.
		int nTouchCount			= Input.touchCount;
		if( TsPlatform.IsEditor )
		{
			if( Input.GetMouseButton( 0 ) )
				nTouchCount					= 1;
		}
		
		//---switch
		switch( nTouchCount )
		{
		//---case : 0
		case 0:
			{
				switch( s_sInputState.m_eState )
				{
				case E_INPUT_STATE.NONE:
					{
						// A release after a press with no gesture counts as a tap. A drag, rotate,
						// zoom or joystick state is reset instead.
						if( s_v3PositionDown != Vector3.zero || s_nOldTouchCount != 0 )
						{
							s_sInputState.m_eState		= E_INPUT_STATE.TOUCH;
						}
					}
					break;
				case E_INPUT_STATE.DRAG:
				case E_INPUT_STATE.ROTATE:
				case E_INPUT_STATE.ZOOM_IN_OUT:
				case E_INPUT_STATE.JOYSTICK:
					{
						s_sInputState.Init();
					}
					break;
				}

				// All press tracking is cleared on release so the next press starts fresh.
				if( s_fOldRotate != 0 )
				{
					s_fOldRotate			= 0;
				}

				if( s_nOldTouchCount != 0 )
				{
					s_nOldTouchCount		= 0;
				}

				if( s_v3PositionDown != Vector3.zero )
				{
					s_v3PositionDown			= Vector3.zero;
				}

				if( s_fOldZoom != 0 )
				{
					s_fOldZoom				= 0;
				}

				if( s_fPressTime != 0 )
				{
					s_fPressTime			= 0;
				}

				UIManager.instance.pressUI	= false;
			}
			break;
		//---case : 1
		case 1:
			{
				//NOTE : 조이스틱 컨트롤일 경우, UI이벤트 가로채기 무시
				if( s_sInputState.m_eState != E_INPUT_STATE.JOYSTICK  )
				{
					// While the pointer is over a form, the frame is left to the UI, except during
					// joystick control.
					if( NrTSingleton<FormsManager>.Instance.IsMouseEvent() )
						return;
				}

				// Runs when the first finger lands or when input drops from two fingers to one.
				if( s_nOldTouchCount != nTouchCount )
				{
					s_v3PositionDown		= NrTSingleton<NrInputSytem>.Instance.Get_Position();
					s_nOldTouchCount		= nTouchCount;
				}

				// Stamped only once per press, since it goes back to 0 only on release.
				if( s_fPressTime <= 0 )
				{
					s_fPressTime		= Time.time;
				}

				s_sInputState.m_v3Position	= NrTSingleton<NrInputSytem>.Instance.Get_Position();

				switch( s_sInputState.m_eState )
				{
				case E_INPUT_STATE.NONE:
					{
						// Moving more than 20 units from the press point starts a gesture.
						// Example: a press at (100,100) now at (115,115) is about 21.2 away, so it
						// becomes ROTATE in battle and DRAG elsewhere.
						float fDistance		= Vector3.Distance( s_v3PositionDown, s_sInputState.m_v3Position );
						if( Mathf.Abs( fDistance ) > 20 )
						{
							if( Scene.CurScene == Scene.Type.BATTLE )
							{
								s_sInputState.m_eState		= E_INPUT_STATE.ROTATE;
								
								// The press position is overwritten with this offset, so later
								// DRAG and ROTATE frames compute from it rather than from the
								// original press point.
								s_sInputState.m_v3Position	= s_v3PositionDown - s_sInputState.m_v3Position;
								s_v3PositionDown			= s_sInputState.m_v3Position;
							}
							else
							{
								s_sInputState.m_eState		= E_INPUT_STATE.DRAG;
								
								s_sInputState.m_v3Position	= s_v3PositionDown - s_sInputState.m_v3Position;
								s_v3PositionDown			= s_sInputState.m_v3Position;
							}
						}
						else if( Time.time - s_fPressTime > 1 )
						{
							s_sInputState.m_eState		= E_INPUT_STATE.LONGTAP;
						}
					}
					break;
				case E_INPUT_STATE.DRAG:
					{
						s_sInputState.m_v3Position	= s_v3PositionDown - s_sInputState.m_v3Position;
						s_v3PositionDown			= s_sInputState.m_v3Position;
					}
					break;
				case E_INPUT_STATE.ROTATE:
					{
						// Only the horizontal offset counts, and the frame value is how much it
						// changed since the last sample. Example: previous 30, current 25, stored
						// x not negative gives (30-25)*-1 = -5.
						float fOldRotate	= s_v3PositionDown.x - s_sInputState.m_v3Position.x;

						// The rotate value is computed only once s_fOldRotate holds a previous sample.
						// Otherwise no rotation is applied this frame.
						if( s_fOldRotate != 0 )
						{
							if( s_v3PositionDown.x < 0 )
								s_sInputState.m_fValue		= (s_fOldRotate - fOldRotate);
							else
								s_sInputState.m_fValue			= (s_fOldRotate - fOldRotate) * -1.0f;
						}
						else
						{
							s_sInputState.m_fValue		= 0;
						}

						s_fOldRotate		= fOldRotate;
					}
					break;
				}
			}
			break;
		//---case : 2
		case 2:
			{
				// In the editor the count only becomes 1, so this branch needs real touches.
				Vector2 cPoint0		= Input.touches[0].position;
				Vector2 cPoint1		= Input.touches[1].position;

				if( s_nOldTouchCount != nTouchCount )
				{
					s_v3PositionDown		= NrTSingleton<NrInputSytem>.Instance.Get_Position();
					s_nOldTouchCount		= nTouchCount;

					// Captures the starting finger distance when the second finger lands, so the
					// first zoom value measures change from there.
					s_fOldZoom				= Vector2.Distance( cPoint0, cPoint1 );
				}

				switch( s_sInputState.m_eState )
				{
				case E_INPUT_STATE.NONE:
					{
						if( s_sInputState.m_eState == E_INPUT_STATE.NONE )
						{							
							//MEMO : 줌
							float fZoom	= Vector2.Distance( cPoint0, cPoint1 );

							if( s_fOldZoom == 0 )
								s_fOldZoom			= fZoom;
							
							// Any nonzero change starts zooming. Example: fingers going from 200
							// to 180 apart gives +20.
							if( Mathf.Abs( s_fOldZoom - fZoom ) != 0 )
							{
								s_sInputState.m_eState		= E_INPUT_STATE.ZOOM_IN_OUT;
								s_sInputState.m_fValue		= s_fOldZoom - fZoom;
							}
						}
					}
					break;
				case E_INPUT_STATE.ROTATE:
					{
						// A rotate begun with one finger continues with two, measured against the
						// second touch's x.
						float fOldRotate	= s_v3PositionDown.x - cPoint1.x;

						if( s_v3PositionDown.x < 0 )
						{
							s_sInputState.m_fValue		= (s_fOldRotate - fOldRotate);
						}
						else
						{
							s_sInputState.m_fValue			= (s_fOldRotate - fOldRotate) * -1.0f;
						}

						s_fOldRotate		= fOldRotate;
					}
					break;
				case E_INPUT_STATE.ZOOM_IN_OUT:
					{
						//MEMO : 줌
						float fZoom	= Vector2.Distance( cPoint0, cPoint1 );

						// Each frame's value is the change since the last sample, which is then
						// replaced.
						s_sInputState.m_fValue		= s_fOldZoom - fZoom;
						s_fOldZoom					= fZoom;
					}
					break;
				}
			}
			break;
		}
		
		//---switch
		switch( s_sInputState.m_eState )
		{
		case E_INPUT_STATE.NONE:
			break;
		case E_INPUT_STATE.TOUCH:
			{
				Input_Touch();
			}
			break;
		case E_INPUT_STATE.LONGTAP:
			{
				Input_LongTap();
			}
			break;
		case E_INPUT_STATE.DRAG:
			{
				Drag( s_sInputState.m_v3Position );
			}
			break;
		case E_INPUT_STATE.ROTATE:
			{
				Rotate( s_sInputState.m_fValue );
			}
			break;
		case E_INPUT_STATE.ZOOM_IN_OUT:
			{
				Zoom( s_sInputState.m_fValue );
			}
			break;
		}
	}

	//====================================================================================================
	//	PRIVATE FUNC
	//====================================================================================================
	private static bool Is_Input_Check()
	{
		// In battle, input waits until the player's character and its rendered root object exist.
		// Other scenes always pass.
		Scene.Type eScene	= Scene.CurScene;
		switch( eScene )
		{
		case Scene.Type.BATTLE:
			{
				NrCharBase cChar		= NrTSingleton<NrCharacterManager>.Instance.GetChar();
				if(cChar == null)
				{
					return false;
				}
				
				if(cChar.RenderChar == null)	// 카메라 회전 버그 방어 코드!!!!!
				{
					return false;
				}
				
				GameObject rootChar = cChar.RenderChar.GetRootGameObject();
				if(rootChar == null)
				{
					return false;
				}
			}
			break;
		}
		
		return true;
	}
	
	private static void Input_Touch()
	{
		s_sInputState.Init();
	}

	private static void Input_LongTap()
	{
		s_sInputState.Init();
	}

	private static NrCharBase Get_Picking_Object( Vector3 a_vPosition, out RaycastHit a_srRaycastHit )
	{
		// Casts a ray from the main camera through the screen point. It returns the character
		// linked to the hit object's NrCharInfoAdaptor, or null when nothing is hit or no adaptor
		// is found.
		Ray ray = Camera.main.ScreenPointToRay (a_vPosition);
		Physics.Raycast (ray, out a_srRaycastHit);
		
		if( a_srRaycastHit.collider != null )
		{
			if( a_srRaycastHit.collider.gameObject == null )
			{
				return null;
			}

			NrCharInfoAdaptor cCharInfoAdaptor	= a_srRaycastHit.collider.gameObject.GetComponent< NrCharInfoAdaptor >();

			if( cCharInfoAdaptor != null )
			{
				return NrTSingleton< NrCharacterManager >.Instance.GetChar( cCharInfoAdaptor.CharInfo.Get_Char_ID() );
			}
		}
		
		return null;
	}

	private static NmBattleGrid Get_Picking_GridObject( Vector3 _Position, out RaycastHit _RaycastHit )
	{
		// Same ray pick as above, but it returns the hit object's NmBattleGrid component or null.
		Ray ray = Camera.main.ScreenPointToRay ( _Position );
		Physics.Raycast (ray, out _RaycastHit);

		if( _RaycastHit.collider != null )
		{
			if( _RaycastHit.collider.gameObject == null )
			{
				return null;
			}
			
			NmBattleGrid cGrid	= _RaycastHit.collider.gameObject.GetComponent< NmBattleGrid >();
			if( cGrid != null )
			{
				return cGrid;
			}
		}

		return null;
	}

	public static bool In_Distance( Vector3 a_vUserPosition, NrCharBase a_cCharBase )
	{
		if( a_cCharBase == null || a_cCharBase.RenderChar == null || a_cCharBase.RenderChar.GetRootGameObject() == null )
		{
			return false;
		}
		
		// Compares world distance with a per-type threshold: users 10, monsters 8, objects 20,
		// NPCs 18, or 40 with a kind attribute. Other types keep 0 and are never in range.
		// Example: an NPC 15 away without the attribute gives 15 < 18, so true.
		float fDistance		= Vector3.Distance( a_vUserPosition, a_cCharBase.RenderChar.GetRootGameObject().transform.position );
		float fGap			= 0;
		
		//	Character별 Distance
		if( a_cCharBase is NrCharUser )
		{
			fGap			= 10;
		}
		else if( a_cCharBase is NrCharMonster )
		{
			fGap			= 8;
		}
		else if( a_cCharBase is NrCharObject )
		{
			fGap			= 20;
		}
		else if( a_cCharBase is NrCharNPC )
		{
			NrCharNPC cCharNPC	= (NrCharNPC)a_cCharBase;
			fGap			= 18;
			if( cCharNPC.GetCharKindInfo().IsATB( 131072L ) == true )
			{
				fGap		= 40;
			}
		}

		if( fDistance < fGap )
		{
			return true;
		}

		return false;
	}

	private static bool Is_Touch( NrCharBase a_cCharBase )
	{
		// Rejects characters with this kind attribute, monsters in the unique range or with the
		// given state attribute, and objects lacking the given kind attribute. Everything else
		// passes.
		if( a_cCharBase.IsCharKindATB( 16384L ) == true )
		{
			return false;
		}
		
		if( a_cCharBase is NrCharMonster )
		{
			//	몬스터
			if( a_cCharBase.GetCharUnique() >= 31005 && a_cCharBase.GetCharUnique() <= 31200 )
			{
				//	보물 상자 : 상호작용
				return false;
			}

			if( a_cCharBase.IsCharStateAtb( 131072L ) == true )
			{
				return false;
			}
		}
		else if( a_cCharBase is NrCharObject )
		{
			//	오브젝트
			if( a_cCharBase.GetCharKindInfo().IsATB( 128L ) == false )
			{
				return false;
			}
		}
		
		return true;
	}

	private static float Get_Angle( Vector2 a_v2Touch0, Vector2 a_v2Touch1 )
	{
		// Atan2(dx, dy) measures from +y turning toward +x, and the factor converts radians to
		// degrees. Example: touch1 directly to the right of touch0 gives 90, and negative results
		// are moved into 0 to 360.
		float fRedians	= (float)Math.Atan2( ( a_v2Touch1.x - a_v2Touch0.x ), ( a_v2Touch1.y - a_v2Touch0.y ) );
		
		float fDegree	= (float)( fRedians * 57.29577951308232 );
		if( fDegree < 0 )
			fDegree		= 360.0f + fDegree;
		
		return fDegree;
	}

	private static void Drag( Vector3 a_v3Position )
	{
		Scene.Type eScene	= Scene.CurScene;
		switch( eScene )
		{
		case Scene.Type.SOLDIER_BATCH:
			{
				// Only the soldier batch scene reacts to drags, and it reads the input through its
				// own input object.
				SoldierBatch.SOLDIERBATCH.INPUT.Drag();
			}
			break;
		}
	}

	private static void Rotate( float a_fValue )
	{
		Scene.Type eScene	= Scene.CurScene;
		switch( eScene )
		{
		case Scene.Type.BATTLE:
			{
				WorldCameraController cCameraController	= Camera.main.GetComponent< WorldCameraController >();
				if( null != cCameraController )
				{
					// Large deltas are clamped before being added to the camera's wanted rotation:
					// 10 or more becomes 7, and -10 or less becomes -7. Example: 12 gives 7, while
					// 9 stays 9.
					if( a_fValue >= 10.0f )
					{
						a_fValue		= 7.0f;
					}
					else if( a_fValue <= -10.0f )
					{
						a_fValue		= -7.0f;
					}

					cCameraController.m_fWantRotation     += a_fValue;
				}
			}
			break;
		// The ready scene ignores rotation.
		case Scene.Type.READY:
			{

			}
			break;
		case Scene.Type.SOLDIER_BATCH:
			{
				SoldierBatch.SOLDIERBATCH.INPUT.Rotate( a_fValue );
			}
			break;
		}
	}

	private static void Zoom( float a_fValue )
	{
		Scene.Type eScene	= Scene.CurScene;
		switch( eScene )
		{
		case Scene.Type.BATTLE:
			{
				WorldCameraController cCameraController	= Camera.main.GetComponent< WorldCameraController >();
				if( null != cCameraController )
				{
					// Values at ±10 or beyond become ±1, and the cast to int truncates. Example:
					// 0.8 gives step 0, 3.5 gives 3, 15 gives 1.
					if( a_fValue >= 10.0f )
					{
						a_fValue		= 1.0f;
					}
					else if( a_fValue <= -10.0f )
					{
						a_fValue		= -1.0f;
					}
					
					cCameraController.SetDungeonCameraStep( (int)a_fValue );
				}
			}
			break;
		case Scene.Type.READY:
			{
				if( a_fValue == 0 )
					return;

				Vector3 zoomVec = Vector3.zero;
				// Ready and village scale the UI by the negated value, so spreading the fingers
				// gives a positive scale input. Zero is skipped.
				UIManager.instance.SetScaleForm( -a_fValue, zoomVec );
			}
			break;
		case Scene.Type.VILLAGE:
			{
				if( a_fValue == 0 )
					return;

				Vector3 zoomVec = Vector3.zero;
				UIManager.instance.SetScaleForm( -a_fValue, zoomVec );
			}
			break;
		}
	}
	
	public static Vector3 Get_JoyStickCreatePos()
	{
		// Vector3.zero when no press is tracked. After a drag or rotate starts, this holds the
		// offset written by that step, not the press point.
		return s_v3PositionDown;
	}
}
