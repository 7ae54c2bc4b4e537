/*
 * Loads the restriction table into the NrRestriction_Manager singleton, which holds two maps.
 * Regular rows become BASE_RESTRICTION_INFO keyed by i32TYPE_UNIQUE, and rows passed to
 * ParseDefaultData become BASE_RESTRICTION_DOMAIN_INFO keyed by kind. GetCafeDomain reads the
 * domain string from the second map.
 */
using UnityEngine;
using System.Collections.Generic;

// 컨텐츠 제한 
public class NrTableRestriction : NrTableBase
{
	public NrTableRestriction(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
        this.XMLTagName = "restriction";
	}

    public override void ParseRowData(ValtaNix.NDataReader.Row row) 
    {

        // Each regular row is parsed into a new object and handed to the manager singleton;
        // nothing is kept on the table object itself.
        BASE_RESTRICTION_INFO data = new BASE_RESTRICTION_INFO();
        data.SetData(row);
        NrTSingleton<NrRestriction_Manager>.Instance.AddRestrictionInfo(data);
    }

    public override void ParseDefaultData(ValtaNix.NDataReader.Row row)
    {
        BASE_RESTRICTION_DOMAIN_INFO data = new BASE_RESTRICTION_DOMAIN_INFO();
        data.SetData(row);
        NrTSingleton<NrRestriction_Manager>.Instance.AddRestrictionDomainInfo(data);
    }
}




// 관리클래스
public class NrRestriction_Manager : NrTSingleton<NrRestriction_Manager>
{
	////////////////////////////////////////////////
	private Dictionary<int, BASE_RESTRICTION_INFO> m_DicRestrict	= new Dictionary<int, BASE_RESTRICTION_INFO>();
    private Dictionary<int, BASE_RESTRICTION_DOMAIN_INFO> m_DicRestrictDomain = new Dictionary<int, BASE_RESTRICTION_DOMAIN_INFO>();

	////////////////////////////////////////////////

	private NrRestriction_Manager()
	{

	}

	////////////////////////////////////////////////

	public void Clear()
	{

	}

	////////////////////////////////////////////////

	public void AddRestrictionInfo(BASE_RESTRICTION_INFO restrictionInfo)
	{
		// A duplicate i32TYPE_UNIQUE keeps the first row and only logs a warning.
		if(m_DicRestrict.ContainsKey( restrictionInfo.i32TYPE_UNIQUE) == false)
		{
			m_DicRestrict.Add( restrictionInfo.i32TYPE_UNIQUE,restrictionInfo);
		}
		else
		{
			TsLog.LogWarning("CYROVANComment2012/8/7/ : AddRestrictionInfo Already Exist");
		}
	}

	////////////////////////////////////////////////
	
	public BASE_RESTRICTION_INFO GetRestrictionInfo(int i32TYPE_UNIQUE)
	{
		// Returns null for an unknown type, so callers must check the result before use.
		if( m_DicRestrict.ContainsKey( i32TYPE_UNIQUE) == false)
			return	null;

		return m_DicRestrict[i32TYPE_UNIQUE];
	}

    public void AddRestrictionDomainInfo(BASE_RESTRICTION_DOMAIN_INFO restrictionInfo)
    {
        // Unlike restriction rows, a repeated kind overwrites the stored entry, so the last domain
        // row read for a kind wins.
        if (m_DicRestrictDomain.ContainsKey(restrictionInfo.kind) == false)
        {
            m_DicRestrictDomain.Add(restrictionInfo.kind, restrictionInfo);
        }
        else
        {
            m_DicRestrictDomain[restrictionInfo.kind] = restrictionInfo;
        }
    }

    // 카페 링크 주소 얻기
    public string GetCafeDomain(int kind)
    {
        // A kind with no row gives an empty string rather than null.
        if (m_DicRestrictDomain.ContainsKey(kind) == true)
        {
            return m_DicRestrictDomain[kind].domain;
        }
        return string.Empty;
    }
};
