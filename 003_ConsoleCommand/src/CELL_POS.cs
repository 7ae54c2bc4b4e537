/// <summary>
/// A cell of the world map, column and row, as the packets carry it.
/// </summary>
public class CELL_POS
{
	public int m_iPosX;
	public int m_iPosY;

	public CELL_POS()
	{
	}

	public CELL_POS(CELL_POS a_kPos)
	{
		if (a_kPos != null)
		{
			m_iPosX = a_kPos.m_iPosX;
			m_iPosY = a_kPos.m_iPosY;
		}
	}

	public CELL_POS(int a_iPosX, int a_iPosY)
	{
		m_iPosX = a_iPosX;
		m_iPosY = a_iPosY;
	}
}
