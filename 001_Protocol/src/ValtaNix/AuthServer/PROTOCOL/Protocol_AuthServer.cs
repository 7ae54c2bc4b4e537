/*
 * Auth-service protocol: result, server, process and platform enums, then request, ack and notify
 * structs for OTP keys, push tokens, server and world lists, server data, member checks, inserts,
 * logins and password search. Several string sizes come from the billing protocol's Constants
 * (LENGTH_USER_ID, LENGTH_OTP_KEY, LENGTH_HASH_ID, LENGTH_PUSH_TOKEN), so changing one there also
 * resizes the matching auth fields. Other sizes, such as 65, 129 and the list lengths 1560 and
 * 3120, are literals. The types carry values only, with no methods.
 */
using System;
using ValtaNix.Net.Serialization;
using ValtaNix.BillingServer.PROTOCOL;

namespace ValtaNix.AuthServer.PROTOCOL
{
    /// <summary>
    /// SUCCESS is 0 and every listed failure is negative, so result &lt; 0 covers them all; -8 and
    /// -9 are unassigned, and INPUT_ERR and DBCONNECT_ERR sit apart at -100 and -999.
    /// </summary>
    public enum e_AUTHRESULTTYPE
	{
		SUCCESS		= 0,		// 인증 성공
			
		DEVICELIMIT	= -1,		// 동일 IP에서 생성한 기기 키 한계
		PUSHTOKEN_ERR = -2,		// 푸쉬토큰 값이 잘못됨으로 초기화
		AUTHINFO_ERR = -3,		// 인증정보에 문제
		PLATFORMINFO_ERR = -4,	// 로그인한 유저의 FBID가 이미 존재 하는 경우 (계정 공유)
		DEVICEID_ERR = -5,		// 로그인한 유저의 MAC주소가 이미 존재 하는 경우 (계정 공유)
		LOGIN_ERR = -6,			// 로그인 검증 실패
		SN_ERR = -7,			// 해당 UserSN값이 없는 경우 (이미 변조한 값이다)
		PWD_ERR = -10,			// 패스워드가 맞지 않음
		
		NEED_RELOGIN = -11,		//기기정보 휘발 (즉시 다시 로그인하라)

		INPUT_ERR = -100,
		DBCONNECT_ERR = -999,
	}

	/// <summary>
	/// SERVERTYPE_MAX is 2, the number of server types before it.
	/// </summary>
	public enum e_SERVERTYPE
	{
		MAINSERVER = 0,
		LOGSERVER,

		SERVERTYPE_MAX,
	}

	/// <summary>
	/// DB_ERROR is the only negative value; the others run 0 to 3.
	/// </summary>
	public enum e_ART_AUTH_PROCESSTYPE
	{
		DB_ERROR		= -1,		//DB처리를 잘못했다는 거 아닌가...
		SERVER_OPEN		= 0,		// 서버 오픈.
		SERVER_CLOSE	= 1,		// 서버 닫힘.
	    EMPTY_ID		= 2,		// AUTHKEY로 처리해서 빈 문자열을 보내옴. (다른 인증처리가 일어남)
	    EMPTY_PWD		= 3,		// AUTHKEY로 처리해서 빈 문자열을 보내옴. (다른 인증처리가 일어남)
	}

	public enum eART_LOG_PROCESSTYPE
	{
		LOGIN			= 0,
		LOGOUT			= 1,
	}

	/// <summary>
	/// AUTH_PLATFORMTYPE_MAX takes the next value, 11, one past NPA (10).
	/// </summary>
	public enum eAuthPlatformType
	{
		AUTH_PLATFORMTYPE_NONE			    = 0,    //일반 접속
		AUTH_PLATFORMTYPE_TELDETEC		    = 1,    //자체 로그인
		AUTH_PLATFORMTYPE_FACEBOOK		    = 2,	//페이스북 로그인
		AUTH_PLATFORMTYPE_NEXONPLAY		    = 3,	//넥슨 로그인
		AUTH_PLATFORMTYPE_BAND			    = 4,	//밴드 로그인
		AUTH_PLATFORMTYPE_KAKAO			    = 5,	//카카오 로그인
		AUTH_PLATFORMTYPE_GOOGLEPLAY	    = 6,	//구글 로그인
		AUTH_PLATFORMTYPE_CHUKONG		    = 7,	//추콩 로그인
		AUTH_PLATFORMTYPE_LINE              = 8,    //라인 로그인
        AUTH_PLATFORMTYPE_GUEST             = 9,    //게스트 로그인
        AUTH_PLATFORMTYPE_NPA               = 10,
		AUTH_PLATFORMTYPE_MAX							 
	};

