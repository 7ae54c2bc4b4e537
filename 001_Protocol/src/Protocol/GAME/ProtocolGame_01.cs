using Protocol.Plugin.Define;

namespace PROTOCOL.GAME
{
	// 전투 방 자동 오픈 요청
	public class GS_BATTLE_OPEN_REQ
	{
		/// <summary>
		/// An int here, while most other character uniques in this file are short.
		/// </summary>
		public int CharUnique			= (int)0;		// 캐릭터 고유번호
		public int i32ScenarioUnique	= (int)0;
		/// <summary>
		/// Starts at 1, not 0, so a request sent without setting it carries 1.
		/// </summary>
		public byte i8Difficulty = (byte)1;
	}

	// 전투 방 자동 오픈 답변
	public class GS_BATTLE_OPEN_ACK
	{
		public int Result		= (int)0;
		public byte Observer	= (byte)0;      // 관전한다.
		public byte TurnAlly	= (byte)0;		// 첫번째 턴
	}

	public class GS_BATTLE_FIELD_INFO_NFY
	{
		public int BFRoomID				= (int)0;		// 전투중인 방 ID	
		public short MAP_ID				= (short)0;		// 전투 맵 ID		(STATIC_MAP.MAP_ID와 일치하지 않음)
		public byte i8SelectStartPosNum = (byte)0;
		public sbyte i8SummonLevel		= (sbyte)0;		// 소환진 몇 레벨에 걸려있나
		/// <summary>
		/// An sbyte here but a byte in GS_BATTLE_OPEN_ACK; values above 127 would not carry over
		/// unchanged.
		/// </summary>
		public sbyte Observer			= (sbyte)0;		// 관전한다.
		/// <summary>
		/// Unsigned; storing it in an int would turn values above 2,147,483,647 negative.
		/// </summary>
		public uint BFCellCRC			= (uint)0;
		public sbyte i8BattleRoomType	= (sbyte)0;
		public int i32ScenarioUnique	= (int)0;
		public short i16CameraCellPos	= (short)0;		// 전투맵 시작시 카메라 받을념 셀 포지션
		public short i16CameraHorizon	= (short)0;		// 전투맵 시작시 카메라 받을념 수평각도
		public short i16CameraZoom		= (short)0;		// 카메라 줌 상태
		public byte  i8GridIndex		= (byte)0;
		public byte  i8Ally				= (byte)0;
		public int iBalanceKind		    = (int)0;			// 적 아군 상성 여부
		public byte i8UserAIType		= (byte)0;		// 유저의 AI타입
		/// <summary>
		/// Five background music indices, all 0 until filled.
		/// </summary>
		public short[] i16BGMIndex = new short[5];
	}

	// 캐릭터 정보
	public class GS_BATTLE_CHAR_LIST_NFY
	{
		/// <summary>
		/// An sbyte, so at most 127 generals.
		/// </summary>
		public sbyte NumGenerals	= (sbyte)0;
	}

	// BATTLE TURN 정보
	public class GS_BF_TURNINFO_NFY
	{
		/// <summary>
		/// A short, so turn numbers above 32,767 do not fit.
		/// </summary>
		public short m_iTurnNum			= (short)0;
		public sbyte m_iCurTurnAlly		= (sbyte)0;
		public bool m_bTurnRefresh		= false;
		public short i16NumUnits		= (short)0;
		public float m_fTurnTime		= (float)0.0;
		public short m_nTurnActivePowerNum = (short)0;
		public float m_fBattleRoomTime	= (float)0.0;
		/// <summary>
		/// Fixed at 300 entries; the comment names only slots 0 and 1.
		/// </summary>
		public short[] m_iAllyTurnInfo	= new short[300]; // 0번이 아군, 1번이 적군
	}

	// BATTLE TURN 상태 정보
	public class GS_BF_TURN_STATE_NFY
	{
		public short iBFCharUnique	= (short)0;		// 턴의 대상이 되는 캐릭터의 고유번호
		public byte iBFTurnState	= (byte)0;	// 턴의 상태
	}

	// 전투 방에서의 명령 요청
	public class GS_BF_ORDER_REQ
	{
		/// <summary>
		/// A short, while the from and to numbers below are int; a value such as 40,000 fits only
		/// the latter.
		/// </summary>
		public short iCharUnique						= (short)0;		// 캐릭터 고유번호
		public sbyte iBFOrderType						= (sbyte)0;		// 명령 유형
		public sbyte iBFNextOrderType					= (sbyte)0;		// 컴보 시스템 명령 유형
		public int iFromBFCharUnique					= (int)0;		// 명령을 내리는 고유번호
		public int iToBFCharUnique						= (int)0;		// 명령을 받는 고유번호
		/// <summary>
		/// A float holds every whole number only up to 16,777,216; larger time values lose
		/// precision.
		/// </summary>
		public float fSendTime							= (float)0.0;	// 이 요청이 발송된 시각
		/// <summary>
		/// Both positions are allocated here, so a new order never starts with a null position.
		/// </summary>
		public POS3D Pos								= new POS3D();	// 캐릭터 위치
		public POS3D TargetPos							= new POS3D();	// 목표 위치
		/// <summary>
		/// Seven parameters, the same length as iPara in GS_BF_ORDER_ACK; keep the two equal.
		/// </summary>
		public int[] iPara								= new int[7];	// 파라미터
		/// <summary>
		/// Allocated at construction, like the positions above.
		/// </summary>
		public CBATTLEOrderUnique cBFOrderUnique		= new CBATTLEOrderUnique();
	}


