/*
 * Shared wire vocabulary with no logic: protocol ID groups and game-world message structs come
 * first. The billing, error-collector and translator services each get a UInt16 COMMAND enum, a
 * Constants class and request, ack and notify structs. Patch enums, interfaces for message
 * dispatch, object pooling and map queries, and character-part enums follow. String fields carry
 * Length attributes from the imported serialization namespace; some sizes are Constants and others
 * literals, so editing a Constants value moves only the fields that name it. Each service
 * namespace repeats the same header constants and PACKETERRORTYPE enum, so each copy must be
 * changed on its own.
 */
using System;
using ValtaNix.Net.Serialization;

// ========================================== < BaseID.cs > ==========================================
namespace PROTOCOL.BASE.ID
{
    /// <summary>
    /// Each group value other than GAME sets one bit at or above bit 24 (DBA bit 24, LOGIN bit 25,
    /// WORLD bit 28, SYSTEM bit 30), and GAME sets none, so the low 24 bits are zero in every group
    /// value. Members are not listed in numeric order.
    /// </summary>
    public enum ePROTOCOL_ID
    {
        PROTOCOL_GAME	    = 0x00000000, // < 게임 월드 >

        PROTOCOL_DBA	    = 0x01000000, // < DBAgent >
        PROTOCOL_LOGIN	    = 0x02000000, // < 로그인 >
        PROTOCOL_SYSTEM	    = 0x40000000, // < 시스템 >
        PROTOCOL_WORLD	    = 0x10000000, // < 월드 >
    }

	/// <summary>
	/// END is derived from BEGIN: 100000 + 99999 gives 199999, so BEGIN through END spans 100000
	/// values.
	/// </summary>
	public enum eBASE_3PUMMANAGER_ID
	{
		PROTOCOL_3PUMMANAGER_BEGIN			= 100000,
		PROTOCOL_3PUMMANAGER_END			= PROTOCOL_3PUMMANAGER_BEGIN+99999,
	}
}

// ======================================== < GameSystem.cs > ========================================
namespace PROTOCOL.GAME
{
	/// <summary>
	/// The result and both params are Int32, while itemunique is Int64, the same width as the other
	/// unique IDs in these structs.
	/// </summary>
	public struct GS_RESULT_CODE_NFY
	{
		public Int32		i32Result;
        public Int32		i32Param_1;
        public Int32		i32Param_2;
        public Int64		itemunique;
	};

	/// <summary>
	/// CID is 64-bit and GID 32-bit, the same widths used by i64CID and i32GID in the equip-info
	/// structs; PosType and BattlePos are single bytes, so they hold 0 to 255.
	/// </summary>
	public struct GS_UPDATE_GENERAL_POSTYPE_NFY
	{
		public Int64 CID;
		public Int32 GID;
		public Byte	PosType;
		public Int64 Tid;
		public Byte BattlePos;
	};

	/// <summary>
	/// Implicit values: eMode_Leader 0, eMode_deleteperson 1, eMode_banperson 2; inserting a member
	/// before the end renumbers every member after it.
	/// </summary>
	public enum eMode 
	{
		eMode_Leader = 0,			//방장
		eMode_deleteperson,    	// 친구삭제
		eMode_banperson,    		// 차단
	}

	public struct GS_MOBILEEVENT_END_REQ
	{
		public Int32 i32EventIndex;
		/// <summary>
		/// Int16 caps the play time at 32767 seconds.
		/// </summary>
		public Int16 i16PlayTime_Sec;
	}

	public struct GS_GENERAL_EQUIPITEM_DRE
	{
		public Int32 GID;
	};

	public struct GS_BATTLE_OPEN_TRAINING_REQ
	{
		public Int32 iRequestLevel;
	}
	
    public struct GS_LOAD_TREASURY_NFY
    {
        public Int16 Cnt;
    };

