/*
 * Loads domain strings into a two-level lookup by type and then by kind. NrBaseDomain clears
 * NrTableDomain when it is constructed and adds one NrDataDomain per row. GetURL then returns the
 * domain stored for a (type, kind) pair.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using TsBundle;

public class NrDataDomain : NrTableData
{
    public string domain;
    public int kind;
    public int type;
    public NrDataDomain()
    {
        Init();
    }

    public void Init()
    {
    }

    public override void SetData(Row row)
    {
        // Column order is type, kind, an unused column 2, then domain in column 3; Init sets
        // nothing, so the fields keep their defaults (null for domain) until this runs.
        var iIndex = 0;
        row.GetColumn(iIndex++, out type);
        row.GetColumn(iIndex++, out kind);
        ++iIndex;
        row.GetColumn(iIndex++, out domain);
    }
}

/// <summary>
/// 서버 Domain 테이블에 정의된 기본 테이블
/// </summary>
public class NrBaseDomain : NrTableBase
{
    public NrBaseDomain(string filePath) : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableDomain>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        var baseData = new NrDataDomain();
        baseData.SetData(row);

        NrTSingleton<NrTableDomain>.Instance.AddBaseData(baseData);
    }
}

/// <summary>
/// 서버 Domain 테이블 데이터
/// </summary>
public class NrTableDomain : NrTSingleton<NrTableDomain>
{
    private Dictionary<int, Dictionary<int, NrDataDomain>> tableData;
    private NrTableDomain()
    {
        tableData = new Dictionary<int, Dictionary<int, NrDataDomain>>();
    }

    public void Clear()
    {
        tableData.Clear();
    }

    public void AddBaseData(NrDataDomain baseData)
    {
        if (baseData == null)
        {
            return;
        }

        // The inner dictionary for a type is created on its first row. Unlike the other tables
        // here, a repeated (type, kind) replaces the earlier entry, so the last row wins.
        if (!tableData.ContainsKey(baseData.type))
        {
            tableData.Add(baseData.type, new Dictionary<int, NrDataDomain>());
        }

        if (!tableData[baseData.type].ContainsKey(baseData.kind))
        {
            tableData[baseData.type].Add(baseData.kind, baseData);
        }
        else
        {
            tableData[baseData.type][baseData.kind] = baseData;
        }
    }

    public string GetURL(int type, int kind)
    {
        // Both levels are checked, so an unknown type or kind yields string.Empty rather than null
        // or an exception.
        if (tableData.ContainsKey(type) &&
            tableData[type].ContainsKey(kind))
        {
            return tableData[type][kind].domain;
        }

        return string.Empty;
    }
}
