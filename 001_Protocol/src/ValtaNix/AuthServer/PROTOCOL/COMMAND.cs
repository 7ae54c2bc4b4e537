/*
 * Assigns ushort IDs to auth-server packets, grouped by prefix into blocks starting at 7000, 7200,
 * 7400, 7500, 7600 and 7700, with Heartbeat_NFY at 9999 and END_AU_PACKET at 10000.
 */
using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthServer.PROTOCOL
{
	public enum COMMAND : ushort
	{
		BEGIN_AU_PACKET = 7000,
		/// <summary>
		/// From 7001 each member adds one, so a REQ's ACK is the next value (SU_AuthkeyCheck_REQ
		/// 7007, ACK 7008); inserting a member here renumbers every member after it up to
		/// SU_Server_Type_NFY (7041).
		/// </summary>
		SU_Member_Insert_REQ = 7001,
		SU_Member_Insert_ACK,
		SU_Member_Auth_REQ,
		SU_Member_Auth_ACK,
		SU_AuthKey_Type1_Get_REQ,
		SU_AuthKey_Type1_Get_ACK,
		SU_AuthkeyCheck_REQ,
		SU_AuthkeyCheck_ACK,
		SU_PasswordSearchSet_REQ,
		SU_PasswordSearchSet_ACK,
		SU_Board_PGList_REQ,
		SU_Board_PGList_ACK,
		SU_Login_Bypass_Sel_List_REQ,
		SU_Login_Bypass_Sel_List_ACK,
		SU_WorldList_Get_REQ,
		SU_WorldList_Get_ACK,
		SU_ServerList_Get_REQ,
		SU_ServerList_Get_ACK,
		SU_OTP_Auth_Set_REQ,
		SU_OTP_Auth_Set_ACK,
		SU_Auth_End_NFY,
		SU_PushToken_Set_REQ,
		SU_PushToken_Set_ACK,
		SU_OTP_Region_School_Set_REQ,
		SU_OTP_Region_School_Set_ACK,
		SU_Member_Check_Get_REQ,
		SU_Member_Check_Get_ACK,
		SU_Member_Login_info_Change_REQ,
		SU_Member_Login_info_Change_ACK,
		SU_Check_APK_Patch_REQ,						//ANDROID_APK_PATCH :: 클라이언트버전을 받아서 APK_PATCH 여부 확인
		SU_Check_APK_Patch_ACK,
		SU_EXTRA_DATA_REQ,							//EXTRA DATA 요청
		SU_EXTRA_DATA_ACK,						//EXTRA DATA 응답
		/// <summary>
		/// MANUAL (7034) and AUTO (7035) login requests share one reply, SU_LOGIN_ACK (7036).
		/// </summary>
		SU_MANUAL_LOGIN_REQ,
		SU_AUTO_LOGIN_REQ,
		SU_LOGIN_ACK,
		SU_SERVERINFO_REQ,						//serverinfo 추가
		SU_SERVERINFO_ACK,
		SU_Nation_Set_NFY,						//국가 정보 한번 셋팅 되면 바꾸지 않는다
		SU_Push_Terms_NFY,						//runtime 중 push 수신동의 여부 설정
		SU_Server_Type_NFY,

		CU_ART_BEGIN = 7200,
		CU_ART_Manual_Login_REQ = 7201,
		CU_ART_Manual_Login_ACK,
		CU_ART_Auto_Login_REQ,
		CU_ART_Auto_Login_ACK,
		CU_ART_Member_Create_REQ,
		CU_ART_Member_Create_ACK,

		SU_ART_BEGIN = 7400,
		SU_ART_Logout_NFY = 7401,
		SU_ART_Char_Name_Set_NFY,

		/// <summary>
		/// 7403 comes straight after SU_ART_Char_Name_Set_NFY (7402), so an SU_ART member added
		/// before this line would take the same value 7403.
		/// </summary>
		UC_ART_ServerData_NFY = 7403,
		UC_ART_ServerList_NFY,

		US_ART_BEGIN = 7500,
		/// <summary>
		/// Has no value, so it starts at 7501.
		/// </summary>
		US_ART_ServerData_REQ,
		US_ART_ServerData_ACK,
		US_ART_ServerList_REQ,
		US_ART_ServerList_ACK,

		UL_ART_BEGIN = 7600,
		UL_ART_Log_ServerData_NFY = 7601,

		CU_3P2_LOGIN_REQ = 7700,
		CU_3P2_LOGIN_ACK = 7701,
		CU_3P2_AUTHPLATFORMTYPE_SET_NFY = 7710,
		CU_3P2_MEMBER_LINK_REQ = 7711,
		CU_3P2_MEMBER_LINK_ACK = 7712,
		CU_3P2_MEMBER_LINK_REMOVE_REQ = 7713,
		CU_3P2_MEMBER_LINK_REMOVE_ACK = 7714,
		CU_3P2_MEMBER_LINK_INFO_REQ = 7715,
		CU_3P2_MEMBER_LINK_INFO_ACK = 7716,
		CU_3P2_AUTHKEY_LOGIN_REQ = 7720,
		CU_3P2_AUTHKEY_LOGIN_ACK = 7721,
		Heartbeat_NFY = 9999,

		END_AU_PACKET = 10000
	}
}
