/*
 * Runs a live broadcast window for one battle, showing attack (index 0) and defense (index 1) side
 * by side. SetMainData resets playback and fills the titles, names, combat power, soldier gauges
 * and military lists from the cast info that MilitaryBroadcast holds for m_i64BattleUnique.
 * Actions and events queue up through AddCastActionMain and AddCastEvent. Once the battle state
 * reaches INGAME, Update plays the head of the action queue each frame as a timed step machine
 * driven by m_anistep and m_fHitDrawTime. A stored close notice is shown by DrawEndCast only after
 * the queue empties. A window clip swaps the current BGM and mutes ambient and environment sound
 * until OnClose restores them.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityForms;

public class DLG_PlunderBroadcast_Mobile : Broadcast_DLG
{
	/// <summary>
	/// Passed to ProgressHelper.SetValue when a hit changes soldier counts. The initial fill in
	/// DrawFirst_General uses the one-argument form instead.
	/// </summary>
	public const float GAGE_SPEED = 0.4f;

	private Label m_Label_title;
	private Label m_Label_attack_name;
	private Label m_Label_defense_name;
	private Label m_Label_attack_power;
	private Label m_Label_defense_power;

	/// <summary>
	/// One soldier gauge per side. GageUpdate polls both every frame and rewrites the
	/// soldier-number labels while Update reports a change.
	/// </summary>
	private NrUIHelper.ProgressHelper[] m_kHelperProgress_Ally = new NrUIHelper.ProgressHelper[2];
	private Label[] m_Label_soldier_num_ally = new Label[2];
	
	private DrawTexture[] m_DrawTexture_turn = new DrawTexture[2];
	private Label m_Label_turn_font;
	
	private DrawTexture m_DrawTexture_attack_soldier_gauge;
	private DrawTexture m_DrawTexture_defense_soldier_gauge;

	private Label[] m_Label_progress = new Label[2];

	private ListBox[] m_ListBox = new ListBox[2];
	private Button[] m_Button_CheerUp = new Button[2];

	/// <summary>
	/// FIFO of actions for Update to play. The head is removed only after its animation reaches
	/// END, so one entry can span many frames.
	/// </summary>
	private List<BATTLE_CAST_DATA.BATTLE_CAST_ACTIONS> m_actiondata = new List<BATTLE_CAST_DATA.BATTLE_CAST_ACTIONS>();
	/// <summary>
	/// Looked up by turn number when an EVENT-type action reaches the queue head. Entries stay here
	/// while their inner eventlist is drained one item per DrawEvent.
	/// </summary>
	private List<BATTLE_CAST_DATA.BATTLE_CAST_EVENT> m_eventdata = new List<BATTLE_CAST_DATA.BATTLE_CAST_EVENT>();
	/// <summary>
	/// Valid sides are 0 or 1, so 0xFF makes the first DrawAction after init always call
	/// SetTurnChange.
	/// </summary>
	private byte m_CurrentActionAlly = 0xFF;

	/// <summary>
	/// A non-null value together with an empty action queue makes Update call DrawEndCast.
	/// </summary>
	private GS_BATTLE_CAST_CLOSE_NFY m_closedata = null;

	private BATTLE_CAST_DATA.BATTLE_CAST_EVENT m_CurrentEvent = null;
	/// <summary>
	/// Step of the current queue head: NONE starts it, END makes Update drop it, and the other
	/// steps wait on m_fHitDrawTime.
	/// </summary>
	eACTION_ANI_STEP m_anistep = eACTION_ANI_STEP.NONE;
	/// <summary>
	/// Deadline in Time.time seconds. Timed steps do nothing until it passes.
	/// </summary>
	float m_fHitDrawTime = 0f;
	/// <summary>
	/// Priority of the progress text shown for the current action entry. It is reset to eNONE at
	/// the start of each entry.
	/// </summary>
	ACTION_PRIORITY m_CurrentDraw = ACTION_PRIORITY.eNONE;

	/// <summary>
	/// Loads the mobile layout into this form, then centers it and shows the black backdrop.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "DLG_PlunderBroadcast_mobile", G_ID.PLUNDER_BROADCAST_DLG, true);

		SetScreenCenter();
		ShowBlackBG();
	}

	/// <summary>
	/// Binds every control by name and wires the handlers. The other methods dereference these
	/// fields without null checks, so this must run first.
	/// </summary>
	public override void SetComponent()
	{
		m_Label_title = GetControl("Label_title") as Label;

		m_DrawTexture_turn[0] = GetControl("DrawTexture_a_turn") as DrawTexture;
		m_DrawTexture_turn[1] = GetControl("DrawTexture_d_turn") as DrawTexture;

		m_DrawTexture_attack_soldier_gauge = GetControl("DrawTexture_attack_soldier_gauge") as DrawTexture;
		m_kHelperProgress_Ally[0] = NrUIHelper.CreateProgressProcess(m_DrawTexture_attack_soldier_gauge);
		// Only the attack gauge is set to Reverse; the defense gauge keeps its default direction.
		m_kHelperProgress_Ally[0].Reverse = true;

		m_DrawTexture_defense_soldier_gauge = GetControl("DrawTexture_defense_soldier_gauge") as DrawTexture;
		m_kHelperProgress_Ally[1] = NrUIHelper.CreateProgressProcess(m_DrawTexture_defense_soldier_gauge);

		m_Label_attack_name = GetControl("Label_attack_name") as Label;
		m_Label_defense_name = GetControl("Label_defense_name") as Label;

		m_Label_attack_power = GetControl("Label_attack_power") as Label;
		m_Label_defense_power = GetControl("Label_defense_power") as Label;

		m_Label_soldier_num_ally[0] = GetControl("Label_attack_soldier_num") as Label;
		m_Label_soldier_num_ally[1] = GetControl("Label_defense_soldier_num") as Label;

		m_Label_progress[0] = GetControl("Label_a_progress") as Label;
		m_Label_progress[1] = GetControl("Label_b_progress") as Label;
		
		m_Label_turn_font = GetControl("Label_turn_font") as Label;
		m_Label_turn_font.SetText(string.Empty);

		m_ListBox[0] = GetControl("ListBox_attack_listbox") as ListBox;
		m_ListBox[1] = GetControl("ListBox_defense_listbox") as ListBox;

		m_Button_CheerUp[0] = GetControl("Button_CheerUp1") as Button;
		m_Button_CheerUp[0].Click += ClickBattleSupport_Ally_0;

		m_Button_CheerUp[1] = GetControl("Button_CheerUp2") as Button;
		m_Button_CheerUp[1].Click += ClickBattleSupport_Ally_1;
		
		// -1 matches neither side, so both cheer buttons start hidden and SUPPORT_TURN_NUM starts
		// at 0.
		SetBattleSupportAlly(-1, 0);
		
		for (int i = 0; i < 2; ++i)
		{
			// Three columns per row: a marker icon, the user name, and the general text with alive
			// and max unit counts.
			m_ListBox[i].ColumnNum = 3;
			m_ListBox[i].LineHeight = 28f;
			m_ListBox[i].SelectStyle = "Com_B_ListBtnH";
			m_ListBox[i].UseColumnRect = true;
			m_ListBox[i].SetColumnRect(0, 5, 8, 10, 10); //색
			m_ListBox[i].SetColumnRect(1, 20, 0, 111, 28, SpriteText.Anchor_Pos.Middle_Left, 14, false); //이름
			m_ListBox[i].SetColumnRect(2, 141, 0, 87, 28, SpriteText.Anchor_Pos.Middle_Left, 14, false); //숫자
			m_ListBox[i].touchScroll = true;
			m_ListBox[i].UseSpotLabel = true;
			// Selecting a row opens the general list for that military (see SelectMilitary).
			m_ListBox[i].SelectionChange += SelectMilitary;
			m_Label_progress[i].SetText(string.Empty);
		}

		// The window clip is handled in OnAudioDownload once its download arrives.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "PLUNDER", "PLUNDER_WINDOW", true, OnAudioDownload);
	}

	/// <summary>
	/// Resets playback state and clears both queues and the close notice; the controls are left as
	/// they are. Because the battle id goes to 0, later lookups after DrawEndCast query id 0.
	/// </summary>
	void init()
	{
		m_CurrentActionAlly = 0xFF;

		m_i64BattleUnique = 0;

		m_eventdata.Clear();
		m_actiondata.Clear();
		m_closedata = null;

		m_anistep = eACTION_ANI_STEP.NONE;
		m_fHitDrawTime = 0f;
	}

	/// <summary>
	/// Gauges animate every frame; queued actions play only while the battle state is at or past
	/// INGAME.
	/// </summary>
	public override void Update() 
	{
		GageUpdate();

		if (NrTSingleton<MilitaryBroadcast>.Instance.GetBattleState(m_i64BattleUnique) >= MilitaryBroadcast.eCAST_STATE.INGAME)
		{
			if (m_actiondata.Count > 0)
			{
				// Only the head entry is handled per frame; later entries wait until it reaches
				// END.
				BATTLE_CAST_DATA.BATTLE_CAST_ACTIONS data = m_actiondata[0];
				if (data.cast_type == eCAST_TYPE.EVENT)
				{
					// Selects this turn's event into m_CurrentEvent. DrawEvent returns true while
					// it waits or after playing an item, and false once nothing playable is left,
					// which ends the entry.
					PopNextEvent(data.turn_num);
					if (!DrawEvent(data.turn_num))
					{
						m_anistep = eACTION_ANI_STEP.END;
					}
				}
				else 
				{
					DrawAction(data);
				}

				if (m_anistep == eACTION_ANI_STEP.END)
				{
					// Dropping the head and resetting to NONE lets the next entry start fresh on
					// the next frame.
					m_actiondata.Remove(data);
					m_anistep = eACTION_ANI_STEP.NONE;
				}
			}
			else
			{
				m_anistep = eACTION_ANI_STEP.NONE;
			}

			// The close result is shown only after every queued action has finished playing.
			if (m_actiondata.Count <= 0 && m_closedata != null)
			{
				DrawEndCast();
			}	
		}
	}

	/// <summary>
	/// init runs first, so a battle switch never replays the old queues. A missing cast info leaves
	/// the labels as they were.
	/// </summary>
	public override void SetMainData(long battle_unique)
	{
		init();
		m_i64BattleUnique = battle_unique;

		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return; }

		m_anistep = eACTION_ANI_STEP.NONE;

		// For PLUNDER, the defender name is the zone owner and the attacker is the first
		// military's user. Both contribution types use the ally names. Any other room type keeps
		// the previous title and names, but DrawFirst_Main still runs.
		if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(battle_unique, eBATTLE_ROOMTYPE.PLUNDER))
		{
			string strText = string.Empty;

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2365"),
				"playername", castinfo.szBattle_zone_user_name,
				"fieldname", DUNGEON_Manager.Get_Instance().Get_Name(castinfo.battle_zone_unique)});
			
			m_Label_title.SetText(strText);

			strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2371"),
				"playername", TKString.NEWString(castinfo.GetAttackAlly().militaryInfo[0].user_name) });
			m_Label_attack_name.SetText(strText);

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2371"),
				"playername", castinfo.szBattle_zone_user_name});
			m_Label_defense_name.SetText(strText);
		}
		else if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.CONTRIBUTION_MONSTER))
		{
			string strText = string.Empty;

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1797"),
				"resourcenum", castinfo.battle_zone_unique.ToString(),
				"time", string.Empty});
			
			m_Label_title.SetText(strText);
			
			m_Label_attack_name.SetText(TKString.NEWString(castinfo.GetAttackAlly().battle_ally_name));
			m_Label_defense_name.SetText(TKString.NEWString(castinfo.GetDefenceAlly().battle_ally_name));
		}

		else if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.CONTRIBUTION_GROUP))
		{
			string strText = string.Empty;
			
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1797"),
				"resourcenum", castinfo.battle_zone_unique.ToString(),
				"time", string.Empty});
			
			m_Label_title.SetText(strText);
			
			m_Label_attack_name.SetText(TKString.NEWString(castinfo.GetAttackAlly().battle_ally_name));
			m_Label_defense_name.SetText(TKString.NEWString(castinfo.GetDefenceAlly().battle_ally_name));
		}

		DrawFirst_Main();

		return;
	}

	/// <summary>
	/// Shows the cheer button and plays the cheer sound only for the side that equals ally. Any
	/// other value hides both buttons. turn_num is stored and later sent by the click handlers.
	/// </summary>
	public override void SetBattleSupportAlly(sbyte ally, short turn_num)
	{
		for (int i = 0; i < 2; ++i)
		{
			if (i == ally)
			{
				m_Button_CheerUp[i].Visible = true;
				TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "CHEER", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			}
			else
			{
				m_Button_CheerUp[i].Visible = false;
			}
		}

		SUPPORT_TURN_NUM = turn_num;
	}

	/// <summary>
	/// Fills both combat-power labels, then rebuilds both military lists. Those rebuilds also set
	/// the gauges.
	/// </summary>
	public void DrawFirst_Main()
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return; }

		string strText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2366"), "totalbattlepoint", ANNUALIZED.Convert(castinfo.GetAttackAlly().GetSumCombatPower())});
		m_Label_attack_power.SetText(strText);

		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2367"), "totalbattlepoint", ANNUALIZED.Convert(castinfo.GetDefenceAlly().GetSumCombatPower())});
		m_Label_defense_power.SetText(strText);

		for (int ally = 0; ally < 2; ++ally)
		{
			RefreshMilitaryList(ally);
		}
	}

	/// <summary>
	/// Rebuilds one side's list from up to 10 military slots and skips empty ones. Each present
	/// military also goes through DrawFirst_General, so the gauge and number label are set again.
	/// </summary>
	public void RefreshMilitaryList(int ally)
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return; }

		m_ListBox[ally].Clear();
		for (int i = 0; i < 10; ++i)
		{
			BATTLE_CAST_MILITARY_INFO militaryinfo = castinfo.GetAlly(ally).GetBattleMilitary(i);
			if (militaryinfo != null)
			{
				DrawFirst_General(ally, i, militaryinfo);
				
				ListItem item = new ListItem();
				// Key holds the military info that SelectMilitary reads back when a row is picked.
				item.Key = militaryinfo;
				
				// Only slot 0 gets the marker icon; the other rows leave column 0 blank.
				if (i == 0)
				{
					item.SetColumnGUIContent(0, string.Empty, "Bat_I_Minimap1");
				}
				else
				{
					item.SetColumnGUIContent(0, string.Empty, string.Empty);
				}
				
				string strText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2370"),
					"generalname", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(militaryinfo.leader_charkind),
					"nownum", militaryinfo.GetUnitAliveCount().ToString(),
					"maxnum", militaryinfo.GetUnitCount().ToString()});
				
				// A military with no alive units shows both columns in color "1102". Otherwise
				// only the name is colored: "1206" for the local character's CID, "1202" for
				// anyone else.
				if (militaryinfo.GetUnitAliveCount() <= 0)
				{
					item.SetColumnStr(1, TKString.NEWString(militaryinfo.user_name), NrTSingleton<CTextParser>.Instance.GetTextColor("1102"));
					item.SetColumnStr(2, strText, NrTSingleton<CTextParser>.Instance.GetTextColor("1102"));
				}
				else
				{
					if (militaryinfo.user_cid == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID)
					{
						item.SetColumnStr(1, TKString.NEWString(militaryinfo.user_name), NrTSingleton<CTextParser>.Instance.GetTextColor("1206"));
					}
					else
					{
						item.SetColumnStr(1, TKString.NEWString(militaryinfo.user_name), NrTSingleton<CTextParser>.Instance.GetTextColor("1202"));
					}
					
					item.SetColumnStr(2, strText);
				}
				
				m_ListBox[ally].Add(item);
			}
		}

		m_ListBox[ally].RepositionItems();
	}

	/// <summary>
	/// Zeroes sol_good for each of the first five units that is RETREAT or DEAD. It then sets the
	/// side's gauge without animation to current over total soldiers; for example, 300 of 1200
	/// gives 0.25.
	/// </summary>
	public void DrawFirst_General(int ally, int militaryIdx, BATTLE_CAST_MILITARY_INFO militaryinfo)
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return; }

		for (int generalIdx = 0; generalIdx < 5; ++generalIdx)
		{
			// unit_info is indexed 0 to 4 here, so it must hold at least five entries.
			BATTLE_CAST_UNIT_INFO unitinfo = militaryinfo.unit_info[generalIdx];
			if (unitinfo == null) { continue; }

			// 한 게임에서 병사 수가 증가하는 이상한 패킷에 대한 방어로직.
			if (unitinfo.state == (byte)GENERAL_STATE.RETREAT ||
				unitinfo.state == (int)GENERAL_STATE.DEAD)
			{
				if (unitinfo.sol_good > 0)
				{
					unitinfo.sol_good = 0; 
				}
			}
		}
		
		float f = (float)castinfo.GetAlly(ally).GetSumSolCurrent() / (float)castinfo.GetAlly(ally).total_soldiers;
		m_kHelperProgress_Ally[ally].SetValue(f);
		m_Label_soldier_num_ally[ally].SetText(ANNUALIZED.Convert(castinfo.GetAlly(ally).GetSumSolCurrent()));
	}

	/// <summary>
	/// While a gauge is still moving, its label shows total_soldiers times the gauge value,
	/// truncated. For example, 1200 total at 0.4 shows 480.
	/// </summary>
	public void GageUpdate()
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return; }

		for (int ally = 0; ally < 2; ++ally)
		{
			if (m_kHelperProgress_Ally[ally].Update())
			{
				float f = (float)castinfo.GetAlly(ally).total_soldiers * m_kHelperProgress_Ally[ally].Value;
				m_Label_soldier_num_ally[ally].SetText(ANNUALIZED.Convert((int)f));
			}
		}
	}

	public override void AddCastActionMain(BATTLE_CAST_DATA.BATTLE_CAST_ACTIONS info)
	{
		m_actiondata.Add(info);
	}

	public override void AddCastEvent(BATTLE_CAST_DATA.BATTLE_CAST_EVENT info)
	{
		m_eventdata.Add(info);
	}

	/// <summary>
	/// Shows the turn marker and turn text for the acting side only. MYTURN plays when side 0 acts
	/// and YOURTURN otherwise, whatever the local player's side.
	/// </summary>
	public void SetTurnChange(byte action_ally, short turn_num)
	{
		for (int i = 0; i < 2; ++i)
		{
			if (action_ally == i)
			{
				m_DrawTexture_turn[i].Visible = true;
				string strText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2373"),
					"turnnum", turn_num});
				m_Label_turn_font.SetText(strText);

				if (action_ally == 0)
				{
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "MYTURN", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				}
				else
				{
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "YOURTURN", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				}
			}
			else
			{
				m_DrawTexture_turn[i].Visible = false;
			}
		}
	}

	/// <summary>
	/// The loop does not stop at a match, so the last event with this turn number wins. The result
	/// is null when none matches, and Update relies on the m_CurrentEvent side effect.
	/// </summary>
	BATTLE_CAST_DATA.BATTLE_CAST_EVENT PopNextEvent(int turn_num)
	{
		m_CurrentEvent = null;
		foreach(BATTLE_CAST_DATA.BATTLE_CAST_EVENT data in m_eventdata)
		{
			if (data.turn_num == turn_num)
			{
				m_CurrentEvent = data;
			}
		}

		return m_CurrentEvent;
	}

	/// <summary>
	/// Returns the first remaining item of the selected event, or null when there is no event or it
	/// is drained.
	/// </summary>
	BATTLE_CAST_EVENT_INFO GetNextFromEventList(int turn_num)
	{
		if (m_CurrentEvent == null) return null;
		
		if (m_CurrentEvent.eventlist.Count > 0)
		{
			return m_CurrentEvent.eventlist[0];
		}
		return null;
	}

	public bool DrawEvent(short turn_num)
	{
		// Returning true while waiting keeps Update from ending the entry before the previous
		// event's run time is over.
		if (Time.time < m_fHitDrawTime) return true;

		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return false; }

		// The duel dialog from the previous item stays open until its run time passes, then closes
		// here on the next call.
		if (m_anistep == eACTION_ANI_STEP.EVENT_DUEL_RESULT)
		{
			NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.BROADCAST_DUEL_DLG);
		}

		BATTLE_CAST_EVENT_INFO eventdata = GetNextFromEventList(turn_num);
		if(eventdata == null)
			return false;

		switch((eCAST_EVENT_TYPE)eventdata.event_type)
		{
		// The child dialog is centered horizontally on this window, 41 units below its top. For
		// example, x 100 and width 600 with a dialog width of 400 gives 100 + 300 - 200 = 200.
		// run_time is in milliseconds, so 2500 waits 2.5 seconds.
		case eCAST_EVENT_TYPE.CAST_EVENT_DUEL:
		{
			DLG_PlunderBroadcast_Duel dialog = SetChildForm(G_ID.BROADCAST_DUEL_DLG) as DLG_PlunderBroadcast_Duel;
			dialog.SetLocation(GetLocation().x + GetSize().x/2 - dialog.GetSize().x/2, GetLocationY() + 41.0f);
			dialog.SetData(m_i64BattleUnique, eventdata);
			m_anistep = eACTION_ANI_STEP.EVENT_DUEL_RESULT;
			m_fHitDrawTime = Time.time + eventdata.run_time / 1000f;
		}break;
		// The first five i32params are unit ids. Each one found in its side's slots is set to
		// RETREAT with 0 soldiers, which updates the gauge and list.
		case eCAST_EVENT_TYPE.CAST_EVENT_RETREAT:	//장수 후퇴
			{
				for(int i = 0; i < 5; ++i)
				{
					byte ally;
					BATTLE_CAST_UNIT_INFO unit_info = castinfo.GetUnitFindAll((short)eventdata.i32params[i], out ally);
					if(unit_info == null)
						continue;
					
					int MilitaryIdx = 0;
					int GeneralIdx = 0;
					if(castinfo.FindSlotIndex_InAlly((short)eventdata.i32params[i], ally, out MilitaryIdx, out GeneralIdx))
					{
						UpdateGeneralState((short)eventdata.i32params[i], ally, MilitaryIdx, GeneralIdx, (byte)GENERAL_STATE.RETREAT, 0);
					}
				}
			}
			m_anistep = eACTION_ANI_STEP.EVENT_DUEL_UPDATE_GENERAL_STATE;
			m_fHitDrawTime = Time.time + eventdata.run_time / 1000f;
			break;
		// Unknown event types return false without removing the item, so Update ends the whole
		// entry.
		default:
			return false;
			
		}

		// The played item is removed so the next call takes the following one.
		m_CurrentEvent.eventlist.Remove(eventdata);

		return true;
	}

	/// <summary>
	/// Plays one action entry in three timed steps. NONE draws actor texts and pre-animation target
	/// updates. ACTION_TURN, after its deadline, applies hits to the target side. ACTION_HIT waits
	/// once more, then sets END.
	/// </summary>
	public void DrawAction(BATTLE_CAST_DATA.BATTLE_CAST_ACTIONS data)
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		// Without cast info, the entry is ended at once so the queue cannot stall.
		if (castinfo == null) 
		{ 
			m_anistep = eACTION_ANI_STEP.END;
			return;
		}

		if (m_anistep == eACTION_ANI_STEP.NONE)
		{
			for (int i = 0; i < 2; ++i)
			{
				m_Label_progress[i].SetText(string.Empty);
			}

			if (m_CurrentActionAlly != data.action_ally)
			{
				// Stored on the shared cast info because DrawTarget_Gen reads action_ally from
				// there.
				castinfo.action_ally = data.action_ally;
				m_CurrentActionAlly = castinfo.action_ally;
				SetTurnChange(castinfo.action_ally, data.turn_num);
			}
		}
		
		if (m_anistep == eACTION_ANI_STEP.NONE)
		{
			m_CurrentDraw = ACTION_PRIORITY.eNONE;
			bool bSound = false;
			float max_runtime = 0f;
			// bSound is overwritten on each pass, so only the last action decides whether the
			// select sounds play.
			foreach(BATTLE_CAST_ACTION_INFO action in data.actionlist)
			{
				bSound = DrawActionTurn_Gen(castinfo.action_ally, action.action_type, action.sub_type, action.actor.buid);
				DrawTarget_Gen(data.turn_num, true, action); //pre ani

				float rt = (float)action.run_time / 1000f;
				// The wait is run_time in seconds, halved for non-move actions. For example, move
				// 2000 gives 2.0, attack 3000 gives 1.5, and the maximum, 2.0, is used.
				if (action.action_type != (byte)eCAST_ACTION_TYPE.CAST_ACTION_MOVE) rt = rt * 0.5f;
				max_runtime = Mathf.Max(rt, max_runtime);
			}

			if (bSound)
			{
				TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "SELECT", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "SELECTVOICE", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			}

			m_anistep = eACTION_ANI_STEP.ACTION_TURN;
			m_fHitDrawTime = Time.time + max_runtime;
		}
		else if (m_anistep == eACTION_ANI_STEP.ACTION_TURN)
		{
			float max_runtime = 0f;
			if (m_fHitDrawTime <= Time.time)
			{
				foreach (BATTLE_CAST_ACTION_INFO action in data.actionlist)
				{
					//hit or recovery
					bool bSound = DrawTarget_Gen(data.turn_num, false, action);

					// Only actions whose target slot was found add time, at half their run_time.
					float rt = bSound ? action.run_time / 1000f : 0f;
					rt = rt * 0.5f;
					max_runtime = Mathf.Max(rt, max_runtime);
				}

				m_anistep = eACTION_ANI_STEP.ACTION_HIT;
				m_fHitDrawTime = Time.time + max_runtime;
			}
		}
		else if (m_anistep == eACTION_ANI_STEP.ACTION_HIT)
		{
			if (m_fHitDrawTime <= Time.time)
			{
				m_anistep = eACTION_ANI_STEP.END;
			}
		}
	}

	/// <summary>
	/// The new priority is accepted when its integer value is at least the current one. Within one
	/// entry, a lower-priority text cannot replace a higher one.
	/// </summary>
	bool SetCurrentDraw(ACTION_PRIORITY settype)
	{
		if ((int)m_CurrentDraw <= (int)settype)
		{
			m_CurrentDraw = settype;
			return true;
		}

		return false;
	}

	void DrawAction_Move(byte action_ally, BATTLE_CAST_MILITARY_INFO action_military, short buid)
	{
		if (SetCurrentDraw(ACTION_PRIORITY.eMOVE))
		{
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2177"),
				"attackplayer", TKString.NEWString(action_military.user_name),
				"attackgeneral", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(action_military.GetGeneralUnit_BUID(buid).charkind)});
			
			m_Label_progress[action_ally].Visible = true;
			m_Label_progress[action_ally].SetText(strText);
		}
	}

	/// <summary>
	/// Text is shown only when sub_type resolves to a battle skill and the priority check passes.
	/// </summary>
	void DrawAction_Battle(byte action_ally, BATTLE_CAST_MILITARY_INFO action_military, byte action_type, short sub_type, short buid)
	{
		BATTLESKILL_BASE bs = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase((int)sub_type);
		if (bs != null && SetCurrentDraw(ACTION_PRIORITY.eMAGIC_COMMON))
		{
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("2179"),
				"attackplayer", TKString.NEWString(action_military.user_name),
				"attackgeneral", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(action_military.GetGeneralUnit_BUID(buid).charkind),
				"skillname", bs.m_waSkillName});
			
			m_Label_progress[(int)action_ally].Visible = true;
			m_Label_progress[(int)action_ally].SetText(strText);
		}
	}

	public void DrawAction_Attack(byte action_ally, BATTLE_CAST_MILITARY_INFO action_military, short buid)
	{
		if (SetCurrentDraw(ACTION_PRIORITY.eATTACK))
		{
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1956"),
				"attackplayer", TKString.NEWString(action_military.user_name),
				"attackgeneral", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(action_military.GetGeneralUnit_BUID(buid).charkind)});
			
			m_Label_progress[action_ally].Visible = true;
			m_Label_progress[action_ally].SetText(strText);
		}
	}

	/// <summary>
	/// Returns true whenever the actor's slot is found on the acting side, even if the priority
	/// check suppressed its text. MOVE and MAGIC get their own texts; every other type uses the
	/// attack text.
	/// </summary>
	public bool DrawActionTurn_Gen(byte action_ally, byte action_type, short sub_type, short buid)
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return false; }

		int MilitaryIdx = 0;
		int GeneralIdx = 0;
		
		//공격자 그리기
		if (castinfo.FindSlotIndex_InAlly(buid, action_ally, out MilitaryIdx, out GeneralIdx))
		{
			BATTLE_CAST_MILITARY_INFO atkmilitary = castinfo.GetAlly(action_ally).GetBattleMilitary(MilitaryIdx);
			
			if (action_type == (byte)eCAST_ACTION_TYPE.CAST_ACTION_MOVE)
			{
				DrawAction_Move(action_ally, atkmilitary, buid);
			}
			else if (action_type == (byte)eCAST_ACTION_TYPE.CAST_ACTION_MAGIC)
			{
				DrawAction_Battle(action_ally, atkmilitary, action_type, sub_type, buid);
			}
			else
			{
				DrawAction_Attack(action_ally, atkmilitary, buid);
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Move actions never touch targets. bActionAlly picks the acting side for the pre-animation
	/// pass and target_ally for the hit pass. The result is true whenever the target slot is found,
	/// whether or not damage happened.
	/// </summary>
	public bool DrawTarget_Gen(short turn_num, bool bActionAlly, BATTLE_CAST_ACTION_INFO action)
	{
		if (action.action_type == (byte)eCAST_ACTION_TYPE.CAST_ACTION_MOVE)
		{
			return false;
		}
		
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return false; }

		byte ally = bActionAlly ? castinfo.action_ally : castinfo.target_ally;

		int MilitaryIdx = 0;
		int GeneralIdx = 0;
		if (castinfo.FindSlotIndex_InAlly(action.target.buid, ally, out MilitaryIdx, out GeneralIdx))
		{
			BATTLE_CAST_UNIT_INFO targetunit = castinfo.GetUnit(action.target.buid, ally);
			
			int hitdam = UpdateGeneralState(action.target.buid, ally, MilitaryIdx, GeneralIdx, action.target.state, action.target.soldiers);
			// Progress texts and the damage sounds appear only in the hit pass. DIE plays in
			// either pass when the target ends up DEAD or RETREAT.
			if (hitdam > 0)
			{
				if (targetunit.state == (int)GENERAL_STATE.DEAD || targetunit.state == (int)GENERAL_STATE.RETREAT)
				{
					// NOTICE death sound
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "DIE", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

					if (!bActionAlly)
					{
						string strText = string.Empty;
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1802"),
							"playername", TKString.NEWString(castinfo.GetAlly(ally).GetBattleMilitary(MilitaryIdx).user_name),
							"generalname", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(targetunit.charkind)});
						m_Label_progress[ally].Visible = true;
						m_Label_progress[ally].SetText(strText);
					}
				}
				else
				{
					if (!bActionAlly)
					{
						// NOTICE damage sound
						TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "DAMAGE", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedForSystem);

						string strText = string.Empty;
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1957"),
							"defenseplayer", TKString.NEWString(castinfo.GetAlly(ally).GetBattleMilitary(MilitaryIdx).user_name),
							"defensegeneral", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(targetunit.charkind),
							"deadarmy", hitdam});
						m_Label_progress[ally].Visible = true;
						m_Label_progress[ally].SetText(strText);
					}
				}

				if (!bActionAlly) 
				{
					// 피격자들의 Damage Voice
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "DAMAGEVOICE", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedForSystem);
				}
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// The change amount comes from the unit's UpdateState. Any nonzero change animates the side's
	/// gauge toward current over total at GAGE_SPEED and rebuilds that side's list. Callers treat
	/// values above 0 as damage.
	/// </summary>
	public int UpdateGeneralState(short buid, byte ally, int MilitaryIdx, int GeneralIdx, byte target_state, int target_sol)
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return 0; }

		BATTLE_CAST_UNIT_INFO targetunit = castinfo.GetUnit(buid, ally);

		int hitdam = targetunit.UpdateState(target_state, target_sol);
		if (hitdam != 0)
		{
			float f = (float)castinfo.GetAlly(ally).GetSumSolCurrent() / (float)castinfo.GetAlly(ally).total_soldiers;
			m_kHelperProgress_Ally[ally].SetValue(f, GAGE_SPEED);

			RefreshMilitaryList(ally);
		}

		return hitdam;
	}

	/// <summary>
	/// Close notices for other battle ids are ignored.
	/// </summary>
	public override void EndCast(GS_BATTLE_CAST_CLOSE_NFY ask)
	{
		if (m_i64BattleUnique == ask.battle_unique)
		{
			m_closedata = ask;
		}
	}

	/// <summary>
	/// Only PLUNDER and CONTRIBUTION_MONSTER get a final title. The winner's name, taken per room
	/// type, appears on the winner side's progress label.
	/// </summary>
	void DrawEndCast()
	{
		BATTLE_CAST_DATA.BATTLE_CAST_MAIN_INFO castinfo = NrTSingleton<MilitaryBroadcast>.Instance.GetCastInfo(m_i64BattleUnique);
		if (castinfo == null) { return; }

		for (int i = 0; i < 2; ++i)
		{
			m_Label_progress[i].SetText(string.Empty);
		}

		if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.PLUNDER))
		{
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1800"),
				"defenceplayer", castinfo.szBattle_zone_user_name,
				"fieldname", DUNGEON_Manager.Get_Instance().Get_Name(castinfo.battle_zone_unique)});
			
			m_Label_title.SetText(strText);
		}
		else if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.CONTRIBUTION_MONSTER))
		{
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1798"),
				"resourcenum", castinfo.battle_zone_unique.ToString()});
			
			m_Label_title.SetText(strText);
		}
		m_Label_turn_font.SetText(string.Empty);
		
		string strProgress = string.Empty;

		string strName = string.Empty;

		if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.PLUNDER))
		{
			strName = TKString.NEWString(castinfo.GetAlly(m_closedata.win_ally).militaryInfo[0].user_name);
		}
		else if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.CONTRIBUTION_MONSTER))
		{
			strName = TKString.NEWString(castinfo.GetAlly(m_closedata.win_ally).battle_ally_name);
		}
		else if (NrTSingleton<MilitaryBroadcast>.Instance.IsBattleType(m_i64BattleUnique, eBATTLE_ROOMTYPE.CONTRIBUTION_GROUP))
		{
			strName = TKString.NEWString(castinfo.GetAlly(m_closedata.win_ally).battle_ally_name);
		}
		
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strProgress, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("1804"),
			"mainplayer", strName});
		
		m_Label_progress[m_closedata.win_ally].Visible = true;
		m_Label_progress[m_closedata.win_ally].SetText(strProgress);

		// Cast info and m_closedata are read before RemoveCast and init. init clears m_closedata,
		// so this runs once per battle.
		NrTSingleton<MilitaryBroadcast>.Instance.RemoveCast(m_i64BattleUnique);

		init();

		SetBattleSupportAlly(-1, 0);
	}

	/// <summary>
	/// Teardown of the cast, the server leave and the audio happens in OnClose.
	/// </summary>
	public void ClickExit(IUIObject obj) 
	{
		CloseNow();
	}

	/// <summary>
	/// Removes the cast, sends the leave request for this battle id, then restores the audio state.
	/// </summary>
	public override void OnClose()
	{
		NrTSingleton<MilitaryBroadcast>.Instance.RemoveCast(m_i64BattleUnique);
		
		NrTSingleton<MilitaryBroadcast>.Instance.RequestServer_Leave(ePLUNDER_TYPE.BROADCAST, m_i64BattleUnique);

		_CloseSound();
	}

	public void SelectMilitary(IUIObject obj)
	{
		ListBox Listbox = obj as ListBox;

		IUIListObject item = Listbox.GetSelectItem();
		
		// Anything other than military info in the selected row returns early, so no child dialog
		// opens.
		BATTLE_CAST_MILITARY_INFO info = (item as IEZDragDrop).Data as BATTLE_CAST_MILITARY_INFO;
		if (info == null) { return; }

		//무장정보 보여줌.
		DLG_Broadcast_GeneralList_Mobile dialog = SetChildForm(G_ID.BROADCAST_GENERALLIST_DLG) as DLG_Broadcast_GeneralList_Mobile;
		if (dialog != null)
		{
			dialog.SetData(info);
		}
	}

	/// <summary>
	/// Sends the support for side 0 with the stored turn, then hides the button and zeroes the turn
	/// so it is not resent.
	/// </summary>
	public void ClickBattleSupport_Ally_0(IUIObject obj)
	{
		byte ally = 0;
		NrTSingleton<MilitaryBroadcast>.Instance.Battle_Support(m_i64BattleUnique, ally, SUPPORT_TURN_NUM);
		m_Button_CheerUp[ally].Visible = false;
		SUPPORT_TURN_NUM = 0;
		//NOTICE Cheer click sound
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "CHEER-CLICK", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	/// <summary>
	/// Same as the side 0 handler, for side 1.
	/// </summary>
	public void ClickBattleSupport_Ally_1(IUIObject obj)
	{
		byte ally = 1;
		NrTSingleton<MilitaryBroadcast>.Instance.Battle_Support(m_i64BattleUnique, ally, SUPPORT_TURN_NUM);
		m_Button_CheerUp[ally].Visible = false;
		SUPPORT_TURN_NUM = 0;
		//NOTICE Cheer click sound
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "TRANSMISSION", "CHEER-CLICK", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	// Audio 다운로드 콜백 함수.
	private GameObject audioGameObject;
	/// <summary>
	/// Also sets how long _CloseSound waits, plus 0.2 seconds, before destroying the audio object.
	/// </summary>
	private float fadeTimeBGM = 1.0f;
	/// <summary>
	/// Mute states from before the window clip, so _CloseSound puts back what was there rather than
	/// forcing sound on.
	/// </summary>
	private bool backupMuteAmbience = false, backupMuteEnvironment = false;
	private TsAudioBGM backupBGM = null;

	/// <summary>
	/// 음원 다운로드 콜백 처리. 
	/// </summary>
	public void OnAudioDownload(TsBundle.IDownloadedItem wItem, object obj)
	{
		// A window closed before the download finished gets no audio object.
		if (true == this.IsDestroy())
		{
			return;
		}

		if (null == wItem.mainAsset)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		TsAudio.RequestData data = obj as TsAudio.RequestData;
		var audioClip = wItem.mainAsset as AudioClip;

		// Kept in audioGameObject so _CloseSound can fade and destroy it.
		audioGameObject = TsAudioCreator.CreateGameObjectWithAudio("_Audio: GENERAL_LIST", data.baseData, audioClip, true, false);
		if (null != audioGameObject)
		{
			// The running BGM is remembered and faded, and its play time saved, before the window
			// clip starts.
			backupBGM = TsAudioBGM.CurrentBGM;
			if (null != backupBGM)
			{
				backupBGM.FadeOut();
			}
			TsAudioBGM.SaveCurrentBGMPlayTime();	// KEEP BGM 작업.

			// 3. Ambi 등 나머지 사운드는 Mute
			TsAudioAdapterBGM audioAdapter = audioGameObject.GetComponent<TsAudioAdapter>() as TsAudioAdapterBGM;
			if (null != audioAdapter)
			{
				// The clip is set to loop through Unity with no gap between loops.
				var bgm = audioAdapter.GetAudioEx() as TsAudioBGM;
				bgm.FadeTime = fadeTimeBGM;
				bgm.LoopIntervalTime = 0.0f;
				bgm.UseUnityLoop = true;
				audioAdapter.Play();
			}

			backupMuteAmbience = TsAudio.IsMuteAudioType(EAudioType.AMBIENT);
			TsAudio.SetMuteAudioType(EAudioType.AMBIENT, true);
			backupMuteEnvironment = TsAudio.IsMuteAudioType(EAudioType.ENVIRONMENT);
			TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, true);
		}

		wItem.unloadImmediate = true;
	}

	private void _CloseSound()
	{
		// If no window clip was created, BGM and mute states are left untouched.
		if (null == audioGameObject)
		{
			return;
		}

		TsAudioAdapter audioAdapter = audioGameObject.GetComponent<TsAudioAdapter>();
		if (null != audioAdapter)
		{
			TsAudioBGM bgm = audioAdapter.GetAudioEx() as TsAudioBGM;
			if (null != bgm)
			{
				bgm.FadeOut();
			}
		}

		// Destruction waits past the fade time so the fade-out can run first.
		UnityEngine.Object.Destroy(audioGameObject, fadeTimeBGM + 0.2f);

		// MUTE 해제
		TsAudio.SetMuteAudioType(EAudioType.AMBIENT, backupMuteAmbience);
		TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, backupMuteEnvironment);

		// 원래 BGM 으로 복구
		if (null != backupBGM)
		{
			// The remembered BGM plays again once the window clip is gone.
			backupBGM.Play();
		}
	}
}
