using ValtaNix;

/// <summary>
/// A soldier kind's limits at one grade: the highest level it can reach. Kept by
/// NrBaseTableManager under its kind and grade.
/// </summary>
public class BASE_SOLGRADEINFO : NrTableData
{
	/// <summary>
	/// The level cap of a grade no row names.
	/// </summary>
	public const short DEFAULT_MAX_LEVEL = 200;

	public int CharKind;
	public int SolGrade;
	public short MaxLevel;

	public BASE_SOLGRADEINFO()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_SOLGRADEINFO);
		Init();
	}

	public void Init()
	{
		CharKind = 0;
		SolGrade = 0;
		MaxLevel = DEFAULT_MAX_LEVEL;
	}

	public void SetGradeInfo(ref BASE_SOLGRADEINFO pkInfo)
	{
		CharKind = pkInfo.CharKind;
		SolGrade = pkInfo.SolGrade;
		MaxLevel = pkInfo.MaxLevel;
	}

	/// <summary>
	/// Columns: kind, grade, level cap.
	/// </summary>
	public override void SetData(NDataReader.Row tsRow)
	{
		Init();
		tsRow.GetColumn(0, out CharKind);
		tsRow.GetColumn(1, out SolGrade);
		tsRow.GetColumn(2, out MaxLevel);
	}
}
