/*
 * Loads the Loadingpage table. Each row is parsed into a Loading_Page and appended through
 * Loading_Page_Manager.Get_Instance, not through NrTSingleton.
 */
using ValtaNix;

public class NrTable_Loading_Page : NrTableBase
{
    //! \brief	생성자
    public NrTable_Loading_Page(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Loadingpage";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        Loading_Page cLoading_Page = new Loading_Page();
        cLoading_Page.SetData(tsRow);

        Loading_Page_Manager.Get_Instance().Set_Value(cLoading_Page);
    }
}
