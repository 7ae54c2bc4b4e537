using System;

/// <summary>
/// Moves text between strings and the fixed char arrays of packets, where a '\0' ends the text.
/// </summary>
public static class TKString
{
	/// <summary>
	/// The text before the first '\0'; empty for null.
	/// </summary>
	public static string NEWString(char[] src)
	{
		if (src == null)
			return string.Empty;

		int length = Array.IndexOf(src, '\0');
		if (length < 0)
			length = src.Length;
		return new string(src, 0, length);
	}

	/// <summary>
	/// A new array holding the text and its ending '\0'.
	/// </summary>
	public static char[] StringChar(string src)
	{
		char[] dst = null;
		StringChar(src, ref dst);
		return dst;
	}

	/// <summary>
	/// Writes the text into dst, cut to leave room for the ending '\0', and clears the rest. A
	/// null dst gets an array just long enough.
	/// </summary>
	public static void StringChar(string src, ref char[] dst)
	{
		if (src == null)
			src = string.Empty;
		if (dst == null)
			dst = new char[src.Length + 1];

		int length = Math.Min(src.Length, Math.Max(dst.Length - 1, 0));
		src.CopyTo(0, dst, 0, length);
		for (int i = length; i < dst.Length; i++)
			dst[i] = '\0';
	}

	/// <summary>
	/// Copies the text of one char array into another, as StringChar does.
	/// </summary>
	public static void CharChar(char[] src, ref char[] dst)
	{
		StringChar(NEWString(src), ref dst);
	}
}
