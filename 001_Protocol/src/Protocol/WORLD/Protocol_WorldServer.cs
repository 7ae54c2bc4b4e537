/*
 * Declares the request, ack and notice messages of the world-server step: account login, relogin
 * and world moves; character listing, creation, naming and deletion; channel and server lists;
 * second-password steps; game-server connection; and keep-alive. Each message is a field holder.
 * Its constructor allocates fixed-capacity char arrays and, in a few classes, sets non-zero
 * defaults. Device fields share one set of capacities across messages: 163 for device tokens, and
 * 65 for product code and OS version. A change to one message has to be matched in the others.
 */
using Protocol.Plugin.Define;
using PROTOCOL.BASE;

namespace PROTOCOL.WORLD
{
	public class WS_ENCRYPTKEY_NFY
	{
		public byte ui8Key1_recv;

		public byte ui8Key2_recv;

		public byte ui8Key1_send;

		public byte ui8Key2_send;
	}

	public class WS_CLIENT_VERIFY_REQ
	{
		public long i64GameServerMain_ver;

		public long i64GameServerSub_ver;

		public WS_CLIENT_VERIFY_REQ()
		{
		}
	}

	public class WS_CLIENT_VERIFY_ACK
	{
		public int Result;

		public long i64GameServerMain_ver;

		public long i64GameServerSub_ver;

		public WS_CLIENT_VERIFY_ACK()
		{
		}
	}

	public class WS_USER_LOGIN_REQ
	{
		/// <summary>
		/// i64PacketKey appears in the login, logout and game-server connect requests and in their
		/// acks.
		/// </summary>
		public long i64PacketKey;

		/// <summary>
		/// This is a plain int, while ePlayerPlatformType and eStoreType below are enum-typed.
		/// </summary>
		public int eAuthSystemType;

		public ePLAYER_PLATFORM_TYPE ePlayerPlatformType;

		public int eCountryCode;

		public eSTORE_TYPE eStoreType;

		public long i64SN;

		public char[] szSSOKey;

		public char[] szHWID;

		public char[] szDeviceToken;

		public char[] szDeviceProductCode;

		public char[] szDeviceOSVersion;

		public char[] szMac;

		public char[] szAccountID;

		public WS_USER_LOGIN_REQ()
		{
			// szSSOKey's 1024 slots match WS_USER_LOGIN_ACK.szSSOKey and the login server's
			// szAuthKey. szAccountID's 65 matches LS_LOGIN_USER_REQ, and szMac's 513 matches that
			// request's szDeviceID.
			this.szSSOKey = new char[1024];
			this.szHWID = new char[65];
			this.szDeviceToken = new char[163];
			this.szDeviceProductCode = new char[65];
			this.szDeviceOSVersion = new char[65];
			this.szMac = new char[513];
			this.szAccountID = new char[65];
		}
	}

	public class WS_USER_LOGIN_ACK
	{
		public long i64PacketKey;

		public int Result;

		public int SessionKey;

		public int eAccountMemberType;

		public int eCountryCode;

		public long UID;

		public long i64AccountWorldInfoKey;

		public byte ui8BlockMode;

		public long tBlockDate;

		public long tUnblockDate;

		public char[] szSSOKey;

		public WS_USER_LOGIN_ACK()
		{
			this.szSSOKey = new char[1024];
		}
	}

	public class WS_USER_LOGOUT_REQ
	{
		public long i64PacketKey;

		public WS_USER_LOGOUT_REQ()
		{
		}
	}

	public class WS_USER_LOGOUT_ACK
	{
		public long i64PacketKey;

		public int Result;

		public WS_USER_LOGOUT_ACK()
		{
		}
	}

	/// <summary>
	/// Carries the same three device fields as the login request, but not the SSO key or account
	/// ID.
	/// </summary>
	public class WS_USER_LOGIN_MOVING_WORLD_REQ
	{
		public long UID;

		public int i32WorldID;

		public long i64MovingWorld_KEY;

		public byte i8LeagueApply;

		public int i32MatchUnique;

		public int i32TeamUnique;

		public long i64StateAtb;

		public char[] szDeviceToken;

		public char[] szDeviceProductCode;

		public char[] szDeviceOSVersion;

		public WS_USER_LOGIN_MOVING_WORLD_REQ()
		{
			this.szDeviceToken = new char[163];
			this.szDeviceProductCode = new char[65];
			this.szDeviceOSVersion = new char[65];
		}
	}

	public class WS_USER_LOGIN_MOVING_WORLD_ACK
	{
		public int Result;

		public long CID;

		public WS_USER_LOGIN_MOVING_WORLD_ACK()
		{
		}
	}

	public class WS_USER_RELOGIN_REQ
	{
		public long UID;

		/// <summary>
		/// Same name and type as the field returned in WS_USER_LOGIN_ACK.
		/// </summary>
		public long i64AccountWorldInfoKey;

		public char[] szDeviceToken;

		public char[] szDeviceProductCode;

		public char[] szDeviceOSVersion;

