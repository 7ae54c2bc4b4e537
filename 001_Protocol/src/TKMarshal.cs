/*
 * Wraps TKCORE packet serialization and reports sizes as the byte counts consumed. Also copies a
 * trimmed string into a fixed char array.
 */
using System;
using TKCORE;

public sealed class TKMarshalAsAttribute : System.Attribute
{
	public int SizeConst = 0;
}

public class TKMarshal
{
	public static byte[] Serialize(object _Target)
	{
		return TKCORE.PacketSerialize.Serialize(_Target);
	}

	public static int DeSerialize(byte[] _Buffer, int _Index, object _OBJ)
	{
		int DestIndex = _Index;
		// The core call returns the end index, so the start is subtracted from it: start 10 and
		// end 26 give 16.
		return TKCORE.PacketDeSerialize.DeSerialize(_OBJ, _Buffer, _Index) - DestIndex;
	}

	public static object DeSerializeType(byte[] _Buffer, int _Index, out int _Size, Type _Type)
	{
		int DestIndex = _Index;
		object _OBJ = TKCORE.PacketDeSerialize.DeSerializeType(_Type, _Buffer, ref _Index);

		_Size = _Index - DestIndex;
		return _OBJ;
	}

	public static char[] StringChar(string _Src, ref char[] _Des)
	{
		char[] mTemp = _Src.Trim().ToCharArray();
		int nCount = 0;

		// Copies the shorter of the two lengths. Longer input is cut off, and any leftover cells
		// in _Des keep their old contents.
		if (_Des.Length < mTemp.Length)
			nCount = _Des.Length;

		if (_Des.Length >= mTemp.Length)
			nCount = mTemp.Length;

		for (int i = 0; i < nCount; i++)
			_Des[i] = mTemp[i];

		return _Des;
	}
}
