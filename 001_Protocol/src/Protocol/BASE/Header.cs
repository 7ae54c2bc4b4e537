using System;

namespace PROTOCOL.BASE
{
	/// <summary>
	/// The head of every packet of the login, world and game servers: the size of the whole packet
	/// (head included) and the packet id, 8 bytes on the wire. A packet class that derives from it
	/// carries its head inline; SendPacket fills both fields before writing it.
	/// </summary>
	public class Header
	{
		public const int SIZE = 8;

		public Int32 i32Size;
		public Int32 i32Type;
	}
}
