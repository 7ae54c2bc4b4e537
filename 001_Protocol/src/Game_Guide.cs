using ValtaNix;

/// <summary>
/// Guide row: type, target value, timing, level range and text keys for balloon, talk and button.
/// </summary>
public class Game_Guide : NrTableData
{
    // Game_Guide 정보의 고유번호
    public int m_nUnique;
    // Game_Guide 정보의 타입
    public int m_nType;
    // Game_Guide 정보의 언어값
    public long m_lValue;
    // Game_Guide 정보의 시간
    public long m_lTime;
    // Game_Guide 정보의 정렬
    public int m_nSort;
    // Game_Guide 정보의 레벨 
    public int m_nMinLevel;
    // Game_Guide 정보의 레벨
    public int m_nMaxLevel;
    // Game_Guide 정보뒤풍선말 
    public string m_strBaloonTextKey;
    // Game_Guide 정보대화내용
    public string m_strTalkTextKey;
    // Game_Guide 정보 버튼
    public string m_strButtonTextKey;

    public Game_Guide()
    {
        Init();
    }

    public void Init()
    {
        m_nUnique = 0;
        m_nType = 0;
        m_lValue = 0L;
        m_lTime = 0L;
        m_nSort = 0;
        m_nMinLevel = 0;
        m_nMaxLevel = 0;
        m_strBaloonTextKey = string.Empty;
        m_strTalkTextKey = string.Empty;
        m_strButtonTextKey = string.Empty;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        // Reset first so missing columns keep zero or empty strings.
        Init();

        int nCount = 0;
        tsRow.GetColumn(nCount++, out m_nUnique);			// 가이드 튜토리얼 Unique 넘버
        // Column 1 is skipped; type comes from column 2 and later fields shift accordingly.
        nCount++;
        tsRow.GetColumn(nCount++, out m_nType);				// 가이드 타입
        tsRow.GetColumn(nCount++, out m_lValue);			// 타입이 도감에서 몬스터 또는 던전일 경우 해당 몬스터및 던전의 Unique넘버
        tsRow.GetColumn(nCount++, out m_lTime);				// 가이드 나타나는 시간
        tsRow.GetColumn(nCount++, out m_nSort);				// 정렬 번호
        tsRow.GetColumn(nCount++, out m_nMinLevel);				// 조건부 레벨
        tsRow.GetColumn(nCount++, out m_nMaxLevel);			// 조건부 레벨
        tsRow.GetColumn(nCount++, out m_strBaloonTextKey);	// 가이드 나타날 때 뒷풍선 멘트
        tsRow.GetColumn(nCount++, out m_strTalkTextKey);	// 가이드의 대화내용
        tsRow.GetColumn(nCount++, out m_strButtonTextKey);	// 버튼에 대한 표기
    }
}
