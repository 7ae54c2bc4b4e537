/*
 * Framing constants for auth-manager packets: header sizes, a 65535 (ushort.MaxValue) size cap,
 * two check bytes and string lengths of 64.
 */
namespace ValtaNix.AuthManager.PROTOCOL
{
	public static class Constants
	{
		public const ushort HEADER_SIZE = 5;
		public const ushort HEADER_EX_SIZE = 7;
		public const ushort PACKET_MAX_SIZE = 65535;

		public const byte CHK1 = (byte)'^';
		public const byte CHK2 = (byte)'|';

		public const int LENGTH_ACCOUNT_ID			= 64;

		public const int LENGTH_SERVER_IP = 64;
		public const int LENGTH_SERVER_IPv6 = 64;
	}

	public enum PACKETERRORTYPE
	{
		SENDERR = 0,
		RECVERR,
		RECONNECTERR,
	}
}
