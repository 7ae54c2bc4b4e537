/// <summary>
/// Holds the staff office research job in progress and derives its duration. IsWork needs only the
/// index, level and completion time to be positive; the general ID is not checked. GetTotalTime
/// applies TIME − TIME·rate + TIME·subRate, subtracts StaffOfficeManager's selected general's
/// territory stat as a percent and floors at 0. Unlike GetResearchTimeDecreaseRate, it does not cap
/// the stat.
/// </summary>
public class StaffOfficeResearchWork
{
    long m_i64Idx;
    int m_i32Level;
    long m_i64Complete;
    long m_i64GeneralID;

    public StaffOfficeResearchWork()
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

    public void SetCompleteTime(long i64CompleteTime)
    {
        m_i64Complete = i64CompleteTime;
    }

    public void SetGeneralID(long i64GeneralID)
    {
        m_i64GeneralID = i64GeneralID;
    }

    public long GetIdx()
    {
        return m_i64Idx;
    }

    public int GetLevel()
    {
        return m_i32Level;
    }

    public long GetCompleteTime()
    {
        return m_i64Complete;
    }

    public long GetGeneralID()
    {
        return m_i64GeneralID;
    }

    public long GetTotalTime()
    {
        // A missing detail entry for the index and level yields a total time of 0.
        STAFF_OFFICE_DETAIL kDetailInfo = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetDetailInfo(m_i64Idx, m_i32Level);
		if ( kDetailInfo == null )
			return 0;

		double rate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0d, 0L, 13800);				// 세력의 연구 시간 감소
		double subRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0d, 0L, 37200);			// 인재등용실 기술연구 시간 증가

        long i64Time = (long)(kDetailInfo.TIME - (kDetailInfo.TIME * rate) + kDetailInfo.TIME * subRate);

		double generalStateRate = Common_General.GetGeneralStatForTerritory(StaffOfficeManager.Instance.GetCellPos(), StaffOfficeManager.Instance.GetSelectedGeneralID()) * 0.01; // 영토의 장수 특성
		i64Time -= (long)(i64Time * generalStateRate);
        i64Time = System.Math.Max(0L, i64Time);

        return i64Time;
    }

    public bool IsWork()
    {
        if (0 < m_i64Idx && 0 < m_i32Level && 0 < m_i64Complete )
            return true;

        return false;
    }
}
