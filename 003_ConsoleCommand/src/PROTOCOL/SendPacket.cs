using System;
using System.IO;
using PROTOCOL.BASE;
using PROTOCOL.GAME.ID;
using ValtaNix.Net.Serialization;

namespace PROTOCOL
{
	/// <summary>
	/// Writes request packets and sends them: an id of the login group goes to the login server,
	/// any other to the world/game server connection. While sending is blocked (a lost connection
	/// being taken up again) packets are dropped.
	/// </summary>
	public class SendPacket
	{
		private static SendPacket s_Instance = null;

		private bool m_bBlockSendPacket = false;

		private SendPacket()
		{
		}

		public static SendPacket GetInstance()
		{
			if (s_Instance == null)
				s_Instance = new SendPacket();
			return s_Instance;
		}

		public bool IsBlockSendPacket
		{
			get { return m_bBlockSendPacket; }
		}

		public void SetBlockSendPacket(bool bBlock)
		{
			m_bBlockSendPacket = bBlock;
		}

		public bool SendObject(ePACKET_ID ePacketID, object packet)
		{
			return SendObject((int)ePacketID, packet);
		}

		public bool SendObject(int iPacketID, object packet)
		{
			return Send(iPacketID, MakePacket(iPacketID, packet));
		}

		/// <summary>
		/// Sends a packet that is only its head.
		/// </summary>
		public bool SendIDType(int iPacketID)
		{
			return Send(iPacketID, MakePacket(iPacketID, null));
		}

		public bool SendIDType(ePACKET_ID ePacketID)
		{
			return SendIDType((int)ePacketID);
		}

		public bool DevicetokenSetSendPacket(string strDeviceToken)
		{
			PROTOCOL.GAME.GS_DEVICETOKEN_SET_REQ packet = new PROTOCOL.GAME.GS_DEVICETOKEN_SET_REQ();
			packet.Text = strDeviceToken.ToCharArray();
			packet.size = packet.Text.Length;
			return SendObject(ePACKET_ID.GS_DEVICETOKEN_SET_REQ, packet);
		}

		/// <summary>
		/// The bytes of one packet: the head (size of the whole packet, id) and the body. A packet
		/// that derives from Header carries the head itself, which is filled in here.
		/// </summary>
		public static byte[] MakePacket(int iPacketID, object packet)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Header inline = packet as Header;
				if (inline == null)
				{
					ms.SetLength(Header.SIZE);
					ms.Position = Header.SIZE;
				}

				int iBodySize = 0;
				if (packet != null)
					new RawSerializer(packet.GetType(), false).Serialize(packet, ms, out iBodySize);

				byte[] bytes = ms.ToArray();
				if (inline != null)
				{
					inline.i32Size = bytes.Length;
					inline.i32Type = iPacketID;
				}
				Array.Copy(BitConverter.GetBytes(bytes.Length), 0, bytes, 0, 4);
				Array.Copy(BitConverter.GetBytes(iPacketID), 0, bytes, 4, 4);
				return bytes;
			}
		}

		/// <summary>
		/// The bit of PROTOCOL.BASE.ID.ePROTOCOL_ID.PROTOCOL_LOGIN.
		/// </summary>
		public const int PROTOCOL_LOGIN = 0x02000000;

		public static bool IsLoginPacket(int iPacketID)
		{
			return (iPacketID & PROTOCOL_LOGIN) != 0;
		}

		private bool Send(int iPacketID, byte[] bytes)
		{
			if (m_bBlockSendPacket)
			{
				TsLog.LogWarning("[Net] send blocked: {0}", (ePACKET_ID)iPacketID);
				return false;
			}

			NrNetBase net = IsLoginPacket(iPacketID) ? (NrNetBase)BaseNet_Login.GetInstance() : BaseNet_Game.GetInstance();
			if (!net.IsConnected())
			{
				TsLog.LogWarning("[Net] not connected, dropped: {0}", (ePACKET_ID)iPacketID);
				return false;
			}
			return net.Send(bytes);
		}
	}
}
