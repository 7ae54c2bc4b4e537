using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using UnityForms;
using BATTLE_CAST_DATA;

/// <summary>
/// The battle broadcasts the player watches: each cast as its join answer gives it (both sides
/// and their armies), its state, and what each turn brings (actions, events, army changes, the
/// cheer offer, the end), handed on to the broadcast window that shows that battle. It sends the
/// player's cheer and leaving.
/// </summary>
public class MilitaryBroadcast : NrTSingleton<MilitaryBroadcast>
{
	/// <summary>
	/// A cast is played while its state is INGAME or later (END plays out what is left).
	/// </summary>
	public enum eCAST_STATE
	{
		NONE = 0,
		WAIT = 1,
		INGAME = 2,
		END = 3,
	}

	private Dictionary<long, BATTLE_CAST_MAIN_INFO> m_Casts = new Dictionary<long, BATTLE_CAST_MAIN_INFO>();
	private Dictionary<long, eCAST_STATE> m_States = new Dictionary<long, eCAST_STATE>();

	private MilitaryBroadcast()
	{
	}

	/// <summary>
	/// A cast from its join answer; it waits until StartPlay.
	/// </summary>
	public void AddCast(BATTLE_CAST_MAIN_INFO castData)
	{
		m_Casts[castData.battle_unique] = castData;
		m_States[castData.battle_unique] = eCAST_STATE.WAIT;
	}

	public BATTLE_CAST_MAIN_INFO GetCastInfo(long battle_unique)
	{
		BATTLE_CAST_MAIN_INFO cast;
		m_Casts.TryGetValue(battle_unique, out cast);
		return cast;
	}

	public eCAST_STATE GetBattleState(long battle_unique)
	{
		eCAST_STATE state;
		if (!m_States.TryGetValue(battle_unique, out state))
		{
			return eCAST_STATE.NONE;
		}
		return state;
	}

	public bool IsBattleType(long battle_unique, eBATTLE_ROOMTYPE type)
	{
		BATTLE_CAST_MAIN_INFO cast = GetCastInfo(battle_unique);
		return cast != null && cast.battle_type == (byte)type;
	}

	public void RemoveCast(long battle_unique)
	{
		m_Casts.Remove(battle_unique);
		m_States.Remove(battle_unique);
	}

