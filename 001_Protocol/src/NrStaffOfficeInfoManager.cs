/*
 * Holds staff-office research data in two stores: one kind record per research index, and, per
 * research index, a map of detail records by level. Add and AddDetailInfo fill these stores, keep
 * the first record for each key and always return true. GetInfoList joins the two stores. For a
 * building and its level, it picks the highest matching detail level for each research and builds
 * a StaffOfficeInfo from the kind's text and icon fields plus that level.
 */
using System.Collections.Generic;

public class NrStaffOfficeInfoManager : NrTSingleton<NrStaffOfficeInfoManager>
{
	private Dictionary<long, STAFF_OFFICE_KIND> m_staffOfficeKindInfo = new Dictionary<long, STAFF_OFFICE_KIND>();
	private Dictionary<long, Dictionary<int, STAFF_OFFICE_DETAIL>> m_staffOfficeDetailInfo = new Dictionary<long, Dictionary<int, STAFF_OFFICE_DETAIL>>();
	/// <summary>
	/// Shared result buffer for GetInfoList. It is cleared and refilled on every call, so a list
	/// returned earlier changes when GetInfoList runs again.
	/// </summary>
	private List<StaffOfficeInfo> m_staffOfficeInfo = new List<StaffOfficeInfo>();

	private NrStaffOfficeInfoManager() { }

	//--------------------------------------------------------------------------------
	public bool Initialize()
	{
		return true;
	}

	//--------------------------------------------------------------------------------
	public void Clear()
	{
		m_staffOfficeKindInfo.Clear();
		foreach(long research_index in m_staffOfficeDetailInfo.Keys)
		{
			m_staffOfficeDetailInfo[research_index].Clear();
		}
		m_staffOfficeDetailInfo.Clear();
	}

	//--------------------------------------------------------------------------------
	public bool Add(STAFF_OFFICE_KIND cSTAFF_OFFICE_KIND)
	{
		if(m_staffOfficeKindInfo.ContainsKey(cSTAFF_OFFICE_KIND.RESEARCH_IDX) == false)
		{
			m_staffOfficeKindInfo.Add(cSTAFF_OFFICE_KIND.RESEARCH_IDX, cSTAFF_OFFICE_KIND);
		}
		return true;
	}

	//--------------------------------------------------------------------------------
	public STAFF_OFFICE_KIND Get(long i64ResearchIdx)
	{
		if(m_staffOfficeKindInfo.ContainsKey(i64ResearchIdx) == true)
		{
			return m_staffOfficeKindInfo[i64ResearchIdx];
		}

		return null;
	}

	//--------------------------------------------------------------------------------
	public Dictionary<long, STAFF_OFFICE_KIND>.ValueCollection GetList()
	{
		return m_staffOfficeKindInfo.Values;
	}

	//--------------------------------------------------------------------------------
	public bool AddDetailInfo(STAFF_OFFICE_DETAIL cSTAFF_OFFICE_DETAIL)
	{
		if(m_staffOfficeDetailInfo.ContainsKey(cSTAFF_OFFICE_DETAIL.RESEARCH_IDX) == false)
		{
			m_staffOfficeDetailInfo.Add(cSTAFF_OFFICE_DETAIL.RESEARCH_IDX, new Dictionary<int, STAFF_OFFICE_DETAIL>());
		}

		if(m_staffOfficeDetailInfo[cSTAFF_OFFICE_DETAIL.RESEARCH_IDX].ContainsKey(cSTAFF_OFFICE_DETAIL.LEVEL) == false)
		{
			m_staffOfficeDetailInfo[cSTAFF_OFFICE_DETAIL.RESEARCH_IDX].Add(cSTAFF_OFFICE_DETAIL.LEVEL, cSTAFF_OFFICE_DETAIL);
		}

		return true;
	}

	//--------------------------------------------------------------------------------
	public STAFF_OFFICE_DETAIL GetDetailInfo(long i64ResearchIdx, int i32Level)
	{
		if(m_staffOfficeDetailInfo.ContainsKey(i64ResearchIdx) == true)
		{
			if(m_staffOfficeDetailInfo[i64ResearchIdx].ContainsKey(i32Level) == true)
			{
				return m_staffOfficeDetailInfo[i64ResearchIdx][i32Level];
			}
		}

		return null;
	}

