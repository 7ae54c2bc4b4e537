// Stand-in for the game's servers: one client connection each, read and written as the client's
// own packet layer does. ValtaNixLink: the auth manager, auth and billing servers (the 5-byte
// HEADER of each connector's PROTOCOL namespace, then the body, both through RawSerializer).
// GameLink: the world/game server (the 8-byte head of PROTOCOL.BASE.Header, the body read as
// NkDeserializePacket/ReceivePakcet read it and written by SendPacket.MakePacket).
using System;
using System.IO;
using System.Net.Sockets;
using PROTOCOL;
using PROTOCOL.BASE;
using PROTOCOL.GAME.ID;
using ValtaNix.Net.Serialization;

namespace GameServer
{
    public abstract class Link : IDisposable
    {
        protected readonly Socket m_Socket;
        protected readonly NetworkStream m_Stream;
        readonly object m_SendLock = new object();

        protected Link(Socket socket)
        {
            m_Socket = socket;
            m_Stream = new NetworkStream(socket, false);
        }

        public string Peer => m_Socket.RemoteEndPoint?.ToString();

        /// <summary>Fills the buffer from the stream; false when the client has closed it.</summary>
        protected bool ReadExactly(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = m_Stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        protected void Write(byte[] bytes)
        {
            lock (m_SendLock)
                m_Stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            try { m_Socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { } catch (ObjectDisposedException) { }
            m_Stream.Dispose();
            m_Socket.Close();
        }
    }

    public sealed class ValtaNixLink : Link
    {
        readonly Type m_HeaderType;
        readonly int m_HeaderSize;

        /// <param name="headerType">The HEADER struct of the connector's PROTOCOL namespace.</param>
        public ValtaNixLink(Socket socket, Type headerType) : base(socket)
        {
            m_HeaderType = headerType;
            m_HeaderSize = new RawSerializer(headerType).Size;
        }

        /// <summary>The next packet: its command and body; false when the client has gone.</summary>
        public bool Receive(out ushort command, out byte[] body)
        {
            command = 0;
            body = null;
            byte[] head = new byte[m_HeaderSize];
            if (!ReadExactly(head))
                return false;
            dynamic header = new RawSerializer(m_HeaderType).Deserialize(new MemoryStream(head));
            command = header.Command;
            int size = header.Size;
            if (size < m_HeaderSize)
                throw new InvalidDataException($"packet size {size} below the head's {m_HeaderSize}");
            body = new byte[size - m_HeaderSize];
            return ReadExactly(body);
        }

        public static T Read<T>(byte[] body) => (T)new RawSerializer(typeof(T)).Deserialize(new MemoryStream(body));

        public void Send(ushort command, object packet)
        {
            byte[] body = new RawSerializer(packet.GetType()).Serialize(packet);
            object header = Activator.CreateInstance(m_HeaderType, (ushort)(body.Length + m_HeaderSize), command);
            byte[] head = new RawSerializer(m_HeaderType).Serialize(header);
            byte[] bytes = new byte[head.Length + body.Length];
            head.CopyTo(bytes, 0);
            body.CopyTo(bytes, head.Length);
            Write(bytes);
        }
    }

    public sealed class GameLink : Link
    {
        public GameLink(Socket socket) : base(socket)
        {
        }

        public bool Receive(out int packetId, out byte[] body)
        {
            packetId = 0;
            body = null;
            byte[] head = new byte[Header.SIZE];
            if (!ReadExactly(head))
                return false;
            int size = BitConverter.ToInt32(head, 0);
            packetId = BitConverter.ToInt32(head, 4);
            if (size < Header.SIZE)
                throw new InvalidDataException($"packet size {size} below the head's {Header.SIZE}");
            body = new byte[size - Header.SIZE];
            return ReadExactly(body);
        }

        /// <summary>
        /// One packet of records: the first is written by the client's SendPacket.MakePacket, the
        /// ones after it (the list records a head announces) follow it in the body.
        /// </summary>
        public void Send(ePACKET_ID id, object packet, params object[] records)
        {
            using MemoryStream ms = new MemoryStream();
            byte[] first = SendPacket.MakePacket((int)id, packet);
            ms.Write(first, 0, first.Length);
            foreach (object record in records)
            {
                byte[] bytes = new RawSerializer(record.GetType()).Serialize(record);
                ms.Write(bytes, 0, bytes.Length);
            }
            byte[] all = ms.ToArray();
            BitConverter.GetBytes(all.Length).CopyTo(all, 0);
            Write(all);
        }
    }
}
