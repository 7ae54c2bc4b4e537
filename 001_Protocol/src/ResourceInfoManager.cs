/*
 * Keeps one shared registry of resource table rows keyed by their unique id, filled through
 * AddData and read through id lookups that return null when an id is missing. Get_name turns an id
 * into display text only when a row for that id is registered.
 */
using System.Collections.Generic;

public class ResourceInfoManager
{
	private Dictionary<int, ResourceInfoTable> m_maCollection;

	public ResourceInfoManager()
	{
		m_maCollection = new Dictionary<int, ResourceInfoTable>();
	}

	private static ResourceInfoManager s_cInstance = null;

	public static ResourceInfoManager Get_Instance()
	{
		// The instance is created on the first call and the same object is returned afterward.
		if (s_cInstance == null)
		{
			s_cInstance = new ResourceInfoManager();
		}
		return s_cInstance;
	}

	public Dictionary<int, ResourceInfoTable> Get_Collection()
	{
		return m_maCollection;
	}

	public ResourceInfoTable Get_Value(int resourceiuniq)
	{
		if (false == m_maCollection.ContainsKey(resourceiuniq))
		{
			return null;
		}
		return m_maCollection[resourceiuniq];
	}

	public int Get_Count()
	{
		return m_maCollection.Count;
	}

	public void AddData(ResourceInfoTable data)
	{
		// If an id is added twice, the first row stays and later rows are silently dropped.
		if (false == m_maCollection.ContainsKey(data.RESOURCE_UNIQUE))
		{
			m_maCollection.Add(data.RESOURCE_UNIQUE, data);
		}
	}

	//리소스 이름
	public string Get_name(int resource_unique)
	{
		string resource_name = string.Empty;
		ResourceInfoTable info_table = Get_Value(resource_unique);
		if (null != info_table)
		{
			// The row itself only decides whether a name is built. The text comes from the "1439"
			// entry, with its "num" parameter replaced by the id. An unknown id returns an empty
			// string.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref resource_name, NrTSingleton<TableText>.Instance.GetTextByInterface("1439"), "num", resource_unique);
		}
		return resource_name;
	}
}
