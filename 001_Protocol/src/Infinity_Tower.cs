using static ValtaNix.NDataReader;

/// <summary>
/// One row of the tower table, keyed by m_lUnique. The field order read in SetData must match the
/// column order of the file.
/// </summary>
public class Infinity_Tower : NrTableData
{
	public long			m_lUnique;							// 던전 인덱스
	public long			m_lItemUnique;						// 매일 1회 아이템 인덱스
	public int			m_nItemNum;							// 매일 1회 아이템 개수
	public long			m_lMoney;							// 클리어 시 퀘스트 보상 돈
	public int			m_nLevelMin;						// 최소 입장 제한 레벨
	public int			m_nLevelMax;						// 최대 입장 제한 레벨
	public short		m_shDungeonID;						// DB던전인덱스
	public byte			m_bySectionID;						// DB섹션인덱스
	public int			m_nTodayCount;						// 하루 횟수 제한
	public long			m_lTime;							// 제한 시간
	public long			m_lExpFirst;						// 처음 클리어 경헝치
	public long			m_lExpRepeat;						// 그 이후 경험치
	public long			m_lItemUniqueFirst;					// 처음 클리어 시 아이템 인덱스
	public int			m_nItemNumFirst;					// 처음 클리어 아이템 개수
	public long			m_lItemUniqueRepeat;				// 그 이후 클리어 시 아이템 인덱스
	public int			m_nItemNumRepeat;					// 그 이후 클리어 시 아이템 개수

	/// <summary>
	/// Display data: icon placement, the portrait character kind, and language type/index pairs
	/// that TableText resolves for the title and mission.
	/// </summary>
	public int			m_nIconX;
	public int			m_nIconY;
	public int			m_nCharKind;
	public int			m_nIconPosition;
	public int			m_nLangTypeTitle;
	public string		m_strLangIndexTitle;
	public int			m_nLangTypeMission;
	public string		m_strLangIndexMission;

	public Infinity_Tower()
	{
		Init();
	}

	public void Init()
	{
		m_lUnique = 0;
		m_lItemUnique = 0;
		m_nItemNum = 0;
		m_lMoney = 0;
		m_nLevelMin = 0;
		m_nLevelMax = 0;
		m_shDungeonID = 0;
		m_bySectionID = 0;
		m_nTodayCount = 0;
		m_lTime = 0;
		m_lExpFirst = 0;
		m_lExpRepeat = 0;
		m_lItemUniqueFirst = 0;
		m_nItemNumFirst = 0;
		m_lItemUniqueRepeat = 0;
		m_nItemNumRepeat = 0;
		m_nIconX = 0;
		m_nIconY = 0;
		m_nCharKind = 0;
		m_nIconPosition = 0;
		m_nLangTypeTitle = 0;
		m_strLangIndexTitle = string.Empty;
		m_nLangTypeMission = 0;
		m_strLangIndexMission = string.Empty;
	}

	public override void SetData( Row tsRow )
	{
		Init();

		// Columns are read strictly in sequence, so column n goes to the nth field. For example,
		// m_lUnique is column 0, m_nIconX is column 16 and m_strLangIndexMission is column 23.
		// Inserting or removing a field shifts every later one.
		int a = 0;
		tsRow.GetColumn( a++, out m_lUnique );
		tsRow.GetColumn( a++, out m_lItemUnique );
		tsRow.GetColumn( a++, out m_nItemNum );
		tsRow.GetColumn( a++, out m_lMoney );
		tsRow.GetColumn( a++, out m_nLevelMin );
		tsRow.GetColumn( a++, out m_nLevelMax );
		tsRow.GetColumn( a++, out m_shDungeonID );
		tsRow.GetColumn( a++, out m_bySectionID );
		tsRow.GetColumn( a++, out m_nTodayCount );
		tsRow.GetColumn( a++, out m_lTime );
		tsRow.GetColumn( a++, out m_lExpFirst );
		tsRow.GetColumn( a++, out m_lExpRepeat );
		tsRow.GetColumn( a++, out m_lItemUniqueFirst );
		tsRow.GetColumn( a++, out m_nItemNumFirst );
		tsRow.GetColumn( a++, out m_lItemUniqueRepeat );
		tsRow.GetColumn( a++, out m_nItemNumRepeat );

		tsRow.GetColumn( a++, out m_nIconX );
		tsRow.GetColumn( a++, out m_nIconY );
		tsRow.GetColumn( a++, out m_nCharKind );
		tsRow.GetColumn( a++, out m_nIconPosition );
		tsRow.GetColumn( a++, out m_nLangTypeTitle );
		tsRow.GetColumn( a++, out m_strLangIndexTitle );
		tsRow.GetColumn( a++, out m_nLangTypeMission );
		tsRow.GetColumn( a++, out m_strLangIndexMission );
	}
}