	// 전투 방에서의 명령 답변
	public class GS_BF_ORDER_ACK
	{
		public int iOrderUnique	            = (int)0;		// 명령 내린 시점의 순서 번호
		public int Result					= (int)0;		// 처리 성공 여부(스킬 MP 부족,...)
		public sbyte iBFOrderType			= (sbyte)0;	    // 명령 유형
		public sbyte iBFTurnState			= (sbyte)0;	    // 명령 후 턴 상태
		public int iFromBFCharUnique		= (int)0;	    // 명령을 내리는 고유지
		public int iToBFCharUnique          = (int)0;       // 명령을 받는 고유지
		/// <summary>
		/// The same float precision limit applies as to fSendTime in the request.
		/// </summary>
		public float fServerTime			= (float)0.0;	// 이 답변이 작성된 시간
		public short nAttackPower			= (short)0;
		public short nTurnState             = (short)0;     // 턴 상태
		public int[] iPara					= new int[7];	// 파라미터
		/// <summary>
		/// Allocated at construction, so a new answer already carries an order-unique object.
		/// </summary>
		public CBATTLEOrderUnique CBTOrderUnique	= new CBATTLEOrderUnique();
	}


	// 선택한 아이템의 위치를 저장할 구조체
	public class GS_REWARD_CHOICE_REQ
	{
		public byte _n8Sel				= (byte)0;		// Before - n8CurRewardCount -> Option 
		public int _n32RewardChoiceIdx			= (int)0;		// 선택한 아이템 종류
		public byte _n8UseItemChoiceType			= (byte)0;		// 유닛인지 아이템인지를 체크하기 위한 변수
		public int _n32RewardKind			= (int)0;		// 어떤 종류의 보상인지 구분
	}
	// 선택한 아이템의 위치를 통신하기 위한 구조체
	public class GS_REWARD_CHOICE_ACK
	{
		public int _n32Result			= (int)0;
		public byte _n8Sel				= (byte)0;		// 전투 리워드 종료
		public byte _n8CurRewardSelCnt		= (byte)0;		// 현재 선택한 수
		public int _n32RewardChoiceIdx		= (int)0;		// 선택한 아이템 배열 인덱스위치
		public int _n32OriginalIdx			= (int)0;
		public int _n32RewardKind			= (int)0;		// 어떤 종류의 보상인지 구분
		/// <summary>
		/// A byte, so at most 255 generals.
		/// </summary>
		public byte _n8RewardGeneralNum	= (byte)0;		// 보유한 무장 수
	}
	// 전투 결과 통보
	public class GS_BATTLE_RESULT_NFY
	{
		public byte i8WinAlly			= (byte)0;
		public float fBattleTime		= (float)0.0;
		/// <summary>
		/// A byte, so a result reports at most 255 soldiers.
		/// </summary>
		public byte NumSoldiers			= (byte)0;
		public int NumItems			= (int)0;
		/// <summary>
		/// A short while CurrentRank is an int; a rank above 32,767 fits only the current one.
		/// </summary>
		public short BeforeRank		= (short)0;				// 최근 전투의 맵 랭크
		public int CurrentRank			= (int)0;				// 현재 전투의 맵 랭크
		public int n32RewardKind		= (int)0;
		/// <summary>
		/// Starts at -1 rather than 0, so an unset choice cannot be mistaken for index 0.
		/// </summary>
		public int n32RewardChoiceIdx	= (int)-1;
	}

	// 전투 결과의 경험치 통보
	public class GS_BATTLE_RESULT_SOLDIER
	{
		public long SolID			= (long)0;
		public int CharKind			= (int)0;
		public int SolGrade			= (int)0;
		public short i16Level		= (short)0;
		public int i32AddExp		= (int)0;
		public long i64CurrentExp	= (long)0;
		public bool bInjury			= false;
	}

    // 진지탈취 결과 통보
    public class GS_BATTLE_RESULT_PLUNDER_NFY
    {
        public byte i8WinAlly               = 0;
        public float fBattleTime            = 0;
        /// <summary>
        /// A byte, so at most 255 soldiers, while the reward money below is a long.
        /// </summary>
        public byte NumSoldiers             = 0;
        public long nRewardMoney            = 0;
        public int nCurrentMatchPoint       = 0;
        public int nAddMatchPoint			= 0;
        /// <summary>
        /// Both names hold 21 characters, the same limit used for character names elsewhere.
        /// </summary>
        public char[] szAttackerName        = new char[21];
        public char[] szDefencerName        = new char[21];
        /// <summary>
        /// One flag per start position, three in all.
        /// </summary>
        public bool[] bAttackDeadStartPos   = new bool[3];
    }

