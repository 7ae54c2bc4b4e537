/*
 * Loads animation-info records from downloaded XML text into a map keyed by ANIINDEX and serves
 * lookups from that map. Load starts the download and yields until the completion callback sets
 * m_bLoadComplete. On success, the callback parses the text first. Instance returns one shared
 * object, created on first access.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TLDatabaseModelAniInfo
{
	protected Dictionary<long, MODEL_ANI_INFO> m_mapData;
	
	private bool	m_bLoadComplete;
	
	public TLDatabaseModelAniInfo()
	{
		m_mapData = new Dictionary<long, MODEL_ANI_INFO>();
	}
	
	public static TLDatabaseModelAniInfo Instance
	{
		get
		{
			return Nested.instance;
		}
	}
	
	private class Nested
	{
		/// <summary>
		/// The empty static constructor keeps the instance from being built before Nested is first
		/// touched, so it is created on the first Instance call.
		/// </summary>
		static Nested()
		{
		}
		
		internal static readonly TLDatabaseModelAniInfo instance = new TLDatabaseModelAniInfo();
	}
	
	public Dictionary<long, MODEL_ANI_INFO> GetMapData()
	{
		return m_mapData;
	}
	
	public MODEL_ANI_INFO GetValue(long a_nKey)
	{
		if (m_mapData.ContainsKey(a_nKey))
		{
			return m_mapData[a_nKey];
		}
		
		return null;
	}
	
	public IEnumerable GetIEnumerableValue()
	{
		foreach (KeyValuePair<long, MODEL_ANI_INFO> pair in m_mapData)
		{
			yield return pair.Value;
		}
	}
	
	public int Get_Count()
	{
		return m_mapData.Count;
	}
	
	private void _DownlaodCompleteCallbak( TsBundle.IDownloadedItem wItem, object obj )
	{
		if( wItem.isSuccess )
		{
			string		asset = wItem.safeString;
			ParseDataFromXML(asset);
		}
		else
		{
			TsLog.LogWarning("TLDatabaseTemplate.error");
		}
		
		// Set on failure as well, so Load's wait loop ends either way; a failed download leaves
		// the map unchanged apart from the logged warning.
		m_bLoadComplete = true;
	}
	
	public IEnumerator Load(string argPath)
	{
		TsLog.Log("Load Data Path :" + argPath);
		TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle( argPath, null );
		
		if( item == null )
		{
			yield break;
		}
		
		item.SetItemType( TsBundle.ItemType.USER_STRING );
		item.SetCallback( _DownlaodCompleteCallbak, null );
		
		// Cleared after the callback is attached but before the request, so a callback that fires
		// during RequestDownloadCoroutine is not undone by this reset.
		m_bLoadComplete = false;
		
		// 다운로드대체.
		TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME, true);
		
		while(m_bLoadComplete == false)
		{
			yield return true;
		}
	}
	
	public void ParseDataFromXML(string strData)
	{
		Type	t = typeof(MODEL_ANI_INFO);
		string[]	strArray = NrXmlSerializer.Split(strData, t);
		// One Row object is refilled for every part, and each part gives a new MODEL_ANI_INFO; the
		// first record for each ANIINDEX is kept.
		ValtaNix.NDataReader.Row	tsVALDATEC_row = new ValtaNix.NDataReader.Row();
		
		foreach (string strPart in strArray)
		{
			MODEL_ANI_INFO	tmpData = new MODEL_ANI_INFO();
			NrXmlMap		tsMap = NrXmlSerializer.ParseXml(strPart, "MODEL_ANI_INFO");
			NrXmlMap.ToTsDataReaderRow(tsMap, ref tsVALDATEC_row);
			tmpData.SetData(tsVALDATEC_row);
			
			if (m_mapData.ContainsKey(tmpData.ANIINDEX) == false)
			{
				m_mapData.Add(tmpData.ANIINDEX, tmpData);
			}
		}
	}
}
