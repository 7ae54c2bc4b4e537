using System;
using System.Collections.Generic;
using ValtaNix;










public class SYSTEM_CONSTANT_INFO : NrTableData
{
	public int		i32Index;
	public Int64	i64Value;


	public SYSTEM_CONSTANT_INFO()
	{
		Init();
	}

	public void Init()
	{
		i32Index					= 0;
		i64Value					= 0;
	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		tsRow.GetColumn(0, out i32Index);
		tsRow.GetColumn(1, out i64Value);
	}


}


public class BASE_SYSTEM_CONSTANT_Manger : NrTableBase
{
    /// <summary>
    /// The second base flag is false here, while the other tables in these files pass
    /// DEFAULT_USE_VALDATEC_FROM_DBTABLE.
    /// </summary>
    private BASE_SYSTEM_CONSTANT_Manger(string strFilePath) : base(strFilePath, false, false)
    {
        XMLTagName = "system_constant";
    }


	private static BASE_SYSTEM_CONSTANT_Manger Instance = null;
	public static BASE_SYSTEM_CONSTANT_Manger GetInstance()
	{
		if(Instance == null)
		{
			Instance = new BASE_SYSTEM_CONSTANT_Manger(CDefinePath.SYSTEM_CONSTANT_PATH);
		}
		
		
		return Instance;
	}


	
    Dictionary<int, SYSTEM_CONSTANT_INFO> m_maCollection = new Dictionary<int, SYSTEM_CONSTANT_INFO>();
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
        SYSTEM_CONSTANT_INFO value = new SYSTEM_CONSTANT_INFO();
		value.SetData(tsRow);
		
		// Only the first row for an index is kept; later rows with the same index are ignored
		// without a log.
		if(!m_maCollection.ContainsKey(value.i32Index))
		{
			m_maCollection.Add(value.i32Index, value);
		}
	}
	
	/// <summary>
	/// Returns null and logs when the index was never loaded.
	/// </summary>
	public SYSTEM_CONSTANT_INFO GetInfo(int Index)
	{
		if( m_maCollection.ContainsKey(Index) == false)
		{
            TsLog.Log("m_maCollection null");
			return null;
		}
		
		return m_maCollection[Index];
	}


	/// <summary>
	/// 장착슬롯을 포함한 에픽 강화 편의성 기능
	/// </summary>
	/// <returns>true or false</returns>
	public bool can_enhance_material_edit()
	{
		// A missing row counts as enabled; a present row is enabled only when its value is above
		// zero, so 0 or a negative turns it off.
		int nIDX = 8;
		if (m_maCollection.ContainsKey(nIDX) == false)
		{
			// 기본 값은 활성화 관한 값
			return true;
		}

		return ((m_maCollection[nIDX].i64Value > 0) ? true : false);
	}

	/// <summary>
	/// Desc : Get_Value
	/// </summary>
	/// <param name="a_eIndex">eSYSTEM_CONSTANT형</param>
	/// <returns>INT64 형 value</returns>
	public Int64 Get_Value(Protocol.Plugin.Define.eSYSTEM_CONSTANT a_eIndex)
	{
		// An enum value with no loaded row reads as 0, so callers cannot tell a missing row from a
		// stored zero.
		SYSTEM_CONSTANT_INFO cSystemInfo = GetInfo((int)a_eIndex);

		if(cSystemInfo != null) {
			return cSystemInfo.i64Value;
		}

		return 0;
	}
}
