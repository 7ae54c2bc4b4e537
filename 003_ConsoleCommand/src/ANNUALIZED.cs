/// <summary>
/// A number as the windows show it, grouped by thousands: Plugin_Common.Number_Format's form, so
/// 1234567 gives "1,234,567" and 0 gives "0".
/// </summary>
public static class ANNUALIZED
{
	public static string Convert(long value)
	{
		return Plugin_Common.Number_Format(value);
	}
}
