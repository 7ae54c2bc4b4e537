/*
 * Loads the gameguide table. Each row is parsed into a Game_Guide and appended to
 * NrTable_Game_Guide_Manager in load order.
 */
using ValtaNix;

public class NrTable_Game_Guide : NrTableBase
{
    //! \brief	생성자
    public NrTable_Game_Guide(string a_strFilePath)
        : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "gameguide";
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        Game_Guide cGame_Guide = new Game_Guide();
        cGame_Guide.SetData(tsRow);

        NrTSingleton<NrTable_Game_Guide_Manager>.Instance.Set_Value(cGame_Guide);
    }
}
