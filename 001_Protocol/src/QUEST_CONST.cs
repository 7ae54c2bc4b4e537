using System;
using ValtaNix;

/// <summary>
/// Shared quest limits, reward and dialog flag values, and the enums for quest types, states and
/// mission codes.
/// </summary>
public class QUEST_CONST
{
    public const Int16 QUEST_GROUP_MAX = 13;                // 속해질 수 잇는 최대 퀘스트 체인 개수
    public const Int16 USER_CURRENT_QUEST_MAX = 10;        // 유저가 진행중 가능한 퀘스트 개수
    public const Int16 QUEST_CONDITION_MAX = 3;                // 퀘스트 조건 최대 개수
    public const Int16 QUEST_REWARD_MAX = 3;                // 퀘스트 보상 최대 개수
    public const Int16 PRE_QUEST_ACCEPT_CHECK_MAX = 3;        // 선행 퀘스트 가르는 최대 개수
    public const Int16 QUEST_PER_GROUP_MAX = 200;            // 한 그룹에 속하는 최대 퀘스트 개수
    public const Int16 REWARD_ITEM_MAX = 3;                    // 최대 보상 가능한 아이템 개수
    public const Int16 QUEST_GROUP_BYTE = 25;
    public const Int16 QUEST_GRADE_NUM = 3;
    public const Int16 QUEST_TUTORIAL_CHAPTER_UNIQUE = 200;
    public const Byte QUEST_CONTEXT_LENGTH_MAX = 13;
    public const Byte QUEST_UNIQUE_LENGTH = 33;

    /// <summary>
    /// Kinds of quest-list rows (CSelQuestInfo.bType) beside 0, a quest not yet accepted: a quest's
    /// title row and one of its condition rows.
    /// </summary>
    public const Byte QUEST_TITLE = 1;
    public const Byte QUEST_CONDITION = 2;

    /// <summary>
    /// Reward types are single bits, so one Int32 can hold several joined with OR and each is
    /// tested with AND. NONE is bit 1, not zero, so "no reward" is itself a set flag.
    /// </summary>
    public const Int32 E_REWARD_TYPE_NONE = 1;
    public const Int32 E_REWARD_TYPE_EXP = 2;
    public const Int32 E_REWARD_TYPE_MONEY = 4;
    public const Int32 E_REWARD_TYPE_ITEM = 8;
    public const Int32 E_REWARD_TYPE_GENERAL_RECRUIT = 16;
    public const Int32 E_REWARD_TYPE_GENREAL_UPGRADE = 32;
    public const Int32 E_REWARD_TYPE_GENERAL_RECRUIT_ITEM = 64;
    public const Int32 E_REWARD_TYPE_GENREAL_UPGRADE_ITEM = 128;
    public const Int32 E_REWARD_TYPE_GROUP_CLEAR = 256;

    /// <summary>
    /// Dialog options are also single bits, kept as Int64 so one mask holds any mix, e.g.
    /// CAMERA_SHAKE | SOUND = 10.
    /// </summary>
    public const Int64 DLG_OPTION_CHAR_NOT_VIEW = 1L;
    public const Int64 DLG_OPTION_CAMERA_SHAKE = 2L;
    public const Int64 DLG_OPTION_CHAR_INFO = 4L;
    public const Int64 DLG_OPTION_SOUND = 8L;
    public const Int64 DLG_OPTION_BGSOUND = 16L;

    /// <summary>
    /// Values are explicit and not contiguous. Anything holding a quest type as a number depends on
    /// these staying as written.
    /// </summary>
    public enum E_QUEST_TYPE
    {
        E_QUEST_TYPE_SUB = 0,
        E_QUEST_TYPE_MAIN = 1,
        E_QUEST_TYPE_SHORT = 5,
        E_QUEST_TYPE_SUB_DAY = 10,
        E_QUEST_TYPE_SUB_PAST = 50,
        E_QUEST_TYPE_TOTAL = 999,
    };

    /// <summary>
    /// NONE is 0, so an unset group state reads as NONE.
    /// </summary>
    public enum E_QUEST_GROUP_STATE
    {
        E_QUEST_GROUP_STATE_NONE = 0, // 없음 아무것도 안보임
        E_QUEST_GROUP_STATE_ACCEPABLE = 1, // 수락 가능
        E_QUEST_GROUP_STATE_ONGONIG = 2, // 진행중인 상태
        E_QUEST_GROUP_STATE_EVEN = 3, // 이벤트
        /// <summary>
        /// Every quest of the group is done, or the player's record says the group is cleared.
        /// </summary>
        E_QUEST_GROUP_STATE_CLEAR = 4,
    };

