/*
 * Plays out a scripted world-map raid on a dummy monster. CreateDummyMonster places the monster
 * DISTANCE east of the territory, and SendToMonster starts the march. Update then steps through
 * LEAVE, CATCH and RETURN, waiting 7, 5 and 7 seconds, and each step replaces the war entry 999 in
 * WarManager. ReleaseDummy shows the return notice, removes the war entry and destroys the
 * singleton's GameObject. SendToMonster stores the soldiers, the general ID and the territory
 * position that the later steps reuse, so it must run first.
 */
using UnityEngine;
using System;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using TsCommon;

public class DummyMonster : MonoBehaviour
{
	//-----------------------------------------------------------------------------------
	#region Custom Variables

	// 베팅된 몬스터 관련
	WORLDMAP_UNIT_INFO m_Unit_info;
	/// <summary>
	/// Soldier list saved by SendToMonster. CatchMonster and ReturnToTerritory index it again, so
	/// they throw if called while it is null.
	/// </summary>
	BATTLE_SOL_INFO[] m_Soldiers;

	private static DummyMonster instance = null;

	private int MONSTERLV = 1;

	public int MONSTERLEVEL
	{
		get { return MONSTERLV; }
		set { MONSTERLV = value; }
	}

	/// <summary>
	/// X offset between the territory and the monster. MOVE_TIME and BATTLETIME serve both as the
	/// arrive_time offset and as the wait passed to LossSecond_To_Ticks.
	/// </summary>
	private readonly int DISTANCE = 3;
	private readonly int MOVE_TIME = 7;
	private readonly int BATTLETIME = 5;
	/// <summary>
	/// Used as the war ID, the target ID and the sub-dialog unit ID of the dummy, so every step
	/// overwrites or removes the same war entry.
	/// </summary>
	private readonly int WAR_ID = 999;

	private static bool isActive = false;
	public static bool IsActive
	{
		get { return isActive; }
		set{ isActive = value; }
	}

	public static DummyMonster Instance
	{
		get
		{
			// Unity's overloaded == treats a destroyed object as null, so after ReleaseDummy the
			// next access builds a fresh GameObject with level 1.
			if (instance == null)
			{
				GameObject singletonObject = new GameObject("@DummyMonster");
				instance = singletonObject.AddComponent<DummyMonster>();
				// DontDestroyOnLoad keeps the dummy and its Update state machine alive across
				// scene loads.
				DontDestroyOnLoad(singletonObject);
			}

			return instance;
		}
	}

	private static int totalSolNum;
	public static int TotalSolNum
	{
		get { return totalSolNum; }
		set { totalSolNum = value; }
	}

	private long gid;
	private int territoryPosX;
	public int TerritoryPosX
	{
		get { return territoryPosX; }
		set { territoryPosX = value; }
	}

	private int territoryPosY;
	public int TerritoryPosY
	{
		get { return territoryPosY; }
		set { territoryPosY = value; }
	}

	private enum eStep
	{
		NONE,
		LEAVE,
		CATCH,
		RETURN
	}
	private eStep step;
	private long nextWaitTime;
	#endregion

	//------------------------------------- Private -------------------------------------
	#region Unity Event

	private void Update()
	{
		// Each waiting step advances only once Is_End_Time reports that nextWaitTime has passed.
		// NONE does nothing, so Update stays idle until SendToMonster sets LEAVE.
		switch (step)
		{
			case eStep.LEAVE:
				if (false == Plugin_Common.Is_End_Time(nextWaitTime))
					return;
				
				CatchMonster();
				break;

			case eStep.CATCH:
				if (false == Plugin_Common.Is_End_Time(nextWaitTime))
					return;

				ReturnToTerritory();
				break;

			case eStep.RETURN:
				if (false == Plugin_Common.Is_End_Time(nextWaitTime))
					return;

				ReleaseDummy();
				break;
		}
	}
	#endregion


	//-------------------------------------- Event --------------------------------------
	#region Event

