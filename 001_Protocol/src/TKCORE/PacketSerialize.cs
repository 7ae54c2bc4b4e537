using System;
using ValtaNix.Net.Serialization;

namespace TKCORE
{
	/// <summary>
	/// Writes a packet object into its wire bytes, in the packet layout the receive side reads
	/// (RawSerializer, little-endian).
	/// </summary>
	public static class PacketSerialize
	{
		public static byte[] Serialize(object _Target)
		{
			if (_Target == null)
				return new byte[0];

			return new RawSerializer(_Target.GetType(), false).Serialize(_Target);
		}
	}
}
