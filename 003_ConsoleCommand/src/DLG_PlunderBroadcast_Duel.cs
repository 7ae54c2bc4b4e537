/*
 * Plays a timed two-general duel cutscene in a form. SetData copies a battle cast event, reads the
 * attacker, defender and winner from its first three integer parameters, and fills one actor
 * record per side, putting in a random leader when a side's general can't be found. Update then
 * moves an ANI_STEP state machine on by one step each time the timer runs out: attacker entry,
 * defender entry, four gauge swings, the loser's injury display, then the winner's message. The
 * interval is run_time divided by eight and read as milliseconds, so the eight steps fill the
 * event's run time. SetComponent must bind the controls and the gauge helper before Update runs.
 */
using System;
using UnityForms;
using Teldetec.Memory;

public class DLG_PlunderBroadcast_Duel : EzForm
{
	/// <summary>
	/// Number of Fight calls before the loser's scene: one comes from ENTER_D and three more from
	/// FIGHT, so m_i32FightStep reaches 4.
	/// </summary>
	public const int DUEL_FIGHT_STEP = 4;
	/// <summary>
	/// Animation states in the order Update walks them. FIGHT_END and LOSE_TALK share the value 6,
	/// and WIN_TALK has no case in Update, so the sequence stops there.
	/// </summary>
	public enum ANI_STEP
	{
		NONE	= -1,
		ENTER_A	= 0,
		ENTER_D,
		FIGHT,
		FIGHT_END	= 6,		
		LOSE_TALK	= 6,
		WIN_TALK	= 7,
		COUNT		= 8,
	};

	private Label					m_Label_generaltalk;
	private DrawTexture				m_3DrawTexture_Gauge_General2;
	private Label					m_4Label_Vmessage;
	private Button					m_4Button_close;
	private NrUIHelper.ProgressHelper	m_GageHelper;
	private DrawTexture				m_DrawTexture_injury;

	/// <summary>
	/// Control sets indexed by an actor's ally byte from the cast data, not by its attack or
	/// defense role; the DUEL values are also used as indices into this two-slot array.
	/// </summary>
	private DUEL_GeneralControlGroup[] m_Control_Ally			= new DUEL_GeneralControlGroup[2];
	/// <summary>
	/// Copy of the event passed to SetData; only run_time, event_type and the first five params are
	/// copied.
	/// </summary>
	private PROTOCOL.GAME.BATTLE_CAST_EVENT_INFO m_EventData	= new PROTOCOL.GAME.BATTLE_CAST_EVENT_INFO();

	private long					m_i64BattleUnique		= 0;
	private ANI_STEP				m_AniStep				= ANI_STEP.NONE;
	private int						m_i32FightStep			= 0;
	/// <summary>
	/// Time.time, in seconds, at which Update may run the next step; it starts at 0, so the first
	/// step runs on the first frame after creation.
	/// </summary>
	private float					m_fNextTime				= 0.0f;
	/// <summary>
	/// One eighth of run_time, in run_time's units; Update divides it by 1000 to get seconds.
	/// </summary>
	private float					m_fEachAniTimeSec;

	private DUEL_ACTOR_INFO			m_DuelActor_Attack		= new DUEL_ACTOR_INFO();
	private DUEL_ACTOR_INFO			m_DuelActor_Defense		= new DUEL_ACTOR_INFO();

	/// <summary>
	/// Both roles follow the attacker's win flag alone, so if winner_buid matched neither BUID, the
	/// defender counts as the winner.
	/// </summary>
	DUEL winner { get { return m_DuelActor_Attack.win ? DUEL.ATTACKER : DUEL.DEFENDER; }}
	DUEL loser  { get { return m_DuelActor_Attack.win ? DUEL.DEFENDER : DUEL.ATTACKER; }}

	DUEL_ACTOR_INFO winner_obj	{ get { return m_DuelActor_Attack.win ? m_DuelActor_Attack : m_DuelActor_Defense; }}
	DUEL_ACTOR_INFO loser_obj	{ get { return m_DuelActor_Attack.win ? m_DuelActor_Defense : m_DuelActor_Attack; }}

