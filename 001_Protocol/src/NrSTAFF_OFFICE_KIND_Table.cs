/// <summary>
/// Turns each staffoffice_kind row into a STAFF_OFFICE_KIND and adds it to the staff office manager
/// singleton.
/// </summary>
public class NrSTAFF_OFFICE_KIND_Table : NrTableBase
{
    public NrSTAFF_OFFICE_KIND_Table(string strFilePath)
        : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    { XMLTagName = "staffoffice_kind"; }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
		STAFF_OFFICE_KIND cSTAFF_OFFICE_KIND = new STAFF_OFFICE_KIND();
		cSTAFF_OFFICE_KIND.SetData(tsRow);

		NrTSingleton<NrStaffOfficeInfoManager>.Instance.Add(cSTAFF_OFFICE_KIND);
    }
}
