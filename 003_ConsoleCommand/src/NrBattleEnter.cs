/*
 * Sends battle-related packets to the game server and keeps the client state that must be reported
 * after a battle. Each static BattleREQ method builds one PROTOCOL.GAME request, copies its
 * arguments into the request's fields and sends it through the SendPacket singleton under the
 * matching packet ID cast to ushort. NrBattleEnter is a singleton that holds a pending game drama
 * name, a scenario unique, an opened monster kind and a battle result. InDungeon reads these
 * values, fires event conditions from them and then resets them, so the setters must run before
 * it.
 */
using UnityEngine;

#region BattleREQ

/// <summary>
/// Holds no state between calls; each method creates a new request object every time it is called.
/// </summary>
public class BattleREQ
{
	public BattleREQ()
	{
	}

	public static void GS_BF_TURN_STATE_END_REQ(int iBUID)
	{
		PROTOCOL.GAME.GS_BF_TURN_STATE_END_REQ req = new PROTOCOL.GAME.GS_BF_TURN_STATE_END_REQ();

		req.iBFCharUnique = iBUID;
		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BF_TURN_STATE_END_REQ, req);
	}

	/// <summary>
	/// Exactly GENERAL_MAX slots are copied, so _GeneralInfo and req.ChangeGeneralInfo must each
	/// have at least that many entries or the indexing throws.
	/// </summary>
	public static void GS_BATTLE_SCENARIO_START_REQ(
		short Lobbyidx
		, byte currentlevel
		, Protocol.Plugin.Define.SCENARIO_GENERAL_INFO[] _GeneralInfo
		, int _count
		, eBATTLE_ROOMTYPE eBattleRoomType)
	{
		PROTOCOL.GAME.GS_BATTLE_SCENARIO_START_REQ req = new PROTOCOL.GAME.GS_BATTLE_SCENARIO_START_REQ();
		req.i16Lobby_idx = Lobbyidx;
		req.i8Difficulty = currentlevel;
		// The scenario type is fixed at 0 for every request sent from here.
		req.i8ScenarioType = 0;
		for (int i = 0; i < (int)Protocol.Plugin.Define.eCHAR_MAX.GENERAL_MAX; i++)
		{
            // Each slot gets a new default-constructed entry before the null check, so a null
            // input slot leaves a default entry in the packet rather than a null one.
            req.ChangeGeneralInfo[i] = new Protocol.Plugin.Define.SCENARIO_GENERAL_INFO();            
            if (_GeneralInfo[i] == null)
                continue;

            req.ChangeGeneralInfo[i].i32Char_kind = _GeneralInfo[i].i32Char_kind;
            req.ChangeGeneralInfo[i].i8Status = _GeneralInfo[i].i8Status;
            req.ChangeGeneralInfo[i].i8Type = _GeneralInfo[i].i8Type;
        }
		// The room type enum is narrowed to a byte, so only its low 8 bits are sent.
		req.i8BattleRoomType = (byte)eBattleRoomType;

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SCENARIO_START_REQ, req);
    }
    public static void GS_BATTLE_SCENARIO_LOBBY_LIST_REQ(short iStartidx, byte iCount)
	{
        PROTOCOL.GAME.GS_BATTLE_SCENARIO_LOBBY_LIST_REQ req = new PROTOCOL.GAME.GS_BATTLE_SCENARIO_LOBBY_LIST_REQ();
		req.i16StartIndex = iStartidx;
		req.i8Count = iCount;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SCENARIO_LOBBY_LIST_REQ, req);
	}

	public static void GS_BATTLE_SCENARIO_LOBBY_CLOSE_REQ(int iLobyidx)
	{
		// Logs Time.time together with the lobby index, which puts a timestamp on each close
		// request.
		TsLog.Log(Time.time + "close:" + iLobyidx);
		PROTOCOL.GAME.GS_BATTLE_SCENARIO_LOBBY_CLOSE_REQ req = new PROTOCOL.GAME.GS_BATTLE_SCENARIO_LOBBY_CLOSE_REQ();
		req.i32Lobyidx = iLobyidx;
		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SCENARIO_LOBBY_CLOSE_REQ, req);
	}

	public static void GS_BATTLE_SCENARIO_LOBBY_INFO_REQ(int iLobbyID, int iState)
	{
		PROTOCOL.GAME.GS_BATTLE_SCENARIO_LOBBY_INFO_REQ req = new PROTOCOL.GAME.GS_BATTLE_SCENARIO_LOBBY_INFO_REQ();
		// The int arguments are narrowed by unchecked casts that keep only the low bits: a lobby
		// ID of 70000 is sent as 4464, and a state above 255 wraps the same way.
		req.i16LobbyID = (short)iLobbyID;
		req.i8State = (byte)iState;

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SCENARIO_LOBBY_INFO_REQ, req);
	}

	public static void GS_BATTLE_OBSERVER_REQ(short CharUnique)
	{
		PROTOCOL.GAME.GS_BATTLE_OBSERVER_REQ req = new PROTOCOL.GAME.GS_BATTLE_OBSERVER_REQ();
		req.iCharUnique = CharUnique;

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_OBSERVER_REQ, req);
    }

	public static void GS_BATTLE_FIGHT_REQ(string strName, byte State)
	{
        PROTOCOL.GAME.GS_BATTLE_FIGHT_REQ req = new PROTOCOL.GAME.GS_BATTLE_FIGHT_REQ();
        // The name is written into the request's Name field by ref through TKString.StringChar
        // instead of being assigned.
        TKString.StringChar(strName, ref req.Name);
		req.iState = State;

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_FIGHT_REQ, req);
    }

	public static void GS_BATTLE_REPEAT_REQ(byte Repeat)
	{
		PROTOCOL.GAME.GS_BATTLE_REPEAT_REQ req = new PROTOCOL.GAME.GS_BATTLE_REPEAT_REQ();
		req.i8Repeat = Repeat;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_REPEAT_REQ, req);
	}
	public static void GS_BATTLE_AICONTROLTYPE_REQ(byte bType)
	{
		PROTOCOL.GAME.GS_BATTLE_AICONTROLTYPE_REQ req = new PROTOCOL.GAME.GS_BATTLE_AICONTROLTYPE_REQ();
		req.i8Type = bType;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_AICONTROLTYPE_REQ, req);
	}

	public static void GS_BATTLE_TOUCHITEM_GET_REQ(int i32ItemIdx)
	{
		PROTOCOL.GAME.GS_BATTLE_TOUCHITEM_GET_REQ req = new PROTOCOL.GAME.GS_BATTLE_TOUCHITEM_GET_REQ();
		req.i32ItemIdx = i32ItemIdx;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_TOUCHITEM_GET_REQ, req);
	}

	/// <summary>
	/// Sends the GS_BF_TRIGGER_REQ packet, which names its target by battle unit ID, ally flag and
	/// character kind.
	/// </summary>
	public static void GS_BATTLE_TRIGGER_REQ(short i16ToBUID, sbyte i8ToAlly, int i32ToCharKind)
	{
		PROTOCOL.GAME.GS_BF_TRIGGER_REQ req = new PROTOCOL.GAME.GS_BF_TRIGGER_REQ();
		req.i16ToBUID = i16ToBUID;
		req.i8ToAlly = i8ToAlly;
		req.i32ToCharKind = i32ToCharKind;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BF_TRIGGER_REQ, req);
	}

	public static void GS_BATTLE_SELECTSTARTPOS_REQ(short i16CellPos, int i32CharKind)
	{
		PROTOCOL.GAME.GS_BATTLE_SELECTSTARTPOS_REQ req = new PROTOCOL.GAME.GS_BATTLE_SELECTSTARTPOS_REQ();
		req.i16CellPos = i16CellPos;
		req.i32CharKind = i32CharKind;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SELECTSTARTPOS_REQ, req);
	}

	public static void GS_GENERAL_VS_SET_REQ(bool bOpen)
	{
		PROTOCOL.GAME.GS_GENERAL_VS_SET_REQ req = new PROTOCOL.GAME.GS_GENERAL_VS_SET_REQ();
		req.bSet = bOpen;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_VS_SET_REQ, req);
	}

	/// <summary>
	/// Sent as a notification packet, not a request; the argument is stored in bStatus.
	/// </summary>
	public static void GS_GENERAL_VS_REDY_NFY(bool bEnableSet)
	{
		PROTOCOL.GAME.GS_GENERAL_VS_REDY_NFY req = new PROTOCOL.GAME.GS_GENERAL_VS_REDY_NFY();
		req.bStatus = bEnableSet;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_VS_REDY_NFY, req);
	}

	public static void GS_GENERAL_VS_ATTACK_REQ(byte i8Round, bool bCommandSuccess, bool bComboSuccess)
	{
		PROTOCOL.GAME.GS_GENERAL_VS_ATTACK_REQ req = new PROTOCOL.GAME.GS_GENERAL_VS_ATTACK_REQ();
		req.n8CurRound = i8Round;
		req.bCommandSuccess = bCommandSuccess;
		req.bComboSuccess = bComboSuccess;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_VS_ATTACK_REQ, req);
	}

	/// <summary>
	/// bEnd is always set to true, so callers pass no argument.
	/// </summary>
	public static void GS_GENERAL_VS_RESULT_END_REQ()
	{
		PROTOCOL.GAME.GS_GENERAL_VS_RESULT_END_REQ req = new PROTOCOL.GAME.GS_GENERAL_VS_RESULT_END_REQ();
		req.bEnd = true;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_VS_RESULT_END_REQ, req);
	}

	/// <summary>
	/// bComplete is always set to true, in the same way as bEnd above.
	/// </summary>
	public static void GS_BATTLE_TUTORIAL_COMPLETE_NFY()
	{
		PROTOCOL.GAME.GS_BATTLE_TUTORIAL_COMPLETE_NFY req = new PROTOCOL.GAME.GS_BATTLE_TUTORIAL_COMPLETE_NFY();
		req.bComplete = true;

		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_TUTORIAL_COMPLETE_NFY, req);
	}
};
#endregion

