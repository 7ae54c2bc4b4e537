/*
 * Builds a scripted, client-only battle scene on an existing World_Main_Dlg. It places a castle,
 * two monsters, four troop forms and map decoration at fixed server cells, then drives them
 * through move, battle and end phases. The dialogs and phase flags live in static fields, so they
 * persist between calls on the lazily created, scene-persistent instance. Callers are expected to
 * run CreateDummyResouce with a non-null world dialog first, then set_Move or Set_AddSoldier_Move,
 * Set_Battle, Set_Battle_End and finally Set_End. Troop forms get battle info built locally in
 * GS_WAR_START_REQ objects and passed straight to Set_Dlg.
 */
using System;
using PROTOCOL.GAME;
using PROTOCOL;
using TsBundle;
using UnityForms;
using UnityEngine;
using Teldetec.Framework.Stage;

/// <summary>
/// Host component for the staged scene; most state is static, so it is shared by whichever instance
/// is current.
/// </summary>
public class FistMilitary : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance; null until first access and, by Unity's overloaded equality,
	/// null again once Set_End destroys the host object.
	/// </summary>
	private static FistMilitary instance;
	/// <summary>
	/// Written by the setter and set to false by Set_End; nothing else in this class reads it.
	/// </summary>
	private static bool isActive;

	public static bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			isActive = value;
		}
	}

	public static FistMilitary Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject driverObject = new GameObject("@FirstMilitary");
				instance = driverObject.AddComponent<FistMilitary>();
				UnityEngine.Object.DontDestroyOnLoad(driverObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// General kind passed to troop form 2's Set_Dlg; only Clear writes it here, setting it to 0.
	/// </summary>
	public static int GeneralKind_1;

	/// <summary>
	/// General kind passed to troop form 4's Set_Dlg; only Clear writes it here, setting it to 0.
	/// </summary>
	public static int GeneralKind_2;

	/// <summary>
	/// Troop forms 1-4 come from G_ID.TUTORIAL_UNIT_DLG_0 to _3 in the same order, and are replaced
	/// when Set_Battle_End reloads them.
	/// </summary>
	public static Tutorial_Troop_Dlg m_cDlg_1;

	public static Tutorial_Troop_Dlg m_cDlg_2;

	public static Tutorial_Troop_Dlg m_cDlg_3;

	public static Tutorial_Troop_Dlg m_cDlg_4;

	/// <summary>
	/// Monster subdialogs are filled by Create_Dummy_Monster_1 and _2. Set_Battle and
	/// Set_Battle_End use them without null checks, so those creators must have succeeded first.
	/// </summary>
	public static World_Monster_SubDlg Mon1;

	public static World_Monster_SubDlg Mon2;

	public static World_Main_Dlg m_cdlgWorld;

	/// <summary>
	/// Set by set_Move. While it is true, CreateDummyResouce does not rebuild the four troop forms.
	/// </summary>
	public static bool m_bIsMoveOK;

	/// <summary>
	/// set_Move sets this to three seconds in ticks and Clear zeroes it; this class never reads it.
	/// </summary>
	public static long m_lWaitTime;

	/// <summary>
	/// Only Clear touches this here, resetting it to false.
	/// </summary>
	public static bool m_bIsBattleOK;

	/// <summary>
	/// Holds the looping clip object made by OnAudioDownload; Clear and Set_Battle_End destroy it.
	/// </summary>
	public GameObject audioGameObject;

	/// <summary>
	/// Closes each troop form and the world dialog that is still referenced, then zeroes the
	/// general kinds, flags and wait time. The monster subdialogs are only dropped, not closed.
	/// m_bEffectShow and the effect objects are not part of this reset.
	/// </summary>
	public void Clear()
	{
		if (m_cDlg_1 != null)
		{
			m_cDlg_1.Close();
			m_cDlg_1 = null;
		}
		if (m_cDlg_2 != null)
		{
			m_cDlg_2.Close();
			m_cDlg_2 = null;
		}
		if (m_cDlg_3 != null)
		{
			m_cDlg_3.Close();
			m_cDlg_3 = null;
		}
		if (m_cDlg_4 != null)
		{
			m_cDlg_4.Close();
			m_cDlg_4 = null;
		}
		if (m_cdlgWorld != null)
		{
			m_cdlgWorld.Close();
			m_cdlgWorld = null;
		}
		GeneralKind_1 = 0;
		GeneralKind_2 = 0;
		Mon1 = null;
		Mon2 = null;
		m_bIsMoveOK = false;
		m_lWaitTime = 0L;
		m_bIsBattleOK = false;
		if (audioGameObject != null)
		{
			UnityEngine.Object.Destroy(audioGameObject);
		}
	}

	/// <summary>
	/// Returns at once on null. Otherwise it stores the dialog for every Create_* method, places
	/// the castle, monsters, troops and decoration in that order, and finally moves the view.
	/// </summary>
	public void CreateDummyResouce(World_Main_Dlg dlgWorld)
	{
		if (dlgWorld == null)
		{
			return;
		}
		m_cdlgWorld = dlgWorld;
		Create_Dummy_Castle();
		Create_Dummy_Monster_1();
		Create_Dummy_Monster_2();
		// After set_Move has run, the troops are not recreated at their starting cells, so the
		// m_cDlg fields keep the forms that were moved.
		if (!m_bIsMoveOK)
		{
			Create_Dummy_Soldier_1();
			Create_Dummy_Soldier_2();
			Create_Dummy_Soldier_3();
			Create_Dummy_Soldier_4();
		}
		Create_Deco();
		// The view is moved after all units are placed, using fixed client-space coordinates.
		m_cdlgWorld.move_view(38786f, 11468f);
	}

	/// <summary>
	/// Places one other-user castle subdialog at server cell (383,114), with the label text from
	/// key "2118", an empty guild name and building level 1.
	/// </summary>
	public void Create_Dummy_Castle()
	{
		// A null result means no castle subdialog was available, and the method stops before
		// UseOn.
		World_User_SubDlg castleDlg = m_cdlgWorld._get_new_subdlg_other_user(0L);
		if (castleDlg == null)
		{
			return;
		}
		castleDlg.UseOn();
		string bundlePath = NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(1, NrTSingleton<SeasonManager>.Instance.GetSeason());
		if (bundlePath == string.Empty)
		{
			bundlePath = NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(1, NrTSingleton<SeasonManager>.Instance.GetSeason());
		}
		bundlePath = string.Format("{0}{1}{2}", bundlePath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		castleDlg.La_GuildName.text = string.Empty;
		castleDlg.SetUserName(NrTSingleton<TableText>.Instance.GetTextByInterface("2118"), -1, -1L);
		castleDlg.SetBuildingLevelPanel(1);
		// Server cells are converted to client positions before SetPos; the same converter places
		// every unit in this class.
		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(383, 114);
		castleDlg.SetPos(pos);
	}

	/// <summary>
	/// Sets up monster 6003 at server cell (386,113) with unitId 1. If the subdialog is already in
	/// use, Mon1 keeps that subdialog unchanged and the method returns early.
	/// </summary>
	public void Create_Dummy_Monster_1()
	{
		Mon1 = m_cdlgWorld._get_new_subdlg_monster(0L);
		if (Mon1 == null)
		{
			return;
		}
		// Leaves a subdialog that is already marked in use untouched, but Mon1 still points at it.
		if (Mon1.IsUse)
		{
			return;
		}
		WORLD_MONSTER data = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(6003L);
		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(386, 113);
		// Missing table data returns before UseOn, so the subdialog is not claimed.
		if (data == null)
		{
			return;
		}
		Mon1.UseOn();
		// An empty or "0" imagepath_TK2D means no tk2d sprite; only the else branch calls
		// SetMonsterImage.
		if (string.IsNullOrEmpty(data.imagepath_TK2D) || data.imagepath_TK2D.Equals("0"))
		{
			string bundlePath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetBundlePath(data.MonsterUnique, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		}
		else
		{
			tk2dManager.eTK2D_TYPE typeName = NrTSingleton<tk2dManager>.Instance.GetTypeName(data.imagepath_TK2D);
			CELL_POS spritePos = new CELL_POS();
			// The sprite position is the client-scaled pos cast to int, not the server cell
			// (386,113).
			spritePos.m_iPosX = (int)pos.x;
			spritePos.m_iPosY = (int)pos.y;
			Mon1.SetMonsterImage(spritePos, typeName, tk2dManager.Tk2dObject.eState.idle);
		}
		// A missing CHARKIND_INFO returns after UseOn, so the monster is claimed but never
		// positioned or given its labels.
		CHARKIND_INFO monsterKindInfo = NrTSingleton<NrTableWorldMonster_Manager>.Instance.Get_CHARKIND_INFO(6003L);
		if (monsterKindInfo == null)
		{
			return;
		}
		string monsterName = string.Empty;
		// Fills monsterName from text template "265" with MonLV = 30 and MonName set to the kind's
		// name. Both name labels are then hidden.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref monsterName, NrTSingleton<TableText>.Instance.GetTextByInterface("265"), "MonLV", 30, "MonName", monsterKindInfo.GetName());
		Mon1.La_MonsterName.gameObject.SetActive(false);
		Mon1.DT_MonsterName.gameObject.SetActive(false);
		// Distinct unit ids keep the two staged monsters apart: 1 here, 2 for Mon2.
		Mon1.unitId = 1L;
		Mon1.SetPos(pos);
	}

	/// <summary>
	/// Same flow as Create_Dummy_Monster_1, but for monster 6006 at server cell (386,116), with
	/// unitId 2 stored in Mon2.
	/// </summary>
	public void Create_Dummy_Monster_2()
	{
		Mon2 = m_cdlgWorld._get_new_subdlg_monster(0L);
		if (Mon2 == null)
		{
			return;
		}
		if (Mon2.IsUse)
		{
			return;
		}
		WORLD_MONSTER data = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(6006L);
		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(386, 116);
		if (data == null)
		{
			return;
		}
		Mon2.UseOn();
		if (string.IsNullOrEmpty(data.imagepath_TK2D) || data.imagepath_TK2D.Equals("0"))
		{
			string bundlePath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetBundlePath(data.MonsterUnique, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		}
		else
		{
			tk2dManager.eTK2D_TYPE typeName = NrTSingleton<tk2dManager>.Instance.GetTypeName(data.imagepath_TK2D);
			CELL_POS spritePos = new CELL_POS();
			spritePos.m_iPosX = (int)pos.x;
			spritePos.m_iPosY = (int)pos.y;
			Mon2.SetMonsterImage(spritePos, typeName, tk2dManager.Tk2dObject.eState.idle);
		}
		CHARKIND_INFO monsterKindInfo = NrTSingleton<NrTableWorldMonster_Manager>.Instance.Get_CHARKIND_INFO(6006L);
		if (monsterKindInfo == null)
		{
			return;
		}
		string monsterName = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref monsterName, NrTSingleton<TableText>.Instance.GetTextByInterface("265"), "MonLV", 30, "MonName", monsterKindInfo.GetName());
		Mon2.La_MonsterName.gameObject.SetActive(false);
		Mon2.DT_MonsterName.gameObject.SetActive(false);
		Mon2.unitId = 2L;
		Mon2.SetPos(pos);
	}

	/// <summary>
	/// Places monster 6010 at server cell (385,116). Unlike the other two, it has no IsUse check,
	/// keeps the subdialog only in a local, and shows the parsed name instead of hiding it.
	/// </summary>
	public void Create_Dummy_Monster_3()
	{
		World_Monster_SubDlg monsterDlg = m_cdlgWorld._get_new_subdlg_monster(0L);
		if (monsterDlg == null)
		{
			return;
		}
		WORLD_MONSTER data = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(6010L);
		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(385, 116);
		if (data == null)
		{
			return;
		}
		monsterDlg.UseOn();
		if (string.IsNullOrEmpty(data.imagepath_TK2D) || data.imagepath_TK2D.Equals("0"))
		{
			string bundlePath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetBundlePath(data.MonsterUnique, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		}
		else
		{
			tk2dManager.eTK2D_TYPE typeName = NrTSingleton<tk2dManager>.Instance.GetTypeName(data.imagepath_TK2D);
			CELL_POS spritePos = new CELL_POS();
			spritePos.m_iPosX = (int)pos.x;
			spritePos.m_iPosY = (int)pos.y;
			monsterDlg.SetMonsterImage(spritePos, typeName, tk2dManager.Tk2dObject.eState.idle);
		}
		CHARKIND_INFO monsterKindInfo = NrTSingleton<NrTableWorldMonster_Manager>.Instance.Get_CHARKIND_INFO(6010L);
		if (monsterKindInfo == null)
		{
			return;
		}
		string monsterName = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref monsterName, NrTSingleton<TableText>.Instance.GetTextByInterface("265"), "MonLV", 30, "MonName", monsterKindInfo.GetName());
		// The label gets the template-"265" text built with level 30 and the kind's name.
		monsterDlg.La_MonsterName.text = monsterName;
		monsterDlg.SetPos(pos);
	}

	/// <summary>
	/// Loads troop form 0 and, only if it is not yet created, attaches its panel to the world UI.
	/// It then marches the troop from cell (390,112) to (387,114) with general kind 0.
	/// </summary>
	public void Create_Dummy_Soldier_1()
	{
		m_cDlg_1 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_0) as Tutorial_Troop_Dlg);
		// A form that reports m_bIsCreate is reused as is, with no reparenting and no new battle
		// info.
		if (!m_cDlg_1.m_bIsCreate)
		{
			((Component)m_cDlg_1.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
			((Component)m_cDlg_1.InteractivePanel).transform.localScale = Vector3.one;
			m_cDlg_1.SetLocationZ(-2.2f);
			// The request only carries battle_info; it is passed to Set_Dlg and not sent anywhere
			// in this method.
			GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
			warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
			warReq.battle_info.target_id = 999L;
			warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
			warReq.battle_info.to_pos.m_iPosX = 387;
			warReq.battle_info.to_pos.m_iPosY = 114;
			warReq.battle_info.state = 2;
			warReq.battle_info.war_id = 999L;
			warReq.battle_info.gid = 0L;
			warReq.battle_info.from_pos.m_iPosX = 390;
			warReq.battle_info.from_pos.m_iPosY = 112;
			warReq.battle_info.start_time = Plugin_Common.GetCurTime();
			// Arrival is set 10 units of GetCurTime's clock after the start.
			warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
			// March counts in slots 1-4 are 2, 2, 3 and 1; slot 0 is left at its default.
			warReq.battle_info.march_solnum[1] = 2;
			warReq.battle_info.march_solnum[2] = 2;
			warReq.battle_info.march_solnum[3] = 3;
			warReq.battle_info.march_solnum[4] = 1;
			m_cDlg_1.Set_Dlg(0, warReq.battle_info);
			m_cDlg_1.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10.2f, 1f, 5f);
		}
	}

	/// <summary>
	/// Same as troop 1, but uses form 1, starts at (390,113) and carries GeneralKind_1. Its soldier
	/// slots 0-2 hold kinds 9, 209 and 308 with 100000 each.
	/// </summary>
	public void Create_Dummy_Soldier_2()
	{
		m_cDlg_2 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_1) as Tutorial_Troop_Dlg);
		if (!m_cDlg_2.m_bIsCreate)
		{
			((Component)m_cDlg_2.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
			((Component)m_cDlg_2.InteractivePanel).transform.localScale = Vector3.one;
			m_cDlg_2.SetLocationZ(-2.2f);
			GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
			warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
			warReq.battle_info.target_id = 999L;
			warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
			warReq.battle_info.to_pos.m_iPosX = 387;
			warReq.battle_info.to_pos.m_iPosY = 114;
			warReq.battle_info.state = 2;
			warReq.battle_info.war_id = 999L;
			warReq.battle_info.gid = 0L;
			warReq.battle_info.from_pos.m_iPosX = 390;
			warReq.battle_info.from_pos.m_iPosY = 113;
			warReq.battle_info.start_time = Plugin_Common.GetCurTime();
			warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
			warReq.battle_info.soldiers[0].solkind = 9;
			warReq.battle_info.soldiers[0].solnum = 100000;
			warReq.battle_info.soldiers[1].solkind = 209;
			warReq.battle_info.soldiers[1].solnum = 100000;
			warReq.battle_info.soldiers[2].solkind = 308;
			warReq.battle_info.soldiers[2].solnum = 100000;
			warReq.battle_info.march_solnum[1] = 2;
			warReq.battle_info.march_solnum[2] = 2;
			warReq.battle_info.march_solnum[3] = 3;
			warReq.battle_info.march_solnum[4] = 1;
			m_cDlg_2.Set_Dlg(GeneralKind_1, warReq.battle_info);
			m_cDlg_2.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10.2f, 1f, 5f);
		}
	}

	/// <summary>
	/// Same as troop 1, but uses form 2, starts at (390,114) and passes -10 instead of -10.2 as
	/// SetPosition's third argument.
	/// </summary>
	public void Create_Dummy_Soldier_3()
	{
		m_cDlg_3 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_2) as Tutorial_Troop_Dlg);
		if (!m_cDlg_3.m_bIsCreate)
		{
			((Component)m_cDlg_3.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
			((Component)m_cDlg_3.InteractivePanel).transform.localScale = Vector3.one;
			m_cDlg_3.SetLocationZ(-2.2f);
			GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
			warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
			warReq.battle_info.target_id = 999L;
			warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
			warReq.battle_info.to_pos.m_iPosX = 387;
			warReq.battle_info.to_pos.m_iPosY = 114;
			warReq.battle_info.state = 2;
			warReq.battle_info.war_id = 999L;
			warReq.battle_info.gid = 0L;
			warReq.battle_info.from_pos.m_iPosX = 390;
			warReq.battle_info.from_pos.m_iPosY = 114;
			warReq.battle_info.start_time = Plugin_Common.GetCurTime();
			warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
			warReq.battle_info.march_solnum[1] = 2;
			warReq.battle_info.march_solnum[2] = 2;
			warReq.battle_info.march_solnum[3] = 3;
			warReq.battle_info.march_solnum[4] = 1;
			m_cDlg_3.Set_Dlg(0, warReq.battle_info);
			m_cDlg_3.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10f, 1f, 5f);
		}
	}

	/// <summary>
	/// Same as troop 1, but uses form 3 and GeneralKind_2 and starts farther out at (397,117).
	/// Set_AddSoldier_Move later moves this troop.
	/// </summary>
	public void Create_Dummy_Soldier_4()
	{
		m_cDlg_4 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_3) as Tutorial_Troop_Dlg);
		if (!m_cDlg_4.m_bIsCreate)
		{
			((Component)m_cDlg_4.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
			((Component)m_cDlg_4.InteractivePanel).transform.localScale = Vector3.one;
			m_cDlg_4.SetLocationZ(-2.2f);
			GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
			warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
			warReq.battle_info.target_id = 999L;
			warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
			warReq.battle_info.to_pos.m_iPosX = 387;
			warReq.battle_info.to_pos.m_iPosY = 114;
			warReq.battle_info.state = 2;
			warReq.battle_info.war_id = 999L;
			warReq.battle_info.gid = 0L;
			warReq.battle_info.from_pos.m_iPosX = 397;
			warReq.battle_info.from_pos.m_iPosY = 117;
			warReq.battle_info.start_time = Plugin_Common.GetCurTime();
			warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
			warReq.battle_info.march_solnum[1] = 2;
			warReq.battle_info.march_solnum[2] = 2;
			warReq.battle_info.march_solnum[3] = 3;
			warReq.battle_info.march_solnum[4] = 1;
			m_cDlg_4.Set_Dlg(GeneralKind_2, warReq.battle_info);
			m_cDlg_4.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10.5f, 1f, 5f);
		}
	}

	/// <summary>
	/// Claims five deco subdialogs (mountains) and four resource subdialogs (rice tiles) and places
	/// each at a fixed server cell. The first null subdialog ends the method, so every later piece
	/// is skipped.
	/// </summary>
	public void Create_Deco()
	{
		World_Deco_SubDlg mountain1 = null;
		World_Deco_SubDlg mountain2 = null;
		World_Deco_SubDlg mountain3 = null;
		World_Deco_SubDlg mountain4 = null;
		World_Deco_SubDlg mountain5 = null;
		World_Resource_SubDlg riceTile1 = null;
		World_Resource_SubDlg riceTile2 = null;
		World_Resource_SubDlg riceTile3 = null;
		World_Resource_SubDlg riceTile4 = null;
		mountain1 = m_cdlgWorld._get_new_subdlg_deco(0L);
		if (mountain1 == null)
		{
			return;
		}
		mountain1.UseOn();
		// bundleName is rebuilt for each piece as path + platform postfix + asset extension.
		string bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldMountain2_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(384, 111);
		mountain1.SetPos(pos);
		mountain2 = m_cdlgWorld._get_new_subdlg_deco(0L);
		if (mountain2 == null)
		{
			return;
		}
		mountain2.UseOn();
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldMountain1_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		// mountain2 is the only piece whose bundle is loaded here, into its DT_Deco.
		BundleLoadManager.Load(mountain2.DT_Deco, bundleName);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(381, 112);
		mountain2.SetPos(pos);
		mountain3 = m_cdlgWorld._get_new_subdlg_deco(0L);
		if (mountain3 == null)
		{
			return;
		}
		mountain3.UseOn();
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldMountain3_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(380, 114);
		mountain3.SetPos(pos);
		mountain4 = m_cdlgWorld._get_new_subdlg_deco(0L);
		if (mountain4 == null)
		{
			return;
		}
		mountain4.UseOn();
		// mountain4, mountain5 and riceTile4 get a Z of -5, unlike the other pieces.
		mountain4.SetPosZ(-5f);
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldMountain3_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(393, 111);
		mountain4.SetPos(pos);
		mountain5 = m_cdlgWorld._get_new_subdlg_deco(0L);
		if (mountain5 == null)
		{
			return;
		}
		mountain5.UseOn();
		mountain5.SetPosZ(-5f);
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldMountain2_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(390, 118);
		mountain5.SetPos(pos);
		riceTile1 = m_cdlgWorld._get_new_subdlg_resource(0L);
		if (riceTile1 == null)
		{
			return;
		}
		riceTile1.UseOn();
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldRice_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		// Each rice tile hides its resource-name label, its drawn name and its user name, so only
		// the tile itself shows.
		riceTile1.La_ResourceName.gameObject.SetActive(false);
		riceTile1.DT_ResourceName.gameObject.SetActive(false);
		riceTile1.UserName_Visible(false);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(383, 111);
		riceTile1.SetPos(pos);
		riceTile2 = m_cdlgWorld._get_new_subdlg_resource(0L);
		if (riceTile2 == null)
		{
			return;
		}
		riceTile2.UseOn();
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldRice_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		riceTile2.La_ResourceName.gameObject.SetActive(false);
		riceTile2.DT_ResourceName.gameObject.SetActive(false);
		riceTile2.UserName_Visible(false);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(382, 117);
		riceTile2.SetPos(pos);
		riceTile3 = m_cdlgWorld._get_new_subdlg_resource(0L);
		if (riceTile3 == null)
		{
			return;
		}
		riceTile3.UseOn();
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldRice_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		riceTile3.La_ResourceName.gameObject.SetActive(false);
		riceTile3.DT_ResourceName.gameObject.SetActive(false);
		riceTile3.UserName_Visible(false);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(384, 118);
		riceTile3.SetPos(pos);
		riceTile4 = m_cdlgWorld._get_new_subdlg_resource(0L);
		if (riceTile4 == null)
		{
			return;
		}
		riceTile4.UseOn();
		riceTile4.SetPosZ(-5f);
		bundleName = string.Format("{0}{1}{2}", "bundle/World/WorldRice_256_0", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		riceTile4.La_ResourceName.gameObject.SetActive(false);
		riceTile4.DT_ResourceName.gameObject.SetActive(false);
		riceTile4.UserName_Visible(false);
		pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(391, 111);
		riceTile4.SetPos(pos);
	}

	/// <summary>
	/// Download callback: it logs a warning when mainAsset is null. Otherwise it applies the
	/// texture when obj is a DrawTexture and marks the item for immediate unload.
	/// </summary>
	private void _OnImageProcess(IDownloadedItem wItem, object obj)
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
			texture2D = (wItem.mainAsset as Texture2D);
			DrawTexture drawTexture = obj as DrawTexture;
			if (drawTexture != null)
			{
				drawTexture.SetTexture(texture2D);
			}
			wItem.unloadImmediate = true;
		}
	}

	/// <summary>
	/// Moves troop 4 to cell (391,117) and plays the TUTORIAL-1 clip as soon as it downloads;
	/// m_cDlg_4 must already exist.
	/// </summary>
	public void Set_AddSoldier_Move()
	{
		CELL_POS cell = new CELL_POS();
		cell.m_iPosX = 391;
		cell.m_iPosY = 117;
		m_cDlg_4.Set_Move(cell);
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "TUTORIAL-1", new PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	/// <summary>
	/// Sends the four troops to column 388, rows 114, 115, 117 and 118, and starts a three-second
	/// wait. The flag is set first, so a later CreateDummyResouce will not rebuild the troops.
	/// </summary>
	public void set_Move()
	{
		m_bIsMoveOK = true;
		CELL_POS troop1Cell = new CELL_POS();
		troop1Cell.m_iPosX = 388;
		troop1Cell.m_iPosY = 114;
		m_cDlg_1.Set_Move(troop1Cell);
		CELL_POS troop2Cell = new CELL_POS();
		troop2Cell.m_iPosX = 388;
		troop2Cell.m_iPosY = 115;
		m_cDlg_2.Set_Move(troop2Cell);
		CELL_POS troop3Cell = new CELL_POS();
		troop3Cell.m_iPosX = 388;
		troop3Cell.m_iPosY = 117;
		m_cDlg_3.Set_Move(troop3Cell);
		CELL_POS troop4Cell = new CELL_POS();
		troop4Cell.m_iPosX = 388;
		troop4Cell.m_iPosY = 118;
		m_cDlg_4.Set_Move(troop4Cell);
		// For example, 3L seconds becomes the matching tick count through LossSecond_To_Ticks.
		m_lWaitTime = Plugin_Common.LossSecond_To_Ticks(3L);
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "TUTORIAL-2", new PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "TUTORIAL-6", new PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "TUTORIAL-7", new PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	/// <summary>
	/// Switches both monsters to the attack state facing SouthEast, turns troops 1 and 3 South and
	/// puts troops 1-4 into battle with indices 1-4. It then starts the bullet effects.
	/// </summary>
	public void Set_Battle()
	{
		Mon1.SetMonsterState(tk2dManager.Tk2dObject.eState.attack, true, tk2dManager.Tk2dObject.eDirection.SouthEast);
		Mon2.SetMonsterState(tk2dManager.Tk2dObject.eState.attack, true, tk2dManager.Tk2dObject.eDirection.SouthEast);
		m_cDlg_1.Set_Direction(tk2dManager.Tk2dObject.eDirection.South);
		m_cDlg_1.Set_Battle(1);
		m_cDlg_2.Set_Battle(2);
		m_cDlg_3.Set_Direction(tk2dManager.Tk2dObject.eDirection.South);
		m_cDlg_3.Set_Battle(3);
		m_cDlg_4.Set_Battle(4);
		Show_Effect();
		// This clip goes through OnAudioDownload rather than immediate play, so its object is kept
		// in audioGameObject and Set_Battle_End can stop it.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "WAR-AMB", new PostProcPerItem(OnAudioDownload));
	}

	/// <summary>
	/// Name of the control whose position anchors the bullet effects; PrepareFormInfo strips CR and
	/// LF from it before the lookup.
	/// </summary>
	private string _parserName = "Location_ScreenEffect";

	/// <summary>
	/// Each effect kind string serves both as the effect key and as the name of its GameObject.
	/// </summary>
	private string _effectKind1 = "fx_tuto_bullet01";

	private string _effectKind2 = "fx_tuto_bullet02";

	/// <summary>
	/// Latch that lets Show_Effect create the effects only once; nothing in this class sets it back
	/// to false.
	/// </summary>
	private bool m_bEffectShow;

	private EzForm _OpenForm;

	/// <summary>
	/// World position of the anchor control, with z forced to 1400.
	/// </summary>
	private Vector3 _effectWorldPos;

	private GameObject _worldEffectRootObj;

	private GameObject _playEffect1;

	private GameObject _playEffect2;

	private BaseEffect _createdEffect1;

	private BaseEffect _createdEffect2;

	/// <summary>
	/// CreateEffect runs whatever PrepareFormInfo returns, so if the lookup fails the effects use
	/// the last stored _effectWorldPos, which is Vector3.zero on first use.
	/// </summary>
	public void Show_Effect()
	{
		if (!m_bEffectShow)
		{
			PrepareFormInfo();
			CreateWorldEffectRoot();
			CreateEffect();
			m_bEffectShow = true;
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "TUTORIAL-BULLET", new PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		}
	}

	/// <summary>
	/// Stops the battle audio, removes the effects, plays the monster death animation and
	/// TUTORIAL-5, then deletes the four troop forms.
	/// </summary>
	public void Set_Battle_End()
	{
		if (audioGameObject != null)
		{
			UnityEngine.Object.Destroy(audioGameObject);
		}
		DeleteEffect();
		Mon1.SetMonsterState(tk2dManager.Tk2dObject.eState.die, true, tk2dManager.Tk2dObject.eDirection.SouthEast);
		Mon2.SetMonsterState(tk2dManager.Tk2dObject.eState.die, true, tk2dManager.Tk2dObject.eDirection.SouthEast);
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "TUTORIAL-5", new PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		m_cDlg_1.Set_Delete();
		m_cDlg_2.Set_Delete();
		m_cDlg_3.Set_Delete();
		m_cDlg_4.Set_Delete();
		// The Reset_Soldier calls reload the forms after Set_Delete. The new troops start along x
		// = 387 close to the target (387,114) instead of at their original far cells.
		Reset_Soldier_1();
		Reset_Soldier_2();
		Reset_Soldier_3();
		Reset_Soldier_4();
	}

	/// <summary>
	/// Like Create_Dummy_Soldier_1, but without the m_bIsCreate guard and starting at (387,112).
	/// </summary>
	private void Reset_Soldier_1()
	{
		m_cDlg_1 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_0) as Tutorial_Troop_Dlg);
		((Component)m_cDlg_1.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
		((Component)m_cDlg_1.InteractivePanel).transform.localScale = Vector3.one;
		m_cDlg_1.SetLocationZ(-2.2f);
		GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
		warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		warReq.battle_info.target_id = 999L;
		warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
		warReq.battle_info.to_pos.m_iPosX = 387;
		warReq.battle_info.to_pos.m_iPosY = 114;
		warReq.battle_info.state = 2;
		warReq.battle_info.war_id = 999L;
		warReq.battle_info.gid = 0L;
		warReq.battle_info.from_pos.m_iPosX = 387;
		warReq.battle_info.from_pos.m_iPosY = 112;
		warReq.battle_info.start_time = Plugin_Common.GetCurTime();
		warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
		warReq.battle_info.march_solnum[1] = 2;
		warReq.battle_info.march_solnum[2] = 2;
		warReq.battle_info.march_solnum[3] = 3;
		warReq.battle_info.march_solnum[4] = 1;
		m_cDlg_1.Set_Dlg(0, warReq.battle_info);
		m_cDlg_1.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10.2f, 1f, 5f);
	}

	/// <summary>
	/// Like Create_Dummy_Soldier_2, with the same soldiers and GeneralKind_1, but without the guard
	/// and starting at (387,113).
	/// </summary>
	private void Reset_Soldier_2()
	{
		m_cDlg_2 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_1) as Tutorial_Troop_Dlg);
		((Component)m_cDlg_2.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
		((Component)m_cDlg_2.InteractivePanel).transform.localScale = Vector3.one;
		m_cDlg_2.SetLocationZ(-2.2f);
		GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
		warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		warReq.battle_info.target_id = 999L;
		warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
		warReq.battle_info.to_pos.m_iPosX = 387;
		warReq.battle_info.to_pos.m_iPosY = 114;
		warReq.battle_info.state = 2;
		warReq.battle_info.war_id = 999L;
		warReq.battle_info.gid = 0L;
		warReq.battle_info.from_pos.m_iPosX = 387;
		warReq.battle_info.from_pos.m_iPosY = 113;
		warReq.battle_info.start_time = Plugin_Common.GetCurTime();
		warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
		warReq.battle_info.soldiers[0].solkind = 9;
		warReq.battle_info.soldiers[0].solnum = 100000;
		warReq.battle_info.soldiers[1].solkind = 209;
		warReq.battle_info.soldiers[1].solnum = 100000;
		warReq.battle_info.soldiers[2].solkind = 308;
		warReq.battle_info.soldiers[2].solnum = 100000;
		warReq.battle_info.march_solnum[1] = 2;
		warReq.battle_info.march_solnum[2] = 2;
		warReq.battle_info.march_solnum[3] = 3;
		warReq.battle_info.march_solnum[4] = 1;
		m_cDlg_2.Set_Dlg(GeneralKind_1, warReq.battle_info);
		m_cDlg_2.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10.2f, 1f, 5f);
	}

	/// <summary>
	/// Like Create_Dummy_Soldier_3, but without the guard and starting at (387,115).
	/// </summary>
	private void Reset_Soldier_3()
	{
		m_cDlg_3 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_2) as Tutorial_Troop_Dlg);
		((Component)m_cDlg_3.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
		((Component)m_cDlg_3.InteractivePanel).transform.localScale = Vector3.one;
		m_cDlg_3.SetLocationZ(-2.2f);
		GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
		warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		warReq.battle_info.target_id = 999L;
		warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
		warReq.battle_info.to_pos.m_iPosX = 387;
		warReq.battle_info.to_pos.m_iPosY = 114;
		warReq.battle_info.state = 2;
		warReq.battle_info.war_id = 999L;
		warReq.battle_info.gid = 0L;
		warReq.battle_info.from_pos.m_iPosX = 387;
		warReq.battle_info.from_pos.m_iPosY = 115;
		warReq.battle_info.start_time = Plugin_Common.GetCurTime();
		warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
		warReq.battle_info.march_solnum[1] = 2;
		warReq.battle_info.march_solnum[2] = 2;
		warReq.battle_info.march_solnum[3] = 3;
		warReq.battle_info.march_solnum[4] = 1;
		m_cDlg_3.Set_Dlg(0, warReq.battle_info);
		m_cDlg_3.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10f, 1f, 5f);
	}

	/// <summary>
	/// Like Create_Dummy_Soldier_4, with GeneralKind_2, but without the guard and starting at
	/// (387,116).
	/// </summary>
	private void Reset_Soldier_4()
	{
		m_cDlg_4 = (NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_UNIT_DLG_3) as Tutorial_Troop_Dlg);
		((Component)m_cDlg_4.InteractivePanel).transform.parent = m_cdlgWorld.container.formUI.transform;
		((Component)m_cDlg_4.InteractivePanel).transform.localScale = Vector3.one;
		m_cDlg_4.SetLocationZ(-2.2f);
		GS_WAR_START_REQ warReq = new GS_WAR_START_REQ();
		warReq.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		warReq.battle_info.target_id = 999L;
		warReq.battle_info.war_type = Plugin_Common.get_war_type(0);
		warReq.battle_info.to_pos.m_iPosX = 387;
		warReq.battle_info.to_pos.m_iPosY = 114;
		warReq.battle_info.state = 2;
		warReq.battle_info.war_id = 999L;
		warReq.battle_info.gid = 0L;
		warReq.battle_info.from_pos.m_iPosX = 387;
		warReq.battle_info.from_pos.m_iPosY = 116;
		warReq.battle_info.start_time = Plugin_Common.GetCurTime();
		warReq.battle_info.arrive_time = Plugin_Common.GetCurTime() + 10L;
		warReq.battle_info.march_solnum[1] = 2;
		warReq.battle_info.march_solnum[2] = 2;
		warReq.battle_info.march_solnum[3] = 3;
		warReq.battle_info.march_solnum[4] = 1;
		m_cDlg_4.Set_Dlg(GeneralKind_2, warReq.battle_info);
		m_cDlg_4.SetPosition(warReq.battle_info.to_pos, warReq.battle_info.from_pos, -10.5f, 1f, 5f);
	}

	/// <summary>
	/// Ends the sequence by clearing IsActive, deleting the troop forms and, when the world scene
	/// is current, calling DrawUnits(false) on its main dialog. It then destroys the host. Static
	/// fields are not cleared here; Clear does that.
	/// </summary>
	public void Set_End()
	{
		FistMilitary.isActive = false;
		m_cDlg_1.Set_Delete();
		m_cDlg_2.Set_Delete();
		m_cDlg_3.Set_Delete();
		m_cDlg_4.Set_Delete();
		if (Scene.CurScene == Scene.Type.WORLD)
		{
			World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
			if (worldDlg != null)
			{
				worldDlg.DrawUnits(false);
			}
		}
		// Destroying the host at once makes the next Instance access build a fresh component.
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	/// <summary>
	/// Keeps the downloaded clip as a single looping audio object. A null asset only logs a
	/// warning, and obj is expected to be a TsAudio.RequestData whose baseData configures the clip.
	/// </summary>
	public void OnAudioDownload(IDownloadedItem wItem, object obj)
	{
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", new object[]
			{
				wItem.assetPath
			});
			return;
		}
		TsAudio.RequestData requestData = obj as TsAudio.RequestData;
		AudioClip clipTarget = wItem.mainAsset as AudioClip;
		// Only one such object exists at a time; a later download returns here without setting
		// unloadImmediate.
		if (audioGameObject != null)
		{
			return;
		}
		audioGameObject = TsAudioCreator.CreateGameObjectWithAudio("_Audio: START_COUNT", requestData.baseData, clipTarget, true, true);
		if (audioGameObject != null)
		{
			TsAudioAdapter audioAdapter = audioGameObject.GetComponent<TsAudioAdapter>();
			audioAdapter.Play();
		}
		wItem.unloadImmediate = true;
	}

	/// <summary>
	/// Finds or loads the comment-location form, looks up the anchor control and stores its world
	/// position with z = 1400. Returns false when the form or the control is missing.
	/// </summary>
	private bool PrepareFormInfo()
	{
		// Enum.Parse throws if this name is not a G_ID member.
		G_ID gId = (G_ID)Enum.Parse(typeof(G_ID), "DLG_Tutorial_Comment_Location_Data");
		_OpenForm = NrTSingleton<FormsManager>.Instance.GetForm(gId);
		if (_OpenForm == null)
		{
			_OpenForm = NrTSingleton<FormsManager>.Instance.LoadForm(gId);
		}
		if (_OpenForm == null)
		{
			return false;
		}
		_parserName = _parserName.Replace("\r", string.Empty);
		_parserName = _parserName.Replace("\n", string.Empty);
		IUIObject control = _OpenForm.GetControl(_parserName);
		if (control == null)
		{
			return false;
		}
		_effectWorldPos = control.transform.position;
		_effectWorldPos.x = _effectWorldPos.x;
		_effectWorldPos.y = _effectWorldPos.y;
		_effectWorldPos.z = 1400f;
		return true;
	}

	/// <summary>
	/// Reuses an active object named "WorldEffectRoot" found by GameObject.Find, or creates one, so
	/// that the effects have a parent.
	/// </summary>
	private void CreateWorldEffectRoot()
	{
		_worldEffectRootObj = FindGameObject("WorldEffectRoot");
		if (_worldEffectRootObj != null)
		{
			return;
		}
		_worldEffectRootObj = new GameObject("WorldEffectRoot");
	}

	/// <summary>
	/// Returns the named active GameObject, or logs and returns null.
	/// </summary>
	private GameObject FindGameObject(string name)
	{
		GameObject found = GameObject.Find(name);
		if (found == null)
		{
			Debug.Log("NORMAL,  Behavior_EffectWorld.cs, FindGameObject(), GameObject is Null : " + name);
			return null;
		}
		return found;
	}

	/// <summary>
	/// Creates two GameObjects named after the effect kinds under the root. It asks
	/// BaseEffectManager for each effect at _effectWorldPos with float.PositiveInfinity, then
	/// activates both.
	/// </summary>
	private void CreateEffect()
	{
		_playEffect1 = new GameObject(_effectKind1);
		_playEffect2 = new GameObject(_effectKind2);
		_playEffect1.transform.parent = _worldEffectRootObj.transform;
		_playEffect2.transform.parent = _worldEffectRootObj.transform;
		_createdEffect1 = BaseEffectManager.GetInstance().CreateUnit(_playEffect1, null, _effectKind1, float.PositiveInfinity, _effectWorldPos);
		_createdEffect2 = BaseEffectManager.GetInstance().CreateUnit(_playEffect2, null, _effectKind2, float.PositiveInfinity, _effectWorldPos);
		_playEffect1.SetActive(true);
		_playEffect2.SetActive(true);
	}

	/// <summary>
	/// Needs both effect objects: if either is missing it logs and destroys neither. The
	/// _createdEffect references are left as they are.
	/// </summary>
	private void DeleteEffect()
	{
		if (_playEffect1 == null || _playEffect2 == null)
		{
			Debug.Log("NORMAL, Behavior_EffectWorld.cs, DeleteEffect(), _playEffect is Null");
			return;
		}
		UnityEngine.Object.Destroy(_playEffect1);
		UnityEngine.Object.Destroy(_playEffect2);
	}
}
