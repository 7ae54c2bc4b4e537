/*
 * Loads the LOADING_TEXT table. Each row is parsed into a LOADING_TEXT and appended through
 * LOADING_TEXT_Manager.Get_Instance, not through NrTSingleton.
 */
using ValtaNix;

public class NrTable_Loading_Text : NrTableBase
{
    //! \brief	생성자
    public NrTable_Loading_Text(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "LOADING_TEXT";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        LOADING_TEXT cLOADING_TEXT = new LOADING_TEXT();
        cLOADING_TEXT.SetData(tsRow);

        LOADING_TEXT_Manager.Get_Instance().Set_Value(cLOADING_TEXT);
    }
}