    public enum E_DLG_NPC_TALK_STATE
    {
        E_DLG_NPC_TALK_STATE_RIGHT_TALK = 0, // 우측에서만 대사
        E_DLG_NPC_TALK_STATE_LEFT_TALK = 1, // 좌측에서만 대사
        E_DLG_NPC_TALK_STATE_RIGHT_TALK_NONE = 2, // 우측에서만 대사 나머지는 숨김
        E_DLG_NPC_TALK_STATE_LEFT_TALK_NONE = 3, // 좌측에서만 대사 나머지는 숨김
    };
    public enum E_QUEST_END_TYPE
    {
        QUEST_END_TYPE_NPC = 0, // 완료 조건 달성시 특정 NPC에게서 완료 하는
        QUEST_END_TYPE_CONDITION_COMPLETE_IMMEDIATELY = 1, // 조건 달성시 퀘스트는 완료된것.
        QUEST_END_TYPE_TRIGGER = 2, // 트리거에서 완료하는 것 예) DIALOG_TRIGGER
    };

    /// <summary>
    /// NONE is 30, not 0, so default(E_QUEST_TAKE_CHAR_CON) is 0 and matches no member.
    /// </summary>
    public enum E_QUEST_TAKE_CHAR_CON
    {
        E_QUEST_TAKE_CHAR_CON_NONE = 30, 	// 금지시킬 스킬 목록이 비었음
        E_QUEST_TAKE_CHAR_CON_MONEY = 15, // 은냥만 금지
        E_QUEST_TAKE_CHAR_CON_ITEM = 48, 	// 도구창 금지
    };

    public enum eAcceptCheck
    {
        eAcceptCheck_None = 0,
        eAcceptCheck_Item = 1,
    };

    /// <summary>
    /// Stored as a byte. The default value 0 is QUESTSTATE_END, not QUESTSTATE_NONE (8), so a fresh
    /// field reads as ended.
    /// </summary>
    public enum eQUESTSTATE: byte
    {
        QUESTSTATE_END = 0x00,
        QUESTSTATE_COMPLETE_OTHER = 0x01,
        QUESTSTATE_FAIL = 0x02,
        QUESTSTATE_NOT_ACCEPTABLE_NOT_VIEW = 0x03,
        QUESTSTATE_NOT_ACCEPTABLE_VIEW = 0x04,
        QUESTSTATE_ACCEPTABLE = 0x05,
        QUESTSTATE_ONGOING = 0x06,
        QUESTSTATE_COMPLETE = 0x07,
        QUESTSTATE_NONE = 0x08,
        /// <summary>
        /// Not a quest's state: the mark shown over the territory custodian NPC during a siege.
        /// </summary>
        QUESTSTATE_SIEGE = 0x09,
    };

    /// <summary>
    /// A current quest's failed flag (USER_CURRENT_QUEST_INFO.bFailed).
    /// </summary>
    public enum eQuestFailed
    {
        NO_FAILED = 0,
        FAILED = 1,
    };

