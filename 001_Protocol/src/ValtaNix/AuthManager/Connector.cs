/*
 * Holds the single TCP link to the auth manager and drives it from background threads. Start
 * builds the instance from TKConfig, resolves the address and creates a Sender and a Receiver that
 * share this socket. Open starts a core thread that runs CoreUpdate every 10 ms to close idle
 * links and to reconnect when asked. Receive and send threads run only when useRecvThread is true;
 * Start passes false, so the caller must pump RecvUpdate and SendUpdate. Three stopwatches share
 * the timing: when the last connect began, the wait for a reply, and the time since the last
 * traffic.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;
using System.IO;
using NNetCs;
using ValtaNix.Net.Serialization;
using ValtaNix.AuthManager.PROTOCOL;
using ValtaNix.Net;
using UnityEngine;

namespace ValtaNix.AuthManager
{
    /// <summary>
    /// 네트워크 통신 처리하는 클래스
    /// </summary>
    public class Connector
    {
        /// <summary>
        /// Used in console and log text only; _serverType also prefixes the thread names.
        /// </summary>
        private string _serverName = string.Empty;
        private string _serverType = string.Empty;

        private Thread _recvThread = null;
        private bool _recvRun = false;
        private Thread _sendThread = null;
        private bool _sendRun = false;
        private Thread _coreThread = null;
        private bool _coreRun = false;

        private IPAddress _connectIP = null;
        private int _connectPort = 0;
        private AddressFamily _connectAddressFamily = AddressFamily.InterNetwork;

        private Socket _sock = null;

        private Sender _sender = null;
        private Receiver _receiver = null;

        private AuthManagerHandler _handler = null;

        /// <summary>
        /// Running from the start of the last Connect until Open or ReStart resets it; CoreUpdate
        /// treats a reset watch as a request to connect.
        /// </summary>
        private Stopwatch _stopwatch_connect = new Stopwatch();
        private Stopwatch _stopwatch_PacketRecv = new Stopwatch();
        /// <summary>
        /// Restarted on connect and after each sent or received packet; IsTimeout compares it with
        /// 40 s.
        /// </summary>
        private Stopwatch _stopwatch_Timeout = new Stopwatch();
        private object timeout_Lock = new object();
        private bool _useTimeout = true;
        private int _notifySec = 0;
        /// <summary>
        /// Set only after the first successful connect; ReStart refuses to act until then.
        /// </summary>
        private bool isInitialized = false;

        // 로그 파일을 저장할 경로
        private string _logPath = string.Empty;

        private bool _useRecvThread = true;

        /// <summary>
        /// Start sets this to false, so CoreUpdate reconnects only on request rather than on the
        /// 5-second schedule.
        /// </summary>
        private bool _autoReconnect = true;

        /// <summary>
        /// Private; Start is the only place that builds an instance.
        /// </summary>
        private Connector(string serverName, string serverType, string connectIP, int connectPort, AuthManagerHandler handler, bool useRecvThread, bool useTimeout)
        {
            _recvRun = false;
            _sendRun = false;

            _serverName = serverName;
            _serverType = serverType;

            // A literal address is used as is; anything else goes through DNS, and the loop takes
            // the first address, then lets any later IPv4 address replace it, stepping over later
            // IPv6 entries.
            if (IPAddress.TryParse(connectIP, out _connectIP) == false)
            {
                IPHostEntry entry = Dns.GetHostEntry(connectIP);
                if (entry == null)
                {
                    return;
                }

                foreach (IPAddress aftIP in entry.AddressList)
                {
                    // 다중 IP 일 경우 Bind를 하면 Exception 발생
                    // IPv6차단용 IP6에서 IP4대역으로 IP변환
                    if (_connectIP != null && aftIP.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        continue;
                    }
                    _connectIP = aftIP;
                }
            }

            _connectPort = connectPort;
            // The socket family follows whichever address was chosen, so an IPv6-only host still
            // gets an IPv6 socket.
            _connectAddressFamily = _connectIP.AddressFamily;

            _handler = handler;

            _sender = new Sender(this, serverName, serverType, _handler);
            _receiver = new Receiver(this);
            _useRecvThread = useRecvThread;
            _useTimeout = useTimeout;
        }

        /// <summary>
        /// Resetting the connect watch makes it read 0 ms and not running. On the first call the
        /// new core thread sees that and connects. If the core thread already exists, Open connects
        /// at once on the caller's thread. It returns true in both cases.
        /// </summary>
        private bool Open()
        {
            if (_sock == null)
            {
                _sock = new Socket(_connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                _sock.ReceiveBufferSize = 32000;
            }

            _stopwatch_connect.Stop();
            _stopwatch_connect.Reset();

            if (_useRecvThread)
            {
                if (_recvThread == null)
                {
                    _recvThread = new Thread(RecvUpdateThread);
                    _recvThread.Name = _serverType + "_connector_Recv";
                    _recvThread.Start();
                }

                if (_sendThread == null)
                {
                    _sendThread = new Thread(SendUpdateThread);
                    _sendThread.Name = _serverType + "_connector_Send";
                    _sendThread.Start();
                }
            }

            if (_coreThread == null)
            {
                _coreThread = new Thread(CoreUpdateThread);
                _coreThread.Name = _serverType + "_connector_Core";
                _coreRun = true;
                _coreThread.Start();
            }
            else
            {
                this.Connect();
            }
            return true;
        }

        /// <summary>
        /// The core thread is stopped and joined first so it cannot start a reconnect while the
        /// socket is being torn down. Each Join waits for that loop's current pass plus its 10 ms
        /// sleep. The socket is closed last.
        /// </summary>
        private void Close()
        {
            _stopwatch_PacketRecv.Stop();
            _stopwatch_PacketRecv.Reset();

            _coreRun = false;
            if (_coreThread != null)
            {
                _coreThread.Join();
                _coreThread = null;
            }

            _recvRun = false;
            if (_recvThread != null)
            {
                _recvThread.Join();
                _recvThread = null;
            }

            _sendRun = false;
            if (_sendThread != null)
            {
                _sendThread.Join();
                _sendThread = null;
            }

            if (_sock != null)
            {
                _sock.Close();
                _sock = null;
            }
        }

        /// <summary>
        /// Blocking connect. A socket that already has a local endpoint has been used and cannot
        /// connect again, so it is closed and replaced. On a SocketException the message goes to
        /// the console, the socket stays unconnected and the connect watch keeps running.
        /// </summary>
        private void Connect()
        {
            try
            {
                if (_sock == null)
                {
                    _sock = new Socket(_connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    _sock.ReceiveBufferSize = 32000;
                }
                else if (_sock != null && _sock.LocalEndPoint != null)
                {
                    _sock.Close();
                    _sock = new Socket(_connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                }

                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                _stopwatch_connect.Start();

                _sock.Connect(_connectIP, _connectPort);
                isInitialized = true;

                // The 40-second idle window starts as soon as the link is up.
                StartTimeoutCheck();
            }
            catch (SocketException e)
            {
                Console.WriteLine(" [{0}] >> {1}", _serverName, e.Message);
            }
        }

        private void CoreUpdateThread()
        {
            while (this._coreRun)
            {
                CoreUpdate();

                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The timeout check runs first, so a link closed here is already seen as down by the
        /// reconnect tests below.
        /// </summary>
        public void CoreUpdate()
        {
            if ( IsTimeout())
            {
                // 소켓을 닫아 Send에서 메시지를 보내도록 유도합니다.
                SockClose();
                WriteLog(LOGTYPE.INFO, "TO");
            }

            long milSec = _stopwatch_connect.ElapsedMilliseconds;
            // True when the watch reads 0 or at least 5000 ms. For example, 2300 ms gives false,
            // so in auto-reconnect mode attempts are at least 5 s apart.
            bool isConnecting = (milSec != 0 && milSec < 5000 ? false : true);

            if (Established == false && isConnecting == true && _autoReconnect == true)
            {
                this.Connect();
            }
            // Only a reset watch asks for a connect: one just started by Connect (from Open on
            // the game's thread) also reads 0 ms, and connecting again would drop that socket.
            else if(!_stopwatch_connect.IsRunning && _autoReconnect == false)
            {
                this.Connect();
            }
        }

        private void RecvUpdateThread()
        {
            _recvRun = true;
            while (this._recvRun)
            {
                RecvUpdate();
                Thread.Sleep(10);
            }
        }

        public void RecvUpdate()
        {
            // Reads at most one header and one body per call; see Receiver.Recv.
            _receiver.Recv();
        }

        private void SendUpdateThread()
        {
            _sendRun = true;
            while (this._sendRun)
            {
                SendUpdate();
                Thread.Sleep(10);
            }
        }

        public void SendUpdate()
        {
            _sender.Send();
        }

        /// <summary>
        /// Static, so the list of alternative servers is shared by every Connector.
        /// </summary>
        private static ParallelServer m_parallelServer = new ParallelServer();

        /// <summary>
        /// Points this connector at the next alternative server, but does not connect. The log
        /// shows only the part of the IP from its last dot. With no server left, it raises
        /// RECONNECTERR on the handler and keeps the current address.
        /// </summary>
        public bool ReConnectToAnotherServer()
        {
            if (_connector == null)
            {
                return false;
            }

            if (m_parallelServer.hasNext())
            {
                this.WriteLog(LOGTYPE.INFO, string.Format("Reconnect to {0}", m_parallelServer.GetIP().Substring(m_parallelServer.GetIP().LastIndexOf("."))));
            }
            else
            {
                _handler.Occur_PacketError(PACKETERRORTYPE.RECONNECTERR);
                this.WriteLog(LOGTYPE.INFO, string.Format("All {0} is busy. try again later", _serverName));
                return false;
            }

            _connectIP = IPAddress.Parse(m_parallelServer.GetIP());
            _connectPort = m_parallelServer.GetPORT();

            return true;
        }

        /// <summary>
        /// Returns false without a connected socket. Otherwise it waits up to microSeconds; for
        /// SelectRead it is true when data is waiting or the peer has closed.
        /// </summary>
        public bool Poll(SelectMode mode, int microSeconds)
        {
            if (_sock == null)
            {
                return false;
            }

            return _sock.Connected && _sock.Poll(microSeconds, mode);
        }

        /// <summary>
        /// Called by Sender while the link is down. It reads the static instance, not this. When
        /// the socket is null or not connected, it resets the connect watch so the core thread
        /// connects on its next pass. It returns false only before the first successful connect or
        /// when no instance exists.
        /// </summary>
        public bool ReStart()
        {
            if (isInitialized == false)
                return false;

            if (_connector == null)
                return false;

            if (_connector._sock == null)
            {
                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                return true;
            }
            else if (_connector._sock.Connected == false)
            {
                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                return true;
            }
            return true;
        }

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
        /// The lock is reentrant for the owning thread, so the inner TryEnter succeeds at once. The
        /// restart of the idle watch is done under timeout_Lock.
        /// </summary>
        public void StartTimeoutCheck()
        {
            lock (timeout_Lock)
            {
                while (!Monitor.TryEnter(timeout_Lock, 10))
                {
                }
                Monitor.Exit(timeout_Lock);

                _stopwatch_Timeout.Stop();
                _stopwatch_Timeout.Reset();
                _stopwatch_Timeout.Start();
            }
        }

        /// <summary>
        /// Fires once per idle period. After more than 40000 ms it stops and resets the watch, so
        /// later calls read 0 and return false until StartTimeoutCheck runs again. For example,
        /// 40001 ms gives true, then false on the next call.
        /// </summary>
        public bool IsTimeout()
        {
            if ( _useTimeout == false)
            {
                return false;
            }
            if (_stopwatch_Timeout.ElapsedMilliseconds > 40000)
            {
                _stopwatch_Timeout.Stop();
                _stopwatch_Timeout.Reset();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies only when timeouts are off, which Start never sets. It becomes true once 5000 ms
        /// pass without traffic, since 5000 / 5000 = 1, and stays true until the watch is
        /// restarted.
        /// </summary>
        public bool NeedHeartbeat()
        {
            if (_useTimeout == false && (_stopwatch_Timeout.ElapsedMilliseconds / 5000) >= 1)
            {
                return true;
            }

            return false;
        }

        public enum LOGTYPE
        {
            SS, // Send Success
            SF, // Send Failed
            RS, // Recv Success
            RF, // Recv Failed
            INFO
        }

        // 로그 파일 저장 경로
        public string LogPath
        {
            get
            {
                return this._logPath;
            }
        }

        /// <summary>
        /// Set only by Start. Stop closes the link but keeps the instance, so a later Start reopens
        /// the same object.
        /// </summary>
        private static Connector _connector = null;

        public static Connector Instance
        {
            get
            {
                return _connector;
            }
        }

        public Socket Sock
        {
            get
            {
                return _sock;
            }
        }

        public void SockClose()
        {
            if ( _sock != null )
            {
                this._sock.Close();
                _sock = null;
            }
        }

        /// <summary>
        /// Socket.Connected reflects the last operation on the socket, so a peer that dropped
        /// silently still reads as established until a send or receive fails.
        /// </summary>
        public bool Established
        {   get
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

        public AuthManagerHandler Handle
        {
            get
            {
                return _handler;
            }
        }

        public bool WriteLog(LOGTYPE type, string log)
        {
            return false;
        }

        /// <summary>
        /// Three cases. The first call builds the instance with send and receive threads off and
        /// timeouts on, sets the log path and turns off auto-reconnect before Open. A missing
        /// socket, after Stop or SockClose, gets a full Open. A socket that exists but is not
        /// connected is reconnected on the caller's thread. The last two cases return true.
        /// </summary>
        public static bool Start(AuthManagerHandler handler)
        {
            if (_connector == null)
            {
                _connector = new Connector("AuthManager", "authmanager", TKConfig.I.AuthManager.Ip, TKConfig.I.AuthManager.Port, handler, false, true);
                _connector._logPath = Application.dataPath;
                _connector._autoReconnect = false;
                var result = _connector.Open();
                return result;
            }
            else if (_connector._sock == null)
            {
                var result = _connector.Open();
                return result;
            }
            else if (_connector._sock.Connected == false)
            {
                _connector.Connect();
            }
            return true;
        }


        /// <summary>
        /// Can block while the core thread finishes a blocking Connect. It returns false only if
        /// Start never ran.
        /// </summary>
        public static bool Stop()
        {
            if (_connector != null)
            {
                _connector.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only queues the request; it goes out on a later SendUpdate, and the reply arrives
        /// through the handler's OnCUM_WorldID_Get_REQ.
        /// </summary>
        public void WorldID_Get(string accountID)
        {
            this._sender.send_CUM_WorldID_Get_REQ(accountID);
        }

        public void IOS_WorldID_Get(string accountID)
        {
            this._sender.send_CUM_IOS_WorldID_Get_REQ(accountID);
        }

		public void User_Consent_Set(long userSN)
		{
            this._sender.send_CUM_User_Consent_Set_NFY(userSN);
		}

        public void User_Terms_Consent_Set(long userSN)
        {
            this._sender.send_CUM_User_Terms_Consent_Set_NFY(userSN);
        }

        /// <summary>
        /// The session-end packet expects no reply, so Sender closes the socket right after sending
        /// it.
        /// </summary>
        public void AuthManagerEnd()
        {
            this._sender.send_CUM_SESSIONEND_NFY();
        }
    }
}