	/// <summary>
	/// Implicit values: NONE 0, WEBPLAYER 1, AND 2, IOS 3, MAX 4.
	/// </summary>
	public enum ePlayerPlatformType
	{
		PLAYER_PLATFORMTYPE_NONE   = 0,
		PLAYER_PLATFORMTYPE_WEBPLAYER,
		PLAYER_PLATFORMTYPE_AND,
		PLAYER_PLATFORMTYPE_IOS,
		PLAYER_PLATFORMTYPE_MAX,
	};

    /////////////////////////////////////////////////////////////
    // ReqRes Struct
    /////////////////////////////////////////////////////////////
    public struct SU_OTP_Auth_Set_REQ
    {
        public long userSN;

        public int authplatform;

		/// <summary>
		/// worldType uses the literal 6, not the billing LENGTH_WORLD_TYPE of 2.
		/// </summary>
		[Length(6)]
		public string worldType;		
		
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
        public string userID;

        /// <summary>
        /// ExtraType is the billing OTP_EXTRATYPE enum, imported through the using directive above;
        /// the ack returns it in a field of the same type.
        /// </summary>
        public OTP_EXTRATYPE ExtraType;
    }

    public struct SU_OTP_Auth_Set_ACK
    {
        public bool result;

        [Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public string OTPKey;

		public OTP_EXTRATYPE ExtraType;
	}

	/////////////////////////////////////////////////////////////
	// ReqRes Struct
	/////////////////////////////////////////////////////////////
	public struct SU_OTP_Region_School_Set_REQ
	{
		public long userSN;

		public int schoolID;
		public int authLevel;

		public int	worldID;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public string		nickName;
	}

	public struct SU_OTP_Region_School_Set_ACK
	{
		public bool result;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public string OTPKey;
	}

