/*
 * Defines one rival-group row, which pairs a group index with a character kind, together with its
 * loader. Each parsed row becomes a new CHARKIND_RIVALGROUPINFO whose SetData zeroes both fields
 * and then reads columns 0 and 1. The loader stores it through NrBaseTableManager and logs the
 * file path if that fails.
 */
using ValtaNix;

public class CHARKIND_RIVALGROUPINFO : NrTableData
{
    public int nTargetGroupIndex;
    public int nTargetCharKind;

    public CHARKIND_RIVALGROUPINFO()
    {
        SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_RIVALGROUP);
        Init();
    }
    public void Init()
    {
        nTargetGroupIndex = 0;
        nTargetCharKind = 0;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        // Zeroing first means the object keeps nothing from a previous fill.
        Init();
        tsRow.GetColumn(0, out nTargetGroupIndex);
        tsRow.GetColumn(1, out nTargetCharKind);
    }
}

public class NrTableCharKindRivalGroupInfo : NrTableBase
{
    public NrTableCharKindRivalGroupInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "CHARKIND_RIVALGROUP";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_RIVALGROUPINFO tTableData = new CHARKIND_RIVALGROUPINFO();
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
