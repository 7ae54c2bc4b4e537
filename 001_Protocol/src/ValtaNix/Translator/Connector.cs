/*
 * Keeps one TCP connection to a translation server and drives it from up to three background
 * threads. The core thread reconnects and applies the idle timeout, while the send and receive
 * threads pump Sender's queue and Receiver's state machine every 10 ms; those two start only when
 * useRecvThread is set. Translate_Chat_3P2 and Translate_Message only queue requests; Sender
 * writes them once the socket is connected, and Receiver hands replies to the TranslatorHandler.
 * _stopwatch_connect paces connection attempts, and _stopwatch_Timeout measures the time since the
 * last connect, successful send or full received packet. Sender and Receiver reach back through
 * Sock, Poll, Established, the timeout methods, WriteLog and the static Instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ValtaNix.Translator
{
    public class Connector
    {
        /// <summary>
        /// Each loop runs while its flag is true; Close clears the flag and then joins the thread.
        /// </summary>
        private Thread _recvThread;
        private bool _recvRun;

        private Thread _sendThread;
        private bool _sendRun;

        private Thread _coreThread;
        private bool _coreRun;

        private string _serverName = string.Empty;
        private string _serverType = string.Empty;

        private IPAddress _connectIP;
        private int _connectPort;

        private AddressFamily _connectAddressFamily;

        private Socket _sock;
        Sender _sender;
        Receiver _receiver;

        TranslatorHandler _handler;

        /// <summary>
        /// A reading of zero happens only after a reset, which CoreUpdate treats as permission to
        /// connect at once; once Connect starts it, retries are held off for 5000 ms.
        /// </summary>
        private Stopwatch _stopwatch_connect = new Stopwatch();
        /// <summary>
        /// Runs from a send that expects a reply until Receiver finishes reading a whole packet.
        /// </summary>
        private Stopwatch _stopwatch_PacketRecv = new Stopwatch();
        /// <summary>
        /// Restarted by StartTimeoutCheck; IsTimeout compares its elapsed time against 40000 ms and
        /// NeedHeartbeat against 5000 ms.
        /// </summary>
        private Stopwatch _stopwatch_Timeout = new Stopwatch();
        private object timeout_Lock = new object();

        private int _notifySec;
        /// <summary>
        /// When true the 40 s idle timeout applies and heartbeats are never requested; when false
        /// it is the reverse.
        /// </summary>
        private bool _useTimeout = true;

        private string _logPath = string.Empty;

        /// <summary>
        /// When false, Open starts no send or receive thread, so sending and receiving happen only
        /// through the public SendUpdate and RecvUpdate.
        /// </summary>
        private bool _useRecvThread = true;

        private bool _autoReconnect = true;

        /// <summary>
        /// Set after a successful Connect and not cleared here; ReStart returns false until it is
        /// set.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Tag written in the second column of each line by WriteLog.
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
        /// A literal address is used as is. Otherwise the host name is resolved and the loop keeps
        /// the first IPv6 address, or the last address when none is IPv6; for example [v4 A, v6 B,
        /// v6 C] gives B and [v4 A, v4 D] gives D. If the lookup yields null, the constructor
        /// returns before the port, handler, Sender and Receiver are set.
        /// </summary>
        private Connector(string serverName, string serverType, string connectIP, int connectPort, TranslatorHandler handler, bool useRecvThread, bool useTimeout)
        {
            _recvRun = false;
            _sendRun = false;

            _serverName = serverName;
            _serverType = serverType;

            if (false == IPAddress.TryParse(connectIP, out _connectIP))
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(connectIP);
                if (null == hostEntry)
                    return;

                foreach (IPAddress address in hostEntry.AddressList)
                {
                    if (null != _connectIP && AddressFamily.InterNetworkV6 == _connectIP.AddressFamily)
                        continue;

                    _connectIP = address;
                }
            }

            _connectPort = connectPort;
            // Every socket made later uses this family, until ReConnectToAnotherServer changes
            // the address and its family.
            _connectAddressFamily = _connectIP.AddressFamily;

            _handler = handler;

            _sender = new Sender(this, serverName, serverType, _handler);
            _receiver = new Receiver(this);

            _useRecvThread = useRecvThread;
            _useTimeout = useTimeout;
        }

        /// <summary>
        /// Shared by every instance; ReConnectToAnotherServer asks it for the next address and
        /// port.
        /// </summary>
        static NNetCs.ParallelServer m_parallelServer = new NNetCs.ParallelServer();

        /// <summary>
        /// Only queues the request, as type CHAT with "noData" as its param.
        /// </summary>
        public void Translate_Chat_3P2(int chatIndex, string message, int unityLangCode)
        {
            _sender.send_CN_3P2_TRANSLATE_CHAT_REQ(chatIndex, message, unityLangCode, PROTOCOL.TRANSLATETYPE.CHAT, "noData");
        }

        /// <summary>
        /// Queues the request with chatIndex -1 and the caller's type and param.
        /// </summary>
        public void Translate_Message(string message, int unityLangCode, PROTOCOL.TRANSLATETYPE type, string param = "noData")
        {
            _sender.send_CN_3P2_TRANSLATE_CHAT_REQ(-1, message, unityLangCode, type, param);
        }

        public Socket Sock
        {
            get { return _sock; }
        }

        /// <summary>
        /// With the socket nulled, Established turns false, so CoreUpdate reconnects once 5000 ms
        /// have passed since the last attempt began.
        /// </summary>
        public void SockClose()
        {
            if (null != _sock)
            {
                _sock.Close();
                _sock = null;
            }
        }

        //소켓의 연결 상태
        public bool Established
        {
            get
            {
                if (null == _sock)
                    return false;

                return _sock.Connected;
            }
        }

        public string ExecArgs { get; set; }

        public TranslatorHandler Handle
        {
            get
            {
                return _handler;
            }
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
        /// Restarts the idle stopwatch from zero under timeout_Lock. It is called after a connect,
        /// a completed send and each full received packet, so the 40 s window counts from the
        /// latest of these.
        /// </summary>
        public void StartTimeoutCheck()
        {
            lock (timeout_Lock)
            {
                while (!System.Threading.Monitor.TryEnter(timeout_Lock, 10)) ;
                System.Threading.Monitor.Exit(timeout_Lock);

                _stopwatch_Timeout.Stop();
                _stopwatch_Timeout.Reset();
                _stopwatch_Timeout.Start();
            }
        }

        /// <summary>
        /// Reports an idle connection once: past 40000 ms the stopwatch is stopped and reset, so
        /// later calls read 0 and return false until StartTimeoutCheck runs again.
        /// </summary>
        public bool IsTimeout()
        {
            if (!_useTimeout)
                return false;

            if (_stopwatch_Timeout.ElapsedMilliseconds > 40000)
            {
                _stopwatch_Timeout.Stop();
                _stopwatch_Timeout.Reset();
                return true;
            }
            return false;
        }

        /// <summary>
        /// True once 5000 ms or more have passed: 4999/5000 is 0 and gives false, while 5000/5000
        /// is 1 and gives true. It stays true until a completed send restarts the stopwatch.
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

        public string LogPath
        {
            get { return _logPath; }
        }

        private static Connector _connector;
        public static Connector Instance
        {
            get { return _connector; }
        }

        /// <summary>
        /// Resetting _stopwatch_connect to zero lets the next CoreUpdate connect at once. Threads
        /// are created only when their field is null, so repeated calls start no duplicates; when
        /// the core thread already exists, the connection is attempted here directly.
        /// </summary>
        private bool Open()
        {
            if (null == _sock)
            {
                _sock = new Socket(this._connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                //RecvBufferSize 설정
                _sock.ReceiveBufferSize = 32000;
            }

            _stopwatch_connect.Stop();
            _stopwatch_connect.Reset();

            if (_useRecvThread)
            {
                if (null == _recvThread)
                {
                    _recvThread = new Thread(new ThreadStart(this.RecvUpdateThread));
                    _recvThread.Name = _serverType + "_connector_Recv";
                    _recvThread.Start();
                }
                if (null == _sendThread)
                {
                    _sendThread = new Thread(new ThreadStart(this.SendUpdateThread));
                    _sendThread.Name = _serverType + "_connector_Send";
                    _sendThread.Start();
                }
            }
            if (null == _coreThread)
            {
                _coreThread = new Thread(new ThreadStart(this.CoreUpdateThread));
                _coreThread.Name = _serverType + "_connector_Core";
                _coreThread.Start();
            }
            else
            {
                Connect();
            }

            return true;
        }

        /// <summary>
        /// Each loop flag is cleared before its Join because a loop only exits after it sees the
        /// flag false. The socket is closed last, after the threads that use it have stopped.
        /// </summary>
        private void Close()
        {
            _stopwatch_PacketRecv.Stop();
            _stopwatch_PacketRecv.Reset();

            this._coreRun = false;
            if (null != _coreThread)
            {
                _coreThread.Join();
                _coreThread = null;
            }

            this._recvRun = false;
            if (null != _recvThread)
            {
                _recvThread.Join();
                _recvThread = null;
            }

            this._sendRun = false;
            if (null != _sendThread)
            {
                _sendThread.Join();
                _sendThread = null;
            }

            if (null != _sock)
            {
                _sock.Close();
                _sock = null;
            }
        }

        /// <summary>
        /// A socket that already has a local endpoint is closed and replaced before connecting. The
        /// connect stopwatch starts before the blocking attempt, so a failed attempt still spaces
        /// the next one 5000 ms later; a SocketException is only printed to the console.
        /// </summary>
        private void Connect()
        {
            try
            {
                if (null == _sock)
                {
                    _sock = new Socket(this._connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    //RecvBufferSize 설정
                    _sock.ReceiveBufferSize = 32000;
                }
                else if (null != _sock && null != _sock.LocalEndPoint)
                {
                    _sock.Close();
                    _sock = new Socket(this._connectAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                }

                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                _stopwatch_connect.Start();

                _sock.Connect(_connectIP, _connectPort);

                isInitialized = true;

                StartTimeoutCheck();
            }
            catch (SocketException sce)
            {
                Console.WriteLine(" [{0}] >> {1}", _serverName, sce.Message);
            }
        }

        /// <summary>
        /// Calls CoreUpdate every 10 ms until Close clears _coreRun; the receive and send loops
        /// below work the same way with their own flags.
        /// </summary>
        private void CoreUpdateThread()
        {
            _coreRun = true;
            while(_coreRun)
            {
                CoreUpdate();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// elapsedSeconds holds milliseconds. A reading of 0 means the stopwatch was reset, as by
        /// Open or ReStart, and allows an immediate attempt; otherwise a disconnected socket is
        /// retried at the first pass at or after 5000 ms from the last attempt's start. With
        /// _autoReconnect off, only a reset stopwatch leads to Connect.
        /// </summary>
        public void CoreUpdate()
        {
            // A timeout drops the socket, so the reconnect check below sees Established as false.
            if (IsTimeout())
            {
                SockClose();
                WriteLog(Connector.LOGTYPE.INFO, "TO");
            }

            long elapsedSeconds = _stopwatch_connect.ElapsedMilliseconds;

            bool elapsed = (elapsedSeconds == 0 || elapsedSeconds >= 5000) ? true : false;

            if (!Established && elapsed && _autoReconnect)
            {
                Connect();
            }
            else if (elapsedSeconds == 0 && !_autoReconnect)
            {
                Connect();
            }

        }

        private void RecvUpdateThread()
        {
            _recvRun = true;
            while(_recvRun)
            {
                RecvUpdate();
                Thread.Sleep(10);
            }
        }

        public void RecvUpdate()
        {
            _receiver.Recv();
        }

        private void SendUpdateThread()
        {
            _sendRun = true;
            while (_sendRun)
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
        /// Only switches the stored target; the next Connect uses the new address, family and port.
        /// The log keeps just the part of the address from its last '.' onward. When no further
        /// server is left, RECONNECTERR goes to the handler and the target is left unchanged.
        /// </summary>
        public bool ReConnectToAnotherServer()
        {
            if (null == _connector)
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

            _connectIP = IPAddress.Parse(m_parallelServer.GetIP());
            _connectAddressFamily = _connectIP.AddressFamily;
            _connectPort = m_parallelServer.GetPORT();

            return true;
        }

        /// <summary>
        /// False when there is no socket or it is not connected; otherwise it is Socket.Poll with
        /// the given wait in microseconds.
        /// </summary>
        public bool Poll(SelectMode mode, int microSeconds)
        {
            if (null == _sock)
                return false;

            return (_sock.Connected && _sock.Poll(microSeconds, mode));
        }

        /// <summary>
        /// Returns false before the first successful connect or without an instance. When the
        /// instance's socket is missing or disconnected, it resets the connect stopwatch so
        /// CoreUpdate connects on its next pass. Past the two guards it returns true in every case.
        /// </summary>
        public bool ReStart()
        {
            if (isInitialized == false)
                return false;
            
            if (null == _connector)
                return false;

            if(null == _connector._sock)
            {
                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                return true;
            }
            else if(_connector._sock.Connected == false)
            {
                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                return true;
            }
            return true;
        }

        /// <summary>
        /// Appends one tab-separated line (local time, tag, text) to "&lt;serverType&gt;log.txt" in
        /// the instance's LogPath, opening and closing the file on each call. Returns false when
        /// that directory does not exist or any step throws.
        /// </summary>
        public bool WriteLog(LOGTYPE type, string log)
        {
            try
            {
                if (!Directory.Exists(_connector.LogPath))
                    return false;
                using (StreamWriter _writer = new StreamWriter(Path.Combine(_connector.LogPath, string.Format("{0}log.txt", _serverType)), true, Encoding.UTF8))
                {
                    _writer.Write("{0}\t{1}\t{2}\r\n", DateTime.Now, type, log);
                    _writer.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shuts down the static instance's threads and socket; returns false when there is no
        /// instance.
        /// </summary>
        public static bool Stop()
        {
            if (null != _connector)
            {
                _connector.Close();
                return true;
            }
            return false;
        }
    }
}