	/// <summary>
	/// Plays a kept cast: the broadcast window opens on it.
	/// </summary>
	public void StartPlay(long battle_unique)
	{
		if (!m_Casts.ContainsKey(battle_unique))
		{
			return;
		}
		m_States[battle_unique] = eCAST_STATE.INGAME;

		Broadcast_DLG dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.PLUNDER_BROADCAST_DLG) as Broadcast_DLG;
		if (dlg != null)
		{
			dlg.SetMainData(battle_unique);
		}
	}

	/// <summary>
	/// The broadcast window when it shows this battle.
	/// </summary>
	private Broadcast_DLG GetDialog(long battle_unique)
	{
		Broadcast_DLG dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.PLUNDER_BROADCAST_DLG) as Broadcast_DLG;
		if (dlg == null || dlg.BATTLEUNIQUE != battle_unique)
		{
			return null;
		}
		return dlg;
	}

	/// <summary>
	/// A turn's actions: the header, then its action_num records, read from the packet whether or
	/// not the cast is kept, so that what follows in the packet is read in its place.
	/// </summary>
	public void AddActionInfo(GS_BATTLE_CAST_ACTIONS_NFY info, NkDeserializePacket kDeserializePacket)
	{
		BATTLE_CAST_ACTIONS actions = new BATTLE_CAST_ACTIONS();
		actions.battle_unique = info.battle_unique;
		actions.turn_num = info.turn_num;
		actions.battle_time = info.battle_time;
		actions.action_ally = info.action_ally;
		actions.cast_type = eCAST_TYPE.CAST_ACTION;
		for (int i = 0; i < info.action_num; i++)
		{
			actions.actionlist.Add(kDeserializePacket.GetPacket<BATTLE_CAST_ACTION_INFO>());
		}

		BATTLE_CAST_MAIN_INFO cast = GetCastInfo(info.battle_unique);
		if (cast == null)
		{
			return;
		}
		cast.turn_num = info.turn_num;
		cast.battle_time = info.battle_time;

		Broadcast_DLG dlg = GetDialog(info.battle_unique);
		if (dlg != null)
		{
			dlg.AddCastActionMain(actions);
		}
	}

	/// <summary>
	/// A turn's events: the header, then its event_num records. The window gets the events and,
	/// in its queue of turns, an EVENT entry for that turn that plays them.
	/// </summary>
	public void AddEventInfo(GS_BATTLE_CAST_EVENT_NFY info, NkDeserializePacket kDeserializePacket)
	{
		BATTLE_CAST_EVENT events = new BATTLE_CAST_EVENT();
		events.battle_unique = info.battle_unique;
		events.turn_num = info.turn_num;
		events.battle_time = info.battle_time;
		for (int i = 0; i < info.event_num; i++)
		{
			events.eventlist.Add(kDeserializePacket.GetPacket<BATTLE_CAST_EVENT_INFO>());
		}

		BATTLE_CAST_MAIN_INFO cast = GetCastInfo(info.battle_unique);
		if (cast == null)
		{
			return;
		}
		cast.turn_num = info.turn_num;
		cast.battle_time = info.battle_time;

		Broadcast_DLG dlg = GetDialog(info.battle_unique);
		if (dlg != null)
		{
			BATTLE_CAST_ACTIONS turn = new BATTLE_CAST_ACTIONS();
			turn.battle_unique = info.battle_unique;
			turn.turn_num = info.turn_num;
			turn.battle_time = info.battle_time;
			turn.action_ally = cast.action_ally;
			turn.cast_type = eCAST_TYPE.EVENT;

			dlg.AddCastEvent(events);
			dlg.AddCastActionMain(turn);
		}
	}

	/// <summary>
	/// A waiting army enters the battle in the place of one that leaves; the reserve army given
	/// joins the side's waiting ones.
	/// </summary>
	public void AddEvent_ChangeMilitary(GS_BATTLE_CAST_CHANGE_MILITARY_NFY info)
	{
		BATTLE_CAST_MAIN_INFO cast = GetCastInfo(info.battle_unique);
		if (cast == null)
		{
			return;
		}

		byte ally;
		int slot;
		if (!cast.FindSlotIndex_Military(info.leave_index, out ally, out slot))
		{
			ally = 0xff;
			for (byte i = ALLY_INFO.ALLY_INFO_PLAYER; i < ALLY_INFO.ALLY_INFO_MAX; i++)
			{
				if (cast.allyinfo[i].GetStandbyMilitary_ByMilitaryIndex(info.enter_index) != null)
				{
					ally = i;
					break;
				}
			}
			if (ally == 0xff)
			{
				return;
			}
		}
		cast.turn_num = info.turn_num;
		cast.battle_time = info.battle_time;
		cast.EnterBattle_Standby(ally, info.leave_index, info.enter_index, info.reserve_military);

		DLG_PlunderBroadcast_Mobile dlg = GetDialog(info.battle_unique) as DLG_PlunderBroadcast_Mobile;
		if (dlg != null)
		{
			dlg.RefreshMilitaryList(ally);
		}
		EzForm wait = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BROADCAST_WAIT_MILITARY);
		if (wait != null && wait.Visible)
		{
			wait.Refresh();
		}
	}

	/// <summary>
	/// The battle is over: the window plays out what it holds and shows the winner, then lets the
	/// cast go; with no window showing it, the cast goes now.
	/// </summary>
	public void EndCast(GS_BATTLE_CAST_CLOSE_NFY info)
	{
		if (!m_Casts.ContainsKey(info.battle_unique))
		{
			return;
		}
		m_States[info.battle_unique] = eCAST_STATE.END;

		Broadcast_DLG dlg = GetDialog(info.battle_unique);
		if (dlg == null)
		{
			RemoveCast(info.battle_unique);
			return;
		}
		dlg.EndCast(info);
	}

	/// <summary>
	/// The server offers the cheer for a side in a turn.
	/// </summary>
	public void BattleSupportAllySet(GS_BATTLE_CAST_SUPPORT_ALLY_NFY info)
	{
		Broadcast_DLG dlg = GetDialog(info.battle_unique);
		if (dlg != null)
		{
			dlg.SetBattleSupportAlly(info.ally, info.turn_num);
		}
	}

	public void Battle_Support(long battle_unique, byte ally, short turn_num)
	{
		GS_BATTLE_CAST_SUPPORT_REQ req = new GS_BATTLE_CAST_SUPPORT_REQ();
		req.battle_unique = battle_unique;
		req.turn_num = turn_num;
		req.ally = (sbyte)ally;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BATTLE_CAST_SUPPORT_REQ, req);
	}

	public void RequestServer_Leave(ePLUNDER_TYPE type, long battle_unique)
	{
		GS_BATTLE_CAST_LEAVE_REQ req = new GS_BATTLE_CAST_LEAVE_REQ();
		req.plunder_type = (byte)type;
		req.battle_unique = battle_unique;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BATTLE_CAST_LEAVE_REQ, req);
	}
}
