/*
 * Handles the world map's castle, teleport, enthrone and guild building displays. Clicks open menu
 * dialogs that are reparented under this form and placed at server cell coordinates converted to
 * client space. Timed work (showing castles again after a teleport, enthrone timers, catapult
 * attacks, NPC castle timers, guild menu refresh) runs in Update methods gated by stored next-run
 * times, so they can be called every frame and do real work only at their intervals. Sub-dialogs
 * are reused from lists and marked busy through IsUse; the Draw methods fill a free one unless it
 * is already in use and drawing is not forced. CreateGuildBuildingMenu must run before
 * UseOff_GuildBuildingMenu or IsUseGuildBuildingMenu, since those two use all four menu fields
 * without checking them.
 */
using Protocol.Plugin.Define;
using System;
using TsBundle;
using static TsLog;
using static TsPlatform;
using UI;
using UnityEngine;
using UnityForms;

public partial class World_Main_Dlg : Form, IUpdateable
{
	/// <summary>
	/// Opens the NPC castle menu for the clicked button; the button's data must hold a
	/// WORLDMAP_UNIT_INFO, which is also saved as the user's last selected unit.
	/// </summary>
	public void ClickNpcCastle(UITextButton _obj)
	{
		// While the enthrone flag dialog exists (WorldFlagDlg is not null), castle clicks are
		// ignored and nothing else runs.
		if (this.IsShowEnthroneFlag())
		{
			return;
		}
		// Hides the other sub-dialogs and closes the general dialog before the new menu opens, so
		// the previous menu does not stay open beside it.
		this.CloseOtherButton();
		TsLog.Log("Click_Castle", new object[0]);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
		NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;
		this.WorldNpcCastleMenuDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_World_Npc_Castle_Menu>(G_ID.WORLD_NPC_CASTLE_MENU_DLG, string.Empty);
		if (this.WorldNpcCastleMenuDlg != null)
		{
			// Castles of castleType 3 use their server cell as is; every other type is shifted one
			// cell back on both axes before conversion, e.g. pos (10,20) becomes (9,19), while
			// type 3 stays (10,20).
			int offset = -1;
			if (unitInfo.npc_info.castleType == 3)
			{
				offset = 0;
			}
			UnityEngine.Vector2 position = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX + offset, unitInfo.pos.m_iPosY + offset);
			position = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(position, UnityEngine.Vector2.zero);
			// Parenting the menu under this form makes it follow the map's transform; resetting
			// localScale to one leaves the parent's scale as the only zoom applied.
			this.WorldNpcCastleMenuDlg.container.formUI.transform.parent = base.container.formUI.transform;
			this.WorldNpcCastleMenuDlg.container.formUI.transform.localScale = UnityEngine.Vector3.one;
			this.WorldNpcCastleMenuDlg.SetPosition(position.x, position.y, WORLD_MAX_ZVALUE);
			this.WorldNpcCastleMenuDlg.SetUnitInfo(unitInfo);
			this.WorldNpcCastleMenuDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;
		}
	}

	/// <summary>
	/// Keeps a view position inside the scrollable map: x in [minX, 0] and y in [0, maxY], with
	/// both ranges grown by 12000 * (1 - scale) from the form's x scale. E.g. at scale 0.5, minX =
	/// CalcMoveEnd_X() + 6000; at scale 1 the extra term is zero.
	/// </summary>
	public UnityEngine.Vector2 GetClampPosition(UnityEngine.Vector2 sourcePosition)
	{
		UnityEngine.Vector2 mapSize = new UnityEngine.Vector2(12000f, 12000f);
		// The x component of localScale feeds both the x and the y bound.
		float minX = this.CalcMoveEnd_X() + mapSize.x * (1f - base.container.formUI.transform.localScale.x);
		float maxX = 0f;
		float minY = 0f;
		float maxY = this.CalcMoveEnd_Y() * -1f - mapSize.y * (1f - base.container.formUI.transform.localScale.x);
		// The range depends on the screen shape: 4:3 shifts y by the top menu's local y, 16:10
		// shifts y by its original y and widens x by its local x, and any other shape uses the
		// bounds unchanged.
		if (FrameSizeManager.Instance().Is4to3())
		{
			MainTop_Dlg topMenu = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
			float topOffset = 0f;
			if (topMenu != null)
			{
				// The top offset is read from localPosition.y and applied to the y range.
				topOffset = topMenu.container.formUI.transform.localPosition.y;
			}
			sourcePosition.x = Mathf.Clamp(sourcePosition.x, minX, maxX);
			// E.g. minY 0, maxY 500 and topOffset 40 clamp y to [-40, 460]; without a top menu the
			// offset stays 0.
			sourcePosition.y = Mathf.Clamp(sourcePosition.y, minY - topOffset, maxY - topOffset);
		}
		else if (FrameSizeManager.Instance().Is16to10())
		{
			MainTop_Dlg topMenu = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
			float offsetX = 0f;
			float offsetY = 0f;
			if (topMenu != null)
			{
				offsetX = topMenu.container.formUI.transform.localPosition.x;
				offsetY = topMenu.GetOrigLocationY();
			}
			// Here the y bounds move by the top menu's original y rather than its current local y.
			sourcePosition.y = Mathf.Clamp(sourcePosition.y, minY - offsetY, maxY - offsetY);
			// The x range grows on both ends: with offsetX 30 and minX -1000, x is clamped to
			// [-1030, 30].
			sourcePosition.x = Mathf.Clamp(sourcePosition.x, minX - offsetX, maxX + offsetX);
		}
		else
		{
			sourcePosition.x = Mathf.Clamp(sourcePosition.x, minX, maxX);
			sourcePosition.y = Mathf.Clamp(sourcePosition.y, minY, maxY);
		}
		return sourcePosition;
	}

	/// <summary>
	/// Download callback that puts a fetched image on the DrawTexture passed as obj. A missing main
	/// asset only logs a warning and leaves the target unchanged.
	/// </summary>
	private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		Texture2D texture2D = null;
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", new object[]
			{
				wItem.assetPath
			});
		}
		else
		{
			// The as cast gives null when the asset is not a Texture2D, and that null is what
			// reaches SetTexture.
			texture2D = (wItem.mainAsset as Texture2D);
			DrawTexture drawTexture = obj as DrawTexture;
			if (drawTexture != null)
			{
				drawTexture.SetTexture(texture2D);
			}
			// Set once the texture has been handed over, including when obj was not a DrawTexture.
			wItem.unloadImmediate = true;
		}
	}

	public void CloseOtherButton()
	{
		this.SetAllHideOtherDlg();
		this.SetCloseGeneralDlg();
	}

	/// <summary>
	/// Passes the move-off on to the last general dialog only when one has been recorded.
	/// </summary>
	public void MoveOff()
	{
		if (this.lastWorldGeneralDlg != null)
		{
			this.lastWorldGeneralDlg.MoveOff();
		}
	}

	/// <summary>
	/// Hides the target's castle sprite, queues it to reappear 1.6 seconds later, and plays the
	/// teleport effect and sound. The player's own id maps to the own sub-dialog; any other id is
	/// looked up among the other users' sub-dialogs by the unit_id stored on their castle buttons.
	/// </summary>
	public void TeleportEffect(long targetID)
	{
		UIBasicSprite castleSprite = null;
		if (targetID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
		{
			castleSprite = this.m_subdlg_me.DT_Castle;
		}
		else
		{
			// i is declared outside the loop so the check after it can tell a break from a full
			// pass: i equal to Count means no sub-dialog matched.
			int i;
			for (i = 0; i < this.m_list_subdlg_other_user.Count; i++)
			{
				World_User_SubDlg userSubDlg = this.m_list_subdlg_other_user[i];
				if (userSubDlg != null)
				{
					// Entries whose button data is null are skipped by the unit_info != null test.
					WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)userSubDlg.BT_Castle.data;
					if (unitInfo != null && unitInfo.unit_id == targetID)
					{
						castleSprite = userSubDlg.DT_Castle;
						break;
					}
				}
			}
			if (i >= this.m_list_subdlg_other_user.Count)
			{
				// An unknown id logs an error and returns before any sprite is hidden or any
				// effect is drawn.
				TsLog.LogError("TeleportEffect : Target Is Null " + targetID, new object[0]);
				return;
			}
		}
		if (castleSprite != null)
		{
			castleSprite.gameObject.SetActive(false);
			// Each queued entry holds the time to show the sprite again and the sprite; e.g. at
			// Time.time 100 it becomes visible on the first check after 101.6.
			this.teleportEffectList.Add(Tuple.Create<float, UIBasicSprite>(UnityEngine.Time.time + 1.6f, castleSprite));
			this.DrawEffect(EffectDefine.eEffectKind.TELEPORT_104, targetID, castleSprite, 3f, true);
			NrSound.ImmedatePlay("UI_SFX", "WORLD", "PALACE_MOVE");
		}
	}

	/// <summary>
	/// Shows teleported castle sprites again once their time has passed. The check runs at most
	/// once per lastTeleportCheckTimeInterval, so a sprite can reappear up to one interval after
	/// its due time.
	/// </summary>
	private void UpdateTeleportEffectCheck()
	{
		if (this.lastTeleportCheckTime > UnityEngine.Time.time)
		{
			return;
		}
		this.lastTeleportCheckTime = UnityEngine.Time.time + lastTeleportCheckTimeInterval;
		for (int i = 0; i < this.teleportEffectList.Count; i++)
		{
			if (this.teleportEffectList[i].First < UnityEngine.Time.time)
			{
				this.teleportEffectList[i].Second.gameObject.SetActive(true);
				// After RemoveAt the next entry moves into slot i, so i-- keeps the loop from
				// skipping it.
				this.teleportEffectList.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Updates a unit that another user's sub-dialog already shows: swaps in the new data, updates
	/// the cell manager and moves the sub-dialog, stopping at the first id match. If no sub-dialog
	/// shows the unit, it is added to the cell list and every unit is redrawn.
	/// </summary>
	public void ChangeUnitInfo(WORLDMAP_UNIT_INFO changeInfo)
	{
		for (int i = 0; i < this.m_list_subdlg_other_user.Count; i++)
		{
			World_User_SubDlg userSubDlg = this.m_list_subdlg_other_user[i];
			if (userSubDlg != null)
			{
				// The is test skips buttons whose data is null or of another type before the cast.
				if (userSubDlg.BT_Castle.data is WORLDMAP_UNIT_INFO)
				{
					WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)userSubDlg.BT_Castle.data;
					if (unitInfo.unit_id == changeInfo.unit_id)
					{
						userSubDlg.BT_Castle.data = changeInfo;
						NrTSingleton<WorldCellManager>.Instance.ChangeUnitInfo(changeInfo);
						UnityEngine.Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient((int)changeInfo.pos.m_iPosX, (int)changeInfo.pos.m_iPosY);
						userSubDlg.SetPos(pos);
						return;
					}
				}
			}
		}
		NrTSingleton<WorldCellManager>.Instance.AddUnitList(changeInfo, true);
		NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();
		this.DrawUnits(false);
	}

	public void RemoveEnthroneFlag(long i64EnthroneFlagID)
	{
		// Removes the flag from the cell data, then refreshes the grid so positions match the
		// remaining units.
		NrTSingleton<WorldCellManager>.Instance.RemoveEnthroneFlagInfo(i64EnthroneFlagID);
		NrTSingleton<WorldMapGrid>.Instance.RefreshPosition();
	}

	/// <summary>
	/// Chooses the route texture path for a war move; branches are tested in order and the first
	/// match wins. Types 1, 3, 4 or 5 aimed at the player with no ally battle give MOVE05. Type 2
	/// from another guild gives MOVE05 if one of the player's wars has the same destination cell,
	/// otherwise MOVE06. Types 1, 4 or 5 aimed at a guild member with no ally battle give MOVE04. A
	/// mover whose name belongs to a guild member gives MOVE03, and anything else gives MOVE06.
	/// </summary>
	private string GetMoveStringPath(OthersWarInfoClient _move_info)
	{
		string result = string.Empty;
		MyWarInfoClient allyWarInfo = null;
		// The ally war is looked up only for a positive allybattleID; otherwise allyWarInfo stays
		// null and the null checks below pass.
		if (0L < _move_info.battle_info.allybattleID)
		{
			allyWarInfo = NrTSingleton<WarManager>.Instance.GetFindByAllyBattleID(_move_info.battle_info.allybattleID);
		}
		MyWarInfoClient[] warListArray = NrTSingleton<WarManager>.Instance.GetWarListArray();
		if ((_move_info.battle_info.war_type == 1 || _move_info.battle_info.war_type == 3 || _move_info.battle_info.war_type == 5 || _move_info.battle_info.war_type == 4) && _move_info.battle_info.target_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID() && allyWarInfo == null)
		{
			result = "GRID/GRID_MOVE05";
		}
		else if (_move_info.battle_info.war_type == 2 && _move_info.battle_info.guildID != NrTSingleton<NewGuildManager>.Instance.GetGuildID())
		{
			bool samePosition = false;
			for (int i = 0; i < warListArray.Length; i++)
			{
				if (warListArray[i].battle_info.to_pos.m_iPosX == _move_info.battle_info.to_pos.m_iPosX && warListArray[i].battle_info.to_pos.m_iPosY == _move_info.battle_info.to_pos.m_iPosY)
				{
					samePosition = true;
					break;
				}
			}
			if (samePosition)
			{
				result = "GRID/GRID_MOVE05";
			}
			else
			{
				result = "GRID/GRID_MOVE06";
			}
		}
		else if ((_move_info.battle_info.war_type == 1 || _move_info.battle_info.war_type == 5 || _move_info.battle_info.war_type == 4) && NrTSingleton<NewGuildManager>.Instance.IsMember(_move_info.battle_info.target_id) && allyWarInfo == null)
		{
			result = "GRID/GRID_MOVE04";
		}
		else if (NrTSingleton<NewGuildManager>.Instance.IsMember(TKString.NEWString(_move_info.battle_info.name)))
		{
			result = "GRID/GRID_MOVE03";
		}
		else
		{
			result = "GRID/GRID_MOVE06";
		}
		return result;
	}

	/// <summary>
	/// Finds up to two points where the line from start to end meets the rect's edges, tested in
	/// order: the edge at y, the edge at x, the edge at xMax, then the edge at yMax. A point counts
	/// only if both coordinates are non-negative, it lies within the edge's span, and it is within
	/// 1 unit of the edge line.
	/// </summary>
	private UnityEngine.Vector2[] GetLinePosition(UnityEngine.Vector2 start, UnityEngine.Vector2 end, Rect rect)
	{
		UnityEngine.Vector2[] linePoints = new UnityEngine.Vector2[2];
		linePoints[0] = new UnityEngine.Vector2(-1f, -1f);
		linePoints[1] = new UnityEngine.Vector2(-1f, -1f);
		UnityEngine.Vector2 intersectPoint2D = NkArithmetic.GetIntersectPoint2D(start, end, new UnityEngine.Vector2(rect.x, rect.y), new UnityEngine.Vector2(rect.xMax, rect.y));
		if (intersectPoint2D.x >= 0f && intersectPoint2D.y >= 0f && rect.x <= intersectPoint2D.x && rect.xMax >= intersectPoint2D.x && Mathf.Abs(intersectPoint2D.y - rect.y) <= 1f)
		{
			// Slot 0 still at -1 means no point is stored yet; the non-negative filter ensures a
			// stored point never has x equal to -1. The second accepted point returns at once.
			if (linePoints[0].x == -1f)
			{
				linePoints[0] = intersectPoint2D;
			}
			else
			{
				linePoints[1] = intersectPoint2D;
				return linePoints;
			}
		}
		intersectPoint2D = NkArithmetic.GetIntersectPoint2D(start, end, new UnityEngine.Vector2(rect.x, rect.y), new UnityEngine.Vector2(rect.x, rect.yMax));
		if (intersectPoint2D.x >= 0f && intersectPoint2D.y >= 0f && Mathf.Abs(rect.x - intersectPoint2D.x) <= 1f && rect.y <= intersectPoint2D.y && rect.yMax >= intersectPoint2D.y)
		{
			if (linePoints[0].x == -1f)
			{
				linePoints[0] = intersectPoint2D;
			}
			else
			{
				linePoints[1] = intersectPoint2D;
				return linePoints;
			}
		}
		intersectPoint2D = NkArithmetic.GetIntersectPoint2D(start, end, new UnityEngine.Vector2(rect.xMax, rect.y), new UnityEngine.Vector2(rect.xMax, rect.yMax));
		if (intersectPoint2D.x >= 0f && intersectPoint2D.y >= 0f && Mathf.Abs(rect.xMax - intersectPoint2D.x) <= 1f && rect.y <= intersectPoint2D.y && rect.yMax >= intersectPoint2D.y)
		{
			if (linePoints[0].x == -1f)
			{
				linePoints[0] = intersectPoint2D;
			}
			else
			{
				linePoints[1] = intersectPoint2D;
				return linePoints;
			}
		}
		intersectPoint2D = NkArithmetic.GetIntersectPoint2D(start, end, new UnityEngine.Vector2(rect.x, rect.yMax), new UnityEngine.Vector2(rect.xMax, rect.yMax));
		if (intersectPoint2D.x >= 0f && intersectPoint2D.y >= 0f && rect.x <= intersectPoint2D.x && rect.xMax >= intersectPoint2D.x && Mathf.Abs(rect.yMax - intersectPoint2D.y) <= 1f)
		{
			if (linePoints[0].x == -1f)
			{
				linePoints[0] = intersectPoint2D;
			}
			else
			{
				linePoints[1] = intersectPoint2D;
				return linePoints;
			}
		}
		// With fewer than two hits, unused slots stay (-1,-1). A line through a corner passes the
		// tests of both edges there, so both slots can hold the same point.
		return linePoints;
	}

	/// <summary>
	/// Centers the view on the target cell, then opens the empty-cell menu there and starts a
	/// castle move to the raw server coordinates posX and posY.
	/// </summary>
	public void GuildTeleport(int posX, int posY)
	{
		UnityEngine.Vector2 position = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(posX, posY);
		position = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(position, UnityEngine.Vector2.zero);
		this.move_view(position.x, position.y);
		this.SetAllHideOtherDlg();
		this.WorldEmptyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_World_EmptyMenu>(G_ID.WORLD_EMPTY_MENU_DLG, string.Empty);
		if (this.WorldEmptyDlg != null)
		{
			this.WorldEmptyDlg.container.formUI.transform.parent = base.container.formUI.transform;
			this.WorldEmptyDlg.container.formUI.transform.localScale = UnityEngine.Vector3.one;
			this.WorldEmptyDlg.SetPosition(position.x, position.y, WORLD_MAX_ZVALUE);
			this.WorldEmptyDlg.SetMovePos(posX, posY);
			// The guild teleport flag is set before CastleMove is called.
			this.WorldEmptyDlg.IsGuildTeleport = true;
			this.WorldEmptyDlg.CastleMove();
		}
	}

	/// <summary>
	/// Linear search returning the first catapult sub-dialog with that unitId, or null if none
	/// matches.
	/// </summary>
	public World_Enthrone_Catapult_SubDlg GetEnthroneCatapultDlg(long enthroneID)
	{
		for (int i = 0; i < this.m_list_subdlg_enthrone_catapult.Count; i++)
		{
			if (this.m_list_subdlg_enthrone_catapult[i].unitId == enthroneID)
			{
				return this.m_list_subdlg_enthrone_catapult[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search returning the first enthrone sub-dialog with that unitId, or null.
	/// </summary>
	public World_Enthrone_SubDlg GetEnthroneDlg(long enthroneID)
	{
		for (int i = 0; i < this.m_list_subdlg_enthrone.Count; i++)
		{
			if (this.m_list_subdlg_enthrone[i].unitId == enthroneID)
			{
				return this.m_list_subdlg_enthrone[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same search keyed on buildingKind; if several share a kind, only the first is returned.
	/// </summary>
	public World_Enthrone_SubDlg GetEnthroneDlgByBuildingKind(int buildingKind)
	{
		for (int i = 0; i < this.m_list_subdlg_enthrone.Count; i++)
		{
			if (this.m_list_subdlg_enthrone[i].buildingKind == buildingKind)
			{
				return this.m_list_subdlg_enthrone[i];
			}
		}
		return null;
	}

	public bool IsShowEnthroneFlag()
	{
		// Reports whether the WorldFlagDlg reference is set: ShowEnthroneFlag sets it and
		// CloseEnthroneFlag clears it.
		bool result = false;
		if (this.WorldFlagDlg != null)
		{
			result = true;
		}
		return result;
	}

	public void ShowEnthroneFlag()
	{
		// If loading returns null, the field stays null and IsShowEnthroneFlag keeps reporting
		// false.
		this.WorldFlagDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<DLG_World_Flag>(G_ID.WORLD_FLAG_DLG, string.Empty);
		if (this.WorldFlagDlg != null)
		{
			this.WorldFlagDlg.container.formUI.transform.parent = base.container.formUI.transform;
			this.WorldFlagDlg.container.formUI.transform.localScale = UnityEngine.Vector3.one;
		}
	}

	public void CloseEnthroneFlag()
	{
		if (this.WorldFlagDlg != null)
		{
			this.WorldFlagDlg.Close();
			// Clearing the reference after Close makes IsShowEnthroneFlag false again, so NPC
			// castle clicks work again.
			this.WorldFlagDlg = null;
		}
	}

	public void SetEnthroneFlagCoord(UnityEngine.Vector2 _center)
	{
		if (this.WorldFlagDlg != null)
		{
			this.WorldFlagDlg.SetCoord(_center);
		}
	}

	/// <summary>
	/// Sends the new center to the flag-set menu and to the guild building build dialog; each gets
	/// it only if FormsManager currently returns that form as the expected type.
	/// </summary>
	public void RefreshLebelCellPos(UnityEngine.Vector2 _center)
	{
		DLG_World_Flag_SetMenu flagSetMenu = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.WORLD_FLAG_SET_MENU) as DLG_World_Flag_SetMenu;
		if (flagSetMenu != null)
		{
			flagSetMenu.SetCoord(_center);
		}
		DLG_World_GuildBuilding_Build guildBuildingBuild = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.WORLD_GUILD_BUILDING_BUILD) as DLG_World_GuildBuilding_Build;
		if (guildBuildingBuild != null)
		{
			guildBuildingBuild.SetCoord(_center);
		}
	}

	private void UpdateEnthroneTimeCheck()
	{
		if (this.lastEnthroneCheckTime > UnityEngine.Time.time)
		{
			return;
		}
		// Runs at most every 0.5 seconds of Time.time, and only sub-dialogs marked IsUse update
		// their enthrone time.
		this.lastEnthroneCheckTime = UnityEngine.Time.time + 0.5f;
		for (int i = 0; i < this.m_list_subdlg_enthrone.Count; i++)
		{
			if (this.m_list_subdlg_enthrone[i].IsUse)
			{
				this.m_list_subdlg_enthrone[i].UpdateEnthroneTime();
			}
		}
	}

	public void UpdateEnthroneFlagCoolTimeCheck()
	{
		// Uses the plugin clock instead of Time.time and refreshes once at least 1 unit has
		// passed: last 100 and now 100 skips, now 101 refreshes.
		if (1L <= Plugin_Common.GetCurTime() - this.m_lastUpdateTimeEnthroneFlag)
		{
			this.m_subdlg_FlagMenu.UpdateCoolTime();
			this.m_lastUpdateTimeEnthroneFlag = Plugin_Common.GetCurTime();
		}
	}

	private void UpdateEnthroneCatapultAttackCheck()
	{
		if (this.lastEntthroneCatapultAttackTime > UnityEngine.Time.time)
		{
			return;
		}
		// Runs at most every 0.5 seconds; each catapult sub-dialog in use runs its attack step.
		this.lastEntthroneCatapultAttackTime = UnityEngine.Time.time + 0.5f;
		for (int i = 0; i < this.m_list_subdlg_enthrone_catapult.Count; i++)
		{
			if (this.m_list_subdlg_enthrone_catapult[i].IsUse)
			{
				this.m_list_subdlg_enthrone_catapult[i].AttackCastle();
			}
		}
	}

	private void UpdateNpcEventTimeCheck()
	{
		if (this.lastNpcEventCheckTime > UnityEngine.Time.time)
		{
			return;
		}
		// NPC castle timers refresh at most once per second of Time.time, and only for sub-dialogs
		// in use.
		this.lastNpcEventCheckTime = UnityEngine.Time.time + 1f;
		for (int i = 0; i < this.m_list_subdlg_NpcCastle.Count; i++)
		{
			if (this.m_list_subdlg_NpcCastle[i].IsUse)
			{
				this.m_list_subdlg_NpcCastle[i].UpdateNpcCastle();
			}
		}
	}

	/// <summary>
	/// Applies the protect time to every NPC castle in use whose type equals either given type;
	/// passing the same type twice targets that one type.
	/// </summary>
	public void SetNpcCastleProtectTimeType(long _protectTime, int _type1, int _type2)
	{
		for (int i = 0; i < this.m_list_subdlg_NpcCastle.Count; i++)
		{
			if (this.m_list_subdlg_NpcCastle[i].IsUse && (this.m_list_subdlg_NpcCastle[i].GetCastleType == _type1 || this.m_list_subdlg_NpcCastle[i].GetCastleType == _type2))
			{
				this.m_list_subdlg_NpcCastle[i].SetProtectTime(_protectTime);
				this.m_list_subdlg_NpcCastle[i].SetProtect();
			}
		}
	}

	/// <summary>
	/// Gives every NPC castle in use the same event end and reign end times, whatever its type.
	/// </summary>
	public void SetNpcCastleEventTime(long _eventEndTime, long _reignEndTime)
	{
		for (int i = 0; i < this.m_list_subdlg_NpcCastle.Count; i++)
		{
			if (this.m_list_subdlg_NpcCastle[i].IsUse)
			{
				this.m_list_subdlg_NpcCastle[i].SetProtectTime(_eventEndTime, _reignEndTime);
			}
		}
	}

	/// <summary>
	/// Releases every guild castle and guild resource sub-dialog in use. The loops run to the fixed
	/// MAX counts, so both lists must hold at least that many entries.
	/// </summary>
	private void UseOff_GuildBuilding()
	{
		for (int i = 0; (long)i < (long)((ulong)World_Main_Dlg.MAX_GUILD_CASTLE); i++)
		{
			World_GuildCastle_SubDlg world_GuildCastle_SubDlg = this.m_list_subdlg_GuildCastle[i];
			if (world_GuildCastle_SubDlg.IsUse)
			{
				world_GuildCastle_SubDlg.UseOff();
			}
		}
		for (int j = 0; (long)j < (long)((ulong)World_Main_Dlg.MAX_GUILD_RESOURCE); j++)
		{
			World_GuildResource_SubDlg world_GuildResource_SubDlg = this.m_list_subdlg_GuildResource[j];
			if (world_GuildResource_SubDlg.IsUse)
			{
				world_GuildResource_SubDlg.UseOff();
			}
		}
	}

	/// <summary>
	/// Creates each of the four guild building menus only once, at the MENU depth from
	/// BUFFER_ISSURE; later calls leave the existing ones as they are.
	/// </summary>
	private void CreateGuildBuildingMenu()
	{
		if (this.m_subdlg_guildcastle_menu == null)
		{
			this.m_subdlg_guildcastle_menu = World_GuildCastleMenu_SubDlg.Create();
			this.m_subdlg_guildcastle_menu.SetPosZ(World_Main_Dlg.BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.MENU));
		}
		if (this.m_subdlg_guildattacktower_menu == null)
		{
			this.m_subdlg_guildattacktower_menu = World_GuildAttackTowerMenu_SubDlg.Create();
			this.m_subdlg_guildattacktower_menu.SetPosZ(World_Main_Dlg.BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.MENU));
		}
		if (this.m_subdlg_guildresource_menu == null)
		{
			this.m_subdlg_guildresource_menu = World_GuildResourceMenu_SubDlg.Create();
			this.m_subdlg_guildresource_menu.SetPosZ(World_Main_Dlg.BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.MENU));
		}
		if (this.m_subdlg_guildwarehouse_menu == null)
		{
			this.m_subdlg_guildwarehouse_menu = World_GuildWareHouseMenu_SubDlg.Create();
			this.m_subdlg_guildwarehouse_menu.SetPosZ(World_Main_Dlg.BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.MENU));
		}
	}

	public void UseOff_GuildBuildingMenu()
	{
		// Uses all four menu fields directly, so it requires CreateGuildBuildingMenu to have run
		// first.
		this.m_subdlg_guildcastle_menu.UseOff();
		this.m_subdlg_guildattacktower_menu.UseOff();
		this.m_subdlg_guildresource_menu.UseOff();
		this.m_subdlg_guildwarehouse_menu.UseOff();
	}

	private bool IsUseGuildBuildingMenu()
	{
		// Also reads all four menus directly and returns true if any one is in use.
		return this.m_subdlg_guildcastle_menu.IsUse || this.m_subdlg_guildattacktower_menu.IsUse || this.m_subdlg_guildresource_menu.IsUse || this.m_subdlg_guildwarehouse_menu.IsUse;
	}

	public bool IsShowGuildBuilding()
	{
		// Reports whether the WorldGuildBuildingDlg reference is set; CloseGuildBuilding clears
		// it.
		bool result = false;
		if (this.WorldGuildBuildingDlg != null)
		{
			result = true;
		}
		return result;
	}

	public void ShowGuildBuilding(int i32BDCellSize)
	{
	}

	public void CloseGuildBuilding()
	{
		if (this.WorldGuildBuildingDlg != null)
		{
			this.WorldGuildBuildingDlg.Close();
			this.WorldGuildBuildingDlg = null;
		}
	}

	public void SetGuildbuildingCoord(UnityEngine.Vector2 _center)
	{
		if (this.WorldGuildBuildingDlg != null)
		{
			this.WorldGuildBuildingDlg.SetCoord(_center);
		}
	}

	public void Update_GuildBuilding_UI()
	{
		// Runs at most once per unit of the plugin clock. The null checks let this run before the
		// menus are created, and only menus in use refresh.
		if (this.m_next_update_time > Plugin_Common.GetCurTime())
		{
			return;
		}
		this.m_next_update_time = Plugin_Common.GetCurTime() + 1L;
		if (this.m_subdlg_guildcastle_menu != null && this.m_subdlg_guildcastle_menu.IsUse)
		{
			this.m_subdlg_guildcastle_menu.Update_UI();
		}
		if (this.m_subdlg_guildresource_menu != null && this.m_subdlg_guildresource_menu.IsUse)
		{
			this.m_subdlg_guildresource_menu.Update_UI();
		}
		if (this.m_subdlg_guildattacktower_menu != null && this.m_subdlg_guildattacktower_menu.IsUse)
		{
			this.m_subdlg_guildattacktower_menu.Update_UI();
		}
		if (this.m_subdlg_guildwarehouse_menu != null && this.m_subdlg_guildwarehouse_menu.IsUse)
		{
			this.m_subdlg_guildwarehouse_menu.Update_UI();
		}
	}

	/// <summary>
	/// Fills a free guild castle sub-dialog for the unit, unless it is already in use and forceDraw
	/// is false. The build info (keyed by unique and level) and the kind (keyed by the basic
	/// unique) must both exist; a missing one returns before UseOn, so the sub-dialog stays free.
	/// </summary>
	private void DrawGuildCastle(WORLDMAP_UNIT_INFO unit_info, bool forceDraw = false)
	{
		World_GuildCastle_SubDlg world_GuildCastle_SubDlg = this._get_new_subdlg_guildcastle(unit_info);
		if (world_GuildCastle_SubDlg == null)
		{
			return;
		}
		if (world_GuildCastle_SubDlg.IsUse && !forceDraw)
		{
			return;
		}
		NrDataGuildBuildingBuildInfo nrDataGuildBuildingBuildInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get((int)unit_info.unique, (int)unit_info.gb_info.i32Level);
		if (nrDataGuildBuildingBuildInfo == null)
		{
			return;
		}
		int basicGBUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique((int)unit_info.unique);
		NrDataGuildBuildingKind nrDataGuildBuildingKind = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(basicGBUnique);
		if (nrDataGuildBuildingKind == null)
		{
			return;
		}
		world_GuildCastle_SubDlg.UseOn();
		world_GuildCastle_SubDlg.unitId = unit_info.unit_id;
		// The bundle path is computed from the build info and the building state.
		string guildBuilding_BundlePath = this.GetGuildBuilding_BundlePath(nrDataGuildBuildingBuildInfo, unit_info.gb_info.ui8State);
		world_GuildCastle_SubDlg.BT_Castle.Data = unit_info;
		world_GuildCastle_SubDlg.BT_Castle.Click = new EZValueChangedDelegate(this.OnClick_GuildBuilding);
		string buildingName = NrTSingleton<TableText>.Instance.GetText(nrDataGuildBuildingBuildInfo.m_nGBName_Type, nrDataGuildBuildingBuildInfo.m_strGBName_Key);
		string guildName = TKString.NEWString(unit_info.guild_name);
		string guildSubName = TKString.NEWString(unit_info.guild_subname);
		// A guild subname is added in front in brackets: subname AB and name Wolves give "[AB]
		// Wolves".
		if (guildSubName != string.Empty)
		{
			guildName = string.Format("[{0}] {1}", guildSubName, guildName);
		}
		world_GuildCastle_SubDlg.La_GuildName.SetText(guildName);
		world_GuildCastle_SubDlg.La_UserName.SetText(buildingName);
		world_GuildCastle_SubDlg.SetBuildingLevelPanel(unit_info.gb_info.i32Level);
		this.SetGuildFlag(unit_info.flag_info, world_GuildCastle_SubDlg.DT_GuildFlag);
		// The condition icon's texture key is derived from the unit's state check value.
		int stateCheck = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheck(unit_info);
		string stateCheckTextureKey = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheckTextureKey(stateCheck);
		world_GuildCastle_SubDlg.DT_CastleCondition.SetTextureKey(stateCheckTextureKey);
		UnityEngine.Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient((int)unit_info.pos.m_iPosX, (int)unit_info.pos.m_iPosY);
		world_GuildCastle_SubDlg.SetPos(pos);
		// The area line is drawn as own when the unit's guild id equals the player's guild id,
		// otherwise as enemy.
		eGuildAreaType lineType = eGuildAreaType.eGuildArea_Own;
		if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() != unit_info.guild_id)
		{
			lineType = eGuildAreaType.eGuildArea_Enemy;
		}
		// The 2f forces float division: a function cell size of 5 gives a half-size of 2.5, used
		// for both axes.
		float centerLength = nrDataGuildBuildingKind.m_nFunction_Cell_Size / 2f;
		this.DrawAreaLine(unit_info.unit_id, unit_info.unit_type, unit_info.pos.m_iPosX, unit_info.pos.m_iPosY, centerLength, centerLength, (int)nrDataGuildBuildingKind.m_nBD_Cell_Size, lineType);
	}

	/// <summary>
	/// Same flow as DrawGuildCastle for an attack tower, using its watch tower button, name labels
	/// and condition icon, and likewise drawing an area line.
	/// </summary>
	private void DrawGuildAttackTower(WORLDMAP_UNIT_INFO unit_info, bool forceDraw = false)
	{
		World_GuildAttackTower_SubDlg world_GuildAttackTower_SubDlg = this._get_new_subdlg_guildattacktower(unit_info);
		if (world_GuildAttackTower_SubDlg == null)
		{
			return;
		}
		if (world_GuildAttackTower_SubDlg.IsUse && !forceDraw)
		{
			return;
		}
		NrDataGuildBuildingBuildInfo nrDataGuildBuildingBuildInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get((int)unit_info.unique, (int)unit_info.gb_info.i32Level);
		if (nrDataGuildBuildingBuildInfo == null)
		{
			return;
		}
		int basicGBUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique((int)unit_info.unique);
		NrDataGuildBuildingKind nrDataGuildBuildingKind = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(basicGBUnique);
		if (nrDataGuildBuildingKind == null)
		{
			return;
		}
		world_GuildAttackTower_SubDlg.UseOn();
		world_GuildAttackTower_SubDlg.unitId = unit_info.unit_id;
		string guildBuilding_BundlePath = this.GetGuildBuilding_BundlePath(nrDataGuildBuildingBuildInfo, unit_info.gb_info.ui8State);
		world_GuildAttackTower_SubDlg.BT_WatchTower.Data = unit_info;
		world_GuildAttackTower_SubDlg.BT_WatchTower.Click = new EZValueChangedDelegate(this.OnClick_GuildBuilding);
		string guildName = TKString.NEWString(unit_info.guild_name);
		string guildSubName = TKString.NEWString(unit_info.guild_subname);
		if (guildSubName != string.Empty)
		{
			guildName = string.Format("[{0}] {1}", guildSubName, guildName);
		}
		world_GuildAttackTower_SubDlg.La_GuildName.SetText(guildName);
		string buildingName = NrTSingleton<TableText>.Instance.GetText(nrDataGuildBuildingBuildInfo.m_nGBName_Type, nrDataGuildBuildingBuildInfo.m_strGBName_Key);
		world_GuildAttackTower_SubDlg.La_BDName.SetText(buildingName);
		world_GuildAttackTower_SubDlg.SetBuildingLevelPanel(unit_info.gb_info.i32Level);
		this.SetGuildFlag(unit_info.flag_info, world_GuildAttackTower_SubDlg.DT_GuildFlag);
		int stateCheck = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheck(unit_info);
		string stateCheckTextureKey = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheckTextureKey(stateCheck);
		world_GuildAttackTower_SubDlg.DT_WatchTowerCondition.SetTextureKey(stateCheckTextureKey);
		UnityEngine.Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient((int)unit_info.pos.m_iPosX, (int)unit_info.pos.m_iPosY);
		world_GuildAttackTower_SubDlg.SetPos(pos);
		eGuildAreaType lineType = eGuildAreaType.eGuildArea_Own;
		if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() != unit_info.guild_id)
		{
			lineType = eGuildAreaType.eGuildArea_Enemy;
		}
		float centerLength = nrDataGuildBuildingKind.m_nFunction_Cell_Size / 2f;
		this.DrawAreaLine(unit_info.unit_id, unit_info.unit_type, unit_info.pos.m_iPosX, unit_info.pos.m_iPosY, centerLength, centerLength, (int)nrDataGuildBuildingKind.m_nBD_Cell_Size, lineType);
	}

	/// <summary>
	/// Fills a guild resource sub-dialog. Only the build info is required here; no kind lookup is
	/// made and no area line is drawn.
	/// </summary>
	private void DrawGuildResource(WORLDMAP_UNIT_INFO unit_info, bool forceDraw = false)
	{
		World_GuildResource_SubDlg world_GuildResource_SubDlg = this._get_new_subdlg_guildresource(unit_info);
		if (world_GuildResource_SubDlg == null)
		{
			return;
		}
		if (world_GuildResource_SubDlg.IsUse && !forceDraw)
		{
			return;
		}
		NrDataGuildBuildingBuildInfo nrDataGuildBuildingBuildInfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get((int)unit_info.unique, (int)unit_info.gb_info.i32Level);
		if (nrDataGuildBuildingBuildInfo == null)
		{
			return;
		}
		world_GuildResource_SubDlg.UseOn();
		world_GuildResource_SubDlg.unitId = unit_info.unit_id;
		string guildBuilding_BundlePath = this.GetGuildBuilding_BundlePath(nrDataGuildBuildingBuildInfo, unit_info.gb_info.ui8State);
		string guildName = TKString.NEWString(unit_info.guild_name);
		string guildSubName = TKString.NEWString(unit_info.guild_subname);
		if (guildSubName != string.Empty)
		{
			guildName = string.Format("[{0}] {1}", guildSubName, guildName);
		}
		world_GuildResource_SubDlg.La_GuildName.SetText(guildName);
		string resourceName = NrTSingleton<TableText>.Instance.GetText(nrDataGuildBuildingBuildInfo.m_nGBName_Type, nrDataGuildBuildingBuildInfo.m_strGBName_Key);
		world_GuildResource_SubDlg.La_ResourceName.SetText(resourceName);
		world_GuildResource_SubDlg.BT_Resource.Data = unit_info;
		world_GuildResource_SubDlg.BT_Resource.Click = new EZValueChangedDelegate(this.OnClick_GuildBuilding);
		world_GuildResource_SubDlg.SetBuildingLevelPanel(unit_info.gb_info.i32Level);
		this.SetGuildFlag(unit_info.flag_info, world_GuildResource_SubDlg.DT_GuildFlag);
		int stateCheck = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheck(unit_info);
		string stateCheckTextureKey = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheckTextureKey(stateCheck);
		world_GuildResource_SubDlg.DT_ResourceCondition.SetTextureKey(stateCheckTextureKey);
		// The portrait count is set only for the player's own guild and is hidden when it is 0 or
		// less; for other guilds the label is not touched.
		if (unit_info.guild_id == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
		{
			int portrait_charkind = (int)unit_info.resource_info.portrait_charkind;
			bool visible = (portrait_charkind <= 0) ? false : true;
			world_GuildResource_SubDlg.La_PersonNum.Visible = visible;
			world_GuildResource_SubDlg.La_PersonNum.SetText(portrait_charkind.ToString());
		}
		UnityEngine.Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient((int)unit_info.pos.m_iPosX, (int)unit_info.pos.m_iPosY);
		world_GuildResource_SubDlg.SetPos(pos);
	}
}
