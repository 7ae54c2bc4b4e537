using System.Collections.Generic;

/// <summary>
/// The things under way that the player is shown the progress of (eProgressInfoType), each under
/// its key: for a territory work the general doing it, so that the work history takes the entry
/// away when the work completes.
/// </summary>
public class ProgressInfoManager
{
	private static ProgressInfoManager s_kInstance;

	private Dictionary<int, eProgressInfoType> m_kInfo = new Dictionary<int, eProgressInfoType>();

	public static ProgressInfoManager GetInstance()
	{
		if (s_kInstance == null)
			s_kInstance = new ProgressInfoManager();
		return s_kInstance;
	}

	/// <summary>
	/// False when nothing was kept under the key.
	/// </summary>
	public bool Remove(int nKey)
	{
		return m_kInfo.Remove(nKey);
	}
}