/// <summary>
/// Singleton reached through NrTSingleton; the setters fill its fields and InDungeon reads and
/// clears them.
/// </summary>
public class NrBattleEnter : NrTSingleton<NrBattleEnter> {
	private string m_strGameDrama = string.Empty;
	private int m_iScenarioUnique = 0;
	private int m_iOpenMonsterKind = 0;
	/// <summary>
	/// Starts at DRAW, which fires neither the win events nor the lose events in InDungeon.
	/// </summary>
	private byte m_iBattleResult = (byte)eBATTLE_RESULT.DRAW;
	private int m_iSummonCountLimit = 0;
	private int m_iBattleRepeatEndLevel = 0;
	private int m_iAngerBattleStartLevel = 0;

	public NrBattleEnter() : base() {}

	public void SetGameDrama(string strGameDrama)
	{
		m_strGameDrama = strGameDrama;
	}

	public string GetGameDrama()
	{
		return m_strGameDrama;
	}

	public void SetScenarioUnique(int iScenarioUnique)
	{
		m_iScenarioUnique = iScenarioUnique;
	}

	public int GetScenarioUnique()
	{
		return m_iScenarioUnique;
	}

	public void SetOpenMonsterKind(int iOpenMonsterKind)
	{
		m_iOpenMonsterKind = iOpenMonsterKind;
	}

