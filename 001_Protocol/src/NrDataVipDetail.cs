/// <summary>
/// Holds one VIP detail row. NrTableVipInfo files it under vipLevel, then funcId, and a later row
/// with the same pair replaces the earlier one.
/// </summary>
public class NrDataVipDetail : NrTableData
{
	public const int	MAX_PARAM	= 4;

	public int			kind;
	public int			langType;
	public int			langIdx;
	public int			langTypeExplain;
	public int			langIdxExplain;
	public int			iconIdx;
	public string		iconPath = string.Empty;
	public int			funcId;
	public int			vipKind;
	public int			vipLevel;
	public int[]		vipParam = new int[MAX_PARAM];
	public int			vipSort;

	public NrDataVipDetail() {}

	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out kind);
		row.GetColumn(i++, out langType);
		row.GetColumn(i++, out langIdx);
		row.GetColumn(i++, out langTypeExplain);
		row.GetColumn(i++, out langIdxExplain);
		// Column 5 is skipped. iconPath comes from column 6 and iconIdx from column 7, the reverse
		// of the field order.
		i++;
		row.GetColumn(i++, out iconPath);
		row.GetColumn(i++, out iconIdx);
		row.GetColumn(i++, out funcId);
		row.GetColumn(i++, out vipKind);
		row.GetColumn(i++, out vipLevel);
		// Four columns fill vipParam in order, matching MAX_PARAM.
		row.GetColumn(i++, out vipParam[0]);
		row.GetColumn(i++, out vipParam[1]);
		row.GetColumn(i++, out vipParam[2]);
		row.GetColumn(i++, out vipParam[3]);
		row.GetColumn(i++, out vipSort);
	}
}