    /// <summary>
    /// Codes have gaps. A member with no value takes the previous value plus one, so inserting or
    /// reordering members shifts every implicit code after them.
    /// </summary>
    public enum eQUESTCODE
    {
        /// <summary>
        /// Being 0, START is also what an unset eQUESTCODE reads as.
        /// </summary>
        QUESTCODE_START = 0,
        QUESTCODE_AUTOBATTLE = 1,
        QUESTCODE_AUTOMOVE = 2,
        QUESTCODE_BACK_GEN_TO_PLACE = 3,
        QUESTCODE_GO_GEN_TO_WORLD = 4,
        QUESTCODE_BACK_SOL_TO_PLACE = 5,
        QUESTCODE_GO_SOL_TO_WORLD = 6,
        QUESTCODE_GETITEM = 7,
        QUESTCODE_BRINGITEM = 8,
        QUESTCODE_BUILDINPLACE = 9,
        QUESTCODE_BUYMARKET = 10,
        QUESTCODE_REPAIRITEM = 11,
        QUESTCODE_BREAKITEM = 12,
        QUESTCODE_FAILWAR = 13,
        QUESTCODE_VICTORYWAR = 14,
        QUESTCODE_GETMONEY = 15,
        QUESTCODE_CREATEITEM = 16,
        QUESTCODE_SIGNUPITEM = 17,
        QUESTCODE_EQUIPITEM = 18,
        QUESTCODE_MAKE_ITEM_GIVE_MATERIAL	= 19,
        QUESTCODE_VICTORYSCENARIOBATTLE = 20,   //시나리오 전투에서 승리 횟수
        QUESTCODE_GENERALRECRUIT = 21,          //인물 등용
	    QUESTCODE_GOPLACE = 22,					//장소 이동
	    QUESTCODE_UPGRADEGEN = 23,				//인물 성장
	    QUESTCODE_UPGRADEGEN_TRY = 24,			//인물 성장 시도
        QUESTCODE_CULTIVATION = 25,				//양생(양성)
        QUESTCODE_COLLECTLEVEL = 26,			//수집 단계
        QUESTCODE_GODUNGEON = 29,				//던전 이동
        QUESTCODE_GONPC = 30,					//NPC방문
        QUESTCODE_OPENMILITARY = 31,			//군세 열기
        QUESTCODE_MILITARYFORMATION = 32,		//군세 진법 펼치기
        QUESTCODE_PILLAGE = 33,					//약탈하기
        QUESTCODE_PILLAGE2 = 35,				//약탈하기
        QUESTCODE_KILLMONSTER = 36,				//몬스터 처치
	    QUESTCODE_OPENEXPEDITION = 37,			//원정 열기
        QUESTCODE_EXPEDITIONRESOURCE = 38,		//원정 자원 이동     
        QUESTCODE_MAKERECRUIT = 40,				//병사 모집(모병)
        QUESTCODE_EQUIPMENT = 41,				//장비 장착
        QUESTCODE_EQUIPGENERAL = 42,			//인물 변경
        QUESTCODE_COLLECTITEM = 43,				//잡동사니 띄우기
        QUESTCODE_MAKEVOLUNTEER = 46,			//의병 모집(모병)
        QUESTCODE_GIVEITEM = 48,				//아이템 건내주기
        QUESTCODE_LEARNMAGIC = 51,				//스킬 배우기
        QUESTCODE_GETLETTER = 54,				//서찰 받기
        QUESTCODE_SENDLETTER = 55,				//서찰 보내기
        QUESTCODE_SYNTHETIC = 56,				//합성 퀘스트
        QUESTCODE_COMBATPOWER = 58,				//전투력 퀘스트
        QUESTCODE_GENITEMGRADE = 59,			//등급아이템 보유            
	    QUESTCODE_OPENIVENTORY = 63,			//도구창 열기
        QUESTCODE_OPENMAP = 64,					//지도 열기
        QUESTCODE_PRODUCEHP = 65,               //농지생산(물산)
        QUESTCODE_PRODUCEHUMAN = 66,            //암시장 매매(인구)
        QUESTCODE_PRODUCERESOURCE = 67,         //모병소여부(노력)
        QUESTCODE_USEITEM = 68,                 //아이템 사용
        QUESTCODE_EXPANDTERRITORY = 69,         //진행 - 열병 가능 영지 확장하기
        QUESTCODE_OPENTERRITORYMENU = 70, // 열병 영지 메뉴 출력하기
        QUESTCODE_SIGNUPTERRITORY = 71,		// 열병 대상 영지로 등록하기
        QUESTCODE_UPGRADEBUILDINGINPALACE = 79,	//본거지 시설 레벨업
        QUESTCODE_USEMAGIC = 85,
        QUESTCODE_LEVELGEN = 89,				//레벨 인물            
        QUESTCODE_OPENTRANSMAP = 90,			//접경지 맵
	    QUESTCODE_OPENSOLDIER = 91,				//육개장 상세 열기
	    QUESTCODE_LEVELMAKE = 92	,		        //육개장 상세 상급직업인 비율 마리째 올리기
        QUESTCODE_LEARNMAKE = 93,				//육개장 상세 병과 배우기  
        QUESTCODE_MEETPERSON = 94,				//간단하게 만나보기.
        QUESTCODE_LEVELCHARACTER = 95,			//퀘스트 미션 추가 캐릭터 레벨업.
        QUESTCODE_FOLLOWCHAR = 96,				//퀘스트 미션 추가 피로 바쁠 때 시중들기.
        QUESTCODE_OPENGENERALLIST = 97,			//'내장수' 창 열기
        QUESTCODE_OPENMAKE = 98,				//군비 창 열기
        QUESTCODE_ACCEPT_BRINGCHAR = 99,        //다른 수행 대상 인물을 요구하는 잡동사니
        QUESTCODE_UPGRADEITEM = 100,			//강화아이템
        QUESTCODE_TRAINNING_MONSTER = 101,      //수련의 전당 전투
        QUESTCODE_OPENEQUIPWINDOW = 102,        //장비 창 열기
	    QUESTCODE_GUARDCHAR = 103,              //보호하기
        QUESTCODE_AMASSITEM = 104,              //재료아이템 구매
        QUESTCODE_HUNTCHAR = 105,				//인물 수색 하기
	    QUESTCODE_EQUIPTHISITEM = 106,          //퀘스트 미션 추가 퀘스트 전용 아이템 장착하기
        QUESTCODE_QUESTMAKE = 107,				//진행 - 게임 내 퀘스트 생성  
        QUESTCODE_GATHERITEM = 108,				//진행 - 아이템 획득
        QUESTCODE_CHECKDEFENSE = 109,			//진행 - 본거지 방어
	    QUESTCODE_OPENDOCTOR = 110,				//퀘스트 미션 추가 명의 창 열기
        QUESTCODE_STANDBYGENERAL = 111,			//퀘스트 미션 추가 예비전력 걸기.
        QUESTCODE_OPENCOLLECT = 112,            //퀘스트 미션 추가 잡동사니 창 
        QUESTCODE_TRAINING = 113,               //퀘스트 미션 추가 수련 몬스터 잡기.
	    QUESTCODE_SAMPOOMHELP = 114,            //퀘스트 미션 추가 그이가 일이 바쁠 때 삠품이 바쁠 때 시중들기.(퀘스트 1개로 처리)
        QUESTCODE_SELLITEM = 115,               //퀘스트 미션 추가 도구 판매하기.
        QUESTCODE_PARTYKILLMONSTER = 116,       //파티 몬스터 사냥  
        QUESTCODE_PARTYVICTORYSCENARIOBATTLE = 117,//파티
        QUESTCODE_PASSTURN = 118,               //퀘스트 미션 추가 패스하기.
        QUESTCODE_AUTOBATTLEON = 119,		    //퀘스트 미션 추가 자동전투 ON 하기.
        QUESTCODE_AUTOBATTLEOFF = 120,		    //퀘스트 미션 추가 자동전투 OFF 하기.
	    QUESTCODE_TAKECHAR = 122,               //인물  정보 보기.
	    QUESTCODE_JOINBATTLEMATCH = 123,        //비무대에 입장
	    QUESTCODE_GENERALCHANGE = 124,          //인물 바꾸기
	    QUESTCODE_VICTORYBATTLEMATCH = 125,     //비무대에서 승리
	    QUESTCODE_BATTLEMATCHLIST = 126,        //비무대에서 목록 보기
	    QUESTCODE_WATCHBATTLEMATCH = 127,       //관객석에 서기
        QUESTCODE_EXPEDITION = 128,             //원정 퀘스트
        QUESTCODE_CHECKSOL = 129,               //퀘스트 미션 추가 소속 영지 선포
	    QUESTCODE_PROGRESSINFO = 130,           //퀘스트 미션 추가 물산 확인
	    QUESTCODE_TERRITORYINFO = 131,          //퀘스트 미션 추가 일반 영지로 이동 하기
        QUESTCODE_GENERAL_SCOUT = 132,          //퀘스트 미션 추가 탐색 관련 정보 보기
	    QUESTCODE_MYGENERAL = 133,              //퀘스트 미션 추가 인물 카드 보기.
        QUESTCODE_CHATTINGMACRO = 134,          //퀘스트 미션 추가 채팅 매크로 사용하기.
	    QUESTCODE_MYMENU = 135,                 //퀘스트 미션 추가 내 메뉴 창 열기.
	    QUESTCODE_GREET = 136,                  //퀘스트 미션 추가 인사
	    QUESTCODE_MAKEFRIEND = 137,             //퀘스트 미션 추가 친밀도 올리기
	    QUESTCODE_SHOWCOMMUNITY = 138,          //퀘스트 미션 추가 커뮤니티 열기
	    QUESTCODE_CUISINE = 139,                //퀘스트 미션 추가 CUISINE 준비
	    QUESTCODE_OPENQUESTINFO = 140,          //퀘스트 미션 추가 진행퀘스트 창 열기
	    QUESTCODE_OPENDRAMALIST = 141,          //퀘스트 미션 추가 야사편람 열기
	    QUESTCODE_OPENCOMMUNITY = 142,          //퀘스트 미션 추가 커뮤니티
	    QUESTCODE_JOINGUILD = 143,              //퀘스트 미션 추가 문파 가입 하기
	    QUESTCODE_MAKESKILL = 144,              //창작 스킬을 만들것!!
	    QUESTCODE_MAKE_EQUIP = 145,             //장비 제작
	    QUESTCODE_UPGRADE_EQUIP = 146,          //장비 강화
	    QUESTCODE_OPENCOMMUNITY2 = 147,  //퀘스트 미션 추가 커뮤니티
        QUESTCODE_GO_GEN_TO_NUM = 149,  // 해당 인물 아이디로 이동하기
	    QUESTCODE_GENITEM_GRADE_COUNT = 150, //해당 등급의 갯수가 채워졌는지
        QUESTCODE_BACK_GEN_TO_PLACE2 = 151,  // 퀘스트 미션 추가 - 내 인물 거처로 되돌아 가기 (General2) - 별도의 이펙트 나옴.(본거지로 이동 이펙트)
	    /// <summary>
	    /// From here the codes count up from 151: GO_GEN_TO_WORLD2 is 152, REBIRTH is 153, and so
	    /// on through EXPEDTIONRATE at 168.
	    /// </summary>
	    QUESTCODE_GO_GEN_TO_WORLD2,         // 퀘스트 미션 추가 - 내 인물을 타 영지로 이동하기 (General2) - 별도의 이펙트 나옴.(본거지로 이동 이펙트)	    
	    QUESTCODE_REBIRTH, 	                //무명 재도전
	    QUESTCODE_SELLARMOR,				//장비 판매음
        QUESTCODE_OPENGUILDMENU, 			//문파 열기
	    QUESTCODE_EXCHANGE, 	            //영지장 교체
	    QUESTCODE_CASTLEOCCUPATION, 			//성점령 이벤트
	    QUESTCODE_DEPLOYFORCES,             //군대 교체하라
	    QUESTCODE_REQUEST, 	                //요청
	    QUESTCODE_HITLIST, 	                //현상금 명부
	    QUESTCODE_BROADCAST, 	            //진법 열기
	    QUESTCODE_WITHDRAW, 	            //철군 지원
	    QUESTCODE_FURYSKILL,				//우월록
	    QUESTCODE_SOLDIERHISTORY,           //병력근황 변경 (출진근황)
	    QUESTCODE_OPENNUMIFYWORLD,          //천하통일 대결 
        QUESTCODE_REQUESTTROOP,             //병력요청
        QUESTCODE_UNIFYWORLD,               //천하통일 지원
	    QUESTCODE_EXPEDTIONRATE,			//원정병력 출정률옮음
        /// <summary>
        /// The implicit run above ends exactly at 168. One more member there would also take 169,
        /// and C# allows the duplicate without an error.
        /// </summary>
        QUESTCODE_RECON = 169,         // 탐색하기UP
	    /// <summary>
	    /// HORSLEVEL is 170 and HORSEPUT is 171. 172 is then skipped by the explicit 173 below.
	    /// </summary>
	    QUESTCODE_HORSLEVEL,				//아이템활 활용기
	    QUESTCODE_HORSEPUT,					//말가로지르기
        QUESTCODE_QUIZ = 173,				//사가독서
	    /// <summary>
	    /// MINIGAME_SMASH is 174, and 175 is unused.
	    /// </summary>
	    QUESTCODE_MINIGAME_SMASH,           //미니게임
        QUESTCODE_MAKE_ITEM_NO_DEL			= 176,		//잡동사니 필수 아이템 만들기 (아이템 삭제 없이 만들수 있다.)
        QUESTCODE_VICTORYMOBILEBATTLE		= 180,		//이동 금영 승리
        QUESTCODE_TRIGGER_CHECK             = 200,      //트리거 확인하기
	    /// <summary>
	    /// END is 201, directly after the highest mission code, 200.
	    /// </summary>
	    QUESTCODE_END                       = 201,		//End
    }
}
