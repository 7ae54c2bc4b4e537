/*
 * Defines the callbacks for server events as empty virtual methods, so a subclass overrides only
 * the ones it needs and every other event is ignored. Connector.Start takes one instance, keeps it
 * for its whole life and passes it to its Sender. Within the shown code, only
 * Connector.ReConnectToAnotherServer calls one of these methods directly.
 */
using ValtaNix.AuthServer.PROTOCOL;

namespace ValtaNix.AuthServer
{
	/// <summary>
	/// Has no state and a no-argument constructor, so a plain new AuthServerHandler() works as a
	/// do-nothing handler.
	/// </summary>
	public class AuthServerHandler
	{
        public AuthServerHandler()
        {
        }

        public virtual void OnOTP_AuthKey(SU_OTP_Auth_Set_ACK packet)
        {
        }

        public virtual void OnPushTokenSet(SU_PushToken_Set_ACK packet)
        {
        }

        public virtual void OnOTP_RegionSchool(SU_OTP_Region_School_Set_ACK packet)
        {
        }

        public virtual void OnMember_LoginInfo_Change(SU_Member_Login_info_Change_ACK packet)
        {
        }

        public virtual void OnWebViewCheckGet(SU_Board_PGList_ACK packet)
        {
        }

        public virtual void OnGetExtraData(SU_EXTRA_DATA_ACK packet)
        {
        }

        /// <summary>
        /// Connector.ReConnectToAnotherServer calls this with RECONNECTERR when the parallel server
        /// list has no next entry.
        /// </summary>
        public virtual void Occur_PacketError(PACKETERRORTYPE type)
        {
        }

        /// <summary>
        /// Like the other callbacks it does nothing unless overridden, so setting errors sent here
        /// are dropped by default.
        /// </summary>
        public virtual void Occur_SettingError(string msg)
        {
        }

        public virtual void OnLogin(SU_LOGIN_ACK packet)
		{
		}

		public virtual void OnServerInfo(SU_SERVERINFO_ACK packet)
		{
		}

		public virtual void OnUser_Login_ART(CU_ART_Manual_Login_ACK packet)
		{
		}

		public virtual void OnAuthkey_Login_ART(CU_ART_Auto_Login_ACK packet)
		{
		}

		public virtual void OnServerData_Get_ART(UC_ART_ServerData_NFY packet)
		{
		}

		public virtual void OnServerList_Get_ART(UC_ART_ServerList_NFY packet)
		{
		}

		public virtual void OnCreate_User_ART(CU_ART_Member_Create_ACK packet)
        {
        }

		public virtual void OnServerData_REQ_ART(US_ART_ServerData_REQ packet)
		{

		}

		public virtual void OnServerList_REQ_ART(US_ART_ServerList_REQ packet)
		{

		}

		public virtual void OnLog_ART(UL_ART_Log_ServerData_NFY packet)
		{

		}

		public virtual void OnLogin_3P2(CU_3P2_LOGIN_ACK packet)
		{

		}

		public virtual void OnAuthLogin_3P2(CU_3P2_AUTHKEY_LOGIN_ACK packet)
		{

		}

		public virtual void OnMemberLink(CU_3P2_MEMBER_LINK_ACK packet)
		{

		}

		public virtual void OnMemberLinkDelete(CU_3P2_MEMBER_LINK_REMOVE_ACK packet)
		{

		}

		public virtual void OnMemberLinkInfo(CU_3P2_MEMBER_LINK_INFO_ACK packet)
		{
		}
	}
}