	/// <summary>
	/// int and Int32 are the same type, so all three fields are 32-bit.
	/// </summary>
	public struct GS_MAGIC_DELET_REQ
	{
		public Int32	GID;
		public Int32	BattleKind;
		public int		BattleLevel;
	};
	
	/// <summary>
	/// BattleKind and BattleLevel keep the request's 32-bit widths while BattleIndex is Int16; the
	/// trailing m_-prefixed material fields mix int, Int16 and Int64 widths.
	/// </summary>
	public struct GS_MAGIC_DELET_ACK
	{
		public Int32 Result;
		public Int32 GID;
		public Int16 BattleIndex;
		public Int32 BattleKind;
		public Int32 BattleLevel;
		public bool  bBattleUse;

		public Int32 nowBattlePoint ;
		public int m_naMaterialPosType ;
		public Int16 m_shaMaterialPosItem ;
		public Int64 m_laMaterialUnique ;
		public Int16 m_shaMaterialItemNum ;
	};


	public struct GS_LOAD_OTHERCHAR_GENERAL_EQUIPINFO_REQ
	{
		public Int64 i64CID;
		public Int32 i32GID;
	};

	/// <summary>
	/// Only the count i16Cnt follows the echoed i64CID and i32GID; no item entries are declared in
	/// this struct.
	/// </summary>
	public struct GS_LOAD_OTHERCHAR_GENERAL_EQUIPINFO_ACK
	{
		public Int32	i32Result;
		public Int64	i64CID;
		public Int32	i32GID;
		public Int16	i16Cnt;
	};	

	/// <summary>
	/// SkillLevel is Int16, narrower than the Int32 SkillId.
	/// </summary>
	public struct GeneralEvolutionSKill
	{
		public Int32 SkillId;
		public Int16 SkillLevel;
	};
}
// ========================================== < 1.BILL.cs > ==========================================
namespace ValtaNix.BillingServer.PROTOCOL
{
	/// <summary>
	/// Every member has an explicit value, so reordering lines does not change what a value means.
	/// Values run from BEGIN 100 to REAL_END 165. The BG_ block sits at 150 to 156 inside that
	/// range, and CB_LOG_NFY, BG_LOG_NFY and CB_PROMO_NFY come after BG_END.
	/// </summary>
	public enum COMMAND : UInt16
	{
		BEGIN												    = 100,
		TEST_ECHO_REQ										    = 101,							
		TEST_ECHO_ACK										    = 102,
		TEST_DB												    = 103,							
		SU_TEST_REQ											    = 104,							
		SU_TEST_ACK											    = 105,
		CB_GETPUBLICKEY_REQ 								    = 106,							
		CB_GETPUBLICKEY_ACK 								    = 107,							
		CB_GETOTPKEY_REQ									    = 108,							
		CB_GETOTPKEY_ACK									    = 109,
		CB_VERIFIED_REQ										    = 110,							
		CB_INVENTORY_REQ									    = 111,							
		CB_CONSUME_NFY										    = 112,							
		CB_OFF_NFY											    = 113,							
		CB_ERROR_NFY  										    = 114,							
		CB_PARAM1_SET_NFY  									    = 115,
		BG_BEGIN								                = 150,
		BG_ITEM_VERIFIED_REQ					                = 151,
        BG_ITEM_VERIFIED_ACK					                = 152,
		BG_SERVER_INFO_REQ						                = 153,	
        BG_SERVER_INFO_ACK						                = 154,
		BG_ERROR_NFY							                = 155,                
		BG_END									                = 156,
		CB_LOG_NFY								                = 157,
		BG_LOG_NFY								                = 158,
		CB_PROMO_NFY							                = 159,
		
		CB_MYCARD_BILLING_AUTH_REQ				                = 160,
        CB_MYCARD_BILLING_AUTH_ACK			                	= 161,
        CB_MYCARD_BILLING_RESULT_VERIFY_REQ		                = 162,
        CB_MYCARD_BILLING_RESULT_VERIFY_ACK		                = 163,
	
