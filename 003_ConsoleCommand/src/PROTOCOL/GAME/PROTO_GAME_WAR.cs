using System;
using System.Runtime.InteropServices;

using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
	/////////////////////////////////////////////////// 전투 /////////////////////////////////////////////////////////////////

    public class GS_WORLDMAP_BATTLE_START_NFY
    {
        public int result;
        /// <summary>
        /// Created with the message so a handler never sees a null battle_info.
        /// </summary>
        public BATTLE_INFO battle_info = new BATTLE_INFO();
    }

	public class GS_WORLDMAP_BATTLE_RESULT_NFY
	{
		public byte win;
		public byte is_attacker;
		public long general_id;
		public BATTLE_RESULT_UNIT_INFO enemy_info = new BATTLE_RESULT_UNIT_INFO();
		public long AllyBattleID;
		/// <summary>
		/// Holds up to 20 characters plus one slot, matching the 20 + 1 name buffers used across
		/// these messages; keep the length the same as the other name fields.
		/// </summary>
		public char[] castle_leader_name = new char[20 + 1];
	}

	public class GS_WAR_RETURN_COMPLETE_NFY
	{
		public int result;      
		public BATTLE_INFO battle_info = new BATTLE_INFO();
	}

	public class GS_WORLDMAP_RECALL_REQ
	{
		public long i64ItemUnique;
		public int itemnum;
		public BATTLE_INFO battle_info = new BATTLE_INFO();		
	}

	public class GS_WORLDMAP_RECALL_ACK
	{
		public int result;
		public long war_id;
		public long general_id;
		public long AllyBattleID;
	}   

	public class GS_WORLDMAP_WAR_ACCELERATE_REQ
	{
		public long war_id;
		public long useItemKind;
	}

	public class GS_WORLDMAP_WAR_ACCELERATE_ACK
	{
		public int result;
		public long war_id;
	}

	public class GS_SCOUT_RESULT_NFY
	{
		public int result;
		public byte HistoryType;
		public byte ResourceType;
		/// <summary>
		/// Same 20 + 1 character layout as the other user-name buffers; the array is allocated here
		/// so the field is never null before it is filled.
		/// </summary>
		public char[] target_user_name = new char[20 + 1];
	
	}



	public class GS_WORLDMAP_FIND_NEAR_MON_REQ
	{
		public int find_mon_lv;
		public int x;
		public int y;
		public byte ui8Group;
		public byte ui8GuildAtt_Mob;            // 길드 이벤트 몬스터
		public byte ui8CheckResource;
		public byte ui8Type;
	}

	public class GS_WORLDMAP_FIND_NEAR_MON_ACK
	{
		public int result;
		public int find_mon_lv;
		public int x;					// 입력
		public int y;

		/// <summary>
		/// Created up front so a handler can read find_mon even when nothing was found; the object
		/// is then the default one, not null.
		/// </summary>
		public WORLDMAP_UNIT_INFO find_mon = new WORLDMAP_UNIT_INFO();
	}

	//길드 이벤트 몬스터를 위한 패킷 (2방식)
	public class GS_WORLDMAP_FIND_NEAR_MON_GROUP_ACK
	{
		public int result;
		public int find_mon_lv;
		public int x;					// 입력
		public int y;				// 입력
		public byte ui8GuildAtt_Mob;            // 길드 이벤트 몬스터
		public byte ui8CheckResource;
		/// <summary>
		/// Holds exactly three results; the constructor fills every slot, so readers can index 0 to
		/// 2 without a null check. If this length changes, the loop bound below must change with
		/// it.
		/// </summary>
		public WORLDMAP_UNIT_INFO[] find_mon = new WORLDMAP_UNIT_INFO[3];

		//INIT
		public GS_WORLDMAP_FIND_NEAR_MON_GROUP_ACK() 
		{
			// The bound is hard-coded to 3 and must match the array length above, or slots are
			// left null or the loop throws IndexOutOfRangeException.
			for (int i = 0; i < 3; i++)
			{
				find_mon[i] = new WORLDMAP_UNIT_INFO();
			}
		}
	}

	public class GS_STORE_INFO_REQ
	{
		public int i32StoreType;
		public int i32StoreMode;      // eSTORE_BUYMODE_ANYWHERE : 어디서나구매모드, eSTORE_BUYMODE_NPC : NPC에서만 구매 가능 모드 ( eNPCKIND )

		public bool bShowDLG;  // 업데이트 여부
	}

	public class GS_STORE_INFO_ACK
	{
		public int i32StoreType;
		public int i32StoreMode;        // 구매모드
		public short i16BaseCount;      // 일정시간마다 재충전되는 머니바우처 갯수 (몇 개씩 재충전되는지)

		public short i16Count;          // 바우처의 최초 갯수(항상 0)
		public short i16BuyCount;       // 바우처내 현재 갯수 (현재 바우처 갯수)
		public byte i8Login;          // 접속위한 업데이트시 0, 로그인시 1

		public bool bStart;
		public bool bEnd;

		public int i32VoucherRefillTime;        // 요구시간

		/// <summary>
		/// Defaults to true, unlike the request field of the same name, which defaults to false; a
		/// message built locally shows the dialog unless told not to.
		/// </summary>
		public bool bShowDLG = true;    // 업데이트 여부

		public short i16ItemVoucherDataCount;
	
	}


	public class GS_TUTORIAL_STEP_NFY
	{
		public short i16TutorialStep;
	}
	///////////////////////////////////
	public class GS_GENERAL_GRADE_SET_REQ
	{
		public long m_i64GeneralID;
	}

	public class GS_GENERAL_GRADE_SET_ACK
	{
		public int m_nResult;
		public long m_i64GeneralID;
		public int m_i32GeneralGrade;
	}

	///////////////////////////////////
	public class GS_GENERAL_AWAKEN_REQ
	{
		public long m_i64GeneralID;
	}

	public class GS_GENERAL_AWAKEN_ACK
	{
		public int m_nResult;
		public long m_i64GeneralID;
		public int m_i32GeneralGrade;
		public int m_i32ResultMoohonStoneCnt;
	}

	///////////////////////////////////
	public class GS_CHARACTER_COUNTRY_SET_REQ
	{
		public int m_Country;           // 나라 종류
	}

	public class GS_CHARACTER_COUNTRY_SET_ACK
	{
		public int m_nResult;
		public int m_Country;               //  나라
		public int m_GeneralCharKind;       //  주장 cvalue_id 
		public int general_cnt;             //  장수 수
	}

	/////////////////////////////////////////////////// 부대원 장수 设置 /////////////////////////////////////////////////////////////////
	public class GS_GENERAL_SUB_SET_REQ
	{
		public long m_GeneralID;	// 부대장id
		public int m_Slot;			// 슬롯번호
		public long m_SubGeneralID;	// 후보생id
	}
	// 응답
	public class GS_GENERAL_SUB_SET_ACK
	{
		public int m_nResult;       //  
		public long m_GeneralID;	// 부대장id
		public int m_Slot;			// 슬롯번호
		public long m_SubGeneralID;	// 후보생id
	}

	/////////////////////////////////////////////////// 부대원 장수 제거 /////////////////////////////////////////////////////////////////
	public class GS_GENERAL_SUB_DEL_REQ
	{
		public long m_GeneralID;	// 설정할 부대장id
		public int m_Slot;			// 슬롯번호 
		public long m_SubGeneralID;	// 부대원에서 제외할 CID
	}
	// 응답
	public class GS_GENERAL_SUB_DEL_ACK
	{
		public int m_nResult;       //  
		public long m_GeneralID;	// 설정할 부대장id
		public int m_Slot;			// 슬롯번호 
		public long m_SubGeneralID;	// 부대원에서 제외할 CID
	}

	/////////////////////////////////////////////////// 상점구입 /////////////////////////////////////////////////////////////////
	public class GS_STORE_BUY_ITEM_REQ
	{
		public Int16 m_Type;
		public Int32 m_Group;
		public Int64 m_StoreIDX;
		public Int32 m_BuyCount;
	}

	public class GS_CHARINFO_SAVE_NFY
	{
		public Int64 npsn;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64 + 1)]
		public char[] eMail = new char[64 + 1];

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 162 + 1)]
		public char[] deviceID = new char[162 + 1];
	}

   

    public class GS_CHAR_LEVEL_UP_NFY
    {
        public Int32 i32Level;
        public Int32 i32SkillPoint;
    }
    public class GS_GMCOMMAND_CHAR_LEVEL_NFY
    {
        public Int32 i32Level;
        public Int64 i64Exp;
    }
    public class GS_CHAR_EXP_NFY
    {
        public Int64 i64Exp;
        public byte ui8IsShowMessage;
    }
    /////////////////////////////////////////////////////////////////////////////////////////////
    // Name : 스킬설정 요청/응답 패킷
    // Date : 2014. 4. 8
    ///////////////////////////////////////////////////////////////////////////////////////////// 
    public class GS_GOONZU_SKILL_SET_REQ
    {
        /// <summary>
        /// The arrays always carry 100 entries whatever type is chosen; with type 2 the kind list
        /// is ignored, so its contents do not matter then.
        /// </summary>
        public byte byteType; // 0 = 설정, 1 = 미설정, 2 = 전체설정(i32SkillKind는 무시해도됨)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int32[] i32SkillKind = new Int32[100]; // 설정할 스킬 인덱스 리스트  
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int32[] i32SkillLevel = new Int32[100]; // 스킬 레벨
    }
    public class GS_GOONZU_SKILL_SET_ACK
    {
        public Int32 i32Result;             // 결과
        public byte byteType; // 0 = 패시브 스킬, 1 = 엑티브 스킬, 2 = 공성 스킬, 3 = 진형, 4 = 탭가능스킬,
        public Int32 i32SkillPoint;         //  잔여포인트
        public Int32 i32BuffCount;          //  버프 갯수
        /// <summary>
        /// All four arrays are parallel and sized 100 through SizeConst; entry i of each describes
        /// the same skill, and changing one size without the others breaks that pairing.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int32[] i32SkillKind = new Int32[100];        // 변경하는 스킬 인덱스
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int32[] i32SkillLevel = new Int32[100];       // 변경하는 스킬레벨
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int64[] i64SkillCompleteTime = new Int64[100];// 쿨타임
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int64[] i64SkillWaitCompleteTime = new Int64[100];// 바인딩 시간
    }
    /////////////////////////////////////////////////////////////////////////////////////////////
    // Name : 스킬초기화 요청/응답 패킷
    // Date : 2014. 4. 8
    /////////////////////////////////////////////////////////////////////////////////////////////
    public class GS_GOONZU_SKILL_INIT_REQ
    {
    }
    public class GS_GOONZU_SKILL_INIT_ACK
    {
        public Int32 i32Result;             // 결과     
        public Int32 i32SkillPoint;         // 잔여포인트
    }
    /////////////////////////////////////////////////////////////////////////////////////////////
    // Name : 스킬 로드
    // Date : 2014. 4. 8
    /////////////////////////////////////////////////////////////////////////////////////////////
    public class GS_LOAD_GOONZU_SKILL_NFY
    {
        /// <summary>
        /// Only the first i32Count entries of the parallel arrays below are meaningful; the rest
        /// stay at their zero defaults, always within the fixed size of 100.
        /// </summary>
        public Int32 i32Count;        // 갯수
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int32[] i32SkillKind = new Int32[100];        // 스킬 인덱스
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int32[] i32SkillLevel = new Int32[100];       // 스킬레벨
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int64[] i64SkillCompleteTime = new Int64[100];// 쿨타임
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Int64[] i64SkillWaitCompleteTime = new Int64[100];// 바인딩 시간
    }
   
    /////////////////////////////////////////////////// 스킬사용 /////////////////////////////////////////////////////////////////
    public class GS_GOONZU_ACTIVE_SKILL_USE_REQ
    {
        public Int32 i32SkillKind;
    }
    public class GS_GOONZU_ACTIVE_SKILL_USE_ACK
    {
        public Int32 ResultCode;
        public Int32 i32SkillKind;
        public Int64 i64CompleteTime; // 완료시간
        /// <summary>
        /// Carried with the completion time, but the field's own comment marks it as ignored.
        /// </summary>
        public Int64 i64WaitCompleteTime; // 무시되는 완료 시간 
    }
    /////////////////////////////////////////////////// 스킬 완료 /////////////////////////////////////////////////////////////////
    public class GS_GOONZU_ACTIVE_SKILL_COMPLETE_NFY
    {
        public Int32 i32SkillKind;
        public Int64 i64CompleteTime; // 완료시간
        public Int64 i64WaitCompleteTime; // 무시되는 완료 시간 
    }
    // 스킬 포인트 업데이트
    public class GS_GOONZU_SKILL_POINT_UPDATE_NFY
    {
        public Int32 i32SkillPoint;           // 무쌍스킬 포인트
        /// <summary>
        /// Kept apart from i32SkillPoint; the two point pools are updated in the same message but
        /// are not added together here.
        /// </summary>
        public Int32 i32SkillPointFSP;        // FSP S스킬 포인트
        public byte ui8IsShowMessage;
    }

    /////////////////////////////////////////////////// 연구 시작 /////////////////////////////////////////////////////////////////
    public class GS_RESEARCH_WORK_START_REQ
    {
        public Int64 i64ResearchIDX;          // 
        public Int64 i64GeneralID;            // 
    }

    // 응답
    public class GS_RESEARCH_WORK_START_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;          // 
        public Int32 i32ResearchLevel;        // 
        public Int64 i64CompleteTime;         // 
        public Int64 i64GeneralID;            // 
    }

    /////////////////////////////////////////////////// 진행중인 연구를 완료 신호 /////////////////////////////////////////////////////////////////
    public class GS_RESEARCH_WORK_COMPLETE_REQ
    {
        public Int64 i64ResearchIDX;          // 
    }

    // 응답
    public class GS_RESEARCH_WORK_COMPLETE_ACK
    {
        public Int32 i32Result;             // 

        public Int64 i64ResearchIDX;          // 
        public Int32 i32ResearchLevel;        // 
        public Int64 i64GeneralID;            // 
    }

    /////////////////////////////////////////////////// 연구 완료  x /////////////////////////////////////////////////////////////////
    // 연구 수동 취소
    public class GS_RESEARCH_WORK_CANCEL_REQ
    {
        public Int64 i64ResearchIDX;          //  
    }
    public class GS_RESEARCH_WORK_CANCEL_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;          // 
        public Int32 i32ResearchLevel;        // 
        public Int64 i64GeneralID;            // 
    }

    /////////////////////////////////////////////////// 현재 남아있는 연구 리스트를 클라로 보냄  /////////////////////////////////////////////////////////////////
    public class GS_LOAD_RESEARCH_WORK_NFY
    {
        public Int32 i32Count;
    }
    // 연구 로드.
    public class GS_LOAD_RESEARCH_NFY
    {
        public Int32 i32Count;
    }

    public class GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ
    {
        public Int64 i64ResearchIDX;          //  
        public Int64 i64GeneralID;
        /// <summary>
        /// Same flag as in the soldier-research request, placed as the last field of the message.
        /// </summary>
        public bool bIsOnProcess;
    }

    // 응답
    public class GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;          // 
        public Int32 i32ResearchLevel;        // 
        public Int64 i64GeneralID;            // 
    }

    /////////////////////////////////////////////////// 현재 남아있는 연구 리스트 refresh /////////////////////////////////////////////////////////////////
    public class GS_REFRESH_RESEARCH_WORK_NFY
    {
        public Int32 i32Count;
    }

    /////////////////////////////////////////////////// GM COMMAND 시설물 Lv 초기화! /////////////////////////////////////////////////////////////////
    public class GS_GM_RESEARCH_INIT_NFY
    {
        public Int32 i32Result;
    }
    /////////////////////////////////////////////////// 시설물 Level UP 연구작업 시작/////////////////////////////////////////////////////////////////
    public class GS_SOLDIER_RESEARCH_WORK_START_REQ
    {
        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
        public Int64 i64GeneralID;          // -> 부대원 연구 장수 cid            
    }

    /////////////////////////////////////////////////// 시설물 Level UP 연구 작업 시작  /////////////////////////////////////////////////////////////////
    // 응답
    public class GS_SOLDIER_RESEARCH_WORK_START_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
        public Int32 i32ResearchLevel;      // -> 부대원 연구 레벨
        public Int64 i64CompleteTime;       // -> 부대원 연구 완료시간
        public Int64 i64GeneralID;          // -> 부대원 연구 장수 cid   
        /// <summary>
        /// The field's comment says there is always exactly one research building, so a single ID
        /// is enough here.
        /// </summary>
        public Int64 i64BuildingID;      // -> 연구소 cid (무조건 하나 - 나중에 확장될시 삭제예정) 
    }

    /////////////////////////////////////////////////// 시설물 Level UP 연구작업을 완료신호  /////////////////////////////////////////////////////////////////
    public class GS_SOLDIER_RESEARCH_WORK_COMPLETE_REQ
    {
        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
    }


    /////////////////////////////////////////////////// 시설물 Level UP 연구 작업 완료  /////////////////////////////////////////////////////////////////
    // 응답
    public class GS_SOLDIER_RESEARCH_WORK_COMPLETE_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
        public Int32 i32ResearchLevel;      // -> 부대원 연구 레벨
        public Int64 i64GeneralID;          // -> 부대원 연구 장수 cid   
        public Int64 i64BuildingID;      // -> 연구소 cid (무조건 하나 - 나중에 확장될시 삭제예정)
    }

    /////////////////////////////////////////////////// 현재 남아있는 시설물 Level UP 연구 작업 리스트를 클라로 보냄  /////////////////////////////////////////////////////////////////
    // 연구 로드.
    public class GS_LOAD_SOLDIER_RESEARCH_WORK_NFY
    {
        public Int32 i32Count;
    }
    public class GS_LOAD_SOLDIER_RESEARCH_NFY
    {
        public Int32 i32Count;
    }

    /////////////////////////////////////////////////// 클라 - 서버 동기화확인을 위해 보냄 /////////////////////////////////////////////////////////////////
    public class GS_IMMEDIATE_SOLDIER_RESEARCH_WORK_COMPLETE_REQ
    {
        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
        public Int64 i64GeneralID;          // -> 부대원 연구 장수 cid
        /// <summary>
        /// The field's comment says the server skips its cool-down check for 5 seconds after it
        /// sends this message.
        /// </summary>
        public bool bIsOnProcess; //쿨타임 체크를 위해 서버에서 보내준후 5초간 체크를 무시
    }

    /////////////////////////////////////////////////// 클라 - 서버의 동기화 확인을 위해 refresh  /////////////////////////////////////////////////////////////////
    // 응답
    public class GS_IMMEDIATE_SOLDIER_RESEARCH_WORK_COMPLETE_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
        public Int32 i32ResearchLevel;      // -> 부대원 연구 레벨
        public Int64 i64GeneralID;          // -> 부대원 연구 장수 cid   
        public Int64 i64BuildingID;      // -> 연구소 cid (무조건 하나 - 나중에 확장될시 삭제예정)
    }

    // 현재 남아있는 연구 리스트 refresh
    public class GS_REFRESH_SOLDIER_RESEARCH_WORK_NFY
    {
        public Int32 i32Count;
    }

    /////////////////////////////////////////////////// GM COMMAND 시설물 Lv 초기화! /////////////////////////////////////////////////////////////////
    public class GS_GM_SOLDIER_RESEARCH_INIT_NFY
    {
        public Int32 i32Result;
    }

    /////////////////////////////////////////////////// 시설물 Level UP 연구작업 수동 정지 /////////////////////////////////////////////////////////////////
    public class GS_SOLDIER_RESEARCH_WORK_CANCEL_REQ
    {
        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
    }

    /////////////////////////////////////////////////// 시설물 Level UP 연구 작업 수동 정지  /////////////////////////////////////////////////////////////////
    // 응답
    public class GS_SOLDIER_RESEARCH_WORK_CANCEL_ACK
    {
        public Int32 i32Result;             // 결과

        public Int64 i64ResearchIDX;        // -> 부대원 연구 indexx
        public Int32 i32ResearchLevel;      // -> 부대원 연구 레벨
        public Int64 i64GeneralID;          // -> 부대원 연구 장수 cid   
        public Int64 i64BuildingID;      // -> 연구소 cid (무조건 하나 - 나중에 확장될시 삭제예정) 
    }

    public class GS_WAR_ENEMY_INFO_GET_REQ
    {
        public Int64 i64WarID;
        public byte ui8WarIDListReq;
    }

    public class GS_WAR_ENEMY_INFO_GET_ACK
    {
        /// <summary>
        /// The two counts are different things: i32Count is the plus count and i32WarCount is the
        /// count of war IDs, per the field comments.
        /// </summary>
        public Int32 i32Count;				// PlusCount
        public Int32 i32WarCount;			// ID Count
        public WAR_ENEMY_INFO warEnemyInfo = new WAR_ENEMY_INFO();
    }

    /////////////////////////////////////////////////// 체력 업뎃 공통 알림 패킷 /////////////////////////////////////////////////////////////////
    public class GS_NEW_ACTIONPOWER_UPDATE_NFY
    {
        public Int64 i64ActionPower;            // 행동력
        public Int64 i64ActionPowerTime;          // 행동력 완치 시간
        /// <summary>
        /// 0 means the banner is not shown and 1 means it is, per the field comment; any other
        /// value is not described there.
        /// </summary>
        public byte ui8IsShowMessage; // 체력 변경 메세지 banner 메세지(받는 쪽에서 0 = show하지않음 > boss 자동출현 처리, 1 = show 파견군이 돌아왔을때?)
    }

    /////////////////////////////////////////////////// 타인 군주 정보 리스트 요청 {0/1, ㅤ} /////////////////////////////////////////////////////////////////
    public class GS_OTHER_GOONZU_INFO_REQ
    {
        public Int64 i64OtherCharID;
    }
    public class GS_OTHER_GOONZU_INFO_ACK
    {
        public Int32 i32Level;
        public Int64 i64Exp;
        //MARSHAL - 캐릭터 name
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 + 1)]
        public char[] Name = new char[20 + 1];
        public Int32 i32Country;
        public byte ui8GuildRank;
        //MARSHAL - 소속된 길드명
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 + 1)]
        public char[] GuildName = new char[20 + 1];
        //MARSHAL - sercver name 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 + 1)]
        public char[] ServerName = new char[20 + 1];
        //MARSHAL - channel명
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 + 1)]
        public char[] ChannelName = new char[20 + 1];
        public Int64 i64CreateTime;
        public Int64 i64KillPoint;
        public Int64 i64MilitaryPoint;
        //MARSHAL -  군주 캐릭터 comment
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40 + 1)]
        public char[] Comment = new char[40 + 1];
        public Int32 i32GeneralCharKind;
        public Int32 i32JobID;
        //MARSHAL - 계급명
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5 + 1)]
        public char[] RankName = new char[5 + 1];
        /// <summary>
        /// Last field of the layout; new fields go after it so the offsets of earlier fields do not
        /// move.
        /// </summary>
        public Int64 i64CharID;
    }

    public class GS_GOONZU_PORTRAIT_CHANGE_REQ
    {
        public Int32 i32CharKind;
    }
    public class GS_GOONZU_PORTRAIT_CHANGE_ACK
    {
        public Int32 i32CharKind;
    }

    public class GS_GOONZU_COMMENT_SET_REQ
    {
        /// <summary>
        /// The comment buffer here and in the reply is 40 + 1, the same size as Comment in the
        /// profile reply, so a comment that fits one fits the others.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40 + 1)]
        public char[] szComment = new char[40 + 1];
    }

    public class GS_GOONZU_COMMENT_SET_ACK
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40 + 1)]
        public char[] szComment = new char[40 + 1];
    }

    /////////////////////////////////////////////////// 캐릭터 초기화 /////////////////////////////////////////////////////////////////
    public class GS_ITEM_USE_CHAR_INIT_PREMIUM_REQ
    {
        /// <summary>
        /// Placeholder byte so the otherwise empty request still has a body; its value is not read
        /// here.
        /// </summary>
        public byte ui8Dummy;
    }

    public class GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK
    {
        public Int32 i32Result;
        public Int64 i64CharID_Old;
    }
    /////////////////////////////////////////////////// 신규 캐릭터 삭제 /////////////////////////////////////////////////////////////////
    public class GS_CHARACTER_DELETE_REQ
    {
        public byte ui8Dummy;
    }

    public class GS_CHARACTER_DELETE_ACK
    {
        public Int32 i32Result;
        public Int64 i64CharID;
    }

    // 기존 초기화 패킷
    public class GS_CHARACTER_INIT_REQ
    {
        public byte ui8Dummy;
    }

    public class GS_CHARACTER_INIT_ACK
    {
        public Int32 i32Result; // -ErrorCode
        public Int64 i64CharID_Old;
    }

    /////////////////////////////////////////////////// 월드맵 상태 /////////////////////////////////////////////////////////////////
    public class GS_WORLD_STATE_GET_REQ
    {
        public byte ui8Dummy;             // 더미
    }

    public class GS_WORLD_STATE_GET_ACK
    {
        public Int32 i32Count;
    }

    /////////////////////////////////////////////////// 서버이동 /////////////////////////////////////////////////////////////////
    public class GS_SERVER_MOVE_REQ
    {
        public Int16 i16WorldID;        // 이동할 월드ID
    }

    public class GS_SERVER_MOVE_ACK
    {
        public Int32 i32Result;
        public Int16 i16WorldID;        // 이동할 월드ID
    }

    public class GS_SERVER_MOVE_FOR_DORMANT_NFY
    {
        public Int32 i32Result;
        public Int16 i16WorldID;        // 이동할 월드ID
    }

    /////////////////////////////////////////////////// 보물 용임 GT판 - 승급과정 and 왕좌의 방 /////////////////////////////////////////////////////////////////
    public class GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ
    {
        public byte ui8Dummy;             // 더미
    }

    public class GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_ACK
    {
        public Int32 i32Count;
    }

    public class GS_WORLD_ENTHRONE_FLAG_SET_REQ
    {
        public Int32 i32PosX;
        public Int32 i32PosY;
        /// <summary>
        /// Per the field comment the value is 18101 to 18120, listed as 1 to 20.
        /// </summary>
        public Int32 i32ResourceType;   // 18101 ~ 18120 ( 1 ~ 20)
        /// <summary>
        /// 1 is a fortress and 2 a villa, and this applies only when i32ResourceType is 0, per the
        /// field comment.
        /// </summary>
        public Int32 i32BuildingKind;   // 1:fortress(성) 2:villa(별장) (ResourceType이 0일때만 유효)
    }

    public class GS_WORLD_ENTHRONE_FLAG_SET_ACK
    {
        public Int32 i32Result;
        public WORLDMAP_UNIT_INFO flag_info = new WORLDMAP_UNIT_INFO();
    }

    public class GS_WORLD_ENTHRONE_FLAG_POS_BROADCAST_NFY
    {
        /// <summary>
        /// Sent as a byte, not a bool: zero means placed and any nonzero value means destroyed.
        /// </summary>
        public byte is_destroy;						// false=배치, true=파괴
        public WORLDMAP_UNIT_INFO flag_info = new WORLDMAP_UNIT_INFO();
    }

    public class GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ
    {
        public Int64 i64EnthroneFlagID;
    }

    public class GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK
    {
        public Int32 i32Result;
        public Int64 i64EnthroneFlagID;
    }

    /////////////////////////////////////////////////// 길드연합 지원시스템 /////////////////////////////////////////////////////////////////
    public class GS_NEWGUILD_ASSIST_INFO_NFY
    {
        public NEWGUILD_ASSIST_INFO info = new NEWGUILD_ASSIST_INFO();

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 + 1)]
        public char[] CharName = new char[20 + 1];
    }

    public class GS_NEWGUILD_ASSIST_INFO_LIST_NFY
    {
        public Int32 i32Count;

        /// <summary>
        /// List replies may come in several parts: i32DivideCount and ui8IsEnd show how the list
        /// was split and whether this is the last part.
        /// </summary>
        public Int32 i32DivideCount;
        public byte ui8IsEnd;
        public Int32 i32OtherAssistCount;
    }

    public class GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_REQ
    {
        public byte ui8Dummy;
    }

    public class GS_NEWGUILD_OTHER_ASSIST_INFO_LIST_GET_ACK
    {
        public Int32 i32Count;

        public Int32 i32DivideCount;
        public byte ui8IsEnd;
    }

    public class GS_NEWGUILD_ASSIST_HISTORY_LIST_GET_REQ
    {
        public Int64 i64InfoID;
    }

    public class GS_NEWGUILD_ASSIST_HISTORY_LIST_GET_ACK
    {
        public Int32 i32Count;

        public Int32 i32DivideCount;
        public byte ui8IsEnd;
    }

    /////////////////////////////////////////////////// 길드연합 지원시스템 SET /////////////////////////////////////////////////////////////////
    public class GS_NEWGUILD_ASSIST_SET_REQ
    {
        public Int64 i64InfoID;

        /// <summary>
        /// Four entries each, matching SizeConst = 4; the leak and assist arrays are read slot by
        /// slot together.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] i32LeakResource = new Int32[4];

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] i32AssistResource = new Int32[4];
    }

    public class GS_NEWGUILD_ASSIST_SET_ACK
    {
        public Int32 i32Result;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 + 1)]
        public char[] CharName = new char[20 + 1];
    }

    public class GS_NEWGUILD_ASSIST_CANCEL_REQ
    {
        public Int64 i64InfoID;
        /// <summary>
        /// 0 selects one assist type and 1 the other, per the field comment.
        /// </summary>
        public Int32 i32AssistType;			// 0 = 원소 1 = 유물
    }

    public class GS_NEWGUILD_ASSIST_CANCEL_ACK
    {
        public Int32 i32Result;
    }

    public class GS_NEW_CHARACTER_DELETE_NFY
    {
        public byte ui8Dummy;
    }
   
    

}
