/*
 * Loads two skill tables into singleton stores. Each NrTableBase subclass clears its store when
 * constructed, then turns every parsed row into a data object and passes it to the store's
 * AddBaseData. The detail store is a list searched by skill ID and level; the kind store is a
 * dictionary keyed by skill ID.
 */
using static ValtaNix.NDataReader;
using UnityEngine;
using System.Collections.Generic;

// 지혜 신통 상세
public class DataEvolutionSkillDetail : NrTableData
{
    public int SkillId = 0;         // 지혜 신통 ID (상세에서는 조금 중복이 있으니까)
    public long BuffKind = 0;       // 적용될 버프 코드
    public int SkillLevel = 0;      // 스킬 레벨
    public int NeedSoulCount = 0;   // 스킬을 해금하는데 필요한 강화 갯수

    public override void SetData(Row row)
    {
        row.GetColumn(0, out SkillId);
        row.GetColumn(1, out BuffKind);
        row.GetColumn(2, out SkillLevel);
        row.GetColumn(3, out NeedSoulCount);
    }
}

public class NrTableEvolutionSkillDetail : NrTableBase
{
    public NrTableEvolutionSkillDetail(string filePath)
        : base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Clearing here makes each new loader replace the earlier rows instead of adding to them.
        NrTSingleton<TableEvolutionSkillDetail>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        DataEvolutionSkillDetail data = new DataEvolutionSkillDetail();
        data.SetData(row);
        NrTSingleton<TableEvolutionSkillDetail>.Instance.AddBaseData(data);
    }
}


public class TableEvolutionSkillDetail : NrTSingleton<TableEvolutionSkillDetail>
{
    private List<DataEvolutionSkillDetail> tableData;
    private TableEvolutionSkillDetail()
    {
        tableData = new List<DataEvolutionSkillDetail>();
    }

    public void Clear()
    {
        tableData.Clear();
    }

    public void AddBaseData(DataEvolutionSkillDetail baseData)
    {
        if (null != baseData)
        {
            tableData.Add(baseData);
        }
    }

    /// <summary>
    /// Linear scan in which the first row matching both ID and level wins, so a later duplicate
    /// pair is never returned. A miss is logged and returns null, which callers must handle.
    /// </summary>
    public DataEvolutionSkillDetail GetEvolutionSkillDetail(int skillId, int skillLevel)
    {
        for (int i = 0; i < this.tableData.Count; i++)
        {
            if (tableData[i].SkillId == skillId && tableData[i].SkillLevel == skillLevel)
            {
                return tableData[i];
            }
        }

        TsLog.Log("DataEvolutionSkillDetail::GetEvolutionSkillDetail() 정보를 찾을 수 없습니다. skillId == " + skillId + " skillLevel == " + skillLevel);
        return null;
    }
}


//***********************************************************

public class DataEvolutionSkillKind : NrTableData
{
    public int SkillId = 0;         
    public string SkillNameKey; // 지혜 신통 이름              
    public string SkillExplainKey;  // 지혜 신통 설명
    public string SkillIconStyle; // 지혜 신통 스타일
    private byte PercentDisplay = 0; // 퍼센트 표현

    /// <summary>
    /// Any non-zero byte read into PercentDisplay makes this true.
    /// </summary>
    public bool IsPercentDisplay
    { 
        get
        {
            return PercentDisplay > 0;
        }
    }

    public override void SetData(Row row)
    {
        row.GetColumn(0, out SkillId);
        // Column 1 is skipped; the name, description and icon keys come from columns 2 to 4.
        row.GetColumn(2, out SkillNameKey);
        row.GetColumn(3, out SkillExplainKey);
        row.GetColumn(4, out SkillIconStyle);
        row.GetColumn(5, out PercentDisplay);
    }
}

public class NrTableEvolutionSkillKind : NrTableBase
{
    public NrTableEvolutionSkillKind(string filePath)
        : base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<TableEvolutionSkillKind>.Instance.Clear();
    }

    public override void ParseRowData(Row row)
    {
        DataEvolutionSkillKind data = new DataEvolutionSkillKind();
        data.SetData(row);
        NrTSingleton<TableEvolutionSkillKind>.Instance.AddBaseData(data);
    }
}


public class TableEvolutionSkillKind : NrTSingleton<TableEvolutionSkillKind>
{
    private Dictionary<int, DataEvolutionSkillKind> tableData;    // 지혜 신통 종류 확인용
    private TableEvolutionSkillKind()
    {
        tableData = new Dictionary<int, DataEvolutionSkillKind>();
    }

    public void Clear()
    {
        tableData.Clear();
    }

    public void AddBaseData(DataEvolutionSkillKind baseData)
    {
        if (null != baseData)
        {
            // Dictionary.Add throws ArgumentException on a repeated SkillId, so each ID must
            // appear only once in the table.
            tableData.Add(baseData.SkillId, baseData);
        }
    }

    /// <summary>
    /// Returns null after logging when the ID was not loaded.
    /// </summary>
    public DataEvolutionSkillKind GetEvolutionSkillKind(int id)
    {
        if (tableData.ContainsKey(id))
        {
            return tableData[id];
        }

        TsLog.Log("TableEvolutionSkillKind::GetEvolutionSkillKind() 정보를 찾을 수 없습니다. id == " + id);
        return null;
    }
}
