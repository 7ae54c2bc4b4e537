/*
 * Size limits and framing constants for auth-server packets, plus an OTP extra type and packet
 * error kinds.
 */
namespace ValtaNix.AuthServer.PROTOCOL
{
	public static class Constants
	{
		public const ushort HEADER_SIZE = 5;
		public const ushort HEADER_EX_SIZE = 7;
		/// <summary>
		/// 65535 is ushort.MaxValue.
		/// </summary>
		public const ushort PACKET_MAX_SIZE = 65535;

		public const byte CHK1 = (byte)'^';
		public const byte CHK2 = (byte)'|';

		/// <summary>
		/// Most lengths are a power of two plus one (129 = 128 + 1, 5121 = 5120 + 1); the packet
		/// structs write these numbers as literals in Length attributes, so changing a constant
		/// here resizes no field.
		/// </summary>
		public const int LENGTH_USER_ID = 129;
		public const int LENGTH_USER_PW = 41;
		public const int LENGTH_USER_PW_SHA = 65;
		public const int LENGTH_HASH_ID = 41;
		public const int LENGTH_PUSH_TOKEN = 513;
		public const int LENGTH_AUTH_KEY = 37;
		public const int LENGTH_OTP_KEY = 37;
		public const int LENGTH_WORLDLIST = 17;
		public const int LENGTH_SERVERLIST_INFO = 26;
		public const int LENGTH_WORLD_TYPE = 6;
		public const int LENGTH_EXTRADATA = 5121;
		public const int LENGTH_SECTION = 65;
		public const int LENGTH_COLUMN = 65;
		public const int LENGTH_NATION = 129;
		public const int LENGTH_ERRORMESSAGE = 129;
		public const int SERVERLISTMAX = 30;
		public const int LENGTH_NPA_TOKEN = 257;
		public const int LENGTH_DEVICEOS = 65;
		public const int LENGTH_DEVICEMODEL = 65;
		public const int LENGTH_CONTRYCODE = 129;
		public const int LENGTH_IP = 32;
		public const int LENGTH_CHARNAME = 21;
		public const int LENGTH_APPSIGNATURE = 29;

		public const string AUTH_KEY_NAME = "AuthKey";
	}

	public enum OTP_EXTRATYPE : int
	{
		USER_FACE = 0,
		ALLI_FACE = 1,
	}

	public enum PACKETERRORTYPE
	{
		SENDERR = 0,
		RECVERR,
		RECONNECTERR,
	}
}
