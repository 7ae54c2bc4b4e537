using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The units of one side of a battle, in the order they were added: which one is selected,
/// whose turn is still running, and which belong to the player's own character.
/// </summary>
public class CPlayerManager
{
	private eBF_ALLY m_eAlly;
	private List<CPlayer> m_kPlayers = new List<CPlayer>();
	private CPlayer m_kCurrentPlayer;

	public CPlayerManager(eBF_ALLY a_eAlly)
	{
		m_eAlly = a_eAlly;
	}

	public eBF_ALLY GetAlly()
	{
		return m_eAlly;
	}

	/// <summary>
	/// Makes the unit's object and registers it on this side.
	/// </summary>
	public CPlayer CreatePlayer(CharInfo a_kInfo)
	{
		if (a_kInfo == null)
			return null;
		GameObject playerObject = new GameObject("Player_" + a_kInfo.mBUID);
		CPlayer player = playerObject.AddComponent<CPlayer>();
		player.CreatePlayer(a_kInfo, m_eAlly);
		AddPlayer(player);
		return player;
	}

	public void AddPlayer(CPlayer a_kPlayer)
	{
		if (a_kPlayer != null && !m_kPlayers.Contains(a_kPlayer))
			m_kPlayers.Add(a_kPlayer);
	}

	public void RemovePlayerInIndexList(CPlayer a_kPlayer)
	{
		m_kPlayers.Remove(a_kPlayer);
		if (m_kCurrentPlayer == a_kPlayer)
			m_kCurrentPlayer = null;
	}

	/// <summary>
	/// Removes the unit from this side and destroys it.
	/// </summary>
	public void DeletePlayer(CPlayer a_kPlayer)
	{
		if (a_kPlayer == null)
			return;
		RemovePlayerInIndexList(a_kPlayer);
		a_kPlayer.DeletePlayer(true);
	}

	/// <summary>
	/// Removes (a_bDelete) or hides the cursor units, the markers that stand in for a move.
	/// </summary>
	public void DeleteCursorUnit(bool a_bDelete)
	{
		foreach (CPlayer player in new List<CPlayer>(m_kPlayers))
		{
			if (player == null || !player.m_bCursorUnit)
				continue;
			if (a_bDelete)
				DeletePlayer(player);
			else
				player.gameObject.SetActive(false);
		}
	}

	public List<CPlayer> GetCharArray()
	{
		return m_kPlayers;
	}

	public int GetPlayerCount()
	{
		return m_kPlayers.Count;
	}

	public CPlayer GetPlayer(int a_nIndex)
	{
		return (a_nIndex >= 0 && a_nIndex < m_kPlayers.Count) ? m_kPlayers[a_nIndex] : null;
	}

	public CPlayer GetPlayerUsingUnique(short a_nBUID)
	{
		foreach (CPlayer player in m_kPlayers)
		{
			if (player != null && player.GetBUID() == a_nBUID)
				return player;
		}
		return null;
	}

	private List<CPlayer> GetMyPlayers()
	{
		List<CPlayer> myPlayers = new List<CPlayer>();
		foreach (CPlayer player in m_kPlayers)
		{
			if (player != null && player.IsMyCharPlayer())
				myPlayers.Add(player);
		}
		return myPlayers;
	}

	/// <summary>
	/// Units of the player's own character on this side.
	/// </summary>
	public int GetMyPlayerCount()
	{
		return GetMyPlayers().Count;
	}

	public CPlayer GetMyPlayerUsingIndex(int a_nIndex)
	{
		List<CPlayer> myPlayers = GetMyPlayers();
		return (a_nIndex >= 0 && a_nIndex < myPlayers.Count) ? myPlayers[a_nIndex] : null;
	}

	public CPlayer GetMyFirstPlayer()
	{
		foreach (CPlayer player in GetMyPlayers())
		{
			if (!player.IsDead())
				return player;
		}
		return null;
	}

	public CPlayer GetFirstPlayer()
	{
		foreach (CPlayer player in m_kPlayers)
		{
			if (player != null && !player.IsDead())
				return player;
		}
		return null;
	}

	/// <summary>
	/// The middle of the own character's living units; zero when none lives.
	/// </summary>
	public Vector3 GetCenterPosOfAllMyLivePlayer()
	{
		Vector3 vSum = Vector3.zero;
		int nCount = 0;
		foreach (CPlayer player in GetMyPlayers())
		{
			if (player.IsDead())
				continue;
			vSum += player.GetPosition();
			nCount++;
		}
		return (nCount > 0) ? vSum / nCount : Vector3.zero;
	}

	/// <summary>
	/// True while a living unit of the side still has its turn.
	/// </summary>
	public bool IsActiveTurn()
	{
		foreach (CPlayer player in m_kPlayers)
		{
			if (player != null && !player.IsDead() && !player.m_bCursorUnit && player.GetTurnState() == eBATTLE_TURN_STATE.ACTIVE)
				return true;
		}
		return false;
	}

	public bool IsAllCharTurnEnd()
	{
		foreach (CPlayer player in m_kPlayers)
		{
			if (player == null || player.IsDead() || player.m_bCursorUnit)
				continue;
			if (!player.IsTurnEnd())
				return false;
		}
		return true;
	}

	/// <summary>
	/// Ends the turn of every unit of the own character.
	/// </summary>
	public void MyAllCharTurnEnd()
	{
		foreach (CPlayer player in GetMyPlayers())
			player.SetTurnState(eBATTLE_TURN_STATE.PLAYER_TURN_END);
		m_kCurrentPlayer = null;
	}

	public CPlayer GetCurrentPlayer()
	{
		return m_kCurrentPlayer;
	}

	public void SetCurrentPlayer(CPlayer a_kPlayer)
	{
		m_kCurrentPlayer = a_kPlayer;
	}

	public bool CkCurrentPlayer(CPlayer a_kPlayer)
	{
		return a_kPlayer != null && m_kCurrentPlayer == a_kPlayer;
	}

	/// <summary>
	/// Selects the next unit after the current one (going round) that can still act, only the
	/// own character's with a_bMine. Returns false when none can.
	/// </summary>
	public bool SetNextPlayer(bool a_bMine)
	{
		int nCount = m_kPlayers.Count;
		int nStart = m_kPlayers.IndexOf(m_kCurrentPlayer);
		for (int i = 1; i <= nCount; i++)
		{
			CPlayer player = m_kPlayers[(nStart + i + nCount) % nCount];
			if (player == null || player == m_kCurrentPlayer || player.m_bCursorUnit)
				continue;
			if (a_bMine && !player.IsMyCharPlayer())
				continue;
			if (!player.ValidState())
				continue;
			m_kCurrentPlayer = player;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Living units that started at the start position.
	/// </summary>
	public int get_alive_count(int a_nStartPos)
	{
		int nCount = 0;
		foreach (CPlayer player in m_kPlayers)
		{
			if (player != null && !player.IsDead() && !player.m_bCursorUnit && player.GetStartPosIndex() == a_nStartPos)
				nCount++;
		}
		return nCount;
	}

	/// <summary>
	/// True when a unit of the kind belongs to the own character.
	/// </summary>
	public bool IsMyApply(int a_nCharKind)
	{
		foreach (CPlayer player in GetMyPlayers())
		{
			if (player.GetCharInfo() != null && player.GetCharInfo().GetCharKind() == a_nCharKind)
				return true;
		}
		return false;
	}

	/// <summary>
	/// At the first turn the own character's first living unit is selected.
	/// </summary>
	public void FirstInit()
	{
		m_kCurrentPlayer = GetMyFirstPlayer();
	}
}
