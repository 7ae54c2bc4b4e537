/*
 * Stores DUNGEON_PORTAL rows keyed by PORTAL_UNIQUE in one lazily created instance.
 * NrTableDungeonPortal.ParseRowData fills it through AddData, which keeps the first row per
 * unique. The queries filter by dungeon id and section id. Get_Value with an array and
 * Get_PortalUnique probe the keys 0 to Count-1, so they reach only portals whose unique lies in
 * that range. GetDungeonPortalFromPos and Get_Warp_Link iterate the stored values instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DUNGEON_PORTAL_Manager
{

	public DUNGEON_PORTAL_Manager() { m_dyDungeonPortal = new Dictionary<int, DUNGEON_PORTAL>(); Clear(); }
    static DUNGEON_PORTAL_Manager s_cInstance = null;

    public void Clear() { m_dyDungeonPortal.Clear(); }

    /// <summary>
    /// 던전 즉지 소환 전달인자를 반환하는 함수 (유일자원)
    /// </summary>
    static public DUNGEON_PORTAL_Manager Get_Instance()
    {
        if (s_cInstance == null) s_cInstance = new DUNGEON_PORTAL_Manager();
        return s_cInstance;
    }

    /// <summary>
    /// 던전 즉지 소환 컬렉션을 반환하는 함수
    /// </summary>
    public Dictionary<int, DUNGEON_PORTAL> Get_Collection()
    {
        return m_dyDungeonPortal;
    }

    /// <summary>
    /// 던전 즉와 소환 전달인자를 반환하는 함수
    /// </summary>
    public DUNGEON_PORTAL Get_Value(int _PortalUnique)
    {
        // Returns null when no portal has this unique.
        if (m_dyDungeonPortal.ContainsKey(_PortalUnique)) return m_dyDungeonPortal[_PortalUnique];
        return null;
    }

    /// <summary>
    /// 던전 즉시 소환 전달인자를 반환하는 함수
    /// </summary>
    public void Get_Value(short a_shDungeonID, byte a_bySectionID, ref DUNGEON_PORTAL[] _rDungeonPortal)
    {
        int nIndex = 0;
        // Example: with uniques 0, 1 and 5 stored, Count is 3, so keys 0, 1 and 2 are probed and
        // portal 5 is never seen.
        for (int I = 0; I < m_dyDungeonPortal.Count; I++)
        {
            if (m_dyDungeonPortal.ContainsKey(I))
            {
                if (m_dyDungeonPortal[I].DUN_ID == a_shDungeonID && m_dyDungeonPortal[I].SEC_ID == a_bySectionID)
                {
                    // The caller sizes the array. Matches fill it from index 0, any slots past the
                    // last match keep their old contents, and more matches than slots throws
                    // IndexOutOfRangeException.
                    _rDungeonPortal[nIndex++] = m_dyDungeonPortal[I];
                }
            }
        }
    }

    /// <summary>
    /// 위치로 던전 포탈을 찾아서 리턴
    /// </summary>
    public DUNGEON_PORTAL GetDungeonPortalFromPos(short sDungeonID, byte bySectionID, Vector3 vPos)
    {
        DUNGEON_PORTAL rTempDungeonPortal = null;

        Vector3 PortalPos;
        PortalPos = new Vector3();

        // The search starts at 255, so a portal 255 or more units away is never chosen; if none is
        // closer, the result is null.
        float fShortDist = Byte.MaxValue;
		
		foreach(KeyValuePair<int, DUNGEON_PORTAL> objList in m_dyDungeonPortal)
		{
			DUNGEON_PORTAL rTempList = objList.Value;
			
			if(rTempList.DUN_ID != sDungeonID) continue;
			if(rTempList.SEC_ID != bySectionID) continue;
			
			PortalPos.x = rTempList.WARP_OBJ_X;
			PortalPos.y = rTempList.WARP_OBJ_Y;
			PortalPos.z = rTempList.WARP_OBJ_Z;
			
			// The strict comparison means that on a tie, the portal met first in dictionary order
			// wins.
			if(fShortDist > Vector3.Distance(PortalPos, vPos))
			{
				fShortDist = Vector3.Distance(PortalPos, vPos);
				rTempDungeonPortal = rTempList;
			}
		}

        return rTempDungeonPortal;
    }

    /// <summary>
    /// 포탈 번호로 포탈 고유번호 구하기
    /// </summary>
    public int Get_PortalUnique(short a_shDungeonID, byte a_bySectionID)
    {
        for (int I = 0; I < m_dyDungeonPortal.Count; I++)
        {
            if (m_dyDungeonPortal.ContainsKey(I))
            {
                if (m_dyDungeonPortal[I].DUN_ID == a_shDungeonID && m_dyDungeonPortal[I].SEC_ID == a_bySectionID)
                {
                    return m_dyDungeonPortal[I].PORTAL_UNIQUE;
                }
            }
        }
        // A result of 0 for no match looks the same as a portal whose unique is 0.
        return 0;
    }

    public int Get_Warp_Link(short a_shDungeonID, byte a_bySectionID)
    {
		foreach(DUNGEON_PORTAL rTempList in m_dyDungeonPortal.Values)
		{
            if (rTempList.DUN_ID == a_shDungeonID && rTempList.SEC_ID == a_bySectionID)
            {
                // The first match in dictionary order wins; the short id is widened to int.
                return rTempList.WARP_LINK_WARP_ID;
            }
		}

        return 0;
    }

    /// <summary>
    /// 던전 즉시 소환 정보 컬렉션에 던전 즉시 소환 정보를 넣는 함수
    /// </summary>
    public void AddData(DUNGEON_PORTAL data)
    {
        // A duplicate unique keeps the first row that was added.
        if (m_dyDungeonPortal.ContainsKey(data.PORTAL_UNIQUE) == false) m_dyDungeonPortal.Add(data.PORTAL_UNIQUE, data);
    }


    Dictionary<int, DUNGEON_PORTAL> m_dyDungeonPortal = null;
}
