using UnityEngine;
using Protocol.Plugin.Define;

// 인판의 방송에 표시할 Unit 
public enum GENERAL_STATE
{
	NORMAL,		// 일반상태
	MOVE	,	// 개개인무장 돌격한다.	정예부대		부대장			정예부대및부대장
	HIT		,	// 맞았다.				정예부대 및 보통부대	수성부대장		수성정예부대 및 부대장
	DEATH	,	// 죽었다.				정예부대 및 보통부대	수성부대장		수성정예부대 및 부대장
	MATCHLESS	,	// 무쌍(쾌진격)			정예부대		부대장			정예부대및부대장
	AVOID	,	// 회피					정예부대 및 보통부대	수성부대장		수성정예부대 및 부대장
	TURN,
	RETREAT,
	DEAD,
}


namespace PlunderBroadcase_Control
{
	// 개개인 관련 
	// 0~4 개개인 무장 
	public class GeneralControlGroup
	{
		public string	m_strToolTipMsg = string.Empty;

		public UnityForms.DrawTexture m_DrawTexture_slotGbg = null;		//  슬롯했을시 아래 배경 
		public UnityForms.DrawTexture m_DrawTexture_slotG = null;		//  무장초상화 

		public UnityForms.DrawTexture m_DrawTexture_slotGdeath = null;	// 무장 상태아이콘  (공격, 맞음, 회피...)

		// 현재 이 인물 상태가 공격이든 맞는상태이든 사망이든 상태를 체크한다.
		public GENERAL_STATE	m_GeneralState = GENERAL_STATE.NORMAL;

 		// 사라질때 삭제되는 이펙트.
		public GameObject		m_newEffectRoot = null;		// 파기할 이펙트 루트.
		public UnityForms.DrawTexture	m_DrawTexture_gage = null;		//  부대장에 맞았을때 체력
		public NrUIHelper.ProgressHelper	m_GeneralGageHelper;

		public GeneralControlGroup()
		{

		}

		/// <summary>
		/// Shows or hides the background, portrait and gauge together; the state icon is always
		/// hidden here, so a state set earlier must be set again after this call.
		/// </summary>
		public  void SlotEnable( bool _value )
		{
			m_DrawTexture_slotGbg.Visible	= _value;
			m_DrawTexture_slotG.Visible	= _value;
			m_DrawTexture_gage.Visible = _value;
			
			m_DrawTexture_slotGdeath.Visible = false;

		}
		public bool		IsGeneralState( GENERAL_STATE _state )
		{
			if( m_GeneralState == _state )
				return true;
			return false;
		}

		// 개개인 상태도 바꾸고, 상태변경에 따라 관련 이펙트나 텍스쳐도 변경해준다.
		public void SetGeneralState( GENERAL_STATE _state )
		{
			m_GeneralState = _state;

			// PlayOnceEffect이미 실행중인 effect삭제
			HideEffect();

			switch(m_GeneralState)
			{
				case GENERAL_STATE.TURN:
					
					m_DrawTexture_slotGdeath.SetTextureKey( "Win_T_ItemSelected" );
					m_DrawTexture_slotGdeath.SetAlpha(1.0f);
					m_DrawTexture_slotGdeath.Visible = true;

				break;

				case GENERAL_STATE.MOVE:

					// 효과 연출
					AttatchEffect_Face( "broadcast_move" );
					
					m_DrawTexture_slotGdeath.SetTextureKey( "Win_T_ItemSelected" );
					m_DrawTexture_slotGdeath.SetAlpha(1.0f);
					m_DrawTexture_slotGdeath.Visible = true;

				break;

				case GENERAL_STATE.HIT:
					
					// 효과 연출
					AttatchEffect_Face( "broadcast_attack" );

					m_DrawTexture_slotGdeath.SetTextureKey( "Win_T_CPortInjuryI" );
					m_DrawTexture_slotGdeath.SetAlpha(1.0f);
					m_DrawTexture_slotGdeath.Visible = true;

				break;
				
				case GENERAL_STATE.DEATH:

					// 효과 연출
					AttatchEffect_Face( "broadcast_attack" );

					m_DrawTexture_slotGdeath.SetTextureKey( "Com_I_Black" );
					m_DrawTexture_slotGdeath.SetAlpha(0.8f);
					m_DrawTexture_slotGdeath.Visible = true;

				break;

				case GENERAL_STATE.MATCHLESS:

					// 효과 연출
					AttatchEffect_Face( "bf_fatalattack_ui" );

					m_DrawTexture_slotGdeath.SetTextureKey( "Win_T_ItemSelected" );
					m_DrawTexture_slotGdeath.SetAlpha(1.0f);
					m_DrawTexture_slotGdeath.Visible = true;

				break;

				// AVOID leaves the state icon as it was, so an icon from an earlier state stays on
				// screen.
				case GENERAL_STATE.AVOID:

					// 효과 연출
					AttatchEffect_Face( "broadcast_dodge" );

				break;

				// NORMAL lands here and clears the state icon.
				default:
					m_DrawTexture_slotGdeath.Visible = false;
				break;
			}
		}