	/////////////////////////////////////////////////////////////
	// ReqRes Struct
	/////////////////////////////////////////////////////////////
	public struct SU_PushToken_Set_REQ
	{
		public long userSN;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_HASH_ID)]
		public string hashID;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_PUSH_TOKEN)]
		public string pushToken;
	}

	public struct SU_PushToken_Set_ACK
	{
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_PUSH_TOKEN)]
		public string pushToken;
	}

	/////////////////////////////////////////////////////////////
	// ReqRes Struct
	/////////////////////////////////////////////////////////////
	public struct SU_Push_Terms_NFY
	{
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public string deviceID;
	}

	/////////////////////////////////////////////////////////////////////
	// ReqRes Struct
	/////////////////////////////////////////////////////////////////////
	public struct SU_ServerList_Get_REQ
	{
		/// <summary>
		/// worldID is Int16 here, while the WID fields in the server-data structs are Int32.
		/// </summary>
		public Int16 worldID;
	};

	public struct SU_ServerList_Get_ACK
	{
		public Int32	count;
        /// <summary>
        /// 1560 is a literal; the worldList fields of SU_WorldList_Get_ACK and SU_SERVERINFO_ACK
        /// use 3120, exactly twice this size.
        /// </summary>
        [Length(1560)]
        public String   serverList;
	};

	public struct SU_WorldList_Get_REQ
	{
        public Int64 userSN;
    };

	public struct SU_WorldList_Get_ACK
	{
		public Int32	count;
        [Length(3120)]
		public String	serverList;
	};

	public struct US_ART_ServerList_REQ
	{
		public Int64        userID;
		/// <summary>
		/// userSession is sent here and appears again in the ack, alongside userID.
		/// </summary>
		public Int32		userSession;
	};

	public struct US_ART_ServerList_ACK
	{
		public Int64 userID;
		public Int32 count;
		[Length(1560)]
		public String		serverList;
		public Int32		userSession;
	};

	/*********************************************************/
	///<summary>
	///서버인증 요청.
	///</summary>
	public struct US_ART_ServerData_REQ
	{
		public Int64		userID;
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String		id;
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public String		authkey;
		public Int32		masterLevel;

		public Int32		platformType;

		public Int32		WID;
		public Int32		GID;
		/// <summary>
		/// deviceID uses the literal 129, the same number as LENGTH_USER_ID but not tied to it.
		/// </summary>
		[Length(129)]
		public String		deviceID;
		public Int32		userSession;
	};

	///<summary>
	///서버인증 응답.
	///</summary>
	public struct US_ART_ServerData_ACK
	{
		///<summary>
		///서버 인증 결과.
		///</summary>
		public Int32		result;

		public Int64		userID;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public String		authkey;
		public Int32		WID;
		public Int32		GID;

		[Length(32)]
		public String		ip;

		public Int32		port;

		public Int32		userSession;
	};

	public struct UL_ART_Log_ServerData_NFY
	{
		public Int32		processType;

		public Int32		WID;
		public Int32		GID;
		public Int64		userID;

		public Int32		platformType;

		[Length(32)]
		public String		userIP;
		[Length(65)]
		public String		OSVersion;
		[Length(65)]
		public String		deviceModel;
		[Length(129)]
		public String		contryCode;
		[Length(21)]
		public String		name;	// WC.MAX_WORLD_NAME_SIZE		= 20 + \0
	};


	public struct UC_ART_ServerList_NFY
	{
		public Int32		count;
        [Length(1560)]
        public String    	serverlist;
	};

	public struct UC_ART_ServerData_NFY
	{
		///<summary>
		///인증 요청 가능. 판단.
		///</summary>
		public Int32		result;

		public Int64		userID;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public String		authkey;

		[Length(32)]
		public String		ip;

		public Int32		port;

	};

	public struct SU_SERVERINFO_REQ
	{
        public Int64 userSN;
	};

	public struct SU_SERVERINFO_ACK
	{
		/// <summary>
		/// Combines the world list (3120) and server list (1560), each with its own count, at the
		/// same sizes as the separate world-list and server-list acks.
		/// </summary>
		public Int32    worldListCount;
		[Length(3120)]
		public String   worldList;

		public Int32    serverListCount;
		[Length(1560)]
		public String   serverList;
	};

	/*********************************************************/

	public struct SU_Member_Check_Get_REQ
	{
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String id;
	}; 

	public struct SU_Member_Check_Get_ACK
	{
		public bool	result;		// true : 결과 정상, false : (DB관련) 비정상
		public bool isExist;	// true : 이미 존재, false : 존재하지 않음
	};

	public struct SU_Member_Insert_REQ
	{
		public Int64		userSN;
		public Int32 nPlatForm;
		public Int32 authPlatform;

		[Length(129)]
		public String deviceID;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String uid;

		/// <summary>
		/// pwd is sized by the literal 65 in each member and login struct here, so every one must
		/// be edited to change it.
		/// </summary>
		[Length(65)]
		public String pwd;
	}; 

	public struct SU_Member_Insert_ACK
	{
		public Int64		userSN;

        [Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public String		authkey;
	};

	public struct SU_Member_Login_info_Change_REQ
	{
		public Int64		userSN;
		public Int32 authplatform;
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String uid;
		[Length(65)]
		public String pwd;
	}; 

	public struct SU_Member_Login_info_Change_ACK
	{
		/// <summary>
		/// result is Int32 here, while the member-check ack uses bool results.
		/// </summary>
		public Int32		result;
		public Int64 		userSN;
	};

	public struct SU_Member_Auth_REQ
	{
		public Int32 authPlatform;

		[Length(129)]
		public String deviceID;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String uid;

		[Length(65)]
		public String pwd;
	};

	public struct SU_Member_Auth_ACK
	{
		public Int64		userSN;
		public Int32		masterlevel;

		[Length(BillingServer.PROTOCOL.Constants.LENGTH_OTP_KEY)]
		public String authkey;
	};

	/*********************************************************/

	public struct SU_Server_Type_NFY
	{
		public Int32 type;
	}

	// -------------------------[런처-인증서버관련]-----------------------------
	public struct SU_MANUAL_LOGIN_REQ
	{	
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String	userID;

		[Length(65)]
		public String pwd;

		/// <summary>
		/// authPlatform and platform are Int32 rather than eAuthPlatformType and
		/// ePlayerPlatformType, so enum values must be cast to store them.
		/// </summary>
		public Int32 authPlatform;
		public Int32 platform;
		
		[Length(129)]
		public String deviceID;

		public Int32 clientVersion;

		[Length(65)]
		public String extraDataSection;
		[Length(65)]
		public String extraDataColumn;

		[Length(129)]
		public String		nation;
	};

	public struct SU_Nation_Set_NFY
	{
		public long	userSN;
		[Length(129)]
		public string nation;// remoteip
	};

	public struct SU_PasswordSearchSet_REQ
	{
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public string uid;
	};

	public struct SU_PasswordSearchSet_ACK
	{
		/// <summary>
		/// The ack returns uid at the same LENGTH_USER_ID size as the request.
		/// </summary>
		[Length(BillingServer.PROTOCOL.Constants.LENGTH_USER_ID)]
		public String	uid;
	};
}
