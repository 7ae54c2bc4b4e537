/*
 * Client-side tracker of the guild wars that concern the local player's guild, fed one
 * WAR_GUILD_INFO at a time through SetMyGulidList and Remove. Each record is filtered, then sorted
 * by war type and by whether the player's guild is attacker or target into four lists: ordinary
 * attack, ordinary defend, and the enthrone-war (Occu) attack and defend lists. Resource-war
 * requests that match neither side of the guild are also grouped per TargetCID in a check
 * dictionary. After most changes GuildWarCountReNew pushes the sum of the lists, the ally-battle
 * gather count and the guild applicant count to the HUD badge.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;

public class GuildWarManager : NrTSingleton<GuildWarManager>
{
	/// <summary>
	/// Private, so instances come only through the NrTSingleton base; Init has an empty body.
	/// </summary>
	private GuildWarManager()
	{
		Init();
	}

	/// <summary>
	/// Ally-battle gather count, added into the war total; Add and Del clamp it at zero, but
	/// SetAllyBattle_Gather_Count stores the value as given.
	/// </summary>
	private int												m_GatherCount = 0;

	/// <summary>
	/// Territory and resource wars this guild attacks, holding one entry per war_id through
	/// _find_AttackIndex.
	/// </summary>
	private List<WAR_GUILD_INFO>					m_MyGuildAttackList = new List<WAR_GUILD_INFO>();
	/// <summary>
	/// Ordinary wars this guild defends, plus resource-war requests grouped in m_ResoureCheckList.
	/// </summary>
	private List<WAR_GUILD_INFO>					m_MyGuildDefendList = new List<WAR_GUILD_INFO>();
	/// <summary>
	/// Enthrone wars this guild attacks, held only until they reach the START state.
	/// </summary>
	private List<WAR_GUILD_INFO>					m_MyGuildOccuAttackList = new List<WAR_GUILD_INFO>();
	/// <summary>
	/// Enthrone wars this guild defends; it also receives cancel requests sent by this guild as
	/// attacker.
	/// </summary>
	private List<WAR_GUILD_INFO>					m_MyGuildOccuDefendList = new List<WAR_GUILD_INFO>();

	// 자원전에서 방어쪽 확인 리스트
	private Dictionary<long, ResourceInfo> m_ResoureCheckList = new Dictionary<long, ResourceInfo>();


	/// <summary>
	/// Only delegates to ClearWarList; the HUD count is not refreshed here.
	/// </summary>
	public void Clear()
	{
		ClearWarList();
	}

	public void Init()
	{
	}

	/// <summary>
	/// Empties every list, the resource check dictionary and the gather count without calling
	/// GuildWarCountReNew, so the badge keeps its old number until the next update.
	/// </summary>
	public void ClearWarList()
	{
		m_MyGuildAttackList.Clear();
		m_MyGuildDefendList.Clear();
		m_MyGuildOccuAttackList.Clear();
		m_MyGuildOccuDefendList.Clear();
		m_ResoureCheckList.Clear();

		m_GatherCount = 0;
	}

	/// <summary>
	/// Guards run in order: for non-enthrone wars, records where the local character is attacker or
	/// target (by id or by target name) are dropped; enthrone request or cancel records within this
	/// guild are dropped unless the attacker is the target leader; five excluded war types are
	/// dropped; and records with non-positive ids are rejected.
	/// </summary>
	public void SetMyGulidList(WAR_GUILD_INFO _info)
	{
		if (Plugin_Common.IsEnthroneWar(_info.war_type) == false) // 제국 관련이 아니라면 
		{
			// 영토전에서 나의 정보가 있으면 리스트에 추가 하지 않는다.
			if (NrTSingleton<NrCharacterManager>.Instance.GetCharID() == _info.AttackCharID || NrTSingleton<NrCharacterManager>.Instance.GetCharID() == _info.TargetCID)
				return;

			// 새로온 공격자 대상으로 이름 비교
			if (TKString.NEWString(_info.TargetName) == NrTSingleton<NrCharacterManager>.Instance.Get_Name())
				return;
		}

		// 공성전의 경우 state가 0이나 3일경우 길드장 전쟁인지 확인해서 추가하지 않는다
		if (Plugin_Common.IsEnthroneWar (_info.war_type))
		{
			if (_info.state == (int)Protocol.Game.eWAR_STATE.eWAR_STATE_REQ || _info.state == (int)Protocol.Game.eWAR_STATE.eWAR_STATE_CANCEL_REQ)
			{
				if (_info.AttackGuilID == NrTSingleton<NewGuildManager>.Instance.GetGuildID() &&
					 _info.TargetGuildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID() &&
					 _info.AttackCharID != _info.TargetLeaderID)
				{
					return;
				}
			}
		}

		// 기사단에 표시하지 않는 전쟁
		if (_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_ALLY_BATTLE ||
			_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_ENTHRONE_ALLY_BATTLE ||
			_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_TERRITORY_OCCUPY ||
			_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_ENTHRONE_RESOURCE ||
			_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_TERRITORY_ENTHRONE)
		{
			return;
		}

		// Territory and resource wars need war_id, attacker and target character ids all above
		// zero, while enthrone wars need no target character; a TargetCID of 0 rejects a resource
		// war but not an enthrone war.
		if (_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_TERRITORY || _info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_RESOURCE)
		{
			if (_info.war_id <= 0 || _info.AttackCharID <= 0 || _info.TargetCID <= 0)
			{
				return;
			}
		}
		else if (Plugin_Common.IsEnthroneWar(_info.war_type))
		{
			if (_info.war_id <= 0 || _info.AttackCharID <= 0)
			{
				return;
			}
		}

		// A started enthrone war is removed from both Occu lists, so it stops counting toward the
		// badge.
		if (Plugin_Common.IsEnthroneWar(_info.war_type) && _info.state == (int)Protocol.Game.eWAR_STATE.eWAR_STATE_START)
		{
			int n = _find_Occu_AttackIndex(_info.war_id);
			if (n >= 0)
			{
				m_MyGuildOccuAttackList.RemoveAt(n);
			}

			n = _find_Occu_DefendIndex(_info.war_id);
			if (n >= 0)
			{
				m_MyGuildOccuDefendList.RemoveAt(n);
			}
		}
		else if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() == _info.AttackGuilID) // 나의 공성 ( 수성 )
		{
			// This guild is the attacker. Each branch below upserts by war_id: an existing entry
			// is overwritten and the open battle info dialog gets ChangeMyGuildInfo, while a new
			// entry is appended without telling the dialog.
			if (_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_TERRITORY || _info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_RESOURCE)
			{
				int n = _find_AttackIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildAttackList[n] = _info;

					NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
					if (dlg != null)
					{
						dlg.ChangeMyGuildInfo(_info);
					}
				}
				else
				{
					WAR_GUILD_INFO add = new WAR_GUILD_INFO();
					add = _info;
					m_MyGuildAttackList.Add(add);
				}
			}
			else if (Plugin_Common.IsEnthroneWar(_info.war_type))
			{//공성전 정보는 따로 리스트화해서 저장해둔다.
				// An attacker-side cancel request moves the war: it leaves the Occu attack list
				// and is upserted into the Occu defend list.
				if (_info.state == (int)Protocol.Game.eWAR_STATE.eWAR_STATE_CANCEL_REQ)
				{
					int n = _find_Occu_AttackIndex(_info.war_id);
					if (n >= 0)
					{
						m_MyGuildOccuAttackList.RemoveAt(n);
					}

					n = _find_Occu_DefendIndex(_info.war_id);
					if (n >= 0)
					{
						m_MyGuildOccuDefendList[n] = _info;

						NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
						if (dlg != null)
						{
							dlg.ChangeMyGuildInfo(_info);
						}
					}
					else
					{
						WAR_GUILD_INFO add = new WAR_GUILD_INFO();
						add = _info;
						m_MyGuildOccuDefendList.Add(add);
					}
				}
				else
				{
					int n = _find_Occu_AttackIndex(_info.war_id);
					if (n >= 0)
					{
						m_MyGuildOccuAttackList[n] = _info;

						NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
						if (dlg != null)
						{
							dlg.ChangeMyGuildInfo(_info);
						}
					}
					else
					{
					 WAR_GUILD_INFO add = new WAR_GUILD_INFO();
						add = _info;
						m_MyGuildOccuAttackList.Add(add);
					}
				}
			}
		}
		else if(NrTSingleton<NewGuildManager>.Instance.IsMember(_info.TargetCID)  || NrTSingleton<NewGuildManager>.Instance.GetGuildID() == _info.TargetGuildID)//제국에서는 동맹전일 경우에도 한지방에 같이 있다면 상관없으나, 점령전일땐 다른 지방에 같이 있을 수 있으므로 검사해줌
		{
			// Reached when the target character is a guild member or the target guild is this
			// guild; enthrone wars go to the Occu defend list, others to the ordinary defend list.
			if (Plugin_Common.IsEnthroneWar(_info.war_type) )
			{
				int n = _find_Occu_DefendIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildOccuDefendList[n] = _info;

					NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
					if (dlg != null)
					{
						dlg.ChangeMyGuildInfo(_info);
					}
				}
				else
				{
					WAR_GUILD_INFO add = new WAR_GUILD_INFO();
					add = _info;
					m_MyGuildOccuDefendList.Add(add);
				}
			}
			else
			{
				int n = _find_DefendIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildDefendList[n] = _info;

					NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
					if (dlg != null)
					{
						dlg.ChangeMyGuildInfo(_info);
					}
				}
				else
				{
					WAR_GUILD_INFO add = new WAR_GUILD_INFO();
					add = _info;
					m_MyGuildDefendList.Add(add);
				}
			}
		}
		// 자원전 방어
		else if (_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_RESOURCE && _info.state == (int)Protocol.Game.eWAR_STATE.eWAR_STATE_REQ)
		{
			// The first request seen for a target creates its ResourceInfo with count 1 and
			// upserts the war into the defend list.
			if (m_ResoureCheckList.ContainsKey (_info.TargetCID) == false)
			{
				ResourceInfo res = new ResourceInfo ();
				res.warInfo.Add (_info);
				res.count = 1;
				m_ResoureCheckList.Add (_info.TargetCID, res);

				int n = _find_DefendIndex (_info.war_id);
				if (n >= 0)
				{
					m_MyGuildDefendList [n] = _info;
					NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
					if (dlg != null)
					{
						dlg.ChangeMyGuildInfo(_info);
					}
				}
				else
				{
					WAR_GUILD_INFO add = new WAR_GUILD_INFO();
					add = _info;
					m_MyGuildDefendList.Add(add);
				}
			}
			else 
			{
				// 중복 제거
				bool bIsDuplication = false;
				// count grows only for a war_id not yet stored, so repeated updates of one war
				// keep count equal to warInfo.Count; the defend list is upserted either way.
				for (int i = 0; i < m_ResoureCheckList[_info.TargetCID].warInfo.Count; i++)
				{
					if (m_ResoureCheckList[_info.TargetCID].warInfo[i].war_id == _info.war_id)
					{
						bIsDuplication = true;
						break;
					}
				}

				if (!bIsDuplication)
				{
					m_ResoureCheckList[_info.TargetCID].warInfo.Add (_info);
					m_ResoureCheckList [_info.TargetCID].count++;
				}

				int n = _find_DefendIndex (_info.war_id);
				if (n >= 0)
				{
					m_MyGuildDefendList [n] = _info;
					NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
					if (dlg != null)
					{
						dlg.ChangeMyGuildInfo(_info);
					}
				}
				else
				{
					WAR_GUILD_INFO add = new WAR_GUILD_INFO();
					add = _info;
					m_MyGuildDefendList.Add(add);
				}
			}
		}

		// Runs even when the record matched no routing branch, so every record that passes the
		// guards refreshes the badge.
		GuildWarCountReNew();
	}

	// 체크용으로 추가 하지 않는 경우처리 
	public void CheckDefendList()
	{
		// Re-appends to the defend list each war held in m_ResoureCheckList whose war_id is not
		// there; the badge is not refreshed.
		Dictionary<long, ResourceInfo>.Enumerator it = m_ResoureCheckList.GetEnumerator();

		while (it.MoveNext())
		{
			ResourceInfo set = it.Current.Value;
			if (set == null)
				continue;
			
			for (int i = 0; i < set.warInfo.Count; i++)
			{
				int n = _find_DefendIndex (set.warInfo[i].war_id);
				if (n == -1)
				{
					WAR_GUILD_INFO add = new WAR_GUILD_INFO();
					add = set.warInfo[i];
					m_MyGuildDefendList.Add(add);
				}
			}
		}
	}

	/// <summary>
	/// The four _find_*Index helpers scan linearly for the first entry with the given war_id and
	/// return -1 when none matches.
	/// </summary>
	int _find_AttackIndex(long _war_id)
	{
		for (int i = 0; i < m_MyGuildAttackList.Count; ++i)
		{
			if (m_MyGuildAttackList[i].war_id == _war_id)
			{
				return i;
			}
		}

		return -1;
	}

	int _find_DefendIndex(long _war_id)
	{
		for (int i = 0; i < m_MyGuildDefendList.Count; ++i)
		{
			if (m_MyGuildDefendList[i].war_id == _war_id)
			{
				return i;
			}
		}

		return -1;
	}

	int _find_Occu_AttackIndex(long _war_id)
	{
		for (int i = 0; i < m_MyGuildOccuAttackList.Count; ++i)
		{
			if (m_MyGuildOccuAttackList[i].war_id == _war_id)
			{
				return i;
			}
		}

		return -1;
	}

	int _find_Occu_DefendIndex(long _war_id)
	{
		for (int i = 0; i < m_MyGuildOccuDefendList.Count; ++i)
		{
			if (m_MyGuildOccuDefendList[i].war_id == _war_id)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Matches on TargetCID instead of war_id, so several wars against one target are found one at
	/// a time, earliest first.
	/// </summary>
	int _find_DefendIndexByTargetID(long targetID)
	{
		for (int i = 0; i < m_MyGuildDefendList.Count; ++i)
		{
			if (m_MyGuildDefendList[i].TargetCID == targetID)
			{
				return i;
			}
		}

		return -1;
	}

	// targetID로 공격리스트 가져오기
	public WAR_GUILD_INFO _find_AttackListByTargetID(long target_ID)
	{
		// Returns the first attack entry aimed at target_ID, or null when there is none.
		for (int i=0; i < m_MyGuildAttackList.Count; ++i)
		{
			if (m_MyGuildAttackList[i].TargetCID == target_ID)
			{
				return m_MyGuildAttackList[i];
			}
		}

		return null;
	}


	/// <summary>
	/// The getters hand out the live lists; changes made through them change the tracked state and
	/// the counted total.
	/// </summary>
	public List<WAR_GUILD_INFO> GetGuildAttackList()
	{
		return m_MyGuildAttackList;
	}


	public List<WAR_GUILD_INFO> GetGuildDefendList()
	{
		return m_MyGuildDefendList;
	}


	public List<WAR_GUILD_INFO> GetGuildOccuAttackList()
	{
		return m_MyGuildOccuAttackList;
	}

	public List<WAR_GUILD_INFO> GetGuildOccuDefendList()
	{
		return m_MyGuildOccuDefendList;
	}


	public void Remove(WAR_GUILD_INFO _battle_info)
	{
		RemveMyGuildList (_battle_info);
	}

	/// <summary>
	/// Mirrors the routing of SetMyGulidList: the local character's own non-enthrone wars are
	/// ignored, then the record is removed by war_id from the attack or defend list matching its
	/// side and type, with no special handling of START or cancel states.
	/// </summary>
	private void RemveMyGuildList(WAR_GUILD_INFO _info)
	{
		if (Plugin_Common.IsEnthroneWar(_info.war_type) == false)
		{
			if (NrTSingleton<NrCharacterManager>.Instance.GetCharID() == _info.AttackCharID || NrTSingleton<NrCharacterManager>.Instance.GetCharID() == _info.TargetCID)
				return;
		}

		if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() == _info.AttackGuilID)
		{
			if (Plugin_Common.IsEnthroneWar(_info.war_type) == true)
			{
				int n = _find_Occu_AttackIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildOccuAttackList.RemoveAt(n);
				}
			}
			else
			{
				int n = _find_AttackIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildAttackList.RemoveAt(n);
				}
			}
		}
		else if (NrTSingleton<NewGuildManager>.Instance.IsMember(_info.TargetCID) || NrTSingleton<NewGuildManager>.Instance.GetGuildID() == _info.TargetGuildID)
		{
			if (Plugin_Common.IsEnthroneWar(_info.war_type) == true)
			{
				int n = _find_Occu_DefendIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildOccuDefendList.RemoveAt(n);
				}
			}
			else
			{
				int n = _find_DefendIndex(_info.war_id);
				if (n >= 0)
				{
					m_MyGuildDefendList.RemoveAt(n);
				}
			}
		}
		else if (_info.war_type == (int)Protocol.Game.eWAR_TYPE.eWAR_TYPE_RESOURCE)
		{
			int n = _find_DefendIndex (_info.war_id);
			if (n >= 0)
			{
				m_MyGuildDefendList.RemoveAt(n);
			}

			// count is decremented before the war_id search, so it drops even when the war is not
			// in warInfo. With count 2, one removal leaves 1 and the key stays; a second makes 0
			// and the target key is removed.
			if (m_ResoureCheckList.ContainsKey (_info.TargetCID))
			{
				m_ResoureCheckList [_info.TargetCID].count--;
				for (int i = 0; i < m_ResoureCheckList [_info.TargetCID].warInfo.Count; i++)
				{
					if (m_ResoureCheckList [_info.TargetCID].warInfo [i].war_id == _info.war_id)
					{
						m_ResoureCheckList [_info.TargetCID].warInfo.Remove (m_ResoureCheckList [_info.TargetCID].warInfo [i]);
						break;
					}
				}

				if (m_ResoureCheckList [_info.TargetCID].count <= 0)
				{
					m_ResoureCheckList.Remove (_info.TargetCID);
				}
			}
		}


		// SetGuildDisband is sent for the war_id whether or not any list held it.
		NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
		if (dlg != null)
			dlg.SetGuildDisband(_info.war_id);


		GuildWarCountReNew();
	}

	/// <summary>
	/// The loop runs count times; each pass removes the first defend entry whose TargetCID matches
	/// and notifies the dialog, then the whole target key is dropped. The badge is not refreshed
	/// here.
	/// </summary>
	public void RemoveGuildResourceBattle(long targetID)
	{
		if (m_ResoureCheckList.ContainsKey (targetID)) 
		{
			for (int i = 0; i < m_ResoureCheckList [targetID].count; i++)
			{				
				int n = _find_DefendIndexByTargetID (targetID);
				if (n >= 0)
				{
					long disbandWarID = m_MyGuildDefendList [n].war_id;
					m_MyGuildDefendList.RemoveAt (n);

					NewGuild_Battle_Info_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG);
					if (dlg != null)
						dlg.SetGuildDisband(disbandWarID);
				}
			}

			m_ResoureCheckList.Remove (targetID);
		}
	}

	/// <summary>
	/// Only sends the request packet; nothing in this class reads a reply, and m_GatherCount is
	/// unchanged.
	/// </summary>
	public void REQ_ALLYBATTLE_GATHER_COUNT ()
	{
		GS_ALLYBATTLE_GATHER_COUNT_REQ req = new GS_ALLYBATTLE_GATHER_COUNT_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ALLYBATTLE_GATHER_COUNT_REQ, req);
	}

	public int GetAllyBattleCount()
	{
		return m_GatherCount;
	}

	public void SetAllyBattle_Gather_Count(int count)
	{
		m_GatherCount = count;
		
		GuildWarCountReNew();
	}
	
	/// <summary>
	/// With count 3, adding -5 gives -2, which is clamped to 0; AllyBattle_GatherCountDel clamps
	/// the same way after subtracting.
	/// </summary>
	public void AllyBattle_GatherCountAdd(int num)
	{
		m_GatherCount += num;
		if ( m_GatherCount < 0 )
			m_GatherCount = 0;

		GuildWarCountReNew();
	}

	public void AllyBattle_GatherCountDel(int num)
	{
		m_GatherCount -= num;
		if (m_GatherCount < 0)
			m_GatherCount = 0;

		GuildWarCountReNew();
	}

	/// <summary>
	/// Sum of the gather count and all four list sizes; gather 2, attack 1, defend 3 and empty Occu
	/// lists give 6.
	/// </summary>
	public int GetGuildWarCount ()
	{
		return m_GatherCount + m_MyGuildAttackList.Count + m_MyGuildDefendList.Count + m_MyGuildOccuAttackList.Count + m_MyGuildOccuDefendList.Count;
	}

	/// <summary>
	/// Recomputes the GetGuildWarCount total, adds the guild applicant count and pushes the result
	/// to the HUD menu when it exists (total 6 with 2 applicants shows 8), then asks the guild main
	/// dialog, if open, to redraw its badge.
	/// </summary>
	public void GuildWarCountReNew ()
	{
		MainRight_Dlg dlg = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
		if (dlg != null)
		{
			int animationCount = m_GatherCount + m_MyGuildAttackList.Count + m_MyGuildDefendList.Count + m_MyGuildOccuAttackList.Count + m_MyGuildOccuDefendList.Count;
			int applicantCount = NrTSingleton<NewGuildManager>.Instance.GetApplicantCount();
			Debug.Log(" ===================================================== GuildWarManager -> GuildWarCountReNew() -> nAboutGuildWarCount = " + animationCount + " guild applicant count = " + applicantCount );
			dlg.SetGuildBattleCount(animationCount + applicantCount);
		}

		NewGuild_Main_MyGuild_Dlg guildDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Main_MyGuild_Dlg>(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
		if (guildDlg != null)
		{
			guildDlg.ShowGuildBadge();
		}
	}
}
