using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthServer.PROTOCOL
{
	/// <summary>
	/// 37 equals Constants.LENGTH_AUTH_KEY. Every authkey field in these messages uses the same
	/// size.
	/// </summary>
	public struct CU_3P2_AUTHKEY_LOGIN_ACK
	{
		public long userSN;
		public int masterLevel;
		[Length(37)]
		public string authkey;
		public int i32ConfirmCheck;
		public int HP_Auth;
	}

	public struct CU_3P2_AUTHKEY_LOGIN_REQ
	{
		[Length(37)]
		public string AuthKey;
	}

	public struct CU_3P2_AUTHPLATFORMTYPE_SET_NFY
	{
		public long userSN;
		public int authPlatform;
	}

	public struct CU_3P2_LOGIN_ACK
	{
		public long userSN;
		public int masterLevel;

		[Length(37)]
		public string authkey;
		public int authPlatform;

		public bool needClientPatch;

		public int thirdPartyResultCode;

		public int resultCode;
	}

	public struct CU_3P2_LOGIN_REQ
	{
		/// <summary>
		/// 129 is LENGTH_USER_ID. pwd here uses 65 (LENGTH_USER_PW_SHA), not the 41 of
		/// LENGTH_USER_PW that the CU_ART requests use.
		/// </summary>
		[Length(129)]
		public string id;         //LENGTH_USER_ID
		[Length(65)]
		public string pwd;            //LENGTH_USER_PW

		public int authPlatform;           //eSNS_TYPE

		public int platform;

		[Length(129)]
		public string deviceID;           

		public int clientVersion;

		public int worldID;
		/// <summary>
		/// 29 matches LENGTH_APPSIGNATURE.
		/// </summary>
		[Length(29)]
		public string appSignature;	//LENGTH_APPSIGNATURE

		public int marketType;			//마켓타입구분코드(CU_MARKETTYPE)
	}


	public struct CU_3P2_MEMBER_LINK_ACK
	{
		public int result;

		public int authPlatformType;
	}

	public struct CU_3P2_MEMBER_LINK_INFO_ACK
	{
		//조회한 계정의 인증플랫폼
		public int authPlatformType;
		//조회한 계정의 ID
		[Length(129)]
		public string userID;         
	}

	public struct CU_3P2_MEMBER_LINK_INFO_REQ
	{
		public long userSN;
	}

	public struct CU_3P2_MEMBER_LINK_REMOVE_ACK
	{
		public int i32Result;

		[Length(129)]
		public string id;
	}

	public struct CU_3P2_MEMBER_LINK_REMOVE_REQ 
	{
		[Length(129)]
		public string id;
	}

	/// <summary>
	/// originID and linkID each use 129, which is LENGTH_USER_ID.
	/// </summary>
	public struct CU_3P2_MEMBER_LINK_REQ	// 계정 연동 요청
	{
		public long userSN;

		[Length(129)]
		public string originID;


		[Length(129)]
		public string linkID;       

		public int authPlatformType;

		// 마지막 로그인의 플랫폼코드 
		//CODE::eLoginPlatformType로비에게 인증번호 요청.
		//WriteLog와 로그인로그및 통계처리위해 사용
		public int platformType;
	}

	public struct CU_ART_Auto_Login_ACK
	{
		public int result;
	}

	/// <summary>
	/// Carries authkey where CU_ART_Manual_Login_REQ carries id and pwd. The device and network
	/// fields have the same sizes in both.
	/// </summary>
	public struct CU_ART_Auto_Login_REQ
	{
		public int platform;				//CODE:eLoginPlatformType, service providier operator or game
		[Length(37)]
		public string authkey;			//authkey

		[Length(513)]
		public string pushToken;	//push키
		[Length(129)]
		public string deviceID;
		[Length(65)]
		public string OSVersion;		//기기의 OS버전
		[Length(65)]
		public string deviceModel;	//기기의 모델명
		[Length(129)]
		public string contryCode;
		[Length(32)]
		public string ip;
	}

	public struct CU_ART_Manual_Login_ACK
	{
		public int result;
		public long userID;

		[Length(37)]
		public string authkey;
	}

	public struct CU_ART_Manual_Login_REQ
	{
		public int platform;				//CODE:eLoginPlatformType, service providier operator or game
		public int authPlatform;				//CODE:eSNS_TYPE, standalone or snd platform SNS
		public long npSN;					// NPSN.. 
		
		/// <summary>
		/// 257 is LENGTH_NPA_TOKEN. Below, 513 is LENGTH_PUSH_TOKEN and 32 is LENGTH_IP.
		/// </summary>
		[Length(257)]
		public string npToken;				// NPToken
		
		[Length(129)]
		public string id;				//LENGTH_USER_ID
		[Length(41)]
		public string pwd;				//LENGTH_USER_PW

		[Length(513)]
		public string pushToken;	//push키
		[Length(129)]
		public string deviceID;
		[Length(65)]
		public string OSVersion;		//기기의 OS버전
		[Length(65)]
		public string deviceModel;	//기기의 모델명
		[Length(129)]
		public string contryCode;
		[Length(32)]
		public string ip;
	}

	public struct CU_ART_Member_Create_ACK
	{
		public int result;
		public long userSN;
	}

	public struct CU_ART_Member_Create_REQ
	{
		public int platform;				//CODE:eLoginPlatformType, service providier operator or game
		public int authPlatform;				//CODE:eSNS_TYPE, standalone or snd platform SNS
		[Length(129)]
		public string id;				//LENGTH_USER_ID
		[Length(41)]
		public string pwd;				//LENGTH_USER_PW
		[Length(129)]
		public string deviceID;
		[Length(65)]
		public string OSVersion;		//기기의 OS버전
		[Length(65)]
		public string deviceModel;	//기기의 모델명
	}
}
