using static ValtaNix.NDataReader;

/// <summary>
/// One difficulty (StoryModeRankTable): its name's text key and the longest clear time, in
/// seconds, of each rank from S to C.
/// </summary>
public class StoryModeRankTable
{
    public short difficulty;
    public string nameTextKey = string.Empty;
    public short[] rankTime = new short[StoryModeManager.RANK_NUM];

    /// <summary>
    /// Columns: difficulty, name key, then the rank times from S to C.
    /// </summary>
    public void SetData(Row tsRow)
    {
        int col = 0;
        tsRow.GetColumn(col++, out difficulty);
        tsRow.GetColumn(col++, out nameTextKey);
        for (int i = 0; i < rankTime.Length; i++)
        {
            tsRow.GetColumn(col++, out rankTime[i]);
        }
    }
}
