/// <summary>
/// One penalty area: a rectangle from xStart,yStart to xEnd,yEnd plus flag columns. The penalty
/// table keys it by uniq.
/// </summary>
public class NrDataWorldDeathLandPenalty : NrTableData
{
	public int	uniq;						// 사냥터 유니크
	public int	xStart;						// 시작x
	public int	yStart;						// 시작y
	public int	xEnd;						// 끝x
	public int	yEnd;						// 끝y	
	public int	wallDurabilityDecrementRatio;	// 성벽소모도
	public int	fixable;					// 수리가능여부
	public int	MoveSpeedDown;				// 이동속도 하강 여부

	public NrDataWorldDeathLandPenalty() { Init(); }
	public void Init()
	{
	}

	/// <summary>
	/// 데이터 설정
	/// </summary>
	public override void SetData(ValtaNix.NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out uniq);
		// Column 1 is skipped, so xStart is column 2.
		i++;
		row.GetColumn(i++, out xStart);
		row.GetColumn(i++, out yStart);
		row.GetColumn(i++, out xEnd);
		row.GetColumn(i++, out yEnd);
		row.GetColumn(i++, out wallDurabilityDecrementRatio);
		row.GetColumn(i++, out fixable);
		// Columns 8 to 11 are skipped, so MoveSpeedDown comes from column 12.
		i++;
		i++;
		i++;
		i++;
		row.GetColumn(i++, out MoveSpeedDown);
	}
}