		/// <summary>
		/// PROTOCOL_END 164 is one past the last ack value 163, and REAL_END follows at 165.
		/// </summary>
		PROTOCOL_END											= 164,
		REAL_END												= 165,
	};


	public static class Constants
	{
		/// <summary>
		/// HEADER_EX_SIZE is two bytes longer than HEADER_SIZE.
		/// </summary>
		public const UInt16 HEADER_SIZE							= 5;
		public const UInt16 HEADER_EX_SIZE						= 7;
		/// <summary>
		/// 65535 is UInt16.MaxValue, the largest value a 16-bit unsigned size can hold.
		/// </summary>
		public const UInt16 PACKET_MAX_SIZE						= 65535;

		public const byte CHK1									= 94;	// 헤더 시그니처
		public const byte CHK2									= 124;	// 헤더 시그니처

		/// <summary>
		/// Most lengths are a round size plus one: 129 = 128 + 1, 41 = 40 + 1, 37 = 36 + 1, 17 = 16
		/// + 1, and the push token's 513 = 32 * 16 + 1.
		/// </summary>
		public const int LENGTH_USER_ID							= 129;
		public const int LENGTH_USER_PW							= 41;
		public const int LENGTH_HASH_ID							= 41;
		public const int LENGTH_PUSH_TOKEN						= 513;// BASE : 32 * 16 + α		
		public const int LENGTH_OTP_KEY							= 37;
	
	    public const int LENGTH_WORLDLIST                       = 17;
	    /// <summary>
	    /// The auth protocol's Length(1560) and Length(3120) list fields are literals and do not
	    /// reference these two constants, so changing them does not resize those fields.
	    /// </summary>
	    public const int LENGTH_SERVERLIST_INFO                 = 26;  

		public const int LENGTH_WORLD_TYPE						= 2;

		public const int LENGTH_STORE_NAME                      = 17;

		public const int SERVERLISTMAX                          = 30;
	}

	/// <summary>
	/// USER_FACE is 0 and ALLI_FACE 1; the auth protocol's OTP set request and ack carry this enum
	/// as ExtraType.
	/// </summary>
	public enum OTP_EXTRATYPE
	{
		USER_FACE = 0,
		ALLI_FACE = 1,
	}
	
	public enum PACKETERRORTYPE
	{
		SENDERR = 0,
		RECVERR = 1,
		RECONNECTERR = 2
	};

	/// <summary>
	/// These sizes are literals (100, 1024) rather than Constants.
	/// </summary>
	public struct CB_GETPUBLICKEY_REQ 
	{
		[Length(100)]
		public string MarketType; 
	}

	public struct CB_GETPUBLICKEY_ACK 
	{
		[Length(1024)]
		public string PublicKey; 
	}

	/// <summary>
	/// Holds two hash and serial pairs, one for the caller and one with the _Target suffix; HashID
	/// is sized 64 here although LENGTH_HASH_ID is 41.
	/// </summary>
	public struct CB_GETOTPKEY_REQ 
	{
		public int BillingType;

		[Length(64)]
		public string HashID; 
		public long	UserSN;

		[Length(64)]
		public string HashID_Target; 
		public long	UserSN_Target;

		[Length(100)]
		public string MarketType; 
		[Length(100)]
		public string ProductID; 
	}

	public struct CB_GETOTPKEY_ACK 
	{
		/// <summary>
		/// OTPKEY is sized by LENGTH_OTP_KEY (37), so it follows any change to that constant.
		/// </summary>
		[Length(Constants.LENGTH_OTP_KEY)]
		public string OTPKEY; 
		[Length(100)]
		public string ProductID; 		
	}

	/// <summary>
	/// Receipt and Signature are each sized 6000, the largest Length values declared anywhere here;
	/// FacTradeSeq is the only field this request has beyond those of CB_INVENTORY_REQ.
	/// </summary>
	public struct CB_VERIFIED_REQ 
	{
		[Length(64)]
		public string HashID; 
		public long	UserSN;
		[Length(50)]
		public string ServerIdentify;

