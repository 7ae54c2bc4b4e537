/*
 * Holds one barter row: a user-side item unique, count and rank, a system-side item unique, count
 * and rank, plus char kind, swap type, category and sort values. SetData fills these from a data
 * reader row, column by column.
 */
using ValtaNix;

public class Barter : NrTableData
{
    // item_barter 테이블에 있는 데이터
    public long m_lBarterUnique;
    public int m_nCharKind;
    public int m_nSwapType;
    public long m_lUserItemUnique;
    public int m_nUserItemNum;
    public int m_nUserItemRank;
    public long m_lSystemItemUnique;
    public int m_nSystemItemNum;
    public int m_nSystemItemRank;
    public int m_nCategory;
    public int m_nSort;

    public Barter()
    {
        Init();
    }

    public void Init()
    {
        m_lBarterUnique = 0L;
        m_nCharKind = 0;
        m_nSwapType = 0;
        m_lUserItemUnique = 0L;
        m_nUserItemNum = 0;
        m_nUserItemRank = 0;
        m_lSystemItemUnique = 0L;
        m_nSystemItemNum = 0;
        m_nSystemItemRank = 0;
        m_nCategory = 0;
        m_nSort = 0;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        int nCount = 0;
        tsRow.GetColumn(nCount++, out m_lBarterUnique);
        tsRow.GetColumn(nCount++, out m_nCharKind);
        tsRow.GetColumn(nCount++, out m_nSwapType);
        tsRow.GetColumn(nCount++, out m_lUserItemUnique);
        // Column 4 is passed over without being stored, so the user item count comes from column
        // 5. Dropping this increment would shift every later field by one column.
        nCount++;
        tsRow.GetColumn(nCount++, out m_nUserItemNum);
        tsRow.GetColumn(nCount++, out m_nUserItemRank);
        tsRow.GetColumn(nCount++, out m_lSystemItemUnique);
        // Column 8 is skipped the same way. The system item count is read from column 9, and sort
        // ends up in column 12.
        nCount++;
        tsRow.GetColumn(nCount++, out m_nSystemItemNum);
        tsRow.GetColumn(nCount++, out m_nSystemItemRank);
        tsRow.GetColumn(nCount++, out m_nCategory);
        tsRow.GetColumn(nCount++, out m_nSort);
    }
}
