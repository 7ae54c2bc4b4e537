using static ValtaNix.NDataReader;

/// <summary>
/// One mission at one difficulty (StoryModeDetailTable): the action power it costs, its normal
/// reward, and the boss the player meets there (kind, strength, intellect and skill).
/// </summary>
public class StoryModeDifficultyDetailTable
{
    public short difficulty;
    public int unique;
    public short index;
    public int costAP;
    public int normalRewardUnique;
    public long bossKind;
    public int bossSTR;
    public int bossINT;
    public int bossMagicKind;

    /// <summary>
    /// Columns in the order of the fields.
    /// </summary>
    public void SetData(Row tsRow)
    {
        int col = 0;
        tsRow.GetColumn(col++, out difficulty);
        tsRow.GetColumn(col++, out unique);
        tsRow.GetColumn(col++, out index);
        tsRow.GetColumn(col++, out costAP);
        tsRow.GetColumn(col++, out normalRewardUnique);
        tsRow.GetColumn(col++, out bossKind);
        tsRow.GetColumn(col++, out bossSTR);
        tsRow.GetColumn(col++, out bossINT);
        tsRow.GetColumn(col++, out bossMagicKind);
    }
}