		[Length(Constants.LENGTH_OTP_KEY)]
		public string OTPKEY; 
		[Length(100)]
		public string MarketType; 
		[Length(100)]
		public string ProductID; 
		public int bType;
		public int bValue;
		[Length(6000)]
		public string Receipt;
		[Length(6000)]
		public string Signature;
		[Length(64)]
		public string FacTradeSeq;
	}

	public struct CB_INVENTORY_REQ 
	{
		[Length(64)]
		public string HashID; 
		public long	UserSN;
		[Length(50)]
		public string ServerIdentify;


		[Length(Constants.LENGTH_OTP_KEY)]
		public string OTPKEY; 
		[Length(100)]
		public string MarketType; 
		[Length(100)]
		public string ProductID; 
		public int bType;
		public int bValue;
		[Length(6000)]
		public string Receipt;
		[Length(6000)]
		public string Signature;
	}

	public struct CB_CONSUME_NFY 
	{
		[Length(100)]
		public string ProductID; 
		public int mSession;
	}

	public struct CB_ERROR_NFY 
	{
		public long	ErrorCode;
		[Length(50)]
		public string ErrorMsg;
	}

	public struct CB_LOG_NFY 
	{
		[Length(64)]
		public string HashID; 
		public long	UserSN;
		[Length(50)]
		public string ServerIdentify;

		/// <summary>
		/// MarketType is sized 20 here and in CB_PROMO_NFY, against 100 in the request structs.
		/// </summary>
		[Length(20)]
		public string MarketType; 
		[Length(100)]
		public string ItemID; 		

		public int code;
		[Length(200)]
		public string msg;
	}

	public struct CB_PARAM1_SET_NFY 
	{
		[Length(100)]
		public string  orderID;
		public int param1;
	}

	public struct CB_PROMO_NFY
	{
		[Length(64)]
		public string HashID;
		public long	UserSN;
		[Length(50)]
		public string ServerIdentify;

		[Length(20)]
		public string MarketType;
		[Length(100)]
		public string ItemID;
		public int bType;
		public int bValue;
		[Length(6000)]
		public string Receipt;
		[Length(6000)]
		public string Signature;
	}

	public struct CB_MYCARD_BILLING_AUTH_REQ 
	{
		[Length(64)]
		public string HashID; 
		public long	UserSN;
		[Length(50)]
		public string ServerIdentify;

		/// <summary>
		/// OTPKEY uses the literal 37 instead of Constants.LENGTH_OTP_KEY, so it stays 37 if that
		/// constant changes.
		/// </summary>
		[Length(37)]
		public string OTPKEY; 
		[Length(100)]
		public string MarketType; 
		[Length(100)]
		public string ProductID; 
		public int bType;
		public int bValue;
		[Length(100)]
		public string ProductName;
		public int SandBoxMode;
		/// <summary>
		/// Amount is a long here, while the verify ack below carries Amount as a string of Length
		/// 64.
		/// </summary>
		public long Amount;
	}

	public struct CB_MYCARD_BILLING_AUTH_ACK 
	{
		[Length(64)]
		public string ReturnCode;
		[Length(256)]
		public string ReturnMsg;
		[Length(256)]
		public string AuthCode;
	}

	public struct CB_MYCARD_BILLING_RESULT_VERIFY_REQ 
	{
		public long	UserSN;
		[Length(64)]
		public string TradeSeq;
		[Length(256)]
		public string AuthCode;
	}

	public struct CB_MYCARD_BILLING_RESULT_VERIFY_ACK 
	{
		[Length(64)]
		public string ReturnCode;
		[Length(256)]
		public string ReturnMsg;
		public int PayResult;
		[Length(64)]
		public string FacTradeSeq;
		[Length(64)]
		public string Amount;
		[Length(3)]
		public string Currency;
		[Length(64)]
		public string MyCardTradeNo;
		[Length(64)]
		public string MyCardType;
	}

