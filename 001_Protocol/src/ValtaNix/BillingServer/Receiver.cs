/*
 * Reads packets from the connector's socket in two phases and hands each decoded body to the
 * connector's BillingServerHandler. Recv is polled repeatedly. It first reads the 5-byte HEADER
 * once that many bytes are buffered, then waits across calls until the rest of the packet (Size
 * minus 5) is available. The body bytes are deserialized by a RawSerializer into the packet type
 * registered for the header's Command in packetMappingDic, and the matching handler method is
 * called. After each complete packet the receive-check stopwatch is stopped and the connector's
 * idle timeout is restarted.
 */
using System;
using System.IO;

using ValtaNix.BillingServer.PROTOCOL;
using ValtaNix.Net.Serialization;

namespace ValtaNix.BillingServer
{
    //Server -> Client 받아서 처리
    class Receiver
    {
        /// <summary>
        /// The owning connector, which supplies the socket, the handler, the log writer and the
        /// timing stopwatches.
        /// </summary>
        private Connector _parent = null;

        //받기상태표시
        enum RecvState { Recv_Header, Recv_Body };
        /// <summary>
        /// Starts at Recv_Header, the enum default. It stays at Recv_Body across calls until the
        /// body is fully buffered.
        /// </summary>
        private RecvState _eRecvState;

        private delegate void Func(byte[] packet);
        /// <summary>
        /// Maps each command to its decoder; filled once in the constructor, where Add throws on a
        /// duplicate command.
        /// </summary>
        System.Collections.Generic.Dictionary<COMMAND, Func> packetMappingDic = new System.Collections.Generic.Dictionary<COMMAND, Func>();

        /// <summary>
        /// Holds the header of the packet being received, kept between Recv calls while the body is
        /// still incomplete.
        /// </summary>
        private HEADER _recvheader = new HEADER();

        public Receiver(Connector parent)
        {
            _parent = parent;

            BIND(COMMAND.CB_CONSUME_NFY, OnRecv_CB_CONSUME_NFY);
            BIND(COMMAND.CB_ERROR_NFY, OnRecv_CB_ERROR_NFY);
            BIND(COMMAND.CB_GETOTPKEY_ACK, OnRecv_CB_GETOTPKEY_ACK);
            BIND(COMMAND.CB_GETPUBLICKEY_ACK, OnRecv_CB_GETPUBLICKEY_ACK);
            BIND(COMMAND.SU_TEST_ACK, OnRecv_SU_TEST_ACK);
            BIND(COMMAND.CB_MYCARD_BILLING_AUTH_ACK, OnRecv_CB_MYCARD_BILLING_AUTH_ACK);
            BIND(COMMAND.CB_MYCARD_BILLING_RESULT_VERIFY_ACK, OnRecv_CB_MYCARD_BILLING_RESULT_VERIFY_ACK);
        }

        private void BIND(COMMAND command, Func method)
        {
            packetMappingDic.Add(command, method);
        }

