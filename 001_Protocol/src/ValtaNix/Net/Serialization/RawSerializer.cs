/*
 * Maps packet objects to bytes and back by reflection. GetSerialFields works out the field list of
 * each type once and caches it for all instances. WriteObject and ReadFields walk that list,
 * passing each field's type, [Length] size and [raw] flag to WriteValue or ReadValue, which handle
 * primitives, strings and arrays and recurse into nested objects. Packed structs skip this walk
 * and are copied as raw memory. Byte order is settled in one place: WriteBytes and ReadBytes
 * reverse a value's bytes when Swap says the wanted order differs from the machine's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace ValtaNix.Net.Serialization
{
	/// <summary>
	/// Writes a packet object into bytes and reads it back, field by field in declaration order
	/// (the fields of a base class first): numbers in little-endian order (big-endian when asked,
	/// except fields marked [raw]), a bool or byte in one byte, a char in two, an enum as its
	/// underlying type, an array element by element at its current length, a string with
	/// [Length(n)] in n bytes of UTF-8 padded with zeros, any other string as a 16-bit count and its
	/// chars, and a nested class or struct by its own fields.
	/// </summary>
	public class RawSerializer
	{
		/// <summary>
		/// Shared by every serializer, with access locked; two threads building the same entry
		/// store equal arrays, so the second write changes nothing.
		/// </summary>
		private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		private readonly Type _type;
		private readonly bool _bigEndian;

		public RawSerializer(Type type)
			: this(type, false)
		{
		}

		public RawSerializer(Type type, bool bigEndian)
		{
			_type = type;
			_bigEndian = bigEndian;
		}

		public Type PacketType
		{
			get { return _type; }
		}

		public void Serialize(object packet, Stream stream, out int length)
		{
			// Length is measured from the stream's position on entry, so for a stream that already
			// holds data only the new bytes are counted.
			long start = stream.Position;
			WriteObject(new BinaryWriter(stream), _type, packet);
			length = (int)(stream.Position - start);
		}

		public byte[] Serialize(object packet)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				int length;
				Serialize(packet, ms, out length);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Fills the fields of the given object in place (a class, or a boxed struct) and returns it.
		/// </summary>
		public object Deserialize(object packet, Stream stream)
		{
			ReadFields(new BinaryReader(stream), _type, packet);
			return packet;
		}

		public void Deserialize<T>(ref T packet, Stream stream)
		{
			// A struct is boxed, filled through the box and unboxed back, which is why the ref is
			// needed; a null reference gets a fresh instance first.
			object box = packet;
			if (box == null)
				box = CreateInstance(typeof(T));
			ReadFields(new BinaryReader(stream), _type, box);
			packet = (T)box;
		}

		public object Deserialize(Stream stream)
		{
			return Deserialize(CreateInstance(_type), stream);
		}

		/// <summary>
		/// The number of bytes a new instance of the type takes on the wire.
		/// </summary>
		public int Size
		{
			// Computed by serializing a fresh instance on every call: a type with one int and one
			// unsized string gives 4 + 2 = 6, as the empty string writes only its count.
			get { return Serialize(CreateInstance(_type)).Length; }
		}

		public static object CreateInstance(Type type)
		{
			// string has no parameterless constructor and arrays need a length, so both get empty
			// values; passing true lets Activator use a non-public constructor.
			if (type == typeof(string))
				return string.Empty;
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			return Activator.CreateInstance(type, true);
		}

		public static FieldInfo[] GetSerialFields(Type type)
		{
			FieldInfo[] fields;
			lock (s_fields)
			{
				if (s_fields.TryGetValue(type, out fields))
					return fields;
			}

			List<Type> chain = new List<Type>();
			// The chain is built base-first, stopping before object or ValueType, so a base
			// class's fields come before the derived class's.
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				chain.Insert(0, t);

			List<FieldInfo> allFields = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				List<FieldInfo> own = new List<FieldInfo>();
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// NonSerialized fields and compiler-generated ones, such as auto-property
					// backing fields, are left out of the wire format.
					if (fi.IsNotSerialized || fi.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
						continue;
					own.Add(fi);
				}
				// GetFields gives no guaranteed order, so the fields are sorted by metadata token,
				// which follows the order in which they are declared.
				own.Sort(delegate(FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
				allFields.AddRange(own);
			}

			fields = allFields.ToArray();
			lock (s_fields)
			{
				s_fields[type] = fields;
			}
			return fields;
		}

		/// <summary>
		/// The n of a [Length(n)] on the field, or -1.
		/// </summary>
		public static int GetFixedLength(FieldInfo field)
		{
			foreach (CustomAttributeData data in field.CustomAttributes)
			{
				// The attribute is matched by name, and its first int constructor argument is
				// taken as the length.
				if (data.AttributeType.Name != "LengthAttribute")
					continue;
				foreach (CustomAttributeTypedArgument arg in data.ConstructorArguments)
				{
					if (arg.Value is int)
						return (int)arg.Value;
				}
			}
			return -1;
		}

		private void ReadFields(BinaryReader reader, Type type, object target)
		{
			if (IsPacked(type))
			{
				// The bytes are copied straight into the pinned target, so the target must be a
				// box of that struct.
				byte[] bytes = ReadBytes(reader, Marshal.SizeOf(type), false);
				GCHandle box = GCHandle.Alloc(target, GCHandleType.Pinned);
				Marshal.Copy(bytes, 0, box.AddrOfPinnedObject(), bytes.Length);
				box.Free();
				return;
			}
			foreach (FieldInfo fi in GetSerialFields(type))
			{
				// The field's current value is passed on, so existing arrays and nested objects
				// are reused, and an array without [Length] is read at its present length.
				object current = fi.GetValue(target);
				object value = ReadValue(reader, fi.FieldType, current, GetFixedLength(fi), fi.IsDefined(typeof(rawAttribute), false));
				fi.SetValue(target, value);
			}
		}

		private void WriteObject(BinaryWriter writer, Type type, object value)
		{
			// A null nested object is written as a freshly created one, so the reader always finds
			// its bytes.
			if (value == null)
				value = CreateInstance(type);
			if (IsPacked(type))
			{
				byte[] bytes = new byte[Marshal.SizeOf(type)];
				GCHandle buffer = GCHandle.Alloc(bytes, GCHandleType.Pinned);
				Marshal.StructureToPtr(value, buffer.AddrOfPinnedObject(), false);
				buffer.Free();
				writer.Write(bytes);
				return;
			}
			foreach (FieldInfo fi in GetSerialFields(type))
				WriteValue(writer, fi.FieldType, fi.GetValue(value), GetFixedLength(fi), fi.IsDefined(typeof(rawAttribute), false));
		}

		private void WriteValue(BinaryWriter writer, Type type, object value, int fixedLength, bool raw)
		{
			if (type.IsEnum)
			{
				Type under = Enum.GetUnderlyingType(type);
				WriteValue(writer, under, value == null ? Activator.CreateInstance(under) : Convert.ChangeType(value, under), fixedLength, raw);
				return;
			}

			switch (Type.GetTypeCode(type))
			{
			case TypeCode.Boolean: writer.Write((bool)value ? (byte)1 : (byte)0); return;
			case TypeCode.Byte: writer.Write((byte)value); return;
			case TypeCode.SByte: writer.Write((sbyte)value); return;
			case TypeCode.Char: WriteBytes(writer, BitConverter.GetBytes((char)value), raw); return;
			case TypeCode.Int16: WriteBytes(writer, BitConverter.GetBytes((short)value), raw); return;
			case TypeCode.UInt16: WriteBytes(writer, BitConverter.GetBytes((ushort)value), raw); return;
			case TypeCode.Int32: WriteBytes(writer, BitConverter.GetBytes((int)value), raw); return;
			case TypeCode.UInt32: WriteBytes(writer, BitConverter.GetBytes((uint)value), raw); return;
			case TypeCode.Int64: WriteBytes(writer, BitConverter.GetBytes((long)value), raw); return;
			case TypeCode.UInt64: WriteBytes(writer, BitConverter.GetBytes((ulong)value), raw); return;
			case TypeCode.Single: WriteBytes(writer, BitConverter.GetBytes((float)value), raw); return;
			case TypeCode.Double: WriteBytes(writer, BitConverter.GetBytes((double)value), raw); return;
			case TypeCode.String: WriteString(writer, (string)value, fixedLength, raw); return;
			}

			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array array = value as Array;
				int count = array == null ? 0 : array.Length;
				// [Length(n)] fixes the element count: an int[] of 2 with [Length(4)] writes its 2
				// values then 2 zeros, 16 bytes in all, and longer arrays are cut to 4.
				if (fixedLength >= 0)
					count = fixedLength;
				for (int i = 0; i < count; i++)
				{
					object item = (array != null && i < array.Length) ? array.GetValue(i) : null;
					if (item == null && element.IsValueType)
						item = Activator.CreateInstance(element);
					// Elements get -1, so [Length] sizes the array, not the strings inside it.
					WriteValue(writer, element, item, -1, raw);
				}
				return;
			}

			WriteObject(writer, type, value);
		}

		private object ReadValue(BinaryReader reader, Type type, object current, int fixedLength, bool raw)
		{
			if (type.IsEnum)
				return Enum.ToObject(type, ReadValue(reader, Enum.GetUnderlyingType(type), null, fixedLength, raw));

			switch (Type.GetTypeCode(type))
			{
			case TypeCode.Boolean: return ReadBytes(reader, 1, false)[0] != 0;
			case TypeCode.Byte: return ReadBytes(reader, 1, false)[0];
			case TypeCode.SByte: return unchecked((sbyte)ReadBytes(reader, 1, false)[0]);
			case TypeCode.Char: return BitConverter.ToChar(ReadBytes(reader, 2, raw), 0);
			case TypeCode.Int16: return BitConverter.ToInt16(ReadBytes(reader, 2, raw), 0);
			case TypeCode.UInt16: return BitConverter.ToUInt16(ReadBytes(reader, 2, raw), 0);
			case TypeCode.Int32: return BitConverter.ToInt32(ReadBytes(reader, 4, raw), 0);
			case TypeCode.UInt32: return BitConverter.ToUInt32(ReadBytes(reader, 4, raw), 0);
			case TypeCode.Int64: return BitConverter.ToInt64(ReadBytes(reader, 8, raw), 0);
			case TypeCode.UInt64: return BitConverter.ToUInt64(ReadBytes(reader, 8, raw), 0);
			case TypeCode.Single: return BitConverter.ToSingle(ReadBytes(reader, 4, raw), 0);
			case TypeCode.Double: return BitConverter.ToDouble(ReadBytes(reader, 8, raw), 0);
			case TypeCode.String: return ReadString(reader, fixedLength, raw);
			}

			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array array = current as Array;
				// Without [Length] the count comes from the target's array, so a field left null
				// reads zero elements.
				int count = fixedLength >= 0 ? fixedLength : (array == null ? 0 : array.Length);
				if (array == null || array.Length != count)
					array = Array.CreateInstance(element, count);
				for (int i = 0; i < count; i++)
					array.SetValue(ReadValue(reader, element, array.GetValue(i), -1, raw), i);
				return array;
			}

			object target = current ?? CreateInstance(type);
			ReadFields(reader, type, target);
			return target;
		}

		private void WriteString(BinaryWriter writer, string value, int fixedLength, bool raw)
		{
			if (value == null)
				value = string.Empty;
			if (fixedLength >= 0)
			{
				byte[] encoded = Encoding.UTF8.GetBytes(value);
				byte[] field = new byte[fixedLength];
				// Longer text is cut at fixedLength bytes, and shorter text is zero-padded: 3
				// bytes of text in [Length(5)] leave 2 zero bytes.
				Array.Copy(encoded, field, Math.Min(encoded.Length, fixedLength));
				writer.Write(field);
				return;
			}
			// The count is in UTF-16 chars of two bytes each, so a two-char string takes 2 + 4 = 6
			// bytes; counts above 32767 wrap to negative in the cast to short.
			WriteBytes(writer, BitConverter.GetBytes((short)value.Length), raw);
			foreach (char c in value)
				WriteBytes(writer, BitConverter.GetBytes(c), raw);
		}

		private string ReadString(BinaryReader reader, int fixedLength, bool raw)
		{
			if (fixedLength >= 0)
			{
				byte[] field = ReadBytes(reader, fixedLength, false);
				// Text ends at the first zero byte, or fills the whole field when there is none.
				int end = Array.IndexOf(field, (byte)0);
				return Encoding.UTF8.GetString(field, 0, end < 0 ? field.Length : end);
			}
			// A negative count reads no chars and gives an empty string.
			int count = BitConverter.ToInt16(ReadBytes(reader, 2, raw), 0);
			StringBuilder sb = new StringBuilder(Math.Max(count, 0));
			for (int i = 0; i < count; i++)
				sb.Append(BitConverter.ToChar(ReadBytes(reader, 2, raw), 0));
			return sb.ToString();
		}

		/// <summary>
		/// A struct of Pack = 1 goes through its memory, which is its wire bytes in this machine's
		/// order: on some machines (arm64) a reflection access to its misaligned fields faults.
		/// </summary>
		private bool IsPacked(Type type)
		{
			// Only when no byte swap is needed, since a memory copy keeps the machine's order.
			return type.IsValueType && type.StructLayoutAttribute != null && type.StructLayoutAttribute.Pack == 1 && !Swap(false);
		}

		private bool Swap(bool raw)
		{
			// Swap when the wanted order differs from the machine's: on a little-endian machine a
			// big-endian serializer reverses and a default one does not, and [raw] fields never
			// do.
			return !raw && _bigEndian == BitConverter.IsLittleEndian;
		}

		private void WriteBytes(BinaryWriter writer, byte[] bytes, bool raw)
		{
			if (Swap(raw))
				Array.Reverse(bytes);
			writer.Write(bytes);
		}

		private byte[] ReadBytes(BinaryReader reader, int count, bool raw)
		{
			byte[] bytes = reader.ReadBytes(count);
			// A short read throws instead of returning partial data, for example when 2 bytes are
			// left for a 4-byte int.
			if (bytes.Length < count)
				throw new EndOfStreamException(string.Format("{0}: {1} of {2} bytes left", _type.Name, bytes.Length, count));
			if (Swap(raw))
				Array.Reverse(bytes);
			return bytes;
		}
	}
}