    // 전투의 정상 종료
    public class GS_BATTLE_CLOSE_NFY
    {
        public int		iBFRoomID       = (int)0;		// BF_ROOM ID
		public int		iCloseReason	= (int)0;
		public short	iCharUnique     = (short)0;		// 캐릭터 고유번호
        public byte		i8BattleState	= (byte)0;
		public int[]	iValue			= new int[3];
	}

	public class GS_BATTLE_RESTART_NFY
	{
		public sbyte nContinueCount = (sbyte)0; // 연전 횟수
		public bool bBoss			= false;	// 보스 출현
		/// <summary>
		/// Starts at -1 rather than 0, so 0 remains a distinct value once it is filled.
		/// </summary>
		public sbyte nEnemyAlly		= (sbyte)-1;
		/// <summary>
		/// Six monster kinds, all 0 until filled.
		/// </summary>
		public int[] nMonsterKind   = new int[6];
	}

	// 전투 캐릭터 위치 정보 
	public class GS_BATTLE_CHAR_POS_NFY
	{
		public sbyte i8Status = (sbyte)0;	// Idle Move
		/// <summary>
		/// Starts at -1; GS_BATTLE_SLOW_ACK.nBUID uses the same starting value.
		/// </summary>
		public short i16BUID = -1;	// Battle General Unique ID
		public POS3D Pos = new POS3D();
	}

    public class GS_CHAR_PATH
    {
        public POS3D Pos = new POS3D();
    }

    public class GS_BATTLE_BATTLESKILL_ATB_NFY
    {
        public short i16BUID = 0;
        public int i32BattleSkillCharATB = 0;
    }


    public class GS_BATTLE_SLOW_ACK
    {
        public sbyte nSlowMotion = 0;
        public float fRate = 0.0f;
        public short nBUID = -1;
    }

    public class GS_BATTLE_EVENT_TRIGGER_NFY
    {
        public int i32Type = 0;
        public int i32Code = 0;
        /// <summary>
        /// Fixed at 15 parameters, all 0 until filled.
        /// </summary>
        public int[] i32Params = new int[15];
    }
    

    public class GS_BATTLE_STOP_NFY
    {
        public bool bStop = false;
    }

    /// <summary>
    /// 보스 어그로 정보
    /// </summary>
    public class GS_BATTLE_BOSS_AGGRO_NFY
    {
        public short i16BUID = 0;
        /// <summary>
        /// Three target slots, each with the aggro value at the same index in i8AggroValue.
        /// </summary>
        public short [] i16AggroTargetBUID = new short[3];
        public byte [] i8AggroValue = new byte[3];

        /// <summary>
        /// Every target slot starts at -1 and every aggro value at 0; the loop bound 3 must match
        /// both array lengths.
        /// </summary>
        public GS_BATTLE_BOSS_AGGRO_NFY()
        {
            for (int i = 0; i < 3; ++i)
            {
            	i16AggroTargetBUID[i] = -1;
                i8AggroValue[i] = 0;
            }
        }
    }


	public class GS_BATTLE_TUTORIAL_COMPLETE_NFY
	{
		public bool bComplete = false;
	}

    /// <summary>
    /// 전투 재접속 정보
    /// </summary>
    public class GS_BATTLE_RECONNECTINFO_NFY
    {
        /// <summary>
        /// Byte counts, so at most 255 soldiers and 255 turn states.
        /// </summary>
        public byte nSolCount = 0;
        public byte nTurnStateCount = 0;
    }

    public class GS_BATTLE_RECONNECT_SOLDIERINFO
    {
        public short m_nBUID = 0;
        public byte m_nTurnState = 0;
    }

    /// <summary>
    /// 세션 키 체크 요청
    /// </summary>
    public class GS_AUTH_SESSION_REQ
    {
        public long i64PacketKey	= (long)0;
        public long CID				= (long)0;
        public long UID				= (long)0;
        /// <summary>
        /// An int, the same type as the SessionKey returned in CLOSE_SESSION_ACK.
        /// </summary>
        public int SessionKey		= (int)0;
        public byte byMoveServer	= (byte)0;
    }

    /// <summary>
    /// 세션 키 체크 응답
    /// </summary>
    public class GS_AUTH_SESSION_ACK
    {
        public long i64PacketKey	= (long)0;
        public int Result			= (int)0;
    }

    /// <summary>
    /// GM 등급 요청
    /// </summary>
    public class GS_GMLEVEL_REQ
    {
        /// <summary>
        /// This is the request's only field; it carries no other data.
        /// </summary>
        public byte si8Temp = (byte)0;
    }

    /// <summary>
    /// GM 등급 응답
    /// </summary>
    public class GS_GMLEVEL_ACK
    {
        public byte si8GMLevel = (byte)0;
    }
    public class CLOSE_SESSION_REQ
    {
        /// <summary>
        /// Byte-based, so a value cast to byte fits Mode below without loss.
        /// </summary>
        public enum eCLOSE_MODE : byte
        {
            CLOSE_SESSION	= 0,
            CHANGE_CHANNEL = 1,
        }

