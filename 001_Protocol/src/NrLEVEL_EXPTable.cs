using System;
using ValtaNix;

//==========================================================================
// CLASS
//==========================================================================

public class NrLEVEL_EXPTable : NrTableBase
{
    //! \brief	생성자
    public NrLEVEL_EXPTable(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Tag name selecting LEVEL_EXP rows.
        XMLTagName = "LEVEL_EXP";
        // The manager's per-grade lists are made (or emptied) before this load adds its rows.
        NrTSingleton<NrLevelMgr>.Instance.Initialize();
    }

    //! \brief	행 데이터를 파싱한다.
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        LEVEL_EXP cLEVEL_EXP = new LEVEL_EXP();
        cLEVEL_EXP.SetData(tsRow);

        //The Ntable may have vastly lower Grade settings compared to the client.
        //We can't risk accessing an array with an Index set to a non existent index.
        if(cLEVEL_EXP.GRADE > 39)
        {
            TsLog.LogError("Wrong Data. Grade={0} (filepath:{1})", cLEVEL_EXP.GRADE, m_strFilePath);
            return;
        }

        NrTSingleton<NrLevelMgr>.Instance.Add(cLEVEL_EXP);
    }
}
