/*
 * Sequential-layout packet header holding a 16-bit size, 8-bit checksum and 16-bit command; the
 * constructor zeroes the checksum.
 */
using System.Runtime.InteropServices;


namespace ValtaNix.AuthServer.PROTOCOL
{
	[StructLayout (LayoutKind.Sequential)]
	public struct HEADER
	{
		public ushort Size;
		public byte CheckSum;
		public ushort Command;

		public
		HEADER (ushort size, ushort command)
		{
			this.Size = size;
			this.CheckSum = 0;
			this.Command = command;
		}
	}
}
