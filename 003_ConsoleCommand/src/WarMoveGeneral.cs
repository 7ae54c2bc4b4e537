/*
 * Tracks one army's march on the world map, from either the player's own battle record or another
 * player's war record, and shows a floating dialog for it while it is inside the camera's view.
 * The two setters store the record, work out the drawn line's end points, total travel time,
 * progress and the moment the column has fully left its start, then refresh any open dialog.
 * Update opens the dialog when the current position enters the view rectangle, closes it when it
 * leaves, and otherwise lets the dialog update itself. When both records are set, the own record
 * takes priority throughout. Setting IsInvisible closes the dialog and makes Update and RefreshDlg
 * do nothing.
 */
using Protocol.Plugin.Define;
using UnityEngine;

public class WarMoveGeneral
{
	/// <summary>
	/// Open dialog, or null while closed; ShowDLG and CloseDLG keep inViewArea true exactly while
	/// this is set.
	/// </summary>
	public World_General_Dlg move_dlg;

	public Protocol.Plugin.Define.BATTLE_INFO m_move_info;

	public Protocol.Plugin.Define.WAR_OTHERS_INFO m_others_move_info;

	public CELL_POS line_startpos;

	public CELL_POS line_endpos;

	public float pictureDepth;

	public float unitDepth;

	public bool inViewArea;

	/// <summary>
	/// Time from start_time until the whole column has left the start point, in the same units as
	/// the record's times.
	/// </summary>
	public float armyLeaveCompelteTime;

	private Protocol.Plugin.Define.WAR_STATE state = Protocol.Plugin.Define.WAR_STATE.WS_STATION;

	/// <summary>
	/// Extra distance, in client map units, added to the army's own length before dividing by the
	/// path length.
	/// </summary>
	private static readonly float ARMY_GAP = 30f;

	private long armyLeaveCompelteTick;

	public bool ArmyLeaveCompelte
	{
		get
		{
			// armyLeaveCompelteTick stays 0 until CheckArmyLeaveComplete runs, so this reads true
			// before any calculation.
			return Plugin_Common.GetCurTime() >= this.armyLeaveCompelteTick;
		}
	}

	private bool isInvisible;

	public bool IsInvisible
	{
		get
		{
			return this.isInvisible;
		}
		set
		{
			// Closing happens before the flag changes; clearing the flag does not reopen the
			// dialog, Update does that later.
			if (value)
			{
				this.CloseDLG();
			}
			this.isInvisible = value;
		}
	}

	private World_Main_Dlg worldDlg;

	private World_Main_Dlg WorldDlg
	{
		get
		{
			// Looked up lazily and cached; a null result is retried on the next access.
			if (this.worldDlg == null)
			{
				this.worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
			}
			return this.worldDlg;
		}
	}

	public Protocol.Plugin.Define.WAR_STATE State
	{
		get
		{
			return this.state;
		}
	}

	private float moveFactor;

	public float MoveFactor
	{
		get
		{
			return this.moveFactor;
		}
	}

	private float totalMoveTime;

	public float TotalMoveTime
	{
		get
		{
			return this.totalMoveTime;
		}
	}

	private float remainTime;

	public float RemainTime
	{
		get
		{
			return this.remainTime;
		}
	}

	public void Update()
	{
		if (this.IsInvisible)
		{
			return;
		}
		if (this.inViewArea)
		{
			// The dialog was shown before, so leaving the view closes it and entering the view
			// needs no action.
			if (!this.IsInViewArea())
			{
				this.CloseDLG();
				return;
			}
			if (this.move_dlg != null)
			{
				this.move_dlg.UpdateDLG();
			}
		}
		else if (this.IsInViewArea())
		{
			this.ShowDLG();
		}
	}

	private void ShowDLG()
	{
		// Does nothing if a dialog is already open, the world dialog is missing, or there is no
		// record to show.
		if (this.move_dlg != null || this.WorldDlg == null || (this.m_move_info == null && this.m_others_move_info == null))
		{
			return;
		}
		long warId = (this.m_move_info == null) ? this.m_others_move_info.war_id : this.m_move_info.war_id;
		this.move_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_General_Dlg>(G_ID.WORLD_GENERAL_DLG, warId.ToString());
		this.move_dlg.layer = (int)UnityDefine.TsLayer.NPC;
		// Reparenting under the world dialog's form, then resetting the scale to one, keeps the
		// dialog in the world dialog's space at its own size.
		this.move_dlg.container.formUI.transform.parent = this.WorldDlg.container.formUI.transform;
		this.move_dlg.container.formUI.transform.localScale = Vector3.one;
		if (this.m_move_info != null)
		{
			this.move_dlg.Set(this.m_move_info, this.unitDepth - this.pictureDepth);
		}
		else if (this.m_others_move_info != null)
		{
			this.move_dlg.Set(this.m_others_move_info, this.unitDepth - this.pictureDepth);
		}
		this.move_dlg.SetPosition(this.line_startpos, this.line_endpos, this.pictureDepth, this.MoveFactor, this.RemainTime);
		this.inViewArea = true;
	}

