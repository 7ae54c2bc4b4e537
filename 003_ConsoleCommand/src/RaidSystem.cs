using System.Collections.Generic;
using PROTOCOL.GAME;
using Teldetec.Framework.Stage;
using UnityEngine;

/// <summary>
/// The world raid (a boss that appears in a hideout on the world map): keeps the last raid info
/// the server sent and when it came, asks for it and for a level's contributor ranking, opens
/// the raid window with them, and passes the raid's notices to its observers (the raid window,
/// the hideout markers). The times left count down from the moment the info came.
/// </summary>
public class RaidSystem : NrTSingleton<RaidSystem>, RAID.IPublisher
{
	/// <summary>
	/// The last raid info; an empty one until the server answers.
	/// </summary>
	public static CS2C_WORLD_RAID_INFO_ACK m_raidPacketInfo = new CS2C_WORLD_RAID_INFO_ACK();

	private List<RAID.IObserver> m_Observers = new List<RAID.IObserver>();

	/// <summary>
	/// Server time (seconds) at which m_raidPacketInfo came.
	/// </summary>
	private long m_i64InfoTime;

	/// <summary>
	/// Set when the raid info was asked for by a tap on a hideout; the raid window then opens on
	/// the boss's level. Cleared by the answer.
	/// </summary>
	public bool IS_MONSTER_CLICK { get; set; }

	/// <summary>
	/// Set to open the world's big map once the world map is up (ExecuteWorldAction), to look for
	/// a boss nobody has found yet.
	/// </summary>
	public bool IS_OPEN_BIGMAP { get; set; }

	/// <summary>
	/// Set by GoToWorld when the map should go to the boss once the world map is up.
	/// </summary>
	private bool m_bMoveToBoss;

	private RaidSystem()
	{
	}

	public eRAID_STATE RAID_FLOW_STATE
	{
		get { return (eRAID_STATE)m_raidPacketInfo.i8State; }
	}

	public void AddObserver(RAID.IObserver obj)
	{
		if (obj != null && !m_Observers.Contains(obj))
			m_Observers.Add(obj);
	}

	public void RemoveObserver(RAID.IObserver obj)
	{
		m_Observers.Remove(obj);
	}

	/// <summary>
	/// A hideout's HP (percent) to every observer; each picks its own hideout by raidId.
	/// </summary>
	public void Notify(long raidId, byte hp)
	{
		// Observers may leave while being told, so a copy is walked.
		RAID.IObserver[] observers = m_Observers.ToArray();
		for (int i = 0; i < observers.Length; ++i)
			observers[i].UpdateHP(raidId, hp);
	}

	public void Notify(CS2C_WORLD_RAID_NFY nfy)
	{
		RAID.IObserver[] observers = m_Observers.ToArray();
		for (int i = 0; i < observers.Length; ++i)
			observers[i].UpdateState(nfy);
	}

	/// <summary>
	/// Asks the server for the raid info (answered by SetRaidInfo).
	/// </summary>
	public void GetRaidInfo()
	{
		C2CS_WORLD_RAID_INFO_REQ req = new C2CS_WORLD_RAID_INFO_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.C2CS_WORLD_RAID_INFO_REQ, req);
	}

	/// <summary>
	/// Asks for the contributor ranking of one level, 0 for the whole raid (answered by
	/// SetRankingInfo).
	/// </summary>
	public void GetRankingInfo(int level)
	{
		C2GS_HIDEOUT_CONTRIBUTE_RANKING_GET_REQ req = new C2GS_HIDEOUT_CONTRIBUTE_RANKING_GET_REQ();
		req.i32Level = level;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.C2GS_HIDEOUT_CONTRIBUTE_RANKING_GET_REQ, req);
	}

	/// <summary>
	/// Keeps the raid info and opens the raid window, on the boss's current level after a tap on
	/// a hideout, else on the whole raid's ranking. An open window only takes the new times.
	/// </summary>
	public void SetRaidInfo(CS2C_WORLD_RAID_INFO_ACK info)
	{
		if (info == null)
			return;

		m_raidPacketInfo = info;
		m_i64InfoTime = Plugin_Common.GetCurTime();

		uint tab = 0;
		if (IS_MONSTER_CLICK)
		{
			IS_MONSTER_CLICK = false;
			tab = (uint)Mathf.Clamp(info.i32LastLevel, 0, 4);
		}

		if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Raid_Event>(G_ID.EVENT_RAID, string.Empty) != null)
			return;

		DLG_Raid_Event dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Raid_Event>(G_ID.EVENT_RAID, string.Empty);
		if (dlg == null)
			return;
		AddObserver(dlg);
		dlg.ReqRank(tab);
	}

	/// <summary>
	/// Hands a level's ranking to the raid window, when it is open.
	/// </summary>
	public void SetRankingInfo(GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK ranking)
	{
		DLG_Raid_Event dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Raid_Event>(G_ID.EVENT_RAID, string.Empty);
		if (dlg != null && ranking != null)
		{
			dlg.SetSoloContributorData(m_raidPacketInfo, ranking);
		}
	}

	/// <summary>
	/// Seconds left of a time given at the info's arrival, never below 0.
	/// </summary>
	private long RemainFrom(long remainAtInfo)
	{
		long remain = remainAtInfo - (Plugin_Common.GetCurTime() - m_i64InfoTime);
		return (remain > 0) ? remain : 0;
	}

	/// <summary>
	/// Time left until the next boss comes out.
	/// </summary>
	public string GetRemainTime()
	{
		return Plugin_Common.CustomConvertTime(RemainFrom(m_raidPacketInfo.i64RemainTimeBegin));
	}

	/// <summary>
	/// Time left until the boss out now leaves.
	/// </summary>
	public string GetRemainEndTime()
	{
		return Plugin_Common.CustomConvertTime(RemainFrom(m_raidPacketInfo.i64RemainTimeEnd));
	}

	public void CloseEventUI()
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.EVENT_RAID, string.Empty);
	}

	/// <summary>
	/// Takes the player to the world map: to the boss's cell when moveToBoss and the boss has
	/// been found (it has a position), else just to the world, where ExecuteWorldAction does the
	/// rest.
	/// </summary>
	public void GoToWorld(bool moveToBoss)
	{
		m_bMoveToBoss = moveToBoss && m_raidPacketInfo.i32PosX > 0 && m_raidPacketInfo.i32PosY > 0;

		if (Scene.IsCurScene(Scene.Type.WORLD))
		{
			ExecuteWorldAction();
		}
		else
		{
			GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.WORLD);
		}
	}

	/// <summary>
	/// Run once the world map has drawn the player's castle: goes on to the boss or opens the big
	/// map, as GoToWorld left it.
	/// </summary>
	public void ExecuteWorldAction()
	{
		if (m_bMoveToBoss)
		{
			m_bMoveToBoss = false;
			BookMarkManager bookMark = NrTSingleton<BookMarkManager>.Instance;
			bookMark.POS_X = m_raidPacketInfo.i32PosX;
			bookMark.POS_Y = m_raidPacketInfo.i32PosY;
			bookMark.WorldMapMove();
		}

		if (IS_OPEN_BIGMAP)
		{
			IS_OPEN_BIGMAP = false;
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_World_BigMap>(G_ID.DLG_World_BigMap, string.Empty);
		}
	}
}
