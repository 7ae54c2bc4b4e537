/*
 * Message bodies for auth-server exchanges, each struct named after the COMMAND member it travels
 * with. Strings carry a Length attribute from ValtaNix.Net.Serialization whose number repeats a
 * Constants length, such as 37 for LENGTH_AUTH_KEY.
 */
using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthServer.PROTOCOL
{
	/// <summary>
	/// name uses 21, the value of LENGTH_CHARNAME.
	/// </summary>
	public struct SU_ART_Char_Name_Set_NFY
	{
		public long userID;

		[Length(21)]
		public string name;

		public int WID;
	}

	public struct SU_ART_Logout_NFY
	{
		public long userID;

		[Length(21)]
		public string name;

		public int WID;
		public int GID;
		public int previousWID;
		public int previousCHID;
	}

	/// <summary>
	/// Lengths match LENGTH_AUTH_KEY (37), LENGTH_SECTION and LENGTH_COLUMN (65) and LENGTH_NATION
	/// (129).
	/// </summary>
	public struct SU_AUTO_LOGIN_REQ
	{
		public long userSN;

		[Length(37)]
		public string authkey;

		public int clientVersion;

		[Length(65)]
		public string extraDataSection;				//extradataSection

		[Length(65)]
		public string extraDataColumn;				//extradatacColumn

		[Length(129)]
		public string nation;							//국가코드 추가

	}

	public struct SU_AuthkeyCheck_ACK
	{
		public long userSN;
		public int masterlevel;
		[Length(37)]
		public string authkey;

		public int authPlatform;
	}

	public struct SU_AuthkeyCheck_REQ
	{
		public long userSN;

		[Length(37)]
		public string authkey;
	}

	public struct SU_Board_PGList_ACK
	{
		public bool notice;
		public bool eventNews;

		public bool result;
	}

	public struct SU_Check_APK_Patch_ACK
	{
		public bool needClientPatch;
	}

	public struct SU_Check_APK_Patch_REQ
	{
		public int masterLevel;
		public int clientVersion;
	}		

	/// <summary>
	/// 5121 equals LENGTH_EXTRADATA; SU_LOGIN_ACK carries the same length-plus-text pair as
	/// extraDataLength and extraDataContext.
	/// </summary>
	public struct SU_EXTRA_DATA_ACK
	{
		public int length;

		[Length(5121)]
		public string data;
	}

	public struct SU_EXTRA_DATA_REQ
	{
		[Length(65)]
		public string section;

		[Length(65)]
		public string column;
	}

	/// <summary>
	/// Sent as SU_LOGIN_ACK (7036), the one reply that COMMAND lists after both SU_MANUAL_LOGIN_REQ
	/// and SU_AUTO_LOGIN_REQ.
	/// </summary>
	public struct SU_LOGIN_ACK
	{
		public long userSN;
		public int masterlevel;
		
		[Length(37)]
		public string authkey;
		public int authPlatformType;

		public bool needClientPatch;

		public int extraDataLength;

		[Length(5121)]
		public string extraDataContext;				//Extradata

		/// <summary>
		/// The same last-connection data that SU_Login_Bypass_Sel_List_ACK returns: world,
		/// character ID, name and level.
		/// </summary>
		public int lastConnectWorldID;
		public int lastConnectCharID;

		[Length(129)]
		public string lastConnectCharName;
		public int lastConnectCharLevel;

		public bool isCBTUser;
		public int CBT_Rating;
		public int CBT_PVPCount;
		public int CBT_WinCount;
		public int CBT_Grade;

		[Length(129)]
		public string errorMessage;

		public int resultCode;
	}

	public struct SU_Login_Bypass_Sel_List_ACK
	{
		public long userSN;

		public int worldID; // 마지막에 접속헀던 WID

		public int charID; // 마지막에 접속했던 CHID

		public int charLevel; // 마지막에 접속했던 CHID 레벨

		[Length(129)]
		public string charName; // 마지막에 접속했던 CHID 이름
	}

	public struct SU_Login_Bypass_Sel_List_REQ
	{
		public long userSN;
	}
}
