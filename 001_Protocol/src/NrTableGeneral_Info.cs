/*
 * Loads per-hero stat rows and answers stat, grade and visibility queries. The loader clears the
 * manager when constructed and sends each parsed row to Set_DataValue. Set_DataValue keeps one row
 * per CHARKIND, level and grade, and records every non-zero CHARKIND in a set. Queries scan the
 * list in load order and return the first match, so when rows differ only by grade, the earliest
 * loaded grade answers the level-based stat getters. CheckCharKind trims the kind set, and
 * NotHaveAllCharKind reads back what remains.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using UnityEngine;

public class General_Info_Data : NrTableData
{
    public int CHARKIND;              // 장수코드 KEY
    public int Grade;                 // 등급
    public float CMD;                 // 통솔 스탯
    public float STR;                 // 무력 스탯
    public float INT;                 // 지력 스탯
    public float POL;                 // 정치 스탯
    public int LV;                    // 레벨
    public short Show;              // 보여지는지 안보여지는지


    public General_Info_Data()
    {
        Init();
    }

    public void Init()
    {
        CHARKIND = 0;
        Grade = 0;
        CMD = 0.0f;
        STR = 0.0f;
        INT = 0.0f;
        POL = 0.0f;
        LV = 0;
        Show = 0;   
    }

    public override void SetData(Row row)
    {
        Init();
        int iTmp = 0;
        
        row.GetColumn(iTmp++, out CHARKIND);
        // Column 1 is skipped; Grade comes from column 2 and the remaining fields follow in order.
        iTmp++;
        row.GetColumn(iTmp++, out Grade);
        row.GetColumn(iTmp++, out CMD);
        row.GetColumn(iTmp++, out STR);
        row.GetColumn(iTmp++, out INT);
        row.GetColumn(iTmp++, out POL);
        row.GetColumn(iTmp++, out LV);
        row.GetColumn(iTmp++, out Show);
       
    }
}

public class NrTableGeneral_Info : NrTableBase
{
    public NrTableGeneral_Info(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableGeneralInfoManager>.Instance.Clear_DataValue();
    }

    public override void ParseRowData(Row row)
    {
        General_Info_Data data = new General_Info_Data();
        data.SetData(row);
        NrTSingleton<NrTableGeneralInfoManager>.Instance.Set_DataValue(data);
    }
} 

public class NrTableGeneralInfoManager : NrTSingleton<NrTableGeneralInfoManager>
{
    private List<General_Info_Data> ListGeneralInfo = new List<General_Info_Data>();
    /// <summary>
    /// Distinct non-zero CHARKINDs seen since the last clear, minus any removed by CheckCharKind.
    /// </summary>
    private HashSet<int> CharKindList = new HashSet<int>();

    private NrTableGeneralInfoManager() { }

    public void Clear()
    {
        Clear_DataValue();
    }

    public void Set_DataValue(General_Info_Data _pData)
    {
        if (_pData == null)
            return;

        bool isChk = false;

        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            // The duplicate check compares all three of CHARKIND, LV and Grade, and scans the
            // whole list on every insert.
            if (ListGeneralInfo[i].CHARKIND == _pData.CHARKIND && ListGeneralInfo[i].LV == _pData.LV && ListGeneralInfo[i].Grade == _pData.Grade)
            {
                isChk = true;
                break;
            }
        }

        // Only the first row per CHARKIND, level and grade is kept; rows for other levels or grades
        // of the same hero are stored as well.
        if (!isChk)
        {
            ListGeneralInfo.Add(_pData);
        }

        // A kind is recorded even when its row was a duplicate; CHARKIND 0 rows are stored in the
        // list but never in the set.
        if (!CharKindList.Contains(_pData.CHARKIND) && _pData.CHARKIND != 0)
        {
            CharKindList.Add(_pData.CHARKIND);
        }
    }

    public void Clear_DataValue()
    {
        ListGeneralInfo.Clear();
        CharKindList.Clear();
    }

    /// <summary>
    /// Returns a new array, so callers cannot add or remove rows, though the row objects themselves
    /// are shared.
    /// </summary>
    public General_Info_Data[] GeGeneral_InfoValue()
    {
        return ListGeneralInfo.ToArray();
    }

    /// <summary>
    /// Copies the set into an array; HashSet enumeration order is not defined, so callers should
    /// not rely on it.
    /// </summary>
    public int[] NotHaveAllCharKind()
    {
        List<int> listTemp = new List<int>();

        foreach (int charKind in CharKindList)
        {
            listTemp.Add(charKind);
        }

        return listTemp.ToArray();
    }

    /// <summary>
    /// Returns the first row with this kind and level, whatever its grade, or -1 when none matches.
    /// Example: rows (kind 5, LV 1, Grade 1) then (kind 5, LV 1, Grade 2) give the Grade 1 CMD. The
    /// STR, INT and POL getters work the same way.
    /// </summary>
    public float GetCMD(int charKind, int level)
    {
        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            if (ListGeneralInfo[i].CHARKIND == charKind && ListGeneralInfo[i].LV == level)
            {
                return ListGeneralInfo[i].CMD;
            }
        }
        return -1;
    }

    public float GetSTR(int charKind, int level)
    {
        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            if (ListGeneralInfo[i].CHARKIND == charKind && ListGeneralInfo[i].LV == level)
            {
                return ListGeneralInfo[i].STR;
            }
        }
        return -1;
    }

    public float GetINT(int charKind, int level)
    {
        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            if (ListGeneralInfo[i].CHARKIND == charKind && ListGeneralInfo[i].LV == level)
            {
                return ListGeneralInfo[i].INT;
            }
        }
        return -1;
    }

    public float GetPOL(int charKind, int level)
    {
        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            if (ListGeneralInfo[i].CHARKIND == charKind && ListGeneralInfo[i].LV == level)
            {
                return ListGeneralInfo[i].POL;
            }
        }
        return -1;
    }

    /// <summary>
    /// Each call removes the kind from the set until the next Clear_DataValue, which a new loader
    /// triggers, so NotHaveAllCharKind returns fewer kinds afterward.
    /// </summary>
    public void CheckCharKind(int charKind)
    {
        if (CharKindList.Contains(charKind))
        {
            CharKindList.Remove(charKind);
        }
    }

    /// <summary>
    /// Returns the highest Grade among the kind's level-1 rows, or 0 when there are none; level-1
    /// rows with grades 1, 3 and 2 give 3.
    /// </summary>
    public int GetGeneralGrade(int charKind)
    {
        int MaxCharKind = 0;
        
        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            if (ListGeneralInfo[i].CHARKIND == charKind && ListGeneralInfo[i].LV == 1)
            {
                if (MaxCharKind < ListGeneralInfo[i].Grade)
                    MaxCharKind = ListGeneralInfo[i].Grade;
            }
        }
        return MaxCharKind; 
    }

    /// <summary>
    /// Uses the first level-1 row with this kind and grade; any Show above 0 means visible, and a
    /// missing row counts as hidden.
    /// </summary>
    public bool GeneralShowCheck(int charKind , int grade)
    {
        for (int i = 0; i < ListGeneralInfo.Count; i++)
        {
            if (ListGeneralInfo[i].CHARKIND == charKind && ListGeneralInfo[i].Grade == grade && ListGeneralInfo[i].LV == 1)
            {
                return (ListGeneralInfo[i].Show > 0) ? true : false;
            }
        }

        return false;
    }  
}
