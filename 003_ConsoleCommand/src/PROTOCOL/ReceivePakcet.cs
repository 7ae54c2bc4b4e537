using System;
using System.IO;
using ValtaNix.Net.Serialization;

namespace PROTOCOL
{
	/// <summary>
	/// Reads one packet object out of received bytes.
	/// </summary>
	public static class ReceivePakcet
	{
		/// <summary>
		/// Reads an object of the given type from buffer at index; iSize is set to the bytes it took.
		/// When the bytes left are too few, null is returned and iSize is 0.
		/// </summary>
		public static object DeserializePacket(byte[] buffer, int index, ref int iSize, Type type)
		{
			return DeserializePacket(buffer, index, buffer == null ? 0 : buffer.Length - index, ref iSize, type);
		}

		public static object DeserializePacket(byte[] buffer, int index, int count, ref int iSize, Type type)
		{
			iSize = 0;
			if (buffer == null || index < 0 || count <= 0 || index + count > buffer.Length)
				return null;

			using (MemoryStream ms = new MemoryStream(buffer, index, count, false))
			{
				try
				{
					object packet = new RawSerializer(type, false).Deserialize(ms);
					iSize = (int)ms.Position;
					return packet;
				}
				catch (EndOfStreamException)
				{
					return null;
				}
			}
		}
	}
}
