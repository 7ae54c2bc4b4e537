/*
 * Queues outgoing packets and sends them one at a time from Send, which the caller or the
 * Connector's send thread pumps. The public send_ methods only enqueue. Send dequeues when the
 * link is up and nothing is pending, and __send writes a 5-byte header followed by the serialized
 * body. A failed write leaves the packet pending, so the next Send retries it. While the link is
 * down, Send asks the Connector to reconnect up to five times, about a second apart, then tries
 * another server or drops the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Net.Sockets;
using ValtaNix.AuthManager.PROTOCOL;
using ValtaNix.Net.Serialization;
using System.IO;

namespace ValtaNix.AuthManager
{
    /// <summary>
    /// 패킷을 Dispatch하면서 사용되는 Queue
    /// </summary>
    internal class Sender
    {
        private Connector _parent = null;
        private string _serverName = string.Empty;
        private string _serverType = string.Empty;
        private string _serverKey = string.Empty;

        private StatsInfo _lastStats = null;
        private AuthManagerHandler _handler = null;

        /// <summary>
        /// The packet in flight, kept so ReSend can repeat it and a failure can be logged with its
        /// command.
        /// </summary>
        private object lastSendPacket = null;
        private COMMAND lastSendcommand;

        private Thread _thread = null;
        private bool _isRun = false;

        /// <summary>
        /// _isBusy stays true from dequeue until a write succeeds, and _isFinish is false while a
        /// packet is owed. Together they stop a new dequeue from overtaking a failed packet.
        /// </summary>
        private bool _isBusy = false;
        private bool _isFinish = true;

        private int retryCount = 0;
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
        /// Synchronized because request methods enqueue from the caller's thread while Send may
        /// dequeue on the send thread.
        /// </summary>
        private Queue packetQueue = Queue.Synchronized(new Queue());
        private readonly int retryCountMax = 5;

        private string errorMessage = string.Empty;

        /// <summary>
        /// Commands that get no reply; after sending one, the socket is closed instead of waiting.
        /// </summary>
        private List<COMMAND> NotReturnPacketList = new List<COMMAND>();

        /// <summary>
        /// Spaces reconnect requests; it reads 0 whenever the link is up or a retry cycle has just
        /// ended.
        /// </summary>
        private Stopwatch _stopwatch_Restart = new Stopwatch();

        public Sender(Connector parent, string serverName, string serverType, AuthManagerHandler handler)
        {
            this._parent = parent;
            this._serverName = serverName.ToLower();
            this._serverType = serverType.ToLower();
            this._serverKey = string.Empty;
            this._lastStats = new StatsInfo();
            this._handler = handler; 
            _stopwatch_Restart.Stop();
            _stopwatch_Restart.Reset();
            this.SetNotReturnPacketList();
        }

        /// <summary>
        /// Peak working set of the process in kilobytes.
        /// </summary>
        private int UsedMemory
        {
            get
            {
                return (int)(Process.GetCurrentProcess().PeakWorkingSet64 / 1024);
            }
        }

        public string ServerKey
        {
            get
            {
                return this._serverKey;
            }

            set
            {
                this._serverKey = value;
            }
        }

        public void Send()
        {
            // A live link clears the reconnect state, so a later drop starts a fresh cycle of five
            // attempts.
            if (_parent.Established == true)
            {
                this._stopwatch_Restart.Stop();
                this._stopwatch_Restart.Reset();
                retryCount = 0;
                if (_isBusy == false)
                {
                    if (packetQueue.Count > 0)
                    {
                        _isBusy = true;
                        _isFinish = false;
                        PacketQueueInstance instance = (PacketQueueInstance)packetQueue.Dequeue();
                        __send(instance.command, instance.packet); 
                    }
                }
                else if (_isBusy == true && _isFinish == false)
                {
                    this.ReSend();
                }
            }
            else
            {
                // Reconnects only when something is waiting to go out, whether queued packets or a
                // failed packet.
                if (packetQueue.Count > 0 || _isFinish == false)
                {
                    // Trace: the first call after a drop starts the watch, sets retryCount to 1
                    // and requests a reconnect. Calls within the next second do nothing. The next
                    // three requests come about one second apart from the last branch and raise
                    // the count to 5. The call after that takes the give-up branch.
                    if (_stopwatch_Restart.ElapsedMilliseconds == 0 && retryCount < retryCountMax)
                    {
                        this._stopwatch_Restart.Start();
                        retryCount++;
                        Connector.Instance.ReStart();
                    }
                    else if (retryCount == retryCountMax)
                    {
                        // Fail to reconnect with retryCountMax times
                        this._stopwatch_Restart.Stop();
                        this._stopwatch_Restart.Reset();
                        _parent.WriteLog(Connector.LOGTYPE.SF, string.Format("{0}", (ushort)lastSendcommand));
                        _parent.WriteLog(Connector.LOGTYPE.SF, this.errorMessage);
                        // On a new server the cycle repeats against it; with none left, pending
                        // packets are discarded. retryCount is reset in both cases.
                        if (this._parent.ReConnectToAnotherServer())
                        {
                            Connector.Instance.ReStart();
                        }
                        else
                        {
                            this.packetQueue.Clear();
                            this._isBusy = false;
                            this._isFinish = true;
                        }
                        retryCount = 0;
                    }
                    else if (this._stopwatch_Restart.ElapsedMilliseconds / 1000 >= 1)
                    {
                        this._stopwatch_Restart.Stop();
                        this._stopwatch_Restart.Reset();
                        this._stopwatch_Restart.Start();
                        retryCount++;
                        Connector.Instance.ReStart();
                    }
                }


            }

            if (packetQueue.Count == 0 && _parent.NeedHeartbeat()) // 패킷 큐 비었다? 하트비트 처리 필요성 여부 판단. 5초 이상 패킷이 발생하지 않았을 때 하트비트가 발생
                packetQueue.Enqueue(new PacketQueueInstance(COMMAND.Heartbeat_NFY, new Heartbeat_NFY()));
        }

        public void send_CUM_WorldID_Get_REQ(string accountID)
        {
            CUM_WorldID_Get_REQ msg = new CUM_WorldID_Get_REQ();
            msg.accountID = accountID;
            packetQueue.Enqueue(new PacketQueueInstance( COMMAND.CUM_WorldID_Get_REQ, msg) );
        }

        public void send_CUM_IOS_WorldID_Get_REQ(string accountID)
        {
            CUM_IOS_WorldID_Get_REQ msg = new CUM_IOS_WorldID_Get_REQ();
            msg.accountID = accountID;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CUM_IOS_WorldID_Get_REQ, msg));
        }

		// 유저 동의 여부 저장
		public void send_CUM_User_Consent_Set_NFY( long userSN)
		{
            CUM_User_Consent_Set_NFY msg = new CUM_User_Consent_Set_NFY();
            msg.userSN = userSN;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CUM_User_Consent_Set_NFY, msg));
		}

        // 유저 약관동의 여부 저장
        public void send_CUM_User_Terms_Consent_Set_NFY(long userSN)
        {
            CUM_User_Terms_Consent_Set_NFY msg = new CUM_User_Terms_Consent_Set_NFY();
            msg.userSN = userSN;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CUM_User_Terms_Consent_Set_NFY, msg));
        }

        // 인증 트랜잭션 종료 (WorldID_Get 밖에 없어서 라스트로 붙임)
        public void send_CUM_SESSIONEND_NFY( )
        {
            CUM_SESSIONEND_NFY msg = new CUM_SESSIONEND_NFY();
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CUM_SESSIONEND_NFY, msg));
        }

        /// <summary>
        /// Repeats the last packet with its command; its header is rebuilt from scratch.
        /// </summary>
        public void ReSend()
        {
            __send(lastSendcommand, lastSendPacket);
        }

        private void SetNotReturnPacketList()
        {
            NotReturnPacketList.Add((COMMAND)PROTOCOL.COMMAND.CUM_SESSIONEND_NFY);
            NotReturnPacketList.Add((COMMAND)PROTOCOL.COMMAND.Heartbeat_NFY);
        }

        /// <summary>
        /// Only commands strictly between BEGIN_PACKET and END_PACKET are sent; anything else
        /// returns before touching the socket.
        /// </summary>
        private void __send(COMMAND command, Object packet)
        {
            this.lastSendPacket = packet;
            this.lastSendcommand = command;

            byte[] buffer = new byte[32768];
            byte[] headerBuffer;
            UInt16 packetSize;

            if ((ushort)PROTOCOL.COMMAND.BEGIN_PACKET < (ushort)command && (ushort)command < (ushort)PROTOCOL.COMMAND.END_PACKET)
            {
                headerBuffer = new byte[5];
                // The body is serialized first because the header needs its length.
                packetSize = SerializePacket(buffer, packet);
                SerializeHeader(headerBuffer, packetSize, (ushort)command);
            } 
            else
            {
                // 패킷 불량 처리
                return;
            }

            try
            {
                // The header and body go out as two separate Send calls on the same socket.
                _parent.Sock.Send(headerBuffer);

                if (packetSize > 0)
                    _parent.Sock.Send(buffer, packetSize, SocketFlags.None);

                _parent.WriteLog(Connector.LOGTYPE.SS, string.Format("{0}", (ushort)command));

                // Packets that expect a reply start the reply wait. The rest, including the
                // heartbeat, close the socket, so the next queued packet goes through the
                // reconnect path.
                if (this.NeedPacketRecvCheck(command))
                {
                    _parent.StartPacketRecvCheck();
                }
                else
                {
                    this._parent.SockClose();
                    this._parent.WriteLog(Connector.LOGTYPE.INFO, "SC");
                }
                // Success clears the pending flags and the retry count, and restarts the 40-second
                // idle window.
                _isBusy = false;
                _isFinish = true;
                retryCount = 0;
                errorMessage = string.Empty;
                _parent.StartTimeoutCheck();
            }
            catch (Exception e)
            {
                // Only the message is kept; the flags stay as pending, so the next Send retries
                // this packet or triggers a reconnect.
                errorMessage = e.Message;
            }
        }

        private bool NeedPacketRecvCheck(COMMAND command)
        {
            if (NotReturnPacketList.Contains(command))
            {
                return false;
            }
            return true;
        }

        private void SerializeHeader(byte[] buffer, UInt16 size, UInt16 command)
        {
            int len;
            // The header size is the body plus 5; for example, a 32-byte body gives Size 37.
            var header = new HEADER((ushort)(size + 5), command);
            var serializer = new RawSerializer(header.GetType());
            MemoryStream ms = new MemoryStream(buffer);
            serializer.Serialize(header, ms, out len);
        }

        /// <summary>
        /// Writes two marker bytes at offsets 5 and 6, just past a 5-byte header, and returns their
        /// count.
        /// </summary>
        private UInt16 SerializeHeaderEx(byte[] buffer)
        {
            buffer[5] = (byte)94; // '^'
            buffer[6] = (byte)124;  // '|'
            return 2;
        }

        private UInt16 SerializePacket(byte[] buffer, object packet)
        {
            int len;
            // Unity3D (Mono) / C# 플랫폼에 지원되는 라이브러리 사용
            var serializer = new RawSerializer(packet.GetType());
            var ms = new MemoryStream(buffer);
            serializer.Serialize(packet, ms, out len);
            // Narrowed to UInt16 to match the header's Size field.
            return (UInt16)len;
        }

        private class StatsInfo
        {
            public int inPackets = 0;
            public int outPackets = 0;

            public int dispatched = 0;
            public int processed = 0;

            private DateTime _last;
            public StatsInfo()
            {
                _last = DateTime.Now;
                inPackets = 0;
                outPackets = 0;
                dispatched = 0;
                processed = 0;
            }

            /// <summary>
            /// 10,000,000 ticks make one second, so this is 1 divided by the seconds since
            /// construction; for example, 2 s gives 0.5.
            /// </summary>
            public double Delta
            {
                get
                {
                    var seconds = (DateTime.Now - _last);
                    return (double)(1000.0 * 1000.0 * 10.0) / seconds.Ticks;
                }
            }
        }
    }
}