        public PROTOCOL.BASE.PacketHeader header;
        /// <summary>
        /// Stored as a plain byte, so any value from 0 to 255 can be sent; only 0 and 1 are named
        /// in eCLOSE_MODE.
        /// </summary>
        public byte Mode	= (byte)0;		// 0-세션종료 1-채널변경요청

        /// <summary>
        /// This is the only constructor, so a new request never has a null header.
        /// </summary>
        public CLOSE_SESSION_REQ()
        {
            header = new PROTOCOL.BASE.PacketHeader(1);
        }
    }

    /// <summary>
    /// 세션 종료 응답
    /// </summary>
    public class CLOSE_SESSION_ACK
    {
        /// <summary>
        /// Repeats the request's enum with the same two values; keep both in step.
        /// </summary>
        public enum eCLOSE_MODE : byte
        {
            CLOSE_SESSION	= 0,
            CHANGE_CHANNEL = 1,
        }

        public byte Mode			= (byte)0;		// 0-세션종료 1-채널변경응답
        public int SessionKey		= (int)0;
    }

    /// <summary>
    /// 캐릭터 선택후 게임서버 캐릭터 설정
    /// </summary>
    public class GS_LOAD_CHAR_NFY
    {
        public long i64PacketKey	= (long)0;
        /// <summary>
        /// A short, while the character ID below is a long.
        /// </summary>
        public short WorldID		= (short)0;
        public long CID				= (long)0;		// 캐릭터 고유번호
        public int m_nMakingLevel	= (int)0;
        public long HospitalSetTimer = (long)0;
        public long m_lLoginTime	= (long)0;
        public long nServerTime		= (long)0;		// 게임서버의 현재 시간
        public long m_CreateDate	= (long)0;
        public long m_TotalPlayTime = (long)0;
        public long ActionPower		= (long)0;		// 행동력
        public long ActionPowerTime = (long)0;		// 다음 행동력 채워지는 시간
        public byte ui8AutoBattle   = (byte)0;
        public byte ui8AutoRebirthType = (byte)0;	// 유료 일반 자신의 세력 청첩장중 무엇을 사용했는지
        public int i32NormalAutoBattle = (int)0;
        public int i32CashAutoBattle = (int)0;
        public int country			= (int)0;
        public int i32Level = (int)0;
        public long i64Exp = (long)0;
        public int i32SkillPoint = (int)0;
        public int i32SkillPointFSP = (int)0;
        public long KillPoint		= (long)0;		// 킬 포인트
        public int i32GeneralCharKind = (int)0;		// 대표 무장 캐릭터 종류ID
        public long i64InitCoolTime = (long)0;

        /// <summary>
        /// 41 characters; a longer notice has to be cut before copying in.
        /// </summary>
        public char[] Comment       = new char[41];      // 길드 공지        
        /// <summary>
        /// 16 characters for the server name.
        /// </summary>
        public char[] ServerName    = new char[16];

		public long	i64NewGuildLeaveTime = (long)0;   
		public long i64CastleMoveTime = (long)0;
	}

    /// <summary>
    /// 최초 접속시, 캐릭터 선택후. - Client 로 PROTOCOL.GAME.GS_LOAD_CHAR_NFY;
    /// </summary>
	public class GS_CLIENT_STANDBY_NFY
    {
        public byte Mode			= (byte)0;      // 0 : 일반, 1 : 수도 뚫기, 2 : 이동맵 뚫기
    }
    //-------------------------------------------
    // [ 무장관련 ]
    //-------------------------------------------
    // 무장 해체 요청
    public class GS_GENERAL_RELEASE_REQ
    {
        public int GID	= (int)0;		// 해체 대상이 되는 무장
    }

    // 무장 해체 응답
    public class GS_GENERAL_RELEASE_ACK
    {
        public int Result		= (int)0;		// 공통 결과값
        public int GID			= (int)0;		// 해체한 무장 대표값
    }

    // 특기 무장 등록
    public class GS_GENERALFIRED_SET_ACK
    {
        public int Result		= (int)0;
    }

    // 특기 무장 조회
    public class GS_GENERALFIRED_GET_REQ
    {
        public byte Mode			= (byte)0;	// 0,Basic정보 조회, 1.장비 특기목록 0~4
    }
    public class GS_GENERALFIRED_GET_ACK
    {
        public int Cnt			= (int)0;
    }

    public class GS_GENERAL_EQUIPITEM_DURA_NFY
    {
        public int m_shGID	= (int)0;
        /// <summary>
        /// One byte per slot, so each durability is 0 to 255; GS_ITEM_EQUIP_DURA_NFY carries a
        /// single durability as an int.
        /// </summary>
        public byte[] m_byDurability = new byte[4];
    }

    public class GS_ITEM_EQUIP_DURA_NFY
    {
        public byte i8PosType	= (byte)0;
        public short i16PosItem = (short)0;
        public int i32Durability = (int)0;
    }


    /// <summary>
    /// 퀘스트 수락 요청
    /// </summary>
    public class GS_QUEST_ACCECPT_REQ
    {
        public int	   i32Grade				= (int)0;						        // 진행 제한단수.
        /// <summary>
        /// Quest keys are fixed at 33 characters in every quest record here.
        /// </summary>
        public char[]  strQuestUnique		= new char[33];// 퀘스트 key값
    }

