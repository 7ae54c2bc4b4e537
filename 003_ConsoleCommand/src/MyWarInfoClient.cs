/*
 * War info for the local player: a raid flag, an auto-move flag and the battle data that timing is
 * read from.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;


public class MyWarInfoClient : WarInfoClient
{
	private bool            m_isRaidBattle = false;
    public bool IS_RAID_BATTLE {
		set {
            m_isRaidBattle = value;
		}
		get {
			return m_isRaidBattle;
		}
	}

	public global::Protocol.Plugin.Define.BATTLE_INFO battle_info = new global::Protocol.Plugin.Define.BATTLE_INFO();

	/// <summary>
	/// Arrived once arrive_time is at or before the current time.
	/// </summary>
	public override bool is_arrived ()
	{
		if(battle_info.arrive_time <= Plugin_Common.GetCurTime())
		{
			return true;
		}

		return false;
	}
	
	public override long get_remain_sec ()
	{
		// A past arrival clamps to zero: an arrive_time of 100 at time 130 gives -30, returned as
		// 0.
		long remain_sec = battle_info.arrive_time - Plugin_Common.GetCurTime();
		remain_sec = Math.Max(0, remain_sec);
		return remain_sec;
	}



    bool warAutoMove = false;
	public bool AUTOMOVE { get { return warAutoMove; } set { warAutoMove = value; } }
}
