using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the battle's position grids as clickable cells (NmBattleGrid) and lights the cells the
/// current order can reach: the cells of the units the selected unit can attack, the cells a
/// battle skill can target, or, when changing position, the free cells of the own grid.
/// </summary>
public class NrGridManager
{
	private Dictionary<long, NmBattleGrid[]> m_kCells = new Dictionary<long, NmBattleGrid[]>();
	private GameObject m_kRoot;
	private bool m_bShow = true;
	private bool m_bChangePosMode;
	private eBF_ALLY m_eChangePosAlly;
	private short m_nChangePosStart;

	private static long CellKey(eBF_ALLY a_eAlly, short a_nStartPos)
	{
		return ((long)(int)a_eAlly << 16) | (ushort)a_nStartPos;
	}

	/// <summary>
	/// The cells of a grid, made the first time they are asked for.
	/// </summary>
	private NmBattleGrid[] GetCells(eBF_ALLY a_eAlly, short a_nStartPos, BATTLE_POS_GRID a_kGrid)
	{
		long key = CellKey(a_eAlly, a_nStartPos);
		NmBattleGrid[] cells;
		if (m_kCells.TryGetValue(key, out cells) && cells.Length == a_kGrid.m_veBUID.Length)
			return cells;
		if (m_kRoot == null)
			m_kRoot = new GameObject("BattleGrid");
		cells = new NmBattleGrid[a_kGrid.m_veBUID.Length];
		for (int i = 0; i < cells.Length; i++)
		{
			GameObject obj = new GameObject(string.Format("Grid_{0}_{1}_{2}", (int)a_eAlly, a_nStartPos, i));
			obj.transform.parent = m_kRoot.transform;
			obj.transform.position = a_kGrid.GetCellPos(i);
			obj.AddComponent<BoxCollider>();
			NmBattleGrid cell = obj.AddComponent<NmBattleGrid>();
			cell.SetCell(a_eAlly, a_nStartPos, (short)i);
			cell.SetActive(false);
			cells[i] = cell;
		}
		m_kCells[key] = cells;
		return cells;
	}

