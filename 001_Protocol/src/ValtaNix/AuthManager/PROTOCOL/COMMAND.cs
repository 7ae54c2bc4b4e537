/*
 * ushort packet IDs for the auth manager; unvalued members take 8004 to 8008, so END_PACKET (8009)
 * follows Heartbeat_NFY.
 */
using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthManager.PROTOCOL
{
	public enum COMMAND : ushort
	{
		BEGIN_PACKET = 8000,

		CUM_WorldID_Get_REQ = 8001,
		CUM_WorldID_Get_ACK = 8002,
		CUM_SESSIONEND_NFY = 8003,
        CUM_IOS_WorldID_Get_REQ,
        CUM_IOS_WorldID_Get_ACK,
        CUM_User_Consent_Set_NFY,
        CUM_User_Terms_Consent_Set_NFY,
        Heartbeat_NFY,

        END_PACKET = 8009
	}
}
