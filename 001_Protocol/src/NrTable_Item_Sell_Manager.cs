/*
 * Keeps Item_Sell rows in load order and looks up a sale price by quality level and rank. Clear
 * empties the list before a reload.
 */
using System.Collections.Generic;
using UnityEngine;

public class NrTable_Item_Sell_Manager : NrTSingleton<NrTable_Item_Sell_Manager>
{
    //! \brief 정보
    private List<Item_Sell> m_lsCollection = new List<Item_Sell>();

    private NrTable_Item_Sell_Manager() { }

    //! \brief 초기화
    public void Clear()
    {
        m_lsCollection.Clear();
    }

    //! \brief 정보 저장
    public void Set_Value(Item_Sell a_cValue)
    {
        m_lsCollection.Add(a_cValue);
    }

    /// <summary>
    /// Returns the price of the first row matching both the quality level and the rank. It returns
    /// 0 when no row matches.
    /// </summary>
    public long Get_Price(int a_nItemQualityLevel, short a_shItemRank)
    {
        for(int i = 0; i < m_lsCollection.Count; ++i)
        {
            if(m_lsCollection[i].m_nItemQualityLevel == a_nItemQualityLevel && m_lsCollection[i].m_shItemRank == a_shItemRank)
            {
                return m_lsCollection[i].m_lPrice;
            }
        }

        return 0L;
    }
}