	//--------------------------------------------------------------------------------
	public Dictionary<int, STAFF_OFFICE_DETAIL>.ValueCollection GetDetailList(long i64ResearchIdx)
	{
		// Returns null, not an empty collection, for an unknown research index, which is why
		// GetInfoList checks before iterating.
		if(m_staffOfficeDetailInfo.ContainsKey(i64ResearchIdx) == true)
		{
			return m_staffOfficeDetailInfo[i64ResearchIdx].Values;
		}

		return null;
	}

	//--------------------------------------------------------------------------------
	public int GetMaxLevel(long i64ResearchIdx)
	{
		if(m_staffOfficeDetailInfo.ContainsKey(i64ResearchIdx) == true)
		{
			// Returns how many distinct levels are stored for the research, not the largest LEVEL
			// value; levels 1, 2 and 5 give 3.
			return m_staffOfficeDetailInfo[i64ResearchIdx].Count;
		}

		return 0;
	}

	//--------------------------------------------------------------------------------
	public List<StaffOfficeInfo> GetInfoList(long i64BuildingUnique, int i32BuildingLevel)
	{
		m_staffOfficeInfo.Clear();

		// i32NeedBuildingLevel holds the best level found for the current research and is reset
		// for each research; akResearchWithLevel maps each research index to that level.
		int						i32NeedBuildingLevel = 0;
		Dictionary<long, int>	akResearchWithLevel	 = new Dictionary<long, int>();

		foreach(STAFF_OFFICE_KIND cKind in GetList())
        {
			if (null != cKind)
            {
				if (null != GetDetailList(cKind.RESEARCH_IDX))
                {
					i32NeedBuildingLevel = 0;
					foreach (STAFF_OFFICE_DETAIL cDetail in GetDetailList(cKind.RESEARCH_IDX))
					{
						// Only details whose required building and required level both equal the
						// arguments count. For example, take details at levels 1 and 2 that need
						// building 5 at level 3, and a level 3 detail that needs level 4; a call
						// with (5, 3) records level 2.
						if (cDetail.NEED_BUILDING_IDX == i64BuildingUnique && cDetail.NEED_BUILDING_LEVEL == i32BuildingLevel)
						{
							// Because the running best starts at 0, a detail with LEVEL 0 or below
							// is never recorded.
							if(i32NeedBuildingLevel < cDetail.LEVEL)
							{
								i32NeedBuildingLevel = cDetail.LEVEL;
								if(akResearchWithLevel.ContainsKey(cKind.RESEARCH_IDX) == false)
								{
									akResearchWithLevel.Add(cKind.RESEARCH_IDX, i32NeedBuildingLevel);
								}
								else
								{
									akResearchWithLevel[cKind.RESEARCH_IDX] = i32NeedBuildingLevel;
								}
							}
						}
					}
                }
			}
		}

		StaffOfficeInfo cInfo		= null;

		// The second pass turns each recorded (research, level) pair into one StaffOfficeInfo; a
		// pair whose kind or detail lookup returns null is skipped.
		foreach (long i64Key in akResearchWithLevel.Keys)
		{
			STAFF_OFFICE_KIND		 cKind =	Get(i64Key);
			if(null == cKind)
            {
				continue;
            }

			STAFF_OFFICE_DETAIL	 cDetail = GetDetailInfo(i64Key, akResearchWithLevel[i64Key]);
			if(null == cDetail)
            {
				continue;
            }

			cInfo							= new StaffOfficeInfo();
			cInfo.LANG_TYPE					= cKind.LANG_TYPE;
			cInfo.LANG_IDX					= cKind.LANG_IDX;
			cInfo.LANG_TYPE_EXPLAIN			= cKind.LANG_TYPE_EXPLAIN;
			cInfo.LANG_IDX_EXPLAIN			= cKind.LANG_IDX_EXPLAIN;
			cInfo.ICON_NAME					= cKind.ICON_NAME;
			cInfo.RESEARCH_IDX				= cKind.RESEARCH_IDX;
			cInfo.RESEARCH_LEVEL			= cDetail.LEVEL;

			m_staffOfficeInfo.Add(cInfo);
		}

		return m_staffOfficeInfo;
	}

} // public class NrStaffOfficeInfoManager : NrTSingleton<NrStaffOfficeInfoManager>
