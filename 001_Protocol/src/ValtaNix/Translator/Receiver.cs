/*
 * Reads framed replies from the Connector's socket with a two-state machine: first a 5-byte
 * header, then a body of the header's Size minus 5. Each part is read only once enough bytes are
 * available, so a partial packet waits for a later call. A complete body is dispatched by command
 * to a bound method, which deserializes it and passes the result to the TranslatorHandler. After
 * each full packet, the reply stopwatch stops and the Connector's idle timeout restarts.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;
using ValtaNix.Net.Serialization;

namespace ValtaNix.Translator
{
    internal class Receiver
    {
        Connector _parent;

        enum RecvState
        {
            Recv_Header,
            Recv_Body
        };
        /// <summary>
        /// Starts at Recv_Header, the enum default, and stays at Recv_Body across calls until the
        /// whole body can be read.
        /// </summary>
        RecvState _eRecvState;

        /// <summary>
        /// Maps each accepted reply command to its method; BIND uses Dictionary.Add, so binding the
        /// same command twice throws.
        /// </summary>
        Dictionary<PROTOCOL.COMMAND, Func> packetMappingDic = new Dictionary<PROTOCOL.COMMAND, Func>();

        PROTOCOL.HEADER _recvheader = new PROTOCOL.HEADER();

        public Receiver(Connector parent)
        {
            _parent = parent;

            BIND(PROTOCOL.COMMAND.CN_3P2_TRANSLATE_CHAT_ACK, new Func(this.OnRecv_CN_3P2_TRANSLATE_CHAT_ACK));
        }

        void BIND(PROTOCOL.COMMAND command, Func method)
        {
            packetMappingDic.Add(command, method);
        }

        delegate void Func(byte[] packet);

        /// <summary>
        /// Any exception during a pass is swallowed, and the state keeps whatever value it had
        /// reached.
        /// </summary>
        public void Recv()
        {
            try
            {
                //패킷 수신
                if (_parent.Poll(SelectMode.SelectRead, 10))
                {
                    //패킷 헤더 받기
                    if (_eRecvState == RecvState.Recv_Header && _parent.Sock.Available >= 5)
                    {
                        // The 5 bytes are the header's Size (2), CheckSum (1) and Command (2)
                        // fields.
                        int n = RecvHeader(ref _recvheader);

                        _eRecvState = RecvState.Recv_Body;
                    }

                    //패킷 바디 받기
                    if (_eRecvState == RecvState.Recv_Body)
                    {
                        // On a zero size or a command outside 8000–10000, RECVERR is reported. The
                        // state returns to Recv_Header, so the next pass reads a new header.
                        if ((_recvheader.Size == 0) ||
                            (_recvheader.Command < 8000) ||
                            (_recvheader.Command > 10000))
                        {
                            _parent.Handle.Occur_PacketError(PROTOCOL.PACKETERRORTYPE.RECVERR);
                            _eRecvState = RecvState.Recv_Header;
                            return;
                        }

                        // Size counts the header too, so a Size of 25 means a 20-byte body. If
                        // fewer bytes are waiting, nothing is read and the next call tries again.
                        int length = ( _recvheader.Size - 5);
                        if (_parent.Sock.Available >= length)
                        {
                            byte[] recvPacket = new byte[length];
                            int n = _parent.Sock.Receive(recvPacket);

                            //패킷 등록된 명령어인지 확인 후, 처리 함수 호출.
                            OnDispatch((PROTOCOL.COMMAND)_recvheader.Command, recvPacket);

                            _eRecvState = RecvState.Recv_Header;

                            // The reply has arrived, so the reply stopwatch stops and the 40 s
                            // idle window starts over.
                            _parent.StopPacketRecvCheck();

                            _parent.StartTimeoutCheck();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        int RecvHeader(ref PROTOCOL.HEADER header)
        {
            try
            {
                byte[] buf = new byte[5];
                int n = _parent.Sock.Receive(buf);

                RawSerializer ds = new RawSerializer(header.GetType(), false);

                MemoryStream stream = new MemoryStream(buf);
                ds.Deserialize(ref header, stream);

                return n;
            }
            catch(Exception)
            {
            }
            return 0;
        }

        object DeserializePacket(byte[] buffer, object packet)
        {
            RawSerializer ds = new RawSerializer(packet.GetType(), false);

            MemoryStream stream = new MemoryStream(buffer);
            ds.Deserialize(packet, stream);

            return packet;
        }

        /// <summary>
        /// Returns 0 after invoking the bound method, or -1 for an unbound command, whose body is
        /// dropped without a log line.
        /// </summary>
        int OnDispatch(PROTOCOL.COMMAND command, byte[] packet)
        {
            Func method = null;
            if (packetMappingDic.TryGetValue(command, out method))
            {
                _parent.WriteLog(Connector.LOGTYPE.RS, string.Format("{0}", command));

                Func func = (Func)method;
                func.Invoke(packet);
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Deserializes the body into a new ACK packet and forwards it to the handler.
        /// </summary>
        void OnRecv_CN_3P2_TRANSLATE_CHAT_ACK(byte[] packet)
        {
            PROTOCOL.CN_3P2_TRANSLATE_CHAT_ACK ackPacket = (PROTOCOL.CN_3P2_TRANSLATE_CHAT_ACK)DeserializePacket(packet, new PROTOCOL.CN_3P2_TRANSLATE_CHAT_ACK());
            _parent.Handle.OnTranslate_Chat_3P2(ackPacket);
        }
    }
}
