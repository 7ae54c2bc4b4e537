/*
 * Holds the required experience for one grade and level, read from fixed columns 0 to 2.
 * NrLevelMgr stores these rows per grade, keyed by level.
 */
using ValtaNix;

public class LEVEL_EXP : NrTableData
{
    // 직업
    public short GRADE;
    // 레벨
    public short LEVEL;
    // 필요경험치
    public long EXP;

    public LEVEL_EXP()
    {
        Init();
    }

    public void Init()
    {
        GRADE = 0;
        LEVEL = 0;
        EXP = 0L;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        tsRow.GetColumn(0, out GRADE);
        tsRow.GetColumn(1, out LEVEL);
        tsRow.GetColumn(2, out EXP);
    }
}
