using System;
using System.Xml.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
	/// <summary>
	/// <para>성향에 따른 ai 답변 정보</para>
	/// </summary>
	public class GS_BF_AI_INFO_ACK
	{
		/** 파라메타 */
		public Int16 m_iValue;
	};

	/// <summary>
	/// <para>게임서버에 패킷 에러 알림</para>
	/// <para>i32ServerError 서버에서만 로그 남길 형태 NetMonster 로 확인</para>
	/// </summary>
	public class GS_BATTLE_SERVER_ERROR_NFY
	{        
		/** BUID */
		public Int16 i16BUID;
		/** 타입, 공존 불가 */
		public Int32 i32ServerErrorType = 0;
		/** 스킬을 쓸 때면, 사용 스킬 Unique */
		public Byte i8OrderType;
		/** 위치 X, Y, Z */
		public POS3D Pos = new POS3D();
	};

	/// <summary>
	/// <para>침입자 등록 요청 </para>
	/// </summary>
	public class GS_BATTLE_INTRUSION_REQ
	{
		/** 침입자 등록 할 유닛 unique */
		public Int16 i16CharUnique;
		/** 추가, 제거 할 것인지 여부 */
		public Byte i8State;
	};
	/// <summary>
	/// <para>침입자유닛 알림</para>
	/// <para>참고 사항 char[16] charunique 로만 보내고 있음.</para>
	/// </summary>
	public class GS_BATTLE_INTRUSION_NFY
	{
		/** 침입자 국가 */
		public Byte iAlly;
		/** 침입자의 이름 */
		public char[] strCharName = new char[STRUCT.MAX_NAME_LENGTH + 1];
		/** 침입자의 위치 */
		public Int16[] i16IntrusionPos = new Int16[ClientDefine.INTRUSION_MAX];
	};
	/// <summary>
	/// <para>관전 수락</para>
	/// </summary>
	public class GS_BATTLE_OBSERVER_REQ
	{
		/** 관전 타겟 */
		public Int16 iCharUnique;
	};
	/// <summary>
	/// <para>신청 수락</para>
	/// </summary>
	public class GS_BATTLE_FIGHT_REQ
	{
		/** 신청 or 취소 */
		public Byte iState;
		/** 신청 이름 */
		public char[] Name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>신청 수락 및 취소</para>
	/// </summary>
	public class GS_BATTLE_FIGHT_NFY
	{
		/** 신청 시 자신의 unique */
		public Int16 i16CharUnique;
		/** 신청 or 취소 */
		public Byte iState;
		/** 신청 결과 */
		public Byte i8Result;
		/** 신청 시 target의 이름 */
		public char[] Name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>대기방정보 접속한 유저에게 ( 최초 시작 시 )</para>
	/// <para>참고 사항 청대기 리스트 정보로 확장할 경우 2차 PK 이후 에 사용, </para>
	/// <para>d.dat 유저 기본 스킬 정보 X, Y 전송이 불필요 하다고 판단, 보류.</para>
	/// </summary>
	public class GS_BATTLE_ROOMINFO_NFY
	{
		/** 대기방 대기 타임(ft) */
		public Int32 iWaitTime;
		/** 관전 대상 UNIQUE */
		public Int16 iCharUnique;
		/** 시작 카운트 보여줄 것인지 */
		public Boolean bShowStartCount;
		/** 현재 시나리오 고유*/
		public Int32 i32ScenarioUnique;
	};
	//01070028 전투 대기방 시작 대기
	public class GS_BATTLE_STARTWAIT_ACK
	{
		
		//01071819	캐릭터와 약속 장소 자리가 겹침
		//01070093	시작 위치 선정의 성공 해당 정보로만 받음.
		public Byte i8Result;
	};
	/// <summary>
	/// <para>전투에 참가한 유닛의 상세정보 요청시</para>
	/// </summary>
	public class GS_BATTLE_UNITINFO_REQ
	{
		/** 요청 유닛 고유번호*/
		public Int16 i16BUID;
	};
	/// <summary>
	/// <para>상태변경 추가 </para>
	/// </summary>
	public class GS_BATTLE_NOTIFY_ACK
	{
		/** 상태 설정 */
		public Byte i8Notify;
		/** 데이터1 */
		public Int64 i64Param1;
		/** 데이터2 */
		public Int64 i64Param2;
		/** 이름 */
		public char[] szName = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>초보자 임무 출력 확인 </para>
	/// </summary>
	public class GS_BATTLE_BEGINNER_GUIDE_NFY
	{
		/** 임무 출력 여부 */
		public Byte i8Show;
        /** 임무 코드 */
        public char[] szCode = new char[STRUCT.MAX_QUEST_UNIQUE + 1];
	};
	/// <summary>
	/// <para>대기실 전투 셋팅 설정 </para>
	/// </summary>
	public class GS_BATTLE_SETTING_REQ
	{
		/** 그룹번호 */
		public Byte i8SelectIndex;
		/** 부대 UNIQUE */
		public Byte i8MilitaryUnique;
		
		/** 오토배틀 설정 */
		public Byte iAutoBattle;
		/** 부활 방식 */
		public Byte i8AutoRebirthType;
		
		/** 난이도 */
		public Byte i8Difficulty = 1;
		/** 캐릭터 종류 */
		public Int32[] i32CharKind = new Int32[ClientDefine.BATTLE_MAX_USER];
		/** 해당유닛 진형 */
		public Byte[] i8BattlePos = new Byte[ClientDefine.BATTLE_MAX_USER];
		/** 스킬 설정 */
		public Int16[][] i16Battle = new Int16[ClientDefine.BATTLE_MAX_USER][];
        /// <summary>
        /// Like i16Battle, this holds one slot for each of the BATTLE_MAX_USER users, but each
        /// inner array starts out null. Whoever fills the request has to allocate every row before
        /// writing to it.
        /// </summary>
        public Boolean[][] bBattleUse = new Boolean[ClientDefine.BATTLE_MAX_USER][];
	};
	/// <summary>
	/// <para>대기실 전투 셋팅 UPDATE </para>
	/// </summary>
	public class GS_BATTLE_SETTING_ACK
	{
        /** 그룹번호 */
		public Byte i8SelectIndex;
		/** 부대 UNIQUE */
		public Byte i8MilitaryUnique;
		/** 오토배틀 설정 */
		public Byte iAutoBattle;
		/** 개수 */
		public Byte i8Num;
		/** 상태 */
		public Byte i8State;
		/** 부활 방식  */
		public Byte i8AutoRebirthType;
        /** 난이도 */
        public Byte i8Difficulty = 1;
	};
	/// <summary>
	/// <para>전투대기실 상세정보 결과회신</para>
	/// </summary>
	public class GS_BATTLE_ROOMINFO_DETAIL_ACK
	{
		/** 전투실상태 */
		public Byte i8State;
		/** 신청자수 */
		public Int16 i16ApplyNum;
		/** 현재 경쟁률 표시 수 최대값 */
		public Int16 i16ApplyNumMax;
		/** 시작까지 남은 턴 */
		public Int16 i16TurnNum;
		/** 대기시간 제한 : ft단위 */
		public Int32 dwApplyTime;
		/** 대기 방 남은시간 제한 : ft단위 */
		public Int32 dwLimitTime;
		/** 전투 실행 시간 : ft단위 */
		public Int32 dwPlayTime;
		/** 대기방의 로비ID */
		public Int16 i16LobbyID;
		/** 시나리오 고유 식별 번호 */
		public Int32 i32ScenarioUnique;
		/** 시나리오 난이도 */
		public Byte i8Difficulty;
		/**  대기방 총사령관 Character Kind */
        public Byte ui8CHID;
		/** 대기방 총사령관 이름 */
		public char[] strName = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	
	/// <summary>
	/// <para>길드전 전투 종료 후 공헌도 통보 </para>
	/// </summary>
	public class GS_GUILDBATTLE_NOTIFY_ACK
	{
		/** 길드 ID */
		public Int64 m_i64GuildID;
		/** 전투 결과 */
		public Byte m_i8BattleResult;
		/** 시나리오 유니크 */
		public Int32 m_i32ScenarioUnique;
		/** 획등 적립점 */
		public Int32 m_i32AddGuildPoint;
		/** 길드명 */
		public char[] m_strName = new char[21];
	};

	/// <summary>
	/// <para>전투에 참가한 유저들의 정보 요청</para>
	/// </summary>
	public class GS_BATTLE_USERINFOLIST_REQ
	{
		/** 길드 고유번호 */
		public Int64 i64GuildID;
		/** 전투 시나리오 유니크 */
		public Int32 i32ScenarioUnique;
	};

	/// <summary>
	/// <para>전투에 참여한 통솔자 정보 리스트 (n명)</para>
	/// </summary>
	public class GS_BATTLE_USERINFOLIST_ACK
	{
		/// <summary>
		/// This is a count of the commander entries that follow this header. A value of zero means
		/// no entries follow.
		/// </summary>
		public Byte i8Num;
	};
	/// <summary>
	/// <para>튜토리얼 출력 확인 정보</para>
	/// </summary>
	public class GS_BATTLE_TUTORIAL_ACK
	{
		/// <summary>
		/// A nonzero value means the tutorial is to be shown for the quest named in strQuestUnique.
		/// </summary>
		public Byte i8Show;
        public char[] strQuestUnique = new char[STRUCT.MAX_QUEST_UNIQUE + 1];
	};

	#region AOD
	/// <summary>
	/// <para>신청이력 정보</para>
	/// </summary>
	public class GS_BATTLE_OAD_STATE_ACK
	{
		/// <summary>
		/// This is the index of the application history entry that this state belongs to.
		/// </summary>
		public Byte i8Index;
		/* 0 : 신청노출 reject, 1 : 신청
		 * on_going/ goals/ soldiers/ death_cnt/  battle_left/  score/
		 */
		public Byte i8State;
	};
	/// <summary>
	/// <para>신청이력 갯수를 먼저 보냄</para>
	/// </summary>
	public class GS_BATTLE_OAD_APPLYLIST_ACK
	{
		/// <summary>
		/// This is the number of application history entries that follow. Each entry is a
		/// GS_BATTLE_OAD_STATE_ACK.
		/// </summary>
		public Byte i8Num;
	};
	#endregion
	#region PK
	/// <summary>
	/// <para>부활위치 정보(전투 실제정보)</para>
	/// </summary>
	public class GS_BATTLE_REBIRTHGATEINFO_ACK
	{
		/// <summary>
		/// This is the count of rebirth gate entries that follow the header.
		/// </summary>
		public Int16 i16UnitNum;
	};
	/// <summary>
	/// <para>출전장수 정보 (전투 실제정보)  </para>
	/// </summary>
	public class GS_BATTLE_GENERALREALINFO_ACK
	{
		/// <summary>
		/// This is the count of deployed general entries that follow the header.
		/// </summary>
		public Byte i8GenealNum;
	};
	/// <summary>
	/// <para>추가 턴 요청 </para>
	/// </summary>
	public class GS_BATTLE_REPEAT_REQ
	{
		/// <summary>
		/// This is the number of extra turns requested. The reply reports how many were actually
		/// applied.
		/// </summary>
		public Byte i8Repeat;
	};
	/// <summary>
	/// <para>추가 턴 요청 결과</para>
	/// </summary>
	public class GS_BATTLE_REPEAT_ACK
	{
		/** 캐릭터 UNIQUE */
		public Int16 i16CharUnique;
		/** 추가할 턴 수 */
		public Byte i8RepeatNum;
        
        /* 추가 턴 반영 : 0, 이미최대, 2 포인트 부족  */
		public Byte i8Result;
	};
	
	/// <summary>
	/// <para>추가 턴 요청 결과</para>
	/// </summary>
	public class GS_BATTLE_REPEAT_NEW_ACK
	{
		/** 캐릭터 UNIQUE */
		public Int16 i16CharUnique;
		/** 추가할 턴 수 */
		public Byte i8RepeatNum;
		
		/* 추가 턴 반영 : 0, 이미최대, 2 포인트 부족  */
		public Byte i8Result;
        
        /** 프로그레스바 종료될 때까지의 시간 ms*/
        public Int32 i32WaitTime;
	};

	/// <summary>
	/// <para>상세보기 기억 코팅보기  :성능 향상 :  : 인덱스 + 이미지 + 베이스 스트링 바뀜 코팅 : Kind_Req_Ack</para>
	/// </summary>
	public class GS_BATTLE_ANGERMAGIC_NFY
	{
		/// <summary>
		/// The level defaults to 1 when it isn't set.
		/// </summary>
		public Int16 i16BattleKind;
        public Int32 i32Level = 1;
	};

	/// <summary>
	/// <para>터치 아이템 알림</para>
	/// </summary>
	public class GS_BATTLE_TOUCHITEM_NFY
	{
		/// <summary>
		/// This is the value of the touch item that was reported.
		/// </summary>
		public Int16 i16Value;
	};

    /// <summary>
    /// <para>A.I. 컨트롤 타입 변경 REQ</para>
    /// </summary>
    public class GS_BATTLE_AICONTROLTYPE_REQ
    {
        /// <summary>T.CL.C.C_AI_CONTROL_TYPE</summary>
        public Byte i8Type;
    };

    /// <summary>
    /// <para>A.I. 컨트롤 타입 변경 ACK</para>
    /// </summary>
    public class GS_BATTLE_AICONTROLTYPE_ACK
    {
        /// <summary>T.CL.C.C_AI_CONTROL_TYPE</summary>
        public Byte i8Type;
        /// <summary>0 : NA, 1 : 성공, 2 : 실패</summary>
        public Byte i8Result;
    };
    #endregion
    #region 시나리오
    /// <summary>
    /// <para>시나리오 진행 중 부장 대사</para>
    /// </summary>
    public class GS_BATTLE_GENERALTALK_ACK
    {
        /** 부장 대사의 key */
        public Int16 i16GeneralTalk;
        /** 참조하는 언어의 테이블 번호 */
        public Int16 i16LangType;
        /** 0 ~ 번호 */
        public Int16 i16LangIndex;
    };
    #endregion
    #region 볼륨/터치 아이템
    /// <summary>
	/// <para>무장닮은 얼굴모양 획득 알림</para>
	/// </summary>
	public class GS_BATTLE_TOUCHITEM_GET_REQ
	{
		/** 무장의 바뀐 얼굴 정보 */
		public Int32 i32ItemIdx = -1;
	};
    #endregion
    #region ETC
    /// <summary>
    /// <para>영웅전에서 시작위치 선정 요청</para>
    /// </summary>
    public class GS_BATTLE_SELECTSTARTPOS_REQ
    {
        /** 시작위치가 결정될 타일 */
        public Int16 i16CellPos;
        /** 시작위치 선정할 캐릭터 */
        public Int32 i32CharKind;
    };

    /// <summary>
    /// <para>영웅전에서 시작위치 선정 결과</para>
    /// </summary>
    public class GS_BATTLE_SELECTSTARTPOS_ACK
    {
        /** 시작위치가 결정될 타일 */
        public Int16 i16CellPos;
        /** 시작위치 선정할 캐릭터 */
        public Int32 i32CharKind;
    };

    /// <summary>
    /// <para>요술전/천하제일결정전 빠른전투 요청</para>
    /// </summary>
    public class GS_BATTLE_FASTMOEMORYBATTLE_REQ
    {
        /** 0 : 취소, 1 : 요청 */
        public Byte i8State;
    };

    /// <summary>
    /// <para>요술전/천하제일결정전 빠른전투 응답</para>
    /// </summary>
    public class GS_BATTLE_FASTMOEMORYBATTLE_ACK
    {
        /** 0 : 메모리전 중지, 1 : 메모리전 진행 가능 */
        public Byte i8State;
    };

	/// <summary>
	/// <para>캐스트 유닛 정보</para>
	/// </summary>
	public class BATTLE_CAST_UNIT_INFO
	{
		/// <summary>
		/// These are the unit kind, its state and its level as shown in the cast.
		/// </summary>
		public Int32 charkind;
		public Byte state;

		public Int16 level;

		/// <summary>
		/// sol_good is the current soldier count and sol_max is the upper bound. UpdateState only
		/// changes sol_good.
		/// </summary>
		public Int32 sol_good;
		public Int32 sol_max;
		/// <summary>
		/// Starts at -1 so a unit with no assigned BUID can be told apart from BUID 0.
		/// </summary>
		public Int16 buid = -1;

		/// <summary>
		/// Returns how many soldiers were lost since the last update, then stores the new count.
		/// Example: sol_good 120 and _solCnt 90 give 30. The result is negative when the count
		/// rises, e.g. after reinforcement.
		/// </summary>
		public Int32 UpdateState(Byte _state, Int32 _solCnt)
		{
			// The difference has to be taken before sol_good is overwritten on the next lines.
			// Reordering the steps would always return zero.
			Int32 sol_decrease = sol_good - _solCnt;

			state = _state;
			sol_good = _solCnt;

			return sol_decrease;
		}
	}
	/// <summary>
	/// <para>캐스트 국가 정보&lt;4국가&gt;</para>
	/// </summary>
	public class BATTLE_CAST_ALLY_INFO
	{
		/// <summary>
		/// This is the ally that this record describes.
		/// </summary>
		public Byte battle_ally;
		public Int16 reserve_militaries;
		public Int16 total_militaries;
		public Byte military_num;

        /// <summary>
        /// Name buffers are sized MAX_NAME_LENGTH + 1 so there is always room for a terminator
        /// after a name of full length.
        /// </summary>
        public char[] battle_ally_name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};

	/// <summary>
	/// <para>전투 참가</para>
	/// </summary>
	public class GS_BATTLE_CAST_JOIN_REQ
	{
		/** 약탈 구분  우선 0, 1 : unlimit, 2 :  fixed combat //게임 서버 전투 유니크  : 요청하는 전투를 구분 짓기 위한, 요청하는 전투를 보고 싶은 PLUNDER_WORLD 전투를 요청 //중간에 보다가 나가도, 전투는  계속 플레이 : 다른 전투 안보고 있을 때  안 보내줌   */
		public Byte plunder_type;
		/// <summary>
		/// Tells the server which battle is being asked for. The same value goes in the leave
		/// request and in the cast notifications.
		/// </summary>
		public Int64 battle_unique;
	};
	/// <summary>
	/// <para>캐스트 정보</para>
	/// </summary>
	public class GS_BATTLE_CAST_JOIN_ACK
	{
		/// <summary>
		/// This flag tells a replay apart from a live cast of the same battle_unique.
		/// </summary>
		public Boolean battle_replay;

		public Int64 battle_unique;
		public Byte battle_type;
		public Int32 battle_zone_unique;

		public Byte battle_state;

		public Int32 battle_time;

        public char[] battle_zone_user_name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>캐스트 벗어남</para>
	/// </summary>
	public class GS_BATTLE_CAST_LEAVE_REQ
	{
		public Byte plunder_type;

		public Int64 battle_unique;
	};

	/// <summary>
	/// <para>캐스트 액션 ACTOR 정보</para>
	/// </summary>
	public class BATTLE_CAST_ACTOR_INFO
	{
		/// <summary>
		/// This is the actor's unit ID, its attribute, its state and its soldier count at the time
		/// of the action.
		/// </summary>
		public Int16 buid;
		public Int32 atb;
		public Byte state;
		public Int32 soldiers;
	};
	/// <summary>
	/// <para>캐스트 액션 정보</para>
	/// </summary>
	public class BATTLE_CAST_ACTION_INFO
	{
		/// <summary>
		/// The action type, together with sub_type, selects what the action does. run_time gives
		/// its timing.
		/// </summary>
		public Byte action_type;
		public Int16 sub_type;

		public Int32 run_time;

		/// <summary>
		/// Actor and target are allocated here so they are never null right after construction.
		/// </summary>
		public BATTLE_CAST_ACTOR_INFO actor = new BATTLE_CAST_ACTOR_INFO();
		public BATTLE_CAST_ACTOR_INFO target = new BATTLE_CAST_ACTOR_INFO();
	};
	/// <summary>
	/// <para>캐스트 액션 리스트</para>
	/// </summary>
	public class GS_BATTLE_CAST_ACTIONS_NFY
	{
		/// <summary>
		/// The battle and the turn that this action list belongs to.
		/// </summary>
		public Int64 battle_unique;

		public Int16 turn_num;

		public Int32 battle_time;

		public Byte action_ally;

		/// <summary>
		/// This is only a count. The matching BATTLE_CAST_ACTION_INFO entries are read after this
		/// header, and the count is what tells the reader how many to take.
		/// </summary>
		public Int16 action_num;
	};

	/// <summary>
	/// <para>캐스트 이벤트 정보</para>
	/// </summary>
	public class BATTLE_CAST_EVENT_INFO
	{
		public Byte event_type;

		public Int32 run_time;

		/// <summary>
		/// The length is fixed at BATTLE_USE_EVENT_PARAMETER, so a reader has to go by this
		/// constant and not assume one parameter per event type.
		/// </summary>
		public Int32[] i32params = new int[ClientDefine.BATTLE_USE_EVENT_PARAMETER];
	};
	/// <summary>
	/// <para>캐스트 이벤트 리스트</para>
	/// </summary>
	public class GS_BATTLE_CAST_EVENT_NFY
	{
		/// <summary>
		/// The battle and the turn that this event list belongs to.
		/// </summary>
		public Int64 battle_unique;

		public Int16 turn_num;

		public Int32 battle_time;

		public Byte event_state;

		/// <summary>
		/// This is a count of BATTLE_CAST_EVENT_INFO entries that follow this header.
		/// </summary>
		public Int16 event_num;
	};

	/// <summary>
	/// <para>캐스트 전투 마무리</para>
	/// </summary>
	public class GS_BATTLE_CAST_CLOSE_NFY
	{
		/// <summary>
		/// This is the final turn and time, and win_ally is the side that won.
		/// </summary>
		public Int64 battle_unique;

		public Int16 turn_num;

		public Int32 battle_time;

		public Byte win_ally;
	};

	/// <summary>
	/// <para>캐스트 리플레이</para>
	/// </summary>
	public class GS_BATTLE_CAST_REPLAY_REQ
	{
		/// <summary>
		/// This is the battle to replay.
		/// </summary>
		public Int64 battle_unique;
	};

    /// <summary>
    /// <para>캐스트 액션 리플레이</para>
    /// </summary>
    public class GS_BATTLE_CAST_ACTION_REPLAY_REQ
    {
        public Int64 battle_unique;
        /// <summary>
        /// This is the turn at which replay starts. The next field says how many turns are returned
        /// in each batch.
        /// </summary>
        public Int16 req_turn_num;

        public Int32 turn_per_count;
    };
    /// <summary>
    /// <para>캐스트 액션 리플레이</para>
    /// </summary>
    public class GS_BATTLE_CAST_ACTION_REPLAY_ACK
    {
        /// <summary>
        /// This is the number of action records sent after this reply. When it is zero, no actions
        /// follow.
        /// </summary>
        public Int32 action_count;
    };
	/// <summary>
	/// <para>캐스트 이벤트 리플레이</para>
	/// </summary>
	public class GS_BATTLE_CAST_EVENT_REPLAY_ACK
	{
        /// <summary>
        /// This is the number of event records sent after this reply.
        /// </summary>
        public Int32 event_count;
	};

	/// <summary>
	/// <para>지원하기 국가(캐스트)</para>
	/// </summary>
	public class GS_BATTLE_CAST_SUPPORT_ALLY_NFY
	{
		/// <summary>
		/// The battle, turn and ally that support is being reported for.
		/// </summary>
		public Int64 battle_unique;
		public Int16 turn_num;

		/// <summary>
		/// This is signed, unlike the Byte ally fields elsewhere, so negative values can travel
		/// here.
		/// </summary>
		public SByte ally;
	};

	/// <summary>
	/// <para>지원하기 요청(캐스트)</para>
	/// </summary>
	public class GS_BATTLE_CAST_SUPPORT_REQ
	{
		/// <summary>
		/// The battle, turn and ally to support.
		/// </summary>
		public Int64 battle_unique;
		public Int16 turn_num;

		public SByte ally;
	};
	/// <summary>
	/// <para>지원하기 요청 결과(캐스트)</para>
	/// </summary>
	public class GS_BATTLE_CAST_SUPPORT_ACK
	{
		/// <summary>
		/// The result goes with the battle named in battle_unique.
		/// </summary>
		public Int64 battle_unique;

		public Int32 result;
	};
    /// <summary>
    /// <para>PK BUFF 변신 정보</para>
    /// </summary>
    public class GS_BUFF_TRANSFORMATION_INFO_ACK
    {
        /// <summary>
        /// This is the unit that changes form, and the kind it changes into.
        /// </summary>
        public Int16 i16CharUnique;
		public Int32 i32TransformationCharKind;
    };
    /// <summary>
    /// <para>시작위치 선정 정보 Header</para>
    /// </summary>
    public class GS_BATTLE_SELECTSTARTPOS_INFO_ACK
    {
        /** "시작위치 선정" 정보 개수 */
        public Byte i8SelectStartPosNum;
    };
    #endregion
    #region 컨텐츠 사용 권한
    /// <summary>
    /// <para>DB에 있는 cash_contents_enable 정보 모두 보내줌;</para>
    /// </summary>
    public class GS_CONTENTS_DISABLE_INFO_ACK
    {
        /** 갯수 */
        public Int16 i16Count;
    };
    #endregion
    #region 공지 DataTable Key
    /// <summary>
    /// <para>notify table data key </para>
    /// </summary>
    public class GS_COMMON_INFO_NOTIFYKEY_ACK
    {
        /** table data GroupKey  */
        public Int16 i16GroupKey;
        /** table data TextKey  */
        public Int32 i32TextKey;
    };
#endregion
    #region 이름 변경
    ///<summary>
    ///<para>캐릭터 이름 변경을 요청한다. </para>
    ///</summary>
    public class GS_CHANGECHARNAME_REQ
    {
        ///<summary>
        ///<para>변경할 캐릭터 이름</para>
        ///</summary>
        public char[] strcharname = new char[STRUCT.MAX_NAME_LENGTH + 1];
    };

    ///<summary>
    ///<para>캐릭터 이름 변경의 응답</para>
    ///</summary>
    public class GS_CHANGECHARNAME_ACK
    {
        ///<summary>
        ///<para>0 : 실패,1 : 성공, 2 : 중복</para>
        ///</summary>
        public Byte i8Result;
    };
    #endregion EventPAcket
    #region EventProductPacket
    /// <summary>
	/// <para>이벤트 아이템 지급 요청</para>
	/// </summary>
	public class GS_EVENTITEM_GIVE_REQ
	{
		/// <summary>
		/// Starts at -1 so a request that was never filled in can be told apart from event index 0.
		/// </summary>
		public Int32 i32EventIndex = -1;
	};
	/// <summary>
	/// <para>이벤트 아이템 지급 결과</para>
	/// </summary>
	public class GS_EVENTITEM_GIVE_ACK
	{
		public Int32 i32EventIndex = -1;		
		/** 11_스킬 이벤트 획득한 아이템 리스트 : index와 함께 룬등급 n값을 보내줌 
			T.CL.C.A_GM_EVENTITEM_GIVE_ACK   test */
        public SByte i8Result = -1;
	};

	/// <summary>
	/// <para>실시간 이벤트 정보 갱신 알림</para>
	/// </summary>
	public class GS_GAME_EVENT_ADD_NEW_NFY
	{
		/** 정보 갯수, Body Info 개수: (LoginGameEventInfoData * Header.i16Num)  */
		public Int16 event_num;
	};
	#endregion
	#region 소환
	/// <summary>
	/// <para>소환 요청</para>
	/// </summary>
	public class GS_BATTLE_SUMMON_REQ
	{
		/// <summary>
		/// This is the kind of summon requested. The reply echoes the type.
		/// </summary>
		public Byte i8Type; /* GIFT_OF_DRAGON */
	};
    /// <summary>
    /// <para>소환 결과</para>
    /// </summary>
    public class GS_BATTLE_SUMMON_ACK
    {
        /// <summary>
        /// This echoes the type of the summon that was carried out.
        /// </summary>
        public Byte i8Type;
    };
	#endregion 소환
	#region 강제 대상 선정 요청 / 알림
	/// <summary>
	/// <para>강제 타겟 요청</para>
	/// </summary>
	public class GS_BATTLE_FORCETARGET_REQ
	{
        /** 대상 캐릭터 */
        public Int16 i16BUID = -1;
    };
	/// <summary>
	/// <para>강제 타겟 결과</para>
	/// </summary>
	public class GS_BATTLE_FORCETARGET_ACK
	{
		/** 대상 캐릭터 */
		public Int16 i16BUID = -1;
		/** 0: 중지, 1: 강제 대상 1명, 2: 부장 20%, 3: 원하는곳 지형효과, 4: 원하는 곳 지뢰설치, 5: 부장무장 20% */
        public Int16 i16Result = -1;
		/** 적용된 숫자 */
		public Int16 i16Count = -1;
	};
	/// <summary>
	/// <para>셀 attrubte 변경(어떤 곳을 강제로 지정하였다-알림)</para>
	/// </summary>
	public class GS_BATTLE_CHANGECELLATB_REQ
	{
		/** 셀 attrubte */
		public Int32 i32CellATB;
		/** -1 : 삭제, > 0 생성 */
        public Int16 i16AreaIndex = -1;
    };
	/// <summary>
	/// <para>셀 attrubte 변경(어떤 곳을 강제로 지정하였다-알림)</para>
	/// </summary>
	public class GS_BATTLE_CHANGECELLATB_ACK
	{
		/** 개수 */
		public Int16 i16Count;
	};
	#endregion 강제 대상 선정 요청 / 알림
	#region 11_스킬 : 다이아몬드 다른 국가 친선 획득 요청, 아이템 등급에 개수만큼 요청 받음
	/// <summary>
	/// <para>다른 국가 친선 획득 재료 요청</para>
	/// </summary>
	public class GS_OTHERCOUNTRY_DIPLOMACY_NEED_REQ
	{
	};
	/// <summary>
	/// <para>다른 국가 친선 획득 재료 응답</para>
	/// </summary>
	public class GS_OTHERCOUNTRY_DIPLOMACY_NEED_ACK
	{
		/** 0 : sol > gold , 1 : item > gold */
		public Int16 i16Type;
		/** item > gold unique */
		public Int64 i64ItemUnique;
		/** item num */
		public Int32 i32ItemNum;
		/** sol > gold kind */
		public Int16 i16SolKind;
		/** sol num */
		public Int16 i16SolNum;
	};
	#endregion 다른 국가 친선 획득
	#region 강화
    /// <summary>
	/// <para>성장 상태 정보 요청 </para>
	/// </summary>
	public class GS_CHARACTER_EXTENSIONSTATEINFO_REQ
	{
		/** 0 : 성장 상태정보 요청, 1 : 이 상태정보로 스탯 적용하여라 , 2 : 하나하나 증가상태 알려준다, 3 성장으로 하나하나 증가하는 걸 알려준다 */
		public Byte i8State;
		/** 성장강제를 적용할 능력치 */
		public Int32 i32CharacterStateAtb;
	};
	/// <summary>
	/// <para>성장 상태 정보 결과 </para>
	/// </summary>
	public class GS_CHARACTER_EXTENSIONSTATEINFO_ACK
	{
		/** 0 : 성장 상태정보 요청 1 : 이 상태정보로 스탯 적용하여라 ,  2 : 하나하나 증가상태 알려준다 ,  3 성장으로 증가상태 알려준다 */
		public Byte i8State;
		/// <summary>
		/// This is the unit whose growth state is reported, with the state value and the stat it
		/// applies to.
		/// </summary>
		public Int16 i16CharUnique;
		public Int32 i32ExtensionStateInfo;
		public Int32 i32CharacterStateAtb;
		/** uint8_t bShowMessage;	// 0 : 메시지 표시 X, 그외   // 넘어온 파라미터가 1 : 메시지 표시 X */
		public Boolean bShowMessage;
	};
	#endregion 강화
	#region 부장기념
	/// <summary>
	/// <para>부장기념 무공전수1 요청</para>
	/// </summary>
	public class GS_LEARNGENERAL_SET_REQ
	{
        /** 기준 부장 GID */
        public Int64 i64BaseGID;
		/** 자료제공 부장 GID */
		public Int64[] targetGID = new Int64[50];
	};
    /// <summary>
	/// <para>부장 능력치 증감 데이터 </para>
	/// </summary>
	public class GENERAL_ADD_ABILITY
	{
		/// <summary>
		/// This is the general the ability change applies to, with the change for each stat.
		/// </summary>
		public Int64 i64GeneralID;
		public Int16 i16Attack;
		public Int16 i16Defense;
		public Int16 i16BattleDefense;

        /// <summary>
        /// <para>GENERAL_ADD_ABILITY 값 복사</para>
        /// </summary>
        /// <param name="pAddAbility">
        /// GENERAL_ADD_ABILITY Object
        /// </param>
        public void Set(GENERAL_ADD_ABILITY pAddAbility)
        {
            // A null source leaves every field as it was rather than clearing them, so callers
            // can't use a null argument to reset this object.
            if (pAddAbility == null)
            {
                return;
            }
            // Every field is copied one by one. If a field is added to this class, this method
            // needs a matching line or the new value will be silently dropped.
            i64GeneralID = pAddAbility.i64GeneralID;
            i16Attack = pAddAbility.i16Attack;
            i16Defense = pAddAbility.i16Defense;
            i16BattleDefense = pAddAbility.i16BattleDefense;
        }
	};
	/// <summary>
	/// <para>부장기념 무공전수1 완료</para>
	/// </summary>
	public class GS_LEARNGENERAL_SET_ACK
	{
		/** 0 : 성공     1 : 겹치는 스킬이 없음  2 : 돈이 부족함  3 : 기념 가능 횟수 매각 아님	4 : 성향 일치하지 않음 */
		public Int16 i16Result;
		/** 기준 부장 GID */
		public Int64 i64BaseGID;
		/** 자료제공 부장 GID */
		public Int64[] i64TargetGID = new Int64[50];

		/// <summary>
		/// This is allocated at construction so it is not null before the reply is filled.
		/// </summary>
		public Protocol.Plugin.Define.LEARN_INFO Learn_Info = new Protocol.Plugin.Define.LEARN_INFO();		
	};
	/// <summary>
	/// <para>기념 요금 확인 </para>
	/// </summary>
	public class GS_LEARNGENERAL_NEEDMONEY_REQ
	{
		/** 기준 부장 GID */
		public Int64 baseGID;
		/** 자료제공 부장 GID */
		public Int64[] targetGID = new Int64[5];
	};
	/// <summary>
	/// <para>기념 요금 결과 </para>
	/// </summary>
	public class GS_LEARNGENERAL_NEEDMONEY_ACK
	{
		/** 기준 부장 GID */
		public Int64 baseGID;
		/** 필요한 돈 */
		public Int64 needmoney;
		/** 자료제공 부장 GID */
		public Int64[] targetGID = new Int64[5];
	};
	/// <summary>
	/// <para>추가 능력치 </para>
	/// </summary>
	public class GS_GENERAL_ADD_ABILITY_REQ
	{
	};
	/// <summary>
	/// <para>추가 능력치 ACK</para>
	/// </summary>
	public class GS_GENERAL_ADD_ABILITY_ACK
	{
		/// <summary>
		/// This is the count of GENERAL_ADD_ABILITY records that follow.
		/// </summary>
		public Int16 i16Count;
	};
	#endregion 부장 기념
	#region 시나리오 Sub 필드 변경
	/// <summary>
	/// <para>시나리오 Sub 변경 요청</para>
	/// </summary>
	public class GS_BATTLE_FIELD_INFO_SUB_ACK
	{
		public Int16 i16AngerBattleStartLevel;
	};
	#endregion 시나리오 Sub 필드 변경
	#region 다음 stage 정보, 시나리오 요청 끝나고도 받을 수 있다. 전투 도중에는 못 받음
	/// <summary>
	/// <para>next stage 정보</para>
	/// </summary>
	public class GS_BATTLE_NEXTSTAGEINFO_ACK
	{
		public Int16 i16CameraPosNum;
		public Int16 i16GeneralNum;
		/** 5: 5 MILLI , 1 ~ 4 : 4 방향 */
		public Int16 i16LookAngle;
	};
	#endregion 다음 stage 정보, 시나리오 요청 끝나고도 받을 수 있다. 전투 도중에는 못 받음
	#region PK 전투 아이템 강화
	/// <summary>
	/// <para>강화 정보 보내는 지 갱신</para>
	/// <para>강화 정보 보내는 지 speed-up-Item-info 갱신 - dday : 하루안에 먼저 받는 작업요청</para>
	/// <para>게임서버에 연결되면 한번만 보낸다. </para>
	/// <para>접속할 때 캐릭터의 정보는 xlogin_get_charlist_ack</para>
	/// </summary>
	public class GS_ENHANCEITEM_REQ
	{
		/** 무장 CharKind */
		public Int32 SrcCharKind;
		/** 아이템 pos type */
		public Int32 nSrcPosType;
		/** 아이템 위치 */
        public Int16 nSrcItemPos;
		/** 아이템 고유번호 */
		public Int64 nItemIdx;
		/** 강화도구 uniq */
		public Int64 EnhanceItemUnique;
		/** 강화도구 개수  total_num */
		public Int32 EnhanceItemNum;
	};
	/// <summary>
	/// <para>강화 결과</para>
	/// </summary>
	public class GS_ENHANCEITEM_ACK
	{
		/** 강화 성공 결과 */
		public Int32 Result;  //기획 결정 사항  현재는 강화재료 열쇠 1개 만 가능 하다
		/** 강화 대상 */
		public Int64 nItemUnique;
		/** 증가치 */
		public Int32 nRankAdd;
		/** 강화 후 아이템 등급 */
		public Int32 nCurRank;
		/** 행운 수치 */
		public Int32 nLuckyPoint;
	};
	/// <summary>
	/// <para>강화 재료 갯수 확인</para>
	/// <para>강화 재료 보유체크</para>
	/// </summary>
	public class GS_ENHANCEITEM_MATERIAL_NUM_REQ
	{
		/** 무장 charkind */
		public Int32 SrcCharkind;
		/** 아이템 pos type */
		public Int32 SrcPosType;
		/** 아이템 위치 */
        public Int16 SrcPosItem;
		/** 교환대상 pos */
		public Int64 SrcItemUnique;
	};
	/// <summary>
	/// <para>강화 재료 갯수 확인</para>
	/// <para>강화 재료 보유체크</para>
	/// </summary>
	public class GS_ENHANCEITEM_MATERIAL_NUM_ACK
	{
		/** 말 Unique */
		public Int64 src_item_id;
		/** 필수 재료 */
		public Int64 tool_unique;
		/** 필수 재료 갯수 */
		public Int32 tool_num;
		/** 선택 재료 */
		public Int32 dragonball_num;
	};

	/// <summary>
	/// <para>수리된 아이템 정보</para>
	/// </summary>
	public class REPAIRITEM_INFO
	{
		/** 수리전 내구도 */
		public Int32 OldDur;
		/** 수리후 내구도 */
		public Int32 MaxDur;
		/** 아이템 등급 */
		public Int32 ItemRank;
		/** 아이템 고유번호 */
		public Int64 ItemUniq;
	};
	/// <summary>
	/// <para>강화 재료 분해/다시 기술 </para>
	/// </summary>
	public class GS_DISASSEMBLEITEM_REQ
	{
		/// <summary>
		/// This is Int32, while the other GIDs in this file are Int64.
		/// </summary>
		public Int32 GID;
		public Int64 nItemUniq;
		///	<summary>T.CL.C.ENUM_ITEMPOS</summary>
		public Byte byPosType;
		public Int16 nPosItem;
	};
	#endregion 무기 강화
	#region 직위 (CD)
	/// <summary>
	/// <para>주변 유닛 위치 요청 결과</para>
	/// </summary>
	public class GS_NPC_POSLIST_ACK
	{
		/// <summary>
		/// This is the number of NPC_POSITION entries that follow this header.
		/// </summary>
		public Int16 i16NumChars;
	};
	/// <summary>
	/// <para>캐릭터 상세보기 요청</para>
	/// </summary>
	public class NPC_POSITION
	{
		public Int16 i16CharUnique;
		/// <summary>
		/// This code identifies either a monster or an NPC.
		/// </summary>
		public Int16 i16CharCode;		// 몬스터 or NPC Code
		public POS3D Pos = new POS3D();
		public char[] strName = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	#endregion 직위 (CD)
	#region GM
	/// <summary>
	/// <para>계약기간 변경 GM COMMAND NFY</para>
	/// </summary>
	public class GS_GMCOMMAND_CMONEY_NFY
	{
		/// <summary>
		/// This is the amount added, and i64NewMoney is the balance after the change.
		/// </summary>
		public Int64 i64AddMoney;
		public Int64 i64NewMoney;
        public char[] strName_GM = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>컨트롤 C ITEM NFY</para>
	/// </summary>
	public class GS_GMCOMMAND_CITEM_NFY
	{
		/// <summary>
		/// This is the item amount given and the name of the GM who gave it.
		/// </summary>
		public Int32 i32ItemNum;
        public char[] strName_GM = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	///<para>GM Event Creating Speed</para>
	///</summary>
	public class GS_GMCOMMAND_PWTIME_NFY
	{
		public class GMCOMMAND_PWTIME_WORKS_INFO
		{
			/// <summary> 업무 및 트레이닝 타입 </summary>
			public Int64 i64TID;
			/// <summary> 업무 및 트레이닝 구분 </summary>
			public Byte i8CommandType;
			/// <summary>
			/// This is the character that the work entry belongs to.
			/// </summary>
			public Int32 i32CharKind;
			public Int64 i64CompleteTime;
		};
		/// <summary>
		/// This is the count of GMCOMMAND_PWTIME_WORKS_INFO entries that follow.
		/// </summary>
		public Int32 i32WorksNum;
        public char[] strName_GM = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	///<para>GM Scenario Creating </para>
	///</summary>
	//	T.CL.C.GM_COMMAND_SCENC_ACK
	public class GS_GMCOMMAND_SCENC_ACK
	{
		/// <summary>
		/// This is a fixed 32-char buffer for the scenario number text.
		/// </summary>
		public char[] szScenNum = new char[32];
	};
	/// <summary>
	///<para>잘못된 시나리오 있는 지 체크받기</para>
	///</summary>
	public class GS_GMCOMMAND_SCENCCHECK_ACK
	{
		/// <summary>
		/// This is the number of scenario entries reported after this header.
		/// </summary>
		public Byte byCount;
	};

	/// <summary>
	///<para>잘못된 셋팅의 시나리오삭제</para>
	///</summary>
	public class GS_GMCOMMAND_DELETE_INVENITEM_NFY
	{
		/// <summary>
		/// This is the inventory position type whose items are removed.
		/// </summary>
		public Int32 i32PosType;
	};
	/// <summary>
	/// <para>서버 정보 요청</para>
	/// </summary>
	public class GS_SERVER_CHARINFO_REQ
	{
		/// <summary>
		/// This is the character whose server-side counts are requested.
		/// </summary>
		public Int16 siCharUnique;
	};

	/// <summary>
	/// <para>서버 정보 요청</para>
	/// </summary>
	public class GS_SERVER_CHARINFO_ACK
	{
		/// <summary>
		/// These are the counts as the server sees them. The world totals are Int32 while the
		/// per-server ones are Int16.
		/// </summary>
		public Int16 i16MonsterCount;
		public Int16 i16NPCCount;
		public Int16 i16UserCount;
		public Int16 i16MaxUserCount;
		/// <summary>
		/// These are the current and max user counts for this server.
		/// </summary>
		public Int16 i16CurUserCount;
		public Int32 i32WorldMaxUsercount;
		public Int32 i32WorldCurUserCount;
	};
	#endregion GM
	#region 상태
	/// <summary>
	/// <para>부장 레벨</para>
	/// <para>3-1. 부장의 경험치가 올라갔을 경우  : GD_Itemdata_GeneralExp</para>
	/// </summary>
	public class GS_GENERAL_LEVEL_NFY
	{
		/// <summary>
		/// This is the outcome of the event that changed this general's level.
		/// </summary>
		public Int32 Result;			// 이벤트에 대한 결과값
		public Int64 i64CharID;			// 경험치를 얻은 부장의 CharID
		public Int64 i64GeneralID;		// 부장의 ItemUnq
		public Int32 i32GeneralLevel;	// 부장 레벨
		public Int64 i64Exp;				// 부장이 보유한 경험치
		public Int32 i32BattlePoint;	// 부장이 보유한 전투승리포인트
		/// <summary>
		/// This detail type goes with the action power value on the next line, as a pair.
		/// i16DetailType_Autobattle likewise goes with i32AutoBattleCount.
		/// </summary>
		public Int16 i16DetailType_ActionPower;
		public Int16 i16ActionPower;	// 부장이 보유한 행동력
		public Int16 i16DetailType_Autobattle;
		public Int32 i32AutoBattleCount;		// 오토 배틀 획수
		public Int32 i32CreateType;
	};
    /// <summary>
    /// <para>전투력 갱신</para>
    /// </summary>
    public class GS_GENERAL_COMBATPOWER_NFY
    {
        /// <summary>
        /// Kind of the general or the commander whose combat power changed.
        /// </summary>
        public Int32 CharKind = 0;				// 해당 부장 또는 수장의 Kind
        public Int64 i64CurCombatPower = 0;			// 갱신된 전투력
        public Int64 i64CombatPower = 0;			// 이전 갱신되었던 전투력
        /// <summary>
        /// Defaults to true, so the change is shown unless the sender clears it.
        /// </summary>
        public Boolean bShowText = true;			// 출력을 알림
    };
	#endregion 상태
	#region 병원
	/// <summary>
	/// <para>병원(병사) : </para>
	/// <para>후보 병사 들어옴</para>
	/// <para>DB의 있는 내용을 보내준다. </para>
	/// </summary>
	public class GS_ADD_HOSPITALWOUNDEDSOL_NFY
	{
		/// <summary>
		/// This is Int16 while SOL_CNT is Int32. The same pairing is used in the soldier healing
		/// notification.
		/// </summary>
		public Int16 Sol_Kind;
		public Int32 SOL_CNT;
	};
	/// <summary>
	/// <para>병원(부장) : </para>
	/// <para>후보 장수 들어옴</para>
	/// <para>DB의 있는 내용을 보내준다. </para>
	/// </summary>
	public class GS_ADD_HOSPITALWOUNDEDGEN_NFY
	{
		/// <summary>
		/// This is the unique value of the wounded general that has become available for treatment.
		/// </summary>
		public Int32 GEN_UNIQ;
	};
	/// <summary>
	/// <para>병원(부장) : </para>
	/// <para>치료 요청했다. HOSPITAL_HEALING_REQ 의미  치료가 완료</para>
	/// <para>장수 치유</para>
	/// </summary>
	public class GS_HOSPITAL_GENERAL_HEALING_NFY
	{
		/// <summary>
		/// This is the result of the healing. Money and Time are what the healing cost.
		/// </summary>
		public Int32 Result;
		/// <summary>
		/// This is the general that was healed.
		/// </summary>
		public Int64 GEN_IDX;
		public Int64 Money;
		public Int64 Time;
	};
	/// <summary>
	/// <para>병원(병사) : </para>
	/// <para>치료 요청했다. HOSPITAL_HEALING_REQ 의미  치료완료는 NFY로 받는다.  치료가 완료</para>
	/// <para>병사 치유</para>
	/// </summary>
	public class GS_HOSPITAL_SOLDIER_HEALING_NFY
	{
		/// <summary>
		/// This is the kind of soldier healed and how many, with the cost and time of the healing.
		/// </summary>
		public Int16 Sol_Kind;
		public Int32 SOL_CNT;
		public Int64 Money;
		public Int64 Time;
	};
    /// <summary>
    /// <para>Battle Fields - Soldiers : Recruitment</para>
    /// <para>병력 충원 이벤트</para>
    /// </summary>
    public class GS_BFSOLDIERS_RECRUITMENT_NFY
    {
        /** 부장 CharKind */
        public Int32[] GenCharKind = new Int32[ClientDefine.MAX_MILITARY];
        /** 병력 index */
        public Int16[] SolKind = new Int16[ClientDefine.MAX_MILITARY];
        /** 충원 되어진 병력 */
        public Int32[] SolGoodCnt = new Int32[ClientDefine.MAX_MILITARY];
        /** 대기중인 병력 */
        public Int32[] WaitSolCnt = new Int32[ClientDefine.MAX_MILITARY];

        /// <summary>
        /// Fills all four arrays with zero, one slot for each of the MAX_MILITARY entries. The
        /// arrays are already sized to that constant, so the loop bound and the array lengths have
        /// to stay equal.
        /// </summary>
        public GS_BFSOLDIERS_RECRUITMENT_NFY()
        {
            for (int i = 0; i < ClientDefine.MAX_MILITARY; ++i )
            {
                GenCharKind[i] = 0;
                SolKind[i] = 0;
                SolGoodCnt[i] = 0;
                WaitSolCnt[i] = 0;
            }
        }
    };
	#endregion 병원
	#region 친구
	/// <summary>
	/// <para>친구정보 알림, 몇개의 친구 정보가 왔다.</para>
	/// </summary>
	public class GS_FRIEND_LIST_NFY
	{
		/** 친구목록 정보 몇개인지 */
		public Byte byFriendInfoCount;
	};
	/// <summary>
	/// <para>WST_FRIEND_INFO :: 친구 로그인</para>
	/// </summary>
	public class GS_FRIEND_LOGIN_NFY
	{
		/// <summary>
		/// This is allocated at construction so it is never null before it is filled.
		/// </summary>
		public USER_FRIEND_INFO FriendInfo = new USER_FRIEND_INFO();		
	};
	/// <summary>
	/// <para>WST_FRIEND_INFO:: 친구 로그아웃</para>
	/// </summary>
	public class GS_FRIEND_LOGOUT_NFY
	{
		/// <summary>
		/// This is allocated at construction so it is never null before it is filled.
		/// </summary>
		public USER_FRIEND_INFO FriendInfo = new USER_FRIEND_INFO();
	};
	/// <summary>
	/// <para>WST_FRIEND_INFO :: 친구정보 월드X , 위치 X, Level</para>
	/// </summary>
	public class GS_FRIEND_UPDATE_NFY
	{	
		/// <summary>
		/// This is allocated at construction so it is never null before it is filled.
		/// </summary>
		public USER_FRIEND_INFO FriendInfo = new USER_FRIEND_INFO();
	};

	/// <summary>
	/// <para>추천 유저 목록</para>
	/// </summary>
	public class GS_FRIEND_SEARCH_REQ
	{
		/// <summary>
		/// This selects how the search is done. name or FaceBookID supplies the search key.
		/// </summary>
		public Byte ui8ApplyType;
		public Int16 i16WorldID;
		public char[] name = new char[STRUCT.MAX_NAME_LENGTH + 1];
		public char[] FaceBookID = new char[ClientDefine.MAX_FACEBOOK_ID_LEN + 1];
	};
	/// <summary>
	/// <para>추천 유저 목록 결과</para>
	/// </summary>
	public class GS_FRIEND_SEARCH_ACK
	{
		/// <summary> 실패 : 없는 유저입니다 </summary>
		public Int32 Result;
		/// <summary>
		/// This gives the world, ID and level of both the searcher and the found user.
		/// </summary>
		public Int32 i32SrcWorldID;
		public Int64 i64SrcCid;
		public Int32 i32SrcLevel;
		public Int32 i32TargetWorldID;
		public Int64 i64TargetCid;
		public Int32 i32TargetLevel;
		public char[] Name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>친구신청</para>
	/// </summary>
	public class GS_FRIEND_APPLY_REQ
	{
		/** 페북, 현재월드 친구, 기타월드 친구 */
		public Byte ui8ApplyType;
		/** 친구 고유ID 기타월드 친구 인 경우 의미 있음 */
		public Int64 i64TargetCID;
		/** 친구가 된 대상 캐릭터 이름. */
		public char[] FriendName = new char[STRUCT.MAX_NAME_LENGTH + 1];
		/** 페북 ID Email 또는 그 밖의 ID */
		public char[] FaceBookID = new char[ClientDefine.MAX_FACEBOOK_ID_LEN + 1];
		/// <summary>
		/// These platform names are sent alongside FriendName, in buffers of the same size.
		/// </summary>
		public char[] PlatformMyName = new char[STRUCT.MAX_NAME_LENGTH + 1];
		public char[] PlatformFriendName = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>GS_FRIEND_APPLY_YES_NO_REQ</para>
	/// </summary>
	public class GS_FRIEND_APPLY_YES_NO_REQ
	{
		/** 페북, 현재월드 친구, 기타월드 친구 */
		public Byte ui8YesNo;
		/// <summary>
		/// This is the name of the applicant being accepted or refused.
		/// </summary>
		public char[] Name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>친구 추가 결과</para>
	/// </summary>
	public class GS_ADD_FRIEND_ACK
	{
		/// <summary>E_FRIEND_RESULT_ADD</summary>
		public Int32 Result;
		/// <summary>
		/// This is the character added as a friend.
		/// </summary>
		public Int64 i64Cid;
		/// <summary>
		/// This is allocated up front, so it is not null even when Result reports failure.
		/// </summary>
		public USER_FRIEND_INFO pFriend = new USER_FRIEND_INFO();
	};
	/// <summary>
	/// <para>친구 삭제 요청</para>
	/// </summary>
	public class GS_DEL_FRIEND_REQ
	{
		/// <summary>
		/// This is the ID of the friend to remove.
		/// </summary>
		public Int64 i64FriendCID;
	};
	/// <summary>
	/// <para>친구 삭제 응답</para>
	/// </summary>
	public class GS_DEL_FRIEND_ACK
	{
		/// <summary>E_FRIEND_RESULT_DEL</summary>
		public Int32 Result;
		/// <summary>
		/// This is the friend that was removed.
		/// </summary>
		public Int64 i64FriendPersonID;
		/// <summary>
		/// This help-unit ID comes with the friend removal, per the trailing comment, so its icon
		/// can be removed.
		/// </summary>
		public Int64 i64HelpSolID;		//  스킬 강화 골드돈 선물 - ICON 지우기
	};

	#region 초대
	/// <summary>
	/// <para>(초대친구) 친구 초대 요청</para>
	/// </summary>
	// 일반적인 필드 영역에서
	public class GS_GUIDE_INVITE_FRIEND_REQ
	{
		/// <summary>
		/// The same request type comes back in the invite notification, so replies can be matched
		/// to requests.
		/// </summary>
		public Byte ui8ReqType;
	};
	/// <summary>
	/// <para>(초대친구) 친구초대 알림</para>
	/// </summary>
	// 일반적인 필드 영역에서
	public class GS_GUIDE_INVITE_FRIEND_NFY
	{
		/// <summary>
		/// This is the invite result, followed by the details of the person who sent the invite.
		/// </summary>
		public Int32 nResult;
		public Byte ui8ReqType;
		public Int64 nPersonID;
		public Int32 nLevel;
		public Int32 nFaceCharKind;
		/// <summary>
		/// This field's values come from E_INVITE_TYPE.
		/// </summary>
		public Byte ui8Invite_type;	// E_INVITE_TYPE
		public Int32 nInvitePerson_FriendCount;
		public char[] InviteName = new char[STRUCT.MAX_NAME_LENGTH + 1];
		public char[] InviteIntroMsg = new char[ClientDefine.MAX_FRIEND_INVITE_MSG + 1];
	};
	#endregion 초대
	#region 우호부장 친구에서 파악해야함
	/// <summary>
	/// <para>우호부장 리스트 요청</para>
	/// </summary>
	public class GS_FRIEND_HELPSOLINFO_REQ
	{
		/// <summary>
		/// This is the person whose help units are being asked for. The type field selects the kind
		/// of list.
		/// </summary>
		public Int64 nPersonID;
		///	<summary>T.CL.C.enumHELP_INFO_TYPE &dagger;</summary>
		public Byte type;
	};

	/// <summary>
	/// <para>우호부장 리스트 응답</para>
	/// </summary>
	public class GS_FRIEND_HELPSOLINFO_ACK
	{
		///	<summary>T.CL.C.enumHELP_INFO_TYPE &dagger;</summary>
		public Byte type;
		/** 친구 리스트 개수 */
		public Byte ui8FriendCount;
		/** 경험치 돈 장비 */
		public Byte ui8HelpSol_ExpCount;
	};

	/// <summary>
	/// <para>우호 부장 설정 요청/완료</para>
	///	enumHELP_SOL_RESULT &dagger;
	/// </summary>
	public class GS_FRIEND_HELPSOL_SET_REQ
	{
		/// <summary>
		/// This is the friend and the help unit to set.
		/// </summary>
		public Int64 i64FriendPersonID;
		public Int64 i64SolID;
	};
	/// <summary>
	/// <para>우호 부장 설정 요청/완료</para>
	///	enumHELP_SOL_RESULT &dagger;
	/// </summary>
	public class GS_FRIEND_HELPSOL_SET_ACK
	{
		/// <summary>
		/// The values come from enumHELP_SOL_RESULT, per the class summary.
		/// </summary>
		public Int32 i32Result;
		public Int64 i64FriendPersonID;
		public Int64 i64SolID;
		/// <summary>
		/// This flag tells whether the help unit is now in use after the set request.
		/// </summary>
		public Byte byHelpSolUse;
	};
	/// <summary>
	/// <para>우호 부장 반납요청 / 완료</para>
	/// </summary>
	public class GS_FRIEND_HELPSOL_UNSET_REQ
	{
		/// <summary>
		/// This is the friend and help unit to return, with the experience they gained.
		/// </summary>
		public Int64 i64FriendPersonID;
		public Int64 i64SolID;
		public Int64 i64AddExp;
	};
	/// <summary>
	/// <para>우호 부장 반납요청 / 완료</para>
	/// </summary>
	public class GS_FRIEND_HELPSOL_UNSET_ACK
	{
		/// <summary>
		/// This is the outcome of the return, with the experience and the rewards given.
		/// </summary>
		public Int32 i32Result;
		public Int64 i64FriendPersonID;
		public Int64 i64SolID;
		public Int64 i64Exp;
		/// <summary>
		/// The comment marks this value as one-time, so it is not a running total. The same goes
		/// for i64GiveMoney below.
		/// </summary>
		public Int64 i64CharDetailCount_HelpSolGiveItem;	// 일회성
		public Int64 i64GiveMoney;					// 일회성
		public Int64 i64TotalMoney;
		public Byte byRewardType;
	};
	/// <summary>
	/// <para>우호 부장 정보 갱신</para>
	/// </summary>
	public class GS_FRIEND_HELPSOLINFO_UPDATE_NFY
	{
		/// <summary>
		/// This is the friend whose help unit info changed.
		/// </summary>
		public Int64 i64FriendPersonID;
		public FRIEND_HELPSOLINFO FriendHelpSolInfo = new FRIEND_HELPSOLINFO();
	};
	#endregion 우호부장
	#region 지인추종
	/// <summary>
	/// <para>지인 추종요청</para>
	/// </summary>
	// 추종 요청시에 결과 나올 때 
	public class GS_FOLLOWCHAR_REQ
	{
		/** 추종 대상 캐릭터 고유 ID */
		public Int64 i64CID;
		/** 추종대상 캐릭터 이름 */
		public char[] Name = new char[STRUCT.MAX_NAME_LENGTH + 1];
	};
	/// <summary>
	/// <para>지인 추종결과</para>
	/// </summary>
	// 동시에 위치 정보도.
	public class GS_FOLLOWCHAR_ACK
	{
		/// <summary>실패면 추종 해제</summary>
		public Int16 i16Result;
		/** 추종 대상 캐릭터 고유 ID */
		public Int64 i64CID;
		/** 추종대상 캐릭터 Unique */
		public Int16 i16DunID;
		/** 추종대상 캐릭터 Unique */
		public Byte i8SecID;
		/** 추종대상 캐릭터 Unique */
		public Byte i8DInDunID;
		/** 추종대상 캐릭터 Unique */
		public Int32 i32ChannelID;
		/** 추종대상 캐릭터 Unique */
		public Int32 i32WorldID;
		/** 추종대상 캐릭터 이름 */
		public char[] Name = new char[STRUCT.MAX_NAME_LENGTH + 1];
		/** 추종대상 캐릭터 위치 */
		public POS3D pos = new POS3D();
	};
	#endregion 지인추종

	/// <summary>
	/// <para>국가 통솔자 체크 알림</para>
	/// </summary>
	public class GS_MILITARY_LEADER_CHECK_REQ
	{
		/// <summary>
		/// This is the military unit whose leader is being checked.
		/// </summary>
		public Byte MilitaryUniq;
		/// <summary>
		/// This is Int32, while the leader IDs in the reply are Int64.
		/// </summary>
		public Int32 NewReaderID;
	};
	/// <summary>
	/// <para>GS_MILITARY_LEADER_CHECK_ACK</para>
	/// </summary>
	public class GS_MILITARY_LEADER_CHECK_ACK
	{
		/// <summary>
		/// This is the result, with the previous leader and the new leader.
		/// </summary>
		public Int32 Result;
		public Byte MilitaryUniq;
		public Int64 OldLeaderIdx;
		public Int64 NewLeaderIdx;
	};
	/// <summary>
	/// <para>GS_MILITARY_CHANGEGENERAL_REQ</para>
	/// <para>GS_MILITARY_CHANGEFORWARDGENERAL : 어떤 포지션에 넣고 싶어요</para>
	/// </summary>
	public class GS_MILITARY_CHANGEGENERAL_REQ
	{
		/// <summary>
		/// This is the military unit being reorganised.
		/// </summary>
		public Byte MilitaryUniq;
		/// <summary>
		/// Per the trailing comment, a value of 0 means there is no unit to move.
		/// </summary>
		public Int64 GIdx;	// 부장 Uniq  : 추가 부대 수정할 때 스왑 기능으로 변경한다. 2013/09/25
		public Byte Type;	// 추가/해당 위치/교체/스왑 : MilitaryRestructuring : 이동할 부대가 없다면 G_IDX 가 0 으로 오게 된다.
	};
	/// <summary>
	/// <para>GS_MILITARY_CHANGEGENERAL_ACK</para>
	/// <para>부대 재구성 결과,  하나하나 위치 옮길 수 있어서 위치도 같이 보냄 1개씩 구식</para>
	/// </summary>
	public class GS_MILITARY_CHANGEGENERAL_ACK
	{
		/// <summary>
		/// This is the result for one move. The ack is sent once for each position.
		/// </summary>
		public Int32 Result;
		public Byte MilitaryUniq;
		public Int64 GIdx;	// 좌표 위치 에 어떤 부장이
		public Byte Type;
		/// <summary>
		/// Per the trailing comment, position 0 is the centre slot, which holds the leader.
		/// </summary>
		public Int16 Pos;   // 0 : 중앙에 팀장
	};	
	/// <summary>
	/// <para>국가 자원 정보</para>
	/// </summary>
	public class RESOURCE_DEFAULT_INFO
	{
		/// <summary>
		/// This is the resource, its max and current values, and its mine state.
		/// </summary>
		public Int32 si32ResourceID;		
		public Int32 si32ResourceMaxValue;
		public Int32 si32ResourceCurrentValue;
		public Int32 si32MineSate;
		/// <summary>
		/// Unlike the other name buffers, this one is a fixed 20 chars and is not sized from
		/// MAX_NAME_LENGTH, so its length has to match the server layout on its own.
		/// </summary>
		public char[] occupationGuildname = new char[20];
	}
	#endregion 지원군
};
