/// <summary>
/// Holds one soldier research job (research index, level, completion time, general and building
/// IDs) and derives its effective duration. IsWork treats the job as active only when all five
/// fields are positive. GetTotalTime takes the base TIME for the index and level, applies two buff
/// rates as TIME − TIME·rate + TIME·subRate, subtracts the general's territory stat as a percent
/// and floors at 0; e.g. TIME 1000, rate 0.1, subRate 0, stat 20 gives 900, then 720.
/// </summary>
public class SoldierResearchWork
{
    long m_i64Idx;
    int m_i32Level;
    long m_i64CompleteTime;
    long m_i64GeneralID;
    long m_i64BuildingID;

    public SoldierResearchWork()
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
        m_i64CompleteTime = i64CompleteTime;
    }

    public void SetGeneralID(long i64GeneralID)
    {
        m_i64GeneralID = i64GeneralID;
    }

    public void SetBuildingID(long i64BuildingID)
    {
        m_i64BuildingID = i64BuildingID;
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
        return m_i64CompleteTime;
    }

    public long GetGeneralID()
    {
        return m_i64GeneralID;
    }

    public long GetBuildingID()
    {
        return m_i64BuildingID;
    }

    public long GetTotalTime()
    {
        SOLDIER_RESEARCH_DETAIL kDetailInfo = NrTSingleton<NrSoldierResearchInfoManager>.Instance.GetDetailInfo(m_i64Idx, m_i32Level);
        if (kDetailInfo == null)
            return 0;

        double rate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0d, 0L, 13800);
        double subRate = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0d, 0L, 37200);
        long i64Time = (long)(kDetailInfo.TIME - (kDetailInfo.TIME * rate) + kDetailInfo.TIME * subRate);

        // The general stat is read for SoldierResearchManager's cell position and selected
        // general, not for m_i64GeneralID.
        double generalStateRate = Common_General.GetGeneralStatForTerritory(NrTSingleton<SoldierResearchManager>.Instance.GetCellPos(), NrTSingleton<SoldierResearchManager>.Instance.GetSelectedGeneralID()) * 0.01;
        i64Time -= (long)(i64Time * generalStateRate);
        i64Time = System.Math.Max(0L, i64Time);

        return i64Time;
    }

    public bool IsWork()
    {
        if (0 < m_i64Idx && 0 < m_i32Level && 0 < m_i64CompleteTime && 0 < m_i64GeneralID && 0 < m_i64BuildingID)
            return true;

        return false;
    }
}
