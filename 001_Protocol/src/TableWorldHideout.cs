/*
 * Holds world hideout records keyed by their Unique. The hideout table loader fills the table, and
 * callers read records back by unique.
 */
using System.Collections.Generic;

public class TableWorldHideout : NrTSingleton<TableWorldHideout>
{
    private Dictionary<long, DataWorldHideout> tableData;

    private TableWorldHideout()
    {
        tableData = new Dictionary<long, DataWorldHideout>();
    }

    public void Clear()
    {
        tableData.Clear();
    }
	

    public void AddBaseData(DataWorldHideout baseData)
    {
        // Null records are ignored, and a repeated Unique makes Dictionary.Add throw.
        if ( baseData != null )
        {
            tableData.Add(baseData.Unique, baseData);
        }
    }

    public DataWorldHideout GetWorldHideout(long unique)
    {
        if (tableData.ContainsKey(unique) == true)
        {
            return tableData[unique];
        }
        else
        {
			// A missing unique is logged with its value before null is returned, so callers still
			// need a null check.
			TsLog.Log("TableWorldHideout::GetWorldHideout() 정보를 찾을 수 없습니다. unique == " + unique);
        }
        return null;
    }
}
