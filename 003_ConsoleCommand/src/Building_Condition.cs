using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A building standing on a cell of the territory scene: which building it is (its unique, which
/// names kind and level), its state (0 sound, else ruined), the work going on in it, when that
/// started and ends, and the marks of the generals helping. A change of the building or its state
/// is kept in the territory's build data (USER.TerritoryBuild) too.
/// </summary>
public class Building_Condition
{
	private long m_lTID;
	private int m_nCellPos;
	private int m_nIdx;
	private int m_nLevel;
	private int m_nStatus;
	private byte m_byWorkType;
	private float m_fStartTime;
	private long m_lLeftTime;
	private long m_lCompleteTime;
	private bool m_bBuildEffect;
	private HashSet<int> m_kSupportGenKind = new HashSet<int>();

	public Building_Condition(long a_lTID, int a_nCellPos, int a_nIdx, int a_nStatus)
	{
		m_lTID = a_lTID;
		m_nCellPos = a_nCellPos;
		m_nStatus = a_nStatus;
		m_nIdx = a_nIdx;
		m_nLevel = (a_nIdx > 0) ? ConvertToBuildingLevel(a_nIdx) : 0;
	}

	/// <summary>
	/// The level of a building unique, from the building table.
	/// </summary>
	public static int ConvertToBuildingLevel(int a_nIdx)
	{
		return NrTable_Building_Info_Manager.GetInstance().Get_Level(a_nIdx);
	}

	public int GetCellPos()			{ return m_nCellPos; }
	public int GetIdx()				{ return m_nIdx; }
	public int GetLevel()			{ return m_nLevel; }
	public int GetStatus()			{ return m_nStatus; }
	public byte GetWorkType()		{ return m_byWorkType; }
	public float GetStartTime()		{ return m_fStartTime; }
	public long GetLeftTime()		{ return m_lLeftTime; }
	public long GetCompleteTime()	{ return m_lCompleteTime; }
	public bool IsBuildEffect()		{ return m_bBuildEffect; }

	public void SetIdx(int a_nIdx)
	{
		SetIdx(a_nIdx, true);
	}

	/// <summary>
	/// The building becomes another (built, raised or torn down); its level follows. With
	/// a_bEffect the change is shown.
	/// </summary>
	public void SetIdx(int a_nIdx, bool a_bEffect)
	{
		m_nIdx = a_nIdx;
		m_nLevel = (a_nIdx > 0) ? ConvertToBuildingLevel(a_nIdx) : 0;
		m_bBuildEffect = a_bEffect;
		KeepBuildData();
	}

	private void KeepBuildData()
	{
		if (m_nIdx > 0)
			USER.TerritoryBuild.GetInstance().BuildingRestoration(m_lTID, (short)m_nIdx, m_nCellPos, m_nStatus);
	}

	/// <summary>
	/// Level 0 means the cell is empty again.
	/// </summary>
	public void SetBuildingLevel(int a_nLevel)
	{
		m_nLevel = a_nLevel;
		if (a_nLevel <= 0)
		{
			m_nIdx = 0;
			m_byWorkType = 0;
		}
	}

	public void SetStatus(int a_nStatus)
	{
		m_nStatus = a_nStatus;
		KeepBuildData();
	}

	public void SetWorkType(byte a_byWorkType)
	{
		m_byWorkType = a_byWorkType;
	}

	public void SetStartTime(float a_fStartTime)
	{
		m_fStartTime = a_fStartTime;
	}

	/// <summary>
	/// The work's end moved (a speed-up): the tick it ends at and its whole length.
	/// </summary>
	public void ChangeCoolTime(long a_lLeftTime, long a_lCompleteTime)
	{
		m_lLeftTime = a_lLeftTime;
		m_lCompleteTime = a_lCompleteTime;
	}

	/// <summary>
	/// A general of the kind helps the work: its mark is shown on the building.
	/// </summary>
	public void SetSupportEffect(int a_nGenKind)
	{
		m_kSupportGenKind.Add(a_nGenKind);
	}

	public void DeleteHeadUp(int a_nGenKind)
	{
		m_kSupportGenKind.Remove(a_nGenKind);
	}

	public bool IsSupport(int a_nGenKind)
	{
		return m_kSupportGenKind.Contains(a_nGenKind);
	}
}
