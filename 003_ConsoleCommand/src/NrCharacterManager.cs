using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL;
using Teldetec.Framework.Stage;

/// <summary>
/// Keeps the player's account and own character info and every character the client shows,
/// keyed by character ID. ID 1 is the player's own character (the slots of the select screen are
/// IDs 1 to 3). The hero roster lives in the own character's person info; before that character
/// exists it is kept here and handed to it when it is made.
/// </summary>
public class NrCharacterManager : NrTSingleton<NrCharacterManager>
{
	public const int MY_CHAR_ID = 1;

	/// <summary>
	/// Milliseconds between two keep-alive notices to the game server.
	/// </summary>
	private const long KEEPALIVE_INTERVAL = 60000L;

	private NrCharAccountInfo m_kCharAccountInfo;
	private NrMyCharInfo m_kMyCharInfo;
	private NrPersonInfoUser m_kMyPersonInfo;

	private Dictionary<int, NrCharBase> m_kCharList = new Dictionary<int, NrCharBase>();
	private Dictionary<short, NrExtensionStateInfo> m_kExtensionStateInfo = new Dictionary<short, NrExtensionStateInfo>();
	private Dictionary<short, int> m_kTransformationInfo = new Dictionary<short, int>();
	private List<Plugin_Common.Game_Guide> m_kGameGuide = new List<Plugin_Common.Game_Guide>();
	private Dictionary<int, GameObject> m_kPlunderGate = new Dictionary<int, GameObject>();

	private bool m_bCreateMode;
	private eSceneState m_eHeadupState = eSceneState.NORMAL;

	/// <summary>
	/// Highest level among the account's characters; -1 while no list has been received.
	/// </summary>
	public int SHCharListMaxLevel = -1;

	/// <summary>
	/// Unique of the NPC or monster nearest to the own character, 0 when none is near.
	/// </summary>
	public short I16MostNearNpcUnique;

	/// <summary>
	/// Distance within which an NPC or monster counts as near the own character.
	/// </summary>
	private const float NEAR_NPC_DISTANCE = 5f;

	/// <summary>
	/// Subscribes Update to the per-frame processor, which drives every character.
	/// </summary>
	private NrCharacterManager()
	{
		m_kCharAccountInfo = new NrCharAccountInfo();
		m_kMyCharInfo = new NrMyCharInfo();
		NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(Update);
	}

