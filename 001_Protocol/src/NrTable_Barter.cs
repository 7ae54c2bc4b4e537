/*
 * Loads the Item_Barter table. Each row is parsed into a Barter and appended to
 * NrTable_Barter_Manager in load order.
 */
using ValtaNix;

public class NrTable_Barter : NrTableBase
{
    //! \brief	생성자
    public NrTable_Barter(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Item_Barter";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        Barter cbarter = new Barter();
        cbarter.SetData(tsRow);

        NrTSingleton<NrTable_Barter_Manager>.Instance.Set_Value(cbarter);
    }
}
