/*
 * Keeps a singleton table of ECO entries keyed by i32GroupUnique and answers queries about one
 * dungeon section at a time. SetData fills the dictionary. Get_Total_Num and Get_Char_Code each
 * scan every stored entry and filter on the same dungeon and section pair.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Object = System.Object;
using UnityEngine;


public class NrTableEcoMgr : NrTSingleton<NrTableEcoMgr>
{
    private Dictionary<int, ECO> m_EcoInfoDic = new Dictionary<int, ECO>();

    //=====================================================================================
    // 
    //        생성자
    // 
    //=====================================================================================
    private NrTableEcoMgr() { }

    public void Clear()
    {
    }

    public void SetData(ECO kEco)
    {
        // Only the first ECO stored for a given group unique is kept. Later entries with the same
        // key are ignored instead of replacing it or throwing.
        if (m_EcoInfoDic.ContainsKey(kEco.i32GroupUnique) == false)
        {
            m_EcoInfoDic.Add(kEco.i32GroupUnique, kEco);
        }


    }

    public IDictionaryEnumerator GetEcho_Enum()
    {
        return m_EcoInfoDic.GetEnumerator();
    }

    /// <summary>
    /// Sums i16MaxNum over the matching entries, so matches with 3 and 2 give 5. No match gives 0.
    /// </summary>
    public int Get_Total_Num(short a_shDungeonID, byte a_bySectionID)
    {
        int nCntResult = 0;

        foreach (ECO info in m_EcoInfoDic.Values)
        {
            if (info.i16DungeonUnique == a_shDungeonID && info.i16SectionUnique == a_bySectionID)
            {
                nCntResult += info.i16MaxNum;
            }
        }

        return nCntResult;
    }

    /// <summary>
    /// Counts matching entries in the dictionary's enumeration order. With matches A and then B,
    /// index 0 returns A's first char code and index 1 returns B's. Index 2, or any negative index,
    /// returns an empty string.
    /// </summary>
    public string Get_Char_Code(short a_shDungeonID, byte a_bySectionID, int a_nIndex)
    {
        int nCntResult = 0;

        foreach (ECO info in m_EcoInfoDic.Values)
        {
            if (info.i16DungeonUnique == a_shDungeonID && info.i16SectionUnique == a_bySectionID)
            {
                if (nCntResult == a_nIndex)
                {
                    return info.strCharCode[0];
                }
                else
                {
                    nCntResult++;
                }
            }
        }

        return string.Empty;
    }

}
