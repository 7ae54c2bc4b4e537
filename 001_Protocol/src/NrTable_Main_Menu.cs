/*
 * Loads the quick_menu table. Each row is parsed into a Main_Menu and passed to
 * NrTable_Main_Menu_Manager.Set_Value.
 */
using ValtaNix;

public class NrTable_Main_Menu : NrTableBase
{
    //! \brief	생성자
    public NrTable_Main_Menu(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "quick_menu";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        Main_Menu cMain_Menu = new Main_Menu();
        cMain_Menu.SetData(tsRow);

        NrTSingleton<NrTable_Main_Menu_Manager>.Instance.Set_Value(cMain_Menu);
    }
}
