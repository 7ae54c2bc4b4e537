using System.Globalization;
using ValtaNix;

/// <summary>
/// One row of the font colour table: a colour code ("1101") and its colour as eight hex digits,
/// red, green, blue and alpha ("FFD700FF").
/// </summary>
public class FONT_COLOR
{
	public string strColorCode = string.Empty;
	public string strColor = string.Empty;

	public FONT_COLOR(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out strColorCode);
		tsRow.GetColumn(1, out strColor);
		strColorCode = strColorCode.Trim();
		strColor = strColor.Trim();
	}

	/// <summary>
	/// True when the row has a code and a colour of eight hex digits.
	/// </summary>
	public bool IsValid()
	{
		uint value;
		return strColorCode.Length > 0 && strColor.Length == 8 &&
			uint.TryParse(strColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
	}
}