    /// <summary>
    /// 퀘스트 수락 응답
    /// </summary>
    public class GS_QUEST_ACCECPT_ACK
    {
        public int    Result				= (int)0;                                     //결과값..
        public int	  i32Grade				= (int)0;									  // 진행 제한단수.
        public int    i32QuestGroupUnique	= (int)0;									  // 퀘스터 group key값
        public long   i64Time				= (long)0;									  // 진행시간.
        public long   i64LastTime			= (long)0;
        public byte	  i8QuestLimit			= (byte)0;
        public char[]     strQuestUnique		= new char[33];	  // 퀘스트 key값
        /// <summary>
        /// Allocated at construction, so a new answer already carries accept data.
        /// </summary>
        public ST_QUESTACCEPTTHING kGood	= new ST_QUESTACCEPTTHING();

        public GS_QUEST_ACCECPT_ACK()
        {
            i32QuestGroupUnique = 0;
            i64Time = 0;
            i64LastTime = 0;
        }
    }

    /// <summary>
    /// 아이템 감소 퀘스트 수락 요청
    /// </summary>
    public class GS_ITEM_QUEST_ACCEPT_REQ
    {
        public int	   i32Grade							= (int)0;						 // 진행 제한단수.
        public char[]  strQuestUnique					= new char[33];// 퀘스트 key값
        /// <summary>
        /// Allocated at construction, so a new request already has an item to fill.
        /// </summary>
        public Plugin_Item.Item_Verify delItem			= new Plugin_Item.Item_Verify();
    }

    /// <summary>
    /// 아이템감소 퀘스트 수락 응답
    /// </summary>
    public class GS_ITEM_QUEST_ACCEPT_ACK
    {
        public int    Result						= (int)0;												          //결과값..
        public int	  i32Grade						= (int)0;												          // 진행 제한단수.
        public int    i32QuestGroupUnique			= (int)0;												          // 제스트 group key값
        public long   i64Time						= (long)0;												          // 진행시간.
        public long   i64LastTime					= (long)0;
        public byte   i8QuestLimit					= (byte)0;
        public char[]  strQuestUnique				= new char[33];							  // 제스트 key 값
        public ST_QUESTACCEPTTHING kGood			= new ST_QUESTACCEPTTHING();

        public GS_ITEM_QUEST_ACCEPT_ACK()
        {
            i32QuestGroupUnique = 0;
            i64Time = 0;
            i64LastTime = 0;
        }
    }

    /// <summary>
    /// 퀘스트 완료유효성 검사
    /// </summary>
    public class GS_QUEST_COMPLETE_REQ
    {
        public int	   i32Falg							= (int)0;
        public char[]  strQuestUnique					= new char[33];//퀘스트 key값.
        /// <summary>
        /// Exactly three items, each allocated in the constructor so none starts null.
        /// </summary>
        public Plugin_Item.Item_Verify[] CompleteItem	= new Plugin_Item.Item_Verify[3];

        /// <summary>
        /// Adding a slot to CompleteItem needs a matching line here, or that slot stays null.
        /// </summary>
        public GS_QUEST_COMPLETE_REQ()
        {
            CompleteItem[0] = new Plugin_Item.Item_Verify();
            CompleteItem[1] = new Plugin_Item.Item_Verify();
            CompleteItem[2] = new Plugin_Item.Item_Verify();
        }
    }

    /// <summary>
    /// 퀘스트 완료 + 다음퀘스트 요청
    /// </summary>
    public class GS_QUEST_COMPLETE_ACCEPT_REQ
    {
        public int	   i32Falg							= (int)0;
        public char[]  strQuestUnique					= new char[33];//퀘스트 key값.
        /// <summary>
        /// The same 33-character limit as the completed quest's key.
        /// </summary>
        public char[]  strQuestUniqueAccept				= new char[33];//다음 퀘스트 key값.
        public Plugin_Item.Item_Verify[] CompleteItem	= new Plugin_Item.Item_Verify[3];

        public GS_QUEST_COMPLETE_ACCEPT_REQ()
        {
            // As in GS_QUEST_COMPLETE_REQ, each array slot needs its own line here.
            CompleteItem[0] = new Plugin_Item.Item_Verify();
            CompleteItem[1] = new Plugin_Item.Item_Verify();
            CompleteItem[2] = new Plugin_Item.Item_Verify();
        }

    }

    /// <summary>
    /// 퀘스트 완료 + 다음퀘스트 응답
    /// </summary>
    public class GS_QUEST_COMPLETE_ACCEPT_ACK
    {
        public int		Result						= (int)0;
        public byte		bGm							= (byte)0;						// GM요청 완료 - 0 이 아니면 GM요청 완료
        public short    i16CharUnique				= (short)0;

        public int		i32GroupUnique				= (int)0;						// 진행 퀘스트 groupkey
        public int		i32Grade					= (int)0;						// 진행 퀘스트 grade.
        public int		i32CurGrade					= (int)0;						// 진행 퀘스트  다음 grade.
        public byte		bCleared					= (byte)0;						// group의 마지막 퀘스트이면 clear

