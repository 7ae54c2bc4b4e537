/*
 * One row of passive kind data (index, type, three short language keys and an icon style), read
 * from a data row in a fixed column order.
 */
using static ValtaNix.NDataReader;

public class PassiveKindInfoTable
{
	public enum ePassiveType
	{
		BUFF,
		LOCAL
	}

	public int passiveIndex;
	public PassiveKindInfoTable.ePassiveType passiveType;
	public short langKeyTitle;
	public short langKeyExplain;
	public short langKeySub;
	public string iconStyle;

	public void SetData(Row row)
	{
		int column = 0;
		row.GetColumn(column++, out passiveIndex);
		int type;
		row.GetColumn(column++, out type);
		// The integer is cast directly: 0 gives BUFF and 1 gives LOCAL.
		passiveType = (PassiveKindInfoTable.ePassiveType)type;
		// Columns 2 and 3 are read past without storing. The language keys come from columns 4 to
		// 6 and the icon style from column 7, so the file's column order must match.
		column++;
		column++;
		row.GetColumn(column++, out langKeyTitle);
		row.GetColumn(column++, out langKeyExplain);
		row.GetColumn(column++, out langKeySub);
		row.GetColumn(column++, out iconStyle);
	}

	public PassiveKindInfoTable Copy()
	{
		return new PassiveKindInfoTable
		{
			passiveIndex = passiveIndex,
			passiveType = passiveType,
			langKeyTitle = langKeyTitle,
			langKeyExplain = langKeyExplain,
			langKeySub = langKeySub,
			iconStyle = iconStyle
		};
	}
}
