using static ValtaNix.NDataReader;

/// <summary>
/// One event dungeon row. Up to m_lTime the columns match Infinity_Tower; after that come win/lose
/// rewards instead of first/repeat ones.
/// </summary>
public class User_Dungeon : NrTableData
{
	public long			m_lUnique = 0;							// 던전 인덱스
	public long			m_lItemUnique = 0;						// 매일 1회 아이템 인덱스
	public int			m_nItemNum = 0;							// 매일 1회 아이템 개수
	public long			m_lMoney = 0;							// 클리어 시 퀘스트 보상 돈
	public int			m_nLevelMin = 0;						// 최소 입장 제한 레벨
	public int			m_nLevelMax = 0;						// 최대 입장 제한 레벨
	public short		m_shDungeonID = 0;						// DB던전인덱스
	public byte			m_bySectionID = 0;						// DB섹션인덱스
	public int			m_nTodayCount = 0;						// 하루 횟수 제한
	public long			m_lTime = 0;							// 제한 시간
	public long			m_lExpWin = 0;							// 성공 경험치
	public long			m_lExpLose = 0;							// 실패 경험치
	public long			m_lItemUniqueWin = 0;					// 성공 시 아이템
	public int			m_nItemNumWin	= 0;					// 성공 시 아이템 개수
	public long			m_lItemUniqueLose = 0;					// 실패 시 아이템
	public int			m_nItemNumLose = 0;						// 실패 시 아이템 개수

	public User_Dungeon()
	{
		Init();
	}

	public void Init()
	{
		m_lUnique = 0;
		m_lItemUnique = 0;
		m_nItemNum = 0;
		m_lMoney = 0;
		m_shDungeonID = 0;
		m_bySectionID = 0;
		m_nTodayCount = 0;
		m_lTime = 0;
		m_lExpWin = 0;
		m_lExpLose = 0;
		m_lItemUniqueWin = 0;
		m_nItemNumWin = 0;
		m_lItemUniqueLose = 0;
		m_nItemNumLose = 0;
	}

	public override void SetData( Row tsRow )
	{
		Init();

		// Columns are read in field order starting at 0, so m_lExpWin is column 10 and
		// m_nItemNumLose is column 15. The file must keep this order.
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
		tsRow.GetColumn( a++, out m_lExpWin );
		tsRow.GetColumn( a++, out m_lExpLose );
		tsRow.GetColumn( a++, out m_lItemUniqueWin );
		tsRow.GetColumn( a++, out m_nItemNumWin );
		tsRow.GetColumn( a++, out m_lItemUniqueLose );
		tsRow.GetColumn( a++, out m_nItemNumLose );
	}
}