	/// <summary>
	/// Every cell dark.
	/// </summary>
	public void Init()
	{
		foreach (NmBattleGrid[] cells in m_kCells.Values)
		{
			foreach (NmBattleGrid cell in cells)
			{
				if (cell != null)
					cell.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Removes every cell (a new battle).
	/// </summary>
	public void InitAll()
	{
		if (m_kRoot != null)
			Object.Destroy(m_kRoot);
		m_kRoot = null;
		m_kCells.Clear();
		m_bChangePosMode = false;
	}

	public void ShowHideGrid(bool a_bShow)
	{
		m_bShow = a_bShow;
		if (m_kRoot != null)
			m_kRoot.SetActive(a_bShow);
	}

	public bool IsShowGrid()
	{
		return m_bShow;
	}

	/// <summary>
	/// Lights the cells a unit stands on.
	/// </summary>
	private void ActivePlayerCells(CPlayer a_kPlayer)
	{
		Battle client = Battle.GetClient();
		BATTLE_POS_GRID grid = client.GetBattleGrid(a_kPlayer.GetAlly(), a_kPlayer.GetStartPosIndex());
		if (grid == null)
			return;
		NmBattleGrid[] cells = GetCells(a_kPlayer.GetAlly(), a_kPlayer.GetStartPosIndex(), grid);
		for (int i = 0; i < grid.m_veBUID.Length; i++)
		{
			if (grid.m_veBUID[i] == a_kPlayer.GetBUID())
				cells[i].SetActive(true);
		}
	}

	/// <summary>
	/// Lights every living unit of the side.
	/// </summary>
	private bool ActiveSide(eBF_ALLY a_eAlly)
	{
		CPlayerManager mgr = Battle.GetClient().GetPlayerMgr(a_eAlly);
		if (mgr == null)
			return false;
		bool bAny = false;
		foreach (CPlayer player in mgr.GetCharArray())
		{
			if (player == null || player.IsDead() || player.m_bCursorUnit)
				continue;
			ActivePlayerCells(player);
			bAny = true;
		}
		return bAny;
	}

	/// <summary>
	/// With a unit of the own side selected, lights the enemy units it can attack.
	/// </summary>
	public void ActiveAttackGridCanTarget()
	{
		Battle client = Battle.GetClient();
		if (client == null)
			return;
		Init();
		if (m_bChangePosMode)
		{
			ActiveChangePosCells();
			return;
		}
		CPlayer current = client.GetCurrentPlayer();
		if (current == null || current.IsDead())
			return;
		ActiveSide(current.GetAlly() == eBF_ALLY.eBFA_ALLY ? eBF_ALLY.eBFA_ENEMY : eBF_ALLY.eBFA_ALLY);
	}

	/// <summary>
	/// Lights the cells a battle skill can target: the caster's own (myself), its side (ally), the
	/// other side (enemy) or both (all).
	/// </summary>
	public void ActiveBattleSkillGridCanTarget(CPlayer a_kPlayer, BATTLESKILL_BASE a_kBase, BATTLESKILL_DETAIL a_kDetail)
	{
		if (Battle.GetClient() == null || a_kPlayer == null || a_kBase == null)
			return;
		Init();
		eBF_ALLY eMine = a_kPlayer.GetAlly();
		eBF_ALLY eOther = (eMine == eBF_ALLY.eBFA_ALLY) ? eBF_ALLY.eBFA_ENEMY : eBF_ALLY.eBFA_ALLY;
		switch (a_kBase.m_nSkillTargetType)
		{
			case 1:
				ActivePlayerCells(a_kPlayer);
				break;
			case 2:
				ActiveSide(eMine);
				break;
			case 3:
				ActiveSide(eOther);
				break;
			case 4:
				ActiveSide(eMine);
				ActiveSide(eOther);
				break;
		}
	}

	/// <summary>
	/// The unit a skill aimed at the whole side lands on: that side's first living unit.
	/// </summary>
	public CPlayer SelectBattleSkillChar_GRID_ALL(CPlayer a_kPlayer, int a_nBattleSkillUnique, eBF_ALLY a_eTargetAlly)
	{
		Battle client = Battle.GetClient();
		if (client == null)
			return null;
		CPlayerManager mgr = client.GetPlayerMgr(a_eTargetAlly);
		return (mgr != null) ? mgr.GetFirstPlayer() : null;
	}

	/// <summary>
	/// The middle of every position grid of the battle.
	/// </summary>
	public Vector3 GetBattleGridCenterPos()
	{
		Battle client = Battle.GetClient();
		Vector3 vSum = Vector3.zero;
		int nCount = 0;
		if (client != null)
		{
			for (int i = 0; i < (int)eBF_ALLY.eBFA_MAX; i++)
			{
				Dictionary<int, BATTLE_POS_GRID> grids = client.GetBattleGrid((eBF_ALLY)i);
				if (grids == null)
					continue;
				foreach (BATTLE_POS_GRID grid in grids.Values)
				{
					vSum += grid.GetCenter();
					nCount++;
				}
			}
		}
		return (nCount > 0) ? vSum / nCount : Vector3.zero;
	}

	/// <summary>
	/// A unit has left the grid: its cells go dark.
	/// </summary>
	public void RemoveBUID(eBF_ALLY a_eAlly, short a_nStartPos, short a_nBUID)
	{
		NmBattleGrid[] cells;
		if (!m_kCells.TryGetValue(CellKey(a_eAlly, a_nStartPos), out cells))
			return;
		foreach (NmBattleGrid cell in cells)
		{
			if (cell != null && cell.GetPlayer() != null && cell.GetPlayer().GetBUID() == a_nBUID)
				cell.SetActive(false);
		}
	}

	/// <summary>
	/// The (column, row) of a cell of a side's grid.
	/// </summary>
	public int[] ComputeIndex(int a_nPosIndex, short a_nStartPos, eBF_ALLY a_eAlly)
	{
		int[] result = new int[2];
		Battle client = Battle.GetClient();
		BATTLE_POS_GRID grid = (client != null) ? client.GetBattleGrid(a_eAlly, a_nStartPos) : null;
		if (grid == null || grid.m_nWidthCount <= 0)
			return result;
		result[0] = a_nPosIndex % grid.m_nWidthCount;
		result[1] = a_nPosIndex / grid.m_nWidthCount;
		return result;
	}

	/// <summary>
	/// A new order drops the cells lit for the one before.
	/// </summary>
	public void InitPreTargetIndex()
	{
		Init();
	}

	/// <summary>
	/// In change-position mode the usable cells of the own grid light up instead of targets.
	/// </summary>
	public void SetGridChangePosMode(bool a_bChangePos, eBF_ALLY a_eAlly, short a_nStartPos)
	{
		m_bChangePosMode = a_bChangePos;
		m_eChangePosAlly = a_eAlly;
		m_nChangePosStart = a_nStartPos;
	}

	private void ActiveChangePosCells()
	{
		BATTLE_POS_GRID grid = Battle.GetClient().GetBattleGrid(m_eChangePosAlly, m_nChangePosStart);
		if (grid == null)
			return;
		NmBattleGrid[] cells = GetCells(m_eChangePosAlly, m_nChangePosStart, grid);
		for (int i = 0; i < cells.Length; i++)
			cells[i].SetActive(grid.m_vebActive[i]);
	}
}
