/*
 * Reads framed packets from the Connector's socket in two steps, header then body. The current
 * step is kept in _eRecvState, so a body that has not fully arrived is read on a later Recv call.
 * Each body is decoded into its protocol struct and passed to the matching AuthManagerHandler
 * method through a command-to-method table built in the constructor. Apart from a 10-microsecond
 * poll, a call does not block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using ValtaNix.Net.Serialization;
using ValtaNix.AuthManager.PROTOCOL;
using ValtaNix;

namespace ValtaNix.AuthManager
{
    /// <summary>
    /// 패킷 수신 Class
    /// </summary>
    class Receiver
    {
        private Connector _parent = null;

        private enum RecvState
        {
            Recv_Header,
            Recv_Body
        }

        private delegate void Func(byte[] packet);

        /// <summary>
        /// Commands missing from this table are read off the wire and dropped; OnDispatch returns
        /// -1 for them.
        /// </summary>
        private Dictionary<COMMAND, Func> packetMappingDic = new Dictionary<COMMAND, Func>();

        private RecvState _eRecvState = RecvState.Recv_Header;

        private HEADER _recvheader = new HEADER();

        public Receiver(Connector parent)
        {
            this._parent = parent;

            BIND(COMMAND.CUM_WorldID_Get_ACK, OnRecv_CUM_WorldID_Get_ACK);
            BIND(COMMAND.CUM_IOS_WorldID_Get_ACK, OnRecv_CUM_IOS_WorldID_Get_ACK);
        }

        /// <summary>
        /// Dictionary.Add throws if the same command is bound twice.
        /// </summary>
        private void BIND(COMMAND command, Func method)
        {
            packetMappingDic.Add(command, method);
        }

        /// <summary>
        /// Any exception is swallowed and the current step is kept, so the next call continues from
        /// the same point.
        /// </summary>
        public void Recv()
        {
            try
            {
                if (_parent.Poll(SelectMode.SelectRead, 10))
                {
                    // Header
                    if (_eRecvState == RecvState.Recv_Header && _parent.Sock.Available >= 5)
                    {
                        int len = RecvHeader(ref _recvheader);
                        _eRecvState = RecvState.Recv_Body;
                    }

                    // Body
                    if(_eRecvState == RecvState.Recv_Body)
                    {
                        // A zero size or a command outside the CUM range means the stream is out
                        // of step; the state returns to header, so the next call reads a new
                        // header.
                        if( _recvheader.Size == 0 || _recvheader.Command < (ushort)COMMAND.BEGIN_PACKET || _recvheader.Command > (ushort)COMMAND.END_PACKET)
                        {
                            // 오염된 패킷
                            _parent.Handle.Occur_PacketError(PACKETERRORTYPE.RECVERR);
                            _eRecvState = RecvState.Recv_Header;
                            return;
                        }

                        // Size includes the 5-byte header. For example, Size 37 means a 32-byte
                        // body, and nothing is read until at least 32 bytes are available.
                        int bodySize = _recvheader.Size - 5;
                        if (_parent.Sock.Available >= bodySize)
                        {
                            byte[] bodybuffer = new byte[bodySize];                            
                            int len = _parent.Sock.Receive(bodybuffer);
                            OnDispatch((COMMAND)_recvheader.Command, bodybuffer);
                            _eRecvState = RecvState.Recv_Header;
                            // A reply has arrived, so the reply wait ends and the 40-second idle
                            // window starts again.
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


        // Header 부분 파싱용
        private int RecvHeader(ref HEADER header)
        {
            try
            {
                byte[] buffer = new byte[5];
                int len = _parent.Sock.Receive(buffer);
                var serializer = new RawSerializer(header.GetType());
                var ms = new MemoryStream(buffer);
                serializer.Deserialize(ref header, ms);
                return len;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Fills the given instance from the body bytes and returns that same object, which callers
        /// cast back to its type.
        /// </summary>
        private object DeserializePacket(byte[] buffer, object packet)
        {
            // Unity3D (Mono) / C# 플랫폼에 지원되는 라이브러리 사용
            var serializer = new RawSerializer(packet.GetType());
            var ms = new MemoryStream(buffer);
            serializer.Deserialize(packet, ms);

            return packet;
        }

        private int OnDispatch(COMMAND command, byte[] packet)
        {
            Func func = null;
            if (packetMappingDic.TryGetValue(command, out func) == true)
            {
                this._parent.WriteLog(Connector.LOGTYPE.RS, string.Format("{0}", command));
                func(packet);
                return 0;
            }
            return -1;
        }


        private void OnRecv_CUM_WorldID_Get_ACK(byte[] packet)
        {
      		CUM_WorldID_Get_ACK dummy = new CUM_WorldID_Get_ACK();
            CUM_WorldID_Get_ACK msg = (CUM_WorldID_Get_ACK)DeserializePacket(packet, dummy);
            // The decoded ACK goes to the handler method whose name ends in _REQ.
            _parent.Handle.OnCUM_WorldID_Get_REQ(msg);
        }

        private void OnRecv_CUM_IOS_WorldID_Get_ACK(byte[] packet)
        {
            CUM_IOS_WorldID_Get_ACK dummy = new CUM_IOS_WorldID_Get_ACK();
            CUM_IOS_WorldID_Get_ACK msg = (CUM_IOS_WorldID_Get_ACK)DeserializePacket(packet, dummy);
            _parent.Handle.OnCUM_IOS_WorldID_Get_REQ(msg);
        }
    }
}
