using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The player's expeditions as the server lists, adds, starts and completes them; which of them
/// has its reward waiting; and the request that takes a reward.
/// </summary>
public class ExpeditionManager : NrTSingleton<ExpeditionManager>
{
	private List<ExpeditionUserData> m_Expeditions = new List<ExpeditionUserData>();

	private ExpeditionManager()
	{
	}

	public void SetExpeditionList(List<USER_EXPEDITION> infos)
	{
		m_Expeditions.Clear();
		foreach (USER_EXPEDITION info in infos)
		{
			AddExpedition(info);
		}
	}

	/// <summary>
	/// An expedition already listed is updated.
	/// </summary>
	public void AddExpedition(USER_EXPEDITION info)
	{
		ExpeditionUserData data = GetExpeditionData(info.expedition_unique);
		if (data != null)
		{
			data.Set(info);
			return;
		}
		m_Expeditions.Add(new ExpeditionUserData(info));
	}

	/// <summary>
	/// The expedition set out with these generals; its reward waits from complete_time.
	/// </summary>
	public void StartExpedition(int expeditionUnique, long completeTime, long[] gid)
	{
		ExpeditionUserData data = GetExpeditionData(expeditionUnique);
		if (data != null)
		{
			data.complete_time = completeTime;
			data.act_gid = gid;
		}
	}

	public ExpeditionUserData[] GetExpeditionData()
	{
		return m_Expeditions.ToArray();
	}

	public ExpeditionUserData GetExpeditionData(int expeditionUnique)
	{
		return m_Expeditions.Find((ExpeditionUserData d) => d.expedition_unique == expeditionUnique);
	}

	public void DeleateExpedition(int expeditionUnique)
	{
		m_Expeditions.RemoveAll((ExpeditionUserData d) => d.expedition_unique == expeditionUnique);
	}

	/// <summary>
	/// How many expeditions that set out have their reward waiting.
	/// </summary>
	public int GetCompleteExpedition()
	{
		int count = 0;
		foreach (ExpeditionUserData data in m_Expeditions)
		{
			if (data.complete_time != 0L && Plugin_Common.Is_End_Time(data.complete_time))
			{
				count++;
			}
		}
		return count;
	}

	public void Requset_EXPEDITION_COMPLETE(ExpeditionUserData data)
	{
		PROTOCOL.GAME.GS_EXPEDITION_COMPLETE_REQ req = new PROTOCOL.GAME.GS_EXPEDITION_COMPLETE_REQ();
		req.expedition_unique = data.expedition_unique;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_EXPEDITION_COMPLETE_REQ, req);
	}
}
