/*
 * Singleton client-side store for the player's colosseum PVP state: ranking, battle and win
 * counts, reward and closed flags, five defense slots, ranker and random opponent lists, the
 * chosen enemy's detail, and the server-computed battle data. Server acknowledgements are written
 * in through SetData and the setters, while the Send_ methods build request packets and mostly
 * show a loading spinner while awaiting the reply. Start_ColosseumBattle replays a battle from the
 * stored battle info, result info and attack list. Its end callback, EndBattle, shows the result
 * dialog, announces a top ranking, clears the enemy detail and requests a fresh enemy list. The
 * Update_ methods refresh the main dialog, or close every colosseum dialog when the content check
 * fails.
 */
using UnityEngine;
using Protocol.Plugin.Define;
using System.Collections.Generic;
public class ColosseumManager : NrTSingleton<ColosseumManager>
{
	// Common
	private int m_Colossem_Ranking;
	/// <summary>
	/// Snapshot of m_Colossem_Ranking taken by SetBeforeRanking; EndBattle and CheckNewRanking
	/// compare it with the current ranking to report movement.
	/// </summary>
	private int m_Colossem_BeforeRanking;
	private int m_Colossem_BattleCnt;
	private int m_Colossem_StaticBattleCnt;
	private int m_Colossem_WinCnt;
	private int m_Colossem_WeeklyRanking;
	private byte m_Colossem_IsDailyReward;		// 1: 이미 받음, 0: 미수신
	private byte m_Colossem_CanWeeklyReward;	// 1: 이미 받음, 0: 미수신
	private byte m_Colossem_IsClosed;			// 1: 폐쇄됨 (DB 장애), 0: 정상 가동
	private long m_Colossem_NextOpenTime;		// 정상 가동 시간 (1970년 기준으로 초단위)
	private int m_Colosseum_WorshipCount;		// 명예의 전당에서 숭배할 수 있는 잔여 횟수
	private long[] m_Colossem_GeneralID = new long[5];

	private int m_Colossem_TotalRanking;
	
	/// <summary>
	/// Both opponent lists only grow through SetRankerEnemyData and SetRandomEnemyData, so
	/// ClearEnemyData must run before a fresh set is added or old entries stay alongside the new
	/// ones.
	/// </summary>
	private List<COLOSSEUM_ENEMY_INFO> RankerEnemyList = new List<COLOSSEUM_ENEMY_INFO>();
	private List<COLOSSEUM_ENEMY_INFO> RandomEnemyList = new List<COLOSSEUM_ENEMY_INFO>();

	// 장악력
	private COLOSSEUM_ENEMY_DETAIL_INFO	m_EnemyDetailInfo = new COLOSSEUM_ENEMY_DETAIL_INFO();
	/// <summary>
	/// Five defense slots, indexed 0 to 4 by every accessor below; they start null until
	/// ClearGeneralInfo fills each with a new object.
	/// </summary>
	private COLOSSEUM_GENERAL_DETAIL_INFO[] m_GeneralDetailInfo = new COLOSSEUM_GENERAL_DETAIL_INFO[5];
	/// <summary>
	/// Opponent's five slots, null until ClearEnemyDetailInfo fills them with new objects.
	/// </summary>
	private COLOSSEUM_GENERAL_DETAIL_INFO[] m_EnemyGeneralDetailInfo = new COLOSSEUM_GENERAL_DETAIL_INFO[5];
	
	// 전투
	private COLOSSEUM_BATTLE_INFO m_PVPBattleInfo = new COLOSSEUM_BATTLE_INFO();
	private COLOSSEUM_BATTLE_RESULT_INFO m_PVPBattleResultInfo = new COLOSSEUM_BATTLE_RESULT_INFO();
	/// <summary>
	/// Reward slots start null and are filled with new objects by ClearBattleInfo.
	/// </summary>
	private COLOSSEUM_BATTLE_REWARD_INFO[] m_PVPRewardInfo = new COLOSSEUM_BATTLE_REWARD_INFO[5];
	/// <summary>
	/// Attack sequence for the replay; Start_ColosseumBattle hands this same list instance to the
	/// battle dialog.
	/// </summary>
	private List<PROTOCOL.StoryMode_AttackInfo> m_PVPAttackInfo = new List<PROTOCOL.StoryMode_AttackInfo>();

