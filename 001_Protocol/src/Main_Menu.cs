/*
 * Holds one quick menu row: index, sort, type, key, texture key, language type and language index.
 * SetData reads these in order from columns 0 to 6, after Init resets the strings to empty and the
 * numbers to zero.
 */
using ValtaNix;

public class Main_Menu : NrTableData
{
    public int m_nIndex;
    public int m_nSort;
    public int m_nType;
    public int m_nKey;
    public string m_strTextureKey;
    public int m_nLangType;
    public string m_strLangIndex;

    public Main_Menu()
    {
        Init();
    }

    public void Init()
    {
        m_nIndex = 0;
        m_nSort = 0;
        m_nType = 0;
        m_nKey = 0;
        m_strTextureKey = string.Empty;
        m_nLangType = 0;
        m_strLangIndex = string.Empty;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        int nCount = 0;
        tsRow.GetColumn(nCount++, out m_nIndex);
        tsRow.GetColumn(nCount++, out m_nSort);
        tsRow.GetColumn(nCount++, out m_nType);
        tsRow.GetColumn(nCount++, out m_nKey);
        tsRow.GetColumn(nCount++, out m_strTextureKey);
        tsRow.GetColumn(nCount++, out m_nLangType);
        tsRow.GetColumn(nCount++, out m_strLangIndex);
    }
}
