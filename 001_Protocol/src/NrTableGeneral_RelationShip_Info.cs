/*
 * Loads hero relationship rows and answers queries about pairs of heroes. Each row names a main
 * hero, up to four sub heroes, a string index and a tendency. The loader clears the manager when
 * constructed and passes each parsed row to Set_DataValue, which keeps only the first row for each
 * RelationShip_Kind. Every query scans the rows whose MAINCHARKIND matches, then their four sub
 * slots, and returns the first hit in load order. Relationships are therefore looked up from the
 * main hero's side only.
 */
using System.Collections.Generic;
using static ValtaNix.NDataReader;
using UnityEngine;

public class General_RelationShip_Info_Data : NrTableData
{
    public int RelationShip_Kind;                // 관계키
    public int MAINCHARKIND;                     // 주장수
    public int relation_lang_idx;                // 관계형성 문자열 인덱스                         
    /// <summary>
    /// Always four slots; unfilled slots stay 0 after Init.
    /// </summary>
    public int[] SUBGENERALCHARKIND = new int[4]; // 부장수1 ~ 4
    public int relation_tendency;                // 관계성 (1 : 친밀 , 2 : 적대)

    public General_RelationShip_Info_Data()
    {
        Init();
    }

    public void Init()
    {
        RelationShip_Kind = 0;
        MAINCHARKIND = 0;
        // A fresh array rather than reusing the old one, so each SetData starts from four zeros.
        SUBGENERALCHARKIND = new int[4];
        relation_lang_idx = 0;
        relation_tendency = 0;
    }

    /// <summary>
    /// Reads columns 0, 1, 3, 5, 7, 9, 11 and 13; each standalone iTmp++ skips the column between
    /// two reads.
    /// </summary>
    public override void SetData(Row row)
    {
        Init();
        int iTmp = 0;

        row.GetColumn(iTmp++, out RelationShip_Kind);     //관계키
        row.GetColumn(iTmp++, out MAINCHARKIND); //주장수
        iTmp++;
        row.GetColumn(iTmp++, out SUBGENERALCHARKIND[0]);
        iTmp++; ;
        row.GetColumn(iTmp++, out SUBGENERALCHARKIND[1]); //부장수2
        iTmp++; ;
        row.GetColumn(iTmp++, out SUBGENERALCHARKIND[2]); //부장수3
        iTmp++; ;
        row.GetColumn(iTmp++, out SUBGENERALCHARKIND[3]); //부장수4
        iTmp++; ;
        row.GetColumn(iTmp++, out relation_lang_idx);
        iTmp++;
        row.GetColumn(iTmp++, out relation_tendency);
    }
}

public class NrTableGeneral_RelationShip_Info : NrTableBase
{
    public NrTableGeneral_RelationShip_Info(string a_strFilePath)
        : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Clear_DataValue();
    }

    public override void ParseRowData(Row row)
    {
        General_RelationShip_Info_Data data = new General_RelationShip_Info_Data();
        data.SetData(row);
        NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Set_DataValue(data);
    }
} 

public class NrTableGeneralRelationInfoManager : NrTSingleton<NrTableGeneralRelationInfoManager>
{
    private List<General_RelationShip_Info_Data> ListGeneralRelationShip = new List<General_RelationShip_Info_Data>();

    private NrTableGeneralRelationInfoManager() { }

    public void Clear()
    {
        Clear_DataValue();
    }

    public void Set_DataValue(General_RelationShip_Info_Data _pData)
    {
        if (_pData == null)
            return;

        // Linear duplicate check on RelationShip_Kind; a repeated key keeps the earlier row and
        // drops the new one.
        for (int i = 0; i < ListGeneralRelationShip.Count; i++)
        {
            if (ListGeneralRelationShip[i].RelationShip_Kind == _pData.RelationShip_Kind)
            {
                return;
            }
        }

        ListGeneralRelationShip.Add(_pData);
    }

    public void Clear_DataValue()
    {
        ListGeneralRelationShip.Clear();
    }

    /// <summary>
    /// 두 장수가 지정된 관계가 있으면 true 리턴
    /// </summary>
    public bool Is_GeneralRelationShip(int generalCharkind, int subGeneralCharKind)
    {
        // Returns true when any row for this main hero lists the sub hero in one of its four
        // slots.
        for (int i = 0; i < ListGeneralRelationShip.Count;i++)
        {
            if (ListGeneralRelationShip[i].MAINCHARKIND == generalCharkind)
            {
                for (int j = 0; j < 4;j++)
                {
                    if (ListGeneralRelationShip[i].SUBGENERALCHARKIND[j] == subGeneralCharKind)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same match as Is_GeneralRelationShip, but returns the first matching row's
    /// relation_lang_idx, or -1 when no row matches.
    /// </summary>
    public int Get_GeneralRelationShipKey(int generalCharkind, int subGeneralCharKind)
    {
        for (int i = 0; i < ListGeneralRelationShip.Count; i++)
        {
            if (ListGeneralRelationShip[i].MAINCHARKIND == generalCharkind)
            {
                for (int j = 0; j < 4;j++)
                {
                    if (ListGeneralRelationShip[i].SUBGENERALCHARKIND[j] == subGeneralCharKind)
                    {
                        return ListGeneralRelationShip[i].relation_lang_idx;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns every relation_lang_idx for the main hero in load order; rows sharing an index give
    /// repeated values, and no match gives an empty array.
    /// </summary>
    public int[] Get_GeneralRelationShipKeys(int generalCharKind)
    {
        List<int> listTemp = new List<int>();

        for (int i = 0; i < ListGeneralRelationShip.Count; i++)
        {
            if (ListGeneralRelationShip[i].MAINCHARKIND == generalCharKind)
            {
                listTemp.Add(ListGeneralRelationShip[i].relation_lang_idx);
            }
        }
        return listTemp.ToArray();
    }

    /// <summary>
    /// Gathers positive sub-hero kinds from every row matching both the main hero and the string
    /// index, skipping zero slots; a row with slots 101, 0, 205, 0 contributes 101 and 205.
    /// </summary>
    public int[] Get_SubGeneralKind(int generalCharKind, int relationShipIndex)
    {
        List<int> listTemp = new List<int>();

        for (int i = 0; i < ListGeneralRelationShip.Count; i++)
        {
            if (ListGeneralRelationShip[i].MAINCHARKIND == generalCharKind && ListGeneralRelationShip[i].relation_lang_idx == relationShipIndex)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (ListGeneralRelationShip[i].SUBGENERALCHARKIND[j] > 0)
                    {
                        listTemp.Add(ListGeneralRelationShip[i].SUBGENERALCHARKIND[j]);
                    }
                }
            }
        }
        return listTemp.ToArray();
    }

    /// <summary>
    /// Returns the tendency of the first matching row, or -1 when the pair has no relationship.
    /// </summary>
    public int GetGeneralRelationShip_Tendency(int generalCharkind, int subGeneralCharKind)
    {
        for (int i = 0; i < ListGeneralRelationShip.Count; i++)
        {
            if (ListGeneralRelationShip[i].MAINCHARKIND == generalCharkind)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (ListGeneralRelationShip[i].SUBGENERALCHARKIND[j] == subGeneralCharKind)
                    {
                        return ListGeneralRelationShip[i].relation_tendency;
                    }
                }
            }
        }

        return -1;
    }
}