	// init
	public override void InitializeComponent()
	{
		UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		fileManager.LoadFileAll(eUIOsType.Mobile, ref form, "DLG_PlunderBroadcast_Duel_mobile", G_ID.DLG_PLUNDERBROADCAST_DUEL, true);
	
		Draggable = false;
	}

	/// <summary>
	/// Binds controls by name and wires the close button. Update calls m_GageHelper every frame, so
	/// this must run first. Both talk bubbles and the injury image start hidden.
	/// </summary>
	public override void SetComponent()
	{
		for( int iActor = 0; iActor < 2; iActor++ )
		{
			m_Control_Ally[ iActor ] = new DUEL_GeneralControlGroup();
		}

		m_Label_generaltalk						= GetControl("Label_generaltalk")						as Label;

		m_3DrawTexture_Gauge_General2			= GetControl("3DrawTexture_Gauge_General2")				as DrawTexture;
		m_GageHelper							= NrUIHelper.CreateProgressProcess( m_3DrawTexture_Gauge_General2 );

		m_4Label_Vmessage						= GetControl("4Label_Vmessage")							as Label;

		m_4Button_close							= GetControl("4Button_close")							as Button;
		m_4Button_close.Click					+= ClickClose;

		m_Control_Ally[ (int)DUEL.ATTACKER ].m_DrawTexture_talkverge	= GetControl("DrawTexture_talkverge1")						as DrawTexture;
		m_Control_Ally[ (int)DUEL.ATTACKER ].m_DrawTexture_talkverge.Visible	= false;

		m_Control_Ally[ (int)DUEL.DEFENDER ].m_DrawTexture_talkverge	= GetControl("DrawTexture_talkverge2")						as DrawTexture;
		m_Control_Ally[ (int)DUEL.DEFENDER ].m_DrawTexture_talkverge.Visible	= false;

		m_Control_Ally[ (int)DUEL.ATTACKER ].m_DrawTexture_general		= GetControl("1DrawTexture_general1")							as DrawTexture;
		m_Control_Ally[ (int)DUEL.DEFENDER ].m_DrawTexture_general		= GetControl("2DrawTexture_general2")							as DrawTexture;

		m_Control_Ally[ (int)DUEL.ATTACKER ].m_Label_generalName		= GetControl("1Label_generalName1")							as Label;
		m_Control_Ally[ (int)DUEL.DEFENDER ].m_Label_generalName		= GetControl("2Label_generalName2")							as Label;
		m_Control_Ally[ (int)DUEL.ATTACKER ].m_Label_generalSoldier	= GetControl("1Label_generalSoldier1")							as Label;
		m_Control_Ally[ (int)DUEL.DEFENDER ].m_Label_generalSoldier	= GetControl("2Label_generalSoldier2")							as Label;

		m_DrawTexture_injury									= GetControl("1DrawTexture_injury1")									as DrawTexture;
		m_DrawTexture_injury.Visible							= false;

		ShowLayer(5);

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "PLUNDER", "GENERAL_WINDOW", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}

	public override void Update()
	{	
		// Steps run only once the timer has passed, but the gauge helper below still updates every
		// frame to animate the value Fight set.
		if( m_fNextTime <= UnityEngine.Time.time )
		{
			switch( m_AniStep )
			{
			case ANI_STEP.NONE:
				{
					EnterAttackGen();
					m_AniStep = ANI_STEP.ENTER_A;

				}break;
			case ANI_STEP.ENTER_A:
				{
					EnterDefenseGen();
					m_AniStep = ANI_STEP.ENTER_D;
				}break;
			case ANI_STEP.ENTER_D:
				{
					Fight();
					m_AniStep = ANI_STEP.FIGHT;
				}break;
			// Worked timing: Fight runs once from ENTER_D (step becomes 1), then here at steps 1,
			// 2 and 3; at step 4 the loser scene begins. Together with the two entries, LoseTalk
			// and FightResult, that makes eight steps.
			case ANI_STEP.FIGHT:
				{
					if( m_i32FightStep < DUEL_FIGHT_STEP )
					{
						Fight();
						m_AniStep = ANI_STEP.FIGHT;
					}
					else
					{
						// 진 장수 대사
						LoseTalk();
						m_AniStep = ANI_STEP.FIGHT_END;
					}
				}break;
			case ANI_STEP.FIGHT_END:
				{
					FightResult();
					m_AniStep = ANI_STEP.WIN_TALK;
				}break;
			}
			// Example: run_time 8000 gives m_fEachAniTimeSec 1000, so steps are 1 second apart.
			// The timer is rearmed even in WIN_TALK, where nothing more happens.
			m_fNextTime = UnityEngine.Time.time + m_fEachAniTimeSec / 1000f;
		}

		m_GageHelper.Update();
	}

