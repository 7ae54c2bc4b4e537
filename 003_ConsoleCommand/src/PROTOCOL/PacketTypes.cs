using System;
using System.Collections.Generic;
using PROTOCOL.GAME.ID;

namespace PROTOCOL
{
	/// <summary>
	/// The packet class of a packet id: the class named as the id (ePACKET_ID), in the packet
	/// namespaces. With it a packet is read or written by its id alone, with no game state (a
	/// server stand-in reads the requests so).
	/// </summary>
	public static class PacketTypes
	{
		private static readonly string[] s_Namespaces = { "PROTOCOL.GAME.", "PROTOCOL.WORLD.", "PROTOCOL.LOGIN.", "PROTOCOL.", "Protocol.Plugin.Define." };

		private static Dictionary<int, Type> s_Types = new Dictionary<int, Type>();

		/// <summary>
		/// The class of the packet, or null when the id has no name or no class carries it.
		/// </summary>
		public static Type Find(int iPacketID)
		{
			Type type;
			lock (s_Types)
			{
				if (s_Types.TryGetValue(iPacketID, out type))
					return type;

				if (Enum.IsDefined(typeof(ePACKET_ID), iPacketID))
				{
					string name = ((ePACKET_ID)iPacketID).ToString();
					foreach (string ns in s_Namespaces)
					{
						type = typeof(PacketTypes).Assembly.GetType(ns + name);
						if (type != null)
							break;
					}
				}
				s_Types[iPacketID] = type;
				return type;
			}
		}

		/// <summary>
		/// Reads the packet of the id from its body; null when no class carries the id or the body
		/// is too short.
		/// </summary>
		public static object Read(int iPacketID, byte[] body)
		{
			Type type = Find(iPacketID);
			if (type == null)
				return null;
			// A packet that is only its head has an empty body.
			if (body.Length == 0)
				return (new ValtaNix.Net.Serialization.RawSerializer(type, false).Size == 0) ? ValtaNix.Net.Serialization.RawSerializer.CreateInstance(type) : null;
			int iSize = 0;
			return ReceivePakcet.DeserializePacket(body, 0, body.Length, ref iSize, type);
		}
	}
}
