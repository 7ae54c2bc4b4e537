/*
 * Holds one achievement table row: a kind, condition text, a numeric parameter, a store key and a
 * package name, filled by SetData from a reader row.
 */
using ValtaNix;
using static ValtaNix.NDataReader;

public class Achievement_Data : NrTableData
{
    public int i32Kind;
    public string strConditionText;
    public int i32Param;
    public string strGoogleKey;
    public string strPackageName;
    public Achievement_Data()
    {
        Init();
    }

    public void Init()
    {
        i32Kind = 0;
        strConditionText = string.Empty;
        i32Param = 0;
        strGoogleKey = string.Empty;
        strPackageName = string.Empty;
    }

    public override void SetData(Row tsRow)
    {
        Init();
        // Columns are read by position, 0 through 4, so the table's column order must match these
        // reads exactly.
        int columnOrder = 0;
        tsRow.GetColumn(columnOrder++, out i32Kind);
        tsRow.GetColumn(columnOrder++, out strConditionText);
        tsRow.GetColumn(columnOrder++, out i32Param);
        tsRow.GetColumn(columnOrder++, out strGoogleKey);
        tsRow.GetColumn(columnOrder++, out strPackageName);
    }
}
