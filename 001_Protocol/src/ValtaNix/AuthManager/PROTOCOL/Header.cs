/*
 * Five-byte packet header that Sender writes and Receiver reads; Size counts header plus body, and
 * CheckSum is always sent as zero.
 */
using ValtaNix.Net.Serialization;
using System.Runtime.InteropServices;

namespace ValtaNix.AuthManager.PROTOCOL
{
    [StructLayout(LayoutKind.Sequential)]
    public struct HEADER
    {
        public ushort Size;
        public byte CheckSum;
        public ushort Command;

        public HEADER(ushort size, ushort command)
        {
            this.Size = size;
            this.CheckSum = 0;
            this.Command = command;
        }
    }
}