	// 명예의 전당 습격자
	private List<long> m_WorshipUserList = new List<long>();
	

	
	/// <summary>
	/// Set through the StoryModeEffectManager method and passed to the battle dialog for effect
	/// preloading.
	/// </summary>
	StoryModeEffectManager effectManager;
	public UIPanel m_PL_EffectPanel;
	
	/// <summary>
	/// Carries the end-of-battle message from Start_ColosseumBattle to EndBattle through the
	/// callback's object argument.
	/// </summary>
	private class ResultInfo
	{
		public string result;
	}
	
	/// <summary>
	/// Private constructor; the class is reached through
	/// NrTSingleton&lt;ColosseumManager&gt;.Instance, as GetWorshipCountText does.
	/// </summary>
	private ColosseumManager()
	{
		
	}

	public bool Initialize()
	{
		return true;
	}
	
	public void Clear()
	{
		// Resets the counters and reward flags, then hands off to the four clear helpers for the
		// defense slots, enemy detail, battle data and worship list.
		m_Colossem_Ranking = 0;
		m_Colossem_BeforeRanking = 0;
		m_Colossem_BattleCnt = 0;
		m_Colossem_StaticBattleCnt = 0;
		m_Colossem_WinCnt = 0;
		m_Colossem_WeeklyRanking = 0;
		m_Colossem_IsDailyReward = 0;
		m_Colossem_CanWeeklyReward = 0;
		m_Colossem_GeneralID = new long[5];
		m_Colosseum_WorshipCount = 0;
		ClearGeneralInfo();
		ClearEnemyDetailInfo();
		ClearBattleInfo ();
		ClearWorshipUserList ();
	}
	
	public void ClearGeneralInfo()
	{
		// New objects replace the old ones, so references handed out earlier by GetGeneralInfo
		// keep their previous data.
		for(int i=0; i<5; i++)
		{
			m_GeneralDetailInfo[i] = new COLOSSEUM_GENERAL_DETAIL_INFO();
		}
	}

	public void SetData(PROTOCOL.GS_COLOSSEUM_INFO_GET_ACK ACK)
	{
		// Copies one info acknowledgement into the common fields; the slot arrays, enemy data and
		// worship list are not touched here.
		m_Colossem_Ranking = ACK.i32Ranking;
		m_Colossem_BattleCnt = ACK.i32BattleCnt;
		m_Colossem_StaticBattleCnt = ACK.i32StaticBattleCnt;
		m_Colossem_WinCnt = ACK.i32WinCount;
		m_Colossem_WeeklyRanking = ACK.i32WeeklyRanking;
		m_Colossem_IsDailyReward = ACK.byIsDailyReward;
		m_Colossem_CanWeeklyReward = ACK.byCanWeeklyReward;
		m_Colossem_IsClosed = ACK.byIsClosed;
		m_Colossem_NextOpenTime = ACK.i64NextOpenTime;
		m_Colosseum_WorshipCount = ACK.i32WorshipCount;
		m_Colossem_TotalRanking = ACK.i32TotalRanking;
	}

	public void SetRanking(int i32Ranking)
	{
		m_Colossem_Ranking = i32Ranking;
	}

	public void SetBattleCnt(int i32BattleCnt)
	{
		m_Colossem_BattleCnt = i32BattleCnt;
	}

	public void SetStaticBattleCnt(int i32StaticBattleCnt)
	{
		m_Colossem_StaticBattleCnt = i32StaticBattleCnt;
	}

	public void SetWeeklyRanking(int i32Ranking)
	{
		m_Colossem_WeeklyRanking = i32Ranking;
	}

	public void SetIsDailyReward(byte ui8CanDailyReward)
	{
		m_Colossem_IsDailyReward = ui8CanDailyReward;
	}

	public void SetCanWeeklyReward(byte ui8CanWeeklyReward)
	{
		m_Colossem_CanWeeklyReward = ui8CanWeeklyReward;
	}

	public void SetIsClosed(byte ui8IsClosed)
	{
		m_Colossem_IsClosed = ui8IsClosed;
	}
	
