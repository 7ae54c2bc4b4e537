using static ValtaNix.NDataReader;

/// <summary>
/// One step of a dialogue (StoryModeDirectingMainTable): the directions it plays and the step
/// after it (-1 ends the dialogue).
/// </summary>
public class StoryModeDirectingMainTable
{
    public long mainUnique;
    public long directionUnique;
    public long nextMainUnique = -1;

    public void SetData(Row tsRow)
    {
        tsRow.GetColumn(0, out mainUnique);
        tsRow.GetColumn(1, out directionUnique);
        tsRow.GetColumn(2, out nextMainUnique);
    }
}