	/// <summary>
	/// Runs every character's frame and finds the NPC or monster nearest to the own character.
	/// </summary>
	public void Update()
	{
		foreach (NrCharBase kChar in GetCharEnumeration())
			kChar.Update();

		I16MostNearNpcUnique = 0;
		GameObject myObj = GetMyCharObject();
		if (myObj == null)
			return;
		float fNearest = NEAR_NPC_DISTANCE * NEAR_NPC_DISTANCE;
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			NrCharDefine.eCharKindType eType = kChar.Get_Kind_Type();
			if (eType != NrCharDefine.eCharKindType.NPC && eType != NrCharDefine.eCharKindType.MONSTER)
				continue;
			GameObject charObj = kChar.GetCharObject();
			if (charObj == null || !kChar.IsShow())
				continue;
			Vector3 d = charObj.transform.position - myObj.transform.position;
			float fDist = d.x * d.x + d.z * d.z;
			if (fDist <= fNearest)
			{
				fNearest = fDist;
				I16MostNearNpcUnique = kChar.GetCharUnique();
			}
		}
	}

	public NrCharAccountInfo CharAccountInfo
	{
		get { return m_kCharAccountInfo; }
	}

	public NrMyCharInfo MyCharInfo
	{
		get { return m_kMyCharInfo; }
	}

	/// <summary>
	/// Leaves the world or channel: every character goes and the own info starts again. On a
	/// channel move the follow target is kept.
	/// </summary>
	public void Init(bool a_bChannelMove)
	{
		DeleteCharAll();
		m_kExtensionStateInfo.Clear();
		m_kTransformationInfo.Clear();
		m_kGameGuide.Clear();
		m_kPlunderGate.Clear();
		m_kMyPersonInfo = null;
		I16MostNearNpcUnique = 0;
		m_kMyCharInfo.m_bFollowChannel = a_bChannelMove;
		m_kMyCharInfo.Init();
	}

	public void SetCreateMode(bool a_bCreateMode)
	{
		m_bCreateMode = a_bCreateMode;
	}

	public bool IsCreateMode()
	{
		return m_bCreateMode;
	}

	#region Scene
	public bool Is_Territory()
	{
		return Scene.IsCurScene(Scene.Type.TERRITORY);
	}

	public bool IsGameBattle()
	{
		return Scene.IsCurScene(Scene.Type.BATTLE);
	}

	/// <summary>
	/// The scenes where the own character plays: world, territory, dungeon, field and battle.
	/// </summary>
	public bool IsGameWorld()
	{
		return Scene.IsCurScene(Scene.Type.WORLD) || Scene.IsCurScene(Scene.Type.TERRITORY) || Scene.IsCurScene(Scene.Type.DUNGEON)
			|| Scene.IsCurScene(Scene.Type.FIELD) || Scene.IsCurScene(Scene.Type.BATTLE);
	}
	#endregion

	#region Characters
	public IEnumerable<NrCharBase> GetCharEnumeration()
	{
		return new List<NrCharBase>(m_kCharList.Values);
	}

	public NrCharBase GetChar()
	{
		return GetChar(MY_CHAR_ID);
	}

	public NrCharBase GetChar(int a_nCharID)
	{
		NrCharBase kChar;
		if (m_kCharList.TryGetValue(a_nCharID, out kChar))
			return kChar;
		return null;
	}

	public NrCharBase GetChar(long a_lCharID)
	{
		return GetChar((int)a_lCharID);
	}

	public NrCharBase GetCharByCharUnique(short a_i16CharUnique)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			if (kChar.GetCharUnique() == a_i16CharUnique)
				return kChar;
		}
		return null;
	}

	public NrCharBase GetCharByCID(long a_lCID)
	{
		if (a_lCID == 0L)
			return null;
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			if (kChar.GetCharID() == a_lCID)
				return kChar;
		}
		return null;
	}

	public NrCharBase GetCharByCharKind(int a_nCharKind)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			if (kChar.GetCharKind() == a_nCharKind)
				return kChar;
		}
		return null;
	}

	/// <summary>
	/// Returns -1 when no character has the unique.
	/// </summary>
	public int FindCharIDByCharUnique(short a_i16CharUnique)
	{
		NrCharBase kChar = GetCharByCharUnique(a_i16CharUnique);
		if (kChar == null)
			return -1;
		return kChar.GetID();
	}

	/// <summary>
	/// The lowest free ID after the own character's.
	/// </summary>
	private int NewCharID()
	{
		int nID = MY_CHAR_ID + 1;
		while (m_kCharList.ContainsKey(nID))
			nID++;
		return nID;
	}

	/// <summary>
	/// The class a kind is shown with: lords (kinds below 20) are users, "npc" kinds NPCs,
	/// "object" kinds objects, "monster" kinds monsters and every other kind a general.
	/// </summary>
	private static NrCharBase NewCharObject(int a_nCharKind)
	{
		if (a_nCharKind < 20)
			return new NrCharUser();
		CHARKIND_INFO info = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(a_nCharKind);
		string strATB = (info != null && info.ATB != null) ? info.ATB.ToLower() : string.Empty;
		if (strATB.Contains("npc"))
			return new NrCharNPC();
		if (strATB.Contains("object"))
			return new NrCharObject();
		if (strATB.Contains("monster"))
			return new NrCharMonster();
		return new NrCharGeneral();
	}

	/// <summary>
	/// Makes a character under the ID given and registers it. The own character keeps the
	/// person info the manager holds for it.
	/// </summary>
	private NrCharBase MakeChar(int a_nCharID, short a_i16CharUnique, int a_nCharKind, NrPersonInfoUser a_kPersonInfo)
	{
		NrCharBase kChar = NewCharObject(a_nCharKind);
		if (a_kPersonInfo == null)
		{
			a_kPersonInfo = (a_nCharID == MY_CHAR_ID) ? GetMyPersonInfo() : new NrPersonInfoUser();
		}
		if (a_nCharID == MY_CHAR_ID)
		{
			m_kMyPersonInfo = a_kPersonInfo;
		}
		kChar.SetPersonInfo(a_kPersonInfo);
		kChar.SetCharKindInfo(NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(a_nCharKind));
		kChar.SetID(a_nCharID);
		kChar.SetCharUnique(a_i16CharUnique);
		kChar.GetPartInfo();
		int nTransformKind;
		if (m_kTransformationInfo.TryGetValue(a_i16CharUnique, out nTransformKind) && kChar is NrCharUser)
		{
			((NrCharUser)kChar).SetRepresentCharKind(nTransformKind);
		}
		m_kCharList[a_nCharID] = kChar;
		return kChar;
	}

	/// <summary>
	/// Makes (or updates) a character from the server's record and returns its ID. A character
	/// already shown under the unique is updated in place, or with a_bRemake deleted and made
	/// anew. The record whose CID is the own one becomes character 1.
	/// </summary>
	public int SetChar(NEW_MAKECHAR_INFO a_kMakeCharInfo, bool a_bRemake)
	{
		if (a_kMakeCharInfo == null)
			return 0;

		int nCharID = FindCharIDByCharUnique(a_kMakeCharInfo.CharUnique);
		if (nCharID > 0 && a_bRemake)
		{
			DeleteChar(nCharID);
		}

		NrCharBase kChar = GetChar(nCharID);
		if (kChar == null)
		{
			if (a_kMakeCharInfo.CID != 0L && a_kMakeCharInfo.CID == m_kMyCharInfo.m_CID)
			{
				nCharID = MY_CHAR_ID;
				DeleteChar(MY_CHAR_ID);
			}
			else
			{
				nCharID = NewCharID();
			}
			kChar = MakeChar(nCharID, a_kMakeCharInfo.CharUnique, a_kMakeCharInfo.CharKind, null);
		}

		kChar.SetMakeCharInfo(a_kMakeCharInfo);
		return nCharID;
	}

	/// <summary>
	/// Makes a character from a person info built by the caller (battle characters) and returns
	/// its new ID. The levels of the three difficulties are set when given (0 keeps the person's).
	/// </summary>
	public int SetChar(short a_i16CharUnique, int a_nCharKind, NrPersonInfoUser a_kPersonInfo, short a_i16Level1, short a_i16Level2, short a_i16Level3)
	{
		int nCharID = NewCharID();
		if (a_kPersonInfo != null)
		{
			short[] levels = { a_i16Level1, a_i16Level2, a_i16Level3 };
			for (int i = 0; i < levels.Length && i < a_kPersonInfo.m_DifficultyLevel.Length; i++)
			{
				if (levels[i] > 0)
					a_kPersonInfo.m_DifficultyLevel[i] = levels[i];
			}
		}
		NrCharBase kChar = MakeChar(nCharID, a_i16CharUnique, a_nCharKind, a_kPersonInfo);
		kChar.SetCharKind(a_nCharKind);
		return nCharID;
	}

	/// <summary>
	/// A battle character's record reaches the character shown under the same unique: it is
	/// placed where the battle puts it. Returns its ID, or 0 when none is shown.
	/// </summary>
	public int SetChar(BATTLE_CHAR_INFO a_kBattleCharInfo)
	{
		if (a_kBattleCharInfo == null)
			return 0;
		NrCharBase kChar = GetCharByCharUnique(a_kBattleCharInfo.CharUnique);
		if (kChar == null)
			return 0;
		kChar.SetCharPos(a_kBattleCharInfo.CharPos.x, a_kBattleCharInfo.CharPos.y, a_kBattleCharInfo.CharPos.z);
		return kChar.GetID();
	}

	/// <summary>
	/// Shows one of the account's characters in the select screen under character ID slot + 1
	/// (the ID the select window, the slot flags and the scene's CharPos_Mobile objects go by):
	/// CID, name, country, weapon and body parts from the character list, standing on its
	/// position object.
	/// </summary>
	public NrCharBase SetSelectChar(int a_nSlot, PROTOCOL.WORLD.NEW_CHAR_INFO a_kInfo)
	{
		int nCharID = a_nSlot + 1;
		DeleteChar(nCharID);
		NrPersonInfoUser kPersonInfo = new NrPersonInfoUser();
		kPersonInfo.GetBasicInfo().m_nCID = a_kInfo.CID;
		kPersonInfo.SetCharName(TKString.NEWString(a_kInfo.szCharName));
		kPersonInfo.SetCountry(a_kInfo.Country);
		kPersonInfo.SetWeaponType(a_kInfo.WeaponType);
		kPersonInfo.SetBasePart(a_kInfo.kBasePart);
		NrCharBase kChar = MakeChar(nCharID, 0, a_kInfo.CharKind, kPersonInfo);
		GameObject kPos = GameObject.Find(((NrCharDefine.eCustomCharPos_Mobile)nCharID).ToString());
		if (kPos != null)
			kChar.SetCharPos(kPos.transform.position);
		return kChar;
	}

	public void DeleteChar(int a_nCharID)
	{
		NrCharBase kChar = GetChar(a_nCharID);
		if (kChar == null)
			return;
		m_kCharList.Remove(a_nCharID);
		kChar.Delete();
	}

	public void DeleteChar(NrCharBase a_kChar)
	{
		if (a_kChar == null)
			return;
		foreach (KeyValuePair<int, NrCharBase> pair in m_kCharList)
		{
			if (pair.Value == a_kChar)
			{
				DeleteChar(pair.Key);
				return;
			}
		}
		a_kChar.Delete();
	}

	private void DeleteCharAll()
	{
		foreach (int nCharID in new List<int>(m_kCharList.Keys))
			DeleteChar(nCharID);
	}

	public void DeleteCharAllExceptMyChar()
	{
		foreach (int nCharID in new List<int>(m_kCharList.Keys))
		{
			if (nCharID != MY_CHAR_ID)
				DeleteChar(nCharID);
		}
	}

	/// <summary>
	/// True when a character other than the own one stands within the distance of the position
	/// (on the ground plane).
	/// </summary>
	public bool IsClosedForAllChars(Vector3 a_vPos, float a_fDistance)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			if (kChar.GetID() == MY_CHAR_ID)
				continue;
			GameObject charObj = kChar.GetCharObject();
			if (charObj == null)
				continue;
			Vector3 vPos = charObj.transform.position;
			float dx = vPos.x - a_vPos.x;
			float dz = vPos.z - a_vPos.z;
			if (dx * dx + dz * dz <= a_fDistance * a_fDistance)
				return true;
		}
		return false;
	}

	public GameObject GetMyCharObject()
	{
		return m_kMyCharInfo.GetMyCharObject();
	}

	public void ShowHideAll(bool a_bShow)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
			kChar.SetShowHide3DModel(a_bShow);
	}

	/// <summary>
	/// Shows or hides the characters whose kind carries any of the attributes.
	/// </summary>
	public void ShowHide(bool a_bShow, long[] a_lCharKindATB)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			for (int i = 0; i < a_lCharKindATB.Length; i++)
			{
				if (kChar.IsCharKindATB(a_lCharKindATB[i]))
				{
					kChar.SetShowHide3DModel(a_bShow);
					break;
				}
			}
		}
	}

	public void ShowHideHeadUpEntitys(bool a_bShow)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
			kChar.ShowHideHeadUp(a_bShow);
	}

	public void ShowHideHeadUpEntitys(bool a_bShow, long[] a_lCharKindATB)
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
		{
			for (int i = 0; i < a_lCharKindATB.Length; i++)
			{
				if (kChar.IsCharKindATB(a_lCharKindATB[i]))
				{
					kChar.ShowHideHeadUp(a_bShow);
					break;
				}
			}
		}
	}

	/// <summary>
	/// In a mini direction the head-ups of NPCs and monsters cannot be clicked.
	/// </summary>
	public void SetHeadupState(eSceneState a_eState)
	{
		m_eHeadupState = a_eState;
		foreach (NrCharBase kChar in m_kCharList.Values)
			kChar.SetHeadupClickable(a_eState == eSceneState.NORMAL);
	}

	public eSceneState GetHeadupState()
	{
		return m_eHeadupState;
	}

	public void SyncBillboardRotate()
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
			kChar.SyncBillboardRotate();
	}

	/// <summary>
	/// Redraws the quest marks of the NPCs and monsters.
	/// </summary>
	public void UpdateQuestMobEffect()
	{
		foreach (NrCharBase kChar in m_kCharList.Values)
			kChar.UpdateQuestEffect();
	}

	/// <summary>
	/// A transformation the server sends for a character: applied when it is shown, kept for when
	/// it is made otherwise. Kind 0 ends the transformation.
	/// </summary>
	public void SetBuffTransformationInfo(short a_i16CharUnique, int a_nTransformationCharKind)
	{
		m_kTransformationInfo[a_i16CharUnique] = a_nTransformationCharKind;
		NrCharUser kUser = GetCharByCharUnique(a_i16CharUnique) as NrCharUser;
		if (kUser != null)
			kUser.SetRepresentCharKind_Reserve(a_nTransformationCharKind);
	}

	public void SetExtensionStateInfo(short a_i16CharUnique, int a_iExtensionStateInfo, int a_iCharacterStateAtb)
	{
		NrExtensionStateInfo info = new NrExtensionStateInfo();
		info.m_iExtensionStateInfo = a_iExtensionStateInfo;
		info.m_iCharacterStateAtb = a_iCharacterStateAtb;
		m_kExtensionStateInfo[a_i16CharUnique] = info;
	}

	public NrExtensionStateInfo GetExtensionStateInfo(short a_i16CharUnique)
	{
		NrExtensionStateInfo info;
		if (m_kExtensionStateInfo.TryGetValue(a_i16CharUnique, out info))
			return info;
		return null;
	}

	public void RemoveExtensionStateInfo(short a_i16CharUnique)
	{
		m_kExtensionStateInfo.Remove(a_i16CharUnique);
	}

	/// <summary>
	/// Colour key of a name by the level gap to the player: five or more levels above shows
	/// warning, five or more below shows faded, and between them normal.
	/// </summary>
	public string GetNameColor_DiffLevel(bool a_bMonster, int a_nTargetLevel, int a_nMyLevel)
	{
		int nDiff = a_nTargetLevel - a_nMyLevel;
		if (a_bMonster && nDiff >= 5)
			return "1107";
		if (nDiff <= -5)
			return "1102";
		return "1101";
	}
	#endregion

	#region Plunder gates
	/// <summary>
	/// The gates of a plunder battle are the map's objects named plunder_gate_N, N the start
	/// position they close.
	/// </summary>
	public void create_plunder_gate()
	{
		m_kPlunderGate.Clear();
		for (int nPos = 0; nPos < 10; nPos++)
		{
			GameObject gate = GameObject.Find("plunder_gate_" + nPos);
			if (gate != null)
				m_kPlunderGate[nPos] = gate;
		}
	}

	/// <summary>
	/// Opens (or closes) the gate of a start position by playing its open (close) animation.
	/// </summary>
	public void set_ani_plunder_gate(int a_nStartPos, bool a_bOpen)
	{
		GameObject gate;
		if (!m_kPlunderGate.TryGetValue(a_nStartPos, out gate) || gate == null)
			return;
		Animation ani = gate.GetComponent<Animation>();
		if (ani != null)
			ani.Play(a_bOpen ? "open" : "close");
	}
	#endregion

	#region Own character
	/// <summary>
	/// The own character's person info, or the one kept for it until it is made.
	/// </summary>
	public NrPersonInfoUser GetMyPersonInfo()
	{
		NrCharBase kChar = GetChar(MY_CHAR_ID);
		if (kChar != null && kChar.GetPersonInfo() != null)
			return kChar.GetPersonInfo();
		if (m_kMyPersonInfo == null)
			m_kMyPersonInfo = new NrPersonInfoUser();
		return m_kMyPersonInfo;
	}

	public long GetCharID()
	{
		return m_kMyCharInfo.m_CID;
	}

	public bool IsEqualCID(long a_lCID)
	{
		return a_lCID != 0L && a_lCID == m_kMyCharInfo.m_CID;
	}

	public short GetCharUnique()
	{
		NrCharBase kChar = GetChar(MY_CHAR_ID);
		return (kChar != null) ? kChar.GetCharUnique() : (short)0;
	}

	public int GetCharKind()
	{
		NrCharBase kChar = GetChar(MY_CHAR_ID);
		if (kChar != null)
			return kChar.GetCharKind();
		return GetMyPersonInfo().GetCharKind();
	}

	public string Get_Name()
	{
		return GetMyPersonInfo().GetCharName();
	}

	/// <summary>
	/// The name of the player's general.
	/// </summary>
	public string Get_Name(long a_lGeneralID)
	{
		return GetGeneralName(a_lGeneralID);
	}

	public int GetLevel()
	{
		return GetLevel(GetGeneralID());
	}

	public long Get_Money()
	{
		return m_kMyCharInfo.m_Money;
	}

	public string Get_Money_String()
	{
		return Plugin_Common.Number_Format(Get_Money());
	}

	public bool Is_Money(long a_lMoney)
	{
		return Get_Money() >= a_lMoney;
	}

	public bool Is_Level_Min(int a_nLevel)
	{
		return GetLevel() >= a_nLevel;
	}

	/// <summary>
	/// True while the tutorial mode the tutorial behaviours switch is on.
	/// </summary>
	public bool IsRunTutorialMyCharacter()
	{
		return TUTORIAL_MODE.onTutorial;
	}

	public int GetBasePartData(eCHAR_BASEPART a_ePart)
	{
		return GetMyPersonInfo().GetBasePartData(a_ePart);
	}

	/// <summary>
	/// The base part of the character of a kind: a shown character of that kind, else the own.
	/// </summary>
	public int GetBasePartData(int a_nCharKind, eCHAR_BASEPART a_ePart)
	{
		NrCharBase kChar = GetCharByCharKind(a_nCharKind);
		if (kChar != null && kChar.GetPersonInfo() != null)
			return kChar.GetPersonInfo().GetBasePartData(a_ePart);
		return GetBasePartData(a_ePart);
	}

	/// <summary>
	/// Tells the server the client is alive, once per interval.
	/// </summary>
	public void SendKeepAlive()
	{
		long lTick = Plugin_Common.GetTick();
		if (lTick - m_kMyCharInfo.m_lKeepAliveTime < KEEPALIVE_INTERVAL)
			return;
		m_kMyCharInfo.m_lKeepAliveTime = lTick;
		PROTOCOL.WORLD.WS_KEEPALIVE_NFY kPacket = new PROTOCOL.WORLD.WS_KEEPALIVE_NFY();
		kPacket.i32TickCount = Environment.TickCount;
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.WS_KEEPALIVE_NFY, kPacket);
	}

	/// <summary>
	/// Debug view of the own character's state.
	/// </summary>
	public void DrawMyCharInfoGUI()
	{
		NrCharBase kChar = GetChar(MY_CHAR_ID);
		string strInfo = string.Format("CID {0} Unique {1} Kind {2} Lv {3} Money {4} Generals {5}",
			GetCharID(), GetCharUnique(), GetCharKind(), GetLevel(), Get_Money(), GetGeneralAllCount());
		if (kChar != null && kChar.GetCharObject() != null)
			strInfo += " Pos " + kChar.GetCharObject().transform.position.ToString();
		GUI.Label(new Rect(10f, 10f, 600f, 24f), strInfo);
	}

	public void Set_Game_Guide(Plugin_Common.Game_Guide a_cGuide)
	{
		if (a_cGuide == null)
			return;
		Remove_Game_Guide(a_cGuide.m_nUnique);
		m_kGameGuide.Add(a_cGuide);
	}

	/// <summary>
	/// The oldest guide not yet shown, or null.
	/// </summary>
	public Plugin_Common.Game_Guide Get_Game_Guide()
	{
		return (m_kGameGuide.Count > 0) ? m_kGameGuide[0] : null;
	}

	public void Remove_Game_Guide(int a_nUnique)
	{
		m_kGameGuide.RemoveAll(guide => guide.m_nUnique == a_nUnique);
	}
	#endregion

	#region Generals
	public long GetGeneralID()
	{
		return GetMyPersonInfo().GetGeneralID();
	}

	/// <summary>
	/// The player's own general.
	/// </summary>
	public NrGeneral GetGeneral()
	{
		return GetMyPersonInfo().GetGeneral();
	}

	public NrGeneral GetGeneral(long a_lGeneralID)
	{
		return GetMyPersonInfo().GetGeneral(a_lGeneralID);
	}

	/// <summary>
	/// A general already held is replaced by the new record.
	/// </summary>
	public void SetGeneral(NrGeneral a_cGeneral)
	{
		if (a_cGeneral == null)
			return;
		NrPersonInfoUser kPerson = GetMyPersonInfo();
		kPerson.Delete_General(a_cGeneral.GetGeneralID());
		kPerson.SetGeneral(a_cGeneral);
	}

	public void ClearGeneral(long a_lGeneralID)
	{
		GetMyPersonInfo().Delete_General(a_lGeneralID);
	}

	public void SetGeneralInfo(long a_lGeneralID, NrGeneral.T_General a_cGeneral)
	{
		GetMyPersonInfo().SetGeneralInfo(a_lGeneralID, a_cGeneral);
	}

	public void SetGeneralSkill(long a_lGeneralID, NrGeneral.T_General_Skill a_cSkill)
	{
		GetMyPersonInfo().SetGeneralSkill(a_lGeneralID, a_cSkill);
	}

	public void SetGeneralStats(long a_lGeneralID, NrGeneral.T_General_Stats a_cStats)
	{
		GetMyPersonInfo().SetGeneralStats(a_lGeneralID, a_cStats);
	}

	public void SetGeneralStat(long a_lGeneralID, NrGeneral.Stat a_cStat)
	{
		GetMyPersonInfo().SetGeneralStat(a_lGeneralID, a_cStat);
	}

	public void SetSubGeneral(long a_lGeneralID, int a_nSlot, long a_lSubGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general != null)
			general.SetSubGeneralID(a_nSlot, a_lSubGeneralID);
	}

	public void Clear_General_Item(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general != null)
			general.ClearItem();
	}

	public bool IsLord(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return general != null && general.IsLord();
	}

	public bool IsActiveGeneral(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return general != null && general.GetActive() == 1;
	}

	public int GetCharKind(long a_lGeneralID)
	{
		return GetMyPersonInfo().GetCharKind(a_lGeneralID);
	}

	public string GetGeneralName(long a_lGeneralID)
	{
		return GetMyPersonInfo().GetGeneralName(a_lGeneralID);
	}

	public int GetLevel(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetLevel() : 0;
	}

	public int GetGrade(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetGrade() : 0;
	}

	public long GetExp(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetExp() : 0L;
	}

	public long GetGradeExp(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetGradeExp() : 0L;
	}

	/// <summary>
	/// byte.MaxValue for a general the player does not have.
	/// </summary>
	public byte GetGeneralPosType(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetPosType() : byte.MaxValue;
	}

	public short GetGeneralBattlePos(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetBattlePos() : (short)-1;
	}

	public short GetGeneralIndexPos(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetIndexPos() : (short)-1;
	}

	public int GetGeneralSkillLevel(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.GetSkillLevel() : 0;
	}

	public long[] GetGeneralKey(int a_nPosType = -1)
	{
		return GetMyPersonInfo().GetGeneralKey(a_nPosType);
	}

	/// <summary>
	/// Generals waiting (position type 0).
	/// </summary>
	public long[] GetGeneralKeyWait()
	{
		return GetGeneralKey(0);
	}

	public long[] GetGeneralKeyBattle()
	{
		return GetGeneralKey((int)eGENERAL_POSTYPE.eGPT_BATTLE_USED);
	}

	public NrGeneral[] GetGeneralValue()
	{
		return GetGeneralValue(-1);
	}

	public NrGeneral[] GetGeneralValue(int a_nPosType)
	{
		return GetMyPersonInfo().GetGeneralValue(a_nPosType);
	}

	public int GetGeneralAllCount()
	{
		return GetGeneralValue(-1).Length;
	}

	public NrGeneral[] GetActiveGeneralList()
	{
		return GetMyPersonInfo().GetActiveGeneralList();
	}

	public NrGeneral[] GetMissionCapableActiveGeneralList()
	{
		return GetMyPersonInfo().GetMissionCapableActiveGeneralList();
	}

	/// <summary>
	/// True when a general of the kind is held at the grade.
	/// </summary>
	public bool IsHaveGeneral(long a_lCharKind, int a_nGrade)
	{
		foreach (NrGeneral general in GetGeneralValue(-1))
		{
			if (general.GetCharKind() == a_lCharKind && general.GetGrade() == a_nGrade)
				return true;
		}
		return false;
	}

	public bool IsHaveGeneral(int a_nCharKind)
	{
		foreach (NrGeneral general in GetGeneralValue(-1))
		{
			if (general.GetCharKind() == a_nCharKind)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when the general the kind awakens into is held.
	/// </summary>
	public bool IsHaveAwakeningGeneral(int a_nCharKind)
	{
		GENERAL_AWAKENING_INFO info = NrTSingleton<NrTableGeneral_AwakeningInfoManager>.Instance.GetDataByBase_CharKind(a_nCharKind);
		if (info == null)
			return false;
		return IsHaveGeneral(info.awakening_CharKind);
	}

	/// <summary>
	/// Active generals whose evolution experience is full.
	/// </summary>
	public int GetUpgradePossibleNum()
	{
		int nCount = 0;
		foreach (NrGeneral general in GetActiveGeneralList())
		{
			if (Common_General.Is_General_Expedition(general))
				nCount++;
		}
		return nCount;
	}

	/// <summary>
	/// The own military power: the active generals' combat power and the soldiers' battle points.
	/// </summary>
	public long CalcBattlePoint()
	{
		long lPoint = 0L;
		foreach (NrGeneral general in GetActiveGeneralList())
			lPoint += (long)general.CalcCombatPower();
		NrPersonInfoUser kPerson = GetMyPersonInfo();
		if (kPerson.m_kSoldierList != null)
			lPoint += kPerson.m_kSoldierList.GetSoliderBattlePoint();
		return lPoint;
	}

	public float GetGeneralCMD(long a_lGeneralID, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_CMD(a_nGrade, a_nType) : 0f;
	}

	public float GetGeneralSTR(long a_lGeneralID, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_STR(a_nGrade, a_nType) : 0f;
	}

	public float GetGeneralINT(long a_lGeneralID, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_INT(a_nGrade, a_nType) : 0f;
	}

	public float GetGeneralPOL(long a_lGeneralID, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_POL(a_nGrade, a_nType) : 0f;
	}

	public int GetGeneralHP(long a_lGeneralID, int a_nLevel, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_HP(a_nLevel, a_nGrade, a_nType) : 0;
	}

	public int GetGeneralMinDamage(long a_lGeneralID, int a_nLevel, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_MinDamage(a_nLevel, a_nType) : 0;
	}

	public int GetGeneralMaxDamage(long a_lGeneralID, int a_nLevel, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_MaxDamage(a_nLevel, a_nType) : 0;
	}

	public int GetGeneralDefense(long a_lGeneralID, int a_nLevel, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_Defense(a_nLevel, a_nGrade, a_nType) : 0;
	}

	public int GetGeneralMagicDefense(long a_lGeneralID, int a_nLevel, int a_nGrade, int a_nType)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return (general != null) ? general.Get_MagicDefense(a_nLevel, a_nGrade, a_nType) : 0;
	}

	/// <summary>
	/// True when the general wears no item (it may then be spent); a general not held counts as
	/// bare.
	/// </summary>
	public bool Is_Equip(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		return general == null || general.GetItems().Length == 0;
	}

	/// <summary>
	/// True when the general can wear the item in the slot its kind of item takes.
	/// </summary>
	public bool Is_Equip(long a_lGeneralID, Plugin_Item.GameItem a_cItem)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general == null || a_cItem == null)
			return false;
		Plugin_Item.E_ITEM_EQUIP eEquip = Plugin_Item.GetEquipmentPos(a_cItem.m_lUnique);
		if (eEquip == Plugin_Item.E_ITEM_EQUIP.INVALID)
			return false;
		return general.Is_Equip(a_cItem, eEquip, true);
	}

	/// <summary>
	/// Sends every item the general wears back to the inventory.
	/// </summary>
	public void Set_AllClearItem(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general == null)
			return;
		foreach (Plugin_Item.GameItem item in general.GetItems())
		{
			Common_Item.Send_Item_Move(item, (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_NORMAL, -1, 0L);
		}
	}
	#endregion

	#region Soldiers
	public List<NrSoldierInfo> GetSoldierList()
	{
		return GetMyPersonInfo().m_kSoldierList.GetSoldierList();
	}

	public NrSoldierInfo[] GetAllWaitSoldierList()
	{
		return GetMyPersonInfo().m_kSoldierList.GetAllWaitSoldierList();
	}
	#endregion
}