	/// <summary>
	/// Resets the state machine and fills both actor records. Call it before the first Update step,
	/// since EnterAttackGen reads the records filled here.
	/// </summary>
	public void SetData( long battleunique, PROTOCOL.GAME.BATTLE_CAST_EVENT_INFO data )
	{
		m_AniStep  = ANI_STEP.NONE;
		m_i32FightStep = 0;
		m_i64BattleUnique = battleunique;

		m_EventData.run_time = data.run_time;
		m_EventData.event_type = data.event_type;
		
		for( int i=0; i<5; ++i )
		{
			m_EventData.i32params[i] = data.i32params[i];
		}

		// Fight uses the same run_time / 8 as the length of each gauge tween, so each tween ends
		// as the next step fires.
		m_fEachAniTimeSec = m_EventData.run_time / 8;

		// Params 0, 1 and 2 hold the attacker, defender and winner BUIDs, narrowed to short for
		// the cast lookups.
		short attack = (short)data.i32params[ 0 ];
		short defence = (short)data.i32params[ 1 ];
		short winner_buid = (short)data.i32params[ 2 ];

		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO cast = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo( m_i64BattleUnique );
		// Without cast data, the actor records keep whatever they held before this call.
		if( null == cast ) return;

		var acount = SetDuelActorInfo( ref m_DuelActor_Attack, attack, attack == winner_buid );
		// A result of 0 means the BUID had no slot. It is reported to the server and to
		// cast.WriteLogUnit before the fallback below.
		if( 0 >= acount )
		{
				NrUtil.SendLogToServer( "[CAST_DUEL] NO GENERAL DATA - Attack BUID= " + attack + " battleunique=" + battleunique );

			cast.WriteLogUnit( attack );
		}
		
		var dcount = SetDuelActorInfo( ref m_DuelActor_Defense, defence, defence == winner_buid );
		if( 0 >= dcount )
		{
			NrUtil.SendLogToServer( "[CAST_DUEL] NO GENERAL DATA - Defense BUID= " + defence + " battleunique=" + battleunique );

			cast.WriteLogUnit( defence );
		}

		// 충당 - 한쪽이 없으면 지휘관 아닌사람
		if( 0 >= acount ) acount = SelectRandomActor( ref m_DuelActor_Attack, m_DuelActor_Defense, attack == winner_buid );
			if( 0 >= dcount ) dcount = SelectRandomActor( ref m_DuelActor_Defense, m_DuelActor_Attack, defence == winner_buid );
	}

	/// <summary>
	/// Picks a random leader from the side opposite the enemy's ally, or from side 0 when the enemy
	/// has no unit with a positive charkind, and loads it into actor. It returns 0 on every path.
	/// </summary>
	int SelectRandomActor( ref DUEL_ACTOR_INFO actor, DUEL_ACTOR_INFO enemy, bool bWin )
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO cast = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo( m_i64BattleUnique );
		if( null == cast ) return 0;

		short buid = 0;
		
		// 상대측에 지휘관이 있을때(없으면 한쪽진영만 출전하여 표시되는 것임)
		if( null != enemy.unit && 0 < enemy.unit.charkind )
		{
		// Ally is a 0/1 side index, so flipping it selects the enemy's opponent.
		byte ally = enemy.ally == 0 ? (byte)1 : (byte)0;
		buid = cast.GetRandomLeaderBUID( ally );
	}
		else
        {
			buid = cast.GetRandomLeaderBUID( 0 );
		}
		
		SetDuelActorInfo( ref actor, buid, bWin );

