using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// Guild members' calls for resources: the calls of the other members the player can help (from
/// the other-assist list and single updates) and the calls the player has already helped with,
/// both by their info id. Before the other-assist list is asked for, the count the server gave
/// stands for it.
/// </summary>
public class NewGuildAssistManager : NrTSingleton<NewGuildAssistManager>
{
	private Dictionary<long, NEWGUILD_ASSIST_INFO> m_MyInfos = new Dictionary<long, NEWGUILD_ASSIST_INFO>();
	private Dictionary<long, NEWGUILD_ASSIST_INFO> m_OtherInfos = new Dictionary<long, NEWGUILD_ASSIST_INFO>();
	private int m_nOtherCount;
	private bool m_bOtherListLoaded;

	private NewGuildAssistManager()
	{
	}

	/// <summary>
	/// A part of the calls the player helped with; the first part starts the list anew.
	/// </summary>
	public void SetMyInfoList(List<NEWGUILD_ASSIST_INFO> infos, bool bFirstPart, int otherCount)
	{
		if (bFirstPart)
		{
			m_MyInfos.Clear();
		}
		foreach (NEWGUILD_ASSIST_INFO info in infos)
		{
			m_MyInfos[info.i64InfoID] = info;
		}
		m_nOtherCount = otherCount;
	}

	/// <summary>
	/// A part of the other members' calls; the first part starts the list anew.
	/// </summary>
	public void SetOtherInfoList(List<NEWGUILD_ASSIST_INFO> infos, bool bFirstPart)
	{
		if (bFirstPart)
		{
			m_OtherInfos.Clear();
		}
		foreach (NEWGUILD_ASSIST_INFO info in infos)
		{
			m_OtherInfos[info.i64InfoID] = info;
		}
		m_bOtherListLoaded = true;
	}

	/// <summary>
	/// A call changed: a deleted call, or one that lacks nothing any more, leaves both lists.
	/// </summary>
	public void UpdateInfo(NEWGUILD_ASSIST_INFO info)
	{
		bool lacks = false;
		for (int i = 0; i < info.i32LeakResource.Length; i++)
		{
			lacks |= info.i32LeakResource[i] > 0;
		}
		if (info.ui8IsDelete == 1 || !lacks)
		{
			m_OtherInfos.Remove(info.i64InfoID);
			m_MyInfos.Remove(info.i64InfoID);
			return;
		}
		if (m_MyInfos.ContainsKey(info.i64InfoID))
		{
			m_MyInfos[info.i64InfoID] = info;
		}
		if (!NrTSingleton<NrCharacterManager>.Instance.IsEqualCID(info.i64CharID))
		{
			m_OtherInfos[info.i64InfoID] = info;
		}
	}

	public List<NEWGUILD_ASSIST_INFO> GetOtherInfoList()
	{
		return new List<NEWGUILD_ASSIST_INFO>(m_OtherInfos.Values);
	}

	public NEWGUILD_ASSIST_INFO GetOtherInfo(long i64InfoID)
	{
		NEWGUILD_ASSIST_INFO info;
		m_OtherInfos.TryGetValue(i64InfoID, out info);
		return info;
	}

	/// <summary>
	/// The player's help on this call; null when the player has not helped with it.
	/// </summary>
	public NEWGUILD_ASSIST_INFO GetMyInfo(long i64InfoID)
	{
		NEWGUILD_ASSIST_INFO info;
		m_MyInfos.TryGetValue(i64InfoID, out info);
		return info;
	}

	public int GetOtherListCount()
	{
		return m_bOtherListLoaded ? m_OtherInfos.Count : m_nOtherCount;
	}
}
