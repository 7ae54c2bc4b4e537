/*
 * Loads world resource rows into a singleton dictionary keyed by resource unique, then resolves
 * the asset bundle path for a season. For each row, ParseRowData builds a WORLD_RESOURCE_INFO
 * through SetData and hands it to the manager's SetValue. Callers look a record up by its unique
 * with GetData, or go straight to a bundle name with Get_BundlePath.
 */
using UnityEngine;
using System.Collections.Generic;
using VALDATEC;
using ValtaNix;
using static ValtaNix.NDataReader;

public class WORLD_RESOURCE_INFO : NrTableData
{
	public long ResourceUnique;
	public string bundle_Spring = string.Empty;
	public string bundle_Summer = string.Empty;
	public string bundle_Autumn = string.Empty;
	public string bundle_Winter = string.Empty;

	public WORLD_RESOURCE_INFO()
	{
		Init();
	}

	public void Init()
	{
		ResourceUnique = 0;
		bundle_Spring = string.Empty;
		bundle_Summer = string.Empty;
		bundle_Autumn = string.Empty;
		bundle_Winter = string.Empty;
	}

	/// <summary>
	/// Reads the unique from column 0, skips columns 1 through 7, then reads the four seasonal
	/// bundle names from columns 8 through 11 in spring, summer, autumn, winter order; the
	/// increments must stay in step with the table's column layout.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();

		int i = 0;
		tsRow.GetColumn(i++, out ResourceUnique);
		i++;// ResourceName
		i++;// ResourceType
		i++;// ResourceSubType
		i++;// sizeX
		i++;// sizeY
		i++;// 스프링머터리얼
		i++;// to_의DP
		tsRow.GetColumn(i++, out bundle_Spring);
		tsRow.GetColumn(i++, out bundle_Summer);
		tsRow.GetColumn(i++, out bundle_Autumn);
		tsRow.GetColumn(i++, out bundle_Winter);
	}
}

public class NrTableWorldResource : NrTableBase
{
	public NrTableWorldResource(string a_strFilePath)
		: base(a_strFilePath)
	{
	}

	public override void ParseRowData(Row row)
	{
		WORLD_RESOURCE_INFO pData = new WORLD_RESOURCE_INFO();
		pData.SetData(row);

		NrTSingleton<NrTableWorldResource_Manager>.Instance.SetValue(pData);
	}
}

public class NrTableWorldResource_Manager : NrTSingleton<NrTableWorldResource_Manager>
{
	private Dictionary<long, WORLD_RESOURCE_INFO> m_WorldResourceInfo = new Dictionary<long, WORLD_RESOURCE_INFO>();

	private NrTableWorldResource_Manager()
	{
	}

	public void Clear()
	{
		m_WorldResourceInfo.Clear();
	}

	public void SetValue(WORLD_RESOURCE_INFO _value)
	{
		// Dictionary.Add throws on a duplicate key, so every row needs a distinct ResourceUnique,
		// and Clear has to run before the same data is loaded again.
		m_WorldResourceInfo.Add(_value.ResourceUnique, _value);
	}

	/// <summary>
	/// Returns null when the unique was never loaded.
	/// </summary>
	public WORLD_RESOURCE_INFO GetData(long _resource_unique)
	{
		if (m_WorldResourceInfo.ContainsKey(_resource_unique))
		{
			return m_WorldResourceInfo[_resource_unique];
		}

		return null;
	}

	/// <summary>
	/// 계절별 bundle경로 구하기
	/// </summary>
	/// <param name="_resource_unique">인덱스</param>
	/// <param name="_season">계절 eSEASON_TYPE</param>
	/// <returns>계절별 bundle경로</returns>
	public string Get_BundlePath( long _resource_unique, int _season )
	{
		WORLD_RESOURCE_INFO _obj = GetData( _resource_unique );

		if( null == _obj )
		{
			return string.Empty;
		}

		// A season value outside the four enum cases gives an empty string, the same as a missing
		// record, never null.
		switch( _season )
		{
		case (int)eSEASON_TYPE.SEASON_SPRING:		return _obj.bundle_Spring;
		case (int)eSEASON_TYPE.SEASON_SUMMER:		return _obj.bundle_Summer;
		case (int)eSEASON_TYPE.SEASON_AUTUMN:		return _obj.bundle_Autumn;
		case (int)eSEASON_TYPE.SEASON_WINTER:		return _obj.bundle_Winter;
		}

		return string.Empty;
	}
}
