using System;

namespace PROTOCOL.BASE
{
	/// <summary>
	/// A packet head made for one packet id; the size is set when the packet is written.
	/// </summary>
	public class PacketHeader : Header
	{
		public PacketHeader()
		{
		}

		public PacketHeader(Int32 type)
		{
			i32Type = type;
		}

		public PacketHeader(Int32 type, Int32 size)
		{
			i32Type = type;
			i32Size = size;
		}
	}
}