		// 몇개의 시나리오는 무소속이 전체적으로 공격을 받고 시작 했다가
		// 그후 공격이 끝나면 무소속 먼저 일반상태로 초기화 되어야 한다.
		public void	TurnChange()
		{
			HideEffect();
			if(m_GeneralState != GENERAL_STATE.DEATH)
			{
				m_DrawTexture_slotGdeath.Visible = false;
				m_GeneralState = GENERAL_STATE.NORMAL;
			}
		}
		////////////////////////////////////////////////////
		// 기존 gameobject를 다 날려 버리면 slot도 날라가게 된다.

		// 이펙트를 붙인다.. 개개인 무장
		// 그리고 이펙트를 붙일때는 오버레이 컨테이너에 붙는다.
		// 그래서 CUSTOM UNIT의 위치 정보는 그것에 맞추어야 한다.
		void	AttatchEffect_Face( string effect_key )
		{
			m_newEffectRoot  = new GameObject( effect_key );
			
			m_newEffectRoot.gameObject.transform.parent = m_DrawTexture_slotG.gameObject.transform;
			m_newEffectRoot.transform.localPosition = new Vector3(0, 0 , 0);

			// 이펙트 생성
			// 이펙트 위치 조정 
			// size 가 기준에서 0.5 잡아준다.

			// 이펙트 오른쪽 상단에 가도록
			BaseEffect bf = BaseEffectManager.GetInstance().CreateUnit( m_newEffectRoot, effect_key, Vector3.zero, Broadcast_DLG.BROADCAST_EFFECT_DESTROY_TIME);
			if(bf != null)
			{
				Vector3 temp = bf.GetPosition();
				// Shifts the effect by half the portrait size, right and down in y. With a 64x64
				// portrait the offset is (+32, -32).
				bf.SetPosition(new Vector3( temp.x + (m_DrawTexture_slotG.GetSize().x/2), temp.y - (m_DrawTexture_slotG.GetSize().y/2), 0.0f ) );
				temp = bf.GetPositionLocal();
				bf.SetPositionLocal( new Vector3(temp.x , temp.y , 0.0f ));
			}
		

			// 방송관련 이펙트가 아니라 새로 생성되서 누출되는 이펙트만 파기
			UnityEngine.Object.Destroy( m_newEffectRoot, Broadcast_DLG.BROADCAST_EFFECT_DESTROY_TIME );
		}

		private void HideEffect()
		{
			if( m_newEffectRoot != null )
			{
				m_newEffectRoot.SetActive( false );
			}
		}

	}

	// 부대관련 UI
	public class MilitaryControlGroup
	{
		/// <summary>
		/// Holds 5 slots, filled in the constructor; index checks below use the same bound of 5.
		/// </summary>
		public GeneralControlGroup[]	m_GeneralControl = new GeneralControlGroup[5];

		public UnityForms.Label			m_Label_group_name = null;	// 이름
		public UnityForms.DrawTexture	m_DrawTexture_slotbg = null;

		// 자신이 무소속이 트리거 되었을때 내가 맞춰줄 이펙트는 settexture형태로 선처리 되고 후처리 되기전에 
		// 이펙트 정리가 되는상황을 대비하여 무소속만 사라지지 않는 구조의 새로운 루트로 다 생성해 주고 등록
		// 처리 하여 준다.
		GameObject				m_myEffectRoot = null;		// 파기할 이펙트 루트.
		BaseEffect				m_mybf = null;

		public MilitaryControlGroup()
		{
			for(int i =0;i <5;++i)
			{
				m_GeneralControl[i] = new GeneralControlGroup();
			}
		}

		public void		SlotFirstSetting( bool _value )
		{
			m_Label_group_name.Visible	= _value;

			// A disabled slot keeps its background faintly visible at alpha 0.14 and is not
			// hidden.
			float fAlpha = _value ? 1.0f : 0.14f;
			m_DrawTexture_slotbg.SetAlpha( fAlpha );

			foreach( GeneralControlGroup gcg in m_GeneralControl )
			{
				if( gcg != null )
				{
					gcg.SlotEnable(_value);
				}
			}
		}

		// 몇개의 시나리오는 무소속이 전체적으로 공격을 받고 시작 했다가
		// 그후 공격이 끝나면 무소속 먼저 일반상태로 초기화 되어야 한다.
		public void TurnChange()
		{
			for( int i =0;i <5;++i)
			{
				m_GeneralControl[i].TurnChange();
			}
		}