        public long	    i64CurrentMoney				= (long)0;						// 현재 캐릭터 보유금액.
        public int		i32RewardType				= (int)0;
  
        public byte     m_ui8IsRemoveSubCharacter   = (byte)0;

        public Plugin_Item.Item_Verify[] item		= new Plugin_Item.Item_Verify[3];
        /// <summary>
        /// The five _Remove arrays and item all hold 3 entries; change their lengths together.
        /// </summary>
        public long[]  i64rItemID_Remove			= new long[3];
        public long[]  i64rItemUnique_Remove		= new long[3];
        public int[]   i32rPosType_Remove			= new int[3];
        public int[]   i32rItemPos_Remove			= new int[3];
        public int[]   i32rItemNum_Remove			= new int[3];

        public long[]  i64rGeneralID				= new long[7];                 // Client 에게 알려주는 ID (클라측의 배열 사이즈 7)
        /// <summary>
        /// The same length 7 as i64rGeneralID above.
        /// </summary>
        public long[]  i64rGeneralExp				= new long[7];
        public int     i32Flag						= (int)0;

        public int		i32ResultAccept				= (int)0;    
        public int      i32GradeAccept				= (int)0;                           //진행 제한단수.
        public int      i32QuestGroupUniqueAccept	= (int)0;	                        // 제스트 group key값
        public long     i64TimeAccept				= (long)0; 			                // 진행시간.    
        public long     i64LastTimeAccept			= (long)0;  
        public byte    	i8QuestLimit				= (byte)0;  

        public char[]    strQuestUnique				= new char[33];	// 퀘스트 key값.
        public char[]    strQuestUniqueAccept		= new char[33];//다음 퀘스트 key값.
        public ST_QUESTACCEPTTHING kGood			= new ST_QUESTACCEPTTHING();            // 다음퀘스트 배치정보.

        /// <summary>
        /// Allocates all three item entries so none is null; the array length 3 and these three
        /// lines must stay in step.
        /// </summary>
        public GS_QUEST_COMPLETE_ACCEPT_ACK()
        {
            i32QuestGroupUniqueAccept = 0;
            i64TimeAccept = 0;
            i64LastTimeAccept = 0;
            item[0] = new Plugin_Item.Item_Verify();
            item[1] = new Plugin_Item.Item_Verify();
            item[2] = new Plugin_Item.Item_Verify();
        }
    }
    
    /// <summary>
    /// 타입별 퀘스트 리셋
    /// </summary>
    public class GS_QUEST_INIT_BY_TYPE_NFY
    {
        public long i64CID = 0;
        public int i32Type = (int)0;
    }

    /// <summary>
    /// 완료 퀘스트 리스트 정보
    /// </summary>
    public class GS_COMPLETED_QUEST_NFY
    {
        /// <summary>
        /// A byte, so at most 255 completed quests per notice.
        /// </summary>
        public byte i8QuestCount = 0;
    }

    /// <summary>
    /// 완료 리스트 갱신 응답
    /// </summary>
    public class GS_UPDATE_COMPLETED_QUEST_NFY
    {
        public int			Result					= (int)0;									// 결과.	

        public int			i32QuesGroupUnique		= (int)0;									// 퀘스트 group key값
        public byte			bCleared				= (byte)0;									// group의 마지막 퀘스트이면 clear
    }

    /// <summary>
    /// 진행 퀘스트 정보
    /// </summary>
    public class GS_CURRENT_QUEST_NFY
    {
        /// <summary>
        /// A byte, so at most 255 quests in progress.
        /// </summary>
        public byte i8QuestCount		= (byte)0;                                   // 진행퀘스트의 갯수
    }

    /// <summary>
    /// 퀘스트 적용될 파라미터 수치 요청
    /// </summary>
    public class GS_QUEST_UPDATE_PARAMVAL_REQ
    {
        public int		i32QuestCode					= (int)0;									// 파라미터 code값.
        public long	    i64Param						= (long)0;									// 파라미터값.
    }

    /// <summary>
    /// 퀘스트 적용될 파라미터 수치 응답
    /// </summary>
    public class GS_QUEST_PARAM_UPDATE_NFY
    {
        public int			Result					= (int)0;									// 결과값.
        public long         i64Unique				= (long)0;									// 캐릭터 고유 번호
        public int			i32Code					= (int)0;									// 업데이트 된 code값.
        /// <summary>
        /// Three parameter slots, all longs, each 0 until the server fills them.
        /// </summary>
        public long	   i64ParamVal1				= (long)0;									// code값에 해당되는 parameter1.
        public long	   i64ParamVal2				= (long)0;									// code값에 해당되는 parameter2.
        public long	   i64ParamVal3				= (long)0;									// code값에 해당되는 parameter3.
        public char[]  strQuestUnique			= new char[33];	// 퀘스트 key값.
    }

    /// <summary>
    /// 진행중인 퀘스트 포기 (퀘스트 실패)
    /// </summary>
    public class GS_QUEST_CANCLE_REQ
    {
        public char[] strQuestUnique				= new char[33];	// 퀘스트 key값.
    }