	// 토벌 대상 찾기
	public void FindMonster()
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.MONSTER_SUBDLG);

		// 토벌 대상 찾기 창 열기
		Find_Mobile_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Find_Mobile_Dlg>(G_ID.FIND_MOBILE_DLG);
		if (dlg != null)
		{
			// The finder gets a one-element list holding the unit built by CreateDummyMonster.
			dlg.SetMonsterInfo(new WORLDMAP_UNIT_INFO[] { m_Unit_info });
			dlg.Show();
		}
	}

	// 토벌 하러 출발
	public void SendToMonster(long _gid, int _totalSolNum, BATTLE_SOL_INFO[] soldiers)
	{
		World_Main_Dlg dlgWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		// Without the world dialog, nothing is stored and the step stays unchanged.
		if (null == dlgWorld)
			return;

		gid = _gid;
		totalSolNum = _totalSolNum;
		territoryPosX = (int)dlgWorld.TerritoryPos.x;
		territoryPosY = (int)dlgWorld.TerritoryPos.y;

		// RC호출을 없애기 위해서 직접 전송합니다.
		GS_WAR_START_REQ packet_ = new GS_WAR_START_REQ();
		packet_.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		packet_.battle_info.target_id = WAR_ID;
		packet_.battle_info.war_type = Plugin_Common.get_war_type(WAR_TYPE.WORLDMONSTER);
		packet_.battle_info.to_pos.m_iPosX = territoryPosX + DISTANCE;
		packet_.battle_info.to_pos.m_iPosY = territoryPosY;
		packet_.battle_info.state = (int)BASE_WORLDMAP_WAR_STATE.MOVE;		// 이동 상태
		packet_.battle_info.war_id = WAR_ID;
		packet_.battle_info.gid = gid;
		packet_.battle_info.from_pos.m_iPosX = territoryPosX;
		packet_.battle_info.from_pos.m_iPosY = territoryPosY;
		packet_.battle_info.start_time = Plugin_Common.GetCurTime();
		packet_.battle_info.arrive_time = Plugin_Common.GetCurTime() + MOVE_TIME;
		packet_.battle_info.soldiers = soldiers;

		m_Soldiers = soldiers;

		// 공격대 지휘관 배속 처리 (따로 처리해줄 필요없지만 일단 확인차)
		int[] arrCommanderSlot = new int[6];

		// Reads MAX_SOLDIER_INFO_PARAMETER entries, so soldiers must be at least that long; slots
		// with a solkind of 0 or below are skipped.
		for (int i = 0; i < (int)WAR_PARAMETER.MAX_SOLDIER_INFO_PARAMETER; i++)
		{
			if (soldiers[i].solkind <= 0)
				continue;
			
			short type = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(soldiers[i].solkind);
			if (type > 0)
			{
				// Soldier counts are summed per weapon type, and a type of 0 or below is not
				// counted.
				arrCommanderSlot[type] += soldiers[i].solnum;
			}
		}

		for (int i = 0; i < 6; ++i)
		{
			if (arrCommanderSlot[i] <= 0)
				continue;
			
			// Slots per type equal the count divided by the per-slot constant, rounded up. With a
			// constant of 10, 25 soldiers give (24 / 10) + 1 = 3, and 10 soldiers give 1.
			packet_.battle_info.march_solnum[i] =
				(byte)(((byte)(arrCommanderSlot[i] - 1) / (byte)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.commander_solnum_1slot)) + 1);
		}

		nextWaitTime = Plugin_Common.LossSecond_To_Ticks(MOVE_TIME);
		// The battle_info is registered through WarManager.Set; no SendPacket call is made in this
		// method.
		NrTSingleton<WarManager>.Instance.Set(packet_.battle_info);

		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.MONSTER_SUBDLG);
		NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.MONSTER_INFO_DLG);
		NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.WORLD_INFO_DLG);

		step = eStep.LEAVE;

		// The general's voice plays with OnVoiceDestroy as its callback, which requests the
		// footstep sound. The war start effect is requested alongside it.
		int kind = Common_General.Get_CharKind(_gid);
		NrTSingleton<CharTalkTableInfoManager>.Instance.PlayGeneralVoice(kind,
			NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.COUNTRY, CharTalkTable.eTalkType.MILITARY, this.OnVoiceDestroy);

		TsAudioManager.Container.RequestAudioClip(
				"UI_SFX", "WORLD", "WAR_START"
				, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay
			);
	}
	void OnVoiceDestroy()
	{
		GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "WORLD", "TROOPS_FOOTSTEP");
	}

	public void CatchMonster()
	{
		// RC호출을 없애기 위해서 직접 전송합니다.
		GS_WAR_START_REQ packet_ = new GS_WAR_START_REQ();
		packet_.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		packet_.battle_info.target_id = WAR_ID;
		packet_.battle_info.war_type = Plugin_Common.get_war_type(WAR_TYPE.WORLDMONSTER);
		// In the attack state, from and to are both the territory position shifted by DISTANCE, so
		// the troop stays at the monster's cell.
		packet_.battle_info.to_pos.m_iPosX = territoryPosX + DISTANCE;
		packet_.battle_info.to_pos.m_iPosY = territoryPosY + 0;
		packet_.battle_info.state = (int)BASE_WORLDMAP_WAR_STATE.ATTACK;	// 공격 상태
		packet_.battle_info.war_id = WAR_ID;
		packet_.battle_info.gid = gid;
		packet_.battle_info.from_pos.m_iPosX = territoryPosX + DISTANCE;
		packet_.battle_info.from_pos.m_iPosY = territoryPosY + 0;
		packet_.battle_info.start_time = Plugin_Common.GetCurTime();
		packet_.battle_info.arrive_time = Plugin_Common.GetCurTime() + BATTLETIME;

		// 공격대 지휘관 배속 처리 (따로 처리해줄 필요없지만 일단 확인차)
		int[] arrCommanderSlot = new int[6];

		for (int i = 0; i < (int)WAR_PARAMETER.MAX_SOLDIER_INFO_PARAMETER; i++)
		{
			if (m_Soldiers[i].solkind <= 0)
				continue;

			short type = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_Soldiers[i].solkind);
			if (type > 0)
			{
				arrCommanderSlot[type] += m_Soldiers[i].solnum;
			}
		}

		for (int i = 0; i < 6; ++i)
		{
			if (arrCommanderSlot[i] <= 0)
				continue;

			packet_.battle_info.march_solnum[i] =
				(byte)(((byte)(arrCommanderSlot[i] - 1) / (byte)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.commander_solnum_1slot)) + 1);
		}

		// The object stays in CATCH for BATTLETIME before Update calls ReturnToTerritory.
		nextWaitTime = Plugin_Common.LossSecond_To_Ticks(BATTLETIME);
		NrTSingleton<WarManager>.Instance.Set(packet_.battle_info);

		step = eStep.CATCH;
	}

	public void ReturnToTerritory()
	{
		// The step is set before the dialog check. Without the world dialog, the next Update finds
		// the already elapsed CATCH wait and calls ReleaseDummy at once.
		step = eStep.RETURN;

		World_Main_Dlg dlgWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
		if (null == dlgWorld)
			return;

		// Puts the dummy monster into its die state before the return march, which runs from the
		// monster's cell back to the territory.
		dlgWorld.SetMonsterState(WAR_ID, tk2dManager.Tk2dObject.eState.die, false);

		// RC호출을 없애기 위해서 직접 전송합니다.
		GS_WAR_START_REQ packet_ = new GS_WAR_START_REQ();
		packet_.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		packet_.battle_info.target_id = WAR_ID;
		packet_.battle_info.war_type = Plugin_Common.get_war_type(WAR_TYPE.WORLDMONSTER);
		packet_.battle_info.to_pos.m_iPosX = territoryPosX;
		packet_.battle_info.to_pos.m_iPosY = territoryPosY;
		packet_.battle_info.state = (int)BASE_WORLDMAP_WAR_STATE.RETURN;	// 복귀 상태
		packet_.battle_info.war_id = WAR_ID;
		packet_.battle_info.gid = gid;
		packet_.battle_info.from_pos.m_iPosX = territoryPosX + DISTANCE;
		packet_.battle_info.from_pos.m_iPosY = territoryPosY + 0;
		packet_.battle_info.start_time = Plugin_Common.GetCurTime();
		packet_.battle_info.arrive_time = Plugin_Common.GetCurTime() + MOVE_TIME;

		// 공격대 지휘관 배속 처리 (따로 처리해줄 필요없지만 일단 확인차)
		int[] arrCommanderSlot = new int[6];

		for (int i = 0; i < (int)WAR_PARAMETER.MAX_SOLDIER_INFO_PARAMETER; i++)
		{
			if (m_Soldiers[i].solkind <= 0)
				continue;

			short type = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(m_Soldiers[i].solkind);
			if (type > 0)
			{
				arrCommanderSlot[type] += m_Soldiers[i].solnum;
			}
		}

		for (int i = 0; i < 6; ++i)
		{
			if (arrCommanderSlot[i] <= 0)
				continue;

			packet_.battle_info.march_solnum[i] =
				(byte)(((byte)(arrCommanderSlot[i] - 1) / (byte)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.commander_solnum_1slot)) + 1);
		}

		nextWaitTime = Plugin_Common.LossSecond_To_Ticks(MOVE_TIME);
		NrTSingleton<WarManager>.Instance.Set(packet_.battle_info);
	}

	public void ReleaseDummy()
	{
		step = eStep.NONE;
		IsActive = false;
		// Name and kind are read before the war entry is removed. Text 410 receives the name as
		// its general parameter, and the kind selects the small portrait.
		string generalName = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(gid);
		int charKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(gid);

		string szMessage = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(
			ref szMessage,
			NrTSingleton<TableText>.Instance.GetTextByInterface("410"),
			"general", generalName);
		DLG_Notify_Message_mobile.SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eIMGTYPE, szMessage, eCOMMON_NOTIFY_IMAGE_TYPE.ePORTRAIT_SMALL, charKind);
		TsLog.LogWarning("장수 복귀 메세지. {0}: ReleaseDummy()", generalName);

		NrTSingleton<WarManager>.Instance.Remove(WAR_ID);

		// Units are redrawn only when the world scene is current.
		if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
		{
			World_Main_Dlg dlgWorld = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
			if (null != dlgWorld)
				dlgWorld.DrawUnits(false);
		}

		m_Unit_info = null;
		m_Soldiers = null;
		DestroyImmediate(this.gameObject);
	}

	public void CreateDummyMonster(World_Main_Dlg dlgWorld)
	{
		// No new dummy is placed while the troop is returning.
		if (step == eStep.RETURN)
			return;

		if (null == dlgWorld)
			return;

		World_Monster_SubDlg subDlg = dlgWorld._get_new_subdlg_monster(0);
		if (null == subDlg)
			return;

		m_Unit_info = new WORLDMAP_UNIT_INFO();
		m_Unit_info.mon_info = new Protocol.Plugin.Define.WORLD_MONSTER();
		// Only levels 1 and 2 map to the uniques 1001 and 1002; any other level leaves both unique
		// and level unset.
		if (MONSTERLV == 1)
		{
			m_Unit_info.unique = 1001;
			m_Unit_info.mon_info.level = 1;
		}
		else if (MONSTERLV == 2)
		{
			m_Unit_info.unique = 1002;
			m_Unit_info.mon_info.level = 2;
		}
		
		m_Unit_info.pos.m_iPosX = (int)dlgWorld.TerritoryPos.x + DISTANCE;
		m_Unit_info.pos.m_iPosY = (int)dlgWorld.TerritoryPos.y;

		subDlg.UseOn();		

		WORLD_MONSTER WorldMonsterData = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(m_Unit_info.unique);
		if (WorldMonsterData == null)
			return;

		// The picture is set only when a TK2D image name is given, so an empty value or "0" leaves
		// the sub-dialog without one.
		if (string.IsNullOrEmpty(WorldMonsterData.imagepath_TK2D) || WorldMonsterData.imagepath_TK2D.Equals("0"))
		{
			string strPlatformPath = string.Format("{0}{1}{2}",
				NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetBundlePath(
					WorldMonsterData.MonsterUnique, NrTSingleton<SeasonManager>.Instance.GetSeason()),
				TsPlatform.GetPlatformPostfix(),
				TsBundle.Option.extAsset);
		}
		else
		{
			tk2dManager.eTK2D_TYPE tk2dType = NrTSingleton<tk2dManager>.Instance.GetTypeName(WorldMonsterData.imagepath_TK2D);
			subDlg.SetMonsterImage(m_Unit_info.pos, tk2dType, tk2dManager.Tk2dObject.eState.idle);
		}

		
		subDlg.unitId = WAR_ID;	// 더미몬스터의 고유ID = 999 고정
		
		subDlg.BT_Monster.data = m_Unit_info;
		// Clicking the dummy goes through the world dialog's normal monster click handler, with
		// m_Unit_info as its data.
		subDlg.BT_Monster.Click = dlgWorld.Click_Monster;

		CHARKIND_INFO charKindInfo = NrTSingleton<NrTableWorldMonster_Manager>.Instance.Get_CHARKIND_INFO(m_Unit_info.unique);

		if (null == charKindInfo)
			return;

		string szMessage = string.Empty;
		// Text 265 receives the level and the monster name as its MonLV and MonName parameters.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(
			ref szMessage,
			NrTSingleton<TableText>.Instance.GetTextByInterface("265"),
			"MonLV", m_Unit_info.mon_info.level,
			"MonName", charKindInfo.GetName());

		subDlg.La_MonsterName.text = szMessage;
		
		Vector2 vPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(m_Unit_info.pos.m_iPosX, m_Unit_info.pos.m_iPosY);
		subDlg.SetPos(vPos);
	}

	/// <summary>
	/// Download callback that puts the loaded texture on the DrawTexture passed as obj and marks
	/// the item to unload immediately. A missing main asset is only logged.
	/// </summary>
	void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		Texture2D asset = null;
		if (null == wItem.mainAsset)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return;
		}

		asset = wItem.mainAsset as Texture2D;

		UnityForms.DrawTexture dt = obj as UnityForms.DrawTexture;
		if (null != dt)
		{
			dt.SetTexture(asset);
		}

		wItem.unloadImmediate = true;
	}
	#endregion
}
