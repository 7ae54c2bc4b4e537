/// <summary>
/// Number helpers for the windows that draw a number digit by digit (one texture a digit).
/// </summary>
public static class NrNumberControl
{
	/// <summary>
	/// The last a_nCount digits of a_lNum, the highest first, padded with zeros: 48 in two digits
	/// is {4, 8}, 7 is {0, 7}, 123 is {2, 3}. A negative number gives the digits of its size.
	/// </summary>
	public static long[] SeparateNum(long a_lNum, int a_nCount)
	{
		if (a_nCount <= 0)
		{
			return new long[0];
		}

		long[] digits = new long[a_nCount];
		long num = (a_lNum < 0) ? -a_lNum : a_lNum;
		for (int i = a_nCount - 1; i >= 0; i--)
		{
			digits[i] = num % 10;
			num /= 10;
		}
		return digits;
	}
}
