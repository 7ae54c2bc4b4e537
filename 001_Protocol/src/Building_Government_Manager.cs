/*
 * Keeps the loaded government-building rows in a dictionary keyed by BD_Unique, reached through
 * one lazily created instance. NrTableBuilding_Government fills it through AddData while parsing.
 * The getters then look up a unique and return the matching field, or 0, an empty string or null
 * when the key is absent. Get_Object_Effect and Get_GovernmonetLevel_Str build display text by
 * putting those getter values into interface text templates.
 */
using System.Collections.Generic;

/// <summary>
/// Building_Government_Manager class 선언
/// </summary>
public class Building_Government_Manager
{
	// ------------------------------------------------------------
	// TITLE MANAGER
	// ------------------------------------------------------------
	#region MANAGER
	private Dictionary<long, Building_Government>		m_maCollection;
	#endregion	

	// ------------------------------------------------------------
	// CLASS CONSTRUCTOR
	// ------------------------------------------------------------
	public Building_Government_Manager()
	{
		m_maCollection = new Dictionary<long, Building_Government>();
	}

	// ------------------------------------------------------------
	// INSTANCE PROPERTY
	// ------------------------------------------------------------
	private static Building_Government_Manager s_cInstance = null;

	/// <summary>
	/// The instance is created on the first call, and the same instance is returned afterwards.
	/// </summary>
	public static Building_Government_Manager Get_Instance()
	{
		if (s_cInstance == null)
		{
			s_cInstance = new Building_Government_Manager();
		}
		
		return s_cInstance;
	}

	public void AddData(Building_Government data)
	{
		// The first row with a given BD_Unique is kept and later duplicates are ignored. data must
		// not be null, because its BD_Unique is read here.
		if (m_maCollection.ContainsKey(data.BD_Unique) == false)
		{
			m_maCollection.Add(data.BD_Unique, data);
		}
	}
	
	/// <summary>
	/// Returns the stored dictionary itself, so anything a caller changes alters the loaded table.
	/// </summary>
	public Dictionary<long, Building_Government> Get_Collection()
	{
		return m_maCollection;
	}
	
	public Building_Government Get_Value(long a_BD_Unique)
	{
		if (m_maCollection.ContainsKey(a_BD_Unique) == true)
		{
			return m_maCollection[a_BD_Unique];
		}
		
		return null;
	}

	public int Get_Count()
	{
		return m_maCollection.Count;
	}
	
	public bool Contain(long _Unique)
	{
		return m_maCollection.ContainsKey(_Unique);
	}
	
	/// <summary>
	/// Scans every value for the largest BD_Unique, starting from 0. An empty table, or one holding
	/// only negative uniques, yields 0.
	/// </summary>
	public long Get_MaxUnique()
	{
		long ai64Unique = 0;
		
		foreach (KeyValuePair<long, Building_Government> pair in m_maCollection)
		{
			if (ai64Unique < pair.Value.BD_Unique)
			{
				ai64Unique = pair.Value.BD_Unique;
			}
		}
		
		return ai64Unique;
	}
	/// <summary>
	/// 건물 이름 얻기.
	/// </summary>
	public string Get_ObjectName( long a_i64Unique )
	{
		string strName = string.Empty;

		if( m_maCollection.ContainsKey( a_i64Unique ) == true )
		{
			strName = m_maCollection[a_i64Unique].BUILDING_NAME;
		}
		
		return strName;
	}

	/// <summary>
	/// An unknown unique also returns 0, so callers cannot tell it apart from a level-0 row.
	/// </summary>
	public byte Get_GovernmonetLevel( long a_i64Unique )
	{
		byte bLevel = 0 ;

		if( m_maCollection.ContainsKey(a_i64Unique) == true )
		{
			bLevel = m_maCollection[a_i64Unique].Gover_LEVEL;
		}
		
		return bLevel;
	}

	public long Get_Attack( long a_i64Unique )
	{
		long i64Unique = 0L;

		if( m_maCollection.ContainsKey(a_i64Unique) == true )
		{
			i64Unique = m_maCollection[a_i64Unique].Attack;
		}
		
		return i64Unique;
	}
	
	
	public long Get_Defence( long a_i64Unique )
	{
		long i64Unique = 0L;
		
		if( m_maCollection.ContainsKey(a_i64Unique) == true )
		{
			i64Unique = m_maCollection[a_i64Unique].Defence;
		}
		
		return i64Unique;
	}

	public long Get_BuyPrice( long a_i64Unique )
	{
		long i64Unique = 0L;
		
		if( m_maCollection.ContainsKey(a_i64Unique) == true )
		{
			i64Unique = m_maCollection[a_i64Unique].Price;
		}
		
		return i64Unique;
	}
	
	/// <summary>
	/// An unknown unique returns 0.
	/// </summary>
	public int Get_RepairTroop( long a_i64Unique )
	{
		int i64Unique = 0;
		
		if( m_maCollection.ContainsKey(a_i64Unique) == true )
		{
			i64Unique = m_maCollection[a_i64Unique].RepairTroop;
		}
		
		return i64Unique;
	}

	public string Get_Object_Effect( long a_i64Unique )
	{
		string strText = string.Empty;
		
		// Picks one template by sign. If attack and defence are both positive, template 3649 gets
		// both values. Otherwise 1463 gets attack or 1464 gets defence, whichever is positive. For
		// example, Attack 5 and Defence 0 fills buffnum with 5. If neither value is positive, the
		// result stays empty. Each getter call repeats the dictionary lookup.
		if( this.Get_Attack( a_i64Unique ) > 0 && this.Get_Defence( a_i64Unique ) > 0 )
		{
			string strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("3649");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strParam, "buffnum1", this.Get_Attack( a_i64Unique ), "buffnum2", this.Get_Defence( a_i64Unique ) );
		}
		else if( this.Get_Attack( a_i64Unique ) > 0 )
		{
			string strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("1463");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strParam, "buffnum", this.Get_Attack( a_i64Unique ) );
		}
		else if( this.Get_Defence( a_i64Unique ) > 0 )
		{
			string strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("1464");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strParam, "buffnum", this.Get_Defence( a_i64Unique ) );
		}
		
		return strText;
	}

	public string Get_GovernmonetLevel_Str( long a_i64Unique )
	{
		string strText = string.Empty;
		
		string strParam = NrTSingleton<TableText>.Instance.GetTextByInterface("3651");
		// The text is formatted even for an unknown unique, in which case the getter supplies 0.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strParam, "num", this.Get_GovernmonetLevel( a_i64Unique ) );
		
		return strText;
	}
}