    /// <summary>
    /// 진행중인 퀘스트 포기응답 (퀘스트 실패)
    /// </summary>
    public class GS_QUEST_CANCLE_ACK
    {
        public int			Result					= (int)0;

        public short		i16CharUnique			= (short)0;
        public byte			m_ui8IsRemoveSubCharacter = (byte)0;
        public char[] strQuestUnique				= new char[33];
        /// <summary>
        /// The same five 3-entry removal arrays as in GS_QUEST_COMPLETE_ACCEPT_ACK.
        /// </summary>
        public long[]		i64rItemID_Remove		= new long[3];		// 수락조건 아이템 삭제 정보 반환
        public long[]		i64rItemUnique_Remove	= new long[3];
        public int[]		i32rPosType_Remove		= new int[3];
        public int[]		i32rItemPos_Remove		= new int[3];
        public int[]		i32rItemNum_Remove		= new int[3];
    }

    // 완료 퀘스트 다시하기.
    public class GS_QUEST_RESET_REQ
    {
        public short	  i16CharUnique				= (short)0;		// 요청한 데이터 체크.
        public short	  i16ChapterUnique			= (short)0;		// 요청한 데이터 체크.
        public int		i32SelGrade					= (int)0;		// 선택한 진행 난이도.
    }

    public class GS_QUEST_RESET_ACK
    {
        public int		  Result					= (int)0;									// 결과값.

        public short	  i16ChapterUnique			= (short)0;									// 챕터정보.
        public int		  i32GroupUnique			= (int)0;									// 요청한 데이터의 GroupUnique.
        public int		  i32CurGrade				= (int)0;									// 현재 진행중인 단계.
        public short	  i16IsReset				= (short)0;									// 리셋 여부. 0 : 실패, 1 : 성공.

        public long		  i64CurrentMoney			= (long)0;									// 캐릭터 현재 보유 금액.

        // 재 진행될 상태..
        public long       i64QuestID				= (long)0;									// 완료된 퀘스트의 고유 번호.
        public int        i32Grade					= (int)0;									// 퀘스트 그레이드. 일반 또는 어려움
        public long       i64Time					= (long)0;									// 퀘스트가 시작된 시간.
        public long       i64LastTime				= (long)0;									// 마지막 진행된 시간.
        public int		  i32Flage					= (int)0;									// 이전 유저 Flag..

        /// <summary>
        /// Both keys hold 33 characters, like every other quest key.
        /// </summary>
        public char[]      strLastQuestUnique		= new char[33];	// 완료된 퀘스트 정보.
        public char[]      strQuestUnique			= new char[33];	// 완료된 퀘스트 정보.


        public int		  i32DetailType				= (int)0;									// 초기화후 초기화 수동으로 한번더 해주어야함.
        public long	  i64DetailValue				= (long)0;
        public ST_QUESTACCEPTTHING kGood			= new ST_QUESTACCEPTTHING();

        public GS_QUEST_RESET_ACK()
        {
            i32GroupUnique = 0;
            i64QuestID = 0;
            i32Grade = 0;
            i64Time = 0;
            i64LastTime = 0;
            i32Flage = 0;
            i16ChapterUnique = 0;
        }

    }
    // Group ( 완료된 퀘스트 그룹명)
    public class GS_QUEST_GROUP_UPDATE_ACK
    {
        public int    Result					= (int)0;		// 결과값
        public int	  i32GroupUnique			= (int)0;		// 퀘스트 group key값
        public byte	  bCleard					= (byte)0;		// group의 마지막 퀘스트이면 clear
        public int	  i32CurGrade				= (int)0;		// 현재 진행중이던 퀘스트
        public int	  i32LastGrade				= (int)0;		// 마지막 진행된 퀘스트

        public char[] strLastQuestUnique		= new char[33];	// 퀘스트 key값.
    }
    // Unique 보상
    public class GS_QUEST_GROUP_REWARD_ACK
    {
        public int				  i32QuestGroupUnique	= (int)0;
        public int				  i32Grade				= (int)0;

        /// <summary>
        /// Allocated at construction, so a new answer already has an item record.
        /// </summary>
        public Plugin_Item.Item_Verify stItemInfo		= new Plugin_Item.Item_Verify();
    }
    /// <summary>
    /// 전투하고 있는 퀘스트 네임드의 정보 요청
    /// </summary>
    public class GS_CHECK_BATTLE_QUEST_NPC_REQ
    {
        public int    i32CharKind			= (int)0;//CharKind..
        public char[] strQuestUnique		= new char[33];			// 퀘스트 key값
    }

    public class GS_LEVEL_UP_BUT_ME_NFY
    {
        public long i64GeneralID = 0;
    };

    public class GS_CLEAR_ALL_SUBCHAR_NFY
    {
        public short i16CharUnique = 0;
    }

    /// <summary>
    /// 퀘스트 재료 구매 요청 (고유템)
    /// </summary>
    public class GS_QUEST_GET_CHAR_REQ
    {
        public int		      i32CharKind			= (int)0;	// 고유한 캐릭터 종류 번호.
        public byte	  bItemType				= (byte)0;	// 아이템 위치.
        public short	  i16ItemPos			= (short)0;	// 아이템 위치.
        public int		  i32ItemNum			= (int)0;	// 받아야할 아이템 갯수.
        public long       i64Money				= (long)0;	// 퀘스트에 필요한 금액.
        public char[]      strQuestUnique		= new char[33];	// 퀘스트 key값.
    }

