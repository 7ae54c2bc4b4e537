/*
 * Loads a per-kind language type table. NrBaseCountryLanguage clears TableCountryLanguage when it
 * is constructed and adds one NrDataCountryLanguage per row, keeping the first row for each kind.
 * It also takes a fallback code from column 0 of the row passed to ParseDefaultData. GetType
 * returns the stored type for a kind, or that fallback when the kind is absent.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using TsBundle;

// 문자 타입
public class NrDataCountryLanguage : NrTableData
{
    public int kind;
    public string langIdx;
    public int langType;
    public int type;
    public NrDataCountryLanguage()
    {
        Init();
    }

    public void Init()
    {
    }

    public override void SetData(Row row)
    {
        // Columns 0–3 map to kind, type, langType and langIdx, in that order.
        var iIndex = 0;
        row.GetColumn(iIndex++, out kind);
        row.GetColumn(iIndex++, out type);
        row.GetColumn(iIndex++, out langType);
        row.GetColumn(iIndex++, out langIdx);
    }
}

// 국가별 언어 테이블
public class NrBaseCountryLanguage : NrTableBase
{
    public NrBaseCountryLanguage(string filePath) : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        TableCountryLanguage.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        var baseData = new NrDataCountryLanguage();
        baseData.SetData(row);

        TableCountryLanguage.Instance.AddBaseData(baseData);
    }

    public override void ParseDefaultData(Row row)
    {
        int langCode = 0;
        row.GetColumn(0, out langCode);
        TableCountryLanguage.Instance.SetDefaultType(langCode);
    }
}

// 문자 타입
public class TableCountryLanguage : NrTSingleton<TableCountryLanguage>
{
    private int defaultType;
    private Dictionary<int, NrDataCountryLanguage> tableData = new Dictionary<int, NrDataCountryLanguage>();
    private TableCountryLanguage()
    {
        defaultType = 0;
    }

    public void Clear()
    {
        // The fallback also returns to 0, so after a reload that never reaches ParseDefaultData,
        // unknown kinds report 0.
        tableData.Clear();
        defaultType = 0;
    }

    public void AddBaseData(NrDataCountryLanguage baseData)
    {
        if (baseData == null)
        {
            return;
        }

        if (!tableData.ContainsKey(baseData.kind))
        {
            tableData.Add(baseData.kind, baseData);
        }
    }

    public void SetDefaultType(int code)
    {
        defaultType = code;
    }

    /// <summary>
    /// For example, after SetDefaultType(2), a kind that has a row returns that row's type and any
    /// other kind returns 2.
    /// </summary>
    public int GetType(int kind)
    {
        if (tableData.ContainsKey(kind))
        {
            return tableData[kind].type;
        }
        return defaultType;
    }
}
