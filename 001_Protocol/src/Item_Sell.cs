/*
 * Holds one sale price row, keyed by item quality level and item rank. SetData resets the fields
 * and then reads columns 0, 1 and 2 in that order.
 */
using ValtaNix;
using UnityEngine;

public class Item_Sell : NrTableData
{
    // item_sell 테이블에 있는 데이터
    public int m_nItemQualityLevel;
    public short m_shItemRank;
    public long m_lPrice;

    public Item_Sell()
    {
        Init();
    }

    public void Init()
    {
        m_nItemQualityLevel = 0;
        m_shItemRank = 0;
        m_lPrice = 0L;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        int nCount = 0;
        tsRow.GetColumn(nCount++, out m_nItemQualityLevel);
        tsRow.GetColumn(nCount++, out m_shItemRank);
        tsRow.GetColumn(nCount++, out m_lPrice);
    }
}
