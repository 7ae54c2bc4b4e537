/// <summary>
/// The quest guide: the place the current quest leads to (map index sum and cell) and whether
/// its marks are shown. A mini direction hides the marks and draws them again when it ends; a
/// quest past the first chapters resets the guide.
/// </summary>
public class NrWayPointManager : NrTSingleton<NrWayPointManager>
{
	private int m_nDesMapIndexSum;
	private short m_sDesX;
	private short m_sDesY;
	private bool m_bShowMarks;

	private NrWayPointManager()
	{
	}

	public bool HasGuide
	{
		get { return m_nDesMapIndexSum > 0; }
	}

	public bool IsShowMarks
	{
		get { return HasGuide && m_bShowMarks; }
	}

	/// <summary>
	/// Guides to a cell of a map; a map index sum of 0 or less leads nowhere and resets the guide.
	/// </summary>
	public void FindGuidePathAndDraw(int nDesMapIndexSum, short sDesX, short sDesY)
	{
		if (nDesMapIndexSum <= 0)
		{
			Reset();
			return;
		}
		m_nDesMapIndexSum = nDesMapIndexSum;
		m_sDesX = sDesX;
		m_sDesY = sDesY;
		m_bShowMarks = true;
	}

	/// <summary>
	/// Hides the marks and keeps the place, for ReDraw.
	/// </summary>
	public void ClearMarksAll()
	{
		m_bShowMarks = false;
	}

	/// <summary>
	/// Shows the marks of the place kept again, if there is one.
	/// </summary>
	public void ReDraw()
	{
		m_bShowMarks = HasGuide;
	}

	public void Reset()
	{
		m_nDesMapIndexSum = 0;
		m_sDesX = 0;
		m_sDesY = 0;
		m_bShowMarks = false;
	}
}
