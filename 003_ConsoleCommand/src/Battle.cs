/*
 * Runs the client side of a turn-based grid battle. Every combatant is held in a static map keyed
 * by BUID, and each side also gets its own CPlayerManager. Players and their start-position grids
 * are built from server character info, and Update drives per-frame input, selection, turn-end
 * timing and camera sequences. InitGame must run before any player is made, because it creates the
 * two side managers and the per-side grid dictionaries that MakeBattlePlayer and MakeBattleGrid
 * write into. Character info that arrives before the scene and main camera are ready is queued
 * until PostLoadProcess. Server notifications arrive through the setters, which leave flags and
 * deadlines for Update to act on; requests go back through the static GS_ send helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using PROTOCOL;
using PROTOCOL.GAME;

using Teldetec.Framework.Stage;

using static Plugin_Item;

using BattleTriggerClient;

public class Battle : NrBehaviour, System.IDisposable
{
	/// <summary>
	/// GetScenarioUnique is compared against this value by IsFirstTutorial.
	/// </summary>
	private const int FIRSTTUTORIAL_SCENARIOUNIQUE = 75;
	/// <summary>
	/// StartBattleBG adds this many seconds to Time.time to set the trigger-event UI deadline, and
	/// only for normal rooms.
	/// </summary>
	private const float EVENTBG_TIME = 2f;
	/// <summary>
	/// UpdateTurnEnd waits this many seconds of a stable all-turns-ended state before it sets the
	/// send-turn-end flag. The same duration is used for the start coin effect and for the trigger
	/// camera shake.
	/// </summary>
	public const float SENDTURNENDSTATE_WAIT_TIME = 1.5f;
	/// <summary>
	/// SetShowTouchItemNfyTime adds this many seconds to Time.time; when that deadline passes,
	/// UpdateEtcTimer may show the touch-item notice.
	/// </summary>
	private const float SHOWTOUCHITEMNFY_MAXTIME = 8f;
    private const float COMMAND_INPUT_TIME = 3f;
    /// <summary>
    /// Lifetime in seconds of the general-vs start effect. Set_SubStage_Action runs when the effect
    /// finishes.
    /// </summary>
    private const float GENERALVS_END_SHOWTIME = 2.5f;
    /// <summary>
    /// Used both as the name of the GameObject created for the general-vs start effect and as the
    /// key of the effect itself.
    /// </summary>
    private const string BF_START_EFFECT = "ef_general_battle_start_ui";

	/// <summary>
	/// Holds the disabled Camera that keeps a copy of the main camera's settings and parent while
	/// the camera is attached to a character for an action shot. StartGame creates it, and both
	/// camera hand-over methods return early while it is null.
	/// </summary>
	private UnityEngine.GameObject m_goCamerBackup;
	public string CameraName = "MainCamera";

	/// <summary>
	/// PostLoadProcess overwrites this with the battle layer mask before it builds the picker.
	/// </summary>
	public LayerMask PickLayer = 0;
	public bool m_bTriggerEvent;

	public float SHOWWINANIMATIONTIME = 3f;
	public float SHOWWINANIMATIONTIME_PVP = 3f;
	public float CLOSERESERVATIONTIME = 2f;

	/// <summary>
	/// Side whose turn it is. CheckSelectChar only auto-selects when this equals MyAlly.
	/// </summary>
	private eBF_ALLY m_CurrentTurn = eBF_ALLY.eBFA_NONE;
	/// <summary>
	/// Stays -1 until a turn number is assigned; IsCoinFirstTurn treats -1 as "before the first
	/// turn".
	/// </summary>
	public int m_iTurnNum =  -1 ;
	/// <summary>
	/// While true, the two-argument SetTriggerEvent ignores all calls. UpdateInput also reports it
	/// through IsInputControl.
	/// </summary>
	bool m_bInputControlTrigger;

	PickRay mPicker;

	/// MAP
	Dictionary< eBF_ALLY, CPlayerManager > PlayerMgrMap;
	private static int m_nBabelPartyCount = 0;
	/// <summary>
	/// Static, so every Battle instance shares it, and it outlives the instance until InitGame
	/// clears it. It holds every combatant of both sides. Any loop that deletes players first
	/// copies them to a list, because removing from a Dictionary during foreach throws.
	/// </summary>
	private static Dictionary< int, CPlayer > PlayerMap = new Dictionary< int, CPlayer >();   //전장에서 벌어지는 캐릭터들 <BUID,CPlayer>
	/// <summary>
	/// The side that takes the first turn. ForceShowCoinEffect compares it with MyAlly and
	/// EnemyAlly to choose the player-turn or enemy-turn coin effect.
	/// </summary>
	public static eBF_ALLY StartAlly = eBF_ALLY.eBFA_NONE;
	/// <summary>
	/// Static and changed in two places: CheckBattleAlly and MakeBattleGrid (for the main
	/// character). EnemyAlly is only kept opposite to it by CheckBattleAlly.
	/// </summary>
	public static eBF_ALLY MyAlly = eBF_ALLY.eBFA_ALLY;
	public static eBF_ALLY EnemyAlly = eBF_ALLY.eBFA_ENEMY;
	public bool InitClient = false;
	public bool UpdataPacket = false;

	/// <summary>
	/// Public static default of five.
	/// </summary>
	public static int SOL_MAX = 5;
	/// <summary>
	/// IsMapIDValid treats 0 as "no map". SetLoadMapData looks this id up in the battle map table.
	/// </summary>
	public static int mMapID = 0;

	/////Time 체크
	float InputUpdateTime = 0.1f;

	/// <summary>
	/// Update uses the ordering of this enum: client logic runs only while STATE_GAME &lt;=
	/// GameState &lt; STATE_EXIT.
	/// </summary>
	eClientState GameState;
	float InputUpdateTimeCount = 0f;

	/// <summary>
	/// Static and cleared by InitGame. SetPacketCount only increments keys that are already present
	/// and never adds new ones.
	/// </summary>
	private static Dictionary<string, int> PacketCountMAP = new System.Collections.Generic.Dictionary<string, int>();
	/// <summary>
	/// Scratch list, refilled by SetLoadBGM each time; only its array copy in m_iBGMIndex is read
	/// later.
	/// </summary>
	private static List<int> BGMIndex = new List<int>();
	private static List<CFindCellInfo> m_FindMoveCellList = new List<CFindCellInfo>();
	eKEY_COMMAND_STATE ms_KeyOrder = eKEY_COMMAND_STATE.KEY_COMMAND_NONE;

	private TsAudio m_BGMAudio;
	private int m_iBattleScenarioUnique = 0;
	/// <summary>
	/// Time.time at which the all-turns-ended condition was first seen. A value of 0 means not yet
	/// started, and any frame where the condition fails puts it back to 0.
	/// </summary>
	private float m_fSendTurnEndStateStart = 0f;
	/// <summary>
	/// Starts true. UpdateTurnEnd only runs its timer while this is false, and sets it back to true
	/// once the wait has elapsed.
	/// </summary>
	private bool m_bSendTurnEndState = true;
	/// <summary>
	/// Never below zero; SetGlobalBattleGauge clamps negative input to 0.
	/// </summary>
	private int m_iGlobalBattleGauge = 0;
	private bool m_bShowAngerBattleRange = false;
	private UnityEngine.GameObject m_StartAlly;
	/// <summary>
	/// When true, ForceShowCoinEffect skips the coin effect and reports load completion
	/// immediately.
	/// </summary>
	private bool m_bStart = false;
	/// <summary>
	/// Compared against the character level in ShowBattleDLG to decide whether the summon button
	/// appears.
	/// </summary>
	private sbyte m_SummonLevel = 0;
	/// <summary>
	/// Stays true from a forced-target request until SetForceTarget handles the reply, which blocks
	/// any second request while the first is outstanding.
	/// </summary>
	private bool m_bSendForceTarget = false;
	private eCAMERASETTING_STEP m_eCameraSettingStep;
	private BATTLECAMERAINITPOS m_stBattleCameraInitPos = new BATTLECAMERAINITPOS();
	/// <summary>
	/// Six slots, of which the constructor fills five. The array index matters: GetTalkPlayer uses
	/// it to pick my player at that index.
	/// </summary>
	private int[] m_TriggerCharKind = new int[6];
	/// <summary>
	/// Filled by AddSelectStartPos and searched by GetSelectStartPos, using the cell index as the
	/// match.
	/// </summary>
	private List<CSelectStartPos> m_SelectStartPosList = new List<CSelectStartPos>();
	/// <summary>
	/// Queue of effects waiting until their character is ready to play. UpdateShowEffect handles at
	/// most one entry per frame.
	/// </summary>
	private List<CShowEffect> m_ShowEffect = new List<CShowEffect>();
	private string m_strOwnerName = string.Empty;
	/// <summary>
	/// Keyed by BUID. SetPVPBattleRetreat uses Dictionary.Add, so the same BUID must not be
	/// registered twice.
	/// </summary>
	private Dictionary<int, CRetreatInfo> m_RetreatInfo = new Dictionary<int, CRetreatInfo>();
	/// <summary>
	/// When false, ShowBattleDLG stops right after the scenario message box and shows none of the
	/// battle forms.
	/// </summary>
	private bool m_bShowUI = true;
	/// <summary>
	/// Three touch-item slots. IsOpenTouchItem claims the first free slot and TouchItemRemove frees
	/// one again.
	/// </summary>
	private bool[] m_bTouchItemPos = new bool[3];
	private List<int> m_ForceTargetList = new List<int>();
	private UnityEngine.GameObject m_EnemyEffectObj;
	/// <summary>
	/// Auto-battle mode read from my character info when StartGame runs.
	/// </summary>
	private E_BF_AUTO_TYPE m_StartAutoMode = E_BF_AUTO_TYPE.NONE;

	/// <summary>
	/// Static pointer to the battle that is running. The constructor sets it and Dispose clears it;
	/// IsBattleActive and GetClient read it, and so do several instance methods that call
	/// GetClient() instead of using this.
	/// </summary>
	static Battle ms_ActiveBattleInstance = null;
    public static Battle GetClient() { return ms_ActiveBattleInstance; }

	/// <summary>
	/// Registers this object as the active battle before anything else, so GetClient works from
	/// then on. It fills the trigger-kind table and creates the grid and selection containers.
	/// InitGame replaces the grid dictionary and my-character list again, so it must still run
	/// before players are made.
	/// </summary>
	public Battle() 
	{
		ms_ActiveBattleInstance = this;
        SetState(eClientState.STATE_NONE);

        // Only indices 0 to 4 are assigned. Index 5 keeps its default of 0, so IsTriggerCharKind
        // also matches kind 0.
        m_TriggerCharKind[0] = 998;
        m_TriggerCharKind[1] = 951;
        m_TriggerCharKind[2] = 952;
        m_TriggerCharKind[3] = 953;
        m_TriggerCharKind[4] = 954;

        for (int i = 0; i < m_bTouchItemPos.Length; ++i)
        {
            m_bTouchItemPos[i] = false;
        }

        m_BattlePosGrid = new Dictionary<eBF_ALLY, Dictionary<int, BATTLE_POS_GRID>>();
        m_MyCharBUID = new System.Collections.Generic.List<short>();
        m_SelectCharList = new System.Collections.Generic.List<short>();
	}

	/// <summary>
	/// Clears the static instance only. PlayerMap and the other static collections keep their
	/// contents until the next InitGame.
	/// </summary>
	public void Dispose()
	{
		ms_ActiveBattleInstance = null;
	}

	public static int BabelPartyCount { get { return m_nBabelPartyCount; } set { m_nBabelPartyCount = value; } }

	public eBF_ALLY GetCurrentAlly() 
	{ 
		return m_CurrentTurn; 
	}

	public int GetTurnNum()
	{
		return m_iTurnNum;
	}

	/// <summary>
	/// True only before any turn number has been set (m_iTurnNum still -1) and only in normal,
	/// world-map monster, plunder or babel tower rooms. For example, a PVP room at turn -1 gives
	/// false.
	/// </summary>
	public bool IsCoinFirstTurn()
	{
		if( ( eBATTLE_ROOMTYPE.BATTLE_TYPE_NORMAL == m_eBattleRoomType 
		|| eBATTLE_ROOMTYPE.BATTLE_TYPE_WORLDMAPMONSTER == m_eBattleRoomType
		|| eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER == m_eBattleRoomType
		|| eBATTLE_ROOMTYPE.BATTLE_TYPE_BABELTOWER == m_eBattleRoomType)
		&& -1 == m_iTurnNum)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns a live view of the shared static map, so deleting a player while a caller enumerates
	/// this view throws.
	/// </summary>
	public System.Collections.Generic.IEnumerable< CPlayer > GetPlayers() 
	{ 
		return PlayerMap.Values; 
	}

    public PickRay GetPicker() 
    { 
        return mPicker; 
    }
	public void SetState(eClientState s) 
	{ 
		GameState = s; 
	}
	public bool IsStateGame() 
	{
		return eClientState.STATE_GAME == GameState; 
	}

	public bool IsFirstTutorial()
	{
		if( FIRSTTUTORIAL_SCENARIOUNIQUE == GetScenarioUnique() )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Static check usable from anywhere. It is false when no instance is registered and false once
	/// the state has reached STATE_EXIT.
	/// </summary>
	public static bool IsBattleActive()
	{
		return null != ms_ActiveBattleInstance && eClientState.STATE_EXIT != ms_ActiveBattleInstance.GameState;
	}

	bool m_bCloseReservation = false;
	bool m_bSetResultData = false;
	private bool m_bWin;
	private PROTOCOL.GAME.GS_REWARD_CHOICE_ACK m_RewardItemACK;
	PROTOCOL.GAME.GS_BATTLE_RESULT_SOLDIER[] m_ExpGetGenerals;
	private Protocol.Plugin.Define.BATTLE_RESULT_DATA BattleResultStData;

	bool bObserver = false;

	public bool Observer
	{
		get{ return bObserver; }
		set{ bObserver = value; }
	}

	private eBATTLE_ROOMTYPE m_eBattleRoomType = eBATTLE_ROOMTYPE.BATTLE_TYPE_NORMAL;

	public eBATTLE_ROOMTYPE BattleRoomtype
	{
		get{ return m_eBattleRoomType; }
		set{ m_eBattleRoomType = value; }
	}

	/// <summary>
	/// Besides storing the result, this raises m_bSetResultData. That flag is what lets Update run
	/// a pending close reservation for a non-observer.
	/// </summary>
	public void SetResultData( Protocol.Plugin.Define.BATTLE_RESULT_DATA ResultData )
	{
		m_bSetResultData = true;
		BattleResultStData = ResultData;
	}

	public void SetCardRewardData( PROTOCOL.GAME.GS_REWARD_CHOICE_ACK RewardData, PROTOCOL.GAME.GS_BATTLE_RESULT_SOLDIER[] _ExpReward )
	{
		m_RewardItemACK = RewardData;
		m_ExpGetGenerals = _ExpReward;
	}
	
	/// <summary>
	/// Only bSet is stored. A rebirth close zeroes both the win-animation time and the close delay,
	/// and those stay zero for the rest of this instance, because nothing here restores the
	/// defaults of 3 and 2 seconds.
	/// </summary>
	public void SetCloseReservation( bool bSet, bool bWin, short i16BattleHighScore, eCLOSEREASON eCloseReason )
	{
		if ( eCLOSEREASON.CLOSEREASON_REBIRTH == eCloseReason )
		{
			SHOWWINANIMATIONTIME = 0f;
			CLOSERESERVATIONTIME = 0f;
		}
		m_bCloseReservation = bSet;
	}

	public void SetWin( bool bWin )
    {
		m_bWin = bWin;
	}

	public bool IsWin()
    {
		return m_bWin;
	}

	public bool IsCloseReservation()
	{
		return m_bCloseReservation;
	}
	public bool IsSetResultData()
	{
		return m_bSetResultData;
	}
	/// <summary>
	/// Update calls this once a close is reserved and result data is present (or the viewer is an
	/// observer). It fires the battle-result handler, then clears both flags so it runs once per
	/// reservation.
	/// </summary>
	public void ProcessCloseReservation()
	{
		GameMessage.MsgHandler.Handle("Rcv_BATTLE_RESULT");
		
		SetCloseReservation( false, false, 0, eCLOSEREASON.CLOSEREASON_NONE );
		m_bSetResultData = false;
	}

	/// <summary>
	/// Stores whether the item was mine and sets a deadline 8 seconds from now. UpdateEtcTimer
	/// clears the deadline when it passes and shows the notice only for items that were not mine.
	/// </summary>
	public void SetShowTouchItemNfyTime( bool bMyItem )
	{
		m_bShowTouchItemNfyMyItem = bMyItem;
		m_fShowTouchItemNfyTime = Time.time + SHOWTOUCHITEMNFY_MAXTIME;
	}
	bool m_bShowTouchItemNfyMyItem = false;
	float m_fShowTouchItemNfyTime = 0f;

	public void SetSendTurnEndState( bool bState )
	{
		m_bSendTurnEndState = bState;
	}

	public bool GetSendTurnEndState()
	{
		return m_bSendTurnEndState;
	}

	public void SetGlobalBattleGauge( int iValue )
	{
		m_iGlobalBattleGauge = iValue;
		if( m_iGlobalBattleGauge < 0 )
		{
			m_iGlobalBattleGauge = 0;
		}
	}

	public int GetGlobalBattleGauge()
	{
		return m_iGlobalBattleGauge;
	}

	/// <summary>
	/// Turning the range display off also resets the grid manager, which clears whatever the grid
	/// was showing.
	/// </summary>
	public void SetShowAngerBattleRange( bool bValue )
	{
		m_bShowAngerBattleRange = bValue;
		if( false == m_bShowAngerBattleRange )
		{
			GRID_MANAGER.Init();
		}
	}

	public bool GetShowAngerBattleRange()
	{
		return m_bShowAngerBattleRange;
	}

	public bool IsInputControl()
	{
		return m_bInputControlTrigger;
	}

	public UnityEngine.GameObject GetCoinEffectObj()
	{
		return m_StartAlly;
	}

	/// <summary>
	/// Polled until the battle can build grids. Loading only waits while both are true: the scene
	/// is not yet the battle scene and the terrain is inactive. Either one alone lets it continue.
	/// A main camera must also exist, since PostLoadProcess and the picker both need it.
	/// </summary>
	public bool WaitLoadDone()
	{
		if( TsSceneSwitcher.ESceneType.Battle != TsSceneSwitcher.Instance.CurrentSceneType && false == NrTerrain.Instance.IsActive() )
		{
			TsLog.Log("Wait... InitCompenet: {0}", Time.time);
			return false;
		}

		if( null == Camera.main )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Run once WaitLoadDone is true. It attaches the turn-based camera to the main camera and aims
	/// its source position at the terrain centre, raised to the terrain's own height. It builds the
	/// picker for the battle layer mask, then builds the grids for every character that
	/// MakeBattlePlayer queued while loading. Finally it clears the queue, resets grid and
	/// selection state, and sets InitClient.
	/// </summary>
	public void PostLoadProcess()
	{    
		UnityEngine.Camera MainCam = UnityEngine.Camera.main;
		if( null != MainCam )
		{	
			CameraTBS StageCam = MainCam.gameObject.AddComponent< CameraTBS >();
			MainCam.GetComponent< Camera >().enabled = true;

			NrTerrain.Instance.Init();

			Vector3 pos = NrTerrain.Instance.GetCenter();
			pos.y = NrTerrain.Instance.GetPosition().y;		
			if( null != StageCam )
			{
				StageCam.InitSrcPos( pos );
			}
		}

		UnityDefine.TsLayerMask layer = NrTSingleton< EvraVexLogic >.Instance.LayerMaskForBattle;
		PickLayer = (int)layer;		
		mPicker = PickRay.CreateInstance( CameraName, PickLayer );

        // Each queued entry already has its CPlayer, because MakeBattlePlayer creates the player
        // before deciding to queue. Only the grid and position setup was postponed.
        for (int i = 0; i < m_MakeCharList.Count; ++i)
        {
            Protocol.Plugin.Define.BATTLE_CHAR_INFO pkBattleCharInfo = m_MakeCharList[i];
            MakeBattleGrid(pkBattleCharInfo);
        }

        m_MakeCharList.Clear();

        GRID_MANAGER.Init();
        ClearSelectCharList();

		InitClient = true;
		TsLog.Log( "InitCompenent Complete" + Time.time );
	}

	private int m_iStartBGMIndex = -1;
	private int[] m_iBGMIndex;

	/// <summary>
	/// Only acts in PVP rooms. Among all BGM adapters in the scene it uses those whose lowercased
	/// object name contains both "bgm" and "battle". Download of the indices stored by SetLoadBGM
	/// is requested only when that array exists and the audio has base data. When the request
	/// succeeds, the start index becomes the first of those indices.
	/// </summary>
	public void LoadBattleBGM()
	{
		if( eBATTLE_ROOMTYPE.BATTLE_TYPE_PVP == GetBattleRoomType() )
		{
			TsAudioAdapterBGM[] battleBGMs = UnityEngine.Object.FindObjectsOfType(typeof(TsAudioAdapterBGM)) as TsAudioAdapterBGM[];
			foreach(TsAudioAdapterBGM adpaterBGM in battleBGMs)
			{
				if(adpaterBGM == null) { continue; }

				string strBGMGOName = adpaterBGM.gameObject.name.ToLower();

				///일단 GO 이름에 bgm, battle을 포함하고 있는 GO 를 배틀 BGM 으로 간주함
				if(strBGMGOName.Contains("bgm") == false || strBGMGOName.Contains("battle") == false) { continue; }

				m_BGMAudio = adpaterBGM.GetAudioEx();

				if(m_iBGMIndex != null && m_BGMAudio != null && m_BGMAudio.baseData != null)
				{
					// Downloads are requested selectively, and playback is switched to manual so
					// the track does not start by itself when the download finishes.
					m_BGMAudio.PlayOnDownload = false;
					m_BGMAudio.baseData.IsManualDecideMode = true;

					if(m_BGMAudio.RequestDownload_SelectiveAudioBundles(m_iBGMIndex) == true)
					{
						m_iStartBGMIndex = m_iBGMIndex[0];
					}

					TsLog.Log("InitCompenet() BGMGO[{0}] StartBGMIndex[{1}/{2}]", adpaterBGM.name, m_iStartBGMIndex, adpaterBGM.GetAudioEx().baseData.BundleInfoCount);
				}
			}
		}
	}

	/// <summary>
	/// 캐릭터 로딩
	/// </summary>
	public bool IsCharLoadAll()
	{
		// An empty map counts as not loaded, so polling cannot succeed before any player exists.
		if( 0 == PlayerMap.Count )
		{
			return false;
		}

		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			CPlayer p = pair.Value;
			if ( false == p.GetReadyToPlay() )
			{
				return false;
			}
		}

		// In READY state the check only reports readiness and changes nothing. The restart path in
		// Update relies on this.
		if (GetBattleRoomState() == eBATTLE_ROOM_STATE.READY)
		{
			return true;
		}

		// Any call that finds everything loaded outside READY switches to COIN, requests the BGM,
		// resets grid and selection, and selects my first active character. Because the state is
		// then COIN rather than READY, a further call repeats all of these steps.
		SetBattleRoomState(eBATTLE_ROOM_STATE.COIN);
		LoadBattleBGM();

        m_GridMgr.Init();
        ClearSelectCharList();
		SelectMyFirstChar();

		TsLog.Log("StartGame()");
		return true;
	}

	/// <summary>
	/// In READY state this places living enemy characters at their first positions, and only once:
	/// m_bRestartMakeChar stays true afterwards. In any other state it places my living characters
	/// on every call.
	/// </summary>
	public void AllCharSetPosition()
	{
		if (GetBattleRoomState() == eBATTLE_ROOM_STATE.READY)
		{
			if (false == m_bRestartMakeChar)
			{
				m_GridMgr.Init();

                List<CPlayer> mgr = GetEnemyMgr().GetCharArray();
                foreach (CPlayer p in mgr)
				{
					if (null == p || p.IsDead()) continue;

					p.CharSetFirstPosition();
				}

				m_bRestartMakeChar = true;
			}
		}
		else
		{
            List<CPlayer> mgr = GetPlayerMgr().GetCharArray();
            foreach (CPlayer p in mgr)
			{
				if (null == p || p.IsDead()) continue;

				p.CharSetFirstPosition();
			}
		}
	}

	/// <summary>
	/// 카메라 로딩
	/// </summary>
	/// <returns></returns>
	public bool IsDirectionRunEnd()
	{
		if( 0 == PlayerMap.Count )
		{
			return false;
		}

		bool bTutorial = false;
		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			CPlayer p = pair.Value;

			if( false == p.GetDirectionRun() ) continue;

			if( false == p.GetDirectionRunEnd() )
			{
				bTutorial = false; 
				break;
			}
			else
			{
				bTutorial = true;
			}
		}

		return bTutorial;
	}

	public void ResetDirectionRunEnd()
	{
		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			CPlayer p = pair.Value;
			p.ResetDirectionRunEnd();
		}	
	}

	/// <summary>
	/// Resets the shared static collections, makes the two side managers, and clears trigger and
	/// close state. It restarts the order seed at 1, sets the room state to NONE, and makes one
	/// empty grid dictionary for every side value below eBFA_MAX. MakeBattlePlayer needs all of
	/// this in place.
	/// </summary>
	public void InitGame()
	{	    
		m_bRelogin = false;
		// PlayerMap is static, so this clear also drops players left over from an earlier battle
		// instance.
		PlayerMap.Clear ();
        m_CommandAttackOrder.Clear();
        m_BonusItemQ.Clear();
        PacketCountMAP.Clear();
        m_FindMoveCellList.Clear();

		/// Make Party
		PlayerMgrMap = new Dictionary< eBF_ALLY, CPlayerManager > ();
		var eAlly = eBF_ALLY.eBFA_ALLY;
		PlayerMgrMap.Add (eAlly, new CPlayerManager (eAlly));
		eAlly = eBF_ALLY.eBFA_ENEMY;
		PlayerMgrMap.Add (eAlly, new CPlayerManager (eAlly));

		SetTriggerEvent( false, true );
		SetCloseReservation( false, false, 0, eCLOSEREASON.CLOSEREASON_NONE );
		BFDefine.iOrderSeed = 1;
        SetBattleRoomState(eBATTLE_ROOM_STATE.NONE);


        m_BattlePosGrid = new Dictionary<eBF_ALLY, Dictionary<int, BATTLE_POS_GRID>>();
        m_MakeCharList = new System.Collections.Generic.List<Protocol.Plugin.Define.BATTLE_CHAR_INFO>();
        m_MyCharBUID = new System.Collections.Generic.List<short>();
        // The loop relies on eBF_ALLY values 0 to eBFA_MAX-1 all being valid keys. GetBattleGrid
        // and InitBattleGrid index the dictionary with the same range.
        for (int i = 0; i < (int)eBF_ALLY.eBFA_MAX; ++i)
        {
            m_BattlePosGrid.Add((eBF_ALLY)i, new Dictionary<int, BATTLE_POS_GRID>());
        }

        GeneralVS_Init();
	}

	public static bool IsMapIDValid()
	{
		return 0 != mMapID;
	}

	/// <summary>
	/// Hides the minimap on a union world server and creates the plunder gate in plunder rooms. It
	/// then puts the camera at its start position and enters STATE_GAME, which lets Update begin
	/// running client logic.
	/// </summary>
	public void StartGame()
	{
		if( Global.Client.GetInstance().IsUnionWorldServer( Global.Client.m_MyWS ) )
		{
			NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.MINIMAP_DLG);
		}

		if( eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER == BattleRoomtype )
		{
			NrTSingleton<NrCharacterManager>.Instance.create_plunder_gate();
		}

		StartCameraPos();
		SetState( eClientState.STATE_GAME );

		if( IsObserver() )
		{
			BaseGUIBehaviour.LoadFormHideUI( G_ID.BATTLE_AUTOBATTLE_NOTIFY_DLG );
		}

		// Made once and reused. The camera hand-over methods only add a Camera component to it the
		// first time they need one.
		if( null == m_goCamerBackup )
		{
			m_goCamerBackup = new UnityEngine.GameObject("CameraBackup");
		}

		NrMyCharInfo info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if( null != info )
		{
			m_StartAutoMode = info.GetAutoBattle();
		}
	}

	public void OnPost()
	{
		CreateSelectStartPosEffect();
	}

	/// <summary>
	/// Returns null for an unknown BUID instead of throwing.
	/// </summary>
	public CPlayer GetPlayerByBUID( int _BUID )
	{
		CPlayer player = null;
		if( PlayerMap.ContainsKey( _BUID ) )
		{
			player = PlayerMap[ _BUID ];
		}
		return player;
	}

    public CPlayerManager GetPlayerMgr(eBF_ALLY _Allay)
    {
        if (null != PlayerMgrMap && PlayerMgrMap.ContainsKey(_Allay))
        {
            return PlayerMgrMap[_Allay];
        }
        return null;
    }

    public CPlayerManager GetPlayerMgr()
    {
        return GetPlayerMgr(MyAlly);
    }

    public CPlayerManager GetEnemyMgr()
    {
        return GetPlayerMgr(EnemyAlly);
    }

    /// <summary>
    /// My side is checked first, so if both managers reported an active turn my manager would win.
    /// It returns null when neither side is active.
    /// </summary>
    public CPlayerManager GetActiveMgr()
    {
        if (GetPlayerMgr().IsActiveTurn())
        {
            return GetPlayerMgr();
        }
        else if( GetEnemyMgr().IsActiveTurn() )
        {
            return GetEnemyMgr();
        }

        return null;
    }

	public CPlayer GetCurrentPlayer()
	{
		CPlayer pkPlayer = null;
		pkPlayer = GetCurrentSelectChar();
		return pkPlayer;
	}

	public bool IsMyPlayerAlone()
	{
		CPlayerManager pkMgr = GetPlayerMgr( MyAlly );
		if( null != pkMgr && 1 == pkMgr.GetMyPlayerCount() )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resolves the current command. While a battle skill is pending it only clears the key state.
	/// Otherwise it moves to my next player, and when none is left it ends the turn of all my
	/// characters. RenderClear always runs afterwards.
	/// </summary>
	public void CurrentStateOrder()
	{
		if( IsBattleState() )
		{
			SetKeyState( eKEY_COMMAND_STATE.KEY_COMMAND_NONE );
		}
		else if( false == CurrentOrderNextPlayer() )
		{
			GetPlayerMgr().MyAllCharTurnEnd();
		}

		RenderClear();
	}

	/// <summary>
	/// Sends a close request with state 0 and plays the retreat sound, unless the client has
	/// already reached STATE_EXIT.
	/// </summary>
	public void CurrentOrderGameEnd()
	{
		if( eClientState.STATE_EXIT != GameState )
		{
			GS_BATTLE_CLOSE_REQ( 0 );
			NrSound.ImmedatePlay( "UI_SFX", "BATTLE", "RETREAT" );
		}
	}

	public bool CurrentOrderNextPlayer()
	{
		return GetPlayerMgr( MyAlly ).SetNextPlayer( true );
	}

	/// <summary>
	/// Moves the camera to the selected character only on my turn and only when that character is
	/// mine. The return value tells the caller whether the camera moved.
	/// </summary>
	public bool CurrentOrderCurrentPlayerCameraSet()
	{
		bool bSet = false;
		if( GetPlayerTurn() )
		{
			CPlayer pkPlayer = GetCurrentSelectChar();
			if( null != pkPlayer && pkPlayer.IsMyCharPlayer() )
			{
				CameraTBS StageCam = CameraTBS.GetCamera();
				StageCam.SetMovePosUsingiTween( pkPlayer.GetPosition() );
				bSet = true;
			}
		}
		return bSet;
	}

	/// <summary>
	/// With bCheckEnable the index goes to the checking setter, otherwise to the plain skill-index
	/// setter. RenderClear passes -1 and false here to clear the current player's skill choice.
	/// </summary>
	public void CurrentOrderBattle( int _Index, bool bCheckEnable )
	{
		CPlayer pkPlayer = GetCurrentPlayer();
		if( null == pkPlayer )
		{
			return;
		}

		if( bCheckEnable )
		{
			pkPlayer.SetCheckBattleSkillIndex( _Index );
		}
		else
		{
			pkPlayer.SetBattleSkillIndex( _Index );
		}

		SetKeyState( eKEY_COMMAND_STATE.KEY_COMMAND_NONE );
	}

	public void CurrentOrderGlobalBattleSkill( int iBattleSkillID )
	{
		CPlayer pkPlayer = GetCurrentPlayer();
		if( null == pkPlayer )
		{
			return;
		}

		pkPlayer.OrderGlobalBattleSkill( iBattleSkillID );
		SetKeyState( eKEY_COMMAND_STATE.KEY_COMMAND_NONE );
	}

	/// <summary>
	/// Ends every character's turn locally before asking the server to pass the turn, and does
	/// nothing when it is not my turn.
	/// </summary>
	public void CurrentOrderSkipTurn()
	{
		if( GetPlayerTurn() )
		{
			CPlayerManager pkMgr = GetPlayerMgr( MyAlly );
			if( null != pkMgr )
			{
				pkMgr.MyAllCharTurnEnd();
			}
			GS_BF_TURNOVER_REQ();
		}
	}

	/// <summary>
	/// Steps the auto-battle mode forward by one enum value, but only when the matching control
	/// form reports a non-zero auto-change count; otherwise the current mode is sent unchanged. A
	/// step that reaches NONE wraps to OFF, so the mode cycles through the values that sit before
	/// NONE. The chosen mode is always sent to the server and returned.
	/// </summary>
	public E_BF_AUTO_TYPE CurrentOrderAutoBattle()
	{
		E_BF_AUTO_TYPE eAutoType = E_BF_AUTO_TYPE.OFF;
		NrMyCharInfo info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if( null != info )
		{
			eAutoType = info.GetAutoBattle();
		}

		if( eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER == BattleRoomtype )
		{
			UI_PlunderBattleControll plunder = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL2_DLG) as UI_PlunderBattleControll;
			if( null != plunder && 0 != plunder.Get_AutoChangeCount() )
			{
				// The increment assumes the auto types sit consecutively before NONE in the enum.
				int iNext = (int)eAutoType + 1;
				eAutoType = (E_BF_AUTO_TYPE)iNext;
				if( (int)E_BF_AUTO_TYPE.NONE == iNext )
				{
					eAutoType = E_BF_AUTO_TYPE.OFF;
				}
			}
		}
		else
		{
			UI_BattleControll ui = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL_DLG) as UI_BattleControll;
			if( null != ui && 0 != ui.Get_AutoChangeCount() )
			{
				int iNext = (int)eAutoType + 1;
				eAutoType = (E_BF_AUTO_TYPE)iNext;
				if( (int)E_BF_AUTO_TYPE.NONE == iNext )
				{
					eAutoType = E_BF_AUTO_TYPE.OFF;
				}
			}
		}

		GS_BATTLE_AUTO_REQ( eAutoType );
		return eAutoType;
	}

	/// <summary>
	/// Switches the current player only when the index resolves to one of my players and that
	/// player is not already current, which avoids resetting selection on a repeated click.
	/// </summary>
	public void CurrentOrderSelect( int _Index )
	{
		CPlayerManager pkMgr = GetPlayerMgr( MyAlly );
		if( null != pkMgr )
		{
			CPlayer pkPlayer = pkMgr.GetMyPlayerUsingIndex( _Index );
			if( null != pkPlayer && false == pkMgr.CkCurrentPlayer( pkPlayer ) )
			{
				pkMgr.SetCurrentPlayer( pkPlayer );
			}
		}
	}

	public void CurrentOrderCancel()
	{
		GetPlayerMgr( MyAlly ).SetCurrentPlayer( null );
		RenderClear();
	}

	/// <summary>
	/// True while the current player has a battle id other than ZERO.FALSE. CurrentStateOrder and
	/// the right-click handler use this to tell skill targeting apart from plain selection.
	/// </summary>
	public bool IsBattleState()
	{
		CPlayer pkPlayer = GetCurrentPlayer();
		if( null != pkPlayer )
		{
			return !( ZERO.FALSE == pkPlayer.GetCurrentBattleID() );
		}
		return false;
	}

	public eKEY_COMMAND_STATE GetKeyOrder()
	{
		return ms_KeyOrder;
	}

	public void SetKeyState( eKEY_COMMAND_STATE _CMD )
	{
		ms_KeyOrder = _CMD;
	}

	public bool GetPlayerTurn()
	{
		return GetPlayerMgr( MyAlly ).IsActiveTurn();
	}

	/// <summary>
	/// Clears grid highlighting and the key state, then clears the current player's skill index
	/// through CurrentOrderBattle(-1, false).
	/// </summary>
	public void RenderClear()
	{
		GRID_MANAGER.Init();
		SetKeyState( eKEY_COMMAND_STATE.KEY_COMMAND_NONE );
		CurrentOrderBattle( -1, false );
	}

	/// <summary>
	/// Trigger events freeze auto-selection. Otherwise it only looks at selection on my turn.
	/// </summary>
	public void UpdateFocus()
	{
		if( m_bTriggerEvent )
		{
			return;
		}

		if( GetPlayerTurn() )
		{
			CheckSelectChar();
		}
	}

	/// <summary>
	/// Waits until no turn-end is being sent, no bullet effect remains, and every character on both
	/// sides has ended its turn. That state must then hold for SENDTURNENDSTATE_WAIT_TIME seconds,
	/// after which the send flag is raised and the selection cleared. For example, if the state is
	/// first seen at t=10.0, the flag is raised on the first frame at t&gt;=11.5; a frame at t=10.8
	/// with an effect still alive resets the timer to 0.
	/// </summary>
	public void UpdateTurnEnd()
	{
		if( m_bTriggerEvent )
		{
			return;
		}

		CPlayerManager pkPlayerMgr = GetPlayerMgr();
		if( null == pkPlayerMgr )
		{
			return;
		}

		CPlayerManager pkEnemyMgr = GetEnemyMgr();
		if( null == pkEnemyMgr )
		{
			return;
		}

		bool bReset = true;
		if( false == GetSendTurnEndState() && false == BaseEffectManager.GetInstance().CheckBulletEffectExist() && pkPlayerMgr.IsAllCharTurnEnd() && pkEnemyMgr.IsAllCharTurnEnd() )
		{
			bReset = false;
			if( m_fSendTurnEndStateStart > 0f )
			{
				if( Time.time - m_fSendTurnEndStateStart >= SENDTURNENDSTATE_WAIT_TIME )
				{
					SetSendTurnEndState( true );
					m_fSendTurnEndStateStart = 0f;
					ClearSelectCharList();
				}
			}
			else
			{
				m_fSendTurnEndStateStart = Time.time;
			}
		}

		if( bReset )
		{
			m_fSendTurnEndStateStart = 0f;
		}
	}

    /// <summary>
    /// Removes the player from its side's manager first and then from the shared map. Both must
    /// happen, or later lookups by BUID would find a player the manager no longer tracks.
    /// </summary>
    public void DeletePlayer(CPlayer player)
    {
        int BUID = player.GetBUID();

        eBF_ALLY Ally = player.GetAlly();

        CPlayerManager Mgr = GetPlayerMgr(Ally);
        Mgr.DeletePlayer(player);

        RemovePlayerMap(BUID);
    }

	public void RemovePlayerMap(int BUID)
    {
		if( null == PlayerMap )
		{
			return;	
		}
		if (PlayerMap.ContainsKey(BUID) == true)
        {				
			PlayerMap.Remove(BUID);
		}
	}

	/// <summary>
	/// Players are gathered first and deleted afterwards, because DeletePlayer removes entries from
	/// PlayerMap, which cannot change while it is being enumerated. Every player with the given
	/// char unique is removed, and the result is always true.
	/// </summary>
	public bool DeletePlayerAllCharUnique( short CharUnique )
	{
		List<CPlayer> ListPlayer = new List<CPlayer>();

		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
        {
			CPlayer player = pair.Value;

			if( player.GetCharInfo().GetCharUnique() == CharUnique )
			{
				ListPlayer.Add( player );
			}
		}

		for( int i = 0; i < ListPlayer.Count; ++i )
		{
			DeletePlayer( ListPlayer[i] );
		}

		ListPlayer = null;

		return true;
	}

	public void DeleteAllPlayer()
	{
		List<CPlayer> ListPlayer = new List<CPlayer>();

		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
        {
			CPlayer player = pair.Value;

			if( null != player )
			{
				ListPlayer.Add( player );
			}
		}

		for( int i = 0; i < ListPlayer.Count; ++i )
		{
			DeletePlayer( ListPlayer[i] );
		}

		ListPlayer = null;
	}

	/// <summary>
	/// Static. It acts only when the info belongs to the character fetched as mainChar. It then
	/// adopts that character's side as MyAlly and sets EnemyAlly to the other of the two sides; any
	/// other side value leaves EnemyAlly as it was.
	/// </summary>
	public static void CheckBattleAlly( CharInfo _Info )
	{
		NrCharUser mainChar = NrTSingleton< NrCharacterManager >.Instance.GetChar( 1 ) as NrCharUser;
		if( null != mainChar && mainChar.GetCharUnique() == _Info.CharUnique )
		{
			MyAlly = _Info.mAllay;
			if (MyAlly == eBF_ALLY.eBFA_ALLY)
			{
				EnemyAlly = eBF_ALLY.eBFA_ENEMY;
			}
			else if (MyAlly == eBF_ALLY.eBFA_ENEMY)
			{
				EnemyAlly = eBF_ALLY.eBFA_ALLY;
			}
		}
	}

    /// <summary>
    /// Creates the player through the side's manager and records it under its BUID. Dictionary.Add
    /// throws if the BUID is already present, after the log lines run, so callers must remove an
    /// existing entry first, as MakeBattlePlayer does. A null player is still stored under the
    /// BUID. When the manager for the side is missing, nothing is added and null is returned.
    /// </summary>
    private
	CPlayer AddPlayer( eBF_ALLY _Ally, CharInfo _Info )
	{
        TsLog.Log("AddPlayer : {0}", _Info.mBUID);

        CPlayer player = null;

        CPlayerManager Mgr = GetPlayerMgr( _Ally );
        if (null != Mgr)
        {
			player = Mgr.CreatePlayer( _Info );
			if ( PlayerMap.ContainsKey( _Info.mBUID ) )
			{
				TsLog.Log("Already containsKey BUID : {0}", _Info.mBUID);
				NrTSingleton<NrLogSystem>.Instance.AddString("Already containsKey BUID : " + _Info.mBUID );
			}
            PlayerMap.Add( _Info.mBUID, player );

			if( null == player )
			{
				TsLog.Log("Already containsKey BUID : {0} {1}", _Ally, _Info.Pos_Index);
				NrTSingleton<NrLogSystem>.Instance.AddString( "Error:AddPlayer:" + _Ally + ":PosIndex:" + _Info.Pos_Index );
			}

        }

        return player;
	}

	public int get_alive_count(eBF_ALLY _ally,int _startpos)
	{
		CPlayerManager Mgr = GetPlayerMgr( _ally );
		if (null != Mgr)
		{
			return Mgr.get_alive_count (_startpos);
		}
		return 0;
	}

	/// <summary>
	/// Plays the plunder gate animation for a start position once no enemy there is left alive, and
	/// only in plunder rooms when the dead character was an enemy.
	/// </summary>
	public void check_plunder_gate_ani_play(eBF_ALLY _ally,int _startpos,int _dead_charkind)
	{
		if( eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER != GetBattleRoomType() ) return;
		if( eBF_ALLY.eBFA_ENEMY != _ally ) return;
		if(get_alive_count(eBF_ALLY.eBFA_ENEMY,_startpos) <= 0)
		{
			NrTSingleton<NrCharacterManager>.Instance.set_ani_plunder_gate(_startpos,true);
		}
	}

	public bool m_bLastAttacker = false;

	private eBATTLE_ROOM_STATE m_eBattleState = eBATTLE_ROOM_STATE.NONE;

	public void SetBattleRoomState(eBATTLE_ROOM_STATE eState)
	{
		m_eBattleState = eState;
	}

	public eBATTLE_ROOM_STATE GetBattleRoomState()
	{
		return m_eBattleState;
	}

    /// <summary>
    /// Per side, maps a start-position index to the formation grid placed there. MakeBattleGrid
    /// fills it, and it is rebuilt from scratch by InitGame and emptied by InitBattleGrid.
    /// </summary>
    private Dictionary<eBF_ALLY, Dictionary<int, BATTLE_POS_GRID>> m_BattlePosGrid;
    public Dictionary<int, BATTLE_POS_GRID> GetBattleGrid(eBF_ALLY eAlly)
    {
        if (m_BattlePosGrid.ContainsKey(eAlly))
        {
            return m_BattlePosGrid[eAlly];
        }

        return null;
    }

    public BATTLE_POS_GRID GetBattleGrid(eBF_ALLY eAlly, short nStartPosindex)
    {
        Dictionary<int, BATTLE_POS_GRID> pkBattlePosGrid = GetBattleGrid(eAlly);
        if (null == pkBattlePosGrid)
        {
            return null;
        }

        if (pkBattlePosGrid.ContainsKey(nStartPosindex))
        {
            return pkBattlePosGrid[nStartPosindex];
        }

        return null;
    }

    /// <summary>
    /// Empties every side's grid dictionary but keeps the dictionaries themselves. This indexes by
    /// key directly, so InitGame must have created all sides first.
    /// </summary>
    public void InitBattleGrid()
    {
        for (int i = 0; i < (int)eBF_ALLY.eBFA_MAX; ++i)
        {
            m_BattlePosGrid[(eBF_ALLY)i].Clear();
        }
    }

    /// <summary>
    /// Removes only the first grid found for this char unique, searching sides in enum order, and
    /// returns at once. Returning right after Remove also keeps the enumerator from being advanced
    /// after the dictionary has changed.
    /// </summary>
    public void InitBattleGrid(short nCharUnique)
    {
        for (int i = 0; i < (int)eBF_ALLY.eBFA_MAX; ++i)
        {
            if (m_BattlePosGrid.ContainsKey((eBF_ALLY)i))
            {
                Dictionary<int, BATTLE_POS_GRID> pkBattlePosGrid = m_BattlePosGrid[(eBF_ALLY)i];
                if (null != pkBattlePosGrid)
                {
                    Dictionary<int, BATTLE_POS_GRID>.Enumerator iter = pkBattlePosGrid.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        if (null == iter.Current.Value)
                        {
                            continue;
                        }

                        if (iter.Current.Value.nCharUnique == nCharUnique)
                        {
                            pkBattlePosGrid.Remove(iter.Current.Key);
                            return;
                        }
                    }
                }
            }
        }
    }

    private NrGridManager m_GridMgr = new NrGridManager();
    public NrGridManager GRID_MANAGER
    {
        get { return m_GridMgr; }
    }

    // 내 케릭터들의 리스트
    private List<short> m_MyCharBUID;

    // 선택된 케릭터 들의 리스트
    private List<short> m_SelectCharList;
    /// <summary>
    /// Position in m_MyCharBUID of the last selected character, or -1 if it was not found there.
    /// SelectNextChar starts searching from the slot after it.
    /// </summary>
    private int m_nSelectCharIndex = 0;

    private short m_nMyStartPosIndex = -1;
    public short MyStartPosIndex
    {
        get { return m_nMyStartPosIndex; }
        set { m_nMyStartPosIndex = value; }
    }

    /// <summary>
    /// Character info that arrived before WaitLoadDone was true. PostLoadProcess builds grids from
    /// it and then empties it.
    /// </summary>
    private List<Protocol.Plugin.Define.BATTLE_CHAR_INFO> m_MakeCharList = new List<Protocol.Plugin.Define.BATTLE_CHAR_INFO>();
    public Protocol.Plugin.Define.GS_BF_TURN_ACTIVE_POWER[] m_TurnActivePower;

    /// <summary>
    /// Bit 0 of CharType marks a local character. When a player with the same BUID already exists,
    /// a local character replaces it and a non-local one is ignored. The new player is created at
    /// once; grid and position setup runs now if loading has finished, or is queued for
    /// PostLoadProcess otherwise. HP comes from the info, MP starts at 0, and the unit attribute
    /// bits are applied last.
    /// </summary>
    public void MakeBattlePlayer(Protocol.Plugin.Define.BATTLE_CHAR_INFO _charinfo)
    {
        bool bLocalPlayer = false;
        // Comparing the masked value with 1 tests only the lowest bit. For example, CharType 3
        // gives local and 2 gives non-local.
        if ((_charinfo.CharType & 0x0001) == 1)
        {
            bLocalPlayer = true;
        }

        CPlayer pkCPlayer = GetPlayerByBUID(_charinfo.BUID);
        if (null != pkCPlayer)
        {
            if (bLocalPlayer)
            {
                DeletePlayer(pkCPlayer);
            }
            else
            {
                return;
            }
        }

        var Charinfo = new CharInfo(_charinfo);
        eBF_ALLY eAlly = (eBF_ALLY)_charinfo.Ally;

        CPlayer player = AddPlayer(eAlly, Charinfo);

        if (false == WaitLoadDone())
        {
            m_MakeCharList.Add(_charinfo);
        }
        else
        {
            MakeBattleGrid(_charinfo);
        }

        player.SetHp((float)_charinfo.HP, 0f);
        player.SetMp(0f);
        player.SetBattleUnitATB(_charinfo.BattleCharATB);
    }

    /// <summary>
    /// Checks the existing player against the incoming info and deletes it when either its char
    /// kind or its char unique differs. The character manager is updated either way, and the method
    /// stops if no player is left. Otherwise it places the player on the terrain, fills in the grid
    /// for its start position, copies grid and attribute data onto the player, and, for the
    /// character fetched as mainChar, registers it as mine and sets up its battle skill.
    /// </summary>
    public void MakeBattleGrid(Protocol.Plugin.Define.BATTLE_CHAR_INFO _charinfo)
    {
        CPlayer pkCPlayer = GetPlayerByBUID(_charinfo.BUID);
        if (null != pkCPlayer)
        {
            if (pkCPlayer.GetCharKindInfo().GetCharKind() != _charinfo.CharKind)            // 계약했거나 천하일 통을 받은 경우
            {
                DeletePlayer(pkCPlayer);
                pkCPlayer = null;
            }
            else if (pkCPlayer.GetCharInfo().GetCharUnique() != _charinfo.CharUnique)     // 이미 존재하는 캐쏙터 인 경우
            {
                DeletePlayer(pkCPlayer);
                pkCPlayer = null;
            }
        }

        NrTSingleton<NrCharacterManager>.Instance.SetChar(_charinfo);
        if (null == pkCPlayer)
        {
            return;
        }
        // Height is sampled at the character's x and z, and the character is placed 0.5 above it.
        // Both current and destination positions are set, so the character does not start moving.
        float fPosY = NrTerrain.Instance.SampleHeight(new Vector3(_charinfo.CharPos.x, 0f, _charinfo.CharPos.z));
        Vector3 pos = new Vector3(_charinfo.CharPos.x, fPosY + 0.5f, _charinfo.CharPos.z);
        pkCPlayer.SetPosition(pos);
        pkCPlayer.SetMoveDestPos(pos);

        eBF_ALLY eAlly = (eBF_ALLY)_charinfo.Ally;
        // Hidden characters get no grid work, so their BUID is never written into a grid.
        if ((_charinfo.BattleCharATB & (int)eBATTLE_ATB.HIDDEN) == 0)     // 히든값이면 그리드를 못가져 오기 때문에
        {
            Dictionary<int, BATTLE_POS_GRID> pkBattleGridList = GetBattleGrid(eAlly);
            BATTLE_POS_GRID pkBattleGrid = null;
            // A grid for this start position is built from the base table and rotated and centred
            // on the grid start position. It is built when none exists yet, and rebuilt when the
            // stored one has a different grid id. An existing grid with the same id is reused, so
            // several characters sharing a start position all land on one grid.
            if (false == pkBattleGridList.ContainsKey(_charinfo.nStartPosIndex))
            {
                pkBattleGrid = new BATTLE_POS_GRID();
                BATTLE_POS_GRID pkBasePosGrid = BASE_BATTLE_POS_Manager.GetInstance().GetInfo(_charinfo.nGridID);
                pkBattleGrid.Set(pkBasePosGrid, _charinfo.nGridRotate);
                pkBattleGrid.SetCenter(new Vector3(_charinfo.GridStartPos.x, fPosY, _charinfo.GridStartPos.z));
                pkBattleGrid.nCharUnique = _charinfo.CharUnique;
                pkBattleGridList.Add(_charinfo.nStartPosIndex, pkBattleGrid);
            }
            else if (pkBattleGridList[_charinfo.nStartPosIndex].GRID_ID != _charinfo.nGridID)
            {
                pkBattleGridList.Remove(_charinfo.nStartPosIndex);
                pkBattleGrid = new BATTLE_POS_GRID();
                BATTLE_POS_GRID pkBasePosGrid = BASE_BATTLE_POS_Manager.GetInstance().GetInfo(_charinfo.nGridID);
                pkBattleGrid.Set(pkBasePosGrid, _charinfo.nGridRotate);
                pkBattleGrid.SetCenter(new Vector3(_charinfo.GridStartPos.x, fPosY, _charinfo.GridStartPos.z));
                pkBattleGrid.nCharUnique = _charinfo.CharUnique;
                pkBattleGridList.Add(_charinfo.nStartPosIndex, pkBattleGrid);
            }
            else
            {
                pkBattleGrid = pkBattleGridList[_charinfo.nStartPosIndex];
            }

            // Marks the grid cells this character covers, starting at its grid position and
            // spanning its battle size in x and y.
            pkBattleGrid.SetBUID((short)pkCPlayer.GetBUID(), _charinfo.nGridPos, pkCPlayer.GetCharKindInfo().GetBattleSizeX(), pkCPlayer.GetCharKindInfo().GetBattleSizeY());
        }

        pkCPlayer.SetSolID(_charinfo.SolID);
        pkCPlayer.SetStartPosIndex(_charinfo.nStartPosIndex);
        pkCPlayer.SetGridPos(_charinfo.nGridPos);
        pkCPlayer.SetGridRotate(_charinfo.nGridRotate);
        pkCPlayer.InitBattleCharATB();
        pkCPlayer.SetBattleCharATB(_charinfo.BattleCharATB);
        pkCPlayer.BattleCharType = _charinfo.CharType;

        // Monsters arriving while the room is in READY state are moved to the back centre
        // position, instead of the terrain point set above.
        if (GetBattleRoomState() == eBATTLE_ROOM_STATE.READY && true == pkCPlayer.IsMonster)
        {
            pkCPlayer.SetPosition(pkCPlayer.GetCenterBack());
        }

        if (pkCPlayer.GetCharKindInfo().GetCharKind() == 168 &&
              eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER == GetBattleRoomType())
        {
            PlunderGoldDlg pkDlg = NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.TALK_DLG2) as PlunderGoldDlg;
            if (null != pkDlg)
            {
                pkDlg.SetTreasureChar(_charinfo.nStartPosIndex, pkCPlayer);
                pkDlg.Show();
            }
        }

        // The rest only applies to the character fetched as mainChar. Its attack info is copied
        // onto the battle general, and the battle skill chosen for its weapon is written into the
        // kind info at the general's skill level.
        NrCharUser mainChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
        if (null != mainChar && mainChar.GetCharUnique() == _charinfo.CharUnique)
        {
            CHARKIND_ATTACKINFO Info = mainChar.GetGeneral().GetAttackInfo();
            NrGeneral General = pkCPlayer.GetGeneralInfo();
            General.SetAttackInfo(Info);

            NrCharKindInfo kind = NrTSingleton<NrCharKindInfoManager>.Instance.GetNrCharKindInfo(_charinfo.CharKind);
            if (null == kind)
            {
                return;
            }
			
			// 책략 공격
            int nBattleSkillUnique = pkCPlayer.SelectBattleSkillByWeapon();
            long GeneralID = pkCPlayer.GetGeneralInfo().GetGeneralID();
            int iBattleSkillIndex = kind.GetBattleSkillIndexByUnique(nBattleSkillUnique);
            int iBattleSkillLevel = NrTSingleton<NrCharacterManager>.Instance.GetGeneralSkillLevel(GeneralID);

			kind.SetBattleSkillData(iBattleSkillIndex, nBattleSkillUnique, iBattleSkillLevel);

			// The BUID is registered only once, so calling this again for the same character does
			// not create duplicates. The first registration also fixes MyAlly and my start
			// position from this info.
			if( false == m_MyCharBUID.Contains( (short)pkCPlayer.GetBUID() ) )
			{
				m_MyCharBUID.Add( (short)pkCPlayer.GetBUID() );
				MyAlly = (eBF_ALLY)_charinfo.Ally;
				m_nMyStartPosIndex = _charinfo.nStartPosIndex;
			}
        }
    }

    /// <summary>
    /// Reads index 0 without a check, so at least one of my characters must be registered first.
    /// </summary>
    public CPlayer GetMyFirstBattleChar()
    {
        CPlayer pkPlayer = GetPlayerByBUID( m_MyCharBUID[ 0 ] );
        return pkPlayer;
    }

    /// <summary>
    /// Selects the first of my characters, in registration order, that still has HP and whose turn
    /// state is ACTIVE. If none qualifies, nothing is selected.
    /// </summary>
    public void SelectMyFirstChar()
    {
        int iCount = m_MyCharBUID.Count;
        for (int i = 0; i < iCount; ++i)
        {
            CPlayer pkPlayer = GetPlayerMgr().GetPlayerUsingUnique(m_MyCharBUID[i]);
            if (null == pkPlayer || false == (pkPlayer.GetHP() > 0f))
            {
                continue;
            }

            if (pkPlayer.GetTurnState() != eBATTLE_TURN_STATE.ACTIVE)
            {
                continue;
            }

            SelectCharacter(m_MyCharBUID[i]);
            break;
        }
    }

    /// <summary>
    /// Observers never select. The search starts at the slot after m_nSelectCharIndex and wraps
    /// around, and the current slot itself is never tried. For example, with three characters and
    /// index 1 it tries slots 2 and then 0, and with only one character the loop does not run.
    /// Characters that are missing, not ACTIVE, or in NPC mode are skipped.
    /// </summary>
    public void SelectNextChar()
    {
        if ( true == bObserver) // 관전 상태
        {
            return;
        }

        int iCount = m_MyCharBUID.Count;
        for (int i = 1; i < iCount; ++i)
        {
            int iIndex = (m_nSelectCharIndex + i) % iCount;
            short nId = m_MyCharBUID[iIndex];
            CPlayer pkPlayer = GetPlayerByBUID(nId);
            if (null == pkPlayer)
            {
                continue;
            }

            if (pkPlayer.GetTurnState() != eBATTLE_TURN_STATE.ACTIVE)
            {
                continue;
            }

            if (pkPlayer.IsNpcMode())
            {
                continue;
            }

            SelectCharacter(nId);
            break;
        }
    }

    /// <summary>
    /// Returns the first selected character whose turn is still ACTIVE, or null. A selected
    /// character whose turn has ended therefore counts as no current player.
    /// </summary>
    public CPlayer GetCurrentSelectChar()
    {
        int iCount = m_SelectCharList.Count;
        for (int i = 0; i < iCount; ++i)
        {
            short nId = m_SelectCharList[i];
            CPlayer pkPlayer = GetPlayerByBUID(nId);
            if (null != pkPlayer)
            {
                if (pkPlayer.GetTurnState() == eBATTLE_TURN_STATE.ACTIVE)
                {
                    return pkPlayer;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Clicking an already selected character only refreshes the skill bar, name tags and attack
    /// grid. A new character replaces the whole selection. For an NPC-mode character the method
    /// returns right after adding it, so the current player, selection index, request order and
    /// skill input are not updated.
    /// </summary>
    public void SelectCharacter(short nBUID)
    {
        // 캐릭터 선택 반복
        if (m_SelectCharList.Contains(nBUID))
        {
            // 유닛 버튼바 갱신
            if (GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER)
            {
                UI_PlunderBattleControll battleControll = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.BATTLE_CONTROLL2_DLG) as UI_PlunderBattleControll;
                if (null != battleControll)
                {
                    battleControll.UpdateBattleSkillData();
                }
            }
            else
            {
                UI_BattleControll battleControll = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.BATTLE_CONTROLL_DLG) as UI_BattleControll;
                if (null != battleControll)
                {
                    battleControll.UpdateBattleSkillData();
                }
            }

            SetCharNameActiveExcept(nBUID, true);
            GRID_MANAGER.ActiveAttackGridCanTarget();
            return;
        }

        ClearSelectCharList();
        if (false == m_SelectCharList.Contains(nBUID))
        {
            m_SelectCharList.Add(nBUID);

            CPlayer pkPlayer = GetPlayerByBUID(nBUID);
            if (null != pkPlayer)
            {
                if (pkPlayer.IsNpcMode())       // NPC(CTRL) 모드라면 if 탈출
                {
                    return;
                }

                GetPlayerMgr().SetCurrentPlayer(pkPlayer);
                SetCharNameActiveExcept(nBUID, true);
            }
            
            // The index is set before REQUEST_ORDER, and the REQUEST_ORDER setter resets the grid
            // change mode. Init_BattleSkill_Input then cancels any skill left pending from the
            // previous character.
            m_nSelectCharIndex = GetMyCharListIndex(nBUID);
            REQUEST_ORDER = eBATTLE_ORDER.None;

            // 유닛 버튼바 갱신
            if (GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER)
            {
                UI_PlunderBattleControll battleControll = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.BATTLE_CONTROLL2_DLG) as UI_PlunderBattleControll;
                if (null != battleControll)
                {
                    battleControll.UpdateBattleSkillData();
                }
            }
            else
            {
                UI_BattleControll battleControll = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.BATTLE_CONTROLL_DLG) as UI_BattleControll;
                if (null != battleControll)
                {
                    battleControll.UpdateBattleSkillData();
                }
            }

            Init_BattleSkill_Input(false);
            GRID_MANAGER.ActiveAttackGridCanTarget();
        }
	}

	bool m_bRestartAction = false;
	bool m_bRestartMakeChar = false;

    /// <summary>
    /// Returns the index of the last matching entry, or -1 when the BUID is not one of mine.
    /// </summary>
    public int GetMyCharListIndex(short nBUid)
    {
        int i;
		int iIndex = -1;
        for (i = 0; i < m_MyCharBUID.Count; i++)
        {
            if (m_MyCharBUID[i] == nBUid)
            {
                iIndex = i;
            }
        }

		return iIndex;
    }

    public void ClearSelectCharList()
    {
        m_SelectCharList.Clear();
    }

    /// <summary>
    /// Runs only on my own turn and while no battle sub-state (such as general-vs) is active. It
    /// moves to the next character when nothing is selected, or when the selected character's turn
    /// is no longer ACTIVE. A selected BUID with no player behind it leaves the selection
    /// unchanged.
    /// </summary>
    private void CheckSelectChar()
    {
        if (MyAlly != GetCurrentAlly())
        {
            return;
        }

        if (GetBattleRoomSubState() != eBATTLE_ROOM_SUBSTATE.NONE)
        {
            return;
        }

        if (m_SelectCharList.Count <= 0)
        {
            SelectNextChar();
            return;
        }

        short nId = m_SelectCharList[0];
        CPlayer pkPlayer = GetPlayerByBUID(nId);
        if (null == pkPlayer)
        {
            return;
        }

        if (pkPlayer.GetTurnState() == eBATTLE_TURN_STATE.ACTIVE)
        {
            return;
        }

        SelectNextChar();
    }

    /// <summary>
    /// Only the given BUID keeps its name tag, and only when _isMyTurn is true. Every other living
    /// character on both sides has its tag hidden. Passing false hides all tags.
    /// </summary>
    public void SetCharNameActiveExcept(int _nBuid, bool _isMyTurn)
    {
        CPlayerManager pkPlayerMgr = GetPlayerMgr();
        if (null == pkPlayerMgr)
        {
            return;
        }

        List<CPlayer> mgr = pkPlayerMgr.GetCharArray();
        foreach (CPlayer p in mgr)
        {
            if (null == p || p.IsDead())
            {
                continue;
            }

            GameObject dum = p.GetNameDummy();
            bool bValue = (_isMyTurn && p.GetBUID() == _nBuid);
            if (null != dum)
            {
                dum.SetActive(bValue);
            }
        }

        pkPlayerMgr = GetEnemyMgr();
        if (null == pkPlayerMgr)
        {
            return;
        }

        mgr = pkPlayerMgr.GetCharArray();
        foreach (CPlayer p in mgr)
        {
            if (null == p || p.IsDead())
            {
                continue;
            }

            GameObject dum = p.GetNameDummy();
            bool bValue = (_isMyTurn && p.GetBUID() == _nBuid);
            if (null != dum)
            {
                dum.SetActive(bValue);
            }
        }
    }

    public void SetCharNameActive(int _nBuid, bool _isOn)
    {
        CPlayer pkPlayer = GetPlayerByBUID(_nBuid);
        if (null != pkPlayer)
        {
            GameObject dum = pkPlayer.GetNameDummy();
            if (null != dum)
            {
                dum.SetActive(_isOn);
            }
        }
    }

    /// <summary>
    /// With bSet it stores the main camera's settings and parent in the backup camera, then
    /// attaches the main camera to the target's "dmaction1" child using the settings of its
    /// "actioncam" camera. Every other model on my side is hidden and the control forms are closed.
    /// Without bSet it restores from the backup and shows all of it again. Any missing piece
    /// (camera, controller, child, action camera, backup object) makes it return without changes,
    /// so the restore branch needs a backup that an earlier set call wrote.
    /// </summary>
    public void SetLastAttackCamera(CPlayer pkTarget, bool bSet)
    {
        UnityEngine.Camera pkMainCamera = UnityEngine.Camera.main;
        if (null == pkMainCamera)
        {
            return;
        }

        if (bSet == true)
        {
            if (null == pkTarget)
            {
                return;
            }

            // A skill zoom still in progress is reset before the camera takes over, so the restore
            // path later starts from a known position.
            if (CameraTBS.GetCamera().m_bUseSkillZoom == true)
            {
                CameraTBS.GetCamera().ReturnFirstPosWithITween(false);
            }

            // 캐릭터 카메라 컨트롤러 가져오기
            CameraController pkCamController = pkMainCamera.GetComponent<CameraController>();
            if (null == pkCamController)
            {
                return;
            }

            Transform pkChildTransform = NrUtil.GetChild(pkTarget.gameObject.transform, "dmaction1");
            if (null == pkChildTransform)
            {
                return;
            }

            Transform pkCamTransform = NrUtil.GetChild(pkChildTransform, "actioncam");
            if (null == pkCamTransform)
            {
                return;
            }

            UnityEngine.Camera pkAmniCam = pkCamTransform.GetComponent<UnityEngine.Camera>();
            if (null == pkAmniCam)
            {
                return;
            }

            if (null == m_goCamerBackup)
            {
                return;
            }

            // 카메라 닫을때 백업을 위해 게임 카메라로 복제를 해둔다
            UnityEngine.Camera pkMainGameCamera = m_goCamerBackup.GetComponent<UnityEngine.Camera>();
            if (null == pkMainGameCamera)
            {
                pkMainGameCamera = m_goCamerBackup.AddComponent<UnityEngine.Camera>();
            }

            // The backup stays disabled, so only the main camera renders. It only keeps a copy of
            // the settings and the original parent for the restore branch.
            pkMainGameCamera.enabled = false;
            pkMainGameCamera.CopyFrom(pkMainCamera);
            pkMainGameCamera.transform.parent = pkMainCamera.transform.parent;

            // The user camera controller is disabled so it cannot move the camera while it is
            // attached to the character.
            pkCamController.enabled = false;

            pkAmniCam.enabled = true;
            pkMainCamera.CopyFrom(pkAmniCam);
            pkMainCamera.transform.parent = pkChildTransform;

            //현재 공격중인 캐릭(pkTarget)터의 BUID를 보내줌.
            SetLastAttackPlayer(MyAlly, false, pkTarget.GetBUID());

            NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.BATTLE_CONTROLL_DLG);
            NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.BATTLE_CONTROLL2_DLG);
        }
        else
        {
            if (null == m_goCamerBackup)
            {
                return;
            }

            UnityEngine.Camera gameCam = m_goCamerBackup.GetComponent<UnityEngine.Camera>();

            CameraController pkCamController = pkMainCamera.GetComponent<CameraController>();
            if (null == pkCamController || null == gameCam)
            {
                return;
            }

            pkCamController.enabled = true;

            pkMainCamera.transform.parent = gameCam.transform.parent;
            pkMainCamera.CopyFrom(gameCam);

            SetLastAttackPlayer(MyAlly, true, -1);

            NrTSingleton<UnityForms.FormsManager>.Instance.Show(G_ID.BATTLE_CONTROLL_DLG);
            NrTSingleton<UnityForms.FormsManager>.Instance.Show(G_ID.BATTLE_CONTROLL2_DLG);

            CameraTBS.GetCamera().ReturnFirstPosWithITween(false);
            m_bLastAttacker = false;
        }
    }

    /// <summary>
    /// Living characters on the given side are shown when _bActive is true and hidden otherwise.
    /// The character matching _nBuid is always shown, with its name tag hidden. Passing -1 as the
    /// BUID matches nobody.
    /// </summary>
    public void SetLastAttackPlayer(eBF_ALLY _eAlly, bool _bActive, int _nBuid)
    {
        CPlayerManager pkPlayerMgr = GetPlayerMgr(_eAlly);
        if (null == pkPlayerMgr)
        {
            return;
        }

        List<CPlayer> mgr = pkPlayerMgr.GetCharArray();
        foreach (CPlayer p in mgr)
        {
            if (null == p || p.IsDead())
            {
                continue;
            }

            p.ShowPlayerModel(_bActive);

            if (_nBuid == p.GetBUID())
            {
                p.ShowPlayerModel(true);
                GameObject dum = p.GetNameDummy();
                if (null != dum)
                {
                    dum.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Raises AppearWait until the appear effect finishes. EnemyAppearEnd, which clears it and
    /// shows every model, runs from the effect's Finish callback, or at once if the effect could
    /// not be made. The effect object is created once and placed at screen centre in the effect
    /// root's coordinates.
    /// </summary>
    public void LoadEffect_EnemyAppear(string _EffectKey)
    {
        AppearWait = true;

        string effectKey = string.Empty;
        effectKey = _EffectKey;

        if (m_EnemyEffectObj == null)
        {
            m_EnemyEffectObj = new GameObject("EF_ENEMY_APPEAR");
            NrEffectRoot.AddRoot(m_EnemyEffectObj);
        }

        Transform offsetTransform = m_EnemyEffectObj.transform;

        offsetTransform.position = new Vector3(NrScreen.width / 2f, -NrScreen.height / 2f, 325f);

        BaseEffect newEffect = BaseEffectManager.GetInstance().CreateUnit(m_EnemyEffectObj, effectKey, 3f);
        if (newEffect != null)
        {
            newEffect.Finish = new System.Action(EnemyAppearEnd);
        }
        else
        {
            EnemyAppearEnd();
        }
    }

    public void EnemyAppearEnd()
    {
        AppearWait = false;

        foreach (KeyValuePair<int, CPlayer> pair in PlayerMap)
        {
            CPlayer player = pair.Value;

            player.ShowPlayerModel(true);
        }
    }

    /// <summary>
    /// Applies only turn states from a reconnect list. Negative BUIDs and unknown players are
    /// skipped.
    /// </summary>
    public void BATTLE_RECONNECT_PROCESS(PROTOCOL.GAME.GS_BATTLE_RECONNECT_SOLDIERINFO[] PosList)
    {
        for (int j = 0; j < PosList.Length; j++)
        {
            short BUID = PosList[j].m_nBUID;

            if (BUID <= -1)
            {
                continue;
            }

            var pkBattlePlayer = GetPlayerByBUID(BUID);
            if (null == pkBattlePlayer)
            {
                continue;
            }

            pkBattlePlayer.SetTurnState((eBATTLE_TURN_STATE)PosList[j].m_nTurnState);
        }
    }

	bool m_bStop = false;
    public bool Stop
    {
		get{ return m_bStop; }
		set{ m_bStop = value; }
    }

	bool m_bAppearWait = false;
    public bool AppearWait
    {
		get{ return m_bAppearWait; }
		set{ m_bAppearWait = value; }
    }

    /// <summary>
    /// Rebuilds state after a reconnect. Grids and my character list are cleared, and m_bRelogin is
    /// set so the next Update reports load completion with the relogin value. Every listed
    /// character with a char kind and HP above zero is then re-made. Finally, players whose BUID is
    /// absent from the list are deleted; a listed player with 0 HP is not re-made but stays, since
    /// its BUID is in the list.
    /// </summary>
    public void BATTLE_RECONNECT_PROCESS(Protocol.Plugin.Define.BATTLE_CHAR_INFO[] PosList)
    {
        InitBattleGrid();
        m_MyCharBUID.Clear();
        m_bRelogin = true;

        int iCount = PosList.Length;
        for (int i = 0; i < iCount; ++i)
        {
            short BUID = PosList[i].BUID;
            if (BUID <= -1)
            {
                continue;
            }

            if (PosList[i].CharKind > 0 && PosList[i].HP > 0)
            {
                MakeBattlePlayer(PosList[i]);
            }
        }

        m_GridMgr.Init();

        /// 재접속 정보에 없는 유닛은 정보를 파괴
        List<CPlayer> ListDelete = new List<CPlayer>();
        foreach (KeyValuePair<int, CPlayer> pair in PlayerMap)
        {
            CPlayer p = pair.Value;

            if (null == p)
            {
                continue;
            }

            if (p.GetBUID() <= -1)
            {
                continue;
            }

            if (null == p.GetGeneralInfo())
            {
                continue;
            }

            bool bCheck = true;
            for (int j = 0; j < PosList.Length; j++)
            {
                if (PosList[j].BUID == p.GetBUID())
                {
                    bCheck = false;
                    break;
                }
            }

            if (bCheck)
            {
                ListDelete.Add(p);
            }
        }

        for (int i = 0; i < ListDelete.Count; ++i)
        {
            DeletePlayer(ListDelete[i]);
        }
    }

	public void SetLoadMapData()
	{
		BASE_BATTLE_MAP_Manager MapMgr = BASE_BATTLE_MAP_Manager.GetInstance();
		BATTLE_MAP BASEMAP = MapMgr.GetInfo( mMapID );
		
		if( null != BASEMAP )
		{
			SetDownloadBattleMap( BASEMAP, TsSceneSwitcher.ESceneType.Battle );	
		}
		else
		{
            TsLog.LogError("mMapID" + mMapID);
		}
	}

	/// <summary>
	/// Static. It points the scene switcher at the map's lowercased mobile bundle path and resets
	/// both "another map" flags. It then decides whether the previous battle scene is deleted:
	/// after a babel tower soldier-batch scene it looks at the soldier-batch difference flag, and
	/// only notes a dungeon difference without deleting; otherwise a different dungeon battle map
	/// deletes the scene and sets IsAnotherBattleMap.
	/// </summary>
	public static void SetDownloadBattleMap( BATTLE_MAP BASEMAP, TsSceneSwitcher.ESceneType sceneType )
	{
		/// MapPath Local, Mobile
		StageHelper.SceneSwitch.MapPathBattle = BASEMAP.MOBILE_BUNDLE_PATH.ToLower();
		StageHelper.SceneSwitch.IsAnotherBattleMap = false;
		StageHelper.SceneSwitch.IsAnotherSoldierBatchBattleMap = false;
		
		/// MiddleMap -> Battle
		if ( Scene.PreScene == Scene.Type.SOLDIER_BATCH_BATTLE_BABELTOWER ) {
			if ( StageHelper.SceneSwitch.IsDifferentSoldierBatchBattleMap == true ) {
				StageHelper.SceneSwitch.DeleteBattleScene();
				StageHelper.SceneSwitch.IsAnotherSoldierBatchBattleMap = true;
			}
			
			if ( StageHelper.SceneSwitch.IsDifferentDungeonBattleMap == true )
				StageHelper.SceneSwitch.IsAnotherBattleMap = true;	
		}
		else
		{
			/// DungeonMap -> Battle
			if ( StageHelper.SceneSwitch.IsDifferentDungeonBattleMap == true )
			{
				StageHelper.SceneSwitch.DeleteBattleScene();
				StageHelper.SceneSwitch.IsAnotherBattleMap = true;
			}
		}
	}

    public void SetBattleRoomSubState(eBATTLE_ROOM_SUBSTATE eState)
    {
        m_eBattleSubState = eState;
    }

    public eBATTLE_ROOM_SUBSTATE GetBattleRoomSubState()
    {
        return m_eBattleSubState;
    }

    private eBATTLE_ROOM_SUBSTATE m_eBattleSubState = eBATTLE_ROOM_SUBSTATE.NONE;

	int m_nRoundMax = 0;
	int m_nAttackerBUID = 0;
	int m_nBossBUID = 0;
	CPlayer m_cAttacker = null;
	CPlayer m_cBoss = null;
	int m_nCurRound = 0;
	float m_fMaxBossHP = 0;
	bool m_bBossDead = false;

	Vector3 m_vAttackerPos = Vector3.zero;
	Vector3 m_vBossPos = Vector3.zero;
	Vector3 m_vCameraLookAt = Vector3.zero;
	Vector3 m_vCameraDir = Vector3.zero;

	float m_fBossAniBlockTime = 0f;
	float m_fBossAniStartTime = 0f;
	float m_fAttackerAniBlockTime = 0f;
	float m_fAttackerAniStartTime = 0f;

	/// <summary>
	/// Clears the duel participants, round and boss HP, and boss-dead flag. The camera direction
	/// starts at Vector3.right, and a zero look-at point disables Rotate_GeneralVS_Camera until
	/// Set_RoundInfo sets it. InitGame, Set_RoundInfo and End_GeneralVS all call this.
	/// </summary>
	private void GeneralVS_Init()
	{
		m_nAttackerBUID = 0;
		m_nBossBUID = 0;
		m_cAttacker = null;
		m_cBoss = null;
		m_vCameraLookAt = Vector3.zero;
		m_vCameraDir = Vector3.right;
		m_nCurRound = 0;
		m_fMaxBossHP = 0;
		m_bBossDead = false;
	}
	
	public void GeneralVS_AniTime_Init()
	{
		m_fBossAniBlockTime = 0f;
		m_fBossAniStartTime = 0f;
		m_fAttackerAniBlockTime = 0f;
		m_fAttackerAniStartTime = 0f;
	}

	/// <summary>
	/// Runs every client update. The checks rely on the sub-state enum ordering: nothing happens
	/// below GENERAL_VS_MODE, and the camera orbits from GENERAL_VS_STAGE on. The boss attack
	/// sequence is driven only in GENERAL_VS_BOSSATTACK. When the attacker's animation window has
	/// ended, both attacker timers return to 0, which lets the next command start an animation.
	/// </summary>
	private void GeneralVS_Update()
	{
		if(GetBattleRoomSubState() < eBATTLE_ROOM_SUBSTATE.GENERAL_VS_MODE)
		{
			return;
		}
		
		// camera rotate
		if(GetBattleRoomSubState() >= eBATTLE_ROOM_SUBSTATE.GENERAL_VS_STAGE)
		{
			Rotate_GeneralVS_Camera();
		}
		
		// set resist command
		if(GetBattleRoomSubState() == eBATTLE_ROOM_SUBSTATE.GENERAL_VS_BOSSATTACK)
		{
			Set_GeneralVS_BlockAttack();
		}
		
		// Uses real time since startup, so the windows keep running even when Time.timeScale
		// changes.
		if(m_fAttackerAniStartTime > 0f && Time.realtimeSinceStartup > m_fAttackerAniStartTime + m_fAttackerAniBlockTime)
		{
			m_fAttackerAniBlockTime = 0f;
			m_fAttackerAniStartTime = 0f;
		}
	}

	/// <summary>
	/// Starts a duel between two players found by BUID. If either is missing it returns after
	/// GeneralVS_Init, leaving m_cAttacker and m_cBoss null, and the damage and command methods
	/// then do nothing. The camera looks at a point 6 units above the grid centre. The round count
	/// and max boss HP also go to the duel form.
	/// </summary>
	public void Set_RoundInfo(short _AttackBUID, short _BossBUID, byte _RoundMax, float _MaxBossHP, float _MaxTime)
	{
		GeneralVS_Init();

		CPlayer pkAttacker = GetPlayerByBUID(_AttackBUID);
		if( null == pkAttacker )
		{
			return;
		}

		CPlayer pkBoss = GetPlayerByBUID(_BossBUID);
		if( null == pkBoss )
		{
			return;
		}
		
		m_cAttacker = pkAttacker;
		m_cBoss = pkBoss;
		
		m_nRoundMax = _RoundMax;
		m_fMaxBossHP = _MaxBossHP;
		m_nCurRound = 0;
		
		m_vCameraLookAt = GRID_MANAGER.GetBattleGridCenterPos() + new Vector3(0f, 6f, 0f);

		Battle_GeneralVS_dlg pkBaseUI = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( G_ID.BATTLE_GENERALVS_DLG ) as Battle_GeneralVS_dlg;
		if ( null != pkBaseUI )
		{
			pkBaseUI.Set_GeneralInfo(m_nRoundMax, _MaxTime, m_fMaxBossHP);
		}
	}
	
	/// <summary>
	/// Shows the start effect for GENERALVS_END_SHOWTIME seconds at screen centre.
	/// Set_SubStage_Action, which enters GENERAL_VS_STAGE and starts the duel form, runs when the
	/// effect finishes, or at once if the effect could not be made.
	/// </summary>
	public void Show_GeneralVS_StartEffect()
	{
		GameObject startEffectObj = new GameObject(BF_START_EFFECT);
		NrEffectRoot.AddRoot(startEffectObj);
		
		Transform offsetTransform = startEffectObj.transform;
		
		offsetTransform.position = new Vector3(NrScreen.width / 2f, -NrScreen.height / 2f, 325f);

		BaseEffect newEffect = BaseEffectManager.GetInstance().CreateUnit(startEffectObj, BF_START_EFFECT, GENERALVS_END_SHOWTIME);
		
		if (newEffect != null)
		{
			newEffect.Finish = new System.Action(Set_SubStage_Action);
		}
		else
		{
			Set_SubStage_Action();
		}
	}

	void Set_SubStage_Action()
	{
		SetBattleRoomSubState(eBATTLE_ROOM_SUBSTATE.GENERAL_VS_STAGE);
		
		Battle_GeneralVS_dlg pkBaseUI = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_GENERALVS_DLG ) as Battle_GeneralVS_dlg;
		if ( null != pkBaseUI )
		{
			pkBaseUI.Set_GeneralVS_Start();
		}
	}
	
	public void Set_CommandInfo(float _time, byte _curRound, byte _attackType)
	{
		m_nCurRound = _curRound;

		Battle_GeneralVS_dlg pkBaseUI = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_GENERALVS_DLG ) as Battle_GeneralVS_dlg;
		if ( null != pkBaseUI )
		{
			pkBaseUI.Set_CommandType(_attackType, _time);
		}
	}

	/// <summary>
	/// _CommandCnt decides the animation: odd counts play attack01 and even counts play
	/// comboattack01. A new animation starts only when the command succeeded and no attacker
	/// animation window is open. The window lasts the clip's end time minus 0.5 seconds; for
	/// example, a 1.8 s clip gives a 1.3 s window. The result is sent to the server for the current
	/// round whether or not an animation started.
	/// </summary>
	public void Set_AttackCommand(bool _bCommandSuccess, bool _bComboSuccess, int _CommandCnt)
	{
		if(null == m_cAttacker)
		{
			return;
		}

		int m_nAniNum = _CommandCnt % 2;
		
		if(_bCommandSuccess && m_fAttackerAniStartTime == 0f)
		{
			if(m_nAniNum == 1)
			{
				m_cAttacker.SetPlayerState(P_State.ATTACK);
				m_fAttackerAniBlockTime = m_cAttacker.GetAnimationEndTime("attack01") - 0.5f;
			}
			else
			{
				m_cAttacker.SetPlayerState(P_State.COMBO_ATTACK);
				m_fAttackerAniBlockTime = m_cAttacker.GetAnimationEndTime("comboattack01") - 0.5f;
			}
			
			m_fAttackerAniStartTime = Time.realtimeSinceStartup;
		}
		
		BattleREQ.GS_GENERAL_VS_ATTACK_REQ((byte)m_nCurRound, _bCommandSuccess, _bComboSuccess);
	}
	
	/// <summary>
	/// Tells the server the duel result has been shown, then restores the camera, grid and forms
	/// locally.
	/// </summary>
	public void Send_GeneralVS_End()
	{
		BattleREQ.GS_GENERAL_VS_RESULT_END_REQ();
		End_GeneralVS();
	}
	
	/// <summary>
	/// Same hand-over as SetLastAttackCamera, but attached to the attacker's "dmaction2" child and
	/// using its "rivalcamera" settings. Both attacker and boss must exist and be alive for the set
	/// branch. The restore branch ignores the BUID arguments and reads m_cAttacker and m_cBoss, so
	/// it must run before GeneralVS_Init clears them; End_GeneralVS keeps that order. It returns
	/// false for any missing piece.
	/// </summary>
	public bool Set_GeneralVS_BOSSCamera(int _AttackerBUID, int _BossBUID, bool bSet)
	{
		UnityEngine.Camera pkMainCamera = UnityEngine.Camera.main;
        if (null == pkMainCamera)
        {
            return false;
        }

        if (bSet == true)
        {
			CPlayer pkAttacker = GetPlayerByBUID(_AttackerBUID);
			if(null == pkAttacker || pkAttacker.IsDead())
			{
				return false;
			}
			
			CPlayer pkBoss = GetPlayerByBUID(_BossBUID);
			if(null == pkBoss || pkBoss.IsDead())
			{
				return false;
			}
			
            // 캐릭터 카메라 컨트롤러 가져오기
            CameraController pkCamController = pkMainCamera.GetComponent<CameraController>();
            if (null == pkCamController)
            {
                return false;
            }

			// 공격자에 카메라를 건다
            Transform pkChildTransform = NrUtil.GetChild(pkAttacker.gameObject.transform, "dmaction2");
            if (null == pkChildTransform)
            {
                return false;
            }

            Transform pkCamTransform = NrUtil.GetChild(pkChildTransform, "rivalcamera");
            if (null == pkCamTransform)
            {
                return false;
            }

            UnityEngine.Camera pkBossCam = pkCamTransform.GetComponent<UnityEngine.Camera>();
            if (null == pkBossCam)
            {
                return false;
            }

            if (null == m_goCamerBackup)
            {
                return false;
            }

            // 카메라 닫을때 백업을 위해 게임 카메라로 복제를 해둔다
            UnityEngine.Camera pkMainGameCamera = m_goCamerBackup.GetComponent<UnityEngine.Camera>();
            if (null == pkMainGameCamera)
            {
                pkMainGameCamera = m_goCamerBackup.AddComponent<UnityEngine.Camera>();
            }

            pkMainGameCamera.enabled = false;
            pkMainGameCamera.CopyFrom(pkMainCamera);
            pkMainGameCamera.transform.parent = pkMainCamera.transform.parent;

            pkCamController.enabled = false;

            pkBossCam.enabled = true;
            pkMainCamera.CopyFrom(pkBossCam);
            pkMainCamera.transform.parent = pkChildTransform;
			
			Set_GeneralVS_BOSSPlayer(false, _AttackerBUID, _BossBUID);
            NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.BATTLE_CONTROLL_DLG);
        }
        else
        {
            if (null == m_goCamerBackup)
            {
                return false;
            }

            UnityEngine.Camera gameCam = m_goCamerBackup.GetComponent<UnityEngine.Camera>();

            CameraController pkCamController = pkMainCamera.GetComponent<CameraController>();
            if (null == pkCamController || null == gameCam)
            {
                return false;
            }

            pkCamController.enabled = true;

            pkMainCamera.transform.parent = gameCam.transform.parent;
            pkMainCamera.CopyFrom(gameCam);

			Set_GeneralVS_BOSSPlayer(true, m_cAttacker.GetBUID(), m_cBoss.GetBUID());
            NrTSingleton<UnityForms.FormsManager>.Instance.Show(G_ID.BATTLE_CONTROLL_DLG);
        }
		
		return true;
	}
	
	/// <summary>
	/// Acting on every character of both sides, it clears the selection blink and hides the name
	/// tag. Taking the stage (_bActive false) saves the attacker's and boss's positions and moves
	/// them 5 units before and behind the grid centre, and hides the skinned meshes and shadows of
	/// everyone else. Restoring (_bActive true) moves the pair back and shows the others again.
	/// </summary>
	public void Set_GeneralVS_BOSSPlayer(bool _bActive, int _AttackerBuid, int _BossBuid)
	{
        CPlayerManager pkPlayerMgr = GetPlayerMgr(MyAlly);
        if (null == pkPlayerMgr)
        {
            return;
        }

        List<CPlayer> mgr = pkPlayerMgr.GetCharArray();
        foreach (CPlayer p in mgr)
        {
            if (null == p)
            {
                continue;
			}
			
			p.SelectBlink(false);
			
			GameObject dum = p.GetNameDummy();
			if(null != dum)
			{
				dum.SetActive(false);
			}

            if (p.GetBUID() == _AttackerBuid)
            {
				if(!_bActive)
				{
					p.OrderDirectAnimation("idle01");
					m_vAttackerPos = p.GetPosition();
					Vector3 v = GRID_MANAGER.GetBattleGridCenterPos();
					v.z -= 5f;
					p.ImmediateMove(v, E_MOVE_KIND.eMk_Direction);
				}
				else
				{
					p.ImmediateMove(m_vAttackerPos, E_MOVE_KIND.eMk_ComeBack);
				}
            }
			else
			{
				SkinnedMeshRenderer[] renderers = p.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
				
				if (null != renderers)
				{
					foreach (SkinnedMeshRenderer renderer in renderers)
					{
						renderer.enabled = _bActive;
					}
				}
				
				Transform shadow = NrUtil.GetChild(p.transform, "Shadow", true);
				if(null != shadow)
				{
					shadow.gameObject.SetActive(_bActive);
				}
			}
        }

		pkPlayerMgr = GetEnemyMgr();
		if (null == pkPlayerMgr)
		{
			return;
		}

		mgr = pkPlayerMgr.GetCharArray();
		foreach (CPlayer p in mgr)
		{
			if (null == p)
			{
				continue;
			}
			
			p.SelectBlink(false);
			
			GameObject dum = p.GetNameDummy();
			if(null != dum)
			{
				dum.SetActive(false);
			}

			if (p.GetBUID() == _BossBuid)
			{
				if(!_bActive)
				{
					p.OrderDirectAnimation("idle01");
					m_vBossPos = p.GetPosition();
					Vector3 v = GRID_MANAGER.GetBattleGridCenterPos();
					v.z += 5f;
					p.ImmediateMove(v, E_MOVE_KIND.eMk_Direction);
					// The boss is brought to unit scale for the duel. On restore the boss's scale
					// is set to 2 whatever it was before the duel.
					p.GetRootGameObject().transform.localScale = Vector3.one;
				}
				else
				{
					// A boss killed during the duel is not moved back to its saved position.
					if(false == m_bBossDead)
					{
						p.ImmediateMove(m_vBossPos, E_MOVE_KIND.eMk_ComeBack);
					}
					p.GetRootGameObject().transform.localScale = Vector3.one * 2.0f;
				}
			}
			else
			{
				SkinnedMeshRenderer[] renderers = p.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
				
				if (null != renderers)
				{
					foreach (SkinnedMeshRenderer renderer in renderers)
					{
						renderer.enabled = _bActive;
					}
				}
				
				Transform shadow = NrUtil.GetChild(p.transform, "Shadow", true);
				if(null != shadow)
				{
					shadow.gameObject.SetActive(_bActive);
				}
			}
		}
	}
	
	/// <summary>
	/// A missing attacker or boss is looked up again by stored BUID, but that call still returns
	/// false. The caller only sees true on a later call, once both players are found and alive.
	/// </summary>
	public bool Is_GeneralVS_PlayerAlive()
	{
		if(null == m_cAttacker)
		{
			m_cAttacker = GetPlayerByBUID(m_nAttackerBUID);
			return false;
		}
		
		if(m_cAttacker.IsDead())
		{
			return false;
		}

		if(null == m_cBoss)
		{
			m_cBoss = GetPlayerByBUID(m_nBossBUID);
			return false;
		}
		
		if(m_cBoss.IsDead())
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Puts both fighters into idle, clears the sub-state, and shows the grid again. It restores
	/// the camera while m_cAttacker and m_cBoss are still set, closes the duel form, and brings
	/// back the auto-battle notice if auto is on. Only then does GeneralVS_Init clear the duel
	/// state. Both fighters must be non-null.
	/// </summary>
	public void End_GeneralVS()
	{
		if(false == m_bBossDead)
		{
			m_cBoss.OrderAnimation("idle01");
		}
		m_cAttacker.OrderAnimation("idle01");
		
		SetBattleRoomSubState(eBATTLE_ROOM_SUBSTATE.NONE);
		
		GRID_MANAGER.ShowHideGrid(true);
		Set_GeneralVS_BOSSCamera(-1, -1, false);
		
        NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.BATTLE_GENERALVS_DLG);

		NrMyCharInfo info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if( null != info && E_BF_AUTO_TYPE.ON == info.GetAutoBattle() )
		{
            NrTSingleton<UnityForms.FormsManager>.Instance.Show(G_ID.BATTLE_AUTOBATTLE_NOTIFY_DLG);
        }

		GRID_MANAGER.ActiveAttackGridCanTarget();
        
		GeneralVS_Init();
	}
	
	/// <summary>
	/// Positive damage shakes the camera. The boss also plays a hit reaction, but only within 0.5
	/// seconds of the attacker's animation starting; later damage updates only the HP display, with
	/// its combo count.
	/// </summary>
	public void Set_DamageBoss(float _damage, int _ComboCnt)
	{
		if(null == m_cBoss)
		{
			return;
		}
		
		if(_damage > 0f)
		{
			Shake_GeneralVS_Camera();
			
			if( m_fAttackerAniStartTime > 0f && Time.realtimeSinceStartup - m_fAttackerAniStartTime < 0.5f )
			{
				m_cBoss.SetPlayerState(P_State.HIT01);
				m_cBoss.SetHitEffect();
			}
		}

		Battle_GeneralVS_dlg pkBaseUI = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_GENERALVS_DLG ) as Battle_GeneralVS_dlg;
		if ( null != pkBaseUI )
		{
			pkBaseUI.Set_DamageHP(_damage, _ComboCnt);
		}
	}
	
	public void Set_DamageAttacker()
	{
		if(null == m_cAttacker)
		{
			return;
		}
		
		Shake_GeneralVS_Camera();
		m_cBoss.SetPlayerState(P_State.ATTACK);
		m_cAttacker.SetPlayerState(P_State.HIT01);
		m_cAttacker.SetHitEffect();
	}

	public void Set_GeneralVS_BOSSDead()
	{
		m_bBossDead = true;
		m_cBoss.SetDead(1);
	}

	/// <summary>
	/// Called every frame in the boss-attack sub-state. With both timer pairs at 0, it starts the
	/// boss combo and opens its window. From 0.5 seconds after the boss starts, the attacker is hit
	/// once, because the attacker's start time is then non-zero. The attacker's window is measured
	/// by the boss's hit01 clip end time.
	/// </summary>
	public void Set_GeneralVS_BlockAttack()
	{
		if(0f == m_fBossAniStartTime && 0f == m_fAttackerAniStartTime)
		{
			m_cBoss.SetPlayerState(P_State.COMBO_ATTACK);
			m_fBossAniBlockTime = m_cBoss.GetAnimationEndTime("comboattack01");
			m_fBossAniStartTime = Time.realtimeSinceStartup;
		}
		
		if(m_fBossAniBlockTime > 0f && 0f == m_fAttackerAniStartTime && Time.realtimeSinceStartup > m_fBossAniStartTime + 0.5f) // vacuum time 0.5f
		{
			m_cAttacker.SetPlayerState(P_State.HIT01);
			m_cAttacker.SetHitEffect();
			Shake_GeneralVS_Camera();
			
			m_fAttackerAniBlockTime = m_cBoss.GetAnimationEndTime("hit01");
			m_fAttackerAniStartTime = Time.realtimeSinceStartup;
		}
	}

    /// <summary>
    /// Keeps the camera aimed at the look-at point and slides it sideways at 2 units per second in
    /// local space. The direction flips at yaw limits: below 140 degrees it moves left, above 220
    /// it moves right, and in between it keeps its last direction. For example, a yaw of 130
    /// switches to left until the yaw passes 220.
    /// </summary>
    private void Rotate_GeneralVS_Camera()
	{
		if(null == UnityEngine.Camera.main)
		{
			return;
		}
		
		if(m_vCameraLookAt == Vector3.zero)
		{
			return;
		}
		
		UnityEngine.Camera.main.transform.LookAt(m_vCameraLookAt);
		
		if(UnityEngine.Camera.main.transform.localEulerAngles.y < 140)
		{
			m_vCameraDir = Vector3.left;
		}
		else if(UnityEngine.Camera.main.transform.localEulerAngles.y > 220)
		{
			m_vCameraDir = Vector3.right;
		}
		
		if(m_vCameraDir != Vector3.zero)
		{
			UnityEngine.Camera.main.transform.Translate(m_vCameraDir * Time.deltaTime * 2f);
		}
	}
	
	/// <summary>
	/// Shakes the main camera position by 0.2 units on each axis for 0.2 seconds through iTween.
	/// </summary>
	private void Shake_GeneralVS_Camera()
	{
		if(null == UnityEngine.Camera.main)
		{
			return;
		}
		
		iTween.ShakePosition(UnityEngine.Camera.main.gameObject, Vector3.one * 0.2f, 0.2f);
	}

	eBATTLE_ORDER m_eRequestOrder = eBATTLE_ORDER.None;

	/// <summary>
	/// Setting this does more than store the value. It resets the grid's pre-target index, and
	/// turns grid position-change mode on only for Move_Cancel, using my side and start position.
	/// For BattleSkill it also refreshes the skill selection in whichever control form matches the
	/// room type.
	/// </summary>
	public eBATTLE_ORDER REQUEST_ORDER
	{
		get{ return m_eRequestOrder; }
		set
		{ 
			m_eRequestOrder = value;
			m_GridMgr.InitPreTargetIndex();
			m_GridMgr.SetGridChangePosMode(value == eBATTLE_ORDER.Move_Cancel, MyAlly, MyStartPosIndex);

			if ( value == eBATTLE_ORDER.BattleSkill ) 
			{
				if (GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER)
				{
					UI_PlunderBattleControll plunder = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL2_DLG) as UI_PlunderBattleControll;
					if (plunder != null)
					{
						plunder.UpdateSelectSkillObject();
					}
				}
				else
				{
					UI_BattleControll ui = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL_DLG) as UI_BattleControll;
					if (ui != null)
					{
						ui.UpdateSelectSkillObject();
					}
				}
			}
		}
	}

    /// <summary>
    /// Trigger events block input and clear the key state. Otherwise InputMouse() turns clicks into
    /// a key state; only when one was set is the picker used to find the CPlayer under the mouse
    /// and the hit point, which are passed on. The picker must exist for that step, which
    /// PostLoadProcess ensures.
    /// </summary>
    public void UpdateInput()
    {
		if( null == mPicker )
		{
			TsLog.Log("(null == mPicker)" + Time.time);
		}

		if( true == m_bTriggerEvent )
		{
			SetKeyState( eKEY_COMMAND_STATE.KEY_COMMAND_NONE );
			return;
		}

        if (InputUpdateTime <= Time.time - InputUpdateTimeCount)
        {
            InputUpdateTimeCount = Time.time;
        }

		//KEY INPUT
        InputMouse();

        if (GetKeyOrder() != eKEY_COMMAND_STATE.KEY_COMMAND_NONE)
        {
			CPlayer pkTargetPlayer = mPicker.PickParentComponent< CPlayer >( Input.mousePosition );
			InputMouse(mPicker.GetHitPoint() ,pkTargetPlayer);
        }
    }

	float m_fLastInPutMouseProcessTime = 0.0f;
	float m_fLastInPutCharIndexTime = 0.0f;

	/// <summary>
	/// A focused UI object or a system message box cancels input. A left click sets OK. A right
	/// click sets CANCEL and, while a battle skill is pending, also clears the skill choice;
	/// because it is checked second, a right click wins when both buttons are clicked in the same
	/// frame.
	/// </summary>
	public void InputMouse()
	{
		// 포커스된 UI 가 있으면 입력 무시
		if ( null != UIManager.instance.FocusObject )
		{
			SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_NONE);
			return;
		}

		if ( UIManager.instance.IsSystemMessageBox() == true )
		{
			SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_NONE);
			return;
		}
		
		if ( true == NrInput.GetClickMouse( KeyCode.Mouse0) )
		{
			SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_OK);
		}
		// 오른쪽 버튼.
		if ( true == NrInput.GetClickMouse( KeyCode.Mouse1 )  )
		{
			SetKeyState( eKEY_COMMAND_STATE.KEY_COMMAND_CANCEL );
			if( IsBattleState() )
			{
				RenderClear();
			}
		}
	}
	
	/// <summary>
	/// In the editor, form mouse events cancel input; on devices a pressed UI does. A system
	/// message box cancels it too. Whatever happens, the key state ends as NONE, so a click's state
	/// does not outlast the frame.
	/// </summary>
	public void InputMouse( Vector3 _pt, CPlayer _Player)
	{
		if ( TsPlatform.IsEditor )
		{
			if ( NrTSingleton<UnityForms.FormsManager>.Instance.IsMouseEvent() )
			{
				SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_NONE);
				return;
			}
		}
		else
		{
			if( UIManager.instance.pressUI == true )
			{
				SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_NONE);
				return;
			}
		}

		if ( UIManager.instance.IsSystemMessageBox() == true )
		{
			SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_NONE);
			return;
		}
		
		if (Time.time - m_fLastInPutMouseProcessTime > 0.4f)
        {
			m_fLastInPutMouseProcessTime = Time.time;
        }

		SetKeyState(eKEY_COMMAND_STATE.KEY_COMMAND_NONE);
	}
	
    /// <summary>
    /// Among the selected characters found in my manager, returns the one with the highest BUID, or
    /// null when none is found.
    /// </summary>
    public CPlayer SelectBattleSkillChar()
    {
        CPlayer pkPlayer = null;
        CPlayer pkHighestPlayer = null;

        if (m_SelectCharList.Count > 0)
        {
            for (int i = 0; i < m_SelectCharList.Count; i++)
            {
                pkPlayer = GetPlayerMgr().GetPlayerUsingUnique(m_SelectCharList[i]);
                if (null == pkPlayer)
                {
                    continue;
                }

                if (null != pkPlayer)
                {
                    if (null == pkHighestPlayer || pkPlayer.GetBUID() > pkHighestPlayer.GetBUID())
                    {
                        pkHighestPlayer = pkPlayer;
                    }
                }
            }
        }

        return pkHighestPlayer;
    }

	public int m_iBattleSkillIndex = -1;

	/// <summary>
	/// Only when a skill index is pending does it update the UI. On cancel outside plunder rooms it
	/// posts the cancel message, and in both room types it turns off the anger gauge click effect.
	/// The index and the whole grid are then always reset.
	/// </summary>
	public void Init_BattleSkill_Input( bool bCancle )
	{
		if( -1 < m_iBattleSkillIndex )
		{
			if (bCancle && GetClient().BattleRoomtype != eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER)
			{
				Main_UI_SystemMessage.ADDMessage(" 책략 사용을 취소하였습니다. ", SYSTEM_MESSAGE_TYPE.NORMAL_TYPE);
			}

			if (GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER)
			{
				UI_PlunderBattleControll battlePlunderControll = (UI_PlunderBattleControll)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL2_DLG);
				if (null != battlePlunderControll)
				{
					battlePlunderControll.SetAngergaugeFX_Click(false);
				}
			}
			else
			{
				UI_BattleControll battleControll = (UI_BattleControll)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL_DLG);
				if (null != battleControll)
				{
					battleControll.SetAngergaugeFX_Click(false);
				}
			}			
		}

		m_iBattleSkillIndex = -1;
		m_GridMgr.InitAll();
	}

    /// <summary>
    /// Rejects the skill with a centre message when it is not learned (unique &lt;= 0), when it is
    /// passive (skill type 2), when the control form says it cannot be used for its anger point
    /// cost, or when the caster is silenced. If either the base or detail lookup returns null, none
    /// of the checks run and the result is true. The caster is SelectBattleSkillChar, not the
    /// current turn player.
    /// </summary>
    public bool CanSelecActionBattleSkill(int BattleSkillUnique)
    {
        CPlayer selectPlayer = SelectBattleSkillChar();
        if (null == selectPlayer)
        {
            return false;
        }

        if (0 < BattleSkillUnique)
        {
            BATTLESKILL_BASE pkBattleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(BattleSkillUnique);
            int iBattleSkillLevel = selectPlayer.GetBattleSkillLevelByUnique(BattleSkillUnique);
            BATTLESKILL_DETAIL pkBattleSkillDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(BattleSkillUnique, iBattleSkillLevel);

            if (null != pkBattleSkillBase && null != pkBattleSkillDetail)
            {
                // Passive skill 사용불가
                if (2 == pkBattleSkillBase.m_nSkillType)
                {
                    Main_UI_SystemMessage.ADDMessage(" 패시브 기술은 전투중에 사용하실 수 없습니다. ", SYSTEM_MESSAGE_TYPE.CENTER_MIDDLE_TYPE);
                    return false;
                }

				if (GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER)
				{
					UI_PlunderBattleControll battlePlunderControll = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL2_DLG) as UI_PlunderBattleControll;
					if ( null != battlePlunderControll && false == battlePlunderControll.CheckBattleSkillUseAble(BattleSkillUnique, pkBattleSkillDetail.m_nSkillNeedAngerlyPoint))
					{
						Main_UI_SystemMessage.ADDMessage( NrTSingleton<TableText>.Instance.GetTextByNotify( "2421" ), SYSTEM_MESSAGE_TYPE.CENTER_MIDDLE_TYPE);
						return false;
                    }
				}
                else
				{
					UI_BattleControll battleControll = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL_DLG) as UI_BattleControll;
					if ( null != battleControll && false == battleControll.CheckBattleSkillUseAble(BattleSkillUnique, pkBattleSkillDetail.m_nSkillNeedAngerlyPoint))
					{
						Main_UI_SystemMessage.ADDMessage( NrTSingleton<TableText>.Instance.GetTextByNotify( "2421" ), SYSTEM_MESSAGE_TYPE.CENTER_MIDDLE_TYPE);
						return false;
                    }
				}
				
				if( true == selectPlayer.IsBattleCharATB( (int)eBATTLE_ATB.SILENCE ) )
				{
					Main_UI_SystemMessage.ADDMessage(" 침묵상태에서는 책략을 사용할 수 없습니다.", SYSTEM_MESSAGE_TYPE.CENTER_MIDDLE_TYPE);
					return false;
				}
			}
		}
        else
        {
            Main_UI_SystemMessage.ADDMessage(" 책략을 습득하지 않았습니다. ", SYSTEM_MESSAGE_TYPE.CENTER_MIDDLE_TYPE);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Handles a chosen skill for the current player. Self-targeted skills are cast on the caster
    /// at once. Mouse-position skills are aimed at the first target the grid manager finds on the
    /// side the target type calls for, or on any side for "all" types. Other skills only show their
    /// target grid and stay pending. Failure, a passive skill, or no current player clears the
    /// order and cancels input.
    /// </summary>
    public void ShowBattleSkillRange(bool bshow, int BattleSkillUnique)
    {
        const int eBGP_NONE = 0;
        const int eBGP_OWNER = 1;
        const int eBGP_MOUSE = 2;

        const int eBTK_MYSELF = 1;
        const int eBTK_ALLY = 2;
        const int eBTK_ENEMY = 3;
        const int eBTK_ALL = 4;

        const int eBGT_MOUSEPOS = 6;

        CPlayer pkPlayer = GetCurrentSelectChar();
        if (null != pkPlayer && bshow)
        {
            BATTLESKILL_BASE pkBattleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(BattleSkillUnique);
            int iBattleSkillLevel = pkPlayer.GetBattleSkillLevelByUnique(BattleSkillUnique);
            BATTLESKILL_DETAIL pkBattleSkillDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(BattleSkillUnique, iBattleSkillLevel);

            if (null != pkBattleSkillBase && null != pkBattleSkillDetail)
            {
                // Passive skill 사용불가
                if (2 == pkBattleSkillBase.m_nSkillType)
                {
                    Init_BattleSkill_Input(true);
                    REQUEST_ORDER = eBATTLE_ORDER.None;
                }
                else
				{
					bool bReturn = false;
					if ( eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER == GetClient().BattleRoomtype)
					{
						UI_PlunderBattleControll battlePlunderControll = (UI_PlunderBattleControll)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL2_DLG);
						if (null == battlePlunderControll)
						{
							return;
						}
						
						bReturn = battlePlunderControll.CheckBattleSkillUseAble(BattleSkillUnique, pkBattleSkillDetail.m_nSkillNeedAngerlyPoint);
					}
					else
					{
						UI_BattleControll battlControll = (UI_BattleControll)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL_DLG);
						if (null == battlControll)
						{
							return;
						}
						
						bReturn = battlControll.CheckBattleSkillUseAble(BattleSkillUnique, pkBattleSkillDetail.m_nSkillNeedAngerlyPoint);
					}

					if (true == bReturn)
                    {
                        int eBattleSkillPosType = eBGP_NONE;
                        if (eBTK_MYSELF == pkBattleSkillBase.m_nSkillTargetType)
                        {
                            eBattleSkillPosType = eBGP_OWNER;
                        }
                        else if (eBGT_MOUSEPOS == pkBattleSkillBase.m_nSkillGridType)
                        {
                            eBattleSkillPosType = eBGP_MOUSE;
                        }

                        if (eBattleSkillPosType == eBGP_OWNER) // 발동자 위치일 경우
                        {
                            GRID_MANAGER.ActiveBattleSkillGridCanTarget(pkPlayer, pkBattleSkillBase, pkBattleSkillDetail);

                            // 타겟을 자기 자신으로 해서 주문 시전
                            SelectBattleSkillChar().OrderSkill(m_iBattleSkillIndex, pkPlayer, pkPlayer.GetPosition(), pkPlayer.GetGridPos(), 0, 0);
                            // The grid is shown and the order is placed before the input state is
                            // reset, so the cast uses the skill index that is still pending.
                            Init_BattleSkill_Input(false);
                            REQUEST_ORDER = eBATTLE_ORDER.None;
                            return;
						}

						if (eBattleSkillPosType == eBGP_MOUSE) // 마우스포인터 위치일 경우
						{
							eBF_ALLY eTargetAlly = eBF_ALLY.eBFA_ENEMY;
							bool bAllAlly = false;
							switch (pkBattleSkillBase.m_nSkillTargetType)
							{
							case eBTK_MYSELF:
							case eBTK_ALLY:
								// Both branches of the conditional give the same result as MyAlly
								// whenever MyAlly is one of the two sides, so the target side is
								// my own side. The enemy case mirrors this to the opposite side.
								eTargetAlly = (MyAlly == eBF_ALLY.eBFA_ALLY) ? eBF_ALLY.eBFA_ALLY : eBF_ALLY.eBFA_ENEMY;
								break;
							case eBTK_ENEMY:
								eTargetAlly = (MyAlly == eBF_ALLY.eBFA_ALLY) ? eBF_ALLY.eBFA_ENEMY : eBF_ALLY.eBFA_ALLY;
								break;
							case eBTK_ALL:
								bAllAlly = true;
								break;
							}

							if (false == bAllAlly)
							{
								CPlayer pkTarget = GRID_MANAGER.SelectBattleSkillChar_GRID_ALL(pkPlayer, BattleSkillUnique, eTargetAlly);
								if (null != pkTarget)
								{
									GRID_MANAGER.ActiveBattleSkillGridCanTarget(pkPlayer, pkBattleSkillBase, pkBattleSkillDetail);
									pkPlayer.OrderSkill(m_iBattleSkillIndex, pkTarget, pkTarget.GetPosition(), pkTarget.GetGridPos(), 0, 0);
									Init_BattleSkill_Input(false);
									REQUEST_ORDER = eBATTLE_ORDER.None;
									return;
								}

								Main_UI_SystemMessage.ADDMessage(" 공격할 대상이 없습니다. ", SYSTEM_MESSAGE_TYPE.NORMAL_TYPE);
							}
							else
							{
								CPlayer pkTarget = null;
								// Sides are tried in enum order. The first side that gives a
								// target receives the cast.
								for (int i = 0; i < (int)eBF_ALLY.eBFA_MAX; ++i)
								{
									pkTarget = GRID_MANAGER.SelectBattleSkillChar_GRID_ALL(pkPlayer, BattleSkillUnique, (eBF_ALLY)i);
									if (null != pkTarget)
									{
										GRID_MANAGER.ActiveBattleSkillGridCanTarget(pkPlayer, pkBattleSkillBase, pkBattleSkillDetail);
										pkPlayer.OrderSkill(m_iBattleSkillIndex, pkTarget, pkTarget.GetPosition(), pkTarget.GetGridPos(), 0, 0);
										Init_BattleSkill_Input(false);
										REQUEST_ORDER = eBATTLE_ORDER.None;
										return;
									}
								}

								Main_UI_SystemMessage.ADDMessage(" 공격할 대상이 없어, 책략이 취소되었습니다. ", SYSTEM_MESSAGE_TYPE.NORMAL_TYPE);
							}
						}
						else
						{
							// Grid-type skills stop here with the order left as it was, so the
							// player can still choose a cell.
							GRID_MANAGER.ActiveBattleSkillGridCanTarget(pkPlayer, pkBattleSkillBase, pkBattleSkillDetail);
							return;
						}
					}
                }
            }
        }

		REQUEST_ORDER = eBATTLE_ORDER.None;
		Init_BattleSkill_Input( true );
    }

	float m_fBattleTriggerEventUITime = 0f;

    /// <summary>
    /// Input runs every frame. Selection and turn-end checks are skipped for observers, while the
    /// duel update always runs.
    /// </summary>
    public void UpdateClient()
    {
		UpdateInput();
        
        if ( false == IsObserver() )
        {
			UpdateFocus();
			UpdateTurnEnd();
        }

        GeneralVS_Update();
    }

	/// <summary>
	/// Every frame it drains each player's pending order acknowledgements first, whatever the
	/// state. Client logic and close processing run only between STATE_GAME and STATE_EXIT. After
	/// that it handles the READY restart, timers, queued effects, the next-stage sequence, the
	/// slow-motion show, the start coin once all direction runs end, and the report after a
	/// reconnect.
	/// </summary>
	public override void Update()
	{
		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			CPlayer p = pair.Value;
			p.PopOrderACK();
		}

		if( eClientState.STATE_GAME <= GameState && eClientState.STATE_EXIT > GameState )
		{
			UpdateClient();

			if( IsCloseReservation() )
			{
				// A player needs the result data before closing, so EndBattleScene has it;
				// observers close without it.
				if( IsSetResultData() || IsObserver() )
				{
					ProcessCloseReservation();
				}
			}
		}

		// The restart only repositions once every character is loaded; IsCharLoadAll changes
		// nothing in READY state.
		if( GetBattleRoomState() == eBATTLE_ROOM_STATE.READY && m_bRestartAction && IsCharLoadAll() )
		{
			AllCharSetPosition();
		}

		CheckMyGeneralAllDeath();
		UpdateMyGeneral();
		UpdateEtcTimer();

		if( 0f < m_fBattleTriggerEventUITime && m_fBattleTriggerEventUITime < Time.time )
		{
			m_fBattleTriggerEventUITime = 0f;
		}

		UpdateShowEffect();

		// The array exists only after SetNextStage, so this null check keeps the sequence off
		// until the first next-stage info arrives.
		if( null != m_fNextStageUpdateTime )
		{
			UpdateNextStage();
		}

		UpdateBattleShow();

		if( IsDirectionRunEnd() )
		{
			ForceShowCoinEffect();
			ResetDirectionRunEnd();
		}

		// The notification is sent while m_bRelogin is still true, so it carries the relogin
		// value. The flag is cleared afterwards and every model is shown again.
		if( m_bRelogin )
		{
			GS_BATTLE_LOAD_COMPLETED_NFY( 0 );
			m_bRelogin = false;

			foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
			{
				CPlayer p = pair.Value;
				p.ShowPlayerModel( true );
			}
		}
	}

    /// <summary>
    /// i8Param carries the caller's value normally and 2 after a reconnect.
    /// </summary>
    public void GS_BATTLE_LOAD_COMPLETED_NFY(int iParam)
    {
        PROTOCOL.GAME.GS_LOAD_COMPLETED_NFY kNfy = new PROTOCOL.GAME.GS_LOAD_COMPLETED_NFY();
        kNfy.Status = 16;
		if( false == m_bRelogin )
		{
			kNfy.i8Param = (byte)iParam;
		}
		else
		{
			kNfy.i8Param = 2;
		}

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_LOAD_COMPLETED_NFY, kNfy);
        TsLog.Log("TURNTIME GS_BATTLE_LOAD_COMPLETED_NFY() : " + iParam.ToString() + " : " + Time.time.ToString());
    }

    /// <summary>
    /// Static, so it can be sent without an instance. The state is truncated to a byte.
    /// </summary>
    public static void GS_BATTLE_CLOSE_REQ(int iState)
    {
        PROTOCOL.GAME.GS_BATTLE_CLOSE_REQ kReq = new PROTOCOL.GAME.GS_BATTLE_CLOSE_REQ();
        kReq.i8State = (byte)iState;

        PROTOCOL.SendPacket.GetInstance().SendObject(1022, kReq);
    }

    public static void GS_BATTLE_READY_NFY(byte Start)
    {
		if( true == NrGlobalReference.Instance.IsEnableLog )
		{
			TsLog.LogWarning("GS_BATTLE_READY_NFY");
		}

        PROTOCOL.GAME.GS_BATTLE_READY_NFY kNfy = new PROTOCOL.GAME.GS_BATTLE_READY_NFY();
        kNfy.i8Start = Start;
        PROTOCOL.SendPacket.GetInstance().SendObject(1003, kNfy);
        TsLog.Log("GS_BATTLE_READY_NFY() : " + Start.ToString());
    }


    public void GS_BF_TURNOVER_REQ()
    {
		if( true == NrGlobalReference.Instance.IsEnableLog )
		{
			TsLog.LogWarning("GS_BF_TURNOVER_REQ");
		}

        PROTOCOL.SendPacket.GetInstance().SendIDType(1018);
    }

    public static void GS_BATTLE_AUTO_REQ(E_BF_AUTO_TYPE autoType)
    {
        TsLog.Log("-------SEND" + autoType + ":" + Time.time);
        PROTOCOL.GAME.GS_BATTLE_AUTO_REQ kReq = new PROTOCOL.GAME.GS_BATTLE_AUTO_REQ();
        kReq.i8Mode = (byte)autoType;
        PROTOCOL.SendPacket.GetInstance().SendObject(1024, kReq);
    }

    public static void GS_BF_AI_INFO_REQ(short i16BUID)
    {
		if( true == NrGlobalReference.Instance.IsEnableLog )
		{
			TsLog.LogWarning("GS_BF_AI_INFO_REQ");
		}

        PROTOCOL.GAME.GS_BF_AI_INFO_REQ kReq = new PROTOCOL.GAME.GS_BF_AI_INFO_REQ();
        kReq.m_i16BUID = i16BUID;
        PROTOCOL.SendPacket.GetInstance().SendObject(1047, kReq);
    }

	/// <summary>
	/// Ignored entirely while m_bInputControlTrigger is set. Otherwise it stores the event flag and
	/// turns the camera controller off while an event runs and back on afterwards. bTrigger is not
	/// used.
	/// </summary>
	public void SetTriggerEvent( bool bEvent , bool bTrigger )
	{
		if( true == m_bInputControlTrigger )
		{
			return;
		}

		/// Set 조작
		m_bTriggerEvent = bEvent;

		CameraController.EnableControll = !bEvent;
	}

	/// <summary>
	/// Sets only the flag and leaves the camera controller as it is, unlike the two-argument
	/// overload.
	/// </summary>
	public void SetTriggerEvent( bool bTriggerEvent )
	{
		m_bTriggerEvent = bTriggerEvent;
	}

	/// <summary>
	/// Sends the code and parameters on by type: Trigger goes to ProcessTypeTrigger and Action to
	/// ProcessTypeAction. Other types are ignored.
	/// </summary>
	public void GS_BATTLE_EVENT_TRIGGER_NFY( PROTOCOL.GAME.GS_BATTLE_EVENT_TRIGGER_NFY _ACK )
	{
		/// Trigger Type
		BattleTriggerClient.BATTLETRIGGERTYPE eTriggerType = (BattleTriggerClient.BATTLETRIGGERTYPE)_ACK.i32Type;

		/// Case Type Trigger && Type Action
		switch ( eTriggerType )
		{
		case BattleTriggerClient.BATTLETRIGGERTYPE.Trigger:
		{
			ProcessTypeTrigger(	(BattleTriggerClient.TRIGGERKIND)_ACK.i32Code, _ACK.i32Params );
			
			break;
		}
		
		case BattleTriggerClient.BATTLETRIGGERTYPE.Action:
		{
			ProcessTypeAction(	(BattleTriggerClient.ACTIONKIND)_ACK.i32Code, _ACK.i32Params );
			
			break;
		}
		}
	}

	public void ProcessTypeTrigger( BattleTriggerClient.TRIGGERKIND _eTriggerKind, int[] _nParams )
	{
		switch ( _eTriggerKind )
		{			
		case TRIGGERKIND.EventCheck:
			{
				break;
			}
		}
	}

	/// <summary>
	/// The parameter array has a fixed layout per action kind, and the indices read here must
	/// exist. Tutorial uses slots 1 and 2; talk uses 0 to 3; removal uses BUID slot 3 and type slot
	/// 5; camera uses type slot 0 and x, y, z in slots 2 to 4.
	/// </summary>
	public void ProcessTypeAction( BattleTriggerClient.ACTIONKIND _eActionKind, int[] _nParams )
	{
		switch ( _eActionKind )
		{			
		case ACTIONKIND.BattleTutorial:
		{
			int iParam		= _nParams[ 1 ];
			int iParam1		= _nParams[ 2 ];
			
			UI_BattleTutorial pkBaseUI = (UI_BattleTutorial)NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.BATTLE_TUTO_DLG);
			if (null != pkBaseUI)
			{
				pkBaseUI.SetInfo(iParam, iParam1);
			}
			break;
		}

		case ACTIONKIND.TalkBox:
		{
			int iWordKey		= _nParams[ 0 ];	//	WordKey ( 테이블 키 ) 
			int iFaceIndex		= _nParams[ 1 ];
			int iCharKind		= _nParams[ 2 ];
			int iTalkType		= _nParams[ 3 ];

			CPlayer TalkPlayer = null;
			string szNickName = string.Empty;

			TalkPlayer = GetClient().GetPlayerByKind( iCharKind );
			if ( null != TalkPlayer )
			{
				szNickName = TalkPlayer.GetName();
			}
			
			// Talk type 1 does nothing, 2 opens the talk dialog (only when a speaker of that kind
			// exists), and 3 posts the text as a battle system message. Any other type does
			// nothing.
			if ( iTalkType == 1 )
			{}
			else if ( iTalkType == 2 )
			{
				Battle_TalkDlg battletalk = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.BATTLE_TALK_DLG) as Battle_TalkDlg;
				if ( null != battletalk && null != TalkPlayer )
				{
					battletalk.Set( TalkPlayer, szNickName, iFaceIndex, iWordKey );
				}
			}
			else if ( iTalkType == 3 )
			{
				Main_UI_SystemMessage.ADDMessage( NrTSingleton<NrTextMgr>.Instance.GetTextBTE( iWordKey.ToString() ), SYSTEM_MESSAGE_TYPE.BATTLE_TYPE );
			}

			break;	
		}

		case ACTIONKIND.CharRemove:
		{
			short BUID	= (short)_nParams[ 3 ];
			
			int nRemoveType	= _nParams[ 5 ];
			
			CPlayer RemovePlayer = GetClient().GetPlayerByBUID( BUID );
			if ( null != RemovePlayer )
			{
				TsLog.Log( "[BTE] ACTIONKIND_CHARERASE (buid:{0}, type={1})", BUID, nRemoveType );

				// Removal type 0 only marks the character dead. Any other type frees its cells in
				// both the start-position grid and the grid manager and deletes the character. The
				// grid display is refreshed either way.
				if ( nRemoveType == 0 )
				{
					RemovePlayer.SetDead(1);
				}
				else
				{
					/// BattleGrid
					BATTLE_POS_GRID battlegrid = GetClient().GetBattleGrid( RemovePlayer.GetAlly(), RemovePlayer.GetStartPosIndex() );
					if ( null != battlegrid )
					{
						battlegrid.RemoveBUID( (short)(RemovePlayer.GetBUID()) );
					}

					NrGridManager pkGridManager = GetClient().GRID_MANAGER;
					if (null != battlegrid)
					{
						pkGridManager.RemoveBUID(RemovePlayer.GetAlly(), RemovePlayer.GetStartPosIndex(), (short)(RemovePlayer.GetBUID()));
					}
					RemovePlayer.DeletePlayer( true );
				}

				GRID_MANAGER.Init();
				GRID_MANAGER.ActiveAttackGridCanTarget();
			}
			break;
		}
		
		case ACTIONKIND.Camera:
        {
            // Coordinates arrive as integers in hundredths. For example, 150 becomes 1.5. Only
            // type 4 (shake) is acted on; it shakes for SENDTURNENDSTATE_WAIT_TIME seconds with
            // the given offset.
            int _CameraType		= _nParams[ 0 ];		//	CameraType=1:Pan, 2:Tilt, 3:Zoom, 4:Shake
            float fX 			= _nParams[ 2 ] / 100f;	//	X 0.01 단위
            float fY 			= _nParams[ 3 ] / 100f;	//	Y 0.01 단위
            float fZ  			= _nParams[ 4 ] / 100f;   //	Z 0.01 단위
			if (_CameraType == 4 && null != CameraTBS.GetCamera() )
            {
				Vector3 pos = new Vector3( fX, fY, fZ);
				TsLog.Log( "[BTE] ACTIONKIND_CAMERA 4 (pos:{0})", pos );

                CameraTBS.GetCamera().SetAction(CameraTBS.eACTIONTYPE.eACTIONTYPE_CAMERASHAKE, pos, SENDTURNENDSTATE_WAIT_TIME, CameraTBS.eQUAKE.eQUAKE_1);
            }

            break;
        }
		}
	}
	
	/// <summary>
	/// Type 0 deletes effects with the given code. Any other type creates one: on each distinct
	/// player of the start-position grid when nStartPos is 0 or more, filtered by char kind unless
	/// that is 0, or otherwise at the terrain point at fPosX, fPosZ. Type 1 effects never expire. A
	/// missing grid makes it return without creating anything.
	/// </summary>
	public void GS_BATTLE_EVENT_ACTION_EFFECT_NFY( PROTOCOL.GAME.GS_BATTLE_EVENT_ACTION_EFFECT_NFY _Nfy )
	{
		TsLog.Log( "[BTE effect] Enter nAlly:{0}, nStartPos:{1}, CharKind:{2}, pos({3},{4}), Key:{5}, Name:{6}, Type:{7}",
			_Nfy.nAlly,
			_Nfy.nStartPos,
			_Nfy.nCharKind,
			_Nfy.fPosX,
			_Nfy.fPosZ,
			TKString.NEWString(_Nfy.szEffectCode),
			TKString.NEWString(_Nfy.szEffectName),
			_Nfy.nType );
		
		if ( 0 == _Nfy.nType )
		{
			BaseEffectManager.GetInstance().DeleteEffect( TKString.NEWString( _Nfy.szEffectCode ) );
		}
		else
		{
			if ( 0 <= _Nfy.nStartPos )
			{
				// A character covering several cells appears several times in m_veBUID, so BUIDs
				// are collected without duplicates first. That way each player gets the effect
				// once.
				var arr = new System.Collections.ArrayList();
				arr.Clear();
				
				BATTLE_POS_GRID Grid = GetBattleGrid( (eBF_ALLY)_Nfy.nAlly, (short)_Nfy.nStartPos );
				if ( null == Grid )
				{
					return;
				}
				
				for ( int i = 0; i < Grid.m_veBUID.Length; i++ )
				{
					short nBUID = Grid.m_veBUID[i];			
					if ( 0 > nBUID )
					{
						continue;
					}
					
					CPlayer p = GetClient().GetPlayerByBUID( nBUID );				
					if ( null == p )
					{
						continue;
					}
					
					if ( 0 != _Nfy.nCharKind && p.GetCharKindInfo().GetCharKind() != _Nfy.nCharKind )
					{
						continue;
					}

					if ( false == arr.Contains( p.GetBUID() ) )
					{
						arr.Add( p.GetBUID() );
					}
				}
				
				if ( 0 < arr.Count )
				{
					for ( int i = 0; i < arr.Count; i++ )
					{
						CPlayer p = GetClient().GetPlayerByBUID( (int)arr[i] );					
						if ( null == p)
						{
							continue;
						}
						
						TsLog.Log( "[BTE effect] createunit (key: {0} , ally: {1}, player: {2})",
							TKString.NEWString( _Nfy.szEffectCode ),
							p.GetAlly(),
							p.GetCharKindInfo().GetName() );
						
						BaseEffect newEffect = BaseEffectManager.GetInstance().CreateUnit ( p.GetRootGameObject(), TKString.NEWString( _Nfy.szEffectCode ) );
						if ( null != newEffect )
						{
							TsLog.Log( " success [BTE effect] createunit" );
							if ( _Nfy.nType == 1 )
							{								
								newEffect.SetDestroyTime( float.PositiveInfinity );
							}
						}
					}
				}
			}
			else
			{
				Vector3 pt  = new Vector3( _Nfy.fPosX, 0.0f, _Nfy.fPosZ );

				float fSampleHeight = NrTerrain.Instance.SampleHeight(new Vector3(pt.x, 0f, pt.z));
				pt.y = fSampleHeight;

				TsLog.Log( "[BTE effect] createunit (key: {0} , pos: {1})", TKString.NEWString( _Nfy.szEffectCode ), pt );
				BaseEffect newEffect = BaseEffectManager.GetInstance().CreateUnit ( pt, TKString.NEWString( _Nfy.szEffectCode ) );
				if ( null != newEffect )
				{
					TsLog.Log( " success [BTE effect] createunit" );
					if ( _Nfy.nType == 1 )
					{						
						newEffect.SetDestroyTime( float.PositiveInfinity );
					}
				}
			}
		}
	}

	public void StartBattleBG()
	{
		if( m_eBattleRoomType == eBATTLE_ROOMTYPE.BATTLE_TYPE_NORMAL )
		{
			m_fBattleTriggerEventUITime = Time.time + EVENTBG_TIME;
		}
	}

	public bool IsNormalBattle()
	{
		if( eBATTLE_ROOMTYPE.BATTLE_TYPE_NORMAL == GetBattleRoomType() )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Observers only clear the middle stage. Players take the win or lose drama code from the
	/// stored result. When the code is empty, the scenario, opened monster kind and battle result
	/// are passed on instead. SetResultData must have run first for the result struct to hold this
	/// battle's data.
	/// </summary>
	public void EndBattleScene()
	{
		if( IsObserver() )
		{
			NrTSingleton<EvraVexLogic>.Instance.SetClearMiddleStage();
		}
		else
		{
			string strDramaCode = string.Empty;
			if( IsWin() )
			{
				strDramaCode = BattleResultStData.szWinDramaCode;
			}
			else
			{
				strDramaCode = BattleResultStData.szLoseDramaCode;
			}

			if( false == string.IsNullOrEmpty( strDramaCode ) )
			{
				NrTSingleton<NrBattleEnter>.Instance.SetGameDrama( strDramaCode );
			}

			if( string.IsNullOrEmpty( strDramaCode ) )
			{
				NrTSingleton<NrBattleEnter>.Instance.SetScenarioUnique( BattleResultStData.i32ScenarioUnique );
				NrTSingleton<NrBattleEnter>.Instance.SetOpenMonsterKind( BattleResultStData.i32OpenMonsterKind );
				NrTSingleton<NrBattleEnter>.Instance.SetBattleResult( BattleResultStData.BattleResult );
			}

			NrTSingleton<EvraVexLogic>.Instance.SetClearMiddleStage();
		}
	}

	private PROTOCOL.GAME.GS_BATTLE_NEXTSTAGEINFO_ACK m_NextStageInfo;
	private Protocol.Plugin.Define.BATTLE_CAMERAPOS[] m_CameraPos;
	private Protocol.Plugin.Define.BATTLE_GENERAL_MOVEINFO[] m_GeneralMoveInfo;
	private float[] m_fNextStageUpdateTime;

	/// <summary>
	/// Copies the first i16CameraPosNum camera positions and the first i16GeneralNum move entries,
	/// so both arrays must be at least that long. The first step of the sequence is set one second
	/// ahead, and Update then drives UpdateNextStage.
	/// </summary>
	public void SetNextStage( PROTOCOL.GAME.GS_BATTLE_NEXTSTAGEINFO_ACK ACK, Protocol.Plugin.Define.BATTLE_CAMERAPOS[] CameraPos, Protocol.Plugin.Define.BATTLE_GENERAL_MOVEINFO[] AllocInfo )
	{
		if ( null == m_NextStageInfo )
		{
			m_NextStageInfo = new PROTOCOL.GAME.GS_BATTLE_NEXTSTAGEINFO_ACK();
		}

		if ( null == m_fNextStageUpdateTime )
		{
			m_fNextStageUpdateTime = new float[4];
		}

		m_NextStageInfo = ACK;
		m_CameraPos = new Protocol.Plugin.Define.BATTLE_CAMERAPOS[m_NextStageInfo.i16CameraPosNum];
		for ( int i = 0; i < ACK.i16CameraPosNum; ++i )
		{
			m_CameraPos[i] = CameraPos[i];
		}

		m_GeneralMoveInfo = new Protocol.Plugin.Define.BATTLE_GENERAL_MOVEINFO[m_NextStageInfo.i16GeneralNum];
		for( int i = 0; i < ACK.i16GeneralNum; i++ )
		{
			m_GeneralMoveInfo[i] = AllocInfo[i];
		}

		m_fNextStageUpdateTime[ 0 ] = Time.time + 1f;
	}
	
	/// <summary>
	/// Three timed steps, each fired by the first frame after its deadline. Step 0 zooms on my
	/// living players and arms step 1 a second later. Step 1 re-applies each general's current
	/// position and look angle, moves the camera to my front in distance/120 seconds, and arms step
	/// 2 half a second after that. Step 2 arms slot 3 a second later. For example, with a distance
	/// of 240 the move takes 2 s, and step 2 fires 2.5 s after step 1.
	/// </summary>
	public void UpdateNextStage()
	{
		if ( 0.0f < m_fNextStageUpdateTime[ 0 ] && m_fNextStageUpdateTime[ 0 ] < Time.time )
		{
			CPlayer FirstPlayer = GetPlayerMgr().GetMyFirstPlayer();

			if (null != FirstPlayer)
			{
				Vector3 v = GetPlayerMgr().GetCenterPosOfAllMyLivePlayer();
				CameraTBS.GetCamera().SetAction(CameraTBS.eACTIONTYPE.eACTIONTYPE_ZOOMIN, v, Vector3.zero, 0.5f , false );
			}
			
			m_fNextStageUpdateTime[ 0 ] = 0;
			m_fNextStageUpdateTime[ 1 ] = Time.time + 1;
		}

		if( 0.0f < m_fNextStageUpdateTime[ 1 ] && m_fNextStageUpdateTime[ 1 ] < Time.time )
		{
			m_fNextStageUpdateTime[ 1 ] = 0;

			if ( null == m_NextStageInfo )
			{
				return;
			}

			foreach ( Protocol.Plugin.Define.BATTLE_GENERAL_MOVEINFO info in m_GeneralMoveInfo )
			{
				CPlayer player = GetPlayerByBUID( info.i16BUID );

				if ( null == player )
				{
					continue;
				}

				Vector3 pos = player.GetPosition();
				// A player still at the origin is skipped, as not yet placed.
				if ( Vector3.zero == pos )
				{
					continue;
				}
				
				player.SetCurrentPosWithUpdate( pos );
				player.SetLookAngle( m_NextStageInfo.i16LookAngle );
			}

			float fTime = 0.0f;

			CPlayer FirstPlayer = GetPlayerMgr().GetMyFirstPlayer();

			if (null != FirstPlayer)
			{
				/// 현재 시작 카메라 위치에서 향해야 하는 앞전선 카메라 위치
				
				Vector3 vCameraPos = CameraTBS.GetCamera().GetPos();
				Vector3 vFrontPos = GetPlayerMgr().GetCenterPosOfAllMyLivePlayer();
				
				TsLog.LogWarning("UpdateNextStage StartCameraMove 2 : " + vCameraPos.ToString() + vFrontPos.ToString() );
				fTime = Vector3.Distance(vFrontPos, vCameraPos);
				TsLog.LogWarning("UpdateNextStage StartCameraMove 2 : " + fTime );
				fTime = Vector3.Distance(vCameraPos, vFrontPos);
				TsLog.LogWarning("UpdateNextStage StartCameraMove 2 : " + fTime );
				fTime /= 120f;
				
				TsLog.LogWarning("UpdateNextStage StartCameraMove 2 : " + fTime);

				CameraTBS.GetCamera().SetAction( CameraTBS.eACTIONTYPE.eACTIONTYPE_CAMERAMOVE, vFrontPos, Vector3.zero, fTime , false );
			}

			m_fNextStageUpdateTime[ 1 ] = 0;
			m_fNextStageUpdateTime[ 2 ] = Time.time + fTime + 0.5f;
		}

		if ( 0.0f < m_fNextStageUpdateTime[ 2 ] && m_fNextStageUpdateTime[ 2 ] < Time.time )
		{
			m_fNextStageUpdateTime[ 2 ] = 0.0f;
			m_fNextStageUpdateTime[ 3 ] = Time.time + 1f;
		}
	}

	/// <summary>
	/// Sets Unity's global time scale, which affects every scaled timer, including the Time.time
	/// deadlines used here.
	/// </summary>
	public void SetTimeScale(float fTimeScale)
	{
		Time.timeScale = fTimeScale;
	}

	bool m_bBattleShow = false;
	float[] m_fBattleShowUpdateTime = null;

	private enum eNEXTSTAGE_STATE
	{
		eNEXTSTAGE_STATE_1,
		eNEXTSTAGE_STATE_2,
		eNEXTSTAGE_STATE_3,
		eNEXTSTAGE_STATE_4,
		eNEXTSTAGE_STATE_MAX
	};
	eNEXTSTAGE_STATE m_eBattleShowState = eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_1;
	int m_iBattleShowBUID   = -1;

	/// <summary>
	/// Slows one character down and then speeds it back up. Speeds of 0.4, 0.6, 0.8 and 1.0 are
	/// applied at 1, 2, 3 and 4 seconds from now. Calling again restarts the sequence for the new
	/// BUID.
	/// </summary>
	public void StartBattleShow( int iBUID )
	{
		m_bBattleShow = true;

		if ( null == m_fBattleShowUpdateTime )
		{
			m_fBattleShowUpdateTime = new float[4];
		}

		m_fBattleShowUpdateTime[ 0 ] = Time.time + 1f;
		m_fBattleShowUpdateTime[ 1 ] = Time.time + 2f;
		m_fBattleShowUpdateTime[ 2 ] = Time.time + 3f;
		m_fBattleShowUpdateTime[ 3 ] = Time.time + 4f;
		m_eBattleShowState = eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_1;

		m_iBattleShowBUID = iBUID;
	}

	public void UpdateBattleShow()
	{
		if ( false == m_bBattleShow )
		{
			return;
		}

		// The current state doubles as the index into the deadline array. After the fourth step
		// UpdateBattleShowSub turns the show off, so the index that was moved past the last slot
		// is never read.
		if ( Time.time > m_fBattleShowUpdateTime[ (int)m_eBattleShowState ] )
		{
			m_fBattleShowUpdateTime[ (int)m_eBattleShowState ] = 0.0f;
			UpdateBattleShowSub();
			m_eBattleShowState = (eNEXTSTAGE_STATE)((int)m_eBattleShowState + 1);

		}
	}

	public void UpdateBattleShowSub()
	{
		switch ( m_eBattleShowState )
		{
		case eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_1:
		{
			CPlayer a = GetPlayerByBUID( m_iBattleShowBUID );
			if ( null != a )
			{
				a.SetAnimationSpeed( 0.4f );
			}

			break;
		}

		case eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_2:
		{
			CPlayer a = GetPlayerByBUID( m_iBattleShowBUID );
			if ( null != a )
			{
				a.SetAnimationSpeed( 0.6f );
			}

			break;
		}

		case eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_3:
		{
			CPlayer a = GetPlayerByBUID( m_iBattleShowBUID );
			if ( null != a )
			{
				a.SetAnimationSpeed( 0.8f );
			}

			break;
		}

		case eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_4:
		{
			CPlayer a = GetPlayerByBUID( m_iBattleShowBUID );
			if ( null != a )
			{
				a.SetAnimationSpeed( 1.0f );
			}

			m_bBattleShow = false;
			m_iBattleShowBUID = -1;
			m_eBattleShowState = eNEXTSTAGE_STATE.eNEXTSTAGE_STATE_1;

			break;
		}
		}
	}

	public eBATTLE_DIRECTION GetCameraPosFromMapPos( int iPos )
	{
		eBATTLE_DIRECTION e = eBATTLE_DIRECTION.E;

		return e;
	}

	/// <summary>
	/// Returns which quadrant around the centre the point lies in. Because of the order of the
	/// tests, points on a boundary go to the lowest index. For example, a point equal to the centre
	/// returns 0, and (5, 2) around (3, 3) returns 1. The -1 result is only reachable with NaN
	/// coordinates.
	/// </summary>
	public int GetQuadIndex( Vector2 vPos, Vector2 vCenter )
	{
		if ( vPos.x <= vCenter.x && vPos.y <= vCenter.y )						return 0;
		if ( vPos.x >= vCenter.x && vPos.y <= vCenter.y )						return 1;
		if ( vPos.x <= vCenter.x && vPos.y >= vCenter.y )						return 2;
		if ( vPos.x >= vCenter.x && vPos.y >= vCenter.y )						return 3;

		return -1;
	}

	/// <summary>
	/// The centre is half of v2. For example, v2 = (10, 8) gives (5, 4), and v1 = (7, 2) lies in
	/// quadrant 1, which gives E.
	/// </summary>
	public eBATTLE_DIRECTION QuadOne( Vector2 v1, Vector2 v2 )
	{
		Vector2 vCenter = new Vector2( v2.x / 2, v2.y / 2 );
		int iIndex = GetQuadIndex( v1, vCenter );
		TsLog.Log( "QuadOne : " + iIndex );
		switch ( iIndex )
		{
		case 0: return eBATTLE_DIRECTION.W;
		case 1: return eBATTLE_DIRECTION.E;
		case 2: return eBATTLE_DIRECTION.S;
		case 3: return eBATTLE_DIRECTION.W;
		}

		return eBATTLE_DIRECTION.W;
	}

	public eBATTLE_DIRECTION QuadTwo( Vector2 v1, Vector2 v2 )
	{
		Vector2 center = new Vector2( v2.x + v2.x / 2, v2.y - v2.y / 2 );
		int iIndex = GetQuadIndex( v1, center );
		TsLog.Log( "QuadTwo : " + iIndex );
		switch ( iIndex )
		{
		case 0: return eBATTLE_DIRECTION.E;
		case 1: return eBATTLE_DIRECTION.N;
		case 2: return eBATTLE_DIRECTION.N;
		case 3: return eBATTLE_DIRECTION.NW;
		}

		return eBATTLE_DIRECTION.N;
	}

	public eBATTLE_DIRECTION QuadThree( Vector2 v1, Vector2 v2 )
	{
		Vector2 center = new Vector2( v2.x - v2.x / 2, v2.y + v2.y / 2 );
		int iIndex = GetQuadIndex( v1, center );
		TsLog.Log( "QuadThree : " + iIndex );
		switch ( iIndex )
		{
		case 0: return eBATTLE_DIRECTION.S;
		case 1: return eBATTLE_DIRECTION.SE;
		case 2: return eBATTLE_DIRECTION.SE;
		case 3: return eBATTLE_DIRECTION.NE;
		}

		return eBATTLE_DIRECTION.SE;
	}

	public eBATTLE_DIRECTION QuadFour( Vector2 v1, Vector2 v2 )
	{
		Vector2 center = new Vector2( v2.x + v2.x / 2, v2.y + v2.y / 2 );
		int iIndex = GetQuadIndex( v1, center );
		TsLog.Log( "QuadFour : " + iIndex );
		switch ( iIndex )
		{
		case 0: return eBATTLE_DIRECTION.SW;
		case 1: return eBATTLE_DIRECTION.NW;
		case 2: return eBATTLE_DIRECTION.NE;
		case 3: return eBATTLE_DIRECTION.SW;
		}

		return eBATTLE_DIRECTION.SW;
	}

	public void CountDownCameraPosChange( int iCountDown )
	{
		switch ( iCountDown )
		{
		case 5:
		{
			CPlayer Player = GetPlayerMgr().GetMyFirstPlayer();
			if ( null == Player )
			{
				Player = GetPlayerMgr().GetFirstPlayer();
			}

			if ( null != Player )
			{
				CameraTBS.GetCamera().SetMovePos( Player.GetPosition() );
			}

			Quaternion temp = CameraTBS.GetCamera().GetRotation();
			Vector3 v = temp.eulerAngles;
			v.y = -45;	///NW
			CameraTBS.GetCamera().SetEulerAngle( v );
			break;
		}

		case 4:
		{
			CPlayer Player = GetPlayerMgr().GetMyFirstPlayer();
			if ( null == Player )
			{
				Player = GetPlayerMgr().GetFirstPlayer();
			}

			if ( null != Player )
			{
				CameraTBS.GetCamera().SetMovePos( Player.GetPosition() );
			}

			Quaternion temp = CameraTBS.GetCamera().GetRotation();
			Vector3 v = temp.eulerAngles;
			v.y = 0;	///N
			CameraTBS.GetCamera().SetEulerAngle( v );
			break;
		}

		case 3:
		{
			CPlayer Player = GetPlayerMgr().GetMyFirstPlayer();
			if ( null == Player )
			{
				Player = GetPlayerMgr().GetFirstPlayer();
			}

			if ( null != Player )
			{
				CameraTBS.GetCamera().SetMovePos( Player.GetPosition() );
			}

			Quaternion temp = CameraTBS.GetCamera().GetRotation();
			Vector3 v = temp.eulerAngles;
			v.y = 45;	///NE
			CameraTBS.GetCamera().SetEulerAngle( v );
			break;
		}

		case 2:
		{
			CPlayer Player = GetPlayerMgr().GetMyFirstPlayer();
			if ( null == Player )
			{
				Player = GetPlayerMgr().GetFirstPlayer();
			}

			if ( null != Player )
			{
				CameraTBS.GetCamera().SetMovePos( Player.GetPosition() );
			}

			Quaternion temp = CameraTBS.GetCamera().GetRotation();
			Vector3 v = temp.eulerAngles;
			v.y = 180;	///S
			CameraTBS.GetCamera().SetEulerAngle( v );
			break;
		}

		case 1:
		{
			CPlayer Player = GetPlayerMgr().GetMyFirstPlayer();
			if ( null == Player )
			{
				Player = GetPlayerMgr().GetFirstPlayer();
			}

			if ( null != Player )
			{
				CameraTBS.GetCamera().SetMovePos( Player.GetPosition() );
			}

			Quaternion temp = CameraTBS.GetCamera().GetRotation();
			Vector3 v = temp.eulerAngles;
			v.y = 0;	///N
			CameraTBS.GetCamera().SetEulerAngle( v );
			break;
		}
		}
	}

	private int m_iRebirthCount = 3;
	public void SetRebirthCount(int iRebirthCount)
	{
		m_iRebirthCount = iRebirthCount;
	}

	public int GetRebirthCount()
	{
		return m_iRebirthCount;
	}

	private int m_iBalanceKind = 0;
	public void SetBalanceKind(int iBalanceKind)
	{
		m_iBalanceKind = iBalanceKind;
	}

	public int GetBalanceKind()
	{
		return m_iBalanceKind;
	}

	/// <summary>
	/// Any positive balance kind counts as fair mode; 0 and negative values do not.
	/// </summary>
	public bool IsFairMode()
	{
		if ( 0 < m_iBalanceKind )
		{
			return true;
		}
		return false;
	}

	private bool m_bBattleRepeat = false;
	public void SetBattleRepeat( bool bRepeat )
	{
		m_bBattleRepeat = bRepeat;
	}

	public bool GetBattleRepeat()
	{
		return m_bBattleRepeat;
	}

	private eUSERAITYPE m_eUserAIType;
	public void SetUserAIType( eUSERAITYPE eUserAIType )
	{
		m_eUserAIType = eUserAIType;
	}
	public eUSERAITYPE GetUserAIType()
	{
		return m_eUserAIType;
	}

	public void DeleteStartAllyGameObject()
	{
		UnityEngine.Object.Destroy( m_StartAlly );
	}

	public void StartCameraPos()
	{
		CameraController.IsiTweenMoveSet = false;
		CameraTBS StageCam = CameraTBS.GetCamera();
		StageCam.StartCameraPos();
		StageCam.SetCameraMoveRect();
	}
	
	public void UpdateMyGeneral()
	{
	}

	public void UpdateMyGeneral(CPlayer MovePlayer)
    {
    }

	/// <summary>
	/// When the touch-item deadline passes it is cleared, so the notice is posted at most once per
	/// deadline, and only for items that were not mine.
	/// </summary>
	public void UpdateEtcTimer()
	{
		if ( 0 < m_fShowTouchItemNfyTime && Time.time >= m_fShowTouchItemNfyTime )
		{
			m_fShowTouchItemNfyTime = 0f;
			if( !m_bShowTouchItemNfyMyItem )
			{
				string strNotify = NrTSingleton<TableText>.Instance.GetText("Notify", "2217");
				Main_UI_SystemMessage.ADDMessage(strNotify, SYSTEM_MESSAGE_TYPE.NORMAL_TYPE);
			}
		}
	}

	public void SetShowTimeAttack( bool bShow )
	{
		m_bShowTimeAttack = bShow;
	}

	public bool GetShowTimeAttack()
	{
		return m_bShowTimeAttack;
	}
	
	bool m_bShowTimeAttack = false;

	public bool IsObserver()
	{
		return bObserver;
	}
	
	public void SetObserver( bool Observer )
	{
		bObserver = Observer;
	}

	private bool m_bRelogin = false;

	#region GS_BATTLE_READY_NFY

	public void Ready( byte iStart )
	{
		GS_BATTLE_READY_NFY( iStart );
	}

	#endregion

	#region OBSERVER, HANDLER

	/// <summary>
	/// Kind 998 matches the first player whose char kind is below 20; any other kind must match
	/// exactly. The search follows PlayerMap's enumeration order, so with several matches which one
	/// is returned is not fixed.
	/// </summary>
	public CPlayer GetPlayerByKind( int iKind )
	{
		foreach ( CPlayer pkCPlayer in PlayerMap.Values )
		{
			if ( null == pkCPlayer )
			{
				continue;
			}

			if ( 998 == iKind )
			{
				// 주인공 탑승, 하차 관련 체크
				if ( pkCPlayer.GetCharInfo().GetCharKindInfo().CHARKIND < 20 )
				{
					return pkCPlayer;
				}
			}
			else
			{
				if ( iKind == pkCPlayer.GetCharInfo().GetCharKindInfo().CHARKIND )
				{
					return pkCPlayer;
				}
			}
		}

		return null;
	}

	public CPlayer GetHeroPlayer()
	{
		foreach ( CPlayer pkCPlayer in PlayerMap.Values )
		{
			if ( null == pkCPlayer )
			{
				continue;
			}
			
			/// 주인공 탑승, 하차 관련 체크
			if ( pkCPlayer.GetCharInfo().GetCharKindInfo().CHARKIND < 20 )
			{
				return pkCPlayer;
			}
		}
		
		return null;
	}

	public CPlayer GetPlayerByCharUnique( short CharUnique )
	{
		foreach ( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			if ( pair.Value.GetCharInfo().GetCharUnique() == CharUnique )
				return pair.Value;
		}
		
		return null;
	}

	public CPlayer GetPlayerByAllyCharKind( eBF_ALLY eBFAlly, int iCharKind )
	{
		foreach ( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			if (  pair.Value.GetAlly() != eBFAlly )
				continue;
			
			if (  pair.Value.GetCharInfo().GetCharKind() != iCharKind )
				continue;
			
			return pair.Value;
		}
		
		return null;
	}
	
	public CPlayer GetPlayerByCharUniqueCharKind( short CharUnique, int iCharKind )
	{
		foreach ( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			if ( pair.Value.GetCharInfo().GetCharUnique() == CharUnique && pair.Value.GetCharInfo().GetCharKind() == iCharKind )
				return pair.Value;
		}
		
		return null;
	}

	/// <summary>
	/// Only reserves the turn end on each player locally; nothing is sent to the server.
	/// </summary>
	public void AllCharTurnEndOnlyClient()
	{
		foreach ( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			CPlayer pkCPlayer = pair.Value;
			pkCPlayer.SetTurnEndReservation( true );
		}
	}
	#endregion
	

	public void SetBattleRoomType( sbyte BattleRoomType )
	{
		m_eBattleRoomType = (eBATTLE_ROOMTYPE)BattleRoomType;
	}

	public eBATTLE_ROOMTYPE GetBattleRoomType()
	{
		return m_eBattleRoomType;
	}

	public bool IsLeagueRoomType()
	{
		return false;
	}
	
	public void SetReplay( bool bReplay )
	{
	}

	public void SetScenarioUnique( int iScenarioUnique )
	{
		m_iBattleScenarioUnique = iScenarioUnique;
	}

	public int GetScenarioUnique()
	{
		return m_iBattleScenarioUnique;
	}
	
	/// <summary>
	/// Only keys already in the map are counted; unknown orders are dropped without being added.
	/// </summary>
	public void SetPacketCount( string Order )
	{
		if( PacketCountMAP.ContainsKey( Order ) )
        {
			PacketCountMAP[ Order ]++;
        }
	}

	public void MakeAllCharChatFromKind( int iKind, string szName, int iTextIndex, float fShowtime, bool bDeadActive )
	{
	}

    public void SetIntrusionMonster(bool bIntrusionMonster)
    {
    }

    public eBF_ALLY GetMyAlly()
    {
        return MyAlly;
    }

    public System.Collections.IDictionaryEnumerator GetPlayerList()
    {
        return (System.Collections.IDictionaryEnumerator)PlayerMap.GetEnumerator();
    }

    public int GetPlayerCount()
    {
        return PlayerMap.Count;
    }

    public void SoundPlayIntrusion(string domainKey, string categoryKey, string audioKey)
    {
        NrSound.ImmedatePlay(domainKey, categoryKey, audioKey);
    }

    /// <summary>
    /// Stops at the first player whose base char unique matches. It returns whether that player is
    /// on my side; a later match on another side is never looked at.
    /// </summary>
    public bool IsMyAllyChar(int iBaseCharUnique)
    {
        foreach (KeyValuePair<int, CPlayer> pair in PlayerMap)
        {
            CPlayer pkCPlayer = pair.Value;
            if (null == pkCPlayer)
            {
                continue;
            }

            if (pkCPlayer.GetCharInfo().GetBase().GetCharUnique() == iBaseCharUnique)
            {
                if (GetMyAlly() == pkCPlayer.GetAlly())
                {
                    return true;
                }

                return false;
            }
        }
        return false;
    }

	private string m_strPartNotifyMessage = "";
	public void SetPartNotifyMessage( string strPartNotifyMessage )
	{
		m_strPartNotifyMessage = strPartNotifyMessage;
	}

	public string GetPartNotifyMessage()
	{
		return m_strPartNotifyMessage;
	}

	public void CurrentOrderBattleMiniMapShow()
	{
	}

	/// <summary>
	/// Returns early outside STATE_GAME, for observers, and when my manager is missing.
	/// </summary>
	public void CheckMyGeneralAllDeath()
    {
		if ( GameState != eClientState.STATE_GAME )
		{
			return;
		}

		if ( IsObserver() )/// 관전
		{
			return;
		}

		CPlayerManager pkCPlayerMgr = GetPlayerMgr( GetMyAlly() );
		if ( null == pkCPlayerMgr )
		{
			return;
		}
	}

    public void ShowBattleCharScale()
    {
        foreach (KeyValuePair<int, CPlayer> pair in PlayerMap)
        {
            CPlayer pkCPlayer = pair.Value;
            // Uses Unity's object truth test, so players whose objects have been destroyed are
            // skipped along with nulls.
            if (false == pkCPlayer)
            {
                continue;
            }

            pkCPlayer.ShowBattleCharScale();
        }
    }

    public void SetCameraCellPos(int iCameraCellPos)
    {
    }

	private static Dictionary< int, int> m_CommandAttackOrder = new Dictionary<int, int>();
	/// <summary>
	/// Only the first ally stored for an order unique is kept. IsCommandAttackComplete then looks
	/// at the unique alone; its ally argument is not compared.
	/// </summary>
	public void SetCommandAttackOrderUnique( int iOrderUnique, int iAlly )
	{
		if( false == m_CommandAttackOrder.ContainsKey(iOrderUnique) )
		{
			m_CommandAttackOrder.Add( iOrderUnique, iAlly );
		}
	}

	public bool IsCommandAttackComplete( int iOrderUnique, int iAlly )
	{
		if( m_CommandAttackOrder.ContainsKey( iOrderUnique ) )
		{
			return true;
		}

		return false;
	}

	private static Queue<GameItem> m_BonusItemQ = new Queue<GameItem>();
	/// <summary>
	/// Items with a non-positive id or count are dropped. _ExtraCount is not used.
	/// </summary>
	public void PushBonusItemEnQueue( GameItem item, long _ExtraCount )
	{
		if ( item.m_lID <= 0L || item.m_nNum <= 0 )
		{
			return;
		}

		m_BonusItemQ.Enqueue( item );
	}
	
	public void ProcessBonusItem()
	{
	}

	/// <summary>
	/// When neither side has an active turn, every manager in the map is told to delete its cursor,
	/// not only the two sides.
	/// </summary>
	public void DeleteCursorChar( bool bDelete )
	{
		CPlayerManager pkCPlayerMgr;

		if (GetPlayerMgr().IsActiveTurn())
		{
			pkCPlayerMgr = GetPlayerMgr();
		}
		else if ( GetEnemyMgr().IsActiveTurn() )
		{
			pkCPlayerMgr = GetEnemyMgr();
		}
		else
		{
			foreach( KeyValuePair< eBF_ALLY, CPlayerManager > pair in PlayerMgrMap )
			{
				pkCPlayerMgr = pair.Value;
				if ( null != pkCPlayerMgr )
				{
					pkCPlayerMgr.DeleteCursorUnit( bDelete );
				}
			}

			return;
		}

		if ( null != pkCPlayerMgr )
		{
			pkCPlayerMgr.DeleteCursorUnit( bDelete );
		}
	}

	/// <summary>
	/// Move time is distance / 300, capped at 1.2 seconds, and a zero distance gives 0.1. For
	/// example, 150 gives 0.5 and 600 gives 1.2; a distance of 15 gives 0.05, since only zero is
	/// raised to 0.1.
	/// </summary>
	public float GetCameraAutoMoveTime( Vector2 v1, Vector2 v2 )
	{
		float fDistance = Vector2.Distance(v1, v2);
		float f = fDistance / 300.0f;
		if ( f <= 0f )
		{
			f = 0.1f;
		}

		if ( f > 1.2f )
		{
			f = 1.2f;
		}

		return f;
	}

	/// <summary>
	/// The world-space version divides by 100 instead, with the same limits. For example, 50 units
	/// gives 0.5 seconds.
	/// </summary>
	public float GetCameraAutoMoveTime( Vector3 v1, Vector3 v2 )
	{
		float fDistance = Vector3.Distance(v1, v2);
		float f = fDistance / 100.0f;
		if ( f <= 0f )
		{
			f = 0.1f;
		}
		
		if ( f > 1.2f )
		{
			f = 1.2f;
		}
		
		return f;
	}

	public Vector2 GetScreenPos( Vector3 vPos )
	{
		Vector3 vPosEZ = Vector3.zero;
		vPosEZ = vPos;
		vPosEZ = BaseGUI.WorldToEZ( vPosEZ );
		Vector2 v = new Vector2( vPosEZ.x, vPosEZ.y );
		return v;
	}

	/// <summary>
	/// Keeps up to five non-negative indices from the packet, in order. The stored array is
	/// replaced only when at least one is valid, so a packet with none keeps the earlier array for
	/// LoadBattleBGM.
	/// </summary>
	public void SetLoadBGM( PROTOCOL.GAME.GS_BATTLE_FIELD_INFO_NFY _InfoACK )
	{
		BGMIndex.Clear();

		for( int i = 0; i < 5; ++i )
		{
			if( 0 > _InfoACK.i16BGMIndex[ i ] )
			{
				continue;
			}

			BGMIndex.Add( (int)_InfoACK.i16BGMIndex[ i ] );
			TsLog.Log( "SetLoadBGM() : " + _InfoACK.i16BGMIndex[ i ].ToString() );
		}

		if( 0 < BGMIndex.Count )
		{
			m_iBGMIndex = BGMIndex.ToArray();
		}

		TsLog.Log( "SetLoadBGM() m_iStartBGMIndex : " + m_iStartBGMIndex.ToString() );
	}

	/// <summary>
	/// Picks the notice text for the four known control types and posts it when one was found. The
	/// matching voice line is then requested, and unknown types do nothing.
	/// </summary>
	public void ChangeAIControlType( PROTOCOL.GAME.GS_BATTLE_AICONTROLTYPE_ACK ACK )
	{
		string strNotify = string.Empty;

		switch( (eAICONTROLTYPE)ACK.i8Type )
		{
		case eAICONTROLTYPE.eACT_GUARD:
			strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify( "2155" );
			break;

		case eAICONTROLTYPE.eACT_CAPTURE:
			strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify( "2156" );
			break;

		case eAICONTROLTYPE.eACT_ATTACK:
			strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify( "2185" );
			break;

		case eAICONTROLTYPE.eACT_ANNIHILATION:
			strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify( "2157" );
			break;
		}

		if( string.Empty != strNotify )
		{
			Main_UI_SystemMessage.ADDMessage( strNotify, SYSTEM_MESSAGE_TYPE.NORMAL_TYPE );
		}

		ChangeAIControlTypeSound( (eAICONTROLTYPE)ACK.i8Type );
	}

	/// <summary>
	/// Any body style except the female one counts as male, including an unset value.
	/// </summary>
	public bool IsMyCharMale()
	{
		bool bMale = true;
		Protocol.Plugin.Define.eCHAR_BODYSTYLE eBodyStyle = (Protocol.Plugin.Define.eCHAR_BODYSTYLE)NrTSingleton<NrCharacterManager>.Instance.GetBasePartData( Protocol.Plugin.Define.eCHAR_BASEPART.eCBP_BODYSTYLE );
		if( Protocol.Plugin.Define.eCHAR_BODYSTYLE.eCBS_FEMALE == eBodyStyle )
		{
			bMale = false;
		}
		return bMale;
	}

	public void ChangeAIControlTypeSound( eAICONTROLTYPE eAIControlType )
	{
		bool bMale = IsMyCharMale();
		string strAudioKey = string.Empty;

		switch( eAIControlType )
		{
		case eAICONTROLTYPE.eACT_GUARD:
			strAudioKey = bMale ? "LORD_GUARD_MALE" : "LORD_GUARD_FEMALE";
			break;

		case eAICONTROLTYPE.eACT_CAPTURE:
			strAudioKey = bMale ? "CATAPULT_CAPTURE_MALE" : "CATAPULT_CAPTURE_FEMALE";
			break;

		case eAICONTROLTYPE.eACT_ATTACK:
			strAudioKey = bMale ? "GATEWAY_ATTACK_MALE" : "GATEWAY_ATTACK_FEMALE";
			break;

		case eAICONTROLTYPE.eACT_ANNIHILATION:
			strAudioKey = bMale ? "ENEMY_ANNIHILATION_MALE" : "ENEMY_ANNIHILATION_FEMALE";
			break;
		}

		if( string.Empty != strAudioKey )
		{
			NrSound.ImmedatePlay( "UI_SFX", "MILITARY_WAR", strAudioKey );
		}
	}

	public void SetResultSound( bool bWin )
	{
		bool bMale = IsMyCharMale();
		string strAudioKey = string.Empty;

		if( bWin )
		{
			strAudioKey = bMale ? "VICTORY_MALE" : "VICTORY_FEMALE";
		}
		else
		{
			strAudioKey = bMale ? "DEFEAT_MALE" : "DEFEAT_FEMALE";
		}

		if( string.Empty != strAudioKey )
		{
			NrSound.ImmedatePlay( "UI_SFX", "MILITARY_WAR", strAudioKey );
		}
	}

	public void SetLearnSound()
	{
		bool bMale = IsMyCharMale();
		string strAudioKey = bMale ? "GENERAL_LEARN_MALE" : "GENERAL_LEARN_FEMALE";

		if( string.Empty != strAudioKey )
		{
			NrSound.ImmedatePlay( "UI_SFX", "MILITARY_WAR", strAudioKey );
		}
	}

	public static void ShakeCloseItem()
	{
	}

	/// <summary>
	/// Moves the player from the old side's index list to the new side's manager after changing its
	/// side and refreshing its name. Flags are shown when the player joins my side and removed
	/// otherwise, except on iPhone or when iUseFlag is 0 or less. Unknown BUIDs are ignored.
	/// </summary>
	public void ChangeAlly( eBF_ALLY eOldBFAlly, int iTargetCharKind, eBF_ALLY eChangeBFAlly, int iUseFlag, int iBUID )
	{
		CPlayer pkPlayer = GetPlayerByBUID( iBUID );
		if( null == pkPlayer )
		{
			return;
		}

		if( false == TsPlatform.IsIPhone && 0 < iUseFlag )
		{
			if( eChangeBFAlly == GetMyAlly() )
			{
				pkPlayer.ShowFlag();
			}
			else
			{
				pkPlayer.DeleteFlag();
			}
		}

		pkPlayer.ChangeAlly( eChangeBFAlly );
		pkPlayer.RefreshCharName();

		CPlayerManager pkMgr = GetPlayerMgr( eOldBFAlly );
		if( null != pkMgr )
		{
			pkMgr.RemovePlayerInIndexList( pkPlayer );
		}

		pkMgr = GetPlayerMgr( eChangeBFAlly );
		if( null != pkMgr )
		{
			pkMgr.AddPlayer( pkPlayer );
		}
	}

	public bool IsTriggerCharKind( int iCharKind )
	{
		for( int i = 0; i < m_TriggerCharKind.Length; ++i )
		{
			if( m_TriggerCharKind[ i ] == iCharKind )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A trigger kind picks my player at the same index as the kind's slot in m_TriggerCharKind;
	/// for example, the kind in slot 2 gives my third player. Any other kind falls back to
	/// GetPlayerByKind.
	/// </summary>
	public CPlayer GetTalkPlayer( int iCharKind )
	{
		if( IsTriggerCharKind( iCharKind ) )
		{
			for( int i = 0; i < m_TriggerCharKind.Length; ++i )
			{
				if( m_TriggerCharKind[ i ] == iCharKind )
				{
					return GetPlayerMgr().GetMyPlayerUsingIndex( i );
				}
			}
		}

		return GetPlayerByKind( iCharKind );
	}

	public void AddSelectStartPos( PROTOCOL.GAME.GS_BATTLE_SELECTSTARTPOS_INFO_ACK ACK, Protocol.Plugin.Define.SELECTSTARTPOS[] SelectStartPos )
	{
		for( int i = 0; i < ACK.i8SelectStartPosNum; ++i )
		{
			CSelectStartPos pkStartPos = new CSelectStartPos();
			pkStartPos.m_i16Pos = SelectStartPos[ i ].m_i16Pos;
			pkStartPos.m_i16LookAngle = SelectStartPos[ i ].m_i16LookAngle;
			pkStartPos.m_strEffectCode = TKString.NEWString( SelectStartPos[ i ].m_strEffectCode );
			m_SelectStartPosList.Add( pkStartPos );
		}
	}

	public void CreateSelectStartPosEffect()
	{
	}

	/// <summary>
	/// Returns the last entry whose position equals the cell. With no match it returns a fresh
	/// entry whose m_i16Pos is -1, never null.
	/// </summary>
	public CSelectStartPos GetSelectStartPos( short i16CellIndex )
	{
		CSelectStartPos pkResult = new CSelectStartPos();
		pkResult.m_i16Pos = -1;

		foreach( CSelectStartPos pkStartPos in m_SelectStartPosList )
		{
			if( pkStartPos.m_i16Pos == i16CellIndex )
			{
				pkResult = pkStartPos;
			}
		}

		return pkResult;
	}

	public bool IsMyApply( int i32CharKind )
	{
		return GetPlayerMgr().IsMyApply( i32CharKind );
	}

	public void SetReserveEffect( eBF_ALLY eBFAlly, int iCharKind, string strEffect )
	{
		CShowEffect pkShowEffect = new CShowEffect();
		pkShowEffect.m_eBFAlly = eBFAlly;
		pkShowEffect.m_iCharKind = iCharKind;
		pkShowEffect.m_strEffectKey = strEffect;
		m_ShowEffect.Add( pkShowEffect );
	}

	/// <summary>
	/// Creates at most one queued effect per frame. The first entry whose character exists and is
	/// ready to play is used, then removed. The method returns at once, so the foreach never
	/// continues over the changed list. Entries still waiting stay queued for later frames.
	/// </summary>
	public void UpdateShowEffect()
	{
		if( 0 >= m_ShowEffect.Count )
		{
			return;
		}

		CPlayer pkPlayer = null;
		foreach( CShowEffect pkShowEffect in m_ShowEffect )
		{
			pkPlayer = GetPlayerByAllyCharKind( pkShowEffect.m_eBFAlly, pkShowEffect.m_iCharKind );
			if( null == pkPlayer )
			{
				continue;
			}

			if( false == pkPlayer.GetReadyToPlay() )
			{
				continue;
			}

			GameObject goRoot = pkPlayer.GetCharInfo().GetGeneral().Get3DGraphicData().GetRootGameObject();
			if( null != goRoot )
			{
				BaseEffectManager.GetInstance().CreateUnit( goRoot, pkShowEffect.m_strEffectKey );
			}

			// The entry is removed even when the root object is null, in which case no effect is
			// created.
			m_ShowEffect.Remove( pkShowEffect );
			return;
		}
	}

	/// <summary>
	/// Plays the player-turn or enemy-turn coin effect at screen centre, depending on which side
	/// starts, and reports load completion when it finishes. If StartAlly matches neither side, the
	/// effect key stays empty. When the effect cannot be created, completion is reported at once.
	/// </summary>
	public void ForceShowCoinEffect()
	{
		if( m_bStart )
		{
			SendLoadCompleted();
			return;
		}

		string strEffectKey = string.Empty;
		if( StartAlly == MyAlly )
		{
			strEffectKey = "ef_playerturn_ui";
			GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipForSystem", "UI_SFX", "BATTLE", "MYTURN" );
		}
		else if( StartAlly == EnemyAlly )
		{
			strEffectKey = "ef_enemyturn_ui";
			GameMessage.MsgHandler.Handle( "Sound_RequestAudioClipForSystem", "UI_SFX", "BATTLE", "YOURTURN" );
		}

		if( null == m_StartAlly )
		{
			m_StartAlly = new GameObject( "BF_FIRST_COIN" );
			NrEffectRoot.AddRoot( m_StartAlly );
		}

		Transform offsetTransform = m_StartAlly.transform;
		offsetTransform.position = new Vector3( NrScreen.width / 2f, -NrScreen.height / 2f, 325f );

		BaseEffect newEffect = BaseEffectManager.GetInstance().CreateUnit( m_StartAlly, strEffectKey, SENDTURNENDSTATE_WAIT_TIME );
		if( null != newEffect )
		{
			newEffect.Finish = new System.Action( SendLoadCompleted );
		}
		else
		{
			SendLoadCompleted();
		}
	}

	public void SendLoadCompleted()
	{
		GS_BATTLE_LOAD_COMPLETED_NFY( 0 );
	}

	public void SetOwnerName( string strOwnerName )
	{
		m_strOwnerName = strOwnerName;
	}

	public string GetOwnerName()
	{
		return m_strOwnerName;
	}

	public void SetPVPBattleRetreat( int iBUID )
	{
		CRetreatInfo pkRetreatInfo = new CRetreatInfo();
		m_RetreatInfo.Add( iBUID, pkRetreatInfo );
	}

	public void DeleteRetreatInfo( int iBUID )
	{
		m_RetreatInfo.Remove( iBUID );
	}

	public bool IsRetreatInfo( int iBUID )
	{
		if( m_RetreatInfo.ContainsKey( iBUID ) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scenario 100001 also shows a message box. When m_bShowUI is false it stops there. Otherwise
	/// it shows the control form for the room type (not to observers), the time attack form when a
	/// time quest is active off the union world server, and the observer notice. In normal rooms
	/// whose summon level reaches my level it shows the summon button. It ends by running my
	/// manager's first initialisation.
	/// </summary>
	public void ShowBattleDLG()
	{
		if( 100001 == m_iBattleScenarioUnique )
		{
			string strTitle = NrTSingleton<TableText>.Instance.GetText( "Interface", "1351" );
			string strMessage = NrTSingleton<TableText>.Instance.GetText( "MessageBox", "560" );
			string strOK = NrTSingleton<TableText>.Instance.GetTextByInterface( "1252" );
			MsgBoxUI pkMsgBox = MsgBoxUI.Create( strTitle, strMessage );
			pkMsgBox.SetButtonOKText( strOK );
		}

		if( false == m_bShowUI )
		{
			return;
		}

		if( false == IsObserver() )
		{
			if( eBATTLE_ROOMTYPE.BATTLE_TYPE_PLUNDER == BattleRoomtype )
			{
				BaseGUIBehaviour.ShowFormUI( G_ID.BATTLE_CONTROLL2_DLG );
			}
			else
			{
				BaseGUIBehaviour.ShowFormUI( G_ID.BATTLE_CONTROLL_DLG );
			}
		}

		if( null != NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo && GetShowTimeAttack() && false == Global.Client.GetInstance().IsUnionWorldServer( Global.Client.m_MyWS ) )
		{
			if( NrTSingleton<UnityForms.FormsManager>.Instance.IsShow( G_ID.QUEST_TIMEATTACK_DLG ) )
			{
				QuestTimeAttack_DLG pkTimeAttack = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.QUEST_TIMEATTACK_DLG ) as QuestTimeAttack_DLG;
				if( null != pkTimeAttack )
				{
					pkTimeAttack.SetLocationDlg();
				}
			}
			else
			{
				QuestTimeAttack_DLG pkTimeAttack = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( G_ID.QUEST_TIMEATTACK_DLG ) as QuestTimeAttack_DLG;
				if( null != pkTimeAttack )
				{
					pkTimeAttack.SetLocationDlg();
					pkTimeAttack.Show();
				}
			}
		}

		if( IsObserver() )
		{
			UI_BattleAutoBattleNotify pkNotify = (UI_BattleAutoBattleNotify)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( G_ID.BATTLE_AUTOBATTLE_NOTIFY_DLG );
			if( null != pkNotify )
			{
				pkNotify.SetObserver();
				pkNotify.Show();
			}
		}

		if( eBATTLE_ROOMTYPE.BATTLE_TYPE_NORMAL == GetBattleRoomType() && m_SummonLevel >= (sbyte)NrTSingleton<NrCharacterManager>.Instance.GetLevel() )
		{
			UI_BattleControll battleControll = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm( G_ID.BATTLE_CONTROLL_DLG ) as UI_BattleControll;
			if( null != battleControll )
			{
				battleControll.ShowSummonButton( true );
				battleControll.RefreshSummonCount();
			}
		}

		GetPlayerMgr().FirstInit();
	}

	public void OpenTouchItem( short i16BUID, int i32ItemIdx, uint ItemID, short si16ItemNum, short si16CreateType, int si32ItemFastQuestRatio )
	{
	}

	/// <summary>
	/// Claims and marks the first free slot and returns its index. It returns -1 when all three are
	/// taken, so each call uses up a slot until TouchItemRemove frees it.
	/// </summary>
	public int IsOpenTouchItem()
	{
		for( int i = 0; i < m_bTouchItemPos.Length; ++i )
		{
			if( false == m_bTouchItemPos[ i ] )
			{
				m_bTouchItemPos[ i ] = true;
				return i;
			}
		}
		return -1;
	}

	public void TouchItemRemove( eITEMPOS eItemPos )
	{
		// Values outside 0 to 2 are ignored instead of indexing out of range.
		if( 0 > (int)eItemPos || m_bTouchItemPos.Length <= (int)eItemPos )
		{
			return;
		}

		m_bTouchItemPos[ (int)eItemPos ] = false;
	}

	public sbyte GetSummonLevel()
	{
		return m_SummonLevel;
	}

	/// <summary>
	/// Sends a forced-target request only for an enemy, when the viewer is not an observer and no
	/// request is already outstanding. Outside the editor, auto battle must also be on. At least
	/// one of my own characters must be within range 100 of the target; if none is, a notice is
	/// shown and nothing is sent.
	/// </summary>
	public void SetForceTargetREQ( CPlayer Player )
	{
		if( null == Player )
		{
			return;
		}

		if( IsObserver() )
		{
			return;
		}

		if( Player.GetAlly() == GetMyAlly() )
		{
			return;
		}

		if( m_bSendForceTarget )
		{
			return;
		}

		if( false == TsPlatform.IsEditor && E_BF_AUTO_TYPE.ON != NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetAutoBattle() )
		{
			return;
		}

		bool bInRange = false;
		CPlayer pkMyPlayer = null;
		for( int i = 0; i < GetPlayerMgr().GetPlayerCount(); ++i )
		{
			pkMyPlayer = GetPlayerMgr().GetPlayer( i );
			if( null == pkMyPlayer )
			{
				continue;
			}

			if( false == pkMyPlayer.IsMyCharPlayer() )
			{
				continue;
			}

			if( false == pkMyPlayer.IsRange( Player, 100f ) )
			{
				continue;
			}

			bInRange = true;
			break;
		}

		if( false == bInRange )
		{
			Main_UI_SystemMessage.ADDMessage( NrTSingleton<TableText>.Instance.GetTextByNotify( "2304" ), SYSTEM_MESSAGE_TYPE.NORMAL_TYPE );
			return;
		}

		PROTOCOL.GAME.GS_BATTLE_FORCETARGET_REQ kReq = new PROTOCOL.GAME.GS_BATTLE_FORCETARGET_REQ();
		kReq.i16BUID = (short)Player.GetBUID();
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_FORCETARGET_REQ, kReq );
		m_bSendForceTarget = true;
	}

	/// <summary>
	/// Returns false for a BUID already in the list, so each target is listed once.
	/// </summary>
	public bool AddForceTargetBUID( int iBUID )
	{
		if( m_ForceTargetList.Contains( iBUID ) )
		{
			return false;
		}

		m_ForceTargetList.Add( iBUID );
		return true;
	}

	public bool RemoveForceTargetBUID( int iBUID )
	{
		if( false == m_ForceTargetList.Contains( iBUID ) )
		{
			return false;
		}

		m_ForceTargetList.Remove( iBUID );
		return true;
	}

	public void ChangeCellATB( PROTOCOL.GAME.GS_BATTLE_CHANGECELLATB_ACK ACK, Protocol.Plugin.Define.BATTLE_CHANGECELLATBINFO[] AllocInfo )
	{
	}

	/// <summary>
	/// Any reply clears the outstanding-request flag, so a new request can be sent. Result -3 posts
	/// the out-of-range notice, 1 applies the new target, 2 applies a cancel, and other values
	/// change nothing else.
	/// </summary>
	public void SetForceTarget( PROTOCOL.GAME.GS_BATTLE_FORCETARGET_ACK ACK, Protocol.Plugin.Define.FORCETARGET_INFO[] AllocInfo )
	{
		m_bSendForceTarget = false;
		string strNotify = string.Empty;

		switch( ACK.i16Result )
		{
		case -3:
			strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify( "2304" );
			break;
		case -1:
			break;
		case 1:
			SetForceTargetOK( ACK, AllocInfo );
			break;
		case 2:
			SetForceTargetCancel( ACK, AllocInfo );
			break;
		}

		if( string.Empty != strNotify )
		{
			Main_UI_SystemMessage.ADDMessage( strNotify, SYSTEM_MESSAGE_TYPE.NORMAL_TYPE );
		}
	}

	public void RemoveAllForceTarget()
	{
		CPlayer pkPlayer = null;
		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			pkPlayer = pair.Value;
			if( null == pkPlayer )
			{
				continue;
			}

			pkPlayer.SetForceTargetNumber( -1 );
		}

		m_ForceTargetList.Clear();
	}

	/// <summary>
	/// The player's marker number is its position in the reply list plus one. For example, a BUID
	/// found at index 2 shows number 3. If the BUID is not in the list, no number is set.
	/// </summary>
	public void SetForceTargetOK( PROTOCOL.GAME.GS_BATTLE_FORCETARGET_ACK ACK, Protocol.Plugin.Define.FORCETARGET_INFO[] AllocInfo )
	{
		CPlayer pkPlayer = GetPlayerByBUID( ACK.i16BUID );
		if( null == pkPlayer )
		{
			return;
		}

		AddForceTargetBUID( ACK.i16BUID );

		for( int i = 0; i < ACK.i16Count; ++i )
		{
			if( ACK.i16BUID != AllocInfo[ i ].i16BUID )
			{
				continue;
			}

			pkPlayer.SetForceTargetNumber( i + 1 );
			break;
		}
	}

	/// <summary>
	/// Clears every marker, then numbers the players in the reply list 1, 2, 3 in list order. This
	/// closes any gap left by the cancelled target, whose effect is hidden last.
	/// </summary>
	public void SetForceTargetCancel( PROTOCOL.GAME.GS_BATTLE_FORCETARGET_ACK ACK, Protocol.Plugin.Define.FORCETARGET_INFO[] AllocInfo )
	{
		RemoveForceTargetBUID( ACK.i16BUID );

		CPlayer pkPlayer = null;
		foreach( KeyValuePair< int, CPlayer > pair in PlayerMap )
		{
			pkPlayer = pair.Value;
			if( null == pkPlayer )
			{
				continue;
			}

			pkPlayer.SetForceTargetNumber( -1 );
		}

		for( int i = 0; i < ACK.i16Count; ++i )
		{
			pkPlayer = GetPlayerByBUID( AllocInfo[ i ].i16BUID );
			if( null == pkPlayer )
			{
				continue;
			}

			pkPlayer.SetForceTargetNumber( i + 1 );
		}

		pkPlayer = GetPlayerByBUID( ACK.i16BUID );
		if( null != pkPlayer )
		{
			pkPlayer.HideForceTargetEffect();
		}
	}

	public eCAMERASETTING_STEP GetCameraSetting()
	{
		return m_eCameraSettingStep;
	}
}
