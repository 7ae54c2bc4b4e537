/*
 * Keeps two lists that gate game features: content-disable entries and per-system on/off entries.
 * Entries are only appended, duplicates included. Clear_System empties the system list, while
 * Clear leaves both lists untouched, so this class never removes content entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using static Plugin_Common;

public class NrContentsDisableManager : NrTSingleton<NrContentsDisableManager>
{
	List<CONTENTS_DISABLE>	m_ContentsDisableList = new List<CONTENTS_DISABLE>();		// 컨텐츠 오픈 상태 리스트
	List<System_On_Off>		m_lsSystem = new List<System_On_Off>();						// 특정 시스템 on/off 상태.
	
	//------------------------------------------------------------------------------
	/// <summary>
	/// 생성자...
	/// </summary>
	//------------------------------------------------------------------------------
	NrContentsDisableManager ()
	{
	}


	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	public void Clear ()
	{	
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 컨텐츠 오픈 상태 리스트 추가
	/// </summary>
	/// <param name="ContentsDisable">Contents disable.</param>
	//------------------------------------------------------------------------------
	public void Add (CONTENTS_DISABLE ContentsDisable)
	{
		m_ContentsDisableList.Add (ContentsDisable);
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 해당 컨텐츠가 비활성화 상태인지 검사
	/// </summary>
	/// <returns><c>true</c>, if disable was ised, <c>false</c> otherwise.</returns>
	/// <param name="eContentsDisable">E contents disable.</param>
	//------------------------------------------------------------------------------
	public bool IsDisable (E_CONTENTS_DISABLE eContentsDisable)
	{
		// A content counts as disabled as soon as any entry with its type exists; no other field
		// of the entry is consulted.
		foreach (CONTENTS_DISABLE kCont in m_ContentsDisableList)
		{
			if (kCont.m_nType == (int)eContentsDisable)
				return true;
		}
		return false;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 특정 시스템의 On/Off 리스트 초기화
	/// </summary>
	//------------------------------------------------------------------------------
	public void	Clear_System()
	{
		m_lsSystem.Clear();
	}

	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	public void	Set_System( System_On_Off a_cValue )
	{
		// There is no check for an existing entry of the same type, so a later Set_System cannot
		// override an earlier one.
		m_lsSystem.Add( a_cValue );
	}

	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	public bool	Is_System( E_SYSTEM_ON_OFF_TYPE a_eType )
	{
		// Only the first entry with the type decides, so if two entries share a type with flags 0
		// then 1, the result is false; any flag other than 1 means off.
		for( int i=0; i<m_lsSystem.Count; ++i )
		{
			if( m_lsSystem[i].m_nType == (int)a_eType )
				return (m_lsSystem[i].m_byOnOff==1)?true:false;
		}
		// A system with no entry reads as off.
		return false;
	}
}
