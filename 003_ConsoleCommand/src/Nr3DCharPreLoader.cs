using System.Collections.Generic;

/// <summary>
/// Loads the models of the kinds the server says are in the section ahead of time, into the
/// monster bundle group, so that the characters appear without waiting. Each model is asked for
/// once.
/// </summary>
public class Nr3DCharPreLoader : NrTSingleton<Nr3DCharPreLoader>
{
	public static readonly string MonarchBundleStackName = "MonarchBundleStack";
	public static readonly string MobBundleStackName = "MobBundleStack";

	private HashSet<string> m_kRequested = new HashSet<string>();
	private HashSet<string> m_kLoaded = new HashSet<string>();

	private Nr3DCharPreLoader()
	{
	}

	/// <summary>
	/// Kinds of 0 or less are empty slots of the list.
	/// </summary>
	public void RequestPreLoad(int[] a_nCharKinds)
	{
		if (a_nCharKinds == null)
			return;
		for (int i = 0; i < a_nCharKinds.Length; i++)
		{
			if (a_nCharKinds[i] <= 0)
				continue;
			string strPath = GetModelPath(a_nCharKinds[i]);
			if (string.IsNullOrEmpty(strPath) || !m_kRequested.Add(strPath))
				continue;
			Teldetec.Memory.ResourceCache.LoadAsyncFromWWW(strPath, _OnPreLoaded, strPath, MobBundleStackName, TsBundle.ItemType.prefab);
		}
	}

	private void _OnPreLoaded(TsBundle.IDownloadedItem a_kItem, object a_kParam)
	{
		string strPath = a_kParam as string;
		if (a_kItem == null || a_kItem.mainAsset == null)
		{
			TsLog.LogWarning("Nr3DCharPreLoader failed -> Path = {0}", strPath);
			m_kRequested.Remove(strPath);
			return;
		}
		m_kLoaded.Add(strPath);
	}

	public bool IsPreLoaded(int a_nCharKind)
	{
		return m_kLoaded.Contains(GetModelPath(a_nCharKind));
	}

	/// <summary>
	/// The model bundle of a kind: the monster model, else the NPC model, else the general model.
	/// </summary>
	private static string GetModelPath(int a_nCharKind)
	{
		CHARKIND_INFO info = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(a_nCharKind);
		if (info == null)
			return string.Empty;
		string strFile = info.MONSTER_BUNDLE_PATH;
		if (string.IsNullOrEmpty(strFile))
			strFile = info.NPC_BUNDLE_PATH;
		if (string.IsNullOrEmpty(strFile))
			strFile = info.GENERAL_BUNDLE_PATH;
		if (string.IsNullOrEmpty(strFile))
			return string.Empty;
		return "BUNDLE/" + strFile.ToLower() + TsBundle.Option.extAsset;
	}
}