	public void SetNextOpenTime(long i64NextOpenTime)
	{
		m_Colossem_NextOpenTime = i64NextOpenTime;
	}

	public void SetWinCnt(int i32WinCnt)
	{
		m_Colossem_WinCnt = i32WinCnt;
	}

	public int GetRanking()
	{
		return m_Colossem_Ranking;
	}

	public int GetWeeklyRanking()
	{
		return m_Colossem_WeeklyRanking;
	}

	public int GetBattleCnt()
	{
		return m_Colossem_BattleCnt;
	}

	public int GetStaticBattleCnt()
	{
		return m_Colossem_StaticBattleCnt;
	}

	public int GetWinCnt()
	{
		return m_Colossem_WinCnt;
	}

	public int GetTotalRanking()
	{
		return m_Colossem_TotalRanking;
	}

	public byte IsDailyReward()
	{
		// Returns the raw flag byte (1 already received, 0 not yet) rather than a bool, unlike
		// IsWeeklyReward.
		return m_Colossem_IsDailyReward;
	}

	public bool IsWeeklyReward()
	{
		// True only for exactly 1; any other byte reads as not received.
		return m_Colossem_CanWeeklyReward == 1 ? true : false;
	}

	public long GetNextOpenTime()
	{
		return m_Colossem_NextOpenTime;
	}

	public bool IsClosedColosseum()
	{
		// True only for exactly 1; any other byte reads as open.
		return m_Colossem_IsClosed == 1 ? true : false;
	}

	public int GetWorshipCount()
	{
		return m_Colosseum_WorshipCount;
	}
	public void SetWorshipCount(int i32WorshipCnt)
	{
		m_Colosseum_WorshipCount = i32WorshipCnt;
	}

