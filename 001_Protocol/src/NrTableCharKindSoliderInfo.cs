/*
 * Parses each row of the soldier info table into a new CHARKIND_SOLDIERINFO and registers it with
 * NrBaseTableManager. A row the manager rejects is logged as an error, and no exception is thrown.
 */
using static ValtaNix.NDataReader;

// 캐릭터 종족 / 직업 정의 정보
public class NrTableCharKindSoliderInfo : NrTableBase
{
    public NrTableCharKindSoliderInfo(string strFilePath) :
        base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "CHARKIND_SOLDIERINFO";
    }

    public override void ParseRowData(Row tsRow)
    {
        // A fresh object is built per row, so each registered entry is its own instance.
        CHARKIND_SOLDIERINFO kMotionLable = new CHARKIND_SOLDIERINFO();
        kMotionLable.SetData(tsRow);
        
        //Parsing한 Data를 Manager에 Data를 Set한다.
        bool bResult = NrTSingleton<NrBaseTableManager>.Instance.SetData(kMotionLable);
        if (bResult == false)
        {
            //Logfile에 실패했다는 Log를 넣는다.
            string exceptionStr = string.Format("XML Parsing Error! - {0}", m_strFilePath);
            TsLog.LogError(exceptionStr);

            TsLog.LogError("XML Parsing Error! - " + m_strFilePath);
        }
    }
}
