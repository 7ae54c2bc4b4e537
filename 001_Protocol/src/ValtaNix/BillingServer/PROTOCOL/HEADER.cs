/*
 * Fixed five-byte header read ahead of every received packet body. Pack = 1 keeps the 2-byte Size,
 * 1-byte CheckSum and 2-byte Command adjacent with no padding.
 */
using System;
using System.Runtime.InteropServices;

using ValtaNix.Net.Serialization;

namespace ValtaNix.BillingServer.PROTOCOL
{
    //////////////////////////////////////////////////////////////////////////
    //Header
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    public struct HEADER
    {
        /// <summary>
        /// Counts the whole packet including these 5 header bytes; the receiver subtracts 5 to get
        /// the body length.
        /// </summary>
        public UInt16 Size;
        public Byte CheckSum;
        public UInt16 Command;

        public HEADER(UInt16 size, UInt16 command)
        {
            this.Size = size;
            this.CheckSum = 0x00;
            this.Command = command;
        }
    };
}
