/*
 * Singleton store for staff office research: the level of each research index, the one job in
 * progress, the territory cell being worked on and the selected general. ConfirmComplete sends a
 * completion request for the current job only while it is active. ReleaseStaffOfficeResearchWork
 * zeroes the job so that IsWork turns false. GetResearchTimeDecreaseRate turns buffs and the
 * general's territory stat into a multiplier for research time.
 */
using System.Collections.Generic;
using PROTOCOL.GAME;

public class StaffOfficeManager : NrTSingleton<StaffOfficeManager>
{
    Dictionary<long, StaffOfficeResearch> m_listStaffOfficeResearch = new Dictionary<long, StaffOfficeResearch>();
    /// <summary>
    /// The single job object is reset in place and never replaced, so GetStaffOfficeResearchWork
    /// never returns null.
    /// </summary>
    StaffOfficeResearchWork m_staffOfficeResearchWork = new StaffOfficeResearchWork();

    int				m_i32CellPos;		// 작업하는 영토의 실제 좌표	
	long			m_i64SelectedGeneralID;

    StaffOfficeManager()
    {

    }

	/// <summary> 초기화 한다 </summary>
	public bool Initialize()
	{
		return true;
	}

	/// <summary> 삭제한다 </summary>
	public void Clear()
	{
        m_listStaffOfficeResearch.Clear();
        ReleaseStaffOfficeResearchWork();
	}

    public void SetStaffOfficeResearch( long i64Idx, int i32Level )
    {
        // A non-positive index or level is ignored; an existing entry only has its level updated.
        if( i64Idx <= 0 || 0 >= i32Level)
            return;

        if( m_listStaffOfficeResearch.ContainsKey(i64Idx) == false )
        {
            StaffOfficeResearch kResearch = new StaffOfficeResearch();
            if( kResearch != null )
            {
                kResearch.SetIdx(i64Idx);
                kResearch.SetLevel(i32Level);
                m_listStaffOfficeResearch.Add(i64Idx, kResearch);
            }
        }
        else
        {
            m_listStaffOfficeResearch[i64Idx].SetLevel( i32Level );
        }
    }

    public StaffOfficeResearch GetStaffOfficeResearch( long i64Idx )
    {
        if( m_listStaffOfficeResearch.ContainsKey( i64Idx ) == true )
        {
            return m_listStaffOfficeResearch[i64Idx];
        }

        return null;
    }

    /// <summary>
    /// Overwrites all four fields of the shared job in place; an index, level or completion time of
    /// 0 leaves the job inactive.
    /// </summary>
    public void SetStaffOfficeResearchWork( long i64Idx, int i32Level, long i64CompleteTime, long i64GeneralID )
    {
        m_staffOfficeResearchWork.SetIdx( i64Idx );
        m_staffOfficeResearchWork.SetLevel( i32Level );
        m_staffOfficeResearchWork.SetCompleteTime( i64CompleteTime );
        m_staffOfficeResearchWork.SetGeneralID( i64GeneralID );
    }	

    public StaffOfficeResearchWork GetStaffOfficeResearchWork()
    {
        return m_staffOfficeResearchWork;
    }

    public void ReleaseStaffOfficeResearchWork()
    {
        m_staffOfficeResearchWork.SetIdx(0);
        m_staffOfficeResearchWork.SetLevel(0);
        m_staffOfficeResearchWork.SetCompleteTime(0);
        m_staffOfficeResearchWork.SetGeneralID(0);
	}

    public void ReleaseStaffOfficeResearch()
    {
       m_listStaffOfficeResearch.Clear();
    }

    public void SetCellPos( int i32CellPos )
    {
	    m_i32CellPos = i32CellPos;
    }
    public int GetCellPos()
    {
        return m_i32CellPos;
    }

	public void ConfirmComplete()
	{
		StaffOfficeResearchWork work = GetStaffOfficeResearchWork();
		if ( work == null )
			return;

		if ( work.IsWork() == false )
			return;

		// Only the research index goes into the request.
		GS_RESEARCH_WORK_COMPLETE_REQ kPacket = new GS_RESEARCH_WORK_COMPLETE_REQ();
		kPacket.i64ResearchIDX = work.GetIdx();

		PROTOCOL.SendPacket.GetInstance().SendObject( 51206,  kPacket ); 
	}

    public void SetSelectedGeneralID(long i64SelectedGeneralID)
    {
        m_i64SelectedGeneralID = i64SelectedGeneralID;
    }

    public long GetSelectedGeneralID()
    {
        return m_i64SelectedGeneralID;
    }

    /// <summary>
    /// Returns (1 − rate + subRate) × (1 − stat/100), with the stat capped at the common constant
    /// first; e.g. rate 0.2, subRate 0.05, stat 25 gives 0.85 × 0.75 = 0.6375. With isGeneralOnly
    /// the territory terms stay 0, giving 1 − rate from the general's buff alone.
    /// </summary>
    public float GetResearchTimeDecreaseRate(long generalId, bool isGeneralOnly = false)
    {
		float rate = 0f;
		float subRate = 0f;
		float generalStateRate = 0f;

        if (!isGeneralOnly)
        {
            rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(rate, 0, 13800);		// 세력의 연구 시간 감소
            subRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(subRate, 0, 37200);	// 인재등용실 기술연구 시간 증가
            generalStateRate = Common_General.GetGeneralStatForTerritory(GetCellPos(), generalId);		// 영토의 장수 특성

            float maxTersRate = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.MAX_TERRITORY_ADMINISTRATOR_SKILL_EFFECT);
            if (generalStateRate > maxTersRate)
            {
                generalStateRate = maxTersRate;
            }

            generalStateRate *= 0.01f;
        }
		// The rate so far is passed back in as the first argument and the result replaces it; this
		// call runs in both modes.
		rate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(rate, generalId, 13800);	// 장수지휘의 연구 시간 감소

        float totalRate = (1f - rate + subRate) * (1f - generalStateRate);

        return totalRate;
    }
};
