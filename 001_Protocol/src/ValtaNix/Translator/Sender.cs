/*
 * Queues outgoing packets and writes them one at a time to the Connector's socket from repeated
 * Send calls. A dequeued packet is kept as the last one sent and marked busy until a write
 * succeeds. While connected, a failed write is repeated on each pass. While disconnected with work
 * pending, the Connector is restarted up to five times about a second apart, then the code moves
 * to another server or, with none left, discards the queue. Each packet goes out as a 5-byte
 * header, whose Size counts itself, followed by the serialized body.
 */
using System;
using System.Net.Sockets;
using System.IO;
using ValtaNix.Translator.PROTOCOL;
using ValtaNix.Net.Serialization;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace ValtaNix.Translator
{
    internal class Sender
    {
        Connector _parent;

        //서버간 연결 및 로그 출력 용도
        string _serverName;
        string _serverType;
        string _serverKey;

        class StatsInfo
        {
            DateTime _last;

            public StatsInfo()
            {
                _last = DateTime.Now;

                inPackets = 0;
                outPackets = 0;
                dispatched = 0;
                processed = 0;
            }

            public int inPackets;
            public int outPackets;
            public int dispatched;
            public int processed;

            /// <summary>
            /// Ticks are 100 ns, so this is 1 divided by the seconds since construction: after 2 s
            /// it is 10,000,000 / 20,000,000 = 0.5.
            /// </summary>
            public double Delta
            {
                get
                {
                    TimeSpan ts = DateTime.Now - _last;
                    return 10000000.0 / ts.Ticks;
                }
            }
        };
        StatsInfo _lastStats;

        TranslatorHandler _handler;

        /// <summary>
        /// False while a dequeued packet has not gone out; this keeps the reconnect path in Send
        /// active even when the queue is empty.
        /// </summary>
        bool _isFinish = true;

        public struct PacketQueueInstance
        {
            public COMMAND command;
            public Object packet;

            public PacketQueueInstance(COMMAND _command, Object _packet)
            {
                this.command = _command;
                this.packet = _packet;
            }
        }
        /// <summary>
        /// Synchronized so requests can be queued from other threads while the send thread
        /// dequeues.
        /// </summary>
        Queue packetQueue = Queue.Synchronized(new Queue());

        /// <summary>
        /// Recorded by __send so ReSend can repeat the packet after a failed write.
        /// </summary>
        Object lastSendPacket;
        COMMAND lastSendcommand;

        Thread _thread;
        bool _isRun;

        /// <summary>
        /// Set from dequeue until __send writes the packet or drops it; together with _isFinish, it
        /// tells Send whether to resend or take the next packet.
        /// </summary>
        bool _isBusy;

        /// <summary>
        /// Restart attempts allowed before switching server; retryCount returns to 0 whenever the
        /// socket is connected.
        /// </summary>
        readonly int retryCountMax = 5;
        int retryCount = 0;
        string errorMessage = string.Empty;

        /// <summary>
        /// Commands that expect no reply; SetNotReturnPacketList adds none, so every sent command
        /// starts the reply check.
        /// </summary>
        List<COMMAND> NotReturnPacketList = new List<COMMAND>();

        Stopwatch _stopwatch_Restart = new Stopwatch();

        public Sender(Connector parent, string serverName, string serverType, TranslatorHandler handler)
        {
            _parent = parent;

            _serverName = serverName.ToLower();
            _serverType = serverType.ToLower();
            _serverKey = string.Empty;
            _lastStats = new StatsInfo();

            _handler = handler;

            _stopwatch_Restart.Stop();
            _stopwatch_Restart.Reset();

            SetNotReturnPacketList();
        }

        public string ServerKey
        {
            set
            {
                _serverKey = value;
            }
            get
            {
                return _serverKey;
            }
        }

        /// <summary>
        /// Peak working set of the process, in KiB.
        /// </summary>
        int UsedMemory
        {
            get { return (int)(Process.GetCurrentProcess().PeakWorkingSet64 / 1024); }
        }

        /// <summary>
        /// With the socket connected, the retry state is cleared, and then either the next packet
        /// is sent or the unfinished one is sent again. Without a connection and with work pending,
        /// the first pass restarts at once and later passes restart every second. Attempts at about
        /// 0, 1, 2, 3 and 4 s bring retryCount to 5, and the pass after that logs the failure and
        /// switches server or clears the queue and busy state.
        /// </summary>
        public void Send()
        {
            if (true == _parent.Established)
            {
                _stopwatch_Restart.Stop();
                _stopwatch_Restart.Reset();
                retryCount = 0;
                if (_isBusy == false)
                {
                    if(packetQueue.Count > 0)
                    {
                        _isBusy = true;
                        _isFinish = false;
                        PacketQueueInstance _packetInstance = (PacketQueueInstance)packetQueue.Dequeue();
                        __send(_packetInstance.command, _packetInstance.packet);
                    }
                }
                else if (_isBusy == true && _isFinish == false)
                {
                    ReSend();
                }
            }
            else if(packetQueue.Count > 0 || _isFinish == false)
            {
                if(_stopwatch_Restart.ElapsedMilliseconds == 0 && retryCount < retryCountMax)
                {
                    _stopwatch_Restart.Start();
                    retryCount++;
                    Connector.Instance.ReStart();
                }
                else if(retryCount == retryCountMax)
                {
                    _stopwatch_Restart.Stop();
                    _stopwatch_Restart.Reset();
                    _parent.WriteLog(Connector.LOGTYPE.SF, string.Format("{0}", (UInt16)lastSendcommand));
                    _parent.WriteLog(Connector.LOGTYPE.SF, errorMessage);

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

                    retryCount = 0;
                }
                else
                {
                    if (_stopwatch_Restart.ElapsedMilliseconds / 1000 >= 1)
                    {
                        _stopwatch_Restart.Stop();
                        _stopwatch_Restart.Reset();
                        _stopwatch_Restart.Start();
                        retryCount++;
                        Connector.Instance.ReStart();
                    }
                }
            }

            // A heartbeat is queued only into an empty queue; a completed send restarts the
            // timeout stopwatch, which makes NeedHeartbeat false again.
            if(packetQueue.Count == 0 && _parent.NeedHeartbeat())
            {
                Heartbeat_NFY heartbeatNfy = new Heartbeat_NFY();
                packetQueue.Enqueue(new PacketQueueInstance(COMMAND.Heartbeat_NFY, heartbeatNfy));
            }
        }

        //메시지 전송
        public void send_CN_3P2_TRANSLATE_CHAT_REQ(int chatIndex, string message, int unityLangCode, PROTOCOL.TRANSLATETYPE translateType, string param)
        {
            PROTOCOL.CN_3P2_TRANSLATE_CHAT_REQ reqPacket = new PROTOCOL.CN_3P2_TRANSLATE_CHAT_REQ();
            reqPacket.chatIndex = chatIndex;
            reqPacket.message = message;
            reqPacket.unityLangCode = unityLangCode;
            reqPacket.translateType = (int)translateType;
            reqPacket.param = param;

            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CN_3P2_TRANSLATE_CHAT_REQ, reqPacket));
        }

        /// <summary>
        /// Repeats the last packet, serializing it again from the kept object.
        /// </summary>
        public void ReSend()
        {
            __send(lastSendcommand, lastSendPacket);
        }

        void SetNotReturnPacketList()
        {
        }

        /// <summary>
        /// The last packet is recorded before anything else. Only commands strictly between 8000
        /// and 10000 are framed and sent; others return at once.
        /// </summary>
        void __send(COMMAND command, Object packet)
        {
            lastSendPacket = packet;
            lastSendcommand = command;

            // The body is serialized into a 32768-byte buffer, and its length is taken as UInt16.
            byte[] body = new byte[32768];
            byte[] header;
            UInt16 size;

            if (8000 < (UInt16)command && 10000 > (UInt16)command)
            {
                header = new byte[5];
                try
                {
                    size = SerializePacket(body, packet);
                }
                catch (Exception e)
                {
                    // A packet that cannot be serialized is dropped so the queue keeps moving.
                    errorMessage = e.Message;
                    _isBusy = false;
                    _isFinish = true;
                    return;
                }
                // The header's Size is the body length plus 5, so a 20-byte body gives 25, which
                // Receiver turns back into 20.
                SerializeHeader(header, size, (UInt16)command);
            }
            else
                return;

            try
            {
                //데이터 송신
                _parent.Sock.Send(header);
                // A zero-length body sends the header alone.
                if( size > 0)
                    _parent.Sock.Send(body, (int)size, SocketFlags.None);

                _parent.WriteLog(Connector.LOGTYPE.SS, string.Format("{0}", (UInt16)command));

                // A command that expects no reply closes the socket right after sending and logs
                // "SC"; the others start the reply stopwatch.
                if(NeedPacketRecvCheck(command))
                {
                    _parent.StartPacketRecvCheck();
                }
                else
                {
                    _parent.SockClose();
                    _parent.WriteLog(Connector.LOGTYPE.INFO, "SC");
                }
                // Only a completed write clears the busy state and restarts the idle timeout.
                _isBusy = false;
                _isFinish = true;
                retryCount = 0;
                errorMessage = string.Empty;

                _parent.StartTimeoutCheck();
            }
            catch (Exception e)
            {
                // The busy state stays set, so Send repeats the packet when connected, or runs its
                // reconnect path when not.
                errorMessage = e.Message;
            }
        }

        bool NeedPacketRecvCheck(COMMAND command)
        {
            if (NotReturnPacketList.Contains(command))
                return false;

            return true;
        }

        void SerializeHeader(byte[] buffer, UInt16 size, UInt16 command)
        {
            int length;

            HEADER header = new HEADER((UInt16)(size + 5), command);

            RawSerializer serializer = new RawSerializer(header.GetType(), false);
            MemoryStream stream = new MemoryStream(buffer);
            serializer.Serialize(header, stream, out length);
        }
        
        /// <summary>
        /// Fills offsets 5 and 6, just past a 5-byte header, and returns 2, the number of bytes
        /// written.
        /// </summary>
        UInt16 SerializeHeaderEx(byte[] buffer)
        {
            buffer[5] = 0x5E;    /* ^ */
            buffer[6] = 0x7C; /* | */

            return 0x02;
        }

        /// <summary>
        /// Returns the serialized length cast to UInt16.
        /// </summary>
        UInt16 SerializePacket(byte[] buffer, Object packet)
        {
            int length;

            RawSerializer serializer = new RawSerializer(packet.GetType(), false);
            MemoryStream stream = new MemoryStream(buffer);

            serializer.Serialize(packet, stream, out length);

            return (UInt16)length;
        }
    }
}
