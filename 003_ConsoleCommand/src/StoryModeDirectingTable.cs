using static ValtaNix.NDataReader;

/// <summary>
/// One direction of a step (StoryModeDirectingTable): its order in the step, its kind
/// (DialogueDLG.eDirectionType) and its parameters as written, read by the direction as the type
/// it needs.
/// </summary>
public class StoryModeDirectingTable
{
    public const int PARAM_NUM = 10;

    public long directionUnique;
    public int order;
    public int type;
    public string[] param = new string[PARAM_NUM];

    public void SetData(Row tsRow)
    {
        int col = 0;
        tsRow.GetColumn(col++, out directionUnique);
        tsRow.GetColumn(col++, out order);
        tsRow.GetColumn(col++, out type);
        for (int i = 0; i < PARAM_NUM; i++)
        {
            tsRow.GetColumn(col++, out param[i]);
        }
    }
}
