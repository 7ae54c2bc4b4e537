using static ValtaNix.NDataReader;

/// <summary>
/// The gold one more reward draw costs after a number of draws (StoryModeCostTable).
/// </summary>
public class StoryModeCostTable
{
    public int rewardCount;
    public int gold;

    public void SetData(Row tsRow)
    {
        tsRow.GetColumn(0, out rewardCount);
        tsRow.GetColumn(1, out gold);
    }
}