	public void RefreshDlg()
	{
		if (this.move_dlg == null || this.IsInvisible)
		{
			return;
		}
		if (this.m_move_info != null)
		{
			this.move_dlg.Set(this.m_move_info, this.unitDepth - this.pictureDepth);
		}
		else if (this.m_others_move_info != null)
		{
			this.move_dlg.Set(this.m_others_move_info, this.unitDepth - this.pictureDepth);
		}
		this.move_dlg.SetPosition(this.line_startpos, this.line_endpos, this.pictureDepth, this.MoveFactor, this.RemainTime);
	}

	public void CloseDLG()
	{
		if (this.move_dlg == null)
		{
			return;
		}
		this.move_dlg.ResourceCheck();
		this.move_dlg.Close();
		this.move_dlg = null;
		this.inViewArea = false;
	}

	public bool IsOnMove()
	{
		return this.state == Protocol.Plugin.Define.WAR_STATE.WS_ONMOVE || this.state == Protocol.Plugin.Define.WAR_STATE.WS_RETURN;
	}

	public void SetMoveInfo(Protocol.Plugin.Define.BATTLE_INFO move_info, float _pictureDepth, float _unitDepth)
	{
		if (move_info == null)
		{
			return;
		}
		this.m_move_info = move_info;
		this.pictureDepth = _pictureDepth;
		this.unitDepth = _unitDepth;
		// Travel time is arrive_time minus start_time; it can be zero or negative, which
		// CalcMoveFactor treats as finished.
		this.totalMoveTime = this.m_move_info.arrive_time - this.m_move_info.start_time;
		this.state = (Protocol.Plugin.Define.WAR_STATE)this.m_move_info.state;
		CELL_POS startPos;
		CELL_POS endPos;
		WarInfoClient.GetLineDrawStartEndPos(move_info, out startPos, out endPos);
		// For this one combination of type, leader and state, the line collapses to its start
		// point, so the dialog sits still there.
		if (move_info.war_type == 4 && move_info.char_id == move_info.leader_id && move_info.state == 3)
		{
			this.line_startpos = startPos;
			this.line_endpos = startPos;
		}
		else
		{
			this.line_startpos = startPos;
			this.line_endpos = endPos;
		}
		// Only a moving army gets new progress and leave values; otherwise moveFactor and
		// remainTime keep their earlier values.
		if (this.IsOnMove())
		{
			this.CalcMoveFactor();
			this.CheckArmyLeaveComplete();
		}
		// Sets the field directly, so unlike the property it does not close the dialog first.
		this.isInvisible = false;
		this.RefreshDlg();
	}

	public void SetOtherMoveInfo(Protocol.Plugin.Define.WAR_OTHERS_INFO move_info, float _pictureDepth, float _unitDepth)
	{
		if (move_info == null)
		{
			return;
		}
		this.m_others_move_info = move_info;
		this.pictureDepth = _pictureDepth;
		this.unitDepth = _unitDepth;
		this.totalMoveTime = this.m_others_move_info.arrive_time - this.m_others_move_info.start_time;
		this.state = (Protocol.Plugin.Define.WAR_STATE)this.m_others_move_info.state;
		// A stationed army is hidden, and its line end points are left unchanged.
		if (this.state == Protocol.Plugin.Define.WAR_STATE.WS_STATION)
		{
			this.IsInvisible = true;
			return;
		}
		this.IsInvisible = false;
		CELL_POS line_startpos;
		CELL_POS line_endpos;
		WarInfoClient.GetLineDrawStartEndPos(move_info, out line_startpos, out line_endpos);
		this.line_startpos = line_startpos;
		this.line_endpos = line_endpos;
		if (this.IsOnMove())
		{
			this.CalcMoveFactor();
			this.CheckArmyLeaveComplete();
		}
		this.RefreshDlg();
	}

	private void CheckArmyLeaveComplete()
	{
		if (this.line_startpos == null || this.line_endpos == null)
		{
			return;
		}
		long startTime = 0L;
		byte[] army_Species = null;
		if (this.m_move_info != null)
		{
			army_Species = this.m_move_info.march_solnum;
			startTime = this.m_move_info.start_time;
		}
		else if (this.m_others_move_info != null)
		{
			army_Species = this.m_others_move_info.march_solnum;
			startTime = this.m_others_move_info.start_time;
		}
		Vector2 startCoord = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(this.line_startpos.m_iPosX, this.line_startpos.m_iPosY);
		Vector2 endCoord = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(this.line_endpos.m_iPosX, this.line_endpos.m_iPosY);
		startCoord = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(startCoord, Vector2.one);
		endCoord = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(endCoord, Vector2.one);
		// Distance between the two cell centres in client units. Example: army length 70 plus gap
		// 30 over a path of 400 gives 0.25; with 1000 travel time the column has left after 250.
		// Ratios above 1 are clamped, so short paths count as left on arrival.
		float magnitude = (startCoord - endCoord).magnitude;
		float armyDistance = World_General_Dlg.GetArmyDistance(army_Species);
		float armyGap = WarMoveGeneral.ARMY_GAP;
		float leaveRatio = (armyDistance + armyGap) / magnitude;
		leaveRatio = Mathf.Clamp(leaveRatio, 0f, 1f);
		this.armyLeaveCompelteTime = this.totalMoveTime * leaveRatio;
		this.armyLeaveCompelteTick = startTime + (long)this.armyLeaveCompelteTime;
	}