		// 이펙트를 붙인다.. 부대
		// UI_INSTANT창 내에 효과를 붙일 때 붙이는 형태
		public void AttatchEffect_Military( string effect_key )
		{
			// effect가 (clone)붙은 이름으로 map에서 돌고 있기때문에 이름 바꿔주어야 함
			string strName = string.Format( "{0}_{1}", effect_key, Time.time );

			GameObject effectRoot  = new GameObject( strName );
			
			effectRoot.gameObject.transform.parent = m_DrawTexture_slotbg.gameObject.transform;
			effectRoot.transform.localPosition = new Vector3(0, 0 , 0);

			// 이펙트 생성
			// 이펙트 위치 조정
			// size 가 기준에서 0.5 잡아준다.

			// 이펙트 오른쪽 상단에 가도록
			BaseEffect bf = BaseEffectManager.GetInstance().CreateUnit( effectRoot, effect_key, Vector3.zero, Broadcast_DLG.BROADCAST_EFFECT_DESTROY_TIME );
			if(bf != null)
			{
				Vector3 temp = bf.GetPosition();

				// Unlike the portrait effect, the vertical offset here is a fixed 38 units, not
				// half the height.
				bf.SetPosition(new Vector3( temp.x + (m_DrawTexture_slotbg.GetSize().x/2), temp.y - 38.0f, 0.0f ) );
				temp = bf.GetPositionLocal();
				bf.SetPositionLocal( new Vector3(temp.x , temp.y , 0.0f ));
			}
		

			// 방송창이 활성화 중에는 방송관련 이펙트가 아니라 새로 생성되서 누출되는 이펙트만 파기
			UnityEngine.Object.Destroy( effectRoot, Broadcast_DLG.BROADCAST_EFFECT_DESTROY_TIME );
			
		}

		// 이펙트를 붙인다.. 부대
		// UI_INSTANT창 내에 효과를 붙일 때 붙이는 형태
		public void AttatchMyMilitaryEffect( string effect_key )
		{
			DestroyMyEffect();

			// effect가 (clone)붙은 이름으로 map에서 돌고 있기때문에 이름 바꿔주어야 함
			string strName = string.Format( "{0}_{1}", effect_key, Time.time );
			
			m_myEffectRoot  = new GameObject( strName );
			
			m_myEffectRoot.gameObject.transform.parent = m_DrawTexture_slotbg.gameObject.transform;
			m_myEffectRoot.transform.localPosition = new Vector3(0, 0 , 0);

			// 이펙트 생성
			// 이펙트 위치 조정
			// size 가 기준에서 0.5 잡아준다.

			// 이펙트 오른쪽 상단에 가도록
			m_mybf = BaseEffectManager.GetInstance().CreateUnit( m_myEffectRoot, effect_key, Vector3.zero, 10000.0f);
			if(m_mybf != null)
			{
				Vector3 temp = m_mybf.GetPosition();

				m_mybf.SetPosition(new Vector3( temp.x + (m_DrawTexture_slotbg.GetSize().x/2), temp.y - 38.0f, 0.0f ) );
				temp = m_mybf.GetPositionLocal();
				m_mybf.SetPositionLocal( new Vector3(temp.x , temp.y , 0.0f ));
			}
			UnityEngine.Object.Destroy( m_myEffectRoot, Broadcast_DLG.BROADCAST_EFFECT_DESTROY_TIME );
		}

		private void DestroyMyEffect()
		{
			if( m_myEffectRoot != null )
			{
				TsLog.Log( "[DESTROY EFFECT ROOT] " + m_myEffectRoot.name + " name" + m_Label_group_name.Text );
				UnityEngine.Object.Destroy( m_myEffectRoot );
			}
			if( m_mybf != null )
			{
				TsLog.Log( "[DESTROY EFFECT] name" + m_Label_group_name.Text );
				m_mybf.SetDestroyTime(0.0f);
			}
		}
		/// <summary>
		/// An index outside 0..4 returns false instead of throwing.
		/// </summary>
		public bool IsGeneralState( int generaldx, GENERAL_STATE _state )
		{
			if( generaldx <0 || generaldx >= 5 )
				return false;
			return m_GeneralControl[generaldx].IsGeneralState( _state );
		}
		/// <summary>
		/// An index outside 0..4 is ignored.
		/// </summary>
		public void SetGeneralState( int generaldx, GENERAL_STATE _state )
		{
			if( generaldx <0 || generaldx >= 5 )
				return;
			m_GeneralControl[generaldx].SetGeneralState( _state );
		}
	}


	public class AllyControlGroup
	{
		/// <summary>
		/// Holds 10 military groups; the index checks below use the same bound.
		/// </summary>
		public MilitaryControlGroup[]	m_MilitaryControl = new MilitaryControlGroup[10];

		public AllyControlGroup()
		{
			for(int i =0;i <10;++i)
			{
				m_MilitaryControl[i] = new MilitaryControlGroup();
			}
		}

		// 몇개의 시나리오는 무소속이 전체적으로 공격을 받고 시작 했다가
		// 그후 공격이 끝나면 무소속 먼저 일반상태로 초기화 되어야 한다.
		public void TurnChange()
		{
			for( int i =0;i <10;++i)
			{
				m_MilitaryControl[i].TurnChange();
			}
		}

		public bool IsGeneralState( int militaryidx, int generaldx, GENERAL_STATE _state )
		{
			
			if( militaryidx < 0 || militaryidx >= 10 )
				return false;

			return m_MilitaryControl[militaryidx].IsGeneralState( generaldx, _state );
		}
		public void SetGeneralState( int militaryidx, int generaldx, GENERAL_STATE _state )
		{
			if( militaryidx < 0 || militaryidx >= 10 )
				return;
			m_MilitaryControl[militaryidx].SetGeneralState( generaldx, _state );
		}
		
	}

};