	// ---------------------------------- < 기타 > ----------------------------------
	public struct SU_TEST_ACK
	{
		[Length(Constants.LENGTH_OTP_KEY)]
		public string data;
	}

}
// ========================================== < 10.0.ErrorCollector.cs > ==========================================
namespace ValtaNix.ErrorCollector.PROTOCOL
{
	/// <summary>
	/// BEGIN is 7200 and CE_Send_Error_NFY 7201; CE_OFF_NFY has no value of its own and takes the
	/// next one, 7202. Heartbeat_NFY, PROTOCOL_END and REAL_END jump to 9999, 10000 and 10001.
	/// </summary>
	public enum COMMAND : UInt16
	{
		BEGIN = 7200,
		CE_Send_Error_NFY   = 7201,
		CE_OFF_NFY,


		Heartbeat_NFY = 9999,
		
		PROTOCOL_END = 10000,
		REAL_END = 10001,
	};


	public static class Constants
	{
		public const UInt16 HEADER_SIZE = 5;
		public const UInt16 HEADER_EX_SIZE = 7;
		public const UInt16 PACKET_MAX_SIZE = 65535;

		public const byte CHK1 = 94;	// 헤더 시그니처
		public const byte CHK2 = 124;	// 헤더 시그니처

		public const int LENGTH_BUNDLEVERSION = 17;
		public const int LENGTH_MESSAGE = 129;
		/// <summary>
		/// LENGTH_STACKTRACE is 2048 + 1, the largest size in this service.
		/// </summary>
		public const int LENGTH_STACKTRACE = 2049;
		public const int LENGTH_DEVICEMODEL = 65;
		public const int LENGTH_DEVICEOS = 65;
	}

	public enum PACKETERRORTYPE
	{
		SENDERR = 0,
		RECVERR = 1,
		RECONNECTERR = 2
	};

	/////////////////////////////////////////////////////////////
	// ReqRes Struct
	/////////////////////////////////////////////////////////////
	public struct CE_Send_Error_NFY
	{
		public Int64	userSN;
		public Int32	platformType;
		public Int32	authType;

		[Length(Constants.LENGTH_BUNDLEVERSION)]
		public String	bundleVerson;

		[Length(Constants.LENGTH_MESSAGE)]
		public String	message;

		[Length(Constants.LENGTH_STACKTRACE)]
		public String	stackTrace;

		[Length(Constants.LENGTH_DEVICEMODEL)]
		public String	deviceModel;

		[Length(Constants.LENGTH_DEVICEOS)]
		public String	deviceOS;
	};
}
// ========================================== < Translator.cs > ==========================================
namespace ValtaNix.Translator.PROTOCOL
{
	/// <summary>
	/// Translator commands start at 8000 and reuse the error collector's 9999 heartbeat and 10000
	/// end values; each COMMAND is a separate enum type, so the shared numbers do not clash within
	/// one type.
	/// </summary>
	public enum COMMAND : UInt16
	{
		BEGIN_PACKET = 8000,
		CN_3P2_TRANSLATE_CHAT_REQ = 8001,
		CN_3P2_TRANSLATE_CHAT_ACK = 8002,

		Heartbeat_NFY = 9999,

		END_PACKET = 10000,
	};

	public static class Constants
	{
		public const UInt16 HEADER_SIZE = 5;
		public const UInt16 HEADER_EX_SIZE = 7;
		public const UInt16 PACKET_MAX_SIZE = 65535;

		public const byte CHK1 = 94;	// 헤더 시그니처
		public const byte CHK2 = 124;	// 헤더 시그니처

		public const int LENGTH_CHAT_MESSAGE = 257;
		public const int LENGTH_PARAM_STR = 65;
	}

	public enum PACKETERRORTYPE
	{
		SENDERR = 0,
		RECVERR = 1,
		RECONNECTERR = 2
	};

