/*
 * Sends the client's requests to the auth server one at a time. Each send_ method only fills a
 * protocol message and enqueues it; nothing reaches the socket until the connector calls Send.
 * While the link is established, Send takes one packet, serializes it with RawSerializer behind a
 * header and writes both. A failed write leaves the packet marked in flight, so later Send calls
 * repeat it through ReSend; while the link is down, Send calls Connector.Instance.ReStart instead.
 * After a successful send the reply wait starts, unless the command expects no reply, in which
 * case the socket is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using ValtaNix.AuthServer.PROTOCOL;
using ValtaNix.Net.Serialization;

namespace ValtaNix.AuthServer
{
	/// <summary>
	/// Queues the requests to the auth server and sends one at a time: a 5-byte head (size of
	/// the whole packet, checksum, command) and the body. While the link is down it drives the
	/// reconnects, and after retryCountMax tries it moves to another server or drops the queue.
	/// </summary>
	internal class Sender
	{
		private Connector _parent = null;
		private string _serverName = string.Empty;
		private string _serverType = string.Empty;
		private AuthServerHandler _handler = null;

		/// <summary>
		/// The packet most recently handed to __send, whether or not it went out; ReSend uses it,
		/// and the failure log reports its command.
		/// </summary>
		private object lastSendPacket = null;
		private COMMAND lastSendcommand;

		/// <summary>
		/// _isBusy and _isFinish follow one packet in flight: set when it is taken from the queue,
		/// cleared only after a successful send, so a failed send is sent again.
		/// </summary>
		private bool _isBusy = false;
		private bool _isFinish = true;

		/// <summary>
		/// Counts reconnect attempts while disconnected; it returns to 0 on an established link,
		/// after a successful send, or after moving to another server.
		/// </summary>
		private int retryCount = 0;
		/// <summary>
		/// Five attempts per server before moving on.
		/// </summary>
		private readonly int retryCountMax = 5;
		/// <summary>
		/// Message of the last write exception, cleared after a success and logged when the retries
		/// run out.
		/// </summary>
		private string errorMessage = string.Empty;

		/// <summary>
		/// Queue entries are this struct, boxed in the non-generic Queue and unboxed by the cast in
		/// Send.
		/// </summary>
		public struct PacketQueueInstance
		{
			public PacketQueueInstance(COMMAND _command, Object _packet)
			{
				command = _command;
				packet = _packet;
			}
			public COMMAND command;
			public Object packet;
		}

		/// <summary>
		/// Synchronized because the request methods can enqueue from other threads while Send
		/// dequeues.
		/// </summary>
		private Queue packetQueue = Queue.Synchronized(new Queue());

		/// <summary>
		/// Commands that get no reply; after sending one of these the socket is closed right away.
		/// </summary>
		private List<COMMAND> NotReturnPacketList = new List<COMMAND>();

		/// <summary>
		/// Paces reconnect attempts; it reads zero elapsed until the first attempt starts it.
		/// </summary>
		private Stopwatch _stopwatch_Restart = new Stopwatch();

		/// <summary>
		/// The stopwatch is stopped and zeroed, so the first disconnected Send sees 0 elapsed and
		/// reconnects at once.
		/// </summary>
		public Sender(Connector parent, string serverName, string serverType, AuthServerHandler handler)
		{
			this._parent = parent;
			this._serverName = serverName.ToLower();
			this._serverType = serverType.ToLower();
			this._handler = handler;
			_stopwatch_Restart.Stop();
			_stopwatch_Restart.Reset();
			NotReturnPacketList.Add(COMMAND.SU_Auth_End_NFY);
			NotReturnPacketList.Add(COMMAND.SU_ART_Logout_NFY);
			NotReturnPacketList.Add(COMMAND.Heartbeat_NFY);
		}

		/// <summary>
		/// One step of the send loop: sends the next packet or resends the failed one while
		/// connected, otherwise paces reconnects while work is waiting.
		/// </summary>
		public void Send()
		{
			// Each call does one step: it works the queue while connected, or, when disconnected
			// with work pending, makes at most one reconnect attempt.
			if (_parent.Established)
			{
				// An established link ends any reconnect cycle, and the timer and the attempt
				// count start over.
				_stopwatch_Restart.Stop();
				_stopwatch_Restart.Reset();
				retryCount = 0;
				// Only one packet is in flight at a time: a new one is dequeued only after the
				// previous send succeeded and cleared _isBusy.
				if (!_isBusy)
				{
					if (packetQueue.Count > 0)
					{
						// The flags are set before the write, so if it fails they stay set and
						// mark this packet for ReSend.
						_isBusy = true;
						_isFinish = false;
						PacketQueueInstance instance = (PacketQueueInstance)packetQueue.Dequeue();
						__send(instance.command, instance.packet);
					}
				}
				else if (!_isFinish)
				{
					// _isBusy with _isFinish false means the last write threw, so the same command
					// and object are serialized and sent again.
					ReSend();
				}
			}
			else if (packetQueue.Count > 0 || !_isFinish)
			{
				// The first try is made at once; after that one more try per second until
				// retryCountMax, then the next server of the list.
				if (_stopwatch_Restart.ElapsedMilliseconds == 0 && retryCount < retryCountMax)
				{
					// Trace from a broken link with work queued. The first call finds the timer at
					// 0, so attempt 1 is made and the timer started, and calls within the next
					// second do nothing. Each later call made after a second has passed resets the
					// timer and makes the next attempt, up to attempt 5. The call after that takes
					// the retryCountMax branch.
					_stopwatch_Restart.Start();
					retryCount++;
					Connector.Instance.ReStart();
				}
				else if (retryCount == retryCountMax)
				{
					_stopwatch_Restart.Stop();
					_stopwatch_Restart.Reset();
					// The log records the command of the last packet handed to __send and its
					// write error.
					_parent.WriteLog(Connector.LOGTYPE.SF, string.Format("{0}", (ushort)lastSendcommand));
					_parent.WriteLog(Connector.LOGTYPE.SF, errorMessage);
					// If another server is available the connection restarts there and the queue
					// is kept. Otherwise every queued request and the one in flight are discarded,
					// so Send stops reconnecting.
					if (_parent.ReConnectToAnotherServer())
					{
						Connector.Instance.ReStart();
					}
					else
					{
						packetQueue.Clear();
						_isBusy = false;
						_isFinish = true;
					}
					// The count restarts either way, so with a new server the pacing above begins
					// again from the first attempt.
					retryCount = 0;
				}
				else if (_stopwatch_Restart.ElapsedMilliseconds / 1000 >= 1)
				{
					// Restarting the stopwatch measures the next second from this attempt, not
					// from the first one.
					_stopwatch_Restart.Stop();
					_stopwatch_Restart.Reset();
					_stopwatch_Restart.Start();
					retryCount++;
					Connector.Instance.ReStart();
				}
			}

			// A heartbeat is queued only when nothing else is waiting, and it is added after the
			// branches above, so it goes out on a later call.
			if (packetQueue.Count == 0 && _parent.NeedHeartbeat())
				packetQueue.Enqueue(new PacketQueueInstance(COMMAND.Heartbeat_NFY, new Heartbeat_NFY()));
		}

		public void send_CU_3P2_LOGIN_REQ(string id, string pwd, int authPlatform, int platform, string deviceID, int clientVersion, int worldID, string appSignature)
		{
			CU_3P2_LOGIN_REQ msg = new CU_3P2_LOGIN_REQ();
			msg.id = id;
			msg.pwd = pwd;
			msg.authPlatform = authPlatform;
			msg.platform = platform;
			msg.deviceID = deviceID;
			msg.clientVersion = clientVersion;
			msg.worldID = worldID;
			msg.appSignature = appSignature;
			// Like every send_ method, this only enqueues. The request goes out on a later Send
			// call while the link is established, in the order the methods were called.
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_3P2_LOGIN_REQ, msg));
		}

		public void send_CU_3P2_AUTHPLATFORMTYPE_SET_NFY(long userSN, int authPlatformType)
		{
			CU_3P2_AUTHPLATFORMTYPE_SET_NFY msg = new CU_3P2_AUTHPLATFORMTYPE_SET_NFY();
			msg.userSN = userSN;
			msg.authPlatform = authPlatformType;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_3P2_AUTHPLATFORMTYPE_SET_NFY, msg));
		}

		public void send_CU_3P2_MEMBER_LINK_REQ(long userSN, string originID, string linkID, int authPlatformType, int platformType)
		{
			CU_3P2_MEMBER_LINK_REQ msg = new CU_3P2_MEMBER_LINK_REQ();
			msg.userSN = userSN;
			msg.originID = originID;
			msg.linkID = linkID;
			msg.authPlatformType = authPlatformType;
			msg.platformType = platformType;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_3P2_MEMBER_LINK_REQ, msg));
		}

		public void send_CU_3P2_MEMBER_LINK_REMOVE_REQ(string userID)
		{
			CU_3P2_MEMBER_LINK_REMOVE_REQ msg = new CU_3P2_MEMBER_LINK_REMOVE_REQ();
			msg.id = userID;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_3P2_MEMBER_LINK_REMOVE_REQ, msg));
		}

		public void send_CU_ART_Manual_Login_REQ(string id, string pwd, string pushToken, string deviceID, int platform, int authPlatform, long npSN, string npToken, string OSVersion, string deviceModel, string contryCode, string ip)
		{
			CU_ART_Manual_Login_REQ msg = new CU_ART_Manual_Login_REQ();
			msg.platform = platform;
			msg.authPlatform = authPlatform;
			msg.npSN = npSN;
			msg.npToken = npToken;
			msg.id = id;
			msg.pwd = pwd;
			msg.pushToken = pushToken;
			msg.deviceID = deviceID;
			msg.OSVersion = OSVersion;
			msg.deviceModel = deviceModel;
			msg.contryCode = contryCode;
			msg.ip = ip;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_ART_Manual_Login_REQ, msg));
		}

		public void send_CU_ART_Auto_Login_REQ(string authkey, string pushToken, string deviceID, int platform, string OSVersion, string deviceModel, string contryCode, string ip)
		{
			CU_ART_Auto_Login_REQ msg = new CU_ART_Auto_Login_REQ();
			msg.platform = platform;
			msg.authkey = authkey;
			msg.pushToken = pushToken;
			msg.deviceID = deviceID;
			msg.OSVersion = OSVersion;
			msg.deviceModel = deviceModel;
			msg.contryCode = contryCode;
			msg.ip = ip;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_ART_Auto_Login_REQ, msg));
		}

		public void send_CU_ART_Member_Create_REQ(string id, string pwd, string deviceID, int platform, int authPlatform, string OSVersion, string deviceModel)
		{
			CU_ART_Member_Create_REQ msg = new CU_ART_Member_Create_REQ();
			msg.platform = platform;
			msg.authPlatform = authPlatform;
			msg.id = id;
			msg.pwd = pwd;
			msg.deviceID = deviceID;
			msg.OSVersion = OSVersion;
			msg.deviceModel = deviceModel;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_ART_Member_Create_REQ, msg));
		}

		public void send_SU_ART_Logout_NFY(long userID, string name, int WID, int GID, int previousWID, int previousCHID)
		{
			SU_ART_Logout_NFY msg = new SU_ART_Logout_NFY();
			msg.userID = userID;
			msg.name = name;
			msg.WID = WID;
			msg.GID = GID;
			msg.previousWID = previousWID;
			msg.previousCHID = previousCHID;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_ART_Logout_NFY, msg));
		}

		public void send_SU_ART_Char_Name_Set_NFY(long userID, string name, int WID)
		{
			SU_ART_Char_Name_Set_NFY msg = new SU_ART_Char_Name_Set_NFY();
			msg.userID = userID;
			msg.name = name;
			msg.WID = WID;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_ART_Char_Name_Set_NFY, msg));
		}

		public void send_US_ART_ServerList_ACK(long userID, string serverList, int count, int userSession)
		{
			US_ART_ServerList_ACK msg = new US_ART_ServerList_ACK();
			msg.userID = userID;
			msg.count = count;
			msg.serverList = serverList;
			msg.userSession = userSession;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.US_ART_ServerList_ACK, msg));
		}

		public void send_US_ART_ServerData_ACK(int result, long userID, string authkey, int WID, int GID, string ip, int port, int userSession)
		{
			US_ART_ServerData_ACK msg = new US_ART_ServerData_ACK();
			msg.result = result;
			msg.userID = userID;
			msg.authkey = authkey;
			msg.WID = WID;
			msg.GID = GID;
			msg.ip = ip;
			msg.port = port;
			msg.userSession = userSession;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.US_ART_ServerData_ACK, msg));
		}

		public void send_SU_Check_APK_Patch_REQ(int masterLevel, int APKVersion)
		{
			SU_Check_APK_Patch_REQ msg = new SU_Check_APK_Patch_REQ();
			msg.masterLevel = masterLevel;
			// The APK version goes into the message's clientVersion field.
			msg.clientVersion = APKVersion;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Check_APK_Patch_REQ, msg));
		}

		public void send_SU_EXTRA_DATA_REQ(string section, string column)
		{
			SU_EXTRA_DATA_REQ msg = new SU_EXTRA_DATA_REQ();
			msg.section = section;
			msg.column = column;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_EXTRA_DATA_REQ, msg));
		}

		public void send_SU_Server_Type_NFY(e_SERVERTYPE type)
		{
			SU_Server_Type_NFY msg = new SU_Server_Type_NFY();
			// The enum travels as its int value.
			msg.type = (int)type;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Server_Type_NFY, msg));
		}

		public void send_SU_Member_Ins_REQ(string id, string pw, int platform, int authPlatform, string deviceID, long userSN)
		{
			SU_Member_Insert_REQ msg = new SU_Member_Insert_REQ();
			msg.userSN = userSN;
			msg.nPlatForm = platform;
			msg.authPlatform = authPlatform;
			msg.deviceID = deviceID;
			msg.uid = id;
			msg.pwd = pw;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Insert_REQ, msg));
		}

		public void send_SU_Member_Auth_REQ(string id, string pw, int authPlatform, string deviceID)
		{
			SU_Member_Auth_REQ msg = new SU_Member_Auth_REQ();
			msg.authPlatform = authPlatform;
			msg.deviceID = deviceID;
			msg.uid = id;
			msg.pwd = pw;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Auth_REQ, msg));
		}

		public void send_SU_AuthKeyCheck_REQ(string authkey, long userSN)
		{
			SU_AuthkeyCheck_REQ msg = new SU_AuthkeyCheck_REQ();
			msg.userSN = userSN;
			msg.authkey = authkey;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_AuthkeyCheck_REQ, msg));
		}

		public void send_SU_PasswordSearchSet_REQ(string id)
		{
			SU_PasswordSearchSet_REQ msg = new SU_PasswordSearchSet_REQ();
			msg.uid = id;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_PasswordSearchSet_REQ, msg));
		}

		public void send_SU_OTP_Auth_Set_REQ(string id, long userSN, int authPlatform, string worldType, OTP_EXTRATYPE ExtraType)
		{
			SU_OTP_Auth_Set_REQ msg = new SU_OTP_Auth_Set_REQ();
			msg.userSN = userSN;
			msg.authplatform = authPlatform;
			msg.worldType = worldType;
			msg.userID = id;
			msg.ExtraType = ExtraType;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_OTP_Auth_Set_REQ, msg));
		}

		public void send_SU_PushToken_Set_REQ(long userSN, string hashID, string pushToken)
		{
			SU_PushToken_Set_REQ msg = new SU_PushToken_Set_REQ();
			msg.userSN = userSN;
			msg.hashID = hashID;
			msg.pushToken = pushToken;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_PushToken_Set_REQ, msg));
		}

		public void send_SU_OTP_Region_School_Set_REQ(long userSN, string nickName, int schoolID, int authLevel, int worldID)
		{
			SU_OTP_Region_School_Set_REQ msg = new SU_OTP_Region_School_Set_REQ();
			msg.userSN = userSN;
			msg.schoolID = schoolID;
			msg.authLevel = authLevel;
			msg.worldID = worldID;
			msg.nickName = nickName;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_OTP_Region_School_Set_REQ, msg));
		}

		public void send_SU_Member_Check_Get_REQ(string id)
		{
			SU_Member_Check_Get_REQ msg = new SU_Member_Check_Get_REQ();
			msg.id = id;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Check_Get_REQ, msg));
		}

		public void send_SU_Member_Login_info_Change_REQ(long userSN, string id, string pw, int authPlatform)
		{
			SU_Member_Login_info_Change_REQ msg = new SU_Member_Login_info_Change_REQ();
			msg.userSN = userSN;
			msg.authplatform = authPlatform;
			msg.uid = id;
			msg.pwd = pw;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Login_info_Change_REQ, msg));
		}

		public void send_SU_Nation_Set_REQ(long userSN, string nationStr)
		{
			// The message and command sent are SU_Nation_Set_NFY.
			SU_Nation_Set_NFY msg = new SU_Nation_Set_NFY();
			msg.userSN = userSN;
			msg.nation = nationStr;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Nation_Set_NFY, msg));
		}

		public void Send_SU_Push_Terms_NFY(string deviceID)
		{
			SU_Push_Terms_NFY msg = new SU_Push_Terms_NFY();
			msg.deviceID = deviceID;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Push_Terms_NFY, msg));
		}

		public void send_SU_Manual_Login_REQ(string userID, string pw, int authPlatform, int playform, string deviceID, int clientVersion, string extraDataSection, string extraDataColumn, string nation)
		{
			SU_MANUAL_LOGIN_REQ msg = new SU_MANUAL_LOGIN_REQ();
			msg.userID = userID;
			msg.pwd = pw;
			msg.authPlatform = authPlatform;
			msg.platform = playform;
			msg.deviceID = deviceID;
			msg.clientVersion = clientVersion;
			msg.extraDataSection = extraDataSection;
			msg.extraDataColumn = extraDataColumn;
			msg.nation = nation;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_MANUAL_LOGIN_REQ, msg));
		}

		public void send_SU_Auto_Login_REQ(string Authkey, long userSN, int clientVersion, string extraDataSection, string extraDataColumn, string nation)
		{
			SU_AUTO_LOGIN_REQ msg = new SU_AUTO_LOGIN_REQ();
			msg.userSN = userSN;
			msg.authkey = Authkey;
			msg.clientVersion = clientVersion;
			msg.extraDataSection = extraDataSection;
			msg.extraDataColumn = extraDataColumn;
			msg.nation = nation;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_AUTO_LOGIN_REQ, msg));
		}

		public void send_SU_Auth_End_NFY()
		{
			SU_Auth_End_NFY msg = new SU_Auth_End_NFY();
			// An empty notice; because its command is in NotReturnPacketList, the socket is closed
			// after it is sent.
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Auth_End_NFY, msg));
		}

		public void send_SU_Board_PGList_REQ()
		{
			SU_Board_PGList_REQ msg = new SU_Board_PGList_REQ();
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Board_PGList_REQ, msg));
		}

		public void send_SU_Login_Bypass_Sel_List_REQ(long userSN)
		{
			SU_Login_Bypass_Sel_List_REQ msg = new SU_Login_Bypass_Sel_List_REQ();
			msg.userSN = userSN;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Login_Bypass_Sel_List_REQ, msg));
		}

		public void send_SU_WorldList_Get_REQ(long userSN)
		{
			SU_WorldList_Get_REQ msg = new SU_WorldList_Get_REQ();
			msg.userSN = userSN;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_WorldList_Get_REQ, msg));
		}

		public void send_SU_ServerList_Get_REQ(short worldID)
		{
			SU_ServerList_Get_REQ msg = new SU_ServerList_Get_REQ();
			msg.worldID = worldID;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_ServerList_Get_REQ, msg));
		}

		public void send_SU_SERVERINFO_REQ(long userSN)
		{
			SU_SERVERINFO_REQ msg = new SU_SERVERINFO_REQ();
			msg.userSN = userSN;
			packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_SERVERINFO_REQ, msg));
		}

		/// <summary>
		/// Sends the last packet again, the same command and object.
		/// </summary>
		public void ReSend()
		{
			// The object is serialized afresh, so changes made to it since the failed attempt are
			// sent too.
			__send(lastSendcommand, lastSendPacket);
		}

		/// <summary>
		/// Only commands inside the auth range are sent; others are dropped, the busy flags left
		/// set.
		/// </summary>
		private void __send(COMMAND command, Object packet)
		{
			// Recorded first, so ReSend and the failure log refer to this packet even if the write
			// throws.
			lastSendPacket = packet;
			lastSendcommand = command;

			if (!((ushort)COMMAND.BEGIN_AU_PACKET < (ushort)command && (ushort)command < (ushort)COMMAND.END_AU_PACKET))
				return;

			// The body is serialized into a buffer of PACKET_MAX_SIZE, and only the first
			// packetSize bytes are written to the socket.
			byte[] body = new byte[Constants.PACKET_MAX_SIZE];
			UInt16 packetSize = SerializePacket(body, packet);
			byte[] headerBuffer = new byte[Constants.HEADER_SIZE];
			// The header is built after the body because it carries the body length, known only
			// after serializing.
			SerializeHeader(headerBuffer, packetSize, (ushort)command);

			try
			{
				// Header and body go out in two Send calls; a packet with an empty body sends the
				// header alone.
				_parent.Sock.Send(headerBuffer);
				if (packetSize > 0)
					_parent.Sock.Send(body, packetSize, SocketFlags.None);

				_parent.WriteLog(Connector.LOGTYPE.SS, string.Format("{0}", (ushort)command));

				if (NotReturnPacketList.Contains(command))
				{
					_parent.SockClose();
					_parent.WriteLog(Connector.LOGTYPE.INFO, "SC");
				}
				else
				{
					// Replies are awaited only for commands outside NotReturnPacketList; Receiver
					// stops this check when a reply arrives.
					_parent.StartPacketRecvCheck();
				}
				// Clearing the flags lets the next Send dequeue a new packet.
				_isBusy = false;
				_isFinish = true;
				retryCount = 0;
				errorMessage = string.Empty;
				// The timeout check is restarted after every successful write, whether or not a
				// reply is expected.
				_parent.StartTimeoutCheck();
			}
			catch (Exception e)
			{
				// The flags stay set, so the next Send repeats this packet.
				errorMessage = e.Message;
			}
		}

		private void SerializeHeader(byte[] buffer, UInt16 size, UInt16 command)
		{
			int len;
			// The size in the header is body plus header, so a 20-byte body gives 25.
			HEADER header = new HEADER((ushort)(size + Constants.HEADER_SIZE), command);
			new RawSerializer(header.GetType()).Serialize(header, new MemoryStream(buffer), out len);
		}

		private UInt16 SerializePacket(byte[] buffer, object packet)
		{
			int len;
			new RawSerializer(packet.GetType()).Serialize(packet, new MemoryStream(buffer), out len);
			// The written length is cast to 16 bits to fit the header's size field.
			return (UInt16)len;
		}
	}
}
