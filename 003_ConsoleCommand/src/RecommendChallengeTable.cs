using ValtaNix;

/// <summary>
/// One goal the challenge list recommends, in the order the table gives (column 0: the goal).
/// </summary>
public class RecommendChallengeTable : NrTableData
{
	public int m_ChallengeUnique;

	public override void SetData(NDataReader.Row tsRow)
	{
		tsRow.GetColumn(0, out m_ChallengeUnique);
	}
}