	/// <summary>
	/// CHAT is 0 and MAIL 1; the translate structs declare translateType as Int32, so a
	/// TRANSLATETYPE must be cast when stored or read.
	/// </summary>
	public enum TRANSLATETYPE
	{
		CHAT = 0,
		MAIL = 1,
	};

	/////////////////////////////////////////////////////////////
	// ReqRes Struct
	/////////////////////////////////////////////////////////////
	public struct CN_3P2_TRANSLATE_CHAT_REQ
	{
		public Int32	chatIndex;

		[Length(Constants.LENGTH_CHAT_MESSAGE)]
		public String	message;

		public Int32	unityLangCode;

		[Length(Constants.LENGTH_PARAM_STR)]
		public String	param;

		public Int32	translateType;
	};

	/// <summary>
	/// The ack repeats chatIndex, message, param and translateType from the request and puts result
	/// in front.
	/// </summary>
	public struct CN_3P2_TRANSLATE_CHAT_ACK
	{
		public Int32	result;
		public Int32	chatIndex;

		[Length(Constants.LENGTH_CHAT_MESSAGE)]
		public String	message;

		[Length(Constants.LENGTH_PARAM_STR)]
		public String	param;

		public Int32	translateType;
	};
}
// ========================================== < NPatch.cs > ==========================================
namespace NPatch
{
	/// <summary>
	/// none is 0, and 1, ios 2; ePlayerPlatformType in the auth protocol puts AND at 2 and IOS at
	/// 3, so a value cannot be cast straight from one enum to the other.
	/// </summary>
	public enum PLATFORMTYPE
	{
		none,
		and,
		ios,
	};

	public enum PACKTYPE
	{
		RESOURCE,
		LANG,
		PREPATCH,
	}

	/// <summary>
	/// NOERROR, SUCCESS and ALREADYFINALVERSION all equal 0, so a check against any one of them
	/// matches all three, and ToString or Enum.GetName on 0 may return any of those names. Error
	/// codes run 1 to 17 with no gaps.
	/// </summary>
	public enum ERRORLEVEL
	{
		NOERROR						= 0,	// 정상 실행 (SUCCESS)

		SUCCESS						= 0,	// 정상 완료
		ALREADYFINALVERSION			= 0,	// 최신 버전

		ERR_INPUTERROR				= 1,	// Input 정보가 제대로 입력되지 않았음
		ERR_LOADSYSTEMINFO			= 2,	// 시스템 정보 요청 실패
		ERR_CHECKLOCALINFO			= 3,	// 로컬 버전정보 체크 에러
		ERR_LOADPATCHLIST			= 4,	// URL의 패치 파일 리스트 요청 실패
		ERR_LOCALFILEMISSING		= 5,	// 로컬 파일 미비
		ERR_LOCALFILEINFO			= 6,	// 로컬 파일 정보 손상
		ERR_URLFILE					= 7,	// URL의 파일이 이상함
		ERR_PACKLIST				= 8,	// PackList.txt 파일 에러
		ERR_NEEDRETRY				= 9,	// 뭔가 잘못 되었다. 재 보팅 하라
		ERR_CHECK_CHECKSUM			= 10,	// CheckSum이 실패 했음
		ERR_FILEBROKEN				= 11,	// 파일이 이상함
		ERR_IOEXCEPTION				= 12,	// IO 처리중 예외사항 발생
		ERR_NETWORKEXCEPTION		= 13,	// 네트웍 처리중 오류
		ERR_INSTALLFAILED			= 14,	// 파일 설치 실패
		ERR_FILEVERIFY				= 15,	// 체크섬이 다름. 다운로드 파일 이상함
		ERR_TIMEOUT					= 16,	// TimeOut;
		ERR_ETCERROR				= 17,	// 기타 other Error
	};