        //소켓에서 읽어서 처리
        //읽을 데이터가 있는지
        public void Recv()
        {
            try
            {
                // Poll waits up to 10 microseconds and returns false when the socket is null or
                // not connected, so nothing is read in that case.
                if (_parent.Poll(System.Net.Sockets.SelectMode.SelectRead, 10) == true)
                {
                    //Header받기
                    if (_eRecvState == RecvState.Recv_Header && _parent.Sock.Available >= 5)
                    {
                        // At least 5 bytes are buffered here, so the header is read in one call
                        // and the next block can read the body in the same pass.
                        int recvsize = RecvHeader(ref _recvheader);
                        _eRecvState = RecvState.Recv_Body;
                    }

                    //Body받기
                    if (_eRecvState == RecvState.Recv_Body)
                    {
                        // A zero size cannot frame a packet. The state returns to Recv_Header, so
                        // the next call reads a new header.
                        if (_recvheader.Size == 0)
                        {
                            _parent.Handle.Occur_PacketError(PACKETERRORTYPE.RECVERR);
                            _eRecvState = RecvState.Recv_Header;
                            return;
                        }
                        // Size includes the header, so a Size of 25 leaves a 20-byte body. Until
                        // 20 bytes are buffered the state stays Recv_Body and the next call checks
                        // again.
                        int remainder = _recvheader.Size - 5;

                        if (_parent.Sock.Available >= remainder)
                        {
                            byte[] recvbuff = new byte[remainder];
                            int recvsize = _parent.Sock.Receive(recvbuff);

                            // An unregistered command returns -1 from OnDispatch and is dropped,
                            // but the state below still resets for the next header.
                            OnDispatch((COMMAND)_recvheader.Command, recvbuff);

                            _eRecvState = RecvState.Recv_Header;

                            // A finished packet stops the receive check and restarts the
                            // connector's 40-second idle timer.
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

        //Header부분 받기
        //헤더를 받는데 /실패-> 0 /성공-> 받은 데이터 길이 리턴
        private int RecvHeader(ref HEADER header)
        {
            try
            {
                //헤더 받기
                byte[] buff = new byte[5];
                // Reads up to 5 bytes, then decodes them into the caller's HEADER through the ref
                // parameter.
                int recvsize = _parent.Sock.Receive(buff);

                RawSerializer serializer = new RawSerializer(header.GetType(), false);
                MemoryStream reader = new MemoryStream(buff);
                serializer.Deserialize(ref header, reader);

                return recvsize;
            }
            catch (Exception)
            {
            }

            // Reached only when reading or decoding threw; Recv does not use the count.
            return 0;
        }

        //패킷 역직렬화
        private object DeserializePacket(byte[] buffer, object packet)
        {
            // The serializer fills the fresh packet instance from the body bytes, and the same
            // object is returned for the caller to cast.
            RawSerializer serializer = new RawSerializer(packet.GetType(), false);
            MemoryStream reader = new MemoryStream(buffer);
            serializer.Deserialize(packet, reader);
            return packet;
        }

        //헤더의 프로토콜에 따라 분배
        //프로토콜 실행 성공-> 0 /실패-> -1   
        private int OnDispatch(COMMAND command, byte[] packet)
        {
            Func func = null;

            // Logs the command name with the RS tag before running its decoder.
            if (packetMappingDic.TryGetValue(command, out func))
            {
                _parent.WriteLog(Connector.LOGTYPE.RS, string.Format("{0}", command));
                func.Invoke(packet);

                return 0;
            }

            return -1;
        }

        private void OnRecv_CB_CONSUME_NFY(byte[] packet)
        {
            // Each OnRecv_ method decodes the body into a new instance of its packet type and
            // forwards it to the matching Handle callback.
            CB_CONSUME_NFY recvPack = (CB_CONSUME_NFY)DeserializePacket(packet, new CB_CONSUME_NFY());
            _parent.Handle.On_CB_CONSUME_NFY(recvPack);
        }

        private void OnRecv_CB_ERROR_NFY(byte[] packet)
        {
            CB_ERROR_NFY recvPack = (CB_ERROR_NFY)DeserializePacket(packet, new CB_ERROR_NFY());
            _parent.Handle.On_CB_ERROR_NFY(recvPack);
        }

        private void OnRecv_CB_GETOTPKEY_ACK(byte[] packet)
        {
            CB_GETOTPKEY_ACK recvPack = (CB_GETOTPKEY_ACK)DeserializePacket(packet, new CB_GETOTPKEY_ACK());
            _parent.Handle.On_CB_GETOTPKEY_ACK(recvPack);
        }

        private void OnRecv_CB_GETPUBLICKEY_ACK(byte[] packet)
        {
            CB_GETPUBLICKEY_ACK recvPack = (CB_GETPUBLICKEY_ACK)DeserializePacket(packet, new CB_GETPUBLICKEY_ACK());
            _parent.Handle.On_CB_GETPUBLICKEY_ACK(recvPack);
        }

        private void OnRecv_SU_TEST_ACK(byte[] packet)
        {
            SU_TEST_ACK recvPack = (SU_TEST_ACK)DeserializePacket(packet, new SU_TEST_ACK());
            // The test acknowledgement is forwarded to OnTEST, not to a method named after the
            // packet.
            _parent.Handle.OnTEST(recvPack);
        }

        private void OnRecv_CB_MYCARD_BILLING_AUTH_ACK(byte[] packet)
        {
            CB_MYCARD_BILLING_AUTH_ACK recvPack = (CB_MYCARD_BILLING_AUTH_ACK)DeserializePacket(packet, new CB_MYCARD_BILLING_AUTH_ACK());
            _parent.Handle.On_CB_MYCARD_BILLING_AUTH_ACK(recvPack);
        }

        private void OnRecv_CB_MYCARD_BILLING_RESULT_VERIFY_ACK(byte[] packet)
        {
            CB_MYCARD_BILLING_RESULT_VERIFY_ACK recvPack = (CB_MYCARD_BILLING_RESULT_VERIFY_ACK)DeserializePacket(packet, new CB_MYCARD_BILLING_RESULT_VERIFY_ACK());
            _parent.Handle.On_CB_MYCARD_BILLING_RESULT_VERIFY_ACK(recvPack);
        }
    }
}
