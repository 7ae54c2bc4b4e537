using static ValtaNix.NDataReader;

/// <summary>
/// One mission of a story (StoryModeTable): the story's unique, the mission's index in it, the
/// story's title, the stories before and after it and its all-clear reward (the same on every
/// mission row of a story), and the mission's enemy general, background, boss command, comment
/// and the dialogues played before and after it.
/// </summary>
public class StoryModeTable
{
    public int unique;
    public short index;
    public string titleTextKey = string.Empty;
    public int preUnique;
    public int nextUnique;
    public int allClearRewardUnique;
    public long generalKind;
    public string bgImg = string.Empty;
    public int bossCMD;
    public string missionCommentTextKey = string.Empty;
    public int startDialogue;
    public int endDialogue;

    /// <summary>
    /// Columns in the order of the fields.
    /// </summary>
    public void SetData(Row tsRow)
    {
        int col = 0;
        tsRow.GetColumn(col++, out unique);
        tsRow.GetColumn(col++, out index);
        tsRow.GetColumn(col++, out titleTextKey);
        tsRow.GetColumn(col++, out preUnique);
        tsRow.GetColumn(col++, out nextUnique);
        tsRow.GetColumn(col++, out allClearRewardUnique);
        tsRow.GetColumn(col++, out generalKind);
        tsRow.GetColumn(col++, out bgImg);
        tsRow.GetColumn(col++, out bossCMD);
        tsRow.GetColumn(col++, out missionCommentTextKey);
        tsRow.GetColumn(col++, out startDialogue);
        tsRow.GetColumn(col++, out endDialogue);
    }
}
