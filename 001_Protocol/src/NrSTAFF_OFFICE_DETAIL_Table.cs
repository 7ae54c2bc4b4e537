/// <summary>
/// Turns each staffoffice_detail row into a STAFF_OFFICE_DETAIL and passes it to the staff office
/// manager's AddDetailInfo for per-level storage.
/// </summary>
public class NrSTAFF_OFFICE_DETAIL_Table : NrTableBase
{
    public NrSTAFF_OFFICE_DETAIL_Table(string strFilePath)
        : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { XMLTagName = "staffoffice_detail"; }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        STAFF_OFFICE_DETAIL cSTAFF_OFFICE_DETAIL = new STAFF_OFFICE_DETAIL();
        cSTAFF_OFFICE_DETAIL.SetData(tsRow);

        NrTSingleton<NrStaffOfficeInfoManager>.Instance.AddDetailInfo(cSTAFF_OFFICE_DETAIL);
    }
}
