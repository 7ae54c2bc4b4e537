/*
 * Loads user castle rows, each covering a level range, into a singleton list and answers per-level
 * queries for the seasonal bundle path and the size. ParseRowData builds a WORLD_USER_CASTLE from
 * each row and appends it to the manager. GetBundlePath and GetSize both go through GetData, which
 * picks the first range containing the level, so the order rows are loaded in decides overlaps.
 */
using UnityEngine;
using System.Collections.Generic;
using VALDATEC;
using ValtaNix;
using static ValtaNix.NDataReader;

public class WORLD_USER_CASTLE : NrTableData
{
	public int LvMin;
	public int LvMax;
	/// <summary>
	/// Sizes start at 1, matching the fallback GetSize uses when no record covers a level.
	/// </summary>
	public float sizeX = 1.0f;
	public float sizeY = 1.0f;
	public string bundle_Spring = string.Empty;
	public string bundle_Summer = string.Empty;
	public string bundle_Autumn = string.Empty;
	public string bundle_Winter = string.Empty;

	public WORLD_USER_CASTLE()
	{
		Init();
	}

	public void Init()
	{
		LvMin = 0;
		LvMax = 0;
		sizeX = 1.0f;
		sizeY = 1.0f;
		bundle_Spring = string.Empty;
		bundle_Summer = string.Empty;
		bundle_Autumn = string.Empty;
		bundle_Winter = string.Empty;
	}

	/// <summary>
	/// Columns are read strictly in order: minimum level, maximum level, x size, y size, then the
	/// spring, summer, autumn and winter bundles in columns 4 through 7.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();

		int i = 0;
		tsRow.GetColumn(i++, out LvMin);
		tsRow.GetColumn(i++, out LvMax);
		tsRow.GetColumn(i++, out sizeX);
		tsRow.GetColumn(i++, out sizeY);
		tsRow.GetColumn(i++, out bundle_Spring);
		tsRow.GetColumn(i++, out bundle_Summer);
		tsRow.GetColumn(i++, out bundle_Autumn);
		tsRow.GetColumn(i++, out bundle_Winter);
	}
}

public class NrTableWorldUserCastle : NrTableBase
{
	public NrTableWorldUserCastle(string a_strFilePath)
		: base(a_strFilePath)
	{
	}

	public override void ParseRowData(Row row)
	{
		WORLD_USER_CASTLE pData = new WORLD_USER_CASTLE();
		pData.SetData(row);

		NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.SetValue(pData);
	}
}

public class NrTableWorldUserCastle_Manager : NrTSingleton<NrTableWorldUserCastle_Manager>
{
	private List<WORLD_USER_CASTLE> m_WorldUserCaslte = new List<WORLD_USER_CASTLE>();

	private NrTableWorldUserCastle_Manager()
	{
	}

	public void Clear()
	{
		m_WorldUserCaslte.Clear();
	}

	public void SetValue(WORLD_USER_CASTLE _value)
	{
		m_WorldUserCaslte.Add(_value);
	}

	/// <summary>
	/// Ranges are inclusive at both ends and checked in load order; for example, with rows 1–10 and
	/// 10–20, level 10 returns the first row. Returns null when no range covers the level.
	/// </summary>
	public WORLD_USER_CASTLE GetData(int _Lv)
	{
		foreach (WORLD_USER_CASTLE _obj in m_WorldUserCaslte)
		{
			if (_Lv >= _obj.LvMin && _Lv <= _obj.LvMax)
			{
				return _obj;
			}
		}

		return null;
	}

	/// <summary>
	/// 계절별 bundle경로 구하기
	/// </summary>
	/// <param name="_Lv">레벨</param>
	/// <param name="_season">계절 eSEASON_TYPE</param>
	/// <returns>계절별 bundle경로</returns>
	public string GetBundlePath(int _Lv, int _season)
	{
		WORLD_USER_CASTLE _obj = GetData(_Lv);

		if (null == _obj)
		{
			return string.Empty;
		}

		// Unknown season values fall through to an empty string.
		switch (_season)
		{
			case (int)eSEASON_TYPE.SEASON_SPRING: return _obj.bundle_Spring;
			case (int)eSEASON_TYPE.SEASON_SUMMER: return _obj.bundle_Summer;
			case (int)eSEASON_TYPE.SEASON_AUTUMN: return _obj.bundle_Autumn;
			case (int)eSEASON_TYPE.SEASON_WINTER: return _obj.bundle_Winter;
		}

		return string.Empty;
	}

	/// <summary>
	/// Falls back to 1 by 1 when no castle covers the level, so the out values are always set.
	/// </summary>
	public void GetSize(int Lv, out float x, out float y)
	{
		x = 1.0f;
		y = 1.0f;
		WORLD_USER_CASTLE _obj = GetData(Lv);
		if (_obj != null)
		{
			x = _obj.sizeX;
			y = _obj.sizeY;
		}
	}
}