		public WS_USER_RELOGIN_REQ()
		{
			this.szDeviceToken = new char[163];
			this.szDeviceProductCode = new char[65];
			this.szDeviceOSVersion = new char[65];
		}
	}

	public class WS_USER_RELOGIN_ACK
	{
		public int Result;

		public WS_USER_RELOGIN_ACK()
		{
		}
	}

	public class WS_CREATE_CHAR_REQ
	{
		public byte ui8Country;

		public char[] szLang;

		public WS_CREATE_CHAR_REQ()
		{
			this.ui8Country = 0;
			// Three slots. ui8Country is zeroed explicitly even though a byte field already starts
			// at 0.
			this.szLang = new char[3];
		}
	}

	public class WS_NAME_DUPLICATION_CHECK_REQ
	{
		public char[] szCharName;

		public WS_NAME_DUPLICATION_CHECK_REQ()
		{
			this.szCharName = new char[21];
		}
	}

	public class WS_NAME_DUPLICATION_CHECK_ACK
	{
		public byte Result;

		public char[] szCharName;

		public WS_NAME_DUPLICATION_CHECK_ACK()
		{
			// 4 is eRESULT.R_FAIL, so the ack reports failure until something else is assigned.
			this.Result = 4;
			this.szCharName = new char[21];
		}

		public enum eRESULT
		{
			R_OK,
			R_CHARMAKE_DUPLICATION_NAME,
			R_CHARMAKE_FORBID_WORD,
			R_CHARMAKE_FORBID_NAME,
			R_FAIL
		}
	}

	public class WS_CREATE_CHAR_ACK
	{
		public byte Result;

		public long CID;

		public byte ui8Country;

		public int i32CharKind;

		public char[] szCharName;

		public WS_CREATE_CHAR_ACK()
		{
			this.szCharName = new char[21];
		}
	}

	public class WS_DELETE_CHAR_REQ
	{
		public long i64Cid;

		public int RequireType;

		public WS_DELETE_CHAR_REQ()
		{
			// -1 remains the id unless the caller sets a character. RequireType 1 is
			// eRequireType.Delete, so a request that leaves it unchanged asks for deletion rather
			// than confirmation (Confirm is 0).
			this.i64Cid = -1L;
			this.RequireType = 1;
		}

		public enum eRequireType
		{
			Confirm,
			Delete
		}
	}

	public class WS_DELETE_CHAR_ACK
	{
		public int Result;

		public long i64Cid;

		public int RequireType;

		public WS_DELETE_CHAR_ACK()
		{
			// i64Cid and RequireType start at the same defaults as the request: -1, and 1
			// (Delete). Result starts at 1, not 0.
			this.Result = 1;
			this.i64Cid = -1L;
			this.RequireType = 1;
		}
	}

	public class WS_CHANGE_CHANNEL_REQ
	{
		/// <summary>
		/// This is a byte, so no channel number above 255 can be requested.
		/// </summary>
		public byte bTargetChannel;

		public WS_CHANGE_CHANNEL_REQ()
		{
		}
	}

	public class WS_CHANGE_CHANNEL_ACK
	{
		public byte Result;

		public WS_CHANGE_CHANNEL_ACK()
		{
		}

		public enum eRESULT
		{
			R_OK,
			R_FAIL
		}
	}

	public class WS_CHANNEL_LIST_REQ
	{
		public short i16Req;

		public WS_CHANNEL_LIST_REQ()
		{
		}
	}

	public class WS_CHANNEL_LIST_ACK
	{
		public short i16ChannelCount;

		public WS_CHANNEL_LIST_ACK()
		{
		}
	}

	public class WS_ALL_WORLDSERVER_INFO_REQ
	{
		public short i16Req;

		public WS_ALL_WORLDSERVER_INFO_REQ()
		{
		}
	}

	public class WS_ALL_WORLDSERVER_INFO_ACK
	{
		public short i16WS_INFO_Count;

		public short i16WSID;

		public byte byCHID;

		public int i32OrginWorldID;

		public WS_ALL_WORLDSERVER_INFO_ACK()
		{
		}
	}

	public class WS_CHARLIST_REQ
	{
		public char[] szCode;

		public WS_CHARLIST_REQ()
		{
			this.szCode = new char[65];
		}
	}

	public class WS_CHARLIST_ACK
	{
		public int Result;

		public int NumChars;

		public long charID;

		public WS_CHARLIST_ACK()
		{
		}
	}

	public class NEW_CHAR_INFO
	{
		public long CID;

		public byte Level;

		public byte Country;

		public byte WeaponType;

		public NrCharBasePart kBasePart;

		public long CharIdx;

		public int CharKind;

		public long LastLoginTime;

		public byte m_ui8rMemberRank;

		public long m_lGuildID;

		public char[] szCharName;

		public char[] m_szrGuildName;

