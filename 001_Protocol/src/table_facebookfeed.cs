/*
 * Reads feed rows into FacebookFeedData records and stores them in a singleton dictionary keyed by
 * the row's index, cast to eFACEBOOK_FEED. Lookups return null for a feed type that has no row.
 */
using System.Collections.Generic;
using UnityEngine;
using static ValtaNix.NDataReader;
using GAME;

public class FacebookFeedData : NrTableData
{
	public int index;
	public string code;
	public string titleKey;
	public string descriptionKey;
	
	public FacebookFeedData()
	{
		Init();
	}
	
	public void Init()
	{
		index = 0;
		titleKey = string.Empty;
		descriptionKey = string.Empty;
	}
	
	/// <summary>
	/// Column 2 is skipped, so code comes from column 1 and the two keys come from columns 3 and 4.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();
		int i = 0;
		tsRow.GetColumn(i++, out index);
		tsRow.GetColumn(i++, out code);
		++i;
		tsRow.GetColumn(i++, out titleKey);
		tsRow.GetColumn(i++, out descriptionKey);
	}
}

public class NrTable_FacebookFeedData : NrTableBase
{
	public NrTable_FacebookFeedData(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "facebook_feed";
	}

	public override void ParseRowData(Row tsRow)
	{
		FacebookFeedData cData = new FacebookFeedData();
		cData.SetData(tsRow);
		NrTSingleton<NrTable_FacebookFeedData_Manager>.Instance.Set_Value(cData);
	}
}

public class NrTable_FacebookFeedData_Manager : NrTSingleton<NrTable_FacebookFeedData_Manager>
{
	Dictionary<eFACEBOOK_FEED, FacebookFeedData> m_lsCollection = new Dictionary<eFACEBOOK_FEED, FacebookFeedData>();
	
	NrTable_FacebookFeedData_Manager() {}
	
	public void Clear()
	{
		m_lsCollection.Clear();
	}
	
	/// <summary>
	/// The int index is cast without checking, so values with no named enum member are stored too.
	/// Dictionary.Add throws ArgumentException on a repeated index, unlike the first-wins managers
	/// elsewhere.
	/// </summary>
	public void Set_Value(FacebookFeedData a_cValue)
	{
		m_lsCollection.Add((eFACEBOOK_FEED)a_cValue.index, a_cValue);
	}

	/// <summary>
	/// Returns null when no row was loaded for this feed type.
	/// </summary>
	public FacebookFeedData Get_Value(eFACEBOOK_FEED type)
	{
		if(m_lsCollection.ContainsKey(type))
		{
			return m_lsCollection[type];
		}

		return null;
	}
}
