/*
 * Keeps the client list of other players' war entries, keyed by war_id, and drives how they appear
 * on the world map. Set inserts or overwrites an entry from a WAR_OTHERS_INFO packet. It then
 * draws the entry's move line and unit, registers an alarm, and refreshes the caution effect and
 * the right-hand menu list. LineRendering shows or hides each line by testing it against a
 * rectangle around the view centre, and LineMove repositions the lines that are active. Every
 * lookup is a linear scan of the same list, and each removal calls CleanUp before it drops the
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class OthersWarManager : NrTSingleton<OthersWarManager>, IUpdateable
{
	/// <summary>
	/// Entries are kept in insertion order. Set only adds an entry when Find misses, so the list
	/// holds no duplicate war_id.
	/// </summary>
	private List<OthersWarInfoClient> m_others_war_list = new List<OthersWarInfoClient>();

	// Constructor
	OthersWarManager()
	{
		Init();
	}

	/// <summary>
	/// Returns the live list, not a copy. OthersWarBehaviour walks it across frames, so a Set or
	/// Remove between frames changes what it sees.
	/// </summary>
	public List<OthersWarInfoClient> GetOthersWarList()
	{
		return m_others_war_list;
	}

	public void Clear()
	{
		ClearWarList();
	}

	public void Init()
	{
	}

	/// <summary>
	/// Updates every entry in one call. UpdateAsync instead hands the same per-entry calls to
	/// OthersWarBehaviour, which spreads them over frames.
	/// </summary>
	public void Update()
	{
		for (int i = 0; i != m_others_war_list.Count; i++)
			m_others_war_list[i].Update();
	}

	public void UpdateAsync()
	{
		OthersWarBehaviour.Draw();
	}

	/// <summary>
	/// Recomputes the line draw time of every entry, and removes entries in MOVE whose arrive_time
	/// is already earlier than the current time.
	/// </summary>
	public void UpdateLineDrawTime()
	{
		for (int i = 0; i < m_others_war_list.Count; i++)
		{
			m_others_war_list[i].CalLineDrawTime();

			if (m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.MOVE)
			{
				if (m_others_war_list[i].battle_info.arrive_time < Plugin_Common.GetCurTime())
				{
					Remove(m_others_war_list[i]);
				}
			}
		}
	}

	/// <summary>
	/// An existing entry gets its battle_info overwritten and its old move line cleaned up, so the
	/// line is drawn again from the new data. For a moving RESOURCE_COLLECT by the player's own
	/// guild, it also drops the guild resource battle on that target.
	/// </summary>
	public void Set(Protocol.Plugin.Define.WAR_OTHERS_INFO _info)
	{
		OthersWarInfoClient warInfo = Find(_info);
		if (warInfo == null)
		{
			warInfo = new OthersWarInfoClient();
			warInfo.battle_info = _info;

			m_others_war_list.Add(warInfo);
		}
		else
		{
			warInfo.battle_info = _info;
			warInfo.CleanupMoveLine();
			if (_info.war_type == (int)WarInfo.eWarType.RESOURCE_COLLECT)
			{
				if (_info.state == (int)WarInfo.eSTATE.MOVE)
				{
					if (_info.guildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
					{
						NrTSingleton<GuildWarManager>.Instance.RemoveGuildResourceBattle(_info.target_id);
					}
				}
			}
		}

		// 스캔, 던전, 몬스터 토벌에서는 이동선을 그리지 않아야 한다.
		if (DummyResouceCollect.IsActive ||
			FistMilitary.IsActive ||
			DummyMonster.IsActive)
			return;

		// The IsActive early return above skips more than drawing. It also skips the alarm, the
		// caution effect and the right menu refresh.
		World_Main_Dlg dlgMainWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (dlgMainWorld != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
		{
			dlgMainWorld.DrawOthersWarMoveLine(warInfo);
			dlgMainWorld.DrawOthersWarMoveUnit(warInfo);

			// 몬스터 사냥인 경우 몬스터 이미지 변경 처리
			dlgMainWorld.SetMonsterBattleState(warInfo.battle_info);
		}

		#region Set Alarm

		// A negative char_id takes the monster branch. Otherwise, with the castle alarm set, the
		// entry is added only when the threshold exceeds total_sol_num. For example, with a
		// threshold of 1000, a total of 800 is added and a total of 1200 is not.
		if (0 > warInfo.battle_info.char_id)
		{
			// 몬스터 공격은 성주 내성이 경계알림 대상이 아님.
			if (!NrTSingleton<WarAlarmManager>.Instance.IsSetMonsterAlarm())
				NrTSingleton<WarAlarmManager>.Instance.Add(warInfo.battle_info.war_id);
		}
		else
		{
			if (NrTSingleton<WarAlarmManager>.Instance.IsSetCastleAlarm())
			{
				// 성주 내성 공격은 병력수 85% 이상만 표시.
				if (NrTSingleton<WarAlarmManager>.Instance.GetCastleAlarmSolNum() > warInfo.battle_info.total_sol_num)
					NrTSingleton<WarAlarmManager>.Instance.Add(warInfo.battle_info.war_id);
			}
			else
				NrTSingleton<WarAlarmManager>.Instance.Add(warInfo.battle_info.war_id);
		}

		// The caution effect turns on for an incoming enemy when CountMyEnemyAlarm is positive,
		// and turns off for a returning one when it reaches zero. Because the war_id may have just
		// been added above, this entry can be excluded by the IsExists check inside that count.
		if (warInfo.is_my_enemy_come())
		{
			if (( CountMyEnemyAlarm() ) > 0)
			{
				MainTop_Dlg menuTopMain = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
				if (menuTopMain != null)
				{
					menuTopMain.SetCautionEffect();
				}
			}
		}
		else if (warInfo.is_my_ememy_return())
		{
			if (CountMyEnemyAlarm() <= 0)
			{
				MainTop_Dlg menuTopMain = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
				if (menuTopMain != null)
				{
					menuTopMain.DestroyCautionEffect();
				}
			}
		}
		#endregion

		MainRight_Dlg menuMainRight = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
		if (menuMainRight != null)
		{
			menuMainRight.UpdateOthersWarList();
		}
	}

	// Util
	public int CountMyEnemy()
	{
		// Counts every entry for which is_my_enemy_come is true, with no further filtering.
		int count = 0;
		for (int i = 0; i != m_others_war_list.Count; i++)
		{
			if (m_others_war_list[i].is_my_enemy_come())
				++count;
		}

		return count;
	} // CountMyEnemy()

	/// <summary>
	/// Same test as CountMyEnemy, but it leaves out non-leader VILLAGE_DEFENCE entries and war_ids
	/// that WarAlarmManager already holds.
	/// </summary>
	public int CountMyEnemyAlarm()
	{
		int count = 0;
		for (int i = 0; i != m_others_war_list.Count; i++)
		{
			if (m_others_war_list[i].is_my_enemy_come())
			{
				if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.VILLAGE_DEFENCE &&
					m_others_war_list[i].battle_info.isLeader == (int)WarInfo.eIsLeader.NO)
					continue;

				if (NrTSingleton<WarAlarmManager>.Instance.IsExists(m_others_war_list[i].battle_info.war_id))
					continue;

				++count;
			}
		}

		return count;
	} // CountMyEnemyAlarm()

	/// <summary>
	/// Counts READY scouting entries aimed at the player, with a separate rule per war_type.
	/// PERSONAL and DUNGEON entries must target this character at the castle cell. GUILD_DUNGEON
	/// and VILLAGE_DEFENCE entries must come from another guild and aim at the castle cell.
	/// WORLD_INVASION and RESOURCE_COLLECT entries must aim at a cell where one of the player's own
	/// wars is collecting.
	/// </summary>
	public int CountMyScoutEnemy()
	{
		int count = 0;

		// 내 현재 성 위치
		int i32PosX = 0;
		int i32PosY = 0;
		// Without territory info, the castle position stays at (0,0), and the position checks
		// compare against that cell.
		Protocol.Plugin.Define.TERRITORY_INFO myTerritoryInfo = UserTerritroyManager.Get_UserTerritoryInfo();
		if (myTerritoryInfo != null)
		{
			i32PosX = myTerritoryInfo.i32PosX;
			i32PosY = myTerritoryInfo.i32PosY;
		}

		// 길드원 인지.
		long nGuildID = 0;
		// The guild id is read only when the character is found among the guild members; otherwise
		// it stays 0.
		NEWGUILD.NewGuildMember pkMember = NrTSingleton<NewGuildManager>.Instance.GetMemberInfoFromPersonID(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);
		if (pkMember != null)
		{
			nGuildID = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
		}

		// The player's own wars, used only by the WORLD_INVASION and RESOURCE_COLLECT branch.
		MyWarInfoClient[] tempAryRecv = NrTSingleton<WarManager>.Instance.GetWarListArray();

		for (int i = 0; i != m_others_war_list.Count; i++)
		{
			// 개인 - 개인, 던전
			if ((m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.PERSONAL) ||
				(m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.DUNGEON))
			{
				// 스카우트 예약이고 공격 대상이 나이고 공격 목표 위치가 나의 성 위치인 경우
				if (m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.READY &&
					m_others_war_list[i].battle_info.target_id == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID &&
					m_others_war_list[i].battle_info.to_pos.m_iPosX == i32PosX && m_others_war_list[i].battle_info.to_pos.m_iPosY == i32PosY)
				{
					++count;
				}
			}
			// 길드 - 길드 던전
			else if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.GUILD_DUNGEON)
			{
				// 스카우트 이동 또는 전투중
				if (m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.READY || m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.BATTLE)
				{
					// 내 길드가 아니고 공격 목표 위치가 나의 성 위치인 경우
					if (nGuildID != m_others_war_list[i].battle_info.guildID && m_others_war_list[i].battle_info.to_pos.m_iPosX == i32PosX
					                                                         && m_others_war_list[i].battle_info.to_pos.m_iPosY == i32PosY)
					{
						++count;
					}
				}
			}
			else if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.VILLAGE_DEFENCE)
			{
				// 스카우트 이동
				if (m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.READY)
				{
					// 내 길드가 아니고 공격 목표 위치가 나의 성 위치인 경우
					if (nGuildID != m_others_war_list[i].battle_info.guildID &&  m_others_war_list[i].battle_info.to_pos.m_iPosX == i32PosX
					                                                          && m_others_war_list[i].battle_info.to_pos.m_iPosY == i32PosY)
					{
						++count;
					}
				}
			}
			// 월드 침공, 자원 채집
			else if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.WORLD_INVASION ||
					 m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.RESOURCE_COLLECT)
			{
				// 스카우트 이동인 경우
				if (m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.READY)
				{
					// 내 위치 인지 확인.
					for (int j = 0; j < tempAryRecv.Length; j++)
					{
						if (tempAryRecv[j].battle_info.state == (int)WarInfo.eSTATE.COLLECT)
						{
							if (tempAryRecv[j].battle_info.to_pos.m_iPosX == m_others_war_list[i].battle_info.to_pos.m_iPosX &&
								tempAryRecv[j].battle_info.to_pos.m_iPosY == m_others_war_list[i].battle_info.to_pos.m_iPosY)
							{
								++count;
								// The break makes each entry count at most once, even when several
								// of the player's collects share its target cell.
								break;
							}
						}
					}
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Redraws only the unit and the monster battle state of each entry; the lines are left
	/// untouched.
	/// </summary>
	public void RefreshMoveLine()
	{
		World_Main_Dlg dlgMainWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (dlgMainWorld != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
		{
			for (int i = 0; i != m_others_war_list.Count; ++i)
			{
				if (m_others_war_list[i] == null)
					continue;

				dlgMainWorld.DrawOthersWarMoveUnit(m_others_war_list[i]);
				dlgMainWorld.SetMonsterBattleState(m_others_war_list[i].battle_info);
			}
		}
	}

	public void LineRendering()
	{
		// 스캔, 던전, 몬스터 토벌에서는 이동선을 그리지 않아야 한다.
		if (DummyResouceCollect.IsActive ||
			FistMilitary.IsActive ||
			DummyMonster.IsActive)
			return;

		World_Main_Dlg dlgMainWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (dlgMainWorld != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
		{
			Vector2 sizeMove = new Vector2(WorldCellManager.WORLDMAP_VIEW_CELL_WIDTH, WorldCellManager.WORLDMAP_VIEW_CELL_HEIGHT);
			sizeMove *= 0.75f;

			// 화면에 차지는 크기의 75%만큼만으로 확장.
			Vector2 vtCenterPos = dlgMainWorld.CenterCellPos;
			// Shifting by half the size turns the view centre into the rectangle's lower corner,
			// which centres the rectangle on the view. For example, a 20x12 cell view becomes
			// 15x9, and centre (100,50) gives corner (92.5,45.5).
			vtCenterPos.x -= sizeMove.x * 0.5f;
			vtCenterPos.y -= sizeMove.y * 0.5f;

			Rect rtCurrentScreen = NrTSingleton<WorldCellManager>.Instance.CreateRect(vtCenterPos, sizeMove);

			for (int i = 0; i != m_others_war_list.Count; ++i)
			{
				if (m_others_war_list[i] == null)
					continue;

				CELL_POS startPos;
				CELL_POS endPos;
				WarInfoClient.GetLineDrawStartEndPos(m_others_war_list[i].battle_info, out startPos, out endPos);

				Vector2 vtStartPos = new Vector2(startPos.m_iPosX, startPos.m_iPosY);
				Vector2 vtEndPos = new Vector2(endPos.m_iPosX, endPos.m_iPosY);

				// The first test uses the rectangle's diagonal corners. If it fails, the line is
				// tested for intersection with each edge in turn: y, then x, then xMax, then yMax.
				// Any hit shows the line and resets its miss counter.
				Vector2 vtLineStart = new Vector2(rtCurrentScreen.x, rtCurrentScreen.y);
				Vector2 vtLineEnd = new Vector2(rtCurrentScreen.xMax, rtCurrentScreen.yMax);

				// 사실 이렇게 철저하게 체크 할 필요가 없다. 어차피 이동선의 시작, 끝 지점 밖에 오지 않으므로 그 선만 체크하면
				// 교차점이 생기나 안생기나만 체크하면 된다.

				if (NrTSingleton<WorldCellManager>.Instance.rectInChecke(vtStartPos,
																		vtEndPos,
																		vtLineStart,
																		vtLineEnd))
				{
					SetOthersWarSetActive(dlgMainWorld, m_others_war_list[i], true);
					m_others_war_list[i].m_removeCount = 0;
				}
				else
				{
					vtLineEnd = new Vector2(rtCurrentScreen.xMax, rtCurrentScreen.y);
					if (NkArithmetic.IsIntersection(vtStartPos,
													vtEndPos,
													vtLineStart,
													vtLineEnd))
					{
						SetOthersWarSetActive(dlgMainWorld, m_others_war_list[i], true);
						m_others_war_list[i].m_removeCount = 0;
					}
					else
					{
						vtLineStart = new Vector2(rtCurrentScreen.x, rtCurrentScreen.y);
						vtLineEnd = new Vector2(rtCurrentScreen.x, rtCurrentScreen.yMax);
						if (NkArithmetic.IsIntersection(vtStartPos,
														vtEndPos,
														vtLineStart,
														vtLineEnd))
						{
							SetOthersWarSetActive(dlgMainWorld, m_others_war_list[i], true);
							m_others_war_list[i].m_removeCount = 0;
						}
						else
						{
							vtLineStart = new Vector2(rtCurrentScreen.xMax, rtCurrentScreen.y);
							vtLineEnd = new Vector2(rtCurrentScreen.xMax, rtCurrentScreen.yMax);
							if (NkArithmetic.IsIntersection(vtStartPos,
															vtEndPos,
															vtLineStart,
															vtLineEnd))
							{
								SetOthersWarSetActive(dlgMainWorld, m_others_war_list[i], true);
								m_others_war_list[i].m_removeCount = 0;
							}
							else
							{
								vtLineStart = new Vector2(rtCurrentScreen.x, rtCurrentScreen.yMax);
								vtLineEnd = new Vector2(rtCurrentScreen.xMax, rtCurrentScreen.yMax);
								if (NkArithmetic.IsIntersection(vtStartPos,
																vtEndPos,
																vtLineStart,
																vtLineEnd))
								{
									SetOthersWarSetActive(dlgMainWorld, m_others_war_list[i], true);
									m_others_war_list[i].m_removeCount = 0;
								}
								else
								{
									// Entries with no line object have no miss counter to advance.
									if (m_others_war_list[i].line == null)
										continue;

									// A line is hidden only after six misses in a row. Misses
									// raise the counter from 0 to 5, the sixth miss hides the line
									// and resets the counter, and any hit in between sets it back
									// to 0.
									if (m_others_war_list[i].m_removeCount >= 5)
									{
										m_others_war_list[i].line.SetActive(false);
										m_others_war_list[i].m_removeCount = 0;
									}
									else
										m_others_war_list[i].m_removeCount++;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// For each active line, recomputes the endpoints from the current battle_info and hands them
	/// to RefreshWarMoveLine; hidden lines are skipped.
	/// </summary>
	public void LineMove()
	{
		World_Main_Dlg dlgMainWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (dlgMainWorld != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
		{
			for (int i = 0; i != m_others_war_list.Count; ++i)
			{
				if (m_others_war_list[i] == null || m_others_war_list[i].line == null)
					continue;

				if (m_others_war_list[i].line.activeSelf)
				{
					CELL_POS startPos;
					CELL_POS endPos;
					WarInfoClient.GetLineDrawStartEndPos(m_others_war_list[i].battle_info, out startPos, out endPos);

					dlgMainWorld.RefreshWarMoveLine(m_others_war_list[i].line,
												new Vector2(startPos.m_iPosX, startPos.m_iPosY),
												new Vector2(endPos.m_iPosX, endPos.m_iPosY));
				}
			}
		}
	}

	/// <summary>
	/// With no line yet, it draws one and value is ignored. Otherwise, non-leader entries in
	/// COLLECT or BATTLE, and non-leader VILLAGE_DEFENCE entries, keep their current active state.
	/// </summary>
	void SetOthersWarSetActive(World_Main_Dlg world_dlg, OthersWarInfoClient warInfo, bool value)
	{
		// 길드 채집 팝업을 통해 채집을 할때 해당 리소스의 전투 정보가 없으므로 이동선을 그려 처리해 주어야 한다.
		if (warInfo.line == null)
		{
			world_dlg.DrawOthersWarMoveLine(warInfo);
		}
		else
		{
			if (warInfo.battle_info.state == (int)WarInfo.eSTATE.COLLECT ||
				warInfo.battle_info.state == (int)WarInfo.eSTATE.BATTLE)
			{
				if (warInfo.battle_info.isLeader == (int)WarInfo.eIsLeader.NO)
				{
					return;
				}
			}
			if (warInfo.battle_info.war_type == (int)WarInfo.eWarType.VILLAGE_DEFENCE)
			{
				if (warInfo.battle_info.isLeader == (int)WarInfo.eIsLeader.NO)
				{
					return;
				}
			}

			warInfo.line.SetActive(value);
		}
	}

	/// <summary>
	/// Cleans up every entry but keeps them in the list, unlike ClearWarList, which also empties
	/// it.
	/// </summary>
	public void ClearDrawLine()
	{
		for (int i = 0; i != m_others_war_list.Count; ++i)
		{
			m_others_war_list[i].CleanUp();
		}
	}

	// Accessor
	public int GetWarCount()
	{
		return m_others_war_list.Count;
	} // GetWarCount()

	// Manage
	public void ClearWarList()
	{
		for (int i = 0; i != m_others_war_list.Count; i++)
		{
			m_others_war_list[i].CleanUp();
		}

		m_others_war_list.Clear();
	} // ClearWarList()

	public void Remove(OthersWarInfoClient _info)
	{
		Remove(_info.battle_info.war_id);
	} // Remove()

	/// <summary>
	/// An unknown war_id does nothing.
	/// </summary>
	public void Remove(long _war_id)
	{
		int index = _find_index(_war_id);
		if (index >= 0)
		{
			m_others_war_list[index].CleanUp();
			m_others_war_list.RemoveAt(index);
		}
	} // Remove()

	public OthersWarInfoClient Find(long _war_id)
	{
		int index = _find_index(_war_id);
		if (index >= 0)
		{
			return m_others_war_list[index];
		}

		return null;
	} // Find()

	public OthersWarInfoClient Find(Protocol.Plugin.Define.WAR_OTHERS_INFO _info)
	{
		int index = _find_index(_info.war_id);
		if (index >= 0)
		{
			return m_others_war_list[index];
		}

		return null;
	} // Find()

	// Helper
	int _find_index(long _war_id)
	{
		// Returns the index of the first matching entry, or -1.
		for (int i = 0; i != m_others_war_list.Count; ++i)
		{
			if (m_others_war_list[i].battle_info.war_id == _war_id)
				return i;
		}

		return -1;
	} // _find_index()

	/// <summary>
	/// A new array of the current entries; the entry objects themselves are shared with the list.
	/// </summary>
	public OthersWarInfoClient[] GetWarList()
	{
		return m_others_war_list.ToArray();
	} // GetWarList()

	/// <summary>
	/// Returns the name from the first RESOURCE_COLLECT entry in COLLECT on the given resource, or
	/// an empty string when there is none.
	/// </summary>
	public string Get_Resource_UserName(long _resource_id)
	{
		string user_name = string.Empty;

		for (int i = 0; i != m_others_war_list.Count; ++i)
		{
			if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.RESOURCE_COLLECT &&
				m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.COLLECT && 
				m_others_war_list[i].battle_info.target_id == _resource_id)
			{
				user_name = new string(m_others_war_list[i].battle_info.name);
				return user_name;				
			}
		}

		return user_name;
	}

	/// <summary>
	/// Same match as Get_Resource_UserName, but it returns the guild name, or an empty string.
	/// </summary>
	public string Get_Resource_GuildName(long _resource_id)
	{
		string guild_name = string.Empty;

		for (int i = 0; i != m_others_war_list.Count; ++i)
		{
			if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.RESOURCE_COLLECT &&
				m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.COLLECT &&
				m_others_war_list[i].battle_info.target_id == _resource_id)
			{
				guild_name = new string(m_others_war_list[i].battle_info.guild_name);
				return guild_name;
			}
		}

		return guild_name;
	}

	/// <summary>
	/// Same match again, returning the packet itself, or null when nothing matches.
	/// </summary>
	public Protocol.Plugin.Define.WAR_OTHERS_INFO Get_Resource_WAR_OTHERS_INFO(long _resource_id)
	{
		for (int i = 0; i != m_others_war_list.Count; ++i)
		{
			if (m_others_war_list[i].battle_info.war_type == (int)WarInfo.eWarType.RESOURCE_COLLECT &&
				m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.COLLECT &&
				m_others_war_list[i].battle_info.target_id == _resource_id)
			{
				return m_others_war_list[i].battle_info;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns 0 when nothing matches, which cannot be told apart from a char_id of 0.
	/// </summary>
	public long Find_Collect_CharID(long _resource_id)
	{
		for (int i = 0; i < m_others_war_list.Count; i++)
		{
			OthersWarInfoClient warinfo = m_others_war_list[i];

			if (warinfo.battle_info.war_type == (int)WarInfo.eWarType.RESOURCE_COLLECT &&
				warinfo.battle_info.state == (int)WarInfo.eSTATE.COLLECT &&
				warinfo.battle_info.target_id == _resource_id)
			{
				return warinfo.battle_info.char_id;
			}
		}

		return (long)0;
	}
	
	/// <summary>
	/// Returns false as soon as a HUNT_MONSTER entry that is not in MOVE targets the unit. It
	/// returns true otherwise, including when the list is empty.
	/// </summary>
	public bool Is_Monster_Hunt(long a_i64UnitID)
	{
		for (int i = 0; i < m_others_war_list.Count; i++)
		{
			if (m_others_war_list[i].battle_info.war_type != (int)WarInfo.eWarType.HUNT_MONSTER)
				continue;

			if (m_others_war_list[i].battle_info.state == (int)WarInfo.eSTATE.MOVE)
				continue;

			if (m_others_war_list[i].battle_info.target_id == a_i64UnitID)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the first entry with this allybattleID, or null.
	/// </summary>
	public OthersWarInfoClient GetFindByAllyBattleID(long AllyBattleID)
	{
		for (int i = 0; i < m_others_war_list.Count; i++)
		{
			if (m_others_war_list[i].battle_info.allybattleID == AllyBattleID)
				return m_others_war_list[i];
		}
		return null;
	}
	
	public bool Is_AllyBattle(long allyBattleID, long warId)
	{
		for (int i = 0; i < m_others_war_list.Count; i++)
		{
			if (m_others_war_list[i].battle_info.allybattleID == allyBattleID &&
				m_others_war_list[i].battle_info.war_id == warId)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Matches both target_id and the name converted by TKString.NEWString, and returns that
	/// entry's war_id, or 0 when nothing matches.
	/// </summary>
	public long Get_ResourceBattleInfo(long target_id, string name)
	{
		for (int i = 0; i < m_others_war_list.Count; i++)
		{
			if (m_others_war_list[i].battle_info.target_id == target_id && 
				TKString.NEWString(m_others_war_list[i].battle_info.name) == name)
			{
				return m_others_war_list[i].battle_info.war_id;
			}
		}

		return 0;
	}
}
