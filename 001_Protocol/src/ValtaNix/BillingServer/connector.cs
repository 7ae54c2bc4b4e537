/*
 * Client connection to the billing server, run as a single static instance that Start creates. The
 * constructor resolves the address and builds a Sender for outgoing requests and a Receiver for
 * incoming packets; both reach back into this object for the socket, the handler and logging. Open
 * creates the socket and starts a core thread that checks the 40-second idle timeout and
 * reconnects every 10 ms. Receive and send threads start only when useRecvThread is set; otherwise
 * RecvUpdate and SendUpdate must be called from outside. The request methods only forward their
 * arguments to the Sender. Stop joins the threads and closes the socket, and Release drops the
 * instance.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace ValtaNix.BillingServer
{
    public class Connector
    {
        /// <summary>
        /// Tags written by WriteLog: RS marks a dispatched received packet, and INFO marks timeout
        /// and reconnect messages.
        /// </summary>
        public enum LOGTYPE { SS = 0, SF = 1, RS = 2, RF = 3, INFO = 4 }

        private Thread _recvThread = null;
        /// <summary>
        /// Loop flags for the worker threads. Each thread sets its own flag to true when it starts,
        /// and Close clears it so the loop ends before Join.
        /// </summary>
        private bool _recvRun = false;

        private Thread _sendThread = null;
        private bool _sendRun = false;

        private Thread _coreThread = null;
        private bool _coreRun = false;

        private string _serverName = string.Empty;
        private string _serverType = string.Empty;

        private IPAddress _connectIP = null;
        private int _connectPort = 0;
        private Socket _sock = null;

        /// <summary>
        /// Time since the last connect attempt. CoreUpdate allows a retry only when this reads zero
        /// or at least 5 seconds.
        /// </summary>
        private Stopwatch _stopwatch_connect = new Stopwatch();
        /// <summary>
        /// Started by StartPacketRecvCheck, stopped after each complete received packet, and reset
        /// by Close.
        /// </summary>
        private Stopwatch _stopwatch_PacketRecv = new Stopwatch();
        /// <summary>
        /// Time since the last connect or the last complete packet; IsTimeout compares it with 40
        /// seconds.
        /// </summary>
        private Stopwatch _stopwatch_Timeout = new Stopwatch();

        /// <summary>
        /// Serializes restarts of _stopwatch_Timeout, which both the connect path and the receive
        /// path trigger.
        /// </summary>
        private object timeout_Lock = new object();
		private bool _useTimeout = true;     

        private Sender _sender = null;

        public string ExecArgs { get; set; }

        /// <summary>
        /// Shared across all instances; ReConnectToAnotherServer takes the next server address and
        /// port from it.
        /// </summary>
        private static NNetCs.ParallelServer m_parallelServer = new NNetCs.ParallelServer();

        /// <summary>
        /// Directory for the log file. WriteLog writes nothing unless it exists, and Start sets it
        /// to the application data path.
        /// </summary>
        private string _logPath = string.Empty;

        private bool _useRecvThread = true;

        private AddressFamily _connectAddressFamily = AddressFamily.InterNetwork;
        private Receiver _receiver = null;
        private BillingServerHandler _handler = null;

        private int _notifySec;
        /// <summary>
        /// When false, as Start sets it, CoreUpdate connects only while the connect stopwatch reads
        /// zero.
        /// </summary>
        private bool _autoReconnect = true;

        /// <summary>
        /// Becomes true after the first successful Connect; until then ReStart returns false.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// Private, so instances come only from Start. useRecvThread decides whether Open starts
        /// its own receive and send threads, and useTimeout false makes IsTimeout always return
        /// false.
        /// </summary>
        private Connector(string serverName, string serverType, string connectIP, int connectPort, BillingServerHandler handler, bool useRecvThread, bool useTimeout)
        {//기본 생성자 private로 설정
            _recvRun = false;
            _sendRun = false;

            _serverName = serverName;
            _serverType = serverType;

			// A literal address is used as is. Otherwise the host is resolved and the first listed
			// address is taken, then any later IPv4 address replaces it, while later IPv6 entries
			// are skipped.
			if (!IPAddress.TryParse(connectIP, out _connectIP))
			{
				IPHostEntry ipHostEntry = Dns.GetHostEntry(connectIP);
				// A null host entry returns here, before the port, handler, sender and receiver
				// are set.
				if (ipHostEntry == null) return;

				foreach (IPAddress ip in ipHostEntry.AddressList)
				{
                    // Example: entries IPv6 A, IPv4 B, IPv6 C end with B. A is taken first, B
                    // replaces it, and C is skipped.
                    if (_connectIP != null && ip.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        continue;
					}
                   	_connectIP = ip;
				}
			}
            _connectPort = connectPort;
            // Sockets are later created with this family, so it follows whichever address was
            // chosen above.
            _connectAddressFamily = _connectIP.AddressFamily;
			
            _handler = handler;

            // The Sender gets this connector and the handler; the Receiver reads the socket and
            // handler through this connector's properties.
            _sender = new Sender(this, serverName, serverType, _handler);
            _receiver = new Receiver(this);

            _useRecvThread = useRecvThread;

            _useTimeout = useTimeout;
        }

        /// <summary>
        /// Like the request methods below, this only forwards to the Sender. Sending happens when
        /// Sender.Send runs through SendUpdate.
        /// </summary>
        public void Invetory_REQ(
            string ID
            , long UserSN
            , string ServerIdentify
            , string OTPKEY
            , string StoreName
            , string ItemID
            , int type
            , int value
            , string PurchasedData
            , string Signature)
        {
            _sender.send_CB_Invetory_REQ(ID, UserSN, ServerIdentify, OTPKEY, StoreName, ItemID, type, value, PurchasedData, Signature);
        }

        public void Verified_REQ(
            string ID
            , long UserSN
            , string ServerIdentify
            , string OTPKEY
            , string storeName
            , string itemID
            , int type
            , int value
            , string PurchasedData
            , string Signature
            , string FacTradeSeq)
        {
            _sender.send_CB_Verified_REQ(ID, UserSN, ServerIdentify, OTPKEY, storeName, itemID, type, value, PurchasedData, Signature, FacTradeSeq);
        }

        public void GetOTPKey_REQ(
                                 int Billingtype
                                 , string ID
                                 , long UserSN
                                 , string ID_Target
                                 , long TargetSN
                                 , string StoreName
                                 , string ItemID)
        {
            _sender.send_CB_GetOTPKey_REQ(Billingtype, ID, UserSN, ID_Target, TargetSN, StoreName, ItemID);
        }

        public void GetPublicKey(string StoreName)
        {
            _sender.send_CB_GetPublicKey_REQ(StoreName);
        }

        public void SetParam1(string orderID, int param1)
        {
            _sender.send_CB_PARAM1_SET_NFY(orderID, param1);
        }

        public void GetMyCardBillingAuthCode(string ID
                                             , long SN
                                             , string ServerIdentify
                                             , string OTPKEY
                                             , string StoreName
                                             , string ItemID
                                             , int type
                                             , int value
                                             , string ProductName
                                             , int SandBoxMode
                                             , long PriceTW
             )
        {
            UnityEngine.Debug.Log("Connecter.GetMyCardBillingAuthCode()");

            _sender.send_CB_MYCARD_BILLING_AUTH_REQ(ID, SN, ServerIdentify, OTPKEY, StoreName, ItemID, type, value, ProductName, SandBoxMode, PriceTW);
        }

        public void MyCardVerified_REQ(
                                        long SN
                                        , string TradeSeq
                                        , string AuthCode
             )
        {
            _sender.send_CB_MYCARD_BILLING_RESULT_VERIFY_REQ(SN, TradeSeq, AuthCode);
        }

        public void OFF_NFY()
        {
            _sender.send_CB_OFF_NFY();
        }

        public void LOG_NFY(
            string HashID,
            long SN,
            string serverID,
            string storeName,
            string itemID,
            int code,
            string msg)
        {
            _sender.send_CB_LOG_NFY(HashID, SN, serverID, storeName, itemID, code, msg);
        }

        public void PROMO_NFY(string HashID,
                              long SN,
                              string serverID,
                              string storeName,
                              string itemID,
                              int type,
                              int value,
                              string PurchasedData,
                              string Signature
         )
        {
            _sender.send_CB_PROMO_NFY(HashID, SN, serverID, storeName, itemID, type, value, PurchasedData, Signature);
        }

        public void TEST()
        {
            _sender.send_SU_TEST_REQ();
        }

        public Socket Sock
        {
            get
            {
                return _sock;
            }
        }

        /// <summary>
        /// CoreUpdate calls this on timeout. Afterwards Established is false and Start treats the
        /// connector as needing Open.
        /// </summary>
        public void SockClose()
        {
            if (_sock != null)
            {
                _sock.Close();
                _sock = null;
            }
        }

        public bool Established
        {
            get
            {
                // A missing socket counts as not established.
                if (_sock == null) return false;
                return _sock.Connected;
            }
        }

        public BillingServerHandler Handle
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

        public void StartTimeoutCheck()
        {
            // Restarts the idle timer from zero; it runs after each successful Connect and after
            // each complete received packet.
            lock (timeout_Lock)
            {
                while (!System.Threading.Monitor.TryEnter(timeout_Lock, 10)) ;

                // This thread already holds the lock, so the TryEnter loop above succeeds at once
                // as a reentrant entry, and this Exit releases only that extra entry.
                System.Threading.Monitor.Exit(timeout_Lock);

                _stopwatch_Timeout.Stop();
                _stopwatch_Timeout.Reset();
                _stopwatch_Timeout.Start();
            }           
        }       

        public bool IsTimeout()
        {
			if (!_useTimeout)
				return false;

            // A timeout means more than 40,000 ms without a restart. The stopwatch is then reset
            // and left stopped, so it reads false until StartTimeoutCheck runs again.
            if (_stopwatch_Timeout.ElapsedMilliseconds > 40000)
            {
                _stopwatch_Timeout.Stop();
                _stopwatch_Timeout.Reset();
                return true;
            }

            return false;
        }

        public string LogPath
        {
            get { return _logPath; }
        }

        /// <summary>
        /// Null until Start runs, and null again after Release.
        /// </summary>
        public static Connector Instance
        {
            get
            {
                return _connector;
            }
        }

        //인스턴스
        private static Connector _connector = null;

        //소켓과 쓰레드를 준비하고 실행
        private bool Open()
        {
            // An existing socket is reused; a new one gets a 32,000-byte receive buffer.
            if (_sock == null)
            {
                _sock = new Socket(_connectAddressFamily, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                _sock.ReceiveBufferSize = 32000;
            }

            // A stopped and reset stopwatch reads zero, which CoreUpdate treats as no attempt yet,
            // so the next core tick may connect at once.
            _stopwatch_connect.Stop();
            _stopwatch_connect.Reset();

            // Start passes false here, so no receive or send threads exist and the caller must
            // drive RecvUpdate and SendUpdate.
            if (_useRecvThread)
            {
                if (_recvThread == null)
                {
                    _recvThread = new Thread(new ThreadStart(RecvUpdateThread));
                    _recvThread.Name = _serverType + "_connector_Recv";
                    _recvThread.Start();
                }

                if (_sendThread == null)
                {
                    _sendThread = new Thread(new ThreadStart(SendUpdateThread));
                    _sendThread.Name = _serverType + "_connector_Send";
                    _sendThread.Start();
                }
            }                      

            // The first Open leaves connecting to the core thread's loop. A later Open, with the
            // thread already running, connects directly.
            if (_coreThread == null)
            {
                _coreThread = new Thread(new ThreadStart(CoreUpdateThread));
                _coreThread.Name = _serverType + "_connector_Core";                               
                _coreThread.Start();
            }
            else
            {
                Connect();
            }

            // Returns true on every path.
            return true;
        }

        //Connector프로그램을 종료하기 위해 루프를 종료하고 쓰레드에 합류
        private void Close()
        {
            // The core thread is stopped and joined first, so it cannot reconnect while the other
            // threads are joined and the socket is closed.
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

        private void Connect()
        {
            try
            {
                // A socket that has a local endpoint has been used already, so it is closed and
                // replaced by a new one before connecting.
                if (_sock == null)
                {
                    _sock = new Socket(_connectAddressFamily, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                    _sock.ReceiveBufferSize = 32000;
                }
                else if (_sock != null && _sock.LocalEndPoint != null)
                {
                    _sock.Close();
                    _sock = new Socket(_connectAddressFamily, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);
                }

                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                // Started before the attempt, so the 5-second retry wait counts from here whether
                // or not the connect succeeds.
                _stopwatch_connect.Start();

                // A blocking connect. A SocketException is written to the console and leaves
                // isInitialized and the idle timer unchanged.
                _sock.Connect(_connectIP, _connectPort);

                isInitialized = true;

                StartTimeoutCheck();
            }
            catch (SocketException socketError)
            {
                Console.WriteLine(" [{0}] >> {1}", _serverName, socketError.Message);
            }
        }

        private void CoreUpdateThread()
        {
            _coreRun = true;
            while (_coreRun == true)
            {
                CoreUpdate();

                System.Threading.Thread.Sleep(10);
            }
        }

        public void CoreUpdate()
        {
            // A timeout closes the socket, so Established is false below and the reconnect rules
            // decide what happens next.
            if (IsTimeout())
            {
                //디버그 레벨에서 남길로그
                SockClose();

                WriteLog(LOGTYPE.INFO, "TO");
            }

            bool runConnectRetry = false;
            // 아직 연결을 시도하지 않았거나 마지막 시도 후 5초가 지났다면 재연결 허용
            Int64 currTime = 0;
            currTime=_stopwatch_connect.ElapsedMilliseconds;
            // Examples: a reading of 0 ms (never tried, or reset) or of 5000 ms and more allows a
            // retry, but 1200 ms does not.
            if ( currTime != 0 && currTime < 5000)
                runConnectRetry = false;
            else
                runConnectRetry = true;

            //처음에는 재시작함
            if (!Established && runConnectRetry && _autoReconnect)
            {
                //5초 마다 재시작
                Connect();
            }
            else if(currTime==0 && !_autoReconnect)
            {
                // With auto-reconnect off, this is the only connect path. It runs whenever the
                // connect stopwatch reads zero, even while connected, and Connect restarts the
                // stopwatch, so it fires once after each reset by Open or ReStart.
                Connect();
            }
        }

        private void RecvUpdateThread()
        {
            _recvRun = true;
            while (_recvRun == true)
            {
                RecvUpdate();

                System.Threading.Thread.Sleep(10);
            }
        }

        public void RecvUpdate()
        {
            _receiver.Recv();
        }

        private void SendUpdateThread()
        {
            _sendRun = true;
            while (_sendRun == true)
            {
                SendUpdate();

                System.Threading.Thread.Sleep(10);
            }
        }

        public void SendUpdate()
        {
            _sender.Send();
        }

        public bool ReConnectToAnotherServer()
        {
            if (_connector == null) return false;

            // The log line shows only the part of the next server's IP from its last dot onward.
            if (m_parallelServer.hasNext())
            {
                WriteLog(LOGTYPE.INFO, string.Format("Reconnect to {0}",
                    m_parallelServer.GetIP().Substring(m_parallelServer.GetIP().LastIndexOf("."))));
            }
            else
            {
                // The handler gets RECONNECTERR when the list has no next server, and the stored
                // address stays unchanged.
                _handler.Occur_PacketError(PROTOCOL.PACKETERRORTYPE.RECONNECTERR);

                WriteLog(LOGTYPE.INFO, string.Format("All {0} is busy. try again later",
                    _serverName));

                return false;
            }

            // The new address and port take effect only at the next Connect; nothing reconnects
            // here.
            _connectIP = System.Net.IPAddress.Parse(m_parallelServer.GetIP());
            _connectPort = m_parallelServer.GetPORT();

            return true;
        }

        public bool Poll(SelectMode mode, int microSeconds)
        {
            if (_sock == null)
                return false;

            // False whenever the socket is not connected, so the Receiver skips reading.
            return (_sock.Connected && _sock.Poll(microSeconds, mode)) ? true : false;
        }

        public bool ReStart()
        {
            // Returns false before any successful connect or with no instance. Otherwise, if the
            // socket is missing or disconnected, it clears the connect stopwatch so that
            // CoreUpdate's zero-reading branch connects again.
            if (!isInitialized)
            {
                return false;
            }
            if (_connector == null)
                return false;
            if (_connector._sock == null)
            {
                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();
                return true;
            }

            if (_connector._sock.Connected == false)
            {
                _stopwatch_connect.Stop();
                _stopwatch_connect.Reset();

                return true;
            }
            return true;
        }

        //로그를 기록
        public bool WriteLog(LOGTYPE type, string log)
        {
            try
            {
                // The path is read through the static instance. A null instance throws inside the
                // try, and both that and a missing directory give false.
                if (!System.IO.Directory.Exists(_connector.LogPath))
                    return false;

                // Appends one tab-separated line of timestamp, type and text in UTF-8, for example
                // to billinglog.txt for the connector that Start builds.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
                System.IO.Path.Combine(_connector.LogPath, string.Format("{0}log.txt", _serverType)), true, System.Text.Encoding.UTF8))
                {
                    sw.Write("{0}\t{1}\t{2}\r\n", System.DateTime.Now, type, log);
                    sw.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        //Connector프로그램을 실행/중지
        public static bool Start(BillingServerHandler handler)
        {
            // The first call builds the instance from TKConfig with no receive or send threads,
            // timeouts on, logs under the application data path and auto-reconnect off, then opens
            // it. Later calls reopen a dropped socket or reconnect a disconnected one, and leave a
            // connected socket as it is.
            if (_connector == null)
            {
                UnityEngine.Debug.Log("BillingServer Connect Start >>> TKConfig.I.BillingServer.Ip == " + TKConfig.I.BillingServer.Ip + " TKConfig.I.BillingServer.Port == " + TKConfig.I.BillingServer.Port);
				_connector = new Connector("BillingServer", "billing", TKConfig.I.BillingServer.Ip, TKConfig.I.BillingServer.Port, handler, false, true);

                _connector._logPath = UnityEngine.Application.dataPath;
                _connector._autoReconnect = false;

                if (_connector.Open() == false)
                {
                    return false;
                }
            }
            else if (_connector._sock == null)
            {
                if (_connector.Open() == false)
                {
                    return false;
                }
            }
            else if(_connector._sock.Connected==false)
            {
                _connector.Connect();
            }

            return true;
        }

        public static bool Stop()
        {
            if (_connector != null)
            {
                // Close joins the threads, so Stop blocks until their loops end. The instance
                // stays set, and a later Start reopens it.
                _connector.Close();
                return true;
            }

            return false;
        }

        public static void Release()
        {
            if (_connector != null)
            {
                // Only clears the static reference and closes nothing, so Stop must run first to
                // end the threads and close the socket.
                _connector = null;
            }
        }
    }
}
