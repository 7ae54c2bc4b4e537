using System;
using Protocol.Plugin.Define;

/// <summary>
/// Another player's war drawn on the world map: its info as the server sent it, and whether it
/// marches on (or back from) the player's own castle.
/// </summary>
public class OthersWarInfoClient : WarInfoClient
{
	public WAR_OTHERS_INFO battle_info = new WAR_OTHERS_INFO();

	public override bool is_arrived()
	{
		return battle_info.arrive_time <= Plugin_Common.GetCurTime();
	}

	/// <summary>
	/// Seconds to arrival, never below 0.
	/// </summary>
	public override long get_remain_sec()
	{
		return Math.Max(0L, battle_info.arrive_time - Plugin_Common.GetCurTime());
	}

	private bool IsMyTarget()
	{
		return battle_info.target_id != 0L && battle_info.target_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID();
	}

	/// <summary>
	/// True while the war marches on the player's own castle.
	/// </summary>
	public bool is_my_enemy_come()
	{
		return IsMyTarget() && battle_info.state == (int)WarInfo.eSTATE.MOVE;
	}

	/// <summary>
	/// True once the war on the player's own castle marches back.
	/// </summary>
	public bool is_my_ememy_return()
	{
		return IsMyTarget() && battle_info.state == (int)WarInfo.eSTATE.RETURN;
	}
}