    public class GS_QUEST_GET_CHAR_ACK
    {
        public int		  Result				= (int)0;			// Return 값.

        public short	  i16CharUnique			= (short)0;			// 캐릭터 고유 인덱스.
        public int		  i32CharKind			= (int)0;			// 캐릭터 종류.
        /// <summary>
        /// A byte, so slot numbers run from 0 to 255.
        /// </summary>
        public byte	  ui8rCharKindSlot		= (byte)0;			// 캐릭터 슬롯.
        public long	  i64rItemUnique		= (long)0;			// 아이템 고유 인덱스.
        public int		  i32rPosType			= (int)0;			// 아이템 위치 타입
        public int		  i32rItemPos			= (int)0;			// 아이템 위치.
        public int		  i32rItemNum_Cur		= (int)0;			// 선택한 아이템 보유 갯수.
        public long	  i64rCharMoney_Cur		= (long)0;			// 캐릭터 금액.
    }

    /// <summary>
    /// 퀘스트 실패
    /// </summary>
    public class GS_QUEST_FAIL_NFY
    {
        public char[] strQuestUnique	= new char[33];	// 퀘스트 코드.
    }


    /// <summary>
    /// 퀘스트 타임 - 퀘스트 타임이 초과되면 실패
    /// </summary>
    public class GS_QUEST_TIME_NFY
    {
        public long   i64LastTime		= (long)0;
        public char[] strQuestUnique	= new char[33];	// 퀘스트 코드.
    }

    public class GS_QUEST_PASS_GM_REQ
    {
        public char[] strQuestUnique	= new char[33];
    }

    public class GS_QUEST_INIT_GM_REQ
    {
        public char[] strQuestUnique	= new char[33];
    }

    /// <summary>
    /// 퀘스트 그룹 통과
    /// </summary>
    public class GS_QUEST_GROUP_PASS_GM_REQ
    {
        public int i32GroupUnique	= (int)0;
    }

    /// <summary>
    /// 퀘스트 그룹 초기화
    /// </summary>
    public class GS_QUEST_GROUP_INIT_GM_REQ
    {
        public int i32GroupUnique	= (int)0;
    }

    /// <summary>
    /// 비전투 퀘스트 - 반복 리스트
    /// </summary>
    public class GS_USER_TASK_INFO_NFY
    {
        /// <summary>
        /// An int count here, while the quest lists above use byte counts.
        /// </summary>
        public int i32Count = 0;	// 현재 진행중인 퀘스트 개수
    }

    /// <summary>
    /// 비전투 퀘스트 - 반복 수행 횟수 업데이트
    /// </summary>
    public class GS_USER_TASK_INFO_UPDATE_NFY
    {
        public int  Result			= (int)0;
        public short i16Charunique	= (short)0;
        public int  i32count		= (int)0;
        /// <summary>
        /// 0, the default, is none of the three grades.
        /// </summary>
        public byte bTaskGrade		= (byte)0;	// 1,2,3 가 3종류
        public char[] TaskKey		= new char[33];  // TaskUnique 7글자 사용..
    }

    /// <summary>
    /// 비전투 퀘스트 - 초기화 여부를 알리면 클라는 풀을 껐다 킴
    /// </summary>
    public class GS_USER_TASK_INFO_INIT_NFY
    {
        public int Result = (int)0;	// 0: 설정 Off, 1: 설정 On
    }

    /// <summary>
    /// 비전투 퀘스트 - 보상
    /// </summary>
    public class GS_TASK_REWARD_REQ
    {
        public char[] TaskKey = new char[33]; // TaskUnique 7글자 사용..
    }

    /// <summary>
    /// 비전투 퀘스트 - 보상 : 응답
    /// </summary>
    public class GS_TASK_REWARD_ACK
    {
        public int	Result					= (int)0;
        public byte ui8IsReward				= (byte)0;	// 처음 보상 여부 0: 반환보상, 1: 최초보상
        public long	i64CharID				= (long)0;
        public short i16CharUnique			= (short)0;
        public long	i64BonusExp				= (long)0;	// 보상 경험치
        public long[]  i64GeneralID			= new long[5];	// Client 에게 알려주는 ID (클라측의 배열 사이즈 5)
        /// <summary>
        /// The same length 5 as i64GeneralID above.
        /// </summary>
        public long[]  i64GeneralExp		= new long[5];
        public char[]  TaskKey				= new char[33]; // TaskUnique 7글자 사용..
    }

    /// <summary>
    /// 카드뽑기 선택에 대한 서버 통신
    /// </summary>
    public class GS_CARD_SELECT_INFO_ACK
    {
        public int n32Sel			= (int)0;
        /// <summary>
        /// The three arrays all hold 5 entries; keep their lengths equal.
        /// </summary>
        public int[] n32Idx			= new int[5];
        public long[] n64ItemUnique	= new long[5];
        public int[] n32ItemNum		= new int[5];
    }
}
