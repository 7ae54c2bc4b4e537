using System;

namespace PROTOCOL
{
	/// <summary>
	/// The body of one received packet: its records are read in order, each GetPacket taking the
	/// next one.
	/// </summary>
	public class NkDeserializePacket
	{
		private byte[] m_Buffer;
		private int m_iIndex;
		private int m_iEnd;
		private int m_iPacketID;

		public NkDeserializePacket(int iPacketID, byte[] buffer, int index, int count)
		{
			m_iPacketID = iPacketID;
			m_Buffer = buffer;
			m_iIndex = index;
			m_iEnd = index + count;
		}

		public NkDeserializePacket(int iPacketID, byte[] buffer)
			: this(iPacketID, buffer, 0, buffer.Length)
		{
		}

		public int PacketID
		{
			get { return m_iPacketID; }
		}

		public int RemainSize
		{
			get { return m_iEnd - m_iIndex; }
		}

		/// <summary>
		/// The next record, or default(T) (null for a class) when the body has too few bytes left
		/// for it.
		/// </summary>
		public T GetPacket<T>()
		{
			int iSize = 0;
			object packet = ReceivePakcet.DeserializePacket(m_Buffer, m_iIndex, m_iEnd - m_iIndex, ref iSize, typeof(T));
			if (packet == null)
			{
				m_iIndex = m_iEnd;
				return default(T);
			}
			m_iIndex += iSize;
			return (T)packet;
		}
	}
}
