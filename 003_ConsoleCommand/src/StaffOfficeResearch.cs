/// <summary>
/// Pairs a staff office research index with its level and picks the colour tag for showing it: the
/// default tag when the index has no kind info, green once the level is above 0, and orange once
/// the level reaches the maximum, which overrides green.
/// </summary>
public class StaffOfficeResearch
{
    long m_i64Idx;
    int m_i32Level;

    public StaffOfficeResearch()
    {
        
    }

    public void SetIdx(long i64Idx)
    {
        m_i64Idx = i64Idx;
    }

    public void SetLevel(int i32Level)
    {
        m_i32Level = i32Level;
    }

    public long GetIdx()
    {
        return m_i64Idx;
    }

    public int GetLevel()
    {
        return m_i32Level;
    }

	public string GetColorString()
	{
		string strcolor = "[7F7F7F]";
		STAFF_OFFICE_KIND kKindInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.Get(m_i64Idx);
		if ( kKindInfo == null )
			return strcolor;

		const string greenColor = "[99CC00]";
		const string orangeColor = "[FBC432]";

		if (0 < m_i32Level)
		{
			strcolor = greenColor;
		}

		// If the maximum is 0 or less, even level 0 gets orange.
		int maxLevel = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetMaxLevel(m_i64Idx);
		if (maxLevel <= m_i32Level)
		{
			strcolor = orangeColor;
		}

		return strcolor;
	}
}
