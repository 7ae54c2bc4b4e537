/*
 * Reads buff rows. NrBaseEnthroneBuff clears the NrTableEnthroneBuff singleton when it is
 * constructed, then parses each row into an NrDataEnthroneBuff and passes it to that singleton's
 * AddBaseData.
 */
using static ValtaNix.NDataReader;

/// <summary>
/// 옥좍 버프 테이블 데이터
/// </summary>
public class NrDataEnthroneBuff : NrTableData
{
    public int buffKind;
    public int buffType;
    public int effectKey;
    public string icon;
    public int idx;
    public string explainLangIdx;
    public int explainLangType;
    public string titleLangIdx;
    public int titleLangType;
    public NrDataEnthroneBuff()
    {
        Init();
    }

    public void Init()
    {
    }

    public override void SetData(Row row)
    {
        // Columns: idx 0, skipped 1, explainLangType 2, explainLangIdx 3, titleLangType 4,
        // titleLangIdx 5, buffType 6, buffKind 7, skipped 8, icon 9, effectKey 10.
        var iIndex = 0;
        row.GetColumn(iIndex++, out idx);
        ++iIndex;
        row.GetColumn(iIndex++, out explainLangType);
        row.GetColumn(iIndex++, out explainLangIdx);
        row.GetColumn(iIndex++, out titleLangType);
        row.GetColumn(iIndex++, out titleLangIdx);
        row.GetColumn(iIndex++, out buffType);
        row.GetColumn(iIndex++, out buffKind);
        ++iIndex;
        row.GetColumn(iIndex++, out icon);
        row.GetColumn(iIndex++, out effectKey);
    }
}

/// <summary>
/// NrTableEnthrone에 정의된 기본 테이블
/// </summary>
public class NrBaseEnthroneBuff : NrTableBase
{
    public NrBaseEnthroneBuff(string filePath) : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableEnthroneBuff>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        var baseData = new NrDataEnthroneBuff();
        baseData.SetData(row);

        NrTSingleton<NrTableEnthroneBuff>.Instance.AddBaseData(baseData);
    }
}