	public bool IsSetPosData()
	{
		return this.line_startpos != null && this.line_endpos != null;
	}

	public CELL_POS GetCurrentPos()
	{
		if (this.IsOnMove())
		{
			return this.GetCurrentPosOnMove(this.line_startpos, this.line_endpos);
		}
		// When not moving, the army is reported at the end of its line.
		return this.line_endpos;
	}

	private void CalcMoveFactor()
	{
		if (this.m_move_info != null)
		{
			// Example: travel time 100 and arrival 40 from now gives remainTime 40 and moveFactor
			// (100 - 40) / 100 = 0.6. The clamp keeps the factor within 0 to 1 before departure
			// and after arrival.
			this.remainTime = (float)(this.m_move_info.arrive_time - Plugin_Common.GetCurTime());
		}
		else
		{
			if (this.m_others_move_info == null)
			{
				return;
			}
			this.remainTime = (float)(this.m_others_move_info.arrive_time - Plugin_Common.GetCurTime());
		}
		this.remainTime = Mathf.Clamp(this.remainTime, 0f, this.totalMoveTime);
		this.moveFactor = ((this.totalMoveTime <= 0f) ? 1f : ((this.totalMoveTime - this.remainTime) / this.totalMoveTime));
	}

	public bool IsInViewArea()
	{
		// A moving army is tested at its interpolated position, any other state at the line's end
		// point.
		if (this.State == Protocol.Plugin.Define.WAR_STATE.WS_ONMOVE || this.State == Protocol.Plugin.Define.WAR_STATE.WS_RETURN)
		{
			return this.IsInPath(this.line_startpos, this.line_endpos);
		}
		return this.IsInPos(this.line_endpos);
	}

	private bool IsInPos(CELL_POS end)
	{
		if (this.WorldDlg == null)
		{
			return false;
		}
		if (end == null)
		{
			return false;
		}
		// The camera position is converted to server cell coordinates so it can be compared with
		// CELL_POS; the view is a rectangle of the view cell size centred on the camera, and its
		// edges count as inside.
		Vector2 camPos = MonoBehaviour_Singleton<CameraMgr>.Instance.territory_Cam.transform.localPosition;
		camPos = NrTSingleton<WorldCellManager>.Instance.Convert_MidCenterTo_TopLeft(camPos, Vector2.one);
		camPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Client_ToServerPos(camPos);
		float minX = camPos.x - WorldCellManager.WORLDMAP_VIEW_CELL_WIDTH * 0.5f;
		float maxX = minX + WorldCellManager.WORLDMAP_VIEW_CELL_WIDTH;
		if ((float)end.m_iPosX < minX || (float)end.m_iPosX > maxX)
		{
			return false;
		}
		float minY = camPos.y - WorldCellManager.WORLDMAP_VIEW_CELL_HEIGHT * 0.5f;
		float maxY = minY + WorldCellManager.WORLDMAP_VIEW_CELL_HEIGHT;
		return (float)end.m_iPosY >= minY && (float)end.m_iPosY <= maxY;
	}

	private bool IsInPath(CELL_POS start, CELL_POS end)
	{
		if (this.WorldDlg == null)
		{
			return false;
		}
		if (start == null || end == null)
		{
			return false;
		}
		CELL_POS currentPosOnMove = this.GetCurrentPosOnMove(start, end);
		return this.IsInPos(currentPosOnMove);
	}

	private CELL_POS GetCurrentPosOnMove(CELL_POS start, CELL_POS end)
	{
		if (start == null || end == null)
		{
			return null;
		}
		// Recalculating here updates remainTime and moveFactor as a side effect, so every position
		// query also refreshes the values later passed to the dialog.
		this.CalcMoveFactor();
		CELL_POS offset = new CELL_POS();
		// Each offset is truncated to an int. Example: start (10, 20), end (31, 20) and factor 0.5
		// give offset (10, 0) and position (20, 20).
		offset.m_iPosX = (int)((float)(end.m_iPosX - start.m_iPosX) * this.MoveFactor);
		offset.m_iPosY = (int)((float)(end.m_iPosY - start.m_iPosY) * this.MoveFactor);
		return new CELL_POS
		{
			m_iPosX = start.m_iPosX + offset.m_iPosX,
			m_iPosY = start.m_iPosY + offset.m_iPosY
		};
	}
}
