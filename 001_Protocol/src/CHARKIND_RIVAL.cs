/*
 * Defines one rival-table row of three integers and the loader that reads it. The loader builds a
 * CHARKIND_RIVALINFO for each row. SetData zeroes the fields through Init and then fills columns 0
 * to 2. The result goes to NrBaseTableManager, and an error is logged if it is refused.
 */
using ValtaNix;

public class CHARKIND_RIVALINFO : NrTableData
{
    public int nCharKind;
    public int nTargetCharKind;
    public int nTargetEvent;

    public CHARKIND_RIVALINFO()
    {
        // Marks the row with its resource type before any data is read.
        SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_RIVAL);
        Init();
    }

    public void Init()
    {
        nCharKind = 0;
        nTargetCharKind = 0;
        nTargetEvent = 0;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        // Zeroing first means the object keeps no earlier values before the three columns are
        // read.
        Init();
        tsRow.GetColumn(0, out nCharKind);
        tsRow.GetColumn(1, out nTargetCharKind);
        tsRow.GetColumn(2, out nTargetEvent);
    }
}

public class NrTableCharKindRivalInfo : NrTableBase
{
    public NrTableCharKindRivalInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "CHARKIND_RIVAL";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_RIVALINFO tTableData = new CHARKIND_RIVALINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}
