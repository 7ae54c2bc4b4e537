/*
 * Declares the messages exchanged in the login step: a four-byte key notice, login, auto-login and
 * logout requests and acks, and channel list and channel info exchanges. Each class only holds
 * public fields. Constructors allocate the fixed-size char arrays, so every text field has a set
 * capacity, and nested enums give names to numeric results.
 */
using Protocol.Plugin.Define;
using PROTOCOL.BASE;

namespace PROTOCOL.LOGIN
{
	public class LS_ENCRYPTKEY_NFY
	{
		public byte ui8Key1_recv;

		public byte ui8Key2_recv;

		public byte ui8Key1_send;

		public byte ui8Key2_send;
	}

	public class LS_AUTO_LOGIN_USER_REQ
	{
		public char[] szAccountID;

		public char[] szPassword;

		public char[] szDeviceID;

		public LS_AUTO_LOGIN_USER_REQ()
		{
			// The capacities 65, 21 and 513 are the same as in LS_LOGIN_USER_REQ, so code that
			// handles either request can use one set of limits.
			this.szAccountID = new char[65];
			this.szPassword = new char[21];
			this.szDeviceID = new char[513];
		}
	}

	public class LS_AUTO_LOGIN_USER_ACK
	{
		public int i32Result;

		public LS_AUTO_LOGIN_USER_ACK()
		{
		}
	}

	public class LS_LOGIN_USER_REQ
	{
		public char[] szAccountID;

		public char[] szPassword;

		public char[] szDeviceID;

		public LS_LOGIN_USER_REQ()
		{
			this.szAccountID = new char[65];
			this.szPassword = new char[21];
			this.szDeviceID = new char[513];
		}
	}

	public class LS_LOGIN_USER_ACK
	{
		public int Result;

		public long nSerialNumber;

		public char[] szAuthKey;

		public LS_LOGIN_USER_ACK()
		{
			// 1024 slots, the same capacity as szSSOKey in the world server's login messages.
			this.szAuthKey = new char[1024];
		}
	}

	public class LS_LOGOUT_USER_REQ
	{
		public LS_LOGOUT_USER_REQ()
		{
		}
	}

	public class LS_LOGOUT_USER_ACK
	{
		public byte Result;

		public LS_LOGOUT_USER_ACK()
		{
		}

		/// <summary>
		/// Result is a byte and R_OK is 0, so an ack whose Result is never assigned reads as R_OK.
		/// </summary>
		public enum eRESULT : byte
		{
			R_OK,
			R_FAIL
		}
	}

	/// <summary>
	/// This is the only message in this file that derives from Header.
	/// </summary>
	public class CHANNEL_LIST_REQ : Header
	{
		public CHANNEL_LIST_REQ()
		{
		}
	}

	public class CHANNEL_LIST_ACK
	{
		public byte NumChannels;

		public CHANNEL_LIST_ACK()
		{
		}

		public class CHANNEL
		{
			public byte CHID;

			public byte State;

			/// <summary>
			/// The inline initializer gives each CHANNEL its own 16-slot buffer. NumChannels is a
			/// byte, so it can count at most 255 channels.
			/// </summary>
			public char[] Name = new char[16];

			public CHANNEL()
			{
			}
		}
	}

	public class CHANNEL_INFO_REQ
	{
		public byte CHID;

		public CHANNEL_INFO_REQ()
		{
		}
	}

	public class CHANNEL_INFO_ACK
	{
		/// <summary>
		/// The field is typed as the enum and R_OK is 0, so a new ack reports R_OK until NOT_FOUND
		/// is set.
		/// </summary>
		public CHANNEL_INFO_ACK.eRESULT Result;

		public ushort Port;

		public char[] IP;

		public CHANNEL_INFO_ACK()
		{
			this.IP = new char[51];
		}

		public enum eRESULT
		{
			R_OK,
			NOT_FOUND
		}
	}
}
