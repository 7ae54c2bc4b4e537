using System;
using System.IO;
using ValtaNix.Net.Serialization;

namespace TKCORE
{
	/// <summary>
	/// Reads packet objects out of received bytes, in the layout PacketSerialize writes. Both
	/// return or move the index past the bytes read, so a caller can read records one after the
	/// other.
	/// </summary>
	public static class PacketDeSerialize
	{
		/// <summary>
		/// Fills the fields of _OBJ (a class, or a boxed struct) in place from _Buffer at _Index and
		/// returns the index after the last byte read.
		/// </summary>
		public static int DeSerialize(object _OBJ, byte[] _Buffer, int _Index)
		{
			using (MemoryStream ms = new MemoryStream(_Buffer, _Index, _Buffer.Length - _Index, false))
			{
				new RawSerializer(_OBJ.GetType(), false).Deserialize(_OBJ, ms);
				return _Index + (int)ms.Position;
			}
		}

		/// <summary>
		/// A new object of _Type read from _Buffer at _Index; _Index is moved past it.
		/// </summary>
		public static object DeSerializeType(Type _Type, byte[] _Buffer, ref int _Index)
		{
			using (MemoryStream ms = new MemoryStream(_Buffer, _Index, _Buffer.Length - _Index, false))
			{
				object _OBJ = new RawSerializer(_Type, false).Deserialize(ms);
				_Index += (int)ms.Position;
				return _OBJ;
			}
		}
	}
}
