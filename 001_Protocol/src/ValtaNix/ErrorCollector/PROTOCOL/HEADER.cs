/*
 * Defines the 5-byte wire header for ErrorCollector packets: with Pack = 1 the fields lie back to
 * back as a 2-byte size, a 1-byte checksum and a 2-byte command.
 */
using System;
using System.Runtime.InteropServices;
using ValtaNix.Net.Serialization;

namespace ValtaNix.ErrorCollector.PROTOCOL
{
    //---------------------------------------------------------
    //                         HEADER
    //---------------------------------------------------------
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct HEADER
    {
		// network value
		[raw] public ushort Size;
		[raw] public byte CheckSum;
		[raw] public ushort Command;
		
		public HEADER(ushort size, ushort command)
		{
			Size = size;
			// The constructor always leaves the checksum at zero; the caller supplies only the
			// size and the command.
			CheckSum = 0;
			Command = command;
		}
    }
    //---------------------------------------------------------
    //                         HEADER
    //---------------------------------------------------------
}
