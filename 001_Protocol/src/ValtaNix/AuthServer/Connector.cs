/*
 * Keeps one process-wide TCP link to a server and turns each outgoing request into a one-line call
 * on a Sender. Start builds the single instance and resolves the address, and Open creates the
 * socket and worker threads. A core thread runs CoreUpdate every 10 ms: it closes the socket when
 * the timeout window runs out and calls Connect when a connect is due. Optional receive and send
 * threads pump Receiver.Recv and Sender.Send in the same 10 ms rhythm. Three stopwatches carry the
 * shared timing state: connect attempts, the timeout window and received packets. Stop joins the
 * threads and closes the socket but keeps the instance.
 */
using NNetCs;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ValtaNix.AuthServer
{
	/// <summary>
	/// Only Start constructs it, since the constructor is private, and the static _connector makes
	/// that one object reachable through Instance.
	/// </summary>
	public class Connector
	{
		private Thread _recvThread;
		private bool _recvRun;
		private Thread _sendThread;
		private bool _sendRun;
		/// <summary>
		/// Open sets _coreRun before the core thread starts, while the receive and send threads set
		/// their own flags. Close clears each flag before joining that thread.
		/// </summary>
		private Thread _coreThread;
		private bool _coreRun;
		private string _serverName = string.Empty;
		/// <summary>
		/// Start lowercases this value. It names the threads and the log file, so "Auth" gives
		/// "authlog.txt".
		/// </summary>
		private string _serverType = string.Empty;
		private IPAddress _connectIP;
		private int _connectPort;
		/// <summary>
		/// Comes from the resolved address, so every socket created later uses the same IPv4 or
		/// IPv6 family as the target.
		/// </summary>
		private AddressFamily _connectAddressFamily;
		private Socket _sock;
		private Sender _sender;
		private Receiver _receiver;
		private AuthServerHandler _handler;
		private int _notifySec;
		/// <summary>
		/// Connect restarts it at every attempt. CoreUpdate reads it to space out retries, and Open
		/// and ReStart reset it to ask for a prompt connect.
		/// </summary>
		private Stopwatch _stopwatch_connect = new Stopwatch();
		private static Connector _connector;
		/// <summary>
		/// WriteLog writes the enum name as text into the second column of each log line.
		/// </summary>
		public enum LOGTYPE
		{
			SS,
			SF,
			RS,
			RF,
			INFO
		}

		/// <summary>
		/// Each request method passes its arguments unchanged to the Sender method of the same
		/// purpose. Start must have created the instance first, because _sender is assigned only in
		/// the constructor.
		/// </summary>
		public void Login_3P2(string id, string pwd, int authPlatform, int platform, string deviceID, int clientVersion, int worldID, string appSignature)
		{
			_sender.send_CU_3P2_LOGIN_REQ(id, pwd, authPlatform, platform, deviceID, clientVersion, worldID, appSignature);
		}

		public void AuthPlatformTypeChange(long userSN, int authPlatformType)
		{
			_sender.send_CU_3P2_AUTHPLATFORMTYPE_SET_NFY(userSN, authPlatformType);
		}

		public void MemberLink(long userSN, string originID, string linkID, int authPlatformType, int platformType)
		{
			_sender.send_CU_3P2_MEMBER_LINK_REQ(userSN, originID, linkID, authPlatformType, platformType);
		}

		public void MemberLinkDelete(string userID)
		{
			_sender.send_CU_3P2_MEMBER_LINK_REMOVE_REQ(userID);
		}

		public void ART_User_Login(string id, string pwd, string pushToken, string deviceID, int platform, int authPlatform, long npSN, string npToken, string OSVersion, string deviceModel, string contryCode, string ip)
		{
			_sender.send_CU_ART_Manual_Login_REQ(id, pwd, pushToken, deviceID, platform, authPlatform, npSN, npToken, OSVersion, deviceModel, contryCode, ip);
		}

		public void ART_Authkey_Login(string authkey, string pushToken, string deviceID, int platform, string OSVersion, string deviceModel, string contryCode, string ip)
		{
			_sender.send_CU_ART_Auto_Login_REQ(authkey, pushToken, deviceID, platform, OSVersion, deviceModel, contryCode, ip);
		}

		public void ART_Create_User(string id, string pwd, string deviceID, int platform, int authPlatform, string OSVersion, string deviceModel)
		{
			_sender.send_CU_ART_Member_Create_REQ(id, pwd, deviceID, platform, authPlatform, OSVersion, deviceModel);
		}

		public void ART_User_Logout(long userID, string name, int WID, int GID, int previousWID, int previousCHID)
		{
			_sender.send_SU_ART_Logout_NFY(userID, name, WID, GID, previousWID, previousCHID);
		}

		public void ART_Charactername_Set(long userID, string name, int WID)
		{
			_sender.send_SU_ART_Char_Name_Set_NFY(userID, name, WID);
		}

		public void ServerList_ACK_ART(long userID, string serverList, int count, int userSession)
		{
			_sender.send_US_ART_ServerList_ACK(userID, serverList, count, userSession);
		}

		public void ServerData_ACK_ART(int result, long userID, string authkey, int WID, int GID, string ip, int port, int userSession)
		{
			_sender.send_US_ART_ServerData_ACK(result, userID, authkey, WID, GID, ip, port, userSession);
		}

		public void CheckClientVersion(int masterLevel, int APKVersion)
		{
			_sender.send_SU_Check_APK_Patch_REQ(masterLevel, APKVersion);
		}

		public void GetExtraData(string section, string column)
		{
			_sender.send_SU_EXTRA_DATA_REQ(section, column);
		}

		public void ServerType_NFY(PROTOCOL.e_SERVERTYPE type)
		{
			_sender.send_SU_Server_Type_NFY(type);
		}

		public void Member_Ins(string id, string pw, int platform, int authPlatform, string deviceID, long userSN)
		{
			_sender.send_SU_Member_Ins_REQ(id, pw, platform, authPlatform, deviceID, userSN);
		}

		public void Member_Auth(string id, string pw, int authPlatform, string deviceID)
		{
			_sender.send_SU_Member_Auth_REQ(id, pw, authPlatform, deviceID);
		}

		public void AuthkeyCheck(string authkey, long userSN)
		{
			_sender.send_SU_AuthKeyCheck_REQ(authkey, userSN);
		}

		public void PassFind(string id)
		{
			_sender.send_SU_PasswordSearchSet_REQ(id);
		}

		public void OTP_AuthKey(string id, long userSN, int authPlatform, string worldType, PROTOCOL.OTP_EXTRATYPE ExtraType)
		{
			_sender.send_SU_OTP_Auth_Set_REQ(id, userSN, authPlatform, worldType, ExtraType);
		}

		public void PushTokenSet(long userSN, string hashID, string pushToken)
		{
			_sender.send_SU_PushToken_Set_REQ(userSN, hashID, pushToken);
		}

		public void OTP_RegionSchool(long userSN, string nickName, int schoolID, int authLevel, int worldID)
		{
			_sender.send_SU_OTP_Region_School_Set_REQ(userSN, nickName, schoolID, authLevel, worldID);
		}

		public void MemberCheck(string id)
		{
			_sender.send_SU_Member_Check_Get_REQ(id);
		}

		public void Member_LoginInfo_Change(long userSN, string id, string pw, int authPlatform)
		{
			_sender.send_SU_Member_Login_info_Change_REQ(userSN, id, pw, authPlatform);
		}

		public void NationSet(long userSN, string nationStr)
		{
			_sender.send_SU_Nation_Set_REQ(userSN, nationStr);
		}

		public void Push_Terms_Set(string deviceID)
		{
			_sender.Send_SU_Push_Terms_NFY(deviceID);
		}

		public void Manual_Login(string userID, string pw, int authPlatform, int playform, string deviceID, int clientVersion, string extraDataSection, string extraDataColumn, string nation)
		{
			_sender.send_SU_Manual_Login_REQ(userID, pw, authPlatform, playform, deviceID, clientVersion, extraDataSection, extraDataColumn, nation);
		}

		public void Auto_Login(string Authkey, long userSN, int clientVersion, string extraDataSection, string extraDataColumn, string nation)
		{
			_sender.send_SU_Auto_Login_REQ(Authkey, userSN, clientVersion, extraDataSection, extraDataColumn, nation);
		}

		public void AuthEnd()
		{
			_sender.send_SU_Auth_End_NFY();
		}

		public void WebViewCheckGet()
		{
			_sender.send_SU_Board_PGList_REQ();
		}

		public void LoginBypassSelList(long userSN)
		{
			_sender.send_SU_Login_Bypass_Sel_List_REQ(userSN);
		}

		public void WorldList(long userSN)
		{
			_sender.send_SU_WorldList_Get_REQ(userSN);
		}

		public void WorldServerList(short worldID)
		{
			_sender.send_SU_ServerList_Get_REQ(worldID);
		}

		public void ServerInfo(long userSN)
		{
			_sender.send_SU_SERVERINFO_REQ(userSN);
		}

		public Socket Sock
		{
			get
			{
				return _sock;
			}
		}

		/// <summary>
		/// Nulling the field makes Established read false, so the next CoreUpdate pass, or Start,
		/// builds a fresh socket.
		/// </summary>
		public void SockClose()
		{
			if (_sock != null)
			{
				_sock.Close();
				_sock = null;
			}
		}

		/// <summary>
		/// Socket.Connected reports the state as of the last operation on the socket, not a live
		/// probe. A dropped peer can therefore still read as established until I/O fails or the
		/// timeout closes the socket.
		/// </summary>
		public bool Established
		{
			get
			{
				if (_sock == null)
				{
					return false;
				}
				return _sock.Connected;
			}
		}

		public string ExecArgs
		{
			get;
			set;
		}

		public AuthServerHandler Handle
		{
			get
			{
				return _handler;
			}
		}

		private object timeout_Lock = new object();
		private Stopwatch _stopwatch_PacketRecv = new Stopwatch();
		private Stopwatch _stopwatch_Timeout = new Stopwatch();
		/// <summary>
		/// When false, IsTimeout never fires and NeedHeartbeat starts reporting instead. Start
		/// passes the value in.
		/// </summary>
		private bool _useTimeout = true;

		public void StartPacketRecvCheck()
		{
			_stopwatch_PacketRecv.Reset();
			_stopwatch_PacketRecv.Start();
		}

		public void StopPacketRecvCheck()
		{
			_stopwatch_PacketRecv.Stop();
		}

		/// <summary>
		/// Monitor is reentrant, so the inner TryEnter succeeds at once for the thread that already
		/// holds the lock, and Exit only undoes that extra entry. The stopwatch restart then runs
		/// under the outer lock.
		/// </summary>
		public void StartTimeoutCheck()
		{
			lock (this.timeout_Lock)
			{
				while (!Monitor.TryEnter(this.timeout_Lock, 10))
				{
				}
				Monitor.Exit(this.timeout_Lock);
				_stopwatch_Timeout.Stop();
				_stopwatch_Timeout.Reset();
				_stopwatch_Timeout.Start();
			}
		}

		/// <summary>
		/// The window is 40 * 1000 = 40,000 ms from the last StartTimeoutCheck. Because the watch
		/// is reset here, it fires once and stays quiet until the next successful Connect restarts
		/// it. For example, after a connect at t=0 the first CoreUpdate past 40,000 ms gets true
		/// and closes the socket.
		/// </summary>
		public bool IsTimeout()
		{
			if (!_useTimeout)
				return false;

			if (_stopwatch_Timeout.ElapsedMilliseconds > 40 * 1000)
			{
				_stopwatch_Timeout.Stop();
				_stopwatch_Timeout.Reset();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Integer division makes this true from 5,000 ms on: 4,999 / 5000 = 0 gives false, and
		/// 5,000 / 5000 = 1 gives true. Nothing here resets the watch, so the answer stays true
		/// until StartTimeoutCheck restarts it.
		/// </summary>
		public bool NeedHeartbeat()
		{
			if (!_useTimeout)
			{
				if (_stopwatch_Timeout.ElapsedMilliseconds / 5000 >= 1)
					return true;
			}
			return false;
		}

		private string _logPath = string.Empty;

		public string LogPath
		{
			get
			{
				return _logPath;
			}
		}

		/// <summary>
		/// Null until the first Start, and Stop does not clear it.
		/// </summary>
		public static Connector Instance
		{
			get
			{
				return Connector._connector;
			}
		}

		/// <summary>
		/// If the lookup gives null, the constructor returns early and leaves the port, handler,
		/// sender and receiver unassigned.
		/// </summary>
		private Connector(string serverName, string serverType, string connectIP, int connectPort,  AuthServerHandler handler, bool useRecvThread, bool useTimeout)
		{
			this._recvRun = false;
			this._sendRun = false;

			this._serverName = serverName;
			this._serverType = serverType;

			// A literal address is used as given; otherwise DNS is queried and the loop takes the
			// first address, then lets any later IPv4 address replace it, stepping over later IPv6
			// entries.
			if (!IPAddress.TryParse(connectIP, out _connectIP))
			{              
				IPHostEntry entry = Dns.GetHostEntry(connectIP);
			     if (entry != null)
			     {
					foreach(IPAddress ipAddr in entry.AddressList)
					{
						if (_connectIP != null && ipAddr.AddressFamily == AddressFamily.InterNetworkV6)
							continue;
						_connectIP = ipAddr;
					}
			     }
				else {
					return;
				}
			}

			this._connectPort = connectPort;
			// Read after resolution, so it matches whichever address the loop above kept.
			this._connectAddressFamily = _connectIP.AddressFamily;
			this._handler = handler;
			this._sender = new Sender(this, serverName, serverType, this._handler);
			this._receiver = new Receiver(this);
			// Overwrites the true default from the field initializer.
			this._useRecvThread = useRecvThread;
			this._useTimeout = useTimeout;
		}

		/// <summary>
		/// When false, no thread calls RecvUpdate or SendUpdate. Receiving and sending then happen
		/// only when other code calls those public methods.
		/// </summary>
		private bool _useRecvThread = true;
		private bool _autoReconnect = true;
		private readonly object _connectLock = new object();

		/// <summary>
		/// Static, so the list of alternative servers outlives Stop and survives a later Start.
		/// </summary>
		private static ParallelServer m_parallelServer = new ParallelServer();

		/// <summary>
		/// On the first call the new core thread makes the first connect through CoreUpdate, which
		/// sees the reset connect watch at 0 ms. Once the core thread exists, the else branch
		/// connects at once on the caller's thread. The method always returns true, so a failed
		/// connect shows only through Established.
		/// </summary>
		private bool Open()
		{
			if (this._sock == null)
			{
				this._sock = new Socket(_connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
				this._sock.ReceiveBufferSize = 32000;
			}

			_stopwatch_connect.Stop();
			_stopwatch_connect.Reset();

			if (_useRecvThread)
			{
				if (this._recvThread == null)
				{
					this._recvThread = new Thread(new ThreadStart(this.RecvUpdateThread));
					this._recvThread.Name = _serverType + "_connector_Recv";
					this._recvThread.Start();
				}

				if (this._sendThread == null)
				{
					this._sendThread = new Thread(new ThreadStart(this.SendUpdateThread));
					this._sendThread.Name = _serverType + "_connector_Send";
					this._sendThread.Start();
				}
			}

			if (this._coreThread == null)
			{
				this._coreThread = new Thread(new ThreadStart(this.CoreUpdateThread));
				this._coreThread.Name = _serverType + "_connector_Core";
				this._coreRun = true;
				this._coreThread.Start();
			}
			else
			{
				Connect();
			}

			return true;
		}

		/// <summary>
		/// The core thread is stopped first so it cannot reconnect while the other threads are
		/// joined, and the socket is closed last. Each Join waits for that loop to see its flag,
		/// which takes up to one 10 ms sleep plus the current pass.
		/// </summary>
		private void Close()
		{
			_stopwatch_PacketRecv.Stop();
			_stopwatch_PacketRecv.Reset();
			this._coreRun = false;
			if (this._coreThread != null)
			{
				this._coreThread.Join();
				this._coreThread = null;
			}

			this._recvRun = false;
			if (this._recvThread != null)
			{
				this._recvThread.Join();
				this._recvThread = null;
			}

			this._sendRun = false;
			if (this._sendThread != null)
			{
				this._sendThread.Join();
				this._sendThread = null;
			}

			if (this._sock != null)
			{
				this._sock.Close();
				this._sock = null;
			}
		}

		/// <summary>
		/// A missing socket is created with a 32,000-byte receive buffer. A socket that already has
		/// a local endpoint from an earlier attempt is closed and replaced. An unbound socket is
		/// reused as is.
		/// </summary>
		private void Connect()
		{
			lock (_connectLock)
			{
				try
				{
					if (this._sock == null)
					{
						this._sock = new Socket(_connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
						this._sock.ReceiveBufferSize = 32000;
					}
					else if (this._sock != null && this._sock.LocalEndPoint != null)
					{
						this._sock.Close();
						this._sock = new Socket(_connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
					}

					// Restarted before the blocking connect, so CoreUpdate's 5,000 ms spacing
					// counts from the start of the attempt, whether it succeeds or fails.
					_stopwatch_connect.Stop();
					_stopwatch_connect.Reset();
					_stopwatch_connect.Start();

					this._sock.Connect(_connectIP, _connectPort);

					// Set only after Socket.Connect returns, so ReStart does nothing until one
					// connect has succeeded. Start opens the 40 s timeout window.
					isInitialized = true;
					StartTimeoutCheck();
				}
				catch (SocketException ex){
					Console.WriteLine(" [{0}] >> {1}", _serverName, ex.Message);
				}
			}
		}

		private void CoreUpdateThread()
		{
			while (this._coreRun) {
				this.CoreUpdate();
				Thread.Sleep (10);
			}
		}

		public void CoreUpdate()
		{
			// After a timeout the connect watch has been running for at least 40 s, so with
			// auto-reconnect on, the same pass goes on to connect again.
			if (IsTimeout())
			{
				SockClose();
				WriteLog(Connector.LOGTYPE.INFO, "TO");
			}

			// Example: an attempt at t=0 fails. At 1,200 ms, timer is 1,200, wait is false and
			// nothing happens. At 5,010 ms, wait is true and Connect retries. A reset watch reads
			// 0 and also counts as wait.
			long timer = _stopwatch_connect.ElapsedMilliseconds;
			bool wait = false;
			if (timer != 0 && timer < 5000) //1000=1초
			{
				wait = false;
			}
			else
			{
				wait = true;
			}

			if (!Established && wait && _autoReconnect)
			{
				Connect();
            }
			// Only a reset watch asks for a connect: one just started by Connect (from Open on the
			// game's thread) also reads 0 ms, and connecting again would drop that socket.
			else if(!_stopwatch_connect.IsRunning && !_autoReconnect)
            {
				Connect();
            }
		}

		private void RecvUpdateThread()
		{
			this._recvRun = true;
			while (this._recvRun) {
				this.RecvUpdate ();
				Thread.Sleep (10);
			}
		}

		public void RecvUpdate()
		{
				_receiver.Recv();
		}

		private void SendUpdateThread()
		{
			this._sendRun = true;
			while (this._sendRun) {
				this.SendUpdate();
				Thread.Sleep (10);
			}
		}

		public void SendUpdate()
		{
				this._sender.Send();
		}

		/// <summary>
		/// Only swaps the target address and port. The reconnect itself happens on the next
		/// Connect. With no next server, it reports RECONNECTERR to the handler and returns false.
		/// </summary>
		public bool ReConnectToAnotherServer()
		{
			if (Connector.Instance == null)
				return false;

			if (m_parallelServer.hasNext())
			{
				WriteLog(Connector.LOGTYPE.INFO, string.Format("Reconnect to {0}", m_parallelServer.GetIP().Substring(m_parallelServer.GetIP().LastIndexOf("."))));
			}
			else
			{
				_handler.Occur_PacketError(PROTOCOL.PACKETERRORTYPE.RECONNECTERR);
				WriteLog(Connector.LOGTYPE.INFO, string.Format("All {0} is busy. try again later", _serverName));

				return false;
			}
			

			// IPAddress.Parse accepts only a literal address; no DNS lookup runs here as it does
			// in the constructor.
			_connectIP = IPAddress.Parse(m_parallelServer.GetIP());
			_connectPort = m_parallelServer.GetPORT();

			return true;
		}

		/// <summary>
		/// Returns false when there is no socket or it is not connected. Otherwise it forwards to
		/// Socket.Poll, which takes its arguments as (microseconds, mode).
		/// </summary>
		public bool Poll(SelectMode mode, int microSeconds)
		{
			if (this._sock == null)
				return false;

			if(this._sock.Connected)
				return this._sock.Poll(microSeconds, mode);

			return false;

		}

		private bool isInitialized = false;
		/// <summary>
		/// Resetting the connect watch makes CoreUpdate connect on its next pass in either mode:
		/// with auto-reconnect off through the not-running branch, with it on because 0 ms counts
		/// as wait. Any initialized instance returns true, whether or not anything was reset.
		/// </summary>
		public bool ReStart()
		{
			if (!isInitialized)
				return false;

			if (Connector._connector == null)
				return false;

			if (Connector._connector._sock == null)
			{
				this._stopwatch_connect.Stop();
				this._stopwatch_connect.Reset();
				return true;
			}

			if (!Connector._connector._sock.Connected)
			{
				this._stopwatch_connect.Stop();
				this._stopwatch_connect.Reset();
				return true;
			}

			return true;
		}

		/// <summary>
		/// Appends a line of the form time, tab, type, tab, text, CRLF to
		/// &lt;LogPath&gt;/&lt;serverType&gt;log.txt, opening the file anew each call. It returns
		/// false if the directory is missing or anything throws, so logging never raises.
		/// </summary>
		public bool WriteLog(LOGTYPE type, string log)
		{
			try
			{
				if (!Directory.Exists(_connector.LogPath))
					return false;

				using (var writer = new StreamWriter(Path.Combine(_connector.LogPath, string.Format("{0}log.txt", _serverType)), true, Encoding.UTF8))
				{
					writer.Write("{0}\t{1}\t{2}\r\n", DateTime.Now, type, log);
					writer.Close();
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Only the first call uses the constructor arguments; later calls ignore them. The log
		/// path and auto-reconnect flag are set before Open, so the new threads see them from their
		/// first pass. useUpdateThread controls whether the receive and send threads exist.
		/// </summary>
		public static bool Start(string serverName, string serverType, string connectIP, int connectPort,  AuthServerHandler handler, string local_location, bool useUpdateThread = true, bool useAutoReconnect = false, bool useTimeout = true)
		{
			if (Connector._connector == null)
			{
				UnityEngine.Debug.Log("AuthServer Connect Start >>> connectIP == " + connectIP + " connectPort == " + connectPort);
				Connector._connector = new Connector (serverName, serverType.ToLower(), connectIP, connectPort, handler, useUpdateThread, useTimeout);
				Connector._connector._logPath = local_location;
				Connector._connector._autoReconnect = useAutoReconnect;
				bool open = Connector._connector.Open();
				return open;
			}

			// Reached after Stop, which nulls the socket and threads. Open then rebuilds both with
			// the original settings.
			if (Connector._connector._sock == null)
			{
				bool open = Connector._connector.Open();
				return open;
			}

			// Connect takes the same lock again, which Monitor allows on the same thread. The
			// connect runs on the caller's thread.
			lock (Connector._connector._connectLock)
			{
				if (Connector._connector._sock == null || !Connector._connector._sock.Connected)
				{
					Connector._connector.Connect();
				}
			}
			return true;

		}

		/// <summary>
		/// Returns false only if Start never ran. The instance is kept, so a later Start reopens
		/// it.
		/// </summary>
		public static bool Stop()
		{
			if (Connector._connector != null)
			{
				Connector._connector.Close();
				return true;
			}
			return false;
		}
	}
}
