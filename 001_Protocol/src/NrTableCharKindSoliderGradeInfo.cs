/*
 * CHARKIND_SOLGRADEINFO keeps fifteen per-grade slots, and its setters and getter check the grade
 * index against that range. NrTableCharKindSoliderGradeInfo parses each table row into a
 * standalone BASE_SOLGRADEINFO and hands it to NrBaseTableManager. It does not touch a
 * CHARKIND_SOLGRADEINFO directly.
 */
using static ValtaNix.NDataReader;
using Protocol.Plugin.Define;

public class CHARKIND_SOLGRADEINFO
{
    /// <summary>
    /// Indexed by grade 0 to 14; the constructor fills every slot, so later Init and lookups never
    /// meet a null entry.
    /// </summary>
    public BASE_SOLGRADEINFO[] kBaseGradeInfo = new BASE_SOLGRADEINFO[15];
    public CHARKIND_SOLGRADEINFO()
    {
        for (int i = 0; i < 15; i++)
        {
            kBaseGradeInfo[i] = new BASE_SOLGRADEINFO();
        }

        Init();
    }

    public void Init()
    {
        for (int i = 0; i < 15; i++)
        {
            kBaseGradeInfo[i].Init();
        }
    }

    public void SetSolGradeInfo(ref BASE_SOLGRADEINFO pkInfo)
    {
        // 인덱스 체크
        if (pkInfo.SolGrade < 0 || pkInfo.SolGrade >= 15)
        {
            // An out-of-range grade is ignored silently, and no slot changes.
            return;
        }

        kBaseGradeInfo[pkInfo.SolGrade].SetGradeInfo(ref pkInfo);
    }

    // 레벨업제한 세팅
    public void SetMaxLevel(int solgrade, short level)
    {
        if (solgrade < 0 || solgrade >= 15)
        {
            return;
        }

        kBaseGradeInfo[solgrade].MaxLevel = level;
    }

    // 레밸업제한값 확인
    public short GetMaxLevel(int solgrade)
    {
        if (solgrade < 0 || solgrade >= 15)
        {
            // An out-of-range grade gets 200 instead of an exception; for example GetMaxLevel(15)
            // or GetMaxLevel(-1) returns 200.
            return 200;
        }

        return kBaseGradeInfo[solgrade].MaxLevel;
    }
}

// 캐릭터 종족 / 직업 정의 정보
public class NrTableCharKindSoliderGradeInfo : NrTableBase
{
    public NrTableCharKindSoliderGradeInfo(string strFilePath) :
        base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "CHARKIND_SOLGRADEINFO";
    }

    public override void ParseRowData(Row tsRow)
    {
        BASE_SOLGRADEINFO kMotionLable = new BASE_SOLGRADEINFO();
        kMotionLable.SetData(tsRow);

        //Parsing한 Data를 Manager에 Data를 Set한다.
        bool bResult = NrTSingleton<NrBaseTableManager>.Instance.SetData(kMotionLable);
        // A rejected row goes to the log file and to the on-screen log view, and the method
        // returns normally.
        if (bResult == false)
        {
            //Logfile에 실패했다는 Log를 넣는다.
            string exceptionStr = string.Format("XML Parsing Error! - {0}", m_strFilePath);
            TsLog.LogError(exceptionStr);
            NrTSingleton<NrLogView>.Instance.AddMessage(true, exceptionStr);
        }
    }
}
