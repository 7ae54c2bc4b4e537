/// <summary>
/// The soldier research of the territory: the cell of the building it is done in and the general
/// chosen to lead it, whose stats shorten the research (SoldierResearchWork.GetTotalTime).
/// </summary>
public class SoldierResearchManager : NrTSingleton<SoldierResearchManager>
{
	private int m_i32CellPos;
	private long m_i64SelectedGeneralID;

	private SoldierResearchManager()
	{
	}

	public void SetCellPos(int i32CellPos)
	{
		m_i32CellPos = i32CellPos;
	}

	public int GetCellPos()
	{
		return m_i32CellPos;
	}

	public void SetSelectedGeneralID(long i64SelectedGeneralID)
	{
		m_i64SelectedGeneralID = i64SelectedGeneralID;
	}

	public long GetSelectedGeneralID()
	{
		return m_i64SelectedGeneralID;
	}
}
