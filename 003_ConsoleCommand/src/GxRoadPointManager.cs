using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TsBundle;

/// <summary>
/// The world map's road points (the render plane nodes GxRpAsNode searches over), read from
/// the road point file (CDefinePath.WorldRPPathURL) the way MapAttr_Move reads its tiles: one
/// download, waited for a frame at a time. It keeps the file's rows, one road point a line.
/// </summary>
public class GxRoadPointManager
{
	private static GxRoadPointManager Instance = null;

	List<string> m_kRoadPoints = new List<string>();
	bool m_CompleteLoad = false;

	/// <summary>
	/// Created on first call, after which every caller shares this one list.
	/// </summary>
	public static GxRoadPointManager GetInstance()
	{
		if (Instance == null)
			Instance = new GxRoadPointManager();
		return Instance;
	}

	void _DownlaodCompleteCallbak(IDownloadedItem wItem, System.Object obj)
	{
		m_kRoadPoints.Clear();
		if (wItem.isSuccess)
		{
			string[] lines = wItem.safeString.Split('\n');
			foreach (string line in lines)
			{
				string row = line.Trim();
				if (row.Length > 0)
					m_kRoadPoints.Add(row);
			}
			TsLog.Log(" World RoadPoint Load Complete " + m_kRoadPoints.Count);
		}
		else
		{
			TsLog.Log("WWWInfo.error => {0}", this.GetType());
		}

		// Set on failure too, so that Load's wait loop always ends.
		m_CompleteLoad = true;
	}

	/// <summary>
	/// Coroutine that resumes every frame until the download callback has run.
	/// </summary>
	public IEnumerator Load(string _URLPath)
	{
		var item = TsBundle.Holder.TryGetOrCreateBundle(_URLPath);
		if (null == item) yield break;

		item.SetItemType(TsBundle.ItemType.Text);
		item.SetCallback(_DownlaodCompleteCallbak, null);

		m_CompleteLoad = false;

		TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.Default, true);

		while (false == m_CompleteLoad)
		{
			yield return true;
		}
	}

	public bool IS_Complete()
	{
		return m_CompleteLoad;
	}
}
