/*
 * Parses "Resource" table rows into a fresh ResourceInfoTable each and hands them to
 * ResourceInfoManager's single instance, so stored entries never share an object.
 */
using static ValtaNix.NDataReader;
using TsLibs;

public class NrTableResourceInfo : NrTableBase
{
    public NrTableResourceInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        base.XMLTagName = "Resource";
    }

    public override void ParseRowData(Row tsRow)
    {
        ResourceInfoTable data = new ResourceInfoTable();
        data.SetData(tsRow);
        ResourceInfoManager.Get_Instance().AddData(data);
    }
}