	/// <summary>
	/// Implicit values: NONE 0, CHECKFILE 1, DOWNLOAD 2, INSTALL 3, RETRY 4, REDOWNLOAD 5.
	/// </summary>
	public enum TASKTYPE
	{
		NONE,
		CHECKFILE,
		DOWNLOAD,
		INSTALL,
		RETRY,
		REDOWNLOAD,
	};

	public interface IUpdateCustomCacheInfo
	{
		bool CheckCustomCacheInfo(string resourcePath);
	}
}
// ========================================== < Message.cs > ==========================================
namespace Teldetec.Framework.Message
{
	/// <summary>
	/// Calls name their target by a string and pass arguments through params object[], so
	/// value-type arguments are boxed and nothing at compile time ties the name to the argument
	/// list.
	/// </summary>
	public interface IMsgHandler
	{
		bool Handle(string functionName, params object[] msg);
		/// <summary>
		/// T is limited to reference types and passed by ref, so the callee can assign or replace
		/// the caller's object.
		/// </summary>
		void HandleGet<T>(string functionName, ref T obj, params object[] msg) where T : class;
		T HandleReturn<T>(string functionName, params object[] msg);
	}
}
// ========================================== < ObjectPool.cs > ==========================================
namespace Teldetec.Memory
{
	/// <summary>
	/// Acquire returns and Release takes a plain object, so callers cast to the pooled type;
	/// objectPoolAttr is read-only.
	/// </summary>
	public interface IObjectPoolContainer
	{
		ObjectPoolAttribute objectPoolAttr { get; }
		object Acquire();
		void Release(object obj);
		void Clear();
	}

	public interface IPoolObject
	{
		void OnCreate(object param);
		void OnDelete();
	}
}
// ========================================== < MapAttr.cs > ==========================================
namespace NewAStar
{
	/// <summary>
	/// Coordinate queries come in short and float overloads; an int variable passed to isMoveable
	/// binds to the float version because int converts implicitly to float but not to short.
	/// isPassable takes shorts and IsPassible takes floats, and with different names they are not
	/// overloads of each other.
	/// </summary>
	public interface IMapAttr
	{
		int GetDunID();
		int GetSecID();
		short GetSizeX();
		short GetSizeY();
		bool isPassable(short x, short y);
		bool IsPassible(float x, float y);
		bool isMoveable(short x, short y);
		bool isMoveable(float x, float y);
		/// <summary>
		/// GetPosAttr takes int or float; short arguments bind to the int overload.
		/// </summary>
		ushort GetPosAttr(int x, int y);
		ushort GetPosAttr(float x, float y);
		Protocol.Plugin.Define.POS2D FindMoveablePos(short x, short y, short range);
		ICharacter GetCharAStar();
		void SetCharAStar(ICharacter pChar);
		int CellSize { get; set; }
		SimpleAStar GetAStar();
		FastAStar.PathFinderFast GetPathFinderFast();
	}

	/// <summary>
	/// Declared internal, so the struct is visible only inside its own assembly.
	/// </summary>
	internal struct SurroundPoint
	{
		public short x;
		public short y;
		public int g;
	}
}
// ========================================== < Nr3DCharDef.cs > ==========================================
namespace Nr3DCharDef
{
	public enum eBodyStyle
	{
		malenormal,
		malehero,
		malegreed,
		femalenormal,
		BodyStyle_MaleMonarch,
		BodyStyle_FemaleMonarch,
		BodyStyle_MaleMonarch_Sonnet,
		BodyStyle_FemaleMonarch_Onata,
		/// <summary>
		/// total is the member count, 8, and is not a valid body style. New styles go above it.
		/// </summary>
		total,
	}

	/// <summary>
	/// total is 4 here and in eWeaponType, equal to the count of members before it.
	/// </summary>
	public enum ePartType
	{
		hair,
		face,
		body,
		vehicle,
		total,
	}

	public enum eWeaponType
	{
		sword,
		spear,
		bow,
		fan,
		total,
	}
}
