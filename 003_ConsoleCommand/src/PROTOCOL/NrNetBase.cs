using System;
using System.Net;
using System.Net.Sockets;
using PROTOCOL.BASE;

namespace PROTOCOL
{
	/// <summary>
	/// One TCP connection to a server. Packets go out as an 8-byte head (Int32 size of the whole
	/// packet, Int32 id) and the body; Update reads what has arrived and hands each whole packet to
	/// Dispatch. A connection the server drops is closed and, while notices are on, the game is
	/// told with the MSGBOX_NOCLOSE box.
	/// </summary>
	public abstract class NrNetBase
	{
		public const int CONNECT_TIMEOUT_MS = 5000;
		public const int RECV_BUFFER_SIZE = 0x10000;

		protected Socket m_Socket = null;
		protected string m_strIP = string.Empty;
		protected int m_iPort = 0;
		protected bool m_bNotifyMsg = true;

		private byte[] m_RecvBuffer = new byte[RECV_BUFFER_SIZE];
		private int m_iRecvSize = 0;

		public string IP
		{
			get { return m_strIP; }
		}

		public int Port
		{
			get { return m_iPort; }
		}

		public Socket GetSocket()
		{
			return m_Socket;
		}

		public bool IsConnected()
		{
			return m_Socket != null && m_Socket.Connected;
		}

		public void SetNotifyMsg(bool bNotify)
		{
			m_bNotifyMsg = bNotify;
		}

		public bool Connect(string strIP, int iPort)
		{
			Quit();
			m_strIP = strIP;
			m_iPort = iPort;
			m_iRecvSize = 0;

			try
			{
				IPAddress address;
				if (!IPAddress.TryParse(strIP, out address))
					address = Dns.GetHostAddresses(strIP)[0];

				Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				socket.NoDelay = true;
				IAsyncResult result = socket.BeginConnect(address, iPort, null, null);
				if (!result.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT_MS) || !socket.Connected)
				{
					socket.Close();
					TsLog.LogError("[Net] {0} connect {1}:{2} failed", GetType().Name, strIP, iPort);
					return false;
				}
				socket.EndConnect(result);
				m_Socket = socket;
				m_bNotifyMsg = true;
				return true;
			}
			catch (Exception e)
			{
				TsLog.LogError("[Net] {0} connect {1}:{2} failed: {3}", GetType().Name, strIP, iPort, e.Message);
				return false;
			}
		}

		/// <summary>
		/// Connects again to the address of the last Connect.
		/// </summary>
		public bool ReConnectServer()
		{
			if (string.IsNullOrEmpty(m_strIP))
				return false;
			return Connect(m_strIP, m_iPort);
		}

		/// <summary>
		/// Closes the connection on purpose: no notice is given.
		/// </summary>
		public void Quit()
		{
			if (m_Socket != null)
			{
				try
				{
					if (m_Socket.Connected)
						m_Socket.Shutdown(SocketShutdown.Both);
				}
				catch (SocketException)
				{
				}
				m_Socket.Close();
				m_Socket = null;
			}
			m_iRecvSize = 0;
		}

		public bool Send(byte[] packet)
		{
			if (m_Socket == null)
				return false;
			try
			{
				int sent = 0;
				while (sent < packet.Length)
					sent += m_Socket.Send(packet, sent, packet.Length - sent, SocketFlags.None);
				return true;
			}
			catch (Exception e)
			{
				OnDisconnect(e.Message);
				return false;
			}
		}

		/// <summary>
		/// Reads what has arrived and dispatches each whole packet. Returns the number dispatched.
		/// </summary>
		public int Update()
		{
			if (m_Socket == null)
				return 0;

			try
			{
				while (m_Socket != null && m_Socket.Available > 0)
				{
					if (m_iRecvSize == m_RecvBuffer.Length)
						Array.Resize(ref m_RecvBuffer, m_RecvBuffer.Length * 2);
					int read = m_Socket.Receive(m_RecvBuffer, m_iRecvSize, m_RecvBuffer.Length - m_iRecvSize, SocketFlags.None);
					if (read <= 0)
						break;
					m_iRecvSize += read;
				}

				if (m_Socket != null && m_Socket.Poll(0, SelectMode.SelectRead) && m_Socket.Available == 0)
				{
					int count = DispatchReceived();
					OnDisconnect("closed by the server");
					return count;
				}
			}
			catch (Exception e)
			{
				OnDisconnect(e.Message);
			}
			return DispatchReceived();
		}

		private int DispatchReceived()
		{
			int count = 0;
			int index = 0;
			while (m_iRecvSize - index >= Header.SIZE)
			{
				int size = BitConverter.ToInt32(m_RecvBuffer, index);
				int id = BitConverter.ToInt32(m_RecvBuffer, index + 4);
				if (size < Header.SIZE)
				{
					TsLog.LogError("[Net] {0} bad packet size {1} (id {2})", GetType().Name, size, id);
					m_iRecvSize = 0;
					OnDisconnect("bad packet");
					return count;
				}
				if (m_iRecvSize - index < size)
					break;

				byte[] body = new byte[size - Header.SIZE];
				Array.Copy(m_RecvBuffer, index + Header.SIZE, body, 0, body.Length);
				index += size;
				Dispatch(id, body);
				count++;
				// A receive function may close the connection, which drops what is left.
				if (m_iRecvSize == 0)
					return count;
			}
			if (index > 0)
			{
				Array.Copy(m_RecvBuffer, index, m_RecvBuffer, 0, m_iRecvSize - index);
				m_iRecvSize -= index;
			}
			return count;
		}

		protected void OnDisconnect(string reason)
		{
			if (m_Socket == null)
				return;
			TsLog.LogError("[Net] {0} disconnected: {1}", GetType().Name, reason);
			m_Socket.Close();
			m_Socket = null;
			m_iRecvSize = 0;
			if (m_bNotifyMsg)
				GameMessage.MsgHandler.Handle("Show_MSGBOX_NOCLOSE_DLG", this);
		}

		/// <summary>
		/// The answer of the MSGBOX_NOCLOSE box: the game cannot go on without its server.
		/// </summary>
		public void BtnCloseApplication()
		{
			Quit();
			UnityEngine.Application.Quit();
		}

		/// <summary>
		/// Hands one received packet (its id and body) to its receive function.
		/// </summary>
		public abstract void Dispatch(int iPacketID, byte[] body);
	}
}
