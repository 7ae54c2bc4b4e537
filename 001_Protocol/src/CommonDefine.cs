/// <summary>
/// Failure codes start at 50; compare with R_OK rather than testing a sign.
/// </summary>
public enum eRESULT_CHARCREATE
{
// CIOCP_MAGIC_RESULT_CHAR_CREATE_OK
	R_OK = 0,
	R_FAIL_CHAR_CREATE_RESTRICT_AGE		= 50,	// 이용 가능한 연령이 아닙니다
	R_FAIL_CHAR_CREATE_GUESTID_MAXCHAR	= 51,	// 비회원은 서버당 2개의 캐릭터 생성만 가능합니다.
    R_FAIL_CHAR_CREATE_ONEDAYRESTRICT   = 52,   // 하루에 한번만 지급 가능
}
/// <summary>
/// Every failure is negative, including R_FAIL_NO_COUPON at -99, so any result below zero is a
/// failure.
/// </summary>
public enum eResultCoupon
{
	R_OK = 0,
	R_FAIL_ALREADY			= -1,	//이미 사용한 쿠폰입니다.
	R_FAIL_ALREADY_EVENT	= -2,	//이 이벤트 쿠폰을 이미 사용한 적이 있습니다.
	R_FAIL_TIME_OVER		= -3,	//쿠폰 사용 기간이 만료됐습니다.
	R_FAIL_COUPON_NUM_OVER	= -4,	//이 이벤트 쿠폰 수량이 초과됐습니다.
    R_FAIL_CHARACTER_MAKE_TIME_ERROR = -5,   //캐릭 생성시간이 지나서 입력 못합니다.
    R_FAIL_LEVEL_ERROR = -6,   // 레벨에러
	R_FAIL_NO_COUPON		= -99	//이벤트 중이 아닌 쿠폰.
}
// CIOCP_MAGIC_RESULT_CHAR_CREATE_NAME의 결과값
public enum eResult_Name
{
	R_OK					= 0,	
	R_FAIL_ALREADY			= 1,	
	R_FAIL_FORBIDDEN		= 2,
	R_FAIL_RESERVED			= 3,
	R_FAIL_NAME_SHORT		= 4,
	R_FAIL_NAME_LONG		= 5,
	/// <summary>
	/// Unlike the positive failures above, this one is negative, so only a check against R_OK
	/// catches every failure.
	/// </summary>
	R_FAIL_ERROR			= -10 	
}
public enum eResultEnthroneGiveItem
{
	R_OK = 0,
	R_NoItem		= -1,
	R_AlreadyGive	= -2,
}
public enum eUSERAITYPE
{
    eUSERAITYPE_NORMAL,                 //유저식별을 넣는것.
    eUSERAITYPE_LOAD,                   //유저정보를 넣는것.
    eUSERAITYPE_ALL,                    //유저식별 , 유저 로딩 받는것.
    eUSERAITYPE_MAX,
    PLAYER_NO_AUTOAI = 4,
    PLAYER_SERVER_AI = 5,
}

public enum eRESULT_AUTOLOGIN
{
	R_OK					= 0,
	R_FAIL_NOT_EXIST_SN		= -1,	//로그인시와 다른 Sn.
	R_FAIL_NOT_MATCH_DEVICE	= -2,	//로그인시와 다른 DEVICE.
}
/// <summary>
/// Stored in a byte, so values must stay within 0 to 255.
/// </summary>
public enum eTERRITORY_CMD_TIME_SAVER_TYPE : byte
{
    TIME_SAVER_UNIT     = 1,     //단일
    TIME_SAVER_ALL      = 2,     //모두
}


public enum eREWARD_ITEM_TYPE
{
	eReward_Item	= 0 ,
	eReward_Money	    ,
	eReward_Exp            ,
	eReward_Buff           ,
	/// <summary>
	/// Equals 4, the number of reward types before it.
	/// </summary>
	eReward_Type_Max	,
}
public enum eREWARD_KIND
{
    eNormal = 0,                    //일반적인 보상(기본)
    eBabelTower,                    //바벨탑
    eRewardKindMax,
}
/// <summary>
/// Directions run clockwise from NORTH=1 in 45-degree steps, so EAST is 3 and WEST is 7.
/// </summary>
public enum eWIND_DIRECTION
{
	WIND_NONE = 0,
	WIND_NORTH,
	WIND_NORTHEAST,
	WIND_EAST,
	WIND_SOUTHEAST,
	WIND_SOUTH,
	WIND_SOUTHWEST,
	WIND_WEST,
	WIND_NORTHWEST,
}

public enum eWEATHER_TYPE
{
	WEATHER_SUN	= 0,		//맑음
	WEATHER_RAIN		,	//비
	WEATHER_FOG			,	//안개
}

public enum eSendEnter
{
    eUI_BATTLEBFT_LIST_INFO = 0,
    eUI_BATTLEENTER
}

/// <summary>
/// 영지로비 시나리오 탭 메뉴의 장군 슬롯 타입 
/// </summary>
public enum eSCENARIO_LOBBY_GENERAL_TYPE
{
    SCENARIO_LOBBY_GENERAL_NONE = 0,
    SCENARIO_LOBBY_GENERAL_MASTER,
    SCENARIO_LOBBY_GENERAL_REQUIRED,
    SCENARIO_LOBBY_GENERAL_RECOMMEND
}


/// <summary>
/// 영지로비 시나리오 탭 메뉴의 슬롯 장군 상태 
/// </summary>
public enum eSCENARIO_LOBBY_GENERAL_STATUS
{
    SCENARIO_LOBBY_GENERAL_STATUS_NONE = 0,
    SCENARIO_LOBBY_GENERAL_STATUS_OK,
    SCENARIO_LOBBY_GENERAL_STATUS_WORK,
    SCENARIO_LOBBY_GENERAL_STATUS_NO_SOLDIER,
    SCENARIO_LOBBY_GENERAL_STATUS_BAD,
    SCENARIO_LOBBY_GENERAL_STATUS_PLUNDER,
}
