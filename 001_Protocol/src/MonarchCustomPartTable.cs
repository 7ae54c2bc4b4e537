/*
 * Holds one row of the custom part table: body style, part type, numeric code and a text-table
 * reference for the display name. SetData resets every field and then reads five columns in a
 * fixed order. GetUniqueKey joins three of them into the lookup string.
 */
using static ValtaNix.NDataReader;
using Protocol.Plugin.Define;

public class MonarchCustomPartTable
{
    public string strBodyStyle = string.Empty;
    public string strPartType = string.Empty;
    public short ui16Code = -1;
    public int Lang_type = -1;
    public string Lang_IDX = string.Empty;

    public MonarchCustomPartTable()
    {

    }

    public string GetUniqueKey()
    {
        return strBodyStyle + strPartType + ui16Code;
    }
    
    public string GetName()
    {
        return NrTSingleton<TableText>.Instance.GetText(Lang_type, Lang_IDX);
    }

    public void Init()
    {
        strBodyStyle = string.Empty;
        strPartType = string.Empty;
        ui16Code = -1;
        Lang_type = -1;
        Lang_IDX = string.Empty;
    }
    public void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();
        int i = 0;

        // Column order must match the table: body style, part type, code, language type, language
        // index.
        tsRow.GetColumn(i++, out strBodyStyle);
        tsRow.GetColumn(i++, out strPartType);
        tsRow.GetColumn(i++, out ui16Code);
        tsRow.GetColumn(i++, out Lang_type);
        tsRow.GetColumn(i++, out Lang_IDX);
    }
}