		return 0;
	}

	/// <summary>
	/// Finds buid's slot, which also sets actor.ally, then fills the unit, the win flag and the
	/// owning military's user name. It returns the unit's charkind, or 0 if the cast or slot is
	/// missing. user_name stays unchanged when the military at idx is null.
	/// </summary>
	int SetDuelActorInfo( ref DUEL_ACTOR_INFO actor, short buid, bool bWin )
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO cast = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo( m_i64BattleUnique );
		if( null == cast ) return 0;

		int idx=0, sel=0;
		if( true == cast.FindSlotIndex(buid, out actor.ally, out idx, out sel ) )
		{
			actor.unit = cast.GetUnit(buid, actor.ally);
			actor.win  = bWin;

			var castmil = cast.GetAlly(actor.ally).GetBattleMilitary(idx);
			if( null != castmil ) actor.user_name = TKString.NEWString(castmil.user_name);

			return actor.unit.charkind;
		}

		return 0;
	}

	/// <summary>
	/// Shows only the talk bubble whose index equals ally and fills the talk label, replacing
	/// playername and generalname; generalname is empty when the charkind has no info.
	/// </summary>
	private void ShowSpeech( byte ally, string msg, string user_name, int charkind )
	{
		int iActor;
		for( iActor=0 ; iActor<2 ; ++iActor )
		{
			if( ally == iActor )
				m_Control_Ally[ iActor ].m_DrawTexture_talkverge.Visible		= true;
			else
				m_Control_Ally[ iActor ].m_DrawTexture_talkverge.Visible		= false;
		}

		string strKind			= string.Empty;

		CHARKIND_INFO info = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO( charkind );
		if( null != info )
			strKind	= info.GetName();
	
		string strMsg			= string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strMsg, msg, "playername", user_name, "generalname", strKind );

		m_Label_generaltalk.SetText( strMsg );

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "PLUNDER", "GENERAL_TALK", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}

	private void SetShowGeneralLayer(byte ally)
	{
		// Layer 1 for the attacker index, layer 2 otherwise; the index passed in is the actor's
		// cast side.
		if( (int)DUEL.ATTACKER == ally )
			base.SetShowLayer(1,			true);
		else
			base.SetShowLayer(2,			true);	
	}

	/// <summary>
	/// Sets the portrait, side-specific soldier text and player name for one side. A cached
	/// portrait is applied at once; otherwise it loads asynchronously, and _OnImageProcess receives
	/// this side's DrawTexture as its obj. The soldier label stays unchanged when charkind has no
	/// info, but the name label is always set.
	/// </summary>
	private void DrawName( byte ally, int charkind, string user_name )
	{
		CHARKIND_INFO info 			= NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO( charkind );
		if( null != info )
		{
			String filename 		= TsPlatform.ConvertToMobileFileName( string.Format("{0}_mobile", info.PortraitFile512) );
			string strBundlePath	= String.Format("BUNDLE/Portrait/64/{0}.assetbundle" , filename);

			UnityEngine.Texture2D pTex = Teldetec.Memory.ResourceCache.GetResource( strBundlePath ) as UnityEngine.Texture2D;
			if ( null == pTex ) 
			{
				Teldetec.Memory.ResourceCache.LoadAsyncFromWWW( strBundlePath, _OnImageProcess, m_Control_Ally[(int)ally].m_DrawTexture_general, UIMgr.UI_BundleStackName );
			}
			else
			{
				m_Control_Ally[(int)ally].m_DrawTexture_general.SetTexture( pTex ); 
			}		

			string strTemplate		= string.Empty;
			string strMsg			= string.Empty;

			// 아군 적군 구분
			if( ally == (int)DUEL.ATTACKER )
				strTemplate	= NrTSingleton<TableText>.Instance.GetTextByInterface("2348");
			else
				strTemplate	= NrTSingleton<TableText>.Instance.GetTextByInterface("2349");

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMsg, strTemplate, "generalname", info.GetName());
		
			m_Control_Ally[(int)ally].m_Label_generalSoldier.SetText( strMsg );
		}

		string strResult				= string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult, NrTSingleton<TableText>.Instance.GetTextByInterface("2347"), "playername", user_name);
		m_Control_Ally[ (int)ally ].m_Label_generalName.SetText( strResult );

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "PLUNDER", "GENERAL_APPEAR", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}

	private void EnterAttackGen()
	{
		// Layer and controls are chosen by the actor's cast side, so an attacker from side 1 uses
		// the second control set.
		SetShowGeneralLayer( m_DuelActor_Attack.ally );

		int attack = m_DuelActor_Attack.unit.charkind;
		byte ally = m_DuelActor_Attack.ally;
		
		DrawName( ally, attack, m_DuelActor_Attack.user_name );
	}

	private void EnterDefenseGen()
	{
		SetShowGeneralLayer( m_DuelActor_Defense.ally );

		int defence = m_DuelActor_Defense.unit.charkind;
		byte ally = m_DuelActor_Defense.ally;
		
		DrawName( ally, defence, m_DuelActor_Defense.user_name );
	}

	private void Fight()
	{
		// On the first call, the gauge snaps to 0.5 and its layer is shown; each call then tweens
		// it to a new random target.
		if( 0 == m_i32FightStep )	
		{
			m_GageHelper.SetValue( 0.5f );
			base.SetShowLayer(3, true);
		}

		// 공격자 승리
		byte toggle = 0;

		float min = 0.0f, max = 0.0f;

		if( toggle == 0 )
		{                                                          
			min = 5000f;
			max = 10000f;
		}
		else
		{
			min = 0f;
			max = 5000.0f;
		}
		
		// Example: run_time 8000 gives a 1-second tween. With toggle 0, a random 7500 gives a
		// gauge value of 0.75, and targets stay within 0.5 to 1.0.
		float duration = m_EventData.run_time / 8 / 1000f;
		float percentValue = UnityEngine.Random.Range(min, max);

        m_GageHelper.SetValue( percentValue / 10000f, duration );
		
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "PLUNDER", "GAGEBAR", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );

		// Counted after the tween starts; Update compares it with DUEL_FIGHT_STEP.
		m_i32FightStep++;
	}

	private void LoseTalk()
	{
		// Hides the gauge layer, shows the injury image, and puts the loser's portrait at the
		// injury's z plus 0.001, which fixes their depth order relative to each other.
		base.SetShowLayer(3, false);
		m_DrawTexture_injury.Visible						= true;
		m_Control_Ally[ (int)loser_obj.ally ].m_DrawTexture_general.SetLocationZ( m_DrawTexture_injury.GetLocation().z + 0.001f );
	}

	private void FightResult()
	{
		// 지휘관 간지
		base.ShowLayer( 4 );

		m_Control_Ally[ (int)DUEL.ATTACKER ].m_DrawTexture_general.Visible	= true;
		m_Control_Ally[ (int)DUEL.DEFENDER ].m_DrawTexture_general.Visible  = true; 

		int	charkind						= winner_obj.unit.charkind;
		CHARKIND_INFO info				= NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO( charkind );
		if( null != info )
		{
			string strMsg				= string.Empty;

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMsg, NrTSingleton<TableText>.Instance.GetTextByInterface("2350"), "playername", winner_obj.user_name, "generalname", info.GetName());

			m_4Label_Vmessage.SetText( strMsg );
		}
	}

	// load cb
	void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		// The form can be gone by the time the download completes, so nothing is touched in that
		// case.
		if( IsDestroy() == true )
			return;

		if ( wItem == null )
		{
			return;
		}

		if ( wItem.isCanceled )
		{
			return;
		}

		DrawTexture pTex = obj as DrawTexture;
		// Casting to UnityEngine.Object makes the comparison use Unity's null check, which also
		// treats a destroyed control as null.
		if ( null == (UnityEngine.Object)pTex )
			return;

		if ( wItem.mainAsset == null )
		{
			TsLog.LogWarning( "wItem.mainAsset is null -> Path = {0}", wItem.assetPath );
		}
		else
		{
			UnityEngine.Texture2D mainAsset = wItem.mainAsset as UnityEngine.Texture2D;
			if ( null == (UnityEngine.Object)mainAsset )
			{
				return;
			}

			pTex.SetTexture( mainAsset );

			// Marks the download for immediate unload once the texture has been applied.
			wItem.unloadImmediate = true;
		}
	}

	// 닫기 버튼 클릭
	public void ClickClose( IUIObject obj )
	{
		// Bound to the close button in SetComponent.
		Close();
	}
}