	public void InitWorshipCount()
	{
		// Refills the remaining worship count to the WORSHIP_CNT constant, the same value
		// GetWorshipCountText shows as the maximum.
		m_Colosseum_WorshipCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WORSHIP_CNT);
	}

	public void SetBeforeRanking()
	{
		// Call before a new ranking is written so EndBattle can show the before and after pair;
		// e.g. ranking 12 snapshotted, then SetRanking(9) gives 12 before and 9 after.
		m_Colossem_BeforeRanking = m_Colossem_Ranking;
	}
	public int GetBeforeRanking()
	{
		return m_Colossem_BeforeRanking;
	}

	// 상단 버튼 전용
	public void SetGeneralInfo(int SlotIndex, COLOSSEUM_GENERAL_DETAIL_INFO a_DetailData)
	{
		// Indices outside 0 to 4 are ignored; the matching getter returns null for them.
		if (SlotIndex < 0 || SlotIndex >= 5)
			return;
		m_GeneralDetailInfo[SlotIndex] = a_DetailData;
	}

	public COLOSSEUM_GENERAL_DETAIL_INFO GetGeneralInfo(int SlotIndex)
	{
		if (SlotIndex < 0 || SlotIndex >= 5)
			return null;
		return m_GeneralDetailInfo[SlotIndex];
	}
	public long GetGeneralID(int i32Index)
	{
		// Returns 0 for an out-of-range index; a valid index reads the detail slot, so that slot
		// must be non-null, as ClearGeneralInfo ensures.
		if (i32Index <0 || i32Index >= 5)
			return 0;
		return m_GeneralDetailInfo[i32Index].i64GeneralID;
	}
	public void ClearWorshipUserList()
	{
		m_WorshipUserList.Clear ();
	}
	public void AddWorshipUser(long i64CID)
	{
		// Duplicates are not rejected; IsExistWorshipUser only asks whether any entry matches.
		m_WorshipUserList.Add (i64CID);
	}
	public bool IsExistWorshipUser(long i64CID)
	{
		// Linear scan that returns on the first match, so cost grows with the list length.
		for (int i = 0; i < m_WorshipUserList.Count; i++)
		{
			if(m_WorshipUserList[i] == i64CID)			
				return true;
		}		
		return false;
	}

	#region 프로토콜 함수들
	public void Send_GS_COLOSSEUM_INFO_GET_REQ()
	{
		PROTOCOL.GS_COLOSSEUM_INFO_GET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_INFO_GET_REQ();
		// Each request wraps a new packet object and sends it under its packet ID.
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_INFO_GET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_ENEMYINFO_GET_REQ()
	{
		PROTOCOL.GS_COLOSSEUM_ENEMYINFO_GET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_ENEMYINFO_GET_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_GENERAL_SET_REQ(long[] GeneralID)
	{
		PROTOCOL.GS_COLOSSEUM_GENERAL_SET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_GENERAL_SET_REQ();
		// Reads exactly five IDs, so GeneralID needs at least five entries; unlike most requests
		// here, this one shows no spinner.
		for (int i = 0; i < 5; i++)
			packet_data.i64GeneralID[i] = GeneralID[i];
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_GENERAL_SET_REQ, (object)packet_data);
	}

	public void Send_GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ(long i64TargetCID, int i32Ranking)
	{
		PROTOCOL.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ();
		packet_data.i64TargetCID = i64TargetCID;
		packet_data.i32Ranking = i32Ranking;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ(long i64TargetCID)
	{
		PROTOCOL.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ();
		// The target comes from the stored enemy detail through GetEnemyCID, so SetEnemyDetailInfo
		// must have run first.
		packet_data.i64TargetCID = GetEnemyCID();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ, (object)packet_data);
	}

	public void Send_GS_COLOSSEUM_BATTLE_RESULT_SET_REQ()
	{
		PROTOCOL.GS_COLOSSEUM_BATTLE_RESULT_SET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_BATTLE_RESULT_SET_REQ();
		// Also keyed on the stored enemy CID, which ClearEnemyDetailInfo replaces, so the result
		// must be sent before that clear.
		packet_data.i64TargetCID = GetEnemyCID();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_BATTLE_RESULT_SET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_DAILY_REWARD_SET_REQ()
	{
		// Returns without sending while Check_Button_Lock(7) reports true.
		if( NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock(7) )
			return;

		PROTOCOL.GS_COLOSSEUM_DAILY_REWARD_SET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_DAILY_REWARD_SET_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_DAILY_REWARD_SET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_WEEKLY_REWARD_SET_REQ()
	{
		// An already-received weekly reward (flag 1) returns first; only after that is lock 8
		// checked.
		if( IsWeeklyReward() )
			return;

		if( NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock(8) )
			return;

		PROTOCOL.GS_COLOSSEUM_WEEKLY_REWARD_SET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_WEEKLY_REWARD_SET_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_WEEKLY_REWARD_SET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_HISTORY_LIST_GET_REQ()
	{
		PROTOCOL.GS_COLOSSEUM_HISTORY_LIST_GET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_HISTORY_LIST_GET_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_HISTORY_LIST_GET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ(long i64TargetCID, int i32TargetRanking, long i64GuildID)
	{
		PROTOCOL.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ packet_data = new PROTOCOL.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ();
		packet_data.i64TargetCID = i64TargetCID;
		packet_data.i32TargetRanking = i32TargetRanking;
		packet_data.i64GuildID = i64GuildID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ, (object)packet_data);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}
	
	/// <summary>
	/// 프로토콜 통신 에러 처리.
	/// 로그를 표시하고, 유저에게 통신 에러 메세지를 보냄.
	/// </summary>
	/// <param name="a_eResult"></param>
	public void OnRecv_ResultNotify(E_COLOSSEUM_RESULT a_eResult)
	{
		string temp_str = string.Empty;

		// Each case ends with break, so every result reaches the ADDMessage call below as a
		// caution message.
		switch( a_eResult )
		{
			case E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED:
			{
				TsLog.LogError("Failed! Result : {0}", a_eResult);
				break;
			}
			case E_COLOSSEUM_RESULT.RESULT_FAIL_RANKER_EXIST:
			{
				// A ranker-exists failure also re-requests the colosseum info before showing
				// notify 161.
				Send_GS_COLOSSEUM_INFO_GET_REQ();
				temp_str = NrTSingleton<TableText>.Instance.GetTextByNotify("161");
				break;
			}
			case E_COLOSSEUM_RESULT.RESULT_FAIL_ENTRY:
			{
				temp_str = NrTSingleton<TableText>.Instance.GetTextByNotify("155");
				break;
			}
			// Any other result logs its code and shows the generic notify 284.
			default:
			{
				temp_str = NrTSingleton<TableText>.Instance.GetTextByNotify("284");
				TsLog.LogError("Colosseum Error : {0}", a_eResult);
				break;
			}
		}

		Main_UI_SystemMessage.ADDMessage(temp_str, SYSTEM_MESSAGE_TYPE.CAUTION_TYPE);
	}
	#endregion

	#region 기타 함수들(유틸성)
	public void Update_UI()
	{
		// Each Update_ method first checks the content limit; when the colosseum is unavailable it
		// closes all five colosseum dialogs and logs a tag instead of refreshing.
		if( !NrTSingleton<ContentLimitManager>.Instance.CanUseColosseum() )
		{
			Close_All_UI();
			TsLog.LogError("Colo Msg 1");
			return;
		}

		Colosseum_Main_DLG pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		// Refreshes only when Get yields a dialog.
		if( pDlg != null )
			pDlg.Update_UI();
	}
	
	public void Update_General_Mine_UI()
	{
		if( !NrTSingleton<ContentLimitManager>.Instance.CanUseColosseum() )
		{
			Close_All_UI();
			TsLog.LogError("Colo Msg 2");
			return;
		}

		Colosseum_Main_DLG pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		// The defense-deck notify 144 is shown only when the main dialog was found and refreshed.
		if( pDlg != null )
		{
			pDlg.Update_Mine_UI();
			pDlg.Update_General_Mine_UI();

			string temp_str = NrTSingleton<TableText>.Instance.GetTextByNotify("144");	// 방어덱이 수정되었습니다.
			Main_UI_SystemMessage.ADDMessage(temp_str);
		}
	}

	public void Update_EnemyUI()
	{
		if( !NrTSingleton<ContentLimitManager>.Instance.CanUseColosseum() )
		{
			Close_All_UI();
			TsLog.LogError("Colo Msg 3");
			return;
		}

		Colosseum_Main_DLG pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		if( pDlg != null )
			pDlg.Update_EnemyInfo_UI();
	}

	public void Update_EnemyDetailUI()
	{
		if( !NrTSingleton<ContentLimitManager>.Instance.CanUseColosseum() )
		{
			Close_All_UI();
			TsLog.LogError("Colo Msg 4");
			return;
		}

		Colosseum_Main_DLG pDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		if( pDlg != null )
			pDlg.Update_General_Enemy_UI();
	}

	public void ClearEnemyData()
	{
		RankerEnemyList.Clear();
		RandomEnemyList.Clear();
	}

	public void SetRankerEnemyData(COLOSSEUM_ENEMY_INFO a_RankerData)
	{
		RankerEnemyList.Add(a_RankerData);
	}

	public void SetRankerEnemyContribute(long a_CID, int a_Contribute)
	{
		// Updates only the first ranker whose CID matches; no match leaves the list unchanged.
		for (int i = 0; i < RankerEnemyList.Count; i++)
		{
			if(RankerEnemyList[i].i64CID == a_CID)
			{
				RankerEnemyList[i].i32Contribute = a_Contribute;
				break;
			}
			
		}
	}
	
	public void SetRandomEnemyData(COLOSSEUM_ENEMY_INFO a_RandomData)
	{
		RandomEnemyList.Add(a_RandomData);
	}

	public List<COLOSSEUM_ENEMY_INFO> GetRankerEnemyList()
	{
		// Returns the live list, not a copy, so callers see later appends and clears.
		return RankerEnemyList;
	}

	public List<COLOSSEUM_ENEMY_INFO> GetRandomEnemyList()
	{
		return RandomEnemyList;
	}
	
	// 하단은 출전자에 대한 타입
	public void SetEnemyGeneralDetailInfo(int SlotIndex, COLOSSEUM_GENERAL_DETAIL_INFO a_DetailData)
	{
		if (SlotIndex < 0 || SlotIndex >= 5)
			return;
		m_EnemyGeneralDetailInfo[SlotIndex] = a_DetailData;
	}
	
	public COLOSSEUM_GENERAL_DETAIL_INFO GetEnemyGeneralDetailInfo( int SlotIndex )
	{
		if (SlotIndex < 0 || SlotIndex >= 5)
			return null;
		return m_EnemyGeneralDetailInfo[ SlotIndex ];
	}

	// Enemy Detail
	public void ClearEnemyDetailInfo()
	{
		// Replaces the detail object and refills all five enemy slots, so references taken earlier
		// from the getters keep the old data.
		m_EnemyDetailInfo = new COLOSSEUM_ENEMY_DETAIL_INFO();
		
		for(int i=0; i<5; i++)
		{
			m_EnemyGeneralDetailInfo[i] = new COLOSSEUM_GENERAL_DETAIL_INFO();
		}
	}
	
	public void SetEnemyDetailInfo(COLOSSEUM_ENEMY_DETAIL_INFO a_Info)
	{
		// Copies fields into the existing detail object instead of keeping a_Info; the name is
		// passed with the stored name field by ref to TKString.CharChar.
		m_EnemyDetailInfo.i64CID = a_Info.i64CID;
		m_EnemyDetailInfo.i32Ranking = a_Info.i32Ranking;
		m_EnemyDetailInfo.i32PortraitKind = a_Info.i32PortraitKind;
		TKString.CharChar(a_Info.szCharName, ref m_EnemyDetailInfo.szCharName);
	}

	public COLOSSEUM_ENEMY_DETAIL_INFO GetEnemyDetailInfo()
	{
		return m_EnemyDetailInfo;
	}

	public long GetEnemyCID()
	{
		return m_EnemyDetailInfo.i64CID;
	}	
	
	// PVP Battle
	public void SetBattleResultInfo(COLOSSEUM_BATTLE_RESULT_INFO a_PVPBattleResultInfo)
	{
		// Stores the reference as given; Start_ColosseumBattle and EndBattle read from it.
		m_PVPBattleResultInfo = a_PVPBattleResultInfo;
	}
	
	public COLOSSEUM_BATTLE_RESULT_INFO GetBattleResultInfo( )
	{
		return m_PVPBattleResultInfo;
	}
	
	public void SetBattleRewardInfo(int SlotIndex, COLOSSEUM_BATTLE_REWARD_INFO a_BattleRewardData)
	{
		if (SlotIndex < 0 || SlotIndex >= 5)
			return;
		m_PVPRewardInfo[SlotIndex] = a_BattleRewardData;
	}
	
	public COLOSSEUM_BATTLE_REWARD_INFO GetBattleRewardInfo(int SlotIndex)
	{
		// Out-of-range slots return null, like the other slot getters.
		if (SlotIndex < 0 || SlotIndex >= 5)
			return null;
		return m_PVPRewardInfo[ SlotIndex ];
	}

	public void AddBattleAttackInfo( PROTOCOL.StoryMode_AttackInfo a_data )
	{
		m_PVPAttackInfo.Add (a_data);
	}

	public List<PROTOCOL.StoryMode_AttackInfo> GetBattleAttackInfo()
	{
		return m_PVPAttackInfo;
	}

	public void SetBattleInfo(COLOSSEUM_BATTLE_INFO a_Info)
	{
		m_PVPBattleInfo = a_Info;
	}
	
	public COLOSSEUM_BATTLE_INFO GetBattleInfo()
	{
		return m_PVPBattleInfo;
	}
	

	public void ClearBattleInfo()
	{
		// Clears the attack list in place, so a battle dialog still holding it through
		// serverInfo.list sees it empty; the other battle objects are replaced with new ones.
		m_PVPAttackInfo.Clear();

		m_PVPBattleInfo = new COLOSSEUM_BATTLE_INFO();
		m_PVPBattleResultInfo = new COLOSSEUM_BATTLE_RESULT_INFO();
		for (int i = 0; i < 5; i++)
			m_PVPRewardInfo[i] = new COLOSSEUM_BATTLE_REWARD_INFO();
	}
	public void Close_All_UI()
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.COLOSSEUM_MAIN_DLG);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.COLOSSEUM_MAIN2_DLG);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.COLOSSEUM_GENERAL_SELECT_TOP_DLG);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.COLOSSEUM_GENERAL_SELECT_MIDDLE_DLG);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.COLOSSEUM_GENERAL_SELECT_BOTTON_DLG);
	}

	public bool CanWeeklyRewardGet()
	{
		// True only when the reward is not yet received and a weekly ranking exists: flag 0 with
		// ranking 3 gives true, while flag 0 with ranking 0, or flag 1 with any ranking, gives
		// false.
		if (m_Colossem_CanWeeklyReward == 0 && m_Colossem_WeeklyRanking > 0)
			return true;
		return false;
	}

	public bool IsRemainBattleCnt()
	{
		// 잔여 전투 횟수가 남았는지에 대한 결과
		int TryCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TOTAL_PVP_BATTLE_CNT);
		// Example: with TOTAL_PVP_BATTLE_CNT at 5, counts 0 to 4 leave battles and 5 or more do
		// not.
		if (m_Colossem_BattleCnt < TryCount)
			return true;
		return false;
	}

	public bool ColosseumTutorialOn()
	{
		// True only while challenge 58003 is the recommended one and its reward condition is not
		// yet met.
		int i32ChallengeIndex = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
		if (i32ChallengeIndex == 58003)
		{
			if (NrTSingleton<ChallengeManager>.Instance.IsRewardCondition(58003) == true)
				return false;
			return true;
		}
		return false;
	}
	public string GetWorshipCountText()
	{
		string Count = string.Empty;
		string Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3175");
		int curr = NrTSingleton<ColosseumManager>.Instance.GetWorshipCount();
		int max = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WORSHIP_CNT);
		// Fills the Curr and Max parameters of interface text 3175 into Count, e.g. 2 remaining
		// out of 3 puts 2 and 3 into the template.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref Count, Text, "Curr", curr.ToString(), "Max", max.ToString() );
		return Count;
	}

	public void StoryModeEffectManager(StoryModeEffectManager _effectManager, UIPanel _parent)
	{
		// Must be called before Start_ColosseumBattle, which hands both values to the battle
		// dialog.
		effectManager = _effectManager;
		m_PL_EffectPanel = _parent;
	}

	public void Start_ColosseumBattle()
	{
		// Battle Dlg Open
		StoryModeBattleDlg battleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
		
		// The mode is fixed to five-versus-five, and IsFiveVsFive below repeats that as true.
		StoryModeBattleDlg.eMode Mode = StoryModeBattleDlg.eMode.FIVE_VS_FIVE;
		string enemyName = TKString.NEWString(m_EnemyDetailInfo.szCharName);
		Texture enemyImg = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(m_EnemyDetailInfo.i32PortraitKind);
		
		
		Texture bgImg = NrTSingleton<StoryModeManager>.Instance.GetBGImg( NrTSingleton<NrTablePvpBattleBG>.Instance.GetRandomBattleBGName() );
		bool IsFiveVsFive = true;

		battleDlg.SetEffectPreloadInfo(effectManager, m_PL_EffectPanel);

		battleDlg.SetDefaultInfo(Mode, enemyName, enemyImg, bgImg, IsFiveVsFive);
		
		ResultInfo resultInfo = new ResultInfo();
		resultInfo.result = string.Format("{0}과의 전투가 종료!!", enemyName);
		// EndBattle is registered as the end callback and receives resultInfo as its object
		// argument.
		battleDlg.SetBattleEndCallback(EndBattle, resultInfo);
		
		//////////////////////////////////////////////////////////////////
		// Server Battle Info
		//////////////////////////////////////////////////////////////////
		StoryModeBattleDlg.General[] Generals = new StoryModeBattleDlg.General[NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM];
		// Builds one General per slot up to FULL_GENERAL_NUM from the stored battle and result
		// arrays, so each of those arrays must hold at least that many entries; the magic level is
		// narrowed to short.
		for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
		{
			int kind = m_PVPBattleInfo.i32GeneralKind[i];
			float AP = m_PVPBattleResultInfo.ap[i];
			int hpPercent = m_PVPBattleResultInfo.hp[i];
			int statusBonus = m_PVPBattleResultInfo.statusBonus[i];
			
			float attackDecreasePercent = m_PVPBattleInfo.fDecreseAttackDamage[i];
			float magicDecreasePercent = m_PVPBattleInfo.fDecreseMagicDamage[i];
			short magicLv = (short)m_PVPBattleInfo.i32General_MagicLevel[i];
			
			Generals[i] = new StoryModeBattleDlg.General();
			Generals[i].InitDefaultInfo(battleDlg, (short)i, kind, AP, hpPercent, statusBonus, attackDecreasePercent, magicDecreasePercent, magicLv);
		}
		StoryModeBattleDlg.ServerBattleInfo serverInfo = new StoryModeBattleDlg.ServerBattleInfo();
		// The result and win side are cast to the dialog's enums; the attack list is shared, not
		// copied.
		serverInfo.battleResult = (PROTOCOL.eStoryModeResult)m_PVPBattleResultInfo.battleResult;
		serverInfo.winSide = (StoryModeBattleDlg.eTeam)m_PVPBattleResultInfo.winSide;
		serverInfo.clearTime = m_PVPBattleResultInfo.clearTime;
		serverInfo.list = m_PVPAttackInfo;
		battleDlg.InitAttackInfoList(serverInfo , Generals );
		
	}

	private void EndBattle(StoryModeBattleDlg dlg, System.Object obj)
	{
		// obj is the ResultInfo passed to SetBattleEndCallback; its message is logged through
		// Debug.LogError.
		ResultInfo resultInfo = obj as ResultInfo;
		Debug.LogError(resultInfo.result);
		
		// Battle Dlg Close
		StoryModeBattleDlg battleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
		battleDlg.Close();

		// Turns off form effects on the main colosseum dialog.
		MonoBehaviour_Singleton<EffectLayerMgr>.Instance.SetFormEffectVisiable(G_ID.COLOSSEUM_MAIN_DLG, -1, false);
		
		// Battle Result Dlg Open
		StoryModeBattleResultDlg resultDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
		// Result data is filled only if the result dialog opened; the before and after rankings
		// come from SetBeforeRanking and the current ranking.
		if( resultDlg != null )
		{
			StoryModeBattleResultDlg.PVPResultInfo pvpResultInfo = new StoryModeBattleResultDlg.PVPResultInfo();

			pvpResultInfo.clearTime = m_PVPBattleResultInfo.clearTime;
			pvpResultInfo.TryCount = GetBattleCnt();
			pvpResultInfo.winSide = (StoryModeBattleDlg.eTeam)m_PVPBattleResultInfo.winSide;
			pvpResultInfo.BeforeRanking = GetBeforeRanking();
			pvpResultInfo.AfterRanking = GetRanking();
			resultDlg.SetPVPResultData(pvpResultInfo);
		}

		// Order matters: the announcement reads the enemy name, so it runs before
		// ClearEnemyDetailInfo replaces the detail, and the enemy list is re-requested last.
		CheckNewRanking();

		ClearEnemyDetailInfo();
		Update_UI();
		Update_EnemyDetailUI();

		Send_GS_COLOSSEUM_ENEMYINFO_GET_REQ();
	}
	
	private void CheckNewRanking()
	{
		// Announces only a rise into ranks 1 to 4: before 7 and now 3 announces, while before 3
		// and now 4 does not, and ranking 0 never does.
		if( m_Colossem_Ranking < m_Colossem_BeforeRanking && // 순위가 오르고
			m_Colossem_Ranking > 0 &&
			m_Colossem_Ranking < 5)	// 1 ~ 4 이내 라면
		{
			string result = string.Empty;
			string Text = NrTSingleton<TableText>.Instance.GetTextByNotify("141");
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref result, Text, 
			                                                "User1", NrTSingleton<NrCharacterManager>.Instance.Get_Name(),
			                                                "User2", TKString.NEWString(m_EnemyDetailInfo.szCharName),
			                                                "Ranking", m_Colossem_Ranking.ToString() );
			Main_UI_SystemMessage.ADDMessage(result, SYSTEM_MESSAGE_TYPE.IMPORTANT_1_TYPE);
		}
	}
#endregion
}