	public int GetOpenMonsterKind()
	{
		return m_iOpenMonsterKind;
	}

	public void SetBattleResult(byte iBattleResult)
	{
		m_iBattleResult = iBattleResult;
	}
	public byte GetBattleResult()
	{
		return m_iBattleResult;
	}

	/// <summary>
	/// Reports the stored outcome and then clears it. A second call with no new Set calls fires the
	/// completion events with scenario 0 and monster kind 0, and fires no win or lose events.
	/// </summary>
	public void InDungeon()
	{
		// The drama plays at most once: its name is cleared right after MoveGameDrama, and an
		// empty name skips this step.
		if (!string.IsNullOrEmpty(GetGameDrama()))
		{
			NrTSingleton<NrGameDramaManager>.Instance.MoveGameDrama(GetGameDrama());
			SetGameDrama(string.Empty);
		}

		// The completion events fire for every result, DRAW included, before the win/lose branch
		// runs; in each pair the value is set before OnTrigger is called.
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleComplete.Value.Set(GetScenarioUnique());
		NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleComplete.OnTrigger();
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleComplete.Value.Set(GetOpenMonsterKind());
		NrTSingleton<EventConditionHandler>.Instance.NPCBattleComplete.OnTrigger();

		// Only WIN and LOSE fire extra events; DRAW or any other byte value fires none.
		if (GetBattleResult() == (byte)eBATTLE_RESULT.WIN)
		{
			NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleWin.Value.Set(GetScenarioUnique());
			NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleWin.OnTrigger();
			NrTSingleton<EventConditionHandler>.Instance.NPCBattleWin.Value.Set(GetOpenMonsterKind());
			NrTSingleton<EventConditionHandler>.Instance.NPCBattleWin.OnTrigger();
		}
		else if (GetBattleResult() == (byte)eBATTLE_RESULT.LOSE)
		{
			NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleLose.Value.Set(GetScenarioUnique());
			NrTSingleton<EventConditionHandler>.Instance.ScenarioBattleLose.OnTrigger();
			NrTSingleton<EventConditionHandler>.Instance.NPCBattleLose.Value.Set(GetOpenMonsterKind());
			NrTSingleton<EventConditionHandler>.Instance.NPCBattleLose.OnTrigger();
		}

		// Resetting to 0 and DRAW stops a later call from reporting this outcome a second time.
		SetScenarioUnique(0);
		SetOpenMonsterKind(0);
		SetBattleResult((byte)eBATTLE_RESULT.DRAW);
    }

	public int GetSummonCountLimit()
	{
		return m_iSummonCountLimit;
	}

	public int GetAngerBattleStartLevel()
	{
		return m_iAngerBattleStartLevel;
	}

}
