/*
 * Turns the auth server's byte stream into typed callbacks. Recv is meant to be called repeatedly:
 * it polls the connector's socket, reads a header once enough bytes are waiting, then waits across
 * calls in Recv_Body until the whole body is there. OnDispatch then finds the delegate that BIND
 * registered for the command, which deserializes the body with RawSerializer and calls the
 * matching method on the connector's Handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using ValtaNix.AuthServer.PROTOCOL;
using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthServer
{
	/// <summary>
	/// Reads the auth server's packets: the 5-byte head, then, once all of it has arrived, the
	/// body, which is read into the packet of its command and handed to the handler's callback.
	/// </summary>
	internal class Receiver
	{
		private Connector _parent = null;

		private enum RecvState
		{
			Recv_Header,
			Recv_Body
		}

		private delegate void Func(byte[] packet);

		/// <summary>
		/// One entry per command; BIND uses Add, so binding a command twice throws in the
		/// constructor.
		/// </summary>
		private Dictionary<COMMAND, Func> packetMappingDic = new Dictionary<COMMAND, Func>();

		private RecvState _eRecvState = RecvState.Recv_Header;

		/// <summary>
		/// Kept between calls, so a header read in one Recv is still at hand when its body arrives
		/// in a later one.
		/// </summary>
		private HEADER _recvheader = new HEADER();

		public Receiver(Connector parent)
		{
			_parent = parent;

			BIND<SU_OTP_Auth_Set_ACK>(COMMAND.SU_OTP_Auth_Set_ACK, p => _parent.Handle.OnOTP_AuthKey(p));
			BIND<SU_PushToken_Set_ACK>(COMMAND.SU_PushToken_Set_ACK, p => _parent.Handle.OnPushTokenSet(p));
			BIND<SU_OTP_Region_School_Set_ACK>(COMMAND.SU_OTP_Region_School_Set_ACK, p => _parent.Handle.OnOTP_RegionSchool(p));
			BIND<SU_Member_Login_info_Change_ACK>(COMMAND.SU_Member_Login_info_Change_ACK, p => _parent.Handle.OnMember_LoginInfo_Change(p));
			BIND<SU_Board_PGList_ACK>(COMMAND.SU_Board_PGList_ACK, p => _parent.Handle.OnWebViewCheckGet(p));
			BIND<SU_EXTRA_DATA_ACK>(COMMAND.SU_EXTRA_DATA_ACK, p => _parent.Handle.OnGetExtraData(p));
			BIND<SU_LOGIN_ACK>(COMMAND.SU_LOGIN_ACK, p => _parent.Handle.OnLogin(p));
			BIND<SU_SERVERINFO_ACK>(COMMAND.SU_SERVERINFO_ACK, p => _parent.Handle.OnServerInfo(p));
			BIND<CU_ART_Manual_Login_ACK>(COMMAND.CU_ART_Manual_Login_ACK, p => _parent.Handle.OnUser_Login_ART(p));
			BIND<CU_ART_Auto_Login_ACK>(COMMAND.CU_ART_Auto_Login_ACK, p => _parent.Handle.OnAuthkey_Login_ART(p));
			BIND<UC_ART_ServerData_NFY>(COMMAND.UC_ART_ServerData_NFY, p => _parent.Handle.OnServerData_Get_ART(p));
			BIND<UC_ART_ServerList_NFY>(COMMAND.UC_ART_ServerList_NFY, p => _parent.Handle.OnServerList_Get_ART(p));
			BIND<CU_ART_Member_Create_ACK>(COMMAND.CU_ART_Member_Create_ACK, p => _parent.Handle.OnCreate_User_ART(p));
			BIND<US_ART_ServerData_REQ>(COMMAND.US_ART_ServerData_REQ, p => _parent.Handle.OnServerData_REQ_ART(p));
			BIND<US_ART_ServerList_REQ>(COMMAND.US_ART_ServerList_REQ, p => _parent.Handle.OnServerList_REQ_ART(p));
			BIND<UL_ART_Log_ServerData_NFY>(COMMAND.UL_ART_Log_ServerData_NFY, p => _parent.Handle.OnLog_ART(p));
			BIND<CU_3P2_LOGIN_ACK>(COMMAND.CU_3P2_LOGIN_ACK, p => _parent.Handle.OnLogin_3P2(p));
			BIND<CU_3P2_AUTHKEY_LOGIN_ACK>(COMMAND.CU_3P2_AUTHKEY_LOGIN_ACK, p => _parent.Handle.OnAuthLogin_3P2(p));
			BIND<CU_3P2_MEMBER_LINK_ACK>(COMMAND.CU_3P2_MEMBER_LINK_ACK, p => _parent.Handle.OnMemberLink(p));
			BIND<CU_3P2_MEMBER_LINK_REMOVE_ACK>(COMMAND.CU_3P2_MEMBER_LINK_REMOVE_ACK, p => _parent.Handle.OnMemberLinkDelete(p));
			BIND<CU_3P2_MEMBER_LINK_INFO_ACK>(COMMAND.CU_3P2_MEMBER_LINK_INFO_ACK, p => _parent.Handle.OnMemberLinkInfo(p));
		}

		/// <summary>
		/// The body of the command is read into a new T and handed to the callback.
		/// </summary>
		private void BIND<T>(COMMAND command, Action<T> callback) where T : new()
		{
			// Each delegate deserializes into a fresh T, so handlers get a new object for every
			// packet.
			packetMappingDic.Add(command, delegate (byte[] packet)
			{
				object msg = new T();
				new RawSerializer(typeof(T)).Deserialize(msg, new MemoryStream(packet));
				callback((T)msg);
			});
		}

		public void Recv()
		{
			try
			{
				if (!_parent.Poll(SelectMode.SelectRead, 10))
					return;

				// Nothing is read until a full header is available, so a partial header stays in
				// the socket buffer.
				if (_eRecvState == RecvState.Recv_Header && _parent.Sock.Available >= Constants.HEADER_SIZE)
				{
					RecvHeader(ref _recvheader);
					_eRecvState = RecvState.Recv_Body;
				}

				if (_eRecvState == RecvState.Recv_Body)
				{
					// A size below the head or a command outside the auth range: the stream is out
					// of step.
					if (_recvheader.Size < Constants.HEADER_SIZE || _recvheader.Command <= (ushort)COMMAND.BEGIN_AU_PACKET || _recvheader.Command >= (ushort)COMMAND.END_AU_PACKET)
					{
						_parent.Handle.Occur_PacketError(PACKETERRORTYPE.RECVERR);
						_eRecvState = RecvState.Recv_Header;
						return;
					}

					// Size counts the header too: a header with Size 25 means a 20-byte body, and
					// a Size equal to HEADER_SIZE gives an empty body.
					int bodySize = _recvheader.Size - Constants.HEADER_SIZE;
					// If the body is not complete yet, the state stays Recv_Body and a later Recv
					// checks again without rereading the header.
					if (_parent.Sock.Available >= bodySize)
					{
						byte[] bodybuffer = new byte[bodySize];
						int read = 0;
						// Receive may return fewer bytes than asked, so the loop continues until
						// the body is full.
						while (read < bodySize)
							read += _parent.Sock.Receive(bodybuffer, read, bodySize - read, SocketFlags.None);
						OnDispatch((COMMAND)_recvheader.Command, bodybuffer);
						_eRecvState = RecvState.Recv_Header;
						// A reply ends the wait that Sender started with StartPacketRecvCheck, and
						// the timeout check is restarted.
						_parent.StopPacketRecvCheck();
						_parent.StartTimeoutCheck();
					}
				}
			}
			catch (Exception e)
			{
				// Errors are only logged; the receive state is left as it was.
				_parent.WriteLog(Connector.LOGTYPE.RF, e.Message);
			}
		}

		private int RecvHeader(ref HEADER header)
		{
			byte[] buffer = new byte[Constants.HEADER_SIZE];
			int len = _parent.Sock.Receive(buffer);
			new RawSerializer(header.GetType()).Deserialize(ref header, new MemoryStream(buffer));
			return len;
		}

		/// <summary>
		/// 0 when a callback ran, -1 for a command with none (the packet is dropped).
		/// </summary>
		private int OnDispatch(COMMAND command, byte[] packet)
		{
			Func func;
			if (!packetMappingDic.TryGetValue(command, out func))
				return -1;

			_parent.WriteLog(Connector.LOGTYPE.RS, string.Format("{0}", command));
			// The callback runs on the thread that called Recv.
			func(packet);
			return 0;
		}
	}
}
