/*
 * Holds one card reward row of the dungeon event map, read by column position.
 */
using static ValtaNix.NDataReader;

public class User_Dungeon_Card : NrTableData
{
	public int			m_nIndex;
	public int			m_nGroup;
	public long			m_lItemUnique;
	public int			m_nItemNum;
	public string		m_strPortrait;
	public long			m_lUnique;							// 던전 인덱스

	public User_Dungeon_Card()
	{
		Init();
	}

	public void Init()
	{
		m_nIndex = 0;
		m_nGroup = 0;
		m_lItemUnique = 0;
		m_nItemNum = 0;
		m_strPortrait = string.Empty;
		m_lUnique = 0;
	}

	public override void SetData( Row tsRow )
	{
		Init();

		int a = 0;
		tsRow.GetColumn( a++, out m_nIndex );
		tsRow.GetColumn( a++, out m_nGroup );
		// Columns 2, 3 and 4 are skipped, so the item unique comes from column 5, the item count
		// from 6, the portrait from 7 and the dungeon unique from 8.
		a++;
		a++;
		a++;
		tsRow.GetColumn( a++, out m_lItemUnique );
		tsRow.GetColumn( a++, out m_nItemNum );
		tsRow.GetColumn( a++, out m_strPortrait );
		tsRow.GetColumn( a++, out m_lUnique );
	}
}