		public NEW_CHAR_INFO()
		{
			// CID starts at 0 here, whereas the delete messages use -1 for an unset id.
			this.CID = 0L;
			this.Level = 0;
			// Country starts at 2 and WeaponType at 1. m_ui8rMemberRank and m_lGuildID are not set
			// here, so they stay at 0.
			this.Country = 2;
			this.WeaponType = 1;
			// Allocated here, so kBasePart is never null on a new instance.
			this.kBasePart = new NrCharBasePart();
			this.CharIdx = 0L;
			this.CharKind = 0;
			this.LastLoginTime = 0L;
			this.szCharName = new char[21];
			// 21 slots, the same as GuildDef's N_GUILD_NAME_LENGHT_NULL.
			this.m_szrGuildName = new char[21];
		}
	}

	public class WS_SECONDPASS_STATUS_SET_REQ
	{
		public char[] m_szHardWareCode;

		public WS_SECONDPASS_STATUS_SET_REQ()
		{
			this.m_szHardWareCode = new char[65];
		}
	}

	public class WS_SECONDPASS_STATUS_SET_ACK
	{
		public int Result;

		public int m_AgencyCode;

		public char[] m_szSecondPass;

		public char[] m_szPhone;

		public WS_SECONDPASS_STATUS_SET_ACK()
		{
			// 65 slots. The hardware code, second-password, accredit code and phone buffers in
			// these messages all use this capacity.
			this.m_szSecondPass = new char[65];
			this.m_szPhone = new char[65];
		}
	}

	public class WS_CHAR_SECONDPASS_CHECK_REQ
	{
		public int i32SecPassRequireType;

		public char[] m_szHardWareCode;

		public char[] szSecondCode;

		public WS_CHAR_SECONDPASS_CHECK_REQ()
		{
			this.m_szHardWareCode = new char[65];
			this.szSecondCode = new char[65];
		}
	}

	public class WS_CHAR_SECONDPASS_CHECK_ACK
	{
		public int Result;

		public int i32SecPassRequireType;

		public char[] msg;

		public WS_CHAR_SECONDPASS_CHECK_ACK()
		{
			// Each of the three second-password acks gives msg 100 slots.
			this.msg = new char[100];
		}
	}

	public class WS_SECONDPASS_ACCREDIT_REQ
	{
		public int m_AgencyCode;

		public char[] m_szSecondCode;

		public char[] m_szPhone;

		public WS_SECONDPASS_ACCREDIT_REQ()
		{
			this.m_szSecondCode = new char[65];
			this.m_szPhone = new char[65];
		}
	}

	public class WS_SECONDPASS_ACCREDIT_ACK
	{
		public int Result;

		public long FinishTime;

		public char[] msg;

		public WS_SECONDPASS_ACCREDIT_ACK()
		{
			this.msg = new char[100];
		}
	}

	public class WS_SECONDPASS_SET_REQ
	{
		public char[] m_szHardWareCode;

		public char[] m_szSecondPass;

		public char[] m_szAccreditCode;

		public WS_SECONDPASS_SET_REQ()
		{
			this.m_szHardWareCode = new char[65];
			this.m_szSecondPass = new char[65];
			this.m_szAccreditCode = new char[65];
		}
	}

	public class WS_SECONDPASS_SET_ACK
	{
		public int Result;

		public char[] msg;

		public WS_SECONDPASS_SET_ACK()
		{
			this.msg = new char[100];
		}
	}

	public class WS_CONNECT_GAMESERVER_REQ
	{
		public long i64PacketKey;

		public short CHID;

		public long CID;

		public int eCountryCode;

		public WS_CONNECT_GAMESERVER_REQ()
		{
		}
	}

	public class WS_CONNECT_GAMESERVER_ACK
	{
		public long i64PacketKey;

		public int Result;

		public WS_CONNECT_GAMESERVER_ACK()
		{
		}
	}

	public class WS_KEEPALIVE_NFY
	{
		public int i32TickCount;

		public WS_KEEPALIVE_NFY()
		{
		}
	}

	public class WS_CHECK_CLIENTSESSION_ALIVE_NFY
	{
		/// <summary>
		/// Carries no fields; the message type alone is its content.
		/// </summary>
		public WS_CHECK_CLIENTSESSION_ALIVE_NFY()
		{
		}
	}

	public class WS_SEND_DEVICETOKEN
	{
		public long UID;

		public byte byType;

		public char[] strDeviveToken;

		public WS_SEND_DEVICETOKEN()
		{
			// 163 slots, the same as szDeviceToken in the login, moving-world and relogin
			// requests.
			this.strDeviveToken = new char[163];
		}
	}

	public class WS_SECONDPASS_EVENT_REQ
	{
		public int dummy;

		public WS_SECONDPASS_EVENT_REQ()
		{
		}
	}

	public class WS_SECONDPASS_EVENT_ACK
	{
		public int result;

		public WS_SECONDPASS_EVENT_ACK()
		{
		}
	}

	public class WS_GAME_START_CLICK_REQ
	{
		public byte i8Temp;

		public WS_GAME_START_CLICK_REQ()
		{
		}
	}

	public class WS_GAME_PATCH_RECV_END_REQ
	{
		public byte i8Temp;

		public WS_GAME_PATCH_RECV_END_REQ()
		{
		}
	}
}
