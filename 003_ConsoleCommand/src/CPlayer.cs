/*
 * Runs one battle unit on the client. It holds the unit's character data, grid placement, turn and
 * order state, attribute bitmasks and attached effects, and turns server acknowledgements into
 * animation, movement and UI updates. CreatePlayer supplies CharInfo and an inactive model root.
 * The Start coroutine then waits for the battle client and the 3D model, and InitCompenent and
 * StartPlayer build the mover, the colliders and the CAnicontrol array that SetPlayerState and
 * OrderAnimation drive. Player input goes through OrderAttack, OrderSkill and OrderChangePosReq,
 * which check locally with CanAttack, CanBattleSkill and EnableChangePos before a GS_BF_ORDER_REQ
 * is sent. Acknowledgements are queued by EnOrderACK and applied one at a time by PopOrderACK. On
 * a delayed death, Update calls DeadProcces each frame until DeletePlayer(true) tears the unit
 * down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using UnityForms;

/// <summary>
/// A Unity component, so per-instance setup happens in Awake, Start and CreatePlayer, not in the
/// constructor. Units with the public m_bCursorUnit flag set skip Update entirely, and they skip
/// the collider and PreparePlayer setup in StartPlayer.
/// </summary>
public class CPlayer : MonoBehaviour
{
	public CPlayer()
	{
	}

	/// <summary>
	/// The stored destination is read back by CharSetFirstPosition as the end point of the unit's
	/// entry run.
	/// </summary>
	public void SetMoveDestPos(Vector3 _pos)
	{
		this.m_vMoveDestPos = _pos;
	}

	public Vector3 GetMoveDestPos()
	{
		return this.m_vMoveDestPos;
	}

	public CPlayer Attacker
	{
		get
		{
			return this.m_Attacker;
		}
		set
		{
			this.m_Attacker = value;
		}
	}

	/// <summary>
	/// Acts only when a positive item id and a positive item count were stored. The unit's BUID is
	/// narrowed to short for OpenTouchItem. The drop visual is spawned on this unit even when no
	/// battle client exists. SetDead calls this before the death animation starts.
	/// </summary>
	public void PopupDeadItem()
	{
		if (this.m_ui32ItemID > 0U && this.m_si16ItemNum > 0)
		{
			if (Battle.GetClient() != null)
			{
				Battle.GetClient().OpenTouchItem((short)this.GetBUID(), this.m_si32ItemIdx, this.m_ui32ItemID, this.m_si16ItemNum, this.m_si16CreateType, this.m_si32ItemFastQuestRatio);
			}
			this.ShowDropItem(this.m_ui32ItemID, true);
		}
	}

	public void SetTurnCheckSkipChar(bool bValue)
	{
		this.m_bSkipTurnChar = bValue;
	}

	public bool GetTurnCheckSkipChar()
	{
		return this.m_bSkipTurnChar;
	}

	/// <summary>
	/// Returns the model root that CreatePlayer creates; it is null before that call and destroyed
	/// by DeletePlayer(true).
	/// </summary>
	public GameObject GetModel()
	{
		return this.mModelRoot;
	}

	/// <summary>
	/// Together with mAlly, this index selects which BATTLE_POS_GRID the unit belongs to in every
	/// GetBattleGrid lookup in this class.
	/// </summary>
	public void SetStartPosIndex(short nStartPosIndex)
	{
		this.m_nStartPosIndex = nStartPosIndex;
	}

	public short GetStartPosIndex()
	{
		return this.m_nStartPosIndex;
	}

	/// <summary>
	/// The cell index is row-major in that grid: column = pos % m_nWidthCount and row = pos /
	/// m_nWidthCount. With width 3, pos 7 is column 1, row 2.
	/// </summary>
	public void SetGridPos(short nGridPos)
	{
		this.m_nGridPos = nGridPos;
	}

	public short GetGridPos()
	{
		return this.m_nGridPos;
	}

	public void SetGridRotate(float fRotate)
	{
		this.m_fGridRotate = fRotate;
	}

	public float GetGridRotate()
	{
		return this.m_fGridRotate;
	}

	public void SetSolIdx(short SolIdx)
	{
		this.m_nSolIdx = SolIdx;
	}

	public short GetSolIdx()
	{
		return this.m_nSolIdx;
	}

	public void SetSolID(long nSolID)
	{
		this.m_nSolID = nSolID;
	}

	public long GetSolID()
	{
		return this.m_nSolID;
	}

	/// <summary>
	/// The mask is ORed in only when none of its bits is already present. Bits then accumulate
	/// until InitBattleCharATB zeroes the whole character mask.
	/// </summary>
	public void SetBattleCharATB(int _atb)
	{
		if ((this.m_nBATTLEATB & _atb) == 0)
		{
			this.m_nBATTLEATB |= _atb;
		}
	}

	/// <summary>
	/// Tests the character mask and the skill mask together. For example, _atb 2 with
	/// m_nBattleSkillATB 6 gives 6 &amp; 2 = 2, so the result is true even if m_nBATTLEATB is 0.
	/// </summary>
	public bool IsBattleCharATB(int _atb)
	{
		return (this.m_nBATTLEATB & _atb) > 0 || (this.m_nBattleSkillATB & _atb) > 0;
	}

	public void InitBattleCharATB()
	{
		this.m_nBATTLEATB = 0;
	}

	public int GetBattleSkillCharATB()
	{
		return this.m_nBattleSkillATB;
	}

	public void InitBattleSkillCharATB()
	{
		this.m_nBattleSkillATB = 0;
	}

	/// <summary>
	/// Clears only the given bits from the skill mask. For example, 6 &amp; ~2 leaves 4.
	/// </summary>
	public void DelBattleSkillCharATB(int _atb)
	{
		this.m_nBattleSkillATB &= ~_atb;
	}

	public byte BattleCharType
	{
		get
		{
			return this.m_nBattleCharType;
		}
		set
		{
			this.m_nBattleCharType = value;
		}
	}

	/// <summary>
	/// Reads the lowest bit of BattleCharType: 3 gives true and 2 gives false. SelectBlink uses
	/// this to choose the enemy blink over the select blink.
	/// </summary>
	public bool IsMonster
	{
		get
		{
			return (this.m_nBattleCharType & 1) > 0;
		}
	}

	public void SetCurrentOrder(eBATTLE_ORDER eOrder)
	{
		this.m_eCurrentOrder = eOrder;
	}

	public eBATTLE_ORDER GetCurrentOrder()
	{
		return this.m_eCurrentOrder;
	}

	public void SetNextOrder(eBATTLE_ORDER eOrder)
	{
		this.m_eNextOrder = eOrder;
	}

	public eBATTLE_ORDER GetNextOrder()
	{
		return this.m_eNextOrder;
	}

	public void SetTurnState(eBATTLE_TURN_STATE eState)
	{
		this.m_eTurnState = eState;
	}

	public eBATTLE_TURN_STATE GetTurnState()
	{
		return this.m_eTurnState;
	}

	public void SetKindType(Protocol.Plugin.Define.eCharKindType kindtype)
	{
		this.m_eCharKindType = kindtype;
	}

	public Protocol.Plugin.Define.eCharKindType GetCharKindType()
	{
		return this.m_eCharKindType;
	}

	public short GetActivePower()
	{
		return this.m_nActivePower;
	}

	/// <summary>
	/// Values above 200 are clamped to 200, so 250 is stored as 200. There is no lower bound.
	/// DoOrderACK feeds this from the acknowledgement's nAttackPower.
	/// </summary>
	public void SetActivePower(short nActivePower)
	{
		this.m_nActivePower = nActivePower;
		if (this.m_nActivePower > 200)
		{
			this.m_nActivePower = 200;
		}
	}

	/// <summary>
	/// Starts every unit turn-ended, with no current order, not ready and not in NPC mode.
	/// m_bChangePos starts true, which allows one repositioning through OrderChangePosReq; that
	/// method sets it back to false.
	/// </summary>
	private void Awake()
	{
		this.m_eCurrentOrder = eBATTLE_ORDER.BO_NONE;
		this.mState = P_State.TURNEND;
		this.SetTurnState(eBATTLE_TURN_STATE.PLAYER_TURN_END);
		this.m_bNpcmode = false;
		this.m_bReady = false;
		this.m_bDirectionRun = false;
		CPlayer.ms_CreationCount++;
		this.m_bChangePos = true;
	}

	/// <summary>
	/// Paired with the increment in Awake, so ms_CreationCount minus ms_DeleteCount counts the
	/// instances not yet destroyed.
	/// </summary>
	private void OnDestroy()
	{
		CPlayer.ms_DeleteCount++;
	}

	public CharInfo GetCharInfo()
	{
		return this.mCharInfo;
	}

	public NrCharKindInfo GetCharKindInfo()
	{
		return this.m_pkCharKindInfo;
	}

	/// <summary>
	/// The battle unit id from CharInfo. Several packets and grid calls narrow it to short.
	/// </summary>
	public int GetBUID()
	{
		return this.mCharInfo.mBUID;
	}

	public E_WEAPON_TYPE GetWeaponType()
	{
		return this.mCharInfo.mWeaponType;
	}

	public int GetCellSize()
	{
		return this.mCharInfo.mCellSize;
	}

	/// <summary>
	/// True when CharInfo exists, GetChar(1) is an NrCharUser, and both carry the same char unique.
	/// A missing CharInfo or character gives false rather than an exception.
	/// </summary>
	public bool IsMyCharPlayer()
	{
		NrCharUser myCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		return myCharUser != null && this.GetCharInfo() != null && this.GetCharInfo().GetCharUnique() == myCharUser.GetCharUnique();
	}

	/// <summary>
	/// Falls back to BF_AUTO_NULL when no MyCharInfo is available. OrderFocus compares the result
	/// against BF_AUTO_EXC.
	/// </summary>
	public E_BF_AUTO_TYPE GetMyCharAutoBattle()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null)
		{
			return myCharInfo.GetAutoBattle();
		}
		return E_BF_AUTO_TYPE.BF_AUTO_NULL;
	}

	public void ShowDropItem(uint item_id, bool ShowDrop)
	{
		CPlayer.ShowDropItem(item_id, base.gameObject, base.name, ShowDrop, false);
	}

	/// <summary>
	/// Does nothing when ShowDrop is false. A null parent logs a warning and returns. Otherwise a
	/// new object is placed under the effect root at the parent's position and rotation. The item's
	/// icon path is used as the effect key; if the item is unknown or has no icon path, the key is
	/// an empty string. The effect is scaled by the parent's lossyScale when AdjustScale is set,
	/// and by a fixed 2 otherwise.
	/// </summary>
	public static void ShowDropItem(uint item_id, GameObject gob_Parent, string name, bool ShowDrop, bool AdjustScale)
	{
		if (null == gob_Parent)
		{
			TsLog.LogWarning("ABCComment2012/2/15/ : null == gob_Parent ", new object[0]);
			return;
		}
		if (ShowDrop)
		{
			// The name joins the prefix, the id and the parent name: id 15 with name "Unit" gives
			// "ITEM15Unit".
			GameObject dropObject = new GameObject("ITEM" + item_id + name);
			NrEffectRoot.AddRoot(dropObject);
			Vector3 position = gob_Parent.transform.position;
			dropObject.transform.position = position;
			dropObject.transform.rotation = gob_Parent.transform.rotation;
			string strEffectUniqueName = string.Empty;
			// Going through ulong zero-extends the uint, so the id stays non-negative when it is
			// widened to long.
			Item_Total_Info itemInfo = Item_Total_Manager.Get_Instance().Get_Value((long)((ulong)item_id));
			if (itemInfo != null && !string.IsNullOrEmpty(itemInfo.m_strIconPath))
			{
				strEffectUniqueName = itemInfo.m_strIconPath;
			}
			if (AdjustScale)
			{
				BaseEffectManager.GetInstance().CreateUnit(dropObject, gob_Parent.transform.lossyScale, strEffectUniqueName);
			}
			else
			{
				BaseEffectManager.GetInstance().CreateUnit(dropObject, new Vector3(2f, 2f, 2f), strEffectUniqueName);
			}
		}
	}

	public float GetMAXHP()
	{
		return this.mCharInfo.HPMax;
	}

	public float GetHP()
	{
		return this.mCharInfo.HealthPoint;
	}

	public float GetMP()
	{
		return this.mCharInfo.ManaPoint;
	}

	/// <summary>
	/// The setter writes straight into CharInfo with no clamping; SetHp adds the lower bound at 0.
	/// </summary>
	public float HealthPoint
	{
		get
		{
			return this.GetHP();
		}
		set
		{
			this.mCharInfo.HealthPoint = value;
		}
	}

	public float ManaPoint
	{
		get
		{
			return this.GetMP();
		}
		set
		{
			this.mCharInfo.ManaPoint = value;
		}
	}

	/// <summary>
	/// Walks CharInfo, then the general, then its char object, then the name dummy. If any link is
	/// missing, it falls back to the unit's own transform position, so callers always get a usable
	/// point.
	/// </summary>
	public Vector3 GetNameDummyPosition()
	{
		if (this.GetCharInfo() != null)
		{
			NrCharGeneral general = this.GetCharInfo().GetGeneral();
			if (general != null)
			{
				if (general.GetCharObject() != null)
				{
					if (general.Get_Name_Dummy() != null)
					{
						return this.GetCharInfo().GetGeneral().Get_Name_Dummy().position;
					}
				}
			}
		}
		return this.GetPosition();
	}

	/// <summary>
	/// Same chain as GetNameDummyPosition but returns null on any missing link. OnChangeATB and
	/// Start pass the result to CreateUnit or check it for null.
	/// </summary>
	public GameObject GetNameDummy()
	{
		if (this.GetCharInfo() != null)
		{
			NrCharGeneral general = this.GetCharInfo().GetGeneral();
			if (general != null)
			{
				if (general.GetCharObject() != null)
				{
					if (general.Get_Name_Dummy() != null)
					{
						return general.Get_Name_Dummy().gameObject;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Reconciles the long-lived marker effects with the current unit mask m_iBATTLEATB. The _atb
	/// argument is used only for the team switch on bit 33554432. Each marker is created once, kept
	/// alive with an infinite destroy time while its bit is set, and ended with SetDestroyTime(0)
	/// when the bit is absent. CharSetFirstPosition calls this with 0 just to refresh the markers.
	/// </summary>
	private void OnChangeATB(int _atb)
	{
		NrCharGeneral nrCharGeneral = this.GetCharInfo().GetBase() as NrCharGeneral;
		if ((_atb & 33554432) > 0)
		{
			nrCharGeneral.SetTeamType(E_BF_ALLY_TEAM_TYPE.BF_ALLY_TEAM_N);
		}
		// The null check on m_pkBonusEffect makes repeated calls harmless, because an existing
		// effect is kept rather than duplicated.
		if (this.IsBattleUnitATB(128))
		{
			if (this.m_pkBonusEffect == null)
			{
				this.m_pkBonusEffect = BaseEffectManager.GetInstance().CreateUnit(this.GetNameDummy(), "bf_bonuschar");
				if (this.m_pkBonusEffect != null)
				{
					this.m_pkBonusEffect.SetDestroyTime(float.PositiveInfinity);
				}
			}
		}
		else if (this.m_pkBonusEffect != null)
		{
			this.m_pkBonusEffect.SetDestroyTime(0f);
			this.m_pkBonusEffect = null;
		}
		if (this.IsBattleUnitATB(1024))
		{
			if (this.m_pkIntrusionffect == null)
			{
				this.m_pkIntrusionffect = BaseEffectManager.GetInstance().CreateUnit(this.GetNameDummy(), "pincer_attack_order");
				if (this.m_pkIntrusionffect != null)
				{
					this.m_pkIntrusionffect.SetDestroyTime(float.PositiveInfinity);
				}
			}
		}
		else if (this.m_pkIntrusionffect != null)
		{
			this.m_pkIntrusionffect.SetDestroyTime(0f);
			this.m_pkIntrusionffect = null;
		}
		// When bit 524288 is absent, all three matchless effects are removed. This includes the
		// attack and eff variants that ShowEffectMatchlessAttack and ShowEffectMatchlessEff
		// create.
		if (this.IsBattleUnitATB(524288))
		{
			if (this.m_pkMatchlessEffectChar == null)
			{
				this.m_pkMatchlessEffectChar = BaseEffectManager.GetInstance().CreateUnit(this.GetNameDummy(), "matchless_char");
				if (this.m_pkMatchlessEffectChar != null)
				{
					this.m_pkMatchlessEffectChar.SetDestroyTime(float.PositiveInfinity);
				}
			}
		}
		else
		{
			if (this.m_pkMatchlessEffectChar != null)
			{
				this.m_pkMatchlessEffectChar.SetDestroyTime(0f);
				this.m_pkMatchlessEffectChar = null;
			}
			if (this.m_pkMatchlessEffectAttack != null)
			{
				this.m_pkMatchlessEffectAttack.SetDestroyTime(0f);
				this.m_pkMatchlessEffectAttack = null;
			}
			if (this.m_pkMatchlessEffectEff != null)
			{
				this.m_pkMatchlessEffectEff.SetDestroyTime(0f);
				this.m_pkMatchlessEffectEff = null;
			}
		}
	}

	/// <summary>
	/// OnChangeATB runs even when the bits were already set, so every call re-syncs the marker
	/// effects with the mask.
	/// </summary>
	public void SetBattleUnitATB(int _atb)
	{
		if ((this.m_iBATTLEATB & _atb) == 0)
		{
			this.m_iBATTLEATB |= _atb;
		}
		this.OnChangeATB(_atb);
	}

	public bool IsBattleUnitATB(int _atb)
	{
		return (this.m_iBATTLEATB & _atb) > 0;
	}

	/// <summary>
	/// Polls InitClient once per frame; yielding the bool only waits a frame. Battle.GetClient()
	/// must not be null here.
	/// </summary>
	public IEnumerator ReadyClient()
	{
		Battle Client = Battle.GetClient();
		while (!Client.InitClient)
		{
			yield return Client.InitClient;
		}
		yield break;
	}

	/// <summary>
	/// Waits until the general reports that loading is done. Units without a general pass straight
	/// through.
	/// </summary>
	public IEnumerator Ready3DModel()
	{
		NrCharGeneral Gen = this.GetCharInfo().GetGeneral();
		if (Gen != null)
		{
			while (!Gen.IsDone())
			{
				yield return Gen.IsDone();
			}
		}
		yield break;
	}

	/// <summary>
	/// The component is disabled first so that Update does not run while the client and model are
	/// still loading. InitCompenent must run after both waits, because StartPlayer reads the
	/// general's root and the model's animations. m_bReady is raised last, which gates ShowFlag and
	/// DeleteFlag.
	/// </summary>
	public IEnumerator Start()
	{
		base.enabled = false;
		yield return base.StartCoroutine(this.ReadyClient());
		yield return base.StartCoroutine(this.Ready3DModel());
		this.InitCompenent();
		base.enabled = true;
		this.m_bReady = true;
		// Zero or negative ids spawn no creation effect.
		if (0 < this.m_iCreateEffectID)
		{
			EffectPFUnit effectUnitByID = NrTSingleton<NrEffectPFUnitManager>.Instance.GetEffectUnitByID(this.m_iCreateEffectID);
			if (effectUnitByID != null)
			{
				BaseEffectManager.GetInstance().CreateUnit(this.GetNameDummy(), effectUnitByID.EffectKey);
			}
		}
		// NameText is switched on, but its parent dummy is switched off. The label appears once
		// something reactivates the dummy, for example ShowPlayerModel(true).
		GameObject goName = this.GetNameDummy();
		if (goName != null)
		{
			if (NrUtil.GetChild(goName.transform, "NameText") != null)
			{
				NrUtil.GetChild(goName.transform, "NameText").gameObject.SetActive(true);
			}
			goName.SetActive(false);
		}
		Battle _Client = Battle.GetClient();
		// While the room is in the BS_REDAY state, the model starts hidden.
		if (_Client != null && _Client.GetBattleRoomState() == eBATTLE_ROOM_STATE.BS_REDAY)
		{
			this.ShowPlayerModel(false);
		}
	}

	public bool GetReadyToPlay()
	{
		return this.m_bReady;
	}

	public bool GetDirectionRun()
	{
		return this.m_bDirectionRun;
	}

	/// <summary>
	/// Without a mover this reports false. It becomes true after ActiveUpdate finishes an
	/// eMk_Direction move and sets eMk_DirectionEnd.
	/// </summary>
	public bool GetDirectionRunEnd()
	{
		return !(this.mMove == null) && this.mMove.GetDirectionRunEnd();
	}

	/// <summary>
	/// Does nothing without a mover. Otherwise it returns the move kind to eMk_None and clears the
	/// direction-run flag together.
	/// </summary>
	public void ResetDirectionRunEnd()
	{
		if (this.mMove != null)
		{
			this.mMove.MOVE_KIND = E_MOVE_KIND.eMk_None;
			this.m_bDirectionRun = false;
		}
	}

	/// <summary>
	/// Only for the unit whose char unique matches GetChar(1): NPC mode, which shows the AI sprite,
	/// is switched on when the user AI type is PLAYER_NO_AUTOAI and CHARKIND exceeds 20, or
	/// unconditionally when it is PLAYER_SERVER_AI. GetChar(1) must not be null.
	/// </summary>
	private void InitCompenent()
	{
		this.StartPlayer();
		this.OrderBegine();
		// Runs after StartPlayer, so the grid rotation replaces the m_iLookAngle facing that
		// StartPlayer applied.
		this.SetLookAngle(this.GetGridRotate());
		if (NrTSingleton<NrCharacterManager>.Instance.GetChar(1).IsSameCharUnique(this.GetCharInfo().GetCharUnique()))
		{
			if (Battle.GetClient().GetUserAIType() == eUSERAITYPE.PLAYER_NO_AUTOAI)
			{
				if (this.GetCharInfo().GetCharKindInfo().CHARKIND > 20)
				{
					this.SetNpcMode(true);
				}
			}
			else if (Battle.GetClient().GetUserAIType() == eUSERAITYPE.PLAYER_SERVER_AI)
			{
				this.SetNpcMode(true);
			}
		}
	}

	/// <summary>
	/// Snaps to the destination first, then to the grid's back center. SetCurrentPosWithUpdate
	/// samples terrain height at the current position, so the start point gets the height measured
	/// at the destination plus 1. The unit then runs forward with eMk_Direction. If no grid exists,
	/// GetCenterBack returns the destination itself, so the run has zero length.
	/// </summary>
	public void CharSetFirstPosition()
	{
		this._v3EndPos = this.GetMoveDestPos();
		this.SetCurrentPosWithUpdate(this._v3EndPos);
		Vector3 centerBack = this.GetCenterBack();
		this.SetCurrentPosWithUpdate(centerBack);
		this.ImmediateMove(this._v3EndPos, E_MOVE_KIND.eMk_Direction);
		this.m_bDirectionRun = true;
		this.OnChangeATB(0);
	}

	/// <summary>
	/// Turning NPC mode on builds or reuses the "Bat_I_CharAi" sprite at 36 by 40 through
	/// MakeCharState. Turning it off calls the sprite's OnDestroy and destroys it.
	/// </summary>
	public void SetNpcMode(bool bSet)
	{
		this.m_bNpcmode = bSet;
		if (bSet)
		{
			this.MakeCharState("Bat_I_CharAi", 36, 40);
		}
		else if (this.m_CharState != null)
		{
			this.m_CharState.OnDestroy();
			UnityEngine.Object.Destroy(this.m_CharState);
		}
	}

	public void SetTurnEndReservation(bool bSet)
	{
	}

	public bool IsNpcMode()
	{
		return this.m_bNpcmode;
	}

	/// <summary>
	/// Skipped for cursor units. It clones the state plane and the health gauge under this object;
	/// both clones stay in the scene even though the variable keeps only the second. It then
	/// attaches the blinker, the visible-state tracker and the decoration child. A boss effect is
	/// added only for a boss whose team is observer, outside league and plunder rooms.
	/// </summary>
	public void PreparePlayer()
	{
		if (!this.m_bCursorUnit)
		{
			GameObject loadedObject = ResourceCache.LoadFromResourcesWithClone("Player/StatePlane", base.gameObject);
			loadedObject = ResourceCache.LoadFromResourcesWithClone("Player/HealthGage", base.gameObject);
			this.mBlinker = NrUtil.GuarranteeComponent<NmPlayerBlinker>(base.gameObject);
			this.mBlinker.Init(this);
			this.mVisibleState = NmVisibleState.AddState(this.mModelRoot);
			this.mDecorate = TBSUTIL.Attach("mDecorate", base.gameObject);
			bool isBoss = this.IsBossType();
			bool isObserver = E_BF_ALLY_TEAM_TYPE.BF_ALLY_TEAM_OBSERVER == this.GetCharInfo().GetGeneral().GetTeamType();
			bool isLeagueOrPlunder = false;
			if (Battle.GetClient() != null && (Battle.GetClient().IsLeagueRoomType() || Battle.GetClient().GetBattleRoomType() == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER))
			{
				isLeagueOrPlunder = true;
			}
			if (isObserver && !isLeagueOrPlunder && isBoss)
			{
				BATTLEBOSSCHAR_DATA battleBossCharData = this.GetBattleBossCharData();
				if (battleBossCharData != null)
				{
					BaseEffectManager.GetInstance().CreateUnit(this.mDecorate, battleBossCharData.m_strEffectKey, Vector3.zero, float.PositiveInfinity);
				}
			}
		}
	}

	/// <summary>
	/// Scales the unit uniformly by its cell size, so cell size 2 gives (2,2,2). It parents the
	/// general's root under mModelRoot and removes the model's colliders with DestroyImmediate, so
	/// they are gone within this frame. It then creates the mover, activates the model and, except
	/// for cursor units, adds a player collider with radius 10.
	/// </summary>
	public void StartPlayer()
	{
		float cellSize = (float)this.GetCellSize();
		base.transform.localScale = new Vector3(cellSize, cellSize, cellSize);
		NrCharGeneral general = this.GetCharInfo().GetGeneral();
		if (general != null)
		{
			this.mSubGen = general.GetGeneralRoot();
			TBSUTIL.Attach(this.mSubGen, this.mModelRoot);
			TBSUTIL.Initilize(this.mSubGen);
		}
		Collider[] colliders = this.mModelRoot.GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders)
		{
			UnityEngine.Object.DestroyImmediate(collider);
		}
		this.mMove = new CMove(base.gameObject);
		this.mModelRoot.SetActive(true);
		this.SetLookAngle(this.mCharInfo.m_iLookAngle);
		if (!this.m_bCursorUnit)
		{
			float radius = 10f;
			GameObject colliderObject = ResourceCache.LoadFromResourcesWithClone("Player/PlayerCollider", base.gameObject);
			this.mCollider = colliderObject.GetComponent<CPlayerCollider>();
			this.mCollider.SetSize(radius);
		}
		Animation[] animations = this.mModelRoot.GetComponentsInChildren<Animation>();
		List<CAnicontrol> aniControls = new List<CAnicontrol>();
		foreach (Animation animation in animations)
		{
			GameObject animationObject = animation.gameObject;
			bool addAniControl = false;
			// An Animation qualifies when it has more than 2 clips and the string "trail" is not
			// found at an index above 0 in its object name. Only the controller whose parent is
			// the general root gets NextOrderProcess as its end callback, which returns the unit
			// to idle.
			if (null != animationObject)
			{
				addAniControl = (2 < animation.GetClipCount());
				if (0 < animationObject.name.IndexOf("trail"))
				{
					addAniControl = false;
				}
			}
			if (addAniControl)
			{
				NrCharInfoAdaptor nrCharInfoAdaptor = NrUtil.GuarranteeComponent<NrCharInfoAdaptor>(animationObject);
				nrCharInfoAdaptor.SetCharInfoInterface(new NrCharInfoLogic(this.GetCharInfo().GetGeneral()));
				CAnicontrol canicontrol = NrUtil.GuarranteeComponent<CAnicontrol>(animationObject);
				bool isDestination = animation.transform.parent == this.mSubGen.transform;
				if (isDestination)
				{
					canicontrol.InitAniEndFunction(isDestination, new AnimateEndFunc(this.NextOrderProcess));
				}
				canicontrol.SetPlayer(this);
				// For each qualifying controller, the first CapsuleCollider found under this
				// object is queued for destruction.
				CapsuleCollider componentInChildren = base.GetComponentInChildren<CapsuleCollider>();
				if (componentInChildren != null)
				{
					UnityEngine.Object.DestroyObject(componentInChildren);
				}
				aniControls.Add(canicontrol);
			}
		}
		// This array is what OrderAnimation, SetAnimationSpeed and SetActionFunc iterate. It is
		// empty when no Animation qualified.
		this.mMonoAniArray = aniControls.ToArray();
		Battle client = Battle.GetClient();
		// PreparePlayer is skipped when there is no client or while the coin-first-turn phase is
		// active.
		if (client != null && !client.IsCoinFirstTurn())
		{
			this.PreparePlayer();
		}
	}

	/// <summary>
	/// Must run before Start resumes, because Start and StartPlayer read mCharInfo and mModelRoot.
	/// The model root is created inactive under this object and named from mEngName; StartPlayer
	/// activates it. The extra move range is copied only when a monster detail row exists for this
	/// MON_TYPE and level.
	/// </summary>
	public void CreatePlayer(CharInfo _Info, eBF_ALLY _Ally)
	{
		this.mCharInfo = _Info;
		this.mAlly = _Ally;
		this.m_pkCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetNrCharKindInfo(_Info.GetCharKind());
		string mEngName = this.GetCharInfo().mEngName;
		this.mModelRoot = new GameObject(mEngName);
		this.mModelRoot.transform.parent = base.gameObject.transform;
		this.mModelRoot.SetActive(false);
		MONSTERDETAILINFO monsterDetailInfoData = NrTSingleton<NrBaseTableManager>.Instance.GetMonsterDetailInfoData(this.GetCharInfo().GetCharKindInfo().MON_TYPE, this.mCharInfo.GetLevel());
		if (monsterDetailInfoData != null)
		{
			this.mCharInfo.m_iAddMoveRange = monsterDetailInfoData.m_iAddMoveRange;
		}
	}

	/// <summary>
	/// Acts only on a change of state. m_Rebirth starts true, so the first call with false shows
	/// the soul effect, using the enemy variant when the unit is not on Battle.MyAlly, and keeps it
	/// alive with float.MaxValue. The true branch clears mDead and restores HP before OrderBegine,
	/// because OrderBegine returns early while either mDead or HP &lt;= 0 says the unit is dead.
	/// </summary>
	public void SwitchRebirth(bool bRebirth, int _HP)
	{
		if (this.m_Rebirth != bRebirth)
		{
			this.m_Rebirth = bRebirth;
			if (!bRebirth)
			{
				if (null == this.mRebirth)
				{
					this.mRebirth = TBSUTIL.Attach("ef_Rebirth", base.gameObject);
					string strEffectUniqueName = (this.GetAlly() != Battle.MyAlly) ? "sb_revival_soul_01" : "sb_revival_soul";
					BaseEffectManager.GetInstance().CreateUnit(this.mRebirth, strEffectUniqueName, Vector3.zero, float.MaxValue);
				}
			}
			else
			{
				BaseEffectManager.GetInstance().CreateUnit(this.GetPosition(), "bf_rebirth");
				if (null != this.mRebirth)
				{
					UnityEngine.Object.Destroy(this.mRebirth);
					this.mRebirth = null;
				}
				this.mDead = false;
				this.SetHp((float)_HP);
				this.OrderBegine();
				this.SetTurnEndReservation(false);
				float alpha = 1f;
				this.GetCharInfo().GetBase().SetFade_Alpha(true, alpha);
				Battle client = Battle.GetClient();
				// The camera follows only in fair mode, for the player's own unit, and when the
				// char kind is below 20.
				if (client != null && client.IsFairMode() && NrTSingleton<NrCharacterManager>.Instance.GetChar(1).IsSameCharUnique(this.GetCharInfo().GetCharUnique()) && this.GetCharInfo().GetCharKind() < 20)
				{
					CameraTBS.GetCamera().SetMovePosUsingiTween(this.GetPosition());
				}
			}
		}
	}

	/// <summary>
	/// Dictionary effects are always ended first. Units with unit bit 2097152 stop right after
	/// that, even when DeleteObject is true. SetDead passes false so the body stays for
	/// DeadProcces. DeadProcces passes true, which unregisters the unit from the client and its
	/// manager, releases CharInfo, and destroys the model, the GameObject and this component.
	/// </summary>
	public void DeletePlayer(bool DeleteObject)
	{
		foreach (KeyValuePair<string, BaseEffect> keyValuePair in this.m_BaseEffectDictionary)
		{
			if (keyValuePair.Value != null)
			{
				keyValuePair.Value.SetDestroyTime(0f);
			}
		}
		this.m_BaseEffectDictionary.Clear();
		if (this.IsBattleUnitATB(2097152))
		{
			return;
		}
		CharInfo charInfo = this.GetCharInfo();
		if (charInfo != null && charInfo.Get3DCharBase() != null)
		{
			Nr3DCharBase nr3DCharBase = charInfo.Get3DCharBase();
			if (nr3DCharBase != null)
			{
				nr3DCharBase.SetBlobShadowEnable(false);
			}
		}
		UnityEngine.Object.Destroy(this.mCollider);
		UnityEngine.Object.Destroy(this.mDecorate);
		this.MoveListClear();
		if (DeleteObject)
		{
			Battle client = Battle.GetClient();
			if (client != null)
			{
				client.RemovePlayerMap(this.GetBUID());
				CPlayerManager playerMgr = client.GetPlayerMgr(this.GetAlly());
				if (playerMgr != null)
				{
					playerMgr.RemovePlayerInIndexList(this);
				}
			}
			else
			{
				// Reached when the battle client is already gone. Local destruction still
				// continues below, so the unit is removed without being unregistered.
				TsLog.LogWarning("[{0}] CPlayer.DeletePlayer({1}) => Already Battle instance was null. ({2})", new object[]
				{
					this.GetHashCode(),
					DeleteObject,
					(base.gameObject != null) ? base.gameObject.name : string.Empty
				});
			}
			base.enabled = false;
			this.GetCharInfo().Release();
			this.mMonoAniArray = null;
			UnityEngine.Object.Destroy(this.mRebirth);
			UnityEngine.Object.Destroy(this.mModelRoot);
			UnityEngine.Object.Destroy(base.gameObject);
			UnityEngine.Object.Destroy(this);
		}
	}

	public P_State GetPlayerState()
	{
		return this.mState;
	}

	public eBF_ALLY GetAlly()
	{
		return this.mAlly;
	}

	/// <summary>
	/// True means both units are on the same side. OrderAttack rejects such targets.
	/// </summary>
	public bool ValidAlly(CPlayer _Player)
	{
		return this.GetAlly() == _Player.GetAlly();
	}

	public bool ValidAlly(eBF_ALLY _AllyTag)
	{
		return _AllyTag == this.mAlly;
	}

	/// <summary>
	/// Vector3.zero means no position and is ignored. The height comes from the current transform
	/// position, not from _Pos. Example: a unit at (0,y,0) over terrain of height 5, given
	/// (10,0,10), moves to (10,6,10).
	/// </summary>
	public void SetCurrentPosWithUpdate(Vector3 _Pos)
	{
		if (_Pos != Vector3.zero)
		{
			_Pos.y = NrTerrain.Instance.SampleHeight(base.transform.position) + 1f;
			base.transform.position = _Pos;
		}
	}

	public Vector3 GetPosition()
	{
		return base.gameObject.transform.position;
	}

	public void SetPosition(Vector3 _Pos)
	{
		base.gameObject.transform.position = _Pos;
	}

	/// <summary>
	/// Keeps a weak reference to the target and faces it directly. SetRotate(true) may then push
	/// the new facing to the fair-mode general.
	/// </summary>
	public void LookTarget(CPlayer _Target)
	{
		this.mTarget = (TsWeakReference<CPlayer>)_Target;
		Quaternion rotation = Quaternion.LookRotation(_Target.GetPosition() - this.GetPosition());
		base.gameObject.transform.rotation = rotation;
		this.SetRotate(true);
	}

	/// <summary>
	/// Based on HP alone. mDead is a separate flag that marks the delayed removal running in
	/// DeadProcces.
	/// </summary>
	public bool IsDead()
	{
		return this.HealthPoint <= 0f;
	}

	/// <summary>
	/// Ignored once HP is 0 or less. _Good is a signed delta applied only when it is nonzero and
	/// bChangeHP is set: HP 100 with -30 becomes 70, while HP 20 with -30 clamps to 0. The camera,
	/// rim color and HIT01 reaction run for any negative _Good that is not self-inflicted, even
	/// when bChangeHP is false.
	/// </summary>
	public void DamageHp(float _Good, float _Bad, int _AttackStyle, int _OrderUnique, bool bChangeHP, eBATTLE_DAMAGEREASON eDamageReason, bool bSelf, bool bTrigger)
	{
		if (!this.IsDead())
		{
			if (_Good != 0f && bChangeHP)
			{
				this.SetHp(this.HealthPoint + _Good, _Bad);
			}
			if (!bSelf && _Good < 0f)
			{
				CameraTBS.ActionCamera(_AttackStyle);
				this.GetCharInfo().GetGeneral().OnHitRimColor();
				this.HitIllumination(bTrigger);
				this.SetPlayerState(P_State.HIT01);
			}
		}
	}

	public void SetHp(float _Good)
	{
		this.SetHp(_Good, 0f);
	}

	/// <summary>
	/// mBadHP takes the given value as is. HP is floored at 0 but not capped at HPMax.
	/// </summary>
	public void SetHp(float _Good, float _Bad)
	{
		this.mBadHP = _Bad;
		this.HealthPoint = _Good;
		if (0f > this.HealthPoint)
		{
			this.HealthPoint = 0f;
		}
	}

	/// <summary>
	/// Floors MP at 0, so the 50-point cost in SkillAttack taken from MP 30 leaves 0 rather than
	/// -20.
	/// </summary>
	public void SetMp(float _MP)
	{
		this.ManaPoint = _MP;
		if (0f > this.ManaPoint)
		{
			this.ManaPoint = 0f;
		}
	}

	/// <summary>
	/// True means movement may advance: in any room state other than BS_REDAY, or in BS_REDAY once
	/// every character has loaded and AppearWait is clear. The client must not be null.
	/// </summary>
	public bool MoveUpdateWaiting()
	{
		Battle client = Battle.GetClient();
		return client.GetBattleRoomState() != eBATTLE_ROOM_STATE.BS_REDAY || (client.IsCharLoadAll() && !client.AppearWait);
	}

	/// <summary>
	/// When the mover reports arrival, each move kind idles the unit and restores the grid facing.
	/// A direction run ends as eMk_DirectionEnd so that GetDirectionRunEnd can detect it; forward
	/// and come-back moves return to eMk_None. Other kinds are left untouched.
	/// </summary>
	public void ActiveUpdate()
	{
		if (this.mMove != null)
		{
			if (!this.MoveUpdateWaiting())
			{
				return;
			}
			bool moveEnded = this.mMove.MoveUpdate();
			if (moveEnded)
			{
				switch (this.mMove.MOVE_KIND)
				{
				case E_MOVE_KIND.eMk_Direction:
					this.SetPlayerState(P_State.IDLE);
					this.SetLookAngle(this.GetGridRotate());
					this.mMove.MOVE_KIND = E_MOVE_KIND.eMk_DirectionEnd;
					break;
				case E_MOVE_KIND.eMk_Forward:
					this.SetPlayerState(P_State.IDLE);
					this.SetLookAngle(this.GetGridRotate());
					this.mMove.MOVE_KIND = E_MOVE_KIND.eMk_None;
					break;
				case E_MOVE_KIND.eMk_ComeBack:
					this.SetPlayerState(P_State.IDLE);
					this.SetLookAngle(this.GetGridRotate());
					this.mMove.MOVE_KIND = E_MOVE_KIND.eMk_None;
					break;
				}
			}
		}
	}

	/// <summary>
	/// The state sprite copies the main camera's Euler angles, so it faces the camera. A start
	/// clock of 0 means no timed rotation is pending. Example: a rotation started at t=10 with
	/// duration 0.5 is halfway at t=10.25 and snaps to the end rotation at t=10.5, after which it
	/// stops.
	/// </summary>
	public void PostEtcUpdate()
	{
		if (this.m_CharState != null && Camera.main != null)
		{
			this.m_CharState.transform.eulerAngles = Camera.main.transform.eulerAngles;
		}
		if (this.m_fRotateStartClock != 0f)
		{
			float elapsedTime = Time.time - this.m_fRotateStartClock;
			float rotateProgress = elapsedTime / this.m_fRotateDurningClock;
			if (rotateProgress >= 1f)
			{
				base.gameObject.transform.rotation = this.m_EndQuaternion;
				this.m_fRotateStartClock = 0f;
				this.SetRotate(true);
			}
			else
			{
				Quaternion rotation = Quaternion.Lerp(this.m_StartQuaternion, this.m_EndQuaternion, rotateProgress);
				base.gameObject.transform.rotation = rotation;
				this.SetRotate(true);
			}
		}
	}

	/// <summary>
	/// Runs movement first, then the death timer, then rotation and the billboard, then talk. The
	/// component is disabled during Start, so none of this runs until the unit is ready.
	/// </summary>
	public void Update()
	{
		if (this.m_bCursorUnit)
		{
			return;
		}
		this.ActiveUpdate();
		if (this.mDead)
		{
			this.DeadProcces();
		}
		this.PostEtcUpdate();
		this.UpdateGeneralTalk();
	}

	/// <summary>
	/// The trigger request is sent only when CharInfo exists; the rest assumes that a client and
	/// CharInfo exist. Dead units lose their magic icon, buff effects, bonus, intrusion and
	/// matchless effects, and get the capture and boost effects where they apply. DEFAULT1 and
	/// WITH_ITEM fade the body and show the soul through SwitchRebirth(false, 0). DELAY starts
	/// DeadProcces. Any other rebirth value only stores the type.
	/// </summary>
	public void SetDead(int iRebirthType)
	{
		if (this.GetCharInfo() != null)
		{
			BattleREQ.GS_BATTLE_TRIGGER_REQ((short)this.GetBUID(), (sbyte)this.GetAlly(), this.GetCharInfo().GetCharKind());
		}
		this.PopupDeadItem();
		this.SetPlayerState(P_State.DEAD);
		this.OrderSound(E_VOICE_SOUND_TYPE.RETREAT);
		// Render state is cleared for the player's own unit only when the AI is not driving it.
		if (this.IsMyCharPlayer() && !this.IsNpcMode())
		{
			Battle.GetClient().RenderClear();
		}
		this.CreatBattleSkillBufImg(this);
		this.ClealBuffBattleSkillBuffEffect();
		if (this.m_pkBonusEffect != null)
		{
			this.m_pkBonusEffect.SetDestroyTime(0f);
			this.m_pkBonusEffect = null;
		}
		Battle.GetClient().check_plunder_gate_ani_play(this.GetAlly(), this.GetStartPosIndex(), this.GetCharKindInfo().GetCharKind());
		if (this.m_pkIntrusionffect != null)
		{
			this.m_pkIntrusionffect.SetDestroyTime(0f);
			this.m_pkIntrusionffect = null;
		}
		if (this.m_pkMatchlessEffectChar != null)
		{
			this.m_pkMatchlessEffectChar.SetDestroyTime(0f);
			this.m_pkMatchlessEffectChar = null;
		}
		if (this.m_pkMatchlessEffectAttack != null)
		{
			this.m_pkMatchlessEffectAttack.SetDestroyTime(0f);
			this.m_pkMatchlessEffectAttack = null;
		}
		if (this.m_pkMatchlessEffectEff != null)
		{
			this.m_pkMatchlessEffectEff.SetDestroyTime(0f);
			this.m_pkMatchlessEffectEff = null;
		}
		// A capture death adds a capture effect that lasts 10 seconds, on top of the idle pose
		// that SetPlayerState picks for capture.
		if (this.m_eDeadReason == eBATTLE_DEADREASON.BD_CAPTURE)
		{
			BaseEffectManager.GetInstance().CreateUnit(base.gameObject, base.gameObject, "capture_success", Vector3.zero, 10f);
		}
		this.ShowBoostEffect();
		this.m_eRebirtType = (eREBIRTHTYPE)iRebirthType;
		switch (this.m_eRebirtType)
		{
		case eREBIRTHTYPE.DEFAULT1:
			this.GetCharInfo().GetBase().SetFade_Alpha(false);
			this.SwitchRebirth(false, 0);
			break;
		case eREBIRTHTYPE.DELAY:
		{
			// mDead and mDeadTime must be set before DeletePlayer(false), because Update uses them
			// to run DeadProcces on the body that this partial delete leaves in place.
			this.mDead = true;
			this.mDeadTime = Time.time;
			this.DeletePlayer(false);
			// The BUID is cleared from its start-position grid and from the grid manager, so its
			// cells stop blocking placement and targeting.
			BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(this.mAlly, this.m_nStartPosIndex);
			if (battleGrid != null)
			{
				battleGrid.RemoveBUID((short)this.GetBUID());
			}
			NrGridManager grid_MANAGER = Battle.GetClient().GRID_MANAGER;
			if (battleGrid != null)
			{
				grid_MANAGER.RemoveBUID(this.mAlly, this.m_nStartPosIndex, (short)this.GetBUID());
			}
			// The attackable grid is refreshed only when no battle skill is selected (index -1)
			// and the room has no substate.
			if (Battle.GetClient().m_iBattleSkillIndex == -1 && Battle.GetClient().GetBattleRoomSubState() == eBATTLE_ROOM_SUBSTATE.BSS_NONE)
			{
				Battle.GetClient().GRID_MANAGER.ActiveAttackGridCanTarget();
			}
			break;
		}
		case eREBIRTHTYPE.WITH_ITEM:
			this.GetCharInfo().GetBase().SetFade_Alpha(false);
			this.SwitchRebirth(false, 0);
			break;
		}
	}

	/// <summary>
	/// The timeline is measured from mDeadTime. Normal and PvP deaths sink at 2 units per second
	/// from 2.5 s and are deleted at 6 s; example: death at t=100 sinks from 102.5 to 106, about 7
	/// units. Other reasons are deleted at 3 s without sinking. From 1 s onward, the quest update
	/// and retreat-info removal run on each frame until deletion.
	/// </summary>
	public void DeadProcces()
	{
		float deleteTime;
		if (this.m_eDeadReason == eBATTLE_DEADREASON.BD_NORMAL || this.m_eDeadReason == eBATTLE_DEADREASON.BD_PVP)
		{
			deleteTime = 6f;
			if (Time.time >= this.mDeadTime + 2.5f && base.gameObject != null)
			{
				Vector3 position = base.gameObject.transform.position;
				position.y -= Time.deltaTime * 2f;
				base.gameObject.transform.position = position;
			}
		}
		else
		{
			deleteTime = 3f;
		}
		if (Time.time >= this.mDeadTime + 1f)
		{
			NrQuestSystem instance = NrTSingleton<NrQuestSystem>.Instance;
			instance.UpdateMonQuestMessage(this.GetCharInfo().GetCharKind());
			if (Battle.GetClient().IsRetreatInfo(this.GetBUID()))
			{
				Battle.GetClient().DeleteRetreatInfo(this.GetBUID());
			}
		}
		if (Time.time >= this.mDeadTime + deleteTime)
		{
			this.DeletePlayer(true);
		}
	}

	/// <summary>
	/// Audio callback requested in SkillAttack. The AudioSource is found once on the model and
	/// cached. Without a source or a loaded asset, the call logs and returns. obj must be a
	/// TsAudio.RequestData. The item is marked for immediate unload only after a one-shot was
	/// started.
	/// </summary>
	public void OnPlayAudioByMySelf(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (this.mAudioSource == null)
		{
			this.mAudioSource = this.mModelRoot.GetComponentInChildren<AudioSource>();
		}
		if (this.mAudioSource == null)
		{
			TsLog.Log("Must Need AudioSource To Play Audio[ Trigger_SpeechBubble ]", new object[0]);
			return;
		}
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", new object[]
			{
				wItem.assetPath
			});
			return;
		}
		TsAudio.RequestData requestData = obj as TsAudio.RequestData;
		TsAudio tsAudio = TsAudioCreator.Create(requestData.baseData);
		if (tsAudio != null)
		{
			tsAudio.RefAudioSource = this.mAudioSource;
			tsAudio.RefAudioClip = (wItem.mainAsset as AudioClip);
			tsAudio.PlayOneShot();
			wItem.unloadImmediate = true;
		}
	}

	/// <summary>
	/// Does nothing without a general. The sprite is created once, reused on later calls, and
	/// parented to the general's root. It is placed 4 units above the name dummy and scaled to
	/// 0.085.
	/// </summary>
	public void MakeCharState(string szSprite, int width, int height)
	{
		if (this.GetCharInfo().GetGeneral() == null)
		{
			return;
		}
		if (this.m_CharState == null)
		{
			this.m_CharState = SimpleSprite.Create("CharState", Vector3.zero);
		}
		this.m_CharState.Setup((float)width, (float)height, szSprite);
		this.m_CharState.transform.parent = this.GetCharInfo().GetGeneral().GetGeneralRoot().transform;
		Vector3 nameDummyPosition = this.GetNameDummyPosition();
		nameDummyPosition.y += 4f;
		this.m_CharState.transform.position = nameDummyPosition;
		this.m_CharState.transform.localScale = new Vector3(0.085f, 0.085f, 0.085f);
	}

	/// <summary>
	/// Prints the general root, model root and grid scales to the console for inspection.
	/// </summary>
	public void ShowBattleCharScale()
	{
		if (this.mSubGen != null)
		{
			Teldetec.Console.Print(base.name + "3DChar Scale : " + this.mSubGen.transform.localScale);
		}
		if (this.mModelRoot != null)
		{
			Teldetec.Console.Print(base.name + "Model Root Scale : " + this.mModelRoot.transform.localScale);
		}
		Teldetec.Console.Print(base.name + "GRID Scale : " + base.transform.localScale);
	}

	/// <summary>
	/// With iDirection 1 the yaw becomes horizon - 360, so 90 becomes -270. A target player
	/// overrides the angle with a look-at rotation. A time of 0 applies the rotation at once; any
	/// other value runs over fTime / 10 seconds, so 5 gives 0.5 s, which PostEtcUpdate then
	/// interpolates.
	/// </summary>
	public void SetRotateDuriningTime(int horizon, float fTime, int iDirection, CPlayer TargetPlayer)
	{
		if (iDirection == 1)
		{
			horizon -= 360;
		}
		Quaternion quaternion = Quaternion.Euler(0f, (float)horizon, 0f);
		if (null != TargetPlayer)
		{
			quaternion = Quaternion.LookRotation(TargetPlayer.GetPosition() - this.GetPosition());
		}
		if (fTime == 0f)
		{
			base.gameObject.transform.rotation = quaternion;
			this.SetRotate(true);
		}
		else
		{
			this.m_StartQuaternion = base.gameObject.transform.rotation;
			this.m_EndQuaternion = quaternion;
			this.m_fRotateStartClock = Time.time;
			this.m_fRotateDurningClock = fTime / 10f;
		}
	}

	public eREBIRTHTYPE GetRebirtType()
	{
		return this.m_eRebirtType;
	}

	public short GetCharUnique()
	{
		return this.GetCharInfo().GetCharUnique();
	}

	/// <summary>
	/// Only positive boost counts show an effect. The key embeds the count, so 3 gives
	/// "ef_booster_x3_ui", and the effect is placed 15 units above the 3D root.
	/// </summary>
	public void ShowBoostEffect()
	{
		if (this.m_boost_num > 0)
		{
			GameObject rootGameObject = this.GetCharInfo().GetGeneral().Get3DGraphicData().GetRootGameObject();
			if (null != rootGameObject)
			{
				string strEffectUniqueName = string.Format("ef_booster_x{0}_ui", this.m_boost_num);
				Vector3 position = new Vector3(rootGameObject.transform.position.x, rootGameObject.transform.position.y + 15f, rootGameObject.transform.position.z);
				BaseEffectManager.GetInstance().CreateUnit(position, strEffectUniqueName);
			}
		}
	}

	public void ShowEffect(string strEffectKey, Vector3 vSize)
	{
		GameObject rootGameObject = this.GetCharInfo().GetGeneral().Get3DGraphicData().GetRootGameObject();
		if (null != rootGameObject)
		{
			BaseEffectManager.GetInstance().CreateUnit(rootGameObject, vSize, strEffectKey);
		}
	}

	/// <summary>
	/// The team becomes P when the new ally equals the client's own ally and observer otherwise.
	/// mAlly is updated after the team is set.
	/// </summary>
	public void ChangeAlly(eBF_ALLY eChangeAlly)
	{
		E_BF_ALLY_TEAM_TYPE team = E_BF_ALLY_TEAM_TYPE.BF_ALLY_TEAM_OBSERVER;
		NrCharGeneral nrCharGeneral = this.GetCharInfo().GetBase() as NrCharGeneral;
		if (Battle.GetClient().GetMyAlly() == eChangeAlly)
		{
			team = E_BF_ALLY_TEAM_TYPE.BF_ALLY_TEAM_P;
		}
		nrCharGeneral.SetTeamType(team);
		this.mAlly = eChangeAlly;
	}

	/// <summary>
	/// In fair mode, for the player's own unit, every true call refreshes the client's general and
	/// the party link. PostEtcUpdate calls this on each frame of a timed rotation.
	/// </summary>
	public void SetRotate(bool bRotate)
	{
		this.m_bRotate = bRotate;
		if (this.m_bRotate && Battle.GetClient() != null && Battle.GetClient().IsFairMode() && NrTSingleton<NrCharacterManager>.Instance.GetChar(1).IsSameCharUnique(this.GetCharUnique()))
		{
			Battle.GetClient().UpdateMyGeneral(this);
			NrTSingleton<CPartyLinkEffect>.Instance.Update_Party_LinkForce();
		}
	}

	public string GetName()
	{
		return this.GetCharInfo().GetName();
	}

	/// <summary>
	/// Flags are not shown on iPhone. Both ShowFlag and DeleteFlag wait for m_bReady, so they do
	/// nothing before Start completes.
	/// </summary>
	public void ShowFlag()
	{
		if (!TsPlatform.IsIPhone && this.GetReadyToPlay())
		{
			this.GetCharInfo().GetBase().ShowFlag();
		}
	}

	public void DeleteFlag()
	{
		if (this.GetReadyToPlay())
		{
			this.GetCharInfo().GetBase().Headup_Delete(E_HEADUP_LIST.HEADUP_FLAG);
		}
	}

	/// <summary>
	/// Clears queued talk once the unit is dead; a null list is left alone.
	/// </summary>
	public void UpdateGeneralTalk()
	{
		if (this.m_GeneralTalkList == null)
		{
			return;
		}
		if (this.IsDead())
		{
			this.m_GeneralTalkList.Clear();
			return;
		}
	}

	/// <summary>
	/// A unit counts as a boss when its MON_TYPE is 109 or when the boss table has a row keyed by
	/// its MON_TYPE rendered as a string.
	/// </summary>
	public bool IsBossType()
	{
		if (this.GetCharInfo().GetCharKindInfo().MON_TYPE == 109)
		{
			return true;
		}
		BATTLEBOSSCHAR_DATA battleBossCharData = this.GetBattleBossCharData();
		return battleBossCharData != null;
	}

	public BATTLEBOSSCHAR_DATA GetBattleBossCharData()
	{
		return NrTSingleton<NrBaseTableManager>.Instance.GetBattleBossCharData(this.GetCharInfo().GetCharKindInfo().MON_TYPE.ToString());
	}

	public void RefreshCharName()
	{
		if (this.GetCharInfo() != null && this.GetCharInfo().GetGeneral() != null)
		{
			this.GetCharInfo().GetGeneral().ChangeName();
			this.GetCharInfo().GetGeneral().RefreshCharName(false);
		}
	}

	/// <summary>
	/// Same kind-below-20 threshold that SwitchRebirth uses for its camera follow.
	/// </summary>
	public bool IsLord()
	{
		return !(this.GetCharInfo() == null) && this.GetCharInfo().GetCharKind() < 20;
	}

	public void SetForceTargetNumber(int iForceTargetNumber)
	{
		this.m_iForceTargetNumber = iForceTargetNumber;
	}

	public void HideForceTargetEffect()
	{
		if (this.m_ForceTargetEffect != null)
		{
			this.m_ForceTargetEffect.SetDestroyTime(0f);
			this.m_ForceTargetEffect = null;
		}
	}

	/// <summary>
	/// Uses the full 3D distance, and the limit is inclusive.
	/// </summary>
	public bool IsRange(CPlayer Player, float fRange)
	{
		float distance = Vector3.Distance(this.GetPosition(), Player.GetPosition());
		return distance <= fRange;
	}

	public GameObject GetRootGameObject()
	{
		if (this.GetCharInfo() != null && this.GetCharInfo().GetGeneral() != null && this.GetCharInfo().GetGeneral().Get3DGraphicData() != null && null != this.GetCharInfo().GetGeneral().Get3DGraphicData().GetRootGameObject())
		{
			return this.GetCharInfo().GetGeneral().Get3DGraphicData().GetRootGameObject();
		}
		return null;
	}

	/// <summary>
	/// Sets an absolute yaw and discards any pitch or roll.
	/// </summary>
	public void SetLookAngle(float fLookAngle)
	{
		Vector3 euler = new Vector3(0f, fLookAngle, 0f);
		base.transform.rotation = Quaternion.Euler(euler);
	}

	public void SetAnimationSpeed(float fAnimationSpeed)
	{
		if (this.mMonoAniArray == null)
		{
			return;
		}
		foreach (CAnicontrol canicontrol in this.mMonoAniArray)
		{
			foreach (object obj in canicontrol.GetComponent<Animation>())
			{
				AnimationState animationState = (AnimationState)obj;
				animationState.speed = fAnimationSpeed;
			}
		}
	}

	/// <summary>
	/// Toggles renderers instead of deactivating objects, so the model's GameObjects stay active.
	/// The name dummy is switched with the model.
	/// </summary>
	public void ShowPlayerModel(bool _bShow)
	{
		SkinnedMeshRenderer[] skinnedRenderers = this.mModelRoot.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (skinnedRenderers != null)
		{
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedRenderers)
			{
				skinnedMeshRenderer.enabled = _bShow;
			}
		}
		MeshRenderer[] meshRenderers = this.mModelRoot.GetComponentsInChildren<MeshRenderer>();
		if (meshRenderers != null)
		{
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				meshRenderer.enabled = _bShow;
			}
		}
		GameObject nameDummy = this.GetNameDummy();
		if (nameDummy != null)
		{
			nameDummy.SetActive(_bShow);
		}
	}

	/// <summary>
	/// Returns the cells covered by the unit's footprint anchored at nGridPos, or null without a
	/// grid. Width 3, height 3, size 2x2: anchor 4 gives 4, 5, 7, 8, while anchor 2 gives only 2
	/// and 5. Unlike IsEnablePos, a partial footprint is returned rather than rejected.
	/// </summary>
	public int[] GetGridIndexFromCharSize(short nGridPos)
	{
		BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(this.mAlly, this.GetStartPosIndex());
		if (battleGrid == null)
		{
			return null;
		}
		List<int> gridIndices = new List<int>();
		gridIndices.Clear();
		int battleSizeX = this.GetCharKindInfo().GetBattleSizeX();
		int battleSizeY = this.GetCharKindInfo().GetBattleSizeY();
		int gridX = nGridPos % battleGrid.m_nWidthCount;
		int gridY = nGridPos / battleGrid.m_nWidthCount;
		for (int i = 0; i < battleSizeY; i++)
		{
			for (int j = 0; j < battleSizeX; j++)
			{
				int gridIndex = gridX + j + (gridY + i) * battleGrid.m_nWidthCount;
				// Dividing by the width confirms the cell is still on row gridY + i. A unit placed
				// at the right edge would otherwise spill onto the start of the next row.
				if (gridIndex / battleGrid.m_nWidthCount == gridY + i)
				{
					if (gridIndex >= 0)
					{
						if (gridIndex < battleGrid.m_nHeightCount * battleGrid.m_nWidthCount)
						{
							gridIndices.Add(gridIndex);
						}
					}
				}
			}
		}
		return gridIndices.ToArray();
	}

	/// <summary>
	/// Falls back to the unit's current position when its grid is missing.
	/// </summary>
	public Vector3 GetCenterBack()
	{
		BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(this.mAlly, this.GetStartPosIndex());
		if (battleGrid == null)
		{
			return this.GetPosition();
		}
		return battleGrid.GetCenterBack();
	}

	public void SetNextOrderTarget(short buid)
	{
		this.m_nNextOrderTargetBUID = buid;
	}

	/// <summary>
	/// A unit without attack info gets a range of 1.
	/// </summary>
	public float GetAttackRange()
	{
		CHARKIND_ATTACKINFO attackInfo = this.GetAttackInfo();
		if (attackInfo != null)
		{
			return attackInfo.fAttackRange;
		}
		return 1f;
	}

	public CHARKIND_ATTACKINFO GetAttackInfo()
	{
		if (this.m_pkCharKindInfo != null)
		{
			return this.m_pkCharKindInfo.GetCHARKIND_ATTACKINFO();
		}
		return null;
	}

	/// <summary>
	/// Other units read the general from their person info. For the player's own unit, the lookup
	/// first uses the SolID narrowed to int and then retries with the full long value.
	/// </summary>
	public NrGeneral GetGeneralInfo()
	{
		if (!this.IsMyCharPlayer())
		{
			return this.GetPersonInfo().GetGeneral();
		}
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral((int)this.GetSolID());
		if (general == null)
		{
			general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.GetSolID());
		}
		return general;
	}

	public NrPersonBase GetPersonInfo()
	{
		return this.mCharInfo.GetPersonInfo();
	}

	/// <summary>
	/// Assumes that both the kind info and its attack info exist.
	/// </summary>
	public byte GetJobType()
	{
		return this.m_pkCharKindInfo.GetCHARKIND_ATTACKINFO().nJobType;
	}

	/// <summary>
	/// Stores the skill's base and detail at the kind's level. OrderReq later sends the stored
	/// unique in iPara[4] for a move that is followed by a skill.
	/// </summary>
	public void SetBattleSkillCurrent(int skillUnique)
	{
		int skillLevel = 0;
		if (this.m_eCharKindType == Protocol.Plugin.Define.eCharKindType.Pet || this.m_eCharKindType == Protocol.Plugin.Define.eCharKindType.Summon)
		{
			skillLevel = this.GetCharKindInfo().GetBattleSkillLevel(skillUnique);
		}
		else
		{
			skillLevel = this.GetCharKindInfo().GetBattleSkillLevel(skillUnique);
		}
		this.m_CurrentBattleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(skillUnique);
		this.m_CurrentBattleSkillDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(skillUnique, skillLevel);
	}

	public int GetBattleSkillLevelByUnique(int skillUnique)
	{
		int result = 0;
		if (this.m_eCharKindType == Protocol.Plugin.Define.eCharKindType.Pet || this.m_eCharKindType == Protocol.Plugin.Define.eCharKindType.Summon)
		{
			result = this.GetCharKindInfo().GetBattleSkillLevel(skillUnique);
		}
		else
		{
			result = this.GetCharKindInfo().GetBattleSkillLevel(skillUnique);
		}
		return result;
	}

	public int SelectBattleSkillByWeapon()
	{
		return 0;
	}

	/// <summary>
	/// Scans the 5 buff slots. Each slot with a nonzero effect code plays its end effect and
	/// deletes buff units for this BUID. The slot data itself is not reset here.
	/// </summary>
	public void ClealBuffBattleSkillBuffEffect()
	{
		for (int i = 0; i < 5; i++)
		{
			if (this.m_BattleSkillBufData[i].BSkillBufEffectCode > 0U)
			{
				this.DelltBuffBattleSkillEffect(this.m_BattleSkillBufData[i].BSkillBufEffectCode, this.m_BattleSkillBufData[i].BSkillBufSkillUnique, this.GetBUID());
			}
		}
	}

	/// <summary>
	/// The end effect plays only for a positive skill unique, and buff units are deleted only for a
	/// nonzero effect code. The two checks are independent.
	/// </summary>
	public void DelltBuffBattleSkillEffect(uint effectNum, int _BSkillBufSkillUnique, int _PlayerBUID)
	{
		if (_BSkillBufSkillUnique > 0)
		{
			this.SetBuffBattleSkillEndEffect(_BSkillBufSkillUnique);
		}
		if (effectNum > 0U)
		{
			BaseEffectManager.GetInstance().DeleteBuffSkillUnit(_PlayerBUID);
		}
	}

	/// <summary>
	/// Returns 1 when the end effect was created and 0 otherwise. The skill must exist in the
	/// manager.
	/// </summary>
	public uint SetBuffBattleSkillEndEffect(int BSkillBufSkillUnique)
	{
		uint result = 0U;
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(BSkillBufSkillUnique);
		string effectCode = "HIT";
		effectCode = battleSkillBase.GetBSkillBuffEndEffectCode();
		if (!string.IsNullOrEmpty(effectCode))
		{
			BaseEffect baseEffect = BaseEffectManager.GetInstance().CreateUnit(base.gameObject, base.gameObject, effectCode, Vector3.zero);
			if (baseEffect != null)
			{
				result = 1U;
			}
		}
		return result;
	}

	/// <summary>
	/// Plays the hit effect on this unit for 1 second, raised 3 units.
	/// </summary>
	public void SetHitEffect()
	{
		string effectCode = "battle_hit";
		if (!string.IsNullOrEmpty(effectCode))
		{
			BaseEffectManager.GetInstance().CreateUnit(base.gameObject, base.gameObject, effectCode, 1f, new Vector3(0f, 3f, 0f));
		}
	}

	/// <summary>
	/// Assigned as the Finish callback in SkillAttack to turn the caster back to its grid facing.
	/// </summary>
	private void ReturnCharRotate()
	{
		this.SetLookAngle(this.GetGridRotate());
	}

	/// <summary>
	/// Rejects a null, dead or same-side target, another ally's turn, a non-battle room or a unit
	/// not in PLAYER_TURN. From CanAttack: -1 shows notify 29; -2 sends a move with attack queued
	/// as the next order; 1 sends the attack and waits; -3 resets the orders and returns -1. Other
	/// codes, such as -4, return 1 without sending anything.
	/// </summary>
	public int OrderAttack(CPlayer _Target, short nGridPos, Vector3 veAttackPos)
	{
		if (_Target == null)
		{
			return -1;
		}
		if (_Target.IsDead())
		{
			return -1;
		}
		if (_Target && _Target.ValidAlly(this.mAlly))
		{
			NrTSingleton<NrLogSystem>.Instance.AddString("OrderAttack !AttackAble");
			return -1;
		}
		if (Battle.GetClient().GetCurrentAlly() != this.mAlly)
		{
			return -1;
		}
		if (Battle.GetClient().GetBattleRoomState() != eBATTLE_ROOM_STATE.BS_BATTLE)
		{
			return -1;
		}
		if (this.GetTurnState() != eBATTLE_TURN_STATE.PLAYER_TURN)
		{
			return -1;
		}
		short attackGrid = -1;
		int canAttackResult = this.CanAttack(_Target, nGridPos, veAttackPos, ref attackGrid);
		int result = 1;
		if (canAttackResult == -1)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("29"), SYSTEM_MESSAGE_TYPE.BATTLE_NOTIFY);
			return -1;
		}
		if (canAttackResult == -2)
		{
			this.SetNextOrder(eBATTLE_ORDER.BO_ATTACK);
			this.SetNextOrderTarget((short)_Target.GetBUID());
			this.OrderReq(eBATTLE_ORDER.BO_MOVE, _Target.GetBUID(), attackGrid);
		}
		else if (canAttackResult == 1)
		{
			this.OrderReq(eBATTLE_ORDER.BO_ATTACK, _Target.GetBUID(), attackGrid);
			this.SetPlayerState(P_State.WAIT);
		}
		else if (canAttackResult == -3)
		{
			this.SetCurrentOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrderTarget(-1);
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Index 4 must lie in 0..8; anything else is ignored. The value is cast to the event animation
	/// type.
	/// </summary>
	public void Attack(int[] _nParam)
	{
		if (_nParam[4] < 0 || _nParam[4] >= 9)
		{
			return;
		}
		Protocol.Plugin.Define.eCharAniTypeForEvent eAniTypeForEvent = (Protocol.Plugin.Define.eCharAniTypeForEvent)_nParam[4];
		this.SetAnimationTypeForEvent(eAniTypeForEvent);
	}

	/// <summary>
	/// Both normal and critical stay attacks map to the right attack, combo 02 maps to the combo
	/// attack, and run attacks map to the magic attack. Unlisted values keep the right attack. The
	/// enum member name is passed as the clip name.
	/// </summary>
	public void SetAnimationTypeForEvent(Protocol.Plugin.Define.eCharAniTypeForEvent _eAniTypeForEvent)
	{
		NrCharDefine.eCharAnimationType eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_ATTACK_RIGHT;
		switch (_eAniTypeForEvent)
		{
		case Protocol.Plugin.Define.eCharAniTypeForEvent.STAY_NORMAL_ATTACK_01:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_ATTACK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.STAY_NORMAL_ATTACK_02:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_COMBOATTACK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.STAY_CRITICAL_ATTACK_01:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_ATTACK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.STAY_SKILL_ATTACK_01:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_ATTACK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.STAY_SKILL_ATTACK_02:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_ATTACK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.RUN_NORMAL_ATTACK_01:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_MAGIC_ATK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.RUN_NORMAL_ATTACK_02:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_MAGIC_ATK_RIGHT;
			break;
		case Protocol.Plugin.Define.eCharAniTypeForEvent.RUN_NORMAL_ATTACK_03:
			eAnimationType = NrCharDefine.eCharAnimationType.ANITYPE_MAGIC_ATK_RIGHT;
			break;
		}
		this.OrderAnimation(eAnimationType.ToString());
	}

	public void SetAnimationType(NrCharDefine.eCharAnimationType _eAniType)
	{
		this.OrderAnimation(_eAniType.ToString());
	}

	public bool SetCheckBattleSkillIndex(int _Index)
	{
		return this.SetBattleSkillIndex(_Index);
	}

	/// <summary>
	/// Always succeeds. SkillAttack resets the index to -1 after casting.
	/// </summary>
	public bool SetBattleSkillIndex(int _Index)
	{
		this.mBattleSkillIndex = _Index;
		return true;
	}

	/// <summary>
	/// Returns 0 only when the skill is known and its type is not 1. Unknown ids pass through
	/// unchanged. GetCurrentBattleID_First applies the same rule to slot 0.
	/// </summary>
	public int GetCurrentBattleID()
	{
		int battleSkillID = this.GetCharInfo().GetBattleSkillID(this.mBattleSkillIndex);
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(battleSkillID);
		if (battleSkillBase != null && battleSkillBase.m_nSkillType != 1)
		{
			return 0;
		}
		return battleSkillID;
	}

	public int GetCurrentBattleID_First()
	{
		int battleSkillID = this.GetCharInfo().GetBattleSkillID(0);
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(battleSkillID);
		if (battleSkillBase != null && battleSkillBase.m_nSkillType != 1)
		{
			return 0;
		}
		return battleSkillID;
	}

	/// <summary>
	/// Refuses under unit bit 2, after turn end, for id 0, or for a known skill whose type is not
	/// 1. On success it only sets WAIT and sends no packet.
	/// </summary>
	public bool OrderGlobalBattleSkill(int iBattleSkillID)
	{
		if (this.IsBattleUnitATB(2))
		{
			return false;
		}
		if (this.IsTurnEnd())
		{
			return false;
		}
		if (iBattleSkillID == 0)
		{
			return false;
		}
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(iBattleSkillID);
		if (battleSkillBase != null && battleSkillBase.m_nSkillType != 1)
		{
			return false;
		}
		this.SetPlayerState(P_State.WAIT);
		return true;
	}

	/// <summary>
	/// Limited to the player's own unit on its turn in a battle room. Index -1 takes the item skill
	/// from the arguments, and both must be positive. Indexes of 0 and above use
	/// SelectBattleSkillByWeapon. Under character bit 32, only skills with item type 1 are allowed.
	/// CanBattleSkill -2 stores the skill and sends a move first, 1 sends the skill, -5 shows
	/// notify 353, and -6 shows notify 352; -3 and -6 reset the orders.
	/// </summary>
	public bool OrderSkill(int iBattleSkillIndex, CPlayer pkTargetChar, Vector3 pos, short nGridPos, int ItemBattleSkillUnique, int ItemBattleSkillLevel)
	{
		if (pkTargetChar == null)
		{
			return false;
		}
		if (!this.IsMyCharPlayer())
		{
			return false;
		}
		if (Battle.GetClient().GetCurrentAlly() != this.mAlly)
		{
			return false;
		}
		if (Battle.GetClient().GetBattleRoomState() != eBATTLE_ROOM_STATE.BS_BATTLE)
		{
			return false;
		}
		if (this.GetTurnState() != eBATTLE_TURN_STATE.PLAYER_TURN)
		{
			return false;
		}
		int skillUnique = 0;
		int skillLevel = 0;
		if (iBattleSkillIndex == -1)
		{
			if (ItemBattleSkillUnique <= 0 || ItemBattleSkillLevel <= 0)
			{
				return false;
			}
			skillUnique = ItemBattleSkillUnique;
			skillLevel = ItemBattleSkillLevel;
		}
		if (iBattleSkillIndex > -1 && skillUnique == 0)
		{
			skillUnique = this.SelectBattleSkillByWeapon();
			skillLevel = this.GetCharKindInfo().GetBattleSkillLevel(skillUnique);
		}
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(skillUnique);
		BATTLESKILL_DETAIL battleSkillDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(skillUnique, skillLevel);
		if (battleSkillBase == null || battleSkillDetail == null)
		{
			return false;
		}
		if (this.IsBattleCharATB(32) && battleSkillBase.m_nSkillItemType != 1)
		{
			return false;
		}
		int canSkillResult = 0;
		bool result = false;
		canSkillResult = this.CanBattleSkill(pkTargetChar, pos, battleSkillBase, battleSkillDetail);
		if (canSkillResult == -1)
		{
			return false;
		}
		if (canSkillResult == -2)
		{
			this.SetNextOrder(eBATTLE_ORDER.BO_SKILL);
			this.SetNextOrderTarget((short)pkTargetChar.GetBUID());
			this.SetBattleSkillCurrent(battleSkillBase.m_nSkillUnique);
			this.OrderReq(eBATTLE_ORDER.BO_MOVE, pkTargetChar.GetBUID(), nGridPos);
			result = true;
		}
		else if (canSkillResult == 1)
		{
			this.OrderReq(eBATTLE_ORDER.BO_SKILL, pkTargetChar.GetBUID(), nGridPos);
			this.SetPlayerState(P_State.WAIT);
			result = true;
		}
		else if (canSkillResult == -3)
		{
			this.SetCurrentOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrderTarget(-1);
			result = false;
		}
		else if (canSkillResult == -5)
		{
			this.SetCurrentOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrderTarget(-1);
			string notifyText = string.Empty;
			notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("353");
			if (notifyText != string.Empty)
			{
				Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.NEGATIVE_1);
			}
			result = false;
		}
		else if (canSkillResult == -6)
		{
			this.SetCurrentOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.SetNextOrderTarget(-1);
			string notifyText = string.Empty;
			notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("352");
			if (notifyText != string.Empty)
			{
				Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.NEGATIVE_1);
			}
			result = false;
		}
		return result;
	}

	/// <summary>
	/// _Para[2] is the skill unique, and _Para[4] equal to 6 makes the caster its own target. When
	/// the target is on the client's side, the caster effect's Finish restores the grid facing. A
	/// MAGIC_SOUND of "0" skips the voice. Each cast plays MAGIC_ATK, costs 50 MP floored at 0, and
	/// resets the skill index.
	/// </summary>
	public bool SkillAttack(CPlayer _Target, int[] _Para, int _OrderUnique)
	{
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(_Para[2]);
		if (battleSkillBase == null)
		{
			return false;
		}
		int targetType = _Para[4];
		if (targetType == 6)
		{
			_Target = this;
		}
		if (!_Target)
		{
			return false;
		}
		P_State _State = P_State.MAGIC_ATK;
		BaseEffect baseEffect = null;
		string effectCode = string.Empty;
		effectCode = battleSkillBase.GetBSkillCasterEffectCode();
		if (!string.IsNullOrEmpty(effectCode))
		{
			baseEffect = BaseEffectManager.GetInstance().CreateUnit(base.gameObject, _Target.gameObject, effectCode, Vector3.zero);
		}
		if (baseEffect != null && _Target.GetAlly() == Battle.GetClient().GetMyAlly())
		{
			baseEffect.Finish = new Action(this.ReturnCharRotate);
		}
		CHARKIND_INFO charKindInfo = this.GetCharInfo().GetCharKindInfo();
		if (charKindInfo != null && !charKindInfo.MAGIC_SOUND.Equals("0"))
		{
			TsAudioManager.Container.RequestAudioClip("CHAR", "VOX-SKILL-GENERAL", charKindInfo.MAGIC_SOUND, new TsBundle.PostProcPerItem(this.OnPlayAudioByMySelf));
		}
		this.SetPlayerState(_State);
		this.SetMp(this.GetMP() - 50f);
		this.SetBattleSkillIndex(-1);
		return true;
	}

	/// <summary>
	/// Same caster effect and MAGIC_ATK pose as SkillAttack, but without self-targeting, sound, MP
	/// cost or index reset.
	/// </summary>
	public bool SkillAttack_Trgger(CPlayer _Target, int[] _Para, int _OrderUnique)
	{
		if (!_Target)
		{
			return false;
		}
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(_Para[2]);
		if (battleSkillBase == null)
		{
			return false;
		}
		string effectCode = string.Empty;
		effectCode = battleSkillBase.GetBSkillCasterEffectCode();
		if (!string.IsNullOrEmpty(effectCode))
		{
			BaseEffectManager.GetInstance().CreateUnit(base.gameObject, _Target.gameObject, effectCode, Vector3.zero);
		}
		this.SetPlayerState(P_State.MAGIC_ATK);
		return true;
	}

	/// <summary>
	/// True only for a dead target. An ItemUnique of 2147483647 or more is logged as out of int
	/// range, yet the result is still true. No packet is sent here.
	/// </summary>
	public bool OrderRebirth(CPlayer Target, long ItemUnique)
	{
		if (Target.IsDead())
		{
			if (ItemUnique >= 2147483647L)
			{
				TsLog.LogError("Not Int Rage Unique " + ItemUnique, new object[0]);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs a manager for Battle.MyAlly. Selection happens only for the player's own unit when its
	/// auto type is not BF_AUTO_EXC, and the camera moves only on request.
	/// </summary>
	public void OrderFocus(bool bMoveCamera)
	{
		Battle client = Battle.GetClient();
		if (client.GetPlayerMgr(Battle.MyAlly) != null)
		{
			if (this.IsMyCharPlayer() && this.GetMyCharAutoBattle() != E_BF_AUTO_TYPE.BF_AUTO_EXC)
			{
				Battle.GetClient().SelectCharacter((short)this.GetBUID());
			}
			if (bMoveCamera)
			{
				client.CurrentOrderCurrentPlayerCameraSet();
			}
		}
	}

	/// <summary>
	/// The action camera style 1 fires during a critical attack only when the unit is visible and
	/// its team is O.
	/// </summary>
	public void OnActionEvent()
	{
		if (this.GetPlayerState() == P_State.CRIT_ATTACK && null != this.mVisibleState && this.mVisibleState.IsVisible())
		{
			bool isTeamO = this.GetCharInfo().GetGeneral().GetTeamType() == E_BF_ALLY_TEAM_TYPE.BF_ALLY_TEAM_O;
			if (isTeamO)
			{
				CameraTBS.ActionCamera(1);
			}
		}
	}

	/// <summary>
	/// Needs the same start index, a nonnegative new cell that differs from the current one, this
	/// ally's turn and PLAYER_TURN. Negative EnableChangePos codes are passed through, including -2
	/// once the one reposition has been used. 0 checks a plain move. A positive count checks a
	/// swap, where each occupant must fit at this unit's cell + i. The call returns the order
	/// unique and clears m_bChangePos.
	/// </summary>
	public int OrderChangePosReq(short nStartPosindex, short nGridPos)
	{
		if (nStartPosindex != this.GetStartPosIndex())
		{
			return -1;
		}
		if (nGridPos < 0)
		{
			return -1;
		}
		if (this.GetGridPos() == nGridPos)
		{
			return -1;
		}
		if (Battle.GetClient().GetCurrentAlly() != this.mAlly)
		{
			return -1;
		}
		if (this.GetTurnState() != eBATTLE_TURN_STATE.PLAYER_TURN)
		{
			return -1;
		}
		BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(this.mAlly, this.GetStartPosIndex());
		// The index must be below width times height; 9 is rejected on a 3 by 3 grid.
		if (nGridPos >= battleGrid.m_nWidthCount * battleGrid.m_nHeightCount)
		{
			return -1;
		}
		List<short> occupantBUIDs = new List<short>();
		occupantBUIDs.Clear();
		int checkResult = this.EnableChangePos(this.GetCharKindInfo(), (sbyte)nGridPos, battleGrid, ref occupantBUIDs);
		if (checkResult < 0)
		{
			return checkResult;
		}
		bool isPlainMove = false;
		if (checkResult == 0)
		{
			isPlainMove = true;
		}
		if (isPlainMove)
		{
			if (!this.IsEnablePos(this.GetCharKindInfo(), (sbyte)nGridPos, battleGrid, -1, (short)this.GetBUID()))
			{
				return -1;
			}
		}
		else
		{
			// Example, width 3: this 1x1 unit at cell 0 targets cell 4, which holds unit B.
			// occupantBUIDs[0] is B, so B is checked at 0 + 0 = 0, ignoring both units' own BUIDs.
			short gridPos = this.GetGridPos();
			for (int i = 0; i < occupantBUIDs.Count; i++)
			{
				if (occupantBUIDs[i] > -1)
				{
					CPlayer playerByBUID = Battle.GetClient().GetPlayerByBUID((int)occupantBUIDs[i]);
					if (!(playerByBUID == null))
					{
						if (!this.IsEnablePos(playerByBUID.GetCharKindInfo(), (sbyte)(gridPos + i), battleGrid, (short)this.GetBUID(), (short)playerByBUID.GetBUID()))
						{
							return -1;
						}
						if (!this.IsOverLapPos(battleGrid, playerByBUID.GetCharKindInfo(), (short)(gridPos + i), nGridPos))
						{
							return -1;
						}
					}
				}
			}
		}
		int result = -1;
		// Order type 6 carries the target cell in iPara[0] and names no target unit.
		GS_BF_ORDER_REQ orderReq = new GS_BF_ORDER_REQ();
		orderReq.iCharUnique = this.GetCharInfo().CharUnique;
		orderReq.iFromBFCharUnique = this.GetBUID();
		orderReq.iToBFCharUnique = -1;
		orderReq.iBFOrderType = 6;
		orderReq.cBFOrderUnique.Init(this.GetBUID());
		result = orderReq.cBFOrderUnique.iOrderUnique;
		orderReq.iPara[0] = (int)nGridPos;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BF_ORDER_REQ, orderReq);
		if (orderReq.iBFOrderType != 6)
		{
			Battle.GetClient().SelectNextChar();
		}
		this.m_bChangePos = false;
		return result;
	}

	/// <summary>
	/// The footprint must fit inside the grid: with width 4, column 3 and size 2, 3 + 2 &gt; 4
	/// fails. Each cell must be active and either empty or held by nExceptBUID or nMyBUID. An
	/// except value of -1 exempts nothing, because occupied cells hold ids above -1.
	/// </summary>
	public bool IsEnablePos(NrCharKindInfo pkKindInfo, sbyte nGridPos, BATTLE_POS_GRID start_pos, short nExceptBUID, short nMyBUID)
	{
		if (nGridPos < 0)
		{
			return false;
		}
		int battleSizeX = pkKindInfo.GetBattleSizeX();
		int battleSizeY = pkKindInfo.GetBattleSizeY();
		int gridX = nGridPos % start_pos.m_nWidthCount;
		int gridY = nGridPos / start_pos.m_nWidthCount;
		if (gridX + battleSizeX > start_pos.m_nWidthCount)
		{
			return false;
		}
		if (gridY + battleSizeY > start_pos.m_nHeightCount)
		{
			return false;
		}
		for (int i = 0; i < battleSizeY; i++)
		{
			for (int j = 0; j < battleSizeX; j++)
			{
				int gridIndex = gridX + j + (gridY + i) * start_pos.m_nWidthCount;
				if (gridIndex < 0)
				{
					return false;
				}
				if (gridIndex >= start_pos.m_nHeightCount * start_pos.m_nWidthCount)
				{
					return false;
				}
				if (start_pos.m_veBUID[gridIndex] > -1 && start_pos.m_veBUID[gridIndex] != nExceptBUID && start_pos.m_veBUID[gridIndex] != nMyBUID)
				{
					return false;
				}
				if (!start_pos.m_vebActive[gridIndex])
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns -1 for bad input or when the footprint leaves the grid or covers an inactive cell,
	/// and -2 once the reposition has been used. Otherwise it returns how many footprint cells
	/// other units hold; a unit covering two cells counts twice. The list is sized to the
	/// footprint, with -1 marking free cells.
	/// </summary>
	private int EnableChangePos(NrCharKindInfo pkKindInfo, sbyte nGridPos, BATTLE_POS_GRID start_pos, ref List<short> veBUID)
	{
		if (pkKindInfo == null)
		{
			return -1;
		}
		if (nGridPos < 0)
		{
			return -1;
		}
		if (!this.m_bChangePos)
		{
			return -2;
		}
		int battleSizeX = pkKindInfo.GetBattleSizeX();
		int battleSizeY = pkKindInfo.GetBattleSizeY();
		int cellCount = battleSizeX * battleSizeY;
		int gridX = nGridPos % start_pos.m_nWidthCount;
		int gridY = nGridPos / start_pos.m_nWidthCount;
		if (gridX + battleSizeX > start_pos.m_nWidthCount)
		{
			return -1;
		}
		if (gridY + battleSizeY > start_pos.m_nHeightCount)
		{
			return -1;
		}
		// cellIdx walks the footprint in row-major order, so veBUID[i] lines up with footprint cell
		// i. The swap check in OrderChangePosReq relies on that order.
		int cellIdx = 0;
		int otherUnitCount = 0;
		veBUID.Clear();
		for (int i = 0; i < cellCount; i++)
		{
			veBUID.Add(-1);
		}
		for (int j = 0; j < battleSizeY; j++)
		{
			for (int k = 0; k < battleSizeX; k++)
			{
				int gridIndex = gridX + k + (gridY + j) * start_pos.m_nWidthCount;
				if (gridIndex < 0)
				{
					return -1;
				}
				if (gridIndex >= start_pos.m_nHeightCount * start_pos.m_nWidthCount)
				{
					return -1;
				}
				if (start_pos.m_veBUID[gridIndex] > -1 && start_pos.m_veBUID[gridIndex] != this.GetBUID())
				{
					veBUID[cellIdx] = start_pos.m_veBUID[gridIndex];
					otherUnitCount++;
				}
				if (!start_pos.m_vebActive[gridIndex])
				{
					return -1;
				}
				cellIdx++;
			}
		}
		return otherUnitCount;
	}

	/// <summary>
	/// Builds the target unit's footprint at nTargetMoveGrid. It returns false when any argument is
	/// missing or negative or when the footprint would leave the grid.
	/// </summary>
	private bool IsOverLapPos(BATTLE_POS_GRID start_pos, NrCharKindInfo pkTargetKindInfo, short nTargetMoveGrid, short nMoveGrid)
	{
		if (pkTargetKindInfo == null)
		{
			return false;
		}
		if (nTargetMoveGrid < 0)
		{
			return false;
		}
		if (nMoveGrid < 0)
		{
			return false;
		}
		List<int> list = new List<int>();
		list.Clear();
		List<int> targetGridList = new List<int>();
		targetGridList.Clear();
		int battleSizeX = pkTargetKindInfo.GetBattleSizeX();
		int battleSizeY = pkTargetKindInfo.GetBattleSizeY();
		int gridX = nTargetMoveGrid % start_pos.m_nWidthCount;
		int gridY = nTargetMoveGrid / start_pos.m_nWidthCount;
		if (gridX + battleSizeX > start_pos.m_nWidthCount)
		{
			return false;
		}
		if (gridY + battleSizeY > start_pos.m_nHeightCount)
		{
			return false;
		}
		for (int i = 0; i < battleSizeY; i++)
		{
			for (int j = 0; j < battleSizeX; j++)
			{
				int gridIndex = gridX + j + (gridY + i) * start_pos.m_nWidthCount;
				if (gridIndex < 0)
				{
					return false;
				}
				if (gridIndex >= start_pos.m_nHeightCount * start_pos.m_nWidthCount)
				{
					return false;
				}
				targetGridList.Add(gridIndex);
			}
		}
		for (int k = 0; k < list.Count; k++)
		{
			for (int l = 0; l < targetGridList.Count; l++)
			{
				if (list[k] == targetGridList[l])
				{
					return false;
				}
			}
		}
		return true;
	}

	public int OrderAttackLandReq(Vector3 vePos)
	{
		return -1;
	}

	/// <summary>
	/// Acknowledgements are kept in arrival order and applied one per PopOrderACK call.
	/// </summary>
	public void EnOrderACK(GS_BF_ORDER_ACK _OrderACK)
	{
		this.mOrderACKQueue.Enqueue(_OrderACK);
	}

	/// <summary>
	/// The head is removed only when DoOrderACK reports it done. A deferred skill or a missing
	/// target stays at the head, is retried on the next call, and holds back later
	/// acknowledgements.
	/// </summary>
	public void PopOrderACK()
	{
		if (0 < this.mOrderACKQueue.Count)
		{
			GS_BF_ORDER_ACK packet = this.mOrderACKQueue.Peek();
			if (this.DoOrderACK(packet))
			{
				this.mOrderACKQueue.Dequeue();
			}
		}
	}

	/// <summary>
	/// Returns false without a client, or for attacks and skills whose target BUID is unknown, so
	/// the caller retries. For skills, the first arrival starts a one-second wait and returns
	/// false; example: first seen at t=20, refused at 20.5, applied at 21.01. With iPara[0] equal
	/// to 1, the wait is skipped.
	/// </summary>
	private bool DoOrderACK(GS_BF_ORDER_ACK _OrderACK)
	{
		bool result = true;
		Battle client = Battle.GetClient();
		if (client == null)
		{
			return false;
		}
		CPlayer playerByBUID = client.GetPlayerByBUID(_OrderACK.iToBFCharUnique);
		int iOrderUnique = _OrderACK.CBTOrderUnique.iOrderUnique;
		eBATTLE_ORDER orderType = (eBATTLE_ORDER)_OrderACK.iBFOrderType;
		switch (orderType)
		{
		case eBATTLE_ORDER.BO_ATTACK:
			if (playerByBUID == null)
			{
				return false;
			}
			this.SetCurrentOrder(eBATTLE_ORDER.BO_ATTACK);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.Attack(_OrderACK.iPara);
			this.LookTarget(playerByBUID);
			// Job types 1 and 2 get no queued action uniques and no effect element here.
			if (this.GetAttackInfo().nJobType != 1)
			{
				if (this.GetAttackInfo().nJobType != 2)
				{
					// iPara[4] counts the hits: a value from 1 to 8 enqueues that many action
					// uniques, and PhsicActionUpdate consumes one per D_1 animation event.
					int hitCount = _OrderACK.iPara[4];
					if (0 < hitCount && hitCount < 9)
					{
						for (int i = 0; i < hitCount; i++)
						{
							this.EnActionUnique(iOrderUnique);
						}
						EffectElement effectElement = NrTSingleton<NrEffectElementManager>.Instance.Get(this.GetAttackInfo().strEffectUnitID);
						if (effectElement != null)
						{
							// Effects whose track is not INSTANCE start hidden and wait for the
							// animation event through SetActionFunc.
							bool byAnimationEvent = E_EFECT_TACK.INSTANCE != effectElement.Track;
							BaseEffect baseEffect = BaseEffectManager.GetInstance().CreateEffectElement(effectElement, base.gameObject, playerByBUID.gameObject, iOrderUnique);
							this.SetActionFunc(baseEffect, byAnimationEvent);
						}
					}
				}
			}
			this.SetTurnState((eBATTLE_TURN_STATE)_OrderACK.nTurnState);
			break;
		case eBATTLE_ORDER.BO_MOVE:
			this.SetCurrentOrder(eBATTLE_ORDER.BO_MOVE);
			break;
		case eBATTLE_ORDER.BO_SKILL:
			if (playerByBUID == null)
			{
				return false;
			}
			if (_OrderACK.iPara[0] == 1)
			{
				client.m_bLastAttacker = true;
			}
			int skillUnique = _OrderACK.iPara[2];
			this.LookTarget(playerByBUID);
			if (this.m_fTime == 0f)
			{
				this.m_bSkillWait = true;
				this.m_fTime = Time.time;
				if (!client.m_bLastAttacker)
				{
					bool showSkillAction = true;
					if (client.BattleRoomtype == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER_PVP)
					{
						showSkillAction = false;
					}
					if (_OrderACK.iPara[0] != 1 && showSkillAction)
					{
						BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(skillUnique);
						if (battleSkillBase != null)
						{
							DLG_SkillAction skillActionDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SKILLFORM) as DLG_SkillAction;
							skillActionDlg.LoadSkillAction(this, battleSkillBase.m_waSkillName);
						}
						// The camera tracks the caster for the length of its magic_atk clip, taken
						// from GetAnimationEndTime.
						CameraTBS.GetCamera().SetTargetPositionWithITween(this.GetBUID(), this.GetAnimationEndTime("magic_atk"));
					}
				}
				if (_OrderACK.iPara[0] == 1)
				{
					this.m_bSkillWait = false;
				}
			}
			if (this.m_bSkillWait)
			{
				if (Mathf.Abs(Time.time - this.m_fTime) > 1f)
				{
					this.m_bSkillWait = false;
					this.m_fTime = 0f;
				}
				else
				{
					return false;
				}
			}
			this.SetCurrentOrder(eBATTLE_ORDER.BO_SKILL);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.SkillAttack(playerByBUID, _OrderACK.iPara, iOrderUnique);
			this.SetTurnState((eBATTLE_TURN_STATE)_OrderACK.nTurnState);
			if (_OrderACK.iPara[0] == 1)
			{
				client.SetLastAttackCamera(this, true);
			}
			// iPara[4] is read as the anger point here. It updates the control form only for the
			// player's own unit at the player's own start index; observers follow start index 0 of
			// the ally currently acting. Plunder PvP uses its own form.
			if (Battle.GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER_PVP)
			{
				UI_PlunderBattleControll plunderControl = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_PLUNDER_CS_CONTROLL_FORM) as UI_PlunderBattleControll;
				if (plunderControl != null)
				{
					if (!client.Observer)
					{
						if (client.GetMyAlly() == this.mAlly && client.MyStartPosIndex == this.GetStartPosIndex())
						{
							int angerlyPoint = _OrderACK.iPara[4];
							plunderControl.SetAngerlyPoint(angerlyPoint);
							plunderControl.UpdateBattleSkillData();
						}
					}
					else if (this.GetStartPosIndex() == 0 && this.GetAlly() == client.GetCurrentAlly())
					{
						int angerlyPoint = _OrderACK.iPara[4];
						plunderControl.SetAngerlyPoint(angerlyPoint);
						plunderControl.UpdateBattleSkillData();
					}
				}
			}
			else
			{
				UI_BattleControll battleControl = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL_FORM) as UI_BattleControll;
				if (battleControl != null)
				{
					if (!client.Observer)
					{
						if (client.GetMyAlly() == this.mAlly && client.MyStartPosIndex == this.GetStartPosIndex())
						{
							int angerlyPoint = _OrderACK.iPara[4];
							battleControl.SetAngerlyPoint(angerlyPoint);
							battleControl.UpdateBattleSkillData();
						}
					}
					else if (this.GetStartPosIndex() == 0 && this.GetAlly() == client.GetCurrentAlly())
					{
						int angerlyPoint = _OrderACK.iPara[4];
						battleControl.SetAngerlyPoint(angerlyPoint);
						battleControl.UpdateBattleSkillData();
					}
				}
			}
			break;
		// Skill end and position change both take the turn state and the clamped active power from
		// the acknowledgement.
		case eBATTLE_ORDER.BO_SKILL_END:
			this.SetCurrentOrder(eBATTLE_ORDER.BO_SKILL_END);
			this.SetNextOrder(eBATTLE_ORDER.BO_NONE);
			this.SetTurnState((eBATTLE_TURN_STATE)_OrderACK.nTurnState);
			this.SetActivePower(_OrderACK.nAttackPower);
			break;
		case eBATTLE_ORDER.BO_CHANGE_POS:
			this.SetTurnState((eBATTLE_TURN_STATE)_OrderACK.nTurnState);
			this.SetActivePower(_OrderACK.nAttackPower);
			break;
		}
		return result;
	}

	/// <summary>
	/// One entry is queued per expected hit. Resetting m_fEndTime lets the next OrderAnimation
	/// compute a fresh end time.
	/// </summary>
	public void EnActionUnique(int _OrderUnique)
	{
		this.m_fEndTime = 0f;
		this.mActionOrderQueue.Enqueue(_OrderUnique);
	}

	/// <summary>
	/// Returns -1 when the queue is empty. PeekActionUnique follows the same convention without
	/// removing the entry.
	/// </summary>
	public int DeleteActionUnique()
	{
		int result = -1;
		if (0 < this.mActionOrderQueue.Count)
		{
			result = this.mActionOrderQueue.Dequeue();
		}
		return result;
	}

	public int PeekActionUnique()
	{
		int result = -1;
		if (0 < this.mActionOrderQueue.Count)
		{
			result = this.mActionOrderQueue.Peek();
		}
		return result;
	}

	public void ClearOrderCounterAttack()
	{
		this.mOrderCounterAttack.Clear();
	}

	public void EnOrderCounterAttack(GS_BF_ORDER_ACK _OrderACK)
	{
		this.mOrderCounterAttack.Enqueue(_OrderACK);
	}

	/// <summary>
	/// The head is processed only when its iPara[3] matches the given order unique. The result is
	/// false when the queue is empty or the head does not match. It is true otherwise, even if
	/// DoOrderACK deferred the head and left it queued.
	/// </summary>
	public bool PopOrderCounterAttack(int iOrderUnique)
	{
		if (0 < this.mOrderCounterAttack.Count)
		{
			GS_BF_ORDER_ACK counterOrderAck = this.mOrderCounterAttack.Peek();
			if (counterOrderAck.iPara[3] != iOrderUnique)
			{
				return false;
			}
			if (this.DoOrderACK(counterOrderAck))
			{
				this.mOrderCounterAttack.Dequeue();
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the order unique that the head counter-attack waits for, or -1 when none is queued.
	/// </summary>
	public int PeekParaUniqueOrderCounterAttack()
	{
		if (0 < this.mOrderCounterAttack.Count)
		{
			GS_BF_ORDER_ACK counterOrderAck = this.mOrderCounterAttack.Peek();
			return counterOrderAck.iPara[3];
		}
		return -1;
	}

	/// <summary>
	/// Enum.Parse throws for names that eMAGIC_CODE does not define. Attack, debuff, hunt and
	/// generic support codes return true. Element support, retreat, trigger and any unlisted codes
	/// return false.
	/// </summary>
	private bool CheckCanMagciEffectType(string BattleType)
	{
		eMAGIC_CODE magicCode = (eMAGIC_CODE)((int)Enum.Parse(typeof(eMAGIC_CODE), BattleType));
		bool result = false;
		switch (magicCode)
		{
		case eMAGIC_CODE.EMAGIC_NONE_INSTANCE:
		case eMAGIC_CODE.EMAGIC_NONE_LINE:
		case eMAGIC_CODE.EMAGIC_NONE_MULTI:
		case eMAGIC_CODE.EMAGIC_FIRE_INSTANCE:
		case eMAGIC_CODE.EMAGIC_FIRE_LINE:
		case eMAGIC_CODE.EMAGIC_FIRE_MULTI:
		case eMAGIC_CODE.EMAGIC_WATER_INSTANCE:
		case eMAGIC_CODE.EMAGIC_WATER_LINE:
		case eMAGIC_CODE.EMAGIC_WATER_MULTI:
		case eMAGIC_CODE.EMAGIC_WIND_INSTANCE:
		case eMAGIC_CODE.EMAGIC_WIND_LINE:
		case eMAGIC_CODE.EMAGIC_WIND_MULTI:
		case eMAGIC_CODE.EMAGIC_EARTH_INSTANCE:
		case eMAGIC_CODE.EMAGIC_EARTH_LINE:
		case eMAGIC_CODE.EMAGIC_EARTH_MULTI:
		case eMAGIC_CODE.EMAGIC_HOLLY_INSTANCE:
		case eMAGIC_CODE.EMAGIC_HOLLY_LINE:
		case eMAGIC_CODE.EMAGIC_HOLLY_MULTI:
		case eMAGIC_CODE.EMAGIC_DARKNESS_INSTANCE:
		case eMAGIC_CODE.EMAGIC_DARKNESS_LINE:
		case eMAGIC_CODE.EMAGIC_DARKNESS_MULTI:
		case eMAGIC_CODE.EMAGIC_HOLLY_SUPPORT:
		case eMAGIC_CODE.EMAGIC_DARK_SUPPORT:
		case eMAGIC_CODE.EMAGIC_SUPPORT_NONE:
		case eMAGIC_CODE.EMAGIC_DEBUF_NONE:
		case eMAGIC_CODE.EMAGIC_NONE_INSTANCE_1:
		case eMAGIC_CODE.EMAGIC_HUNT_FIRE:
		case eMAGIC_CODE.EMAGIC_HUNT_WATER:
		case eMAGIC_CODE.EMAGIC_HUNT_WIND:
		case eMAGIC_CODE.EMAGIC_HUNT_EARTH:
		case eMAGIC_CODE.EMAGIC_HUNT_HOLLY:
		case eMAGIC_CODE.EMAGIC_HUNT_DARKNESS:
		case eMAGIC_CODE.EMAGIC_HOLLY_SUPPORT_ALL:
		case eMAGIC_CODE.EMAGIC_DARK_SUPPORT_ALL:
		case eMAGIC_CODE.EMAGIC_FIRE_LINE_1:
		case eMAGIC_CODE.EMAGIC_WATER_LINE_1:
		case eMAGIC_CODE.EMAGIC_WIND_LINE_1:
		case eMAGIC_CODE.EMAGIC_EARTH_LINE_1:
		case eMAGIC_CODE.EMAGIC_HOLLY_LINE_1:
		case eMAGIC_CODE.EMAGIC_DARK_LINE_1:
		case eMAGIC_CODE.EMAGIC_NONE_BURF_TIMES:
		case eMAGIC_CODE.EMAGIC_DEBUF_TIMES:
		case eMAGIC_CODE.EMAGIC_DARKNESS_LINE_1:
		case eMAGIC_CODE.EMAGIC_NONE_LINE_1:
			result = true;
			break;
		case eMAGIC_CODE.EMAGIC_FIRE_SUPPORT:
		case eMAGIC_CODE.EMAGIC_WATER_SUPPORT:
		case eMAGIC_CODE.EMAGIC_WIND_SUPPORT:
		case eMAGIC_CODE.EMAGIC_EARTH_SUPPORT:
		case eMAGIC_CODE.EMAGIC_WIND_RETREAT:
		case eMAGIC_CODE.EMAGIC_FIRE_RETREAT:
		case eMAGIC_CODE.EMAGIC_WATER_RETREAT:
		case eMAGIC_CODE.EMAGIC_EARTH_RETREAT:
		case eMAGIC_CODE.EMAGIC_HOLY_RETREAT:
		case eMAGIC_CODE.EMAGIC_DARK_RETREAT:
		case eMAGIC_CODE.EMAGIC_TRIGGER_NORMAL:
			break;
		}
		return result;
	}

	/// <summary>
	/// Removes the magic icon headup from the given player's general.
	/// </summary>
	public void CreatBattleSkillBufImg(CPlayer toPalyer)
	{
		NrCharGeneral general = toPalyer.GetCharInfo().GetGeneral();
		general.Headup_Delete(E_HEADUP_LIST.HEADUP_MAGIC_ICON);
	}

	/// <summary>
	/// With the animation tag set, the effect is hidden and PhsicActionUpdate is installed to
	/// release it on the event. Without the tag, the effect shows at once and a null callback is
	/// installed. Controllers that refuse a callback are logged and skipped.
	/// </summary>
	public void SetActionFunc(BaseEffect BaseEf, bool bAnimationTag)
	{
		ActionFunc actionFunc = null;
		if (bAnimationTag)
		{
			actionFunc = new ActionFunc(this.PhsicActionUpdate);
		}
		if (BaseEf != null)
		{
			BaseEf.SetActive(!bAnimationTag);
		}
		else
		{
			NrTSingleton<NrLogSystem>.Instance.AddString("SetActionFunc() BaseEF == null", false);
		}
		CAnicontrol[] aniControls = this.mMonoAniArray;
		foreach (CAnicontrol canicontrol in aniControls)
		{
			if (canicontrol.IsEnableActionFunc())
			{
				canicontrol.InitActionFunction(actionFunc);
			}
			else
			{
				NrTSingleton<NrLogSystem>.Instance.AddString("SetActionFunc() AniOne.IsEnableActionFunc() == false", false);
			}
		}
	}

	/// <summary>
	/// Only the D_1 event acts. It dequeues one action unique, clones the registered effect for it
	/// and shows the clone. It sets a line end time when the clone has a multi-base unit, and
	/// extends m_fEndTime by the bullet reach time.
	/// </summary>
	public void PhsicActionUpdate(E_ANI_EVENT _Type, string _EffectDefineKey)
	{
		bool isD1Event = E_ANI_EVENT.D_1 == _Type;
		if (isD1Event)
		{
			int actionUnique = this.DeleteActionUnique();
			BaseEffect sourceEffect = BaseEffectManager.GetInstance().GetBase(actionUnique);
			if (sourceEffect != null)
			{
				BaseEffect baseEffect = sourceEffect.CloneBase();
				baseEffect.SetActive(true);
				EffectPFUnit effectPFUnit = baseEffect.OnMultiBase();
				if (effectPFUnit != null)
				{
					baseEffect.LineEffectEndTime(Time.time);
				}
				this.m_fEndTime += BaseEffect.BULLET_REACH_TIME;
			}
		}
	}

	/// <summary>
	/// Switches the matchless visual to its attack form: the attack effect is created once on the
	/// model, and the char and eff variants are ended. ShowEffectMatchlessEff adds the eff variant
	/// alongside it.
	/// </summary>
	public void ShowEffectMatchlessAttack()
	{
		if (this.m_pkMatchlessEffectAttack == null)
		{
			this.m_pkMatchlessEffectAttack = BaseEffectManager.GetInstance().CreateUnit(this.GetModel(), "matchless_atk");
			if (this.m_pkMatchlessEffectAttack != null)
			{
				this.m_pkMatchlessEffectAttack.SetDestroyTime(float.PositiveInfinity);
			}
		}
		if (this.m_pkMatchlessEffectChar != null)
		{
			this.m_pkMatchlessEffectChar.SetDestroyTime(0f);
			this.m_pkMatchlessEffectChar = null;
		}
		if (this.m_pkMatchlessEffectEff != null)
		{
			this.m_pkMatchlessEffectEff.SetDestroyTime(0f);
			this.m_pkMatchlessEffectEff = null;
		}
	}

	public void ShowEffectMatchlessEff()
	{
		if (this.m_pkMatchlessEffectEff == null)
		{
			this.m_pkMatchlessEffectEff = BaseEffectManager.GetInstance().CreateUnit(this.GetModel(), "matchless_eff");
			if (this.m_pkMatchlessEffectEff != null)
			{
				this.m_pkMatchlessEffectEff.SetDestroyTime(float.PositiveInfinity);
			}
		}
	}

	/// <summary>
	/// Counts living units in the target's column in every row in front of it (lower rows), not
	/// counting the target itself. The attack is allowed when the range exceeds that count.
	/// Example, width 3, target at 7: cells 4 and 1 are checked; two blockers fail range 2 but pass
	/// range 3. Row 0 is always allowed.
	/// </summary>
	private bool CanAttackRange(int nAttackRange, CPlayer pkTarget, short nGridPos)
	{
		BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(pkTarget.mAlly, pkTarget.GetStartPosIndex());
		if (battleGrid == null)
		{
			return false;
		}
		int nWidthCount = battleGrid.m_nWidthCount;
		short originGrid = pkTarget.GetGridPos();
		// If the clicked cell belongs to the target, it replaces the stored grid position as the
		// origin. This keeps multi-cell targets consistent.
		if (originGrid != nGridPos && nGridPos >= 0)
		{
			if (battleGrid.m_veBUID[(int)nGridPos] == pkTarget.GetBUID())
			{
				originGrid = nGridPos;
			}
		}
		int originRow = originGrid / nWidthCount;
		if (originRow <= 0)
		{
			return true;
		}
		int blockerCount = 0;
		for (int i = 0; i < originRow; i++)
		{
			int frontGrid = originGrid - (i + 1) * nWidthCount;
			if (frontGrid < 0)
			{
				break;
			}
			if (battleGrid.m_veBUID[frontGrid] > -1 && pkTarget.GetBUID() != battleGrid.m_veBUID[frontGrid])
			{
				CPlayer playerByBUID = Battle.GetClient().GetPlayerByBUID(battleGrid.m_veBUID[frontGrid]);
				if (!(playerByBUID == null))
				{
					blockerCount++;
				}
			}
		}
		if (nAttackRange <= blockerCount)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Starts from the same origin as CanAttackRange. For row 0 or job types 3 and 4, it returns
	/// the clicked cell. Otherwise it scans forward and keeps the last match, which is the target's
	/// frontmost cell in that column. Example, width 3: a target holding 4 and 7, clicked at 7,
	/// yields 4. CanAttack checks the grid for null first.
	/// </summary>
	private short FindAttackGrid(int nAttackRange, CPlayer pkTarget, short nGridPos)
	{
		BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(pkTarget.mAlly, pkTarget.GetStartPosIndex());
		int nWidthCount = battleGrid.m_nWidthCount;
		short attackGrid = nGridPos;
		short originGrid = pkTarget.GetGridPos();
		if (originGrid != nGridPos && nGridPos >= 0)
		{
			if (battleGrid.m_veBUID[(int)nGridPos] == pkTarget.GetBUID())
			{
				originGrid = nGridPos;
			}
		}
		int originRow = originGrid / nWidthCount;
		if (originRow <= 0)
		{
			return nGridPos;
		}
		if (this.GetJobType() == 3 || this.GetJobType() == 4)
		{
			return nGridPos;
		}
		for (int i = 0; i < originRow; i++)
		{
			int frontGrid = originGrid - (i + 1) * nWidthCount;
			if (frontGrid < 0)
			{
				break;
			}
			if (battleGrid.m_veBUID[frontGrid] > -1 && pkTarget.GetBUID() == battleGrid.m_veBUID[frontGrid])
			{
				attackGrid = (short)frontGrid;
			}
		}
		return attackGrid;
	}

	/// <summary>
	/// Returns -1 when the target is invalid or blocked, -3 when the target is dead, -4 when this
	/// unit is dead, -2 when it must move first, and 1 when it can attack now. Distance is measured
	/// on the ground plane against the attack range plus 1, or 2 without attack info; with range 3,
	/// 3.8 gives 1 and 4.2 gives -2. nAttackGrid is set before the distance check, so -2 moves
	/// still carry it.
	/// </summary>
	public int CanAttack(CPlayer Target, short nGridPos, Vector3 veAttackPos, ref short nAttackGrid)
	{
		if (Target == null)
		{
			return -1;
		}
		if (Target.GetHP() <= 0f)
		{
			return -3;
		}
		if (Target.IsBattleCharATB(64))
		{
			return -1;
		}
		if (this.GetHP() <= 0f)
		{
			return -4;
		}
		if (this.IsBattleCharATB(2) || this.IsBattleCharATB(8192))
		{
			return -1;
		}
		// A second attack on the current attack target is refused while the attack order is still
		// active.
		if (this.GetCurrentOrder() == eBATTLE_ORDER.BO_ATTACK && Target.GetBUID() == (int)this.m_nAttackTargetBUID)
		{
			return -1;
		}
		if (Battle.GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER_PVP && this.GetStartPosIndex() != Target.GetStartPosIndex())
		{
			return -1;
		}
		if (!this.CanAttackRange(this.GetAttackInfo().CANATTACKRANGE, Target, nGridPos))
		{
			return -1;
		}
		nAttackGrid = this.FindAttackGrid(this.GetAttackInfo().CANATTACKRANGE, Target, nGridPos);
		if (nAttackGrid == -1)
		{
			nAttackGrid = nGridPos;
		}
		Vector3 position = this.GetPosition();
		position.y = 0f;
		Vector3 attackPos = veAttackPos;
		attackPos.y = 0f;
		float distance = Vector3.Distance(position, attackPos);
		if (this.GetCharKindInfo() != null)
		{
			if (this.GetCharKindInfo().GetCHARKIND_ATTACKINFO() != null)
			{
				if (distance > this.GetAttackRange() + 1f)
				{
					return -2;
				}
			}
			else if (distance > 2f)
			{
				return -2;
			}
		}
		else if (distance > 2f)
		{
			return -2;
		}
		return 1;
	}

	/// <summary>
	/// A positive detail param 75 reverses the HP test, so living targets get -3. A control form
	/// that refuses the skill's unique and anger cost gives -5. Distance is checked only for skills
	/// that pass ChecJobTypeMove: half-move skills go to the target grid's front center with a
	/// 1-unit tolerance, and others use the skill move range + 1 when it is positive, otherwise the
	/// attack range + 1.
	/// </summary>
	public int CanBattleSkill(CPlayer Target, Vector3 veHitPos, BATTLESKILL_BASE BSkillBase, BATTLESKILL_DETAIL BSkillDetail)
	{
		if (BSkillBase == null || BSkillDetail == null)
		{
			return -1;
		}
		if (Target == null)
		{
			return -1;
		}
		if (BSkillDetail.GetSkillDetalParamValue(75) > 0)
		{
			if (Target.GetHP() > 0f)
			{
				return -3;
			}
		}
		else if (Target.GetHP() <= 0f)
		{
			return -3;
		}
		if (this.GetHP() <= 0f)
		{
			return -4;
		}
		if (this.GetCurrentOrder() == eBATTLE_ORDER.BO_ATTACK && Target.GetBUID() == (int)this.m_nAttackTargetBUID)
		{
			return -1;
		}
		if (Battle.GetClient().GetBattleRoomType() == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER_PVP && this.GetStartPosIndex() != Target.GetStartPosIndex())
		{
			return -1;
		}
		if (Battle.GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER_PVP)
		{
			UI_PlunderBattleControll plunderControl = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_PLUNDER_CS_CONTROLL_FORM) as UI_PlunderBattleControll;
			if (plunderControl != null && !plunderControl.CheckBattleSkillUseAble(BSkillDetail.m_nSkillUnique, BSkillDetail.m_nSkillNeedAngerlyPoint))
			{
				return -5;
			}
		}
		else
		{
			UI_BattleControll battleControl = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_CONTROLL_FORM) as UI_BattleControll;
			if (battleControl != null && !battleControl.CheckBattleSkillUseAble(BSkillDetail.m_nSkillUnique, BSkillDetail.m_nSkillNeedAngerlyPoint))
			{
				return -5;
			}
		}
		if (BSkillBase.ChecJobTypeMove())
		{
			if (BSkillBase.ChecJobTypeHalfMove())
			{
				Vector3 position = this.GetPosition();
				position.y = 0f;
				BATTLE_POS_GRID battleGrid = Battle.GetClient().GetBattleGrid(Target.GetAlly(), Target.GetStartPosIndex());
				if (battleGrid == null)
				{
					return -1;
				}
				Vector3 centerFront = battleGrid.GetCenterFront();
				centerFront.y = 0f;
				float distance = Vector3.Distance(position, centerFront);
				if (distance > 1f)
				{
					veHitPos = centerFront;
					return -2;
				}
			}
			else
			{
				Vector3 position = this.GetPosition();
				position.y = 0f;
				Vector3 hitPos = veHitPos;
				hitPos.y = 0f;
				float distance = Vector3.Distance(position, hitPos);
				if (this.GetCharKindInfo() != null)
				{
					if (this.GetCharKindInfo().GetCHARKIND_ATTACKINFO() != null)
					{
						if (BSkillBase.m_nSkillMoveRange > 0f)
						{
							if (distance > BSkillBase.m_nSkillMoveRange + 1f)
							{
								return -2;
							}
						}
						else if (distance > this.GetAttackRange() + 1f)
						{
							return -2;
						}
					}
					else if (distance > 2f)
					{
						return -2;
					}
				}
				else if (distance > 2f)
				{
					return -2;
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// A yes-or-no check for grid targeting. It repeats the HP, order and plunder checks, but
	/// applies CanAttackRange with the skill range in place of the anger and distance checks.
	/// </summary>
	public bool CanBattleSkillForTargetGrid(CPlayer Target, short nGridPos, BATTLESKILL_BASE BSkillBase, BATTLESKILL_DETAIL BSkillDetail)
	{
		if (Target == null || BSkillBase == null || BSkillDetail == null)
		{
			return false;
		}
		if (Target == null)
		{
			return false;
		}
		if (BSkillDetail.GetSkillDetalParamValue(75) > 0)
		{
			if (Target.GetHP() > 0f)
			{
				return false;
			}
		}
		else if (Target.GetHP() <= 0f)
		{
			return false;
		}
		if (this.GetHP() <= 0f)
		{
			return false;
		}
		if (this.GetCurrentOrder() == eBATTLE_ORDER.BO_ATTACK && Target.GetBUID() == (int)this.m_nAttackTargetBUID)
		{
			return false;
		}
		if (Battle.GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.BROOMTYPE_PLUNDER_PVP && this.GetStartPosIndex() != Target.GetStartPosIndex())
		{
			return false;
		}
		if (!this.CanAttackRange(BSkillBase.m_nSkillRange, Target, nGridPos))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets RUN even without a mover, so the animation plays even if no move starts. The
	/// two-argument version sets the move kind first so that ActiveUpdate knows how to finish.
	/// </summary>
	public bool ImmediateMove(Vector3 _Pos)
	{
		if (this.mMove != null)
		{
			this.mMove.MoveToPoint(_Pos);
		}
		this.SetPlayerState(P_State.RUN);
		return true;
	}

	public bool ImmediateMove(Vector3 _Pos, E_MOVE_KIND _movekind)
	{
		if (this.mMove != null)
		{
			this.mMove.MOVE_KIND = _movekind;
			this.mMove.MoveToPoint(_Pos);
		}
		this.SetPlayerState(P_State.RUN);
		return true;
	}

	public void CharWarp(int cellindex)
	{
	}

	public bool IsTurnEnd()
	{
		return this.GetTurnState() == eBATTLE_TURN_STATE.PLAYER_TURN_END;
	}

	public bool IsIdle()
	{
		return this.GetTurnState() == eBATTLE_TURN_STATE.PLAYER_TURN;
	}

	/// <summary>
	/// True while the turn is not over and HP is above 0.
	/// </summary>
	public bool ValidState()
	{
		bool flag = true;
		return !this.IsTurnEnd() && this.IsDead() != flag;
	}

	public void OrderSound(E_VOICE_SOUND_TYPE _Type)
	{
	}

	/// <summary>
	/// True when this unit is the current player of the manager for Battle.MyAlly.
	/// </summary>
	public bool CheckSelected()
	{
		CPlayerManager playerMgr = Battle.GetClient().GetPlayerMgr(Battle.MyAlly);
		return playerMgr != null && this == playerMgr.GetCurrentPlayer();
	}

	/// <summary>
	/// Returns early for dead units so that a late end callback cannot put a corpse back into idle.
	/// OrderBegineForce applies the same guard.
	/// </summary>
	public void OrderBegine()
	{
		if (this.IsDead() || this.mDead)
		{
			return;
		}
		this.SetPlayerState(P_State.IDLE);
		this.ClearState();
	}

	public void OrderBegineForce()
	{
		if (this.IsDead() || this.mDead)
		{
			return;
		}
		this.SetPlayerState(P_State.IDLE);
		this.ClearState();
	}

	public void OrderSelect()
	{
		this.SetPlayerState(P_State.SELECT);
		this.ClearState();
	}

	/// <summary>
	/// Idles again only while the turn is active, then refreshes the selection visuals.
	/// </summary>
	public void OrderDeSelect()
	{
		if (this.IsIdle())
		{
			this.OrderBegine();
		}
		this.ClearRenderState();
	}

	public void NextOrderProcess()
	{
		this.OrderBegine();
	}

	/// <summary>
	/// Flashes illumination at 6 and fades it out. HitIllumination adds the hit fade and takes the
	/// slow fade from DamageHp's bTrigger.
	/// </summary>
	public void InputClick()
	{
		Nr3DCharBase nr3DCharBase = this.GetCharInfo().Get3DCharBase();
		if (nr3DCharBase != null)
		{
			nr3DCharBase.SetIlluminationCurrentValue(6f);
			nr3DCharBase.FadeOutIllumination();
		}
	}

	public void InputOver()
	{
	}

	public void HitIllumination(bool bSlow)
	{
		Nr3DCharBase nr3DCharBase = this.GetCharInfo().Get3DCharBase();
		if (nr3DCharBase != null)
		{
			nr3DCharBase.SetIlluminationCurrentValue(6f);
			nr3DCharBase.SetHitFade(true);
			nr3DCharBase.SetSlowHitFade(bSlow);
			nr3DCharBase.FadeOutIllumination();
		}
	}

	public bool OrderAnimation(string _Ani)
	{
		return this.OrderAnimation(_Ani, false);
	}

	/// <summary>
	/// Acts only when a child named "ef_trail_horse01(Clone)" exists. The clip name is built as ef_
	/// + weapon type + _ + body style + _ + animation, so weapon W, body B and attack01 give
	/// "ef_W_B_attack01". The clip plays once if present. The builder is static and shared, so it
	/// is cleared before each build.
	/// </summary>
	private void OnWeaponTrail(string _Ani)
	{
		Transform child = NrUtil.GetChild(base.gameObject.transform, "ef_trail_horse01(Clone)");
		if (null != child)
		{
			int basePartData = this.GetCharInfo().GetBase().GetBasePartData(Protocol.Plugin.Define.eCHAR_BASEPART.CHAR_BODY);
			string bodyStyleCode = Protocol.Plugin.Define.CharDefine.GetBodyStyleCode((Protocol.Plugin.Define.eCHAR_BODYSTYLE)basePartData);
			CPlayer.strWeaponTrailFullName.Length = 0;
			CPlayer.strWeaponTrailFullName.Append("ef_");
			CPlayer.strWeaponTrailFullName.Append(this.GetWeaponType().ToString());
			CPlayer.strWeaponTrailFullName.Append("_");
			CPlayer.strWeaponTrailFullName.Append(bodyStyleCode);
			CPlayer.strWeaponTrailFullName.Append("_");
			CPlayer.strWeaponTrailFullName.Append(_Ani);
			Animation componentInChildren = child.GetComponentInChildren<Animation>();
			if (null != componentInChildren)
			{
				AnimationState animationState = componentInChildren[CPlayer.strWeaponTrailFullName.ToString()];
				if (null != animationState)
				{
					animationState.wrapMode = WrapMode.Once;
					componentInChildren.Play(CPlayer.strWeaponTrailFullName.ToString());
				}
			}
		}
	}

	/// <summary>
	/// Also true when no controllers exist.
	/// </summary>
	public bool IsAllAnimationIdle()
	{
		if (this.mMonoAniArray != null)
		{
			CAnicontrol[] aniControls = this.mMonoAniArray;
			foreach (CAnicontrol canicontrol in aniControls)
			{
				if (!canicontrol.IsPlayingIdle())
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Plays the clip directly instead of cross-fading, and leaves m_fEndTime untouched.
	/// </summary>
	public void OrderDirectAnimation(string _Ani)
	{
		if (this.mMonoAniArray == null)
		{
			return;
		}
		this.OnWeaponTrail(_Ani);
		CAnicontrol[] aniControls = this.mMonoAniArray;
		foreach (CAnicontrol canicontrol in aniControls)
		{
			canicontrol.OrderDirect(_Ani);
		}
	}

	/// <summary>
	/// Cross-fades every animation controller to _Ani. m_fEndTime is set once, from the first
	/// controller, as clip end + 0.5 s after now, and only while it is 0 (true is returned then);
	/// that setup happens once, after EnActionUnique resets the time.
	/// </summary>
	public bool OrderAnimation(string _Ani, bool _bSkipEndCall)
	{
		bool result = false;
		this.OnWeaponTrail(_Ani);
		if (this.mMonoAniArray != null)
		{
			CAnicontrol[] aniControls = this.mMonoAniArray;
			foreach (CAnicontrol canicontrol in aniControls)
			{
				canicontrol.AniCrosFade(_Ani, _bSkipEndCall);
				if (this.m_fEndTime == 0f)
				{
					this.m_fEndTime = canicontrol.GetEndTime(_Ani);
					this.m_fEndTime += 0.5f;
					this.m_fEndTime += Time.time;
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Keeps the value from the last controller that reports a positive end time, or 0 if none
	/// does.
	/// </summary>
	public float GetAnimationEndTime(string _Ani)
	{
		float result = 0f;
		if (this.mMonoAniArray != null)
		{
			CAnicontrol[] aniControls = this.mMonoAniArray;
			foreach (CAnicontrol canicontrol in aniControls)
			{
				if (canicontrol.GetEndTime(_Ani) > 0f)
				{
					result = canicontrol.GetEndTime(_Ani);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Clears rendering when the client has no current player. It hides run dust once the mover has
	/// arrived, and sets the turn indicator from PLAYER_TURN and the selection highlight from
	/// CheckSelected.
	/// </summary>
	public void ClearRenderState()
	{
		CPlayer currentPlayer = Battle.GetClient().GetCurrentPlayer();
		if (null == currentPlayer)
		{
			Battle.GetClient().RenderClear();
		}
		if (this.mMove != null && this.mMove.IsArrive() && this.mRunDust)
		{
			this.mRunDust.SetActiveAll(false);
		}
		bool turnOn = this.CheckSelected();
		if (this.mTrunState)
		{
			this.mTrunState.SetEnable(this.IsIdle());
			this.mTrunState.SetSelect(turnOn);
		}
	}

	public void MoveListClear()
	{
	}

	public void ClearState()
	{
		this.ClearRenderState();
		if (this.ValidState())
		{
		}
	}

	private void OrderSound(P_State _State)
	{
	}

	public void SetPlayerState(P_State _State)
	{
		this.SetPlayerState(_State, false);
	}

	/// <summary>
	/// Unit bit 8 forces the logical state to TURNEND. The animation follows it unless
	/// bForceAnimation is set; example: RUN with force stores TURNEND but still plays run01. SELECT
	/// plays nothing, MOVE_IDLE skips the end callback, and DEAD plays idle01 for capture or escape
	/// and die01 otherwise.
	/// </summary>
	public void SetPlayerState(P_State _State, bool bForceAnimation)
	{
		P_State animState = _State;
		if (this.IsBattleUnitATB(8))
		{
			_State = P_State.TURNEND;
			if (!bForceAnimation)
			{
				animState = _State;
			}
		}
		this.mState = _State;
		this.OrderSound(animState);
		switch (animState)
		{
		case P_State.SELECT:
			break;
		case P_State.TURNEND:
			this.OrderAnimation("idle01");
			break;
		case P_State.MOVE_IDLE:
			this.OrderAnimation("idle01", true);
			break;
		case P_State.IDLE:
			this.OrderAnimation("idle01");
			break;
		case P_State.RUN:
			this.OrderAnimation("run01");
			break;
		case P_State.CRIT_ATTACK:
			this.OrderAnimation("attack01");
			break;
		case P_State.COMBO_ATTACK:
			this.OrderAnimation("comboattack01");
			break;
		case P_State.ATTACK:
			this.OrderAnimation("attack01");
			break;
		case P_State.DEFENCE:
			this.OrderAnimation("hit01");
			break;
		case P_State.MAGIC_ATK:
			this.OrderAnimation("magic_atk");
			break;
		case P_State.MAGIC_BUF:
			this.OrderAnimation("attack01");
			break;
		case P_State.HIT01:
			this.OrderAnimation("hit01");
			break;
		case P_State.DEAD:
			if (this.m_eDeadReason != eBATTLE_DEADREASON.BD_CAPTURE && this.m_eDeadReason != eBATTLE_DEADREASON.BD_ESCAPE)
			{
				this.OrderAnimation("die01");
			}
			else
			{
				this.OrderAnimation("idle01");
			}
			break;
		case P_State.WIN01:
			this.OrderAnimation("win01");
			break;
		case P_State.LOSE01:
			this.OrderAnimation("lose01");
			break;
		case P_State.HUNT_ATTACK:
			this.OrderAnimation("attack01");
			break;
		case P_State.DEADLY_HIT01:
			this.OrderAnimation("deadly_hit");
			break;
		}
	}

	/// <summary>
	/// Observers send nothing and get -1. The target BUID must resolve, because its position is
	/// sent even for moves, where the order names this unit. iPara[0] is 0 for skills and 1
	/// otherwise; iPara[1] is the target, iPara[2] is the weapon skill or 0, and iPara[3] is the
	/// grid cell. The next character is selected after sending unless the type is 6.
	/// </summary>
	public int OrderReq(eBATTLE_ORDER _Type, int _TargetUnique, short _GridPos)
	{
		if (Battle.GetClient().IsObserver())
		{
			return -1;
		}
		CPlayer playerByBUID = Battle.GetClient().GetPlayerByBUID(_TargetUnique);
		Vector3 position = playerByBUID.GetPosition();
		GS_BF_ORDER_REQ orderReq = new GS_BF_ORDER_REQ();
		orderReq.iCharUnique = this.GetCharInfo().CharUnique;
		orderReq.iFromBFCharUnique = this.GetBUID();
		if (_Type == eBATTLE_ORDER.BO_MOVE)
		{
			orderReq.iToBFCharUnique = this.GetBUID();
		}
		else
		{
			orderReq.iToBFCharUnique = playerByBUID.GetBUID();
		}
		orderReq.iBFOrderType = (sbyte)_Type;
		orderReq.cBFOrderUnique.Init(this.GetBUID());
		int iOrderUnique = orderReq.cBFOrderUnique.iOrderUnique;
		orderReq.Pos.x = position.x;
		orderReq.Pos.y = position.y;
		orderReq.Pos.z = position.z;
		if (_Type == eBATTLE_ORDER.BO_SKILL)
		{
			orderReq.iPara[0] = 0;
		}
		else
		{
			orderReq.iPara[0] = 1;
		}
		orderReq.iBFNextOrderType = (sbyte)this.GetNextOrder();
		orderReq.iPara[1] = _TargetUnique;
		if (_Type == eBATTLE_ORDER.BO_SKILL)
		{
			int weaponSkillUnique = this.SelectBattleSkillByWeapon();
			orderReq.iPara[2] = weaponSkillUnique;
		}
		else
		{
			orderReq.iPara[2] = 0;
		}
		orderReq.iPara[3] = (int)_GridPos;
		// For a move that precedes a queued skill, the stored skill unique travels in iPara[4].
		if (_Type == eBATTLE_ORDER.BO_MOVE && this.m_CurrentBattleSkillBase != null && this.GetNextOrder() == eBATTLE_ORDER.BO_SKILL)
		{
			orderReq.iPara[4] = this.m_CurrentBattleSkillBase.m_nSkillUnique;
		}
		orderReq.fSendTime = Time.time;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BF_ORDER_REQ, orderReq);
		if (orderReq.iBFOrderType != 6)
		{
			Battle.GetClient().SelectNextChar();
		}
		return iOrderUnique;
	}

	/// <summary>
	/// GuarranteeComponent adds the blinker when it is missing, so these calls also work before
	/// PreparePlayer runs.
	/// </summary>
	public void TargetBlink(bool TargetON)
	{
		NmPlayerBlinker nmPlayerBlinker = NrUtil.GuarranteeComponent<NmPlayerBlinker>(base.gameObject);
		nmPlayerBlinker.SetTargetBlink(TargetON);
	}

	public void OverTarget(bool TargetON)
	{
		NmPlayerBlinker nmPlayerBlinker = NrUtil.GuarranteeComponent<NmPlayerBlinker>(base.gameObject);
		nmPlayerBlinker.SetOverTarget(TargetON);
	}

	public void SelectBlink(bool TargetON)
	{
		NmPlayerBlinker nmPlayerBlinker = NrUtil.GuarranteeComponent<NmPlayerBlinker>(base.gameObject);
		// Monsters, as read by IsMonster, get the enemy blink in place of the selection blink.
		if (this.IsMonster)
		{
			nmPlayerBlinker.SetEnemyBlink(TargetON);
		}
		else
		{
			nmPlayerBlinker.SetSelectBlink(TargetON);
		}
	}

	/// <summary>
	/// Set at the end of Start; ShowFlag and DeleteFlag check it.
	/// </summary>
	private bool m_bReady;

	private bool m_bDirectionRun;

	/// <summary>
	/// -1 marks a unit with no side until CreatePlayer or ChangeAlly assigns one.
	/// </summary>
	public eBF_ALLY mAlly = (eBF_ALLY)(-1);

	private CharInfo mCharInfo;

	private float mDeadTime;

	/// <summary>
	/// Set only on the DELAY death path; Update runs DeadProcces while it is true, and
	/// SwitchRebirth clears it.
	/// </summary>
	private bool mDead;

	private P_State mState;

	private CMove mMove;

	private ActiveHandler mRunDust;

	private NmTurnState mTrunState;

	private NmPlayerBlinker mBlinker;

	private NmVisibleState mVisibleState;

	private CPlayerCollider mCollider;

	/// <summary>
	/// Null until StartPlayer builds it and again after DeletePlayer(true); the animation helpers
	/// check for null.
	/// </summary>
	private CAnicontrol[] mMonoAniArray;

	private GameObject mModelRoot;

	private GameObject mSubGen;

	private GameObject mDecorate;

	private GameObject mRebirth;

	private GameObject mGlobalMagicEffect;

	private SimpleSprite m_CharState;

	/// <summary>
	/// An absolute Time.time deadline: clip end + 0.5 s, extended by the bullet reach time per hit.
	/// A value of 0 means not yet computed.
	/// </summary>
	private float m_fEndTime;

	private bool m_bNpcmode;

	/// <summary>
	/// The unit mask read by IsBattleUnitATB and synced to effects by OnChangeATB. It is separate
	/// from m_nBATTLEATB, the character mask read by IsBattleCharATB.
	/// </summary>
	private int m_iBATTLEATB;

	private int mBattleSkillIndex = -1;

	private TsWeakReference<CPlayer> mTarget;

	private GS_BF_CHARINFO_NFY m_SaveCharInfo;

	private eBATTLE_DEADREASON m_eDeadReason;

	private BaseEffect m_pkBonusEffect;

	private BaseEffect m_pkIntrusionffect;

	private BaseEffect m_pkMatchlessEffectChar;

	private BaseEffect m_pkMatchlessEffectAttack;

	private BaseEffect m_pkMatchlessEffectEff;

	public bool m_bCursorUnit;

	private Quaternion m_StartQuaternion = Quaternion.identity;

	private Quaternion m_EndQuaternion = Quaternion.identity;

	/// <summary>
	/// 0 means no timed rotation is in progress.
	/// </summary>
	private float m_fRotateStartClock;

	private float m_fRotateDurningClock;

	/// <summary>
	/// Defaults to DELAY until SetDead stores the server's type.
	/// </summary>
	private eREBIRTHTYPE m_eRebirtType = eREBIRTHTYPE.DELAY;

	private int m_iRebirthCount;

	private CPlayer m_Attacker;

	private uint m_ui32ItemID;

	private short m_si16ItemNum;

	private short m_si16CreateType;

	private bool m_bSkipTurnChar;

	private bool m_bRotate;

	private int m_iRebirthMoveIndex = -1;

	/// <summary>
	/// Incremented in Awake and OnDestroy respectively, shared by all instances.
	/// </summary>
	private static int ms_CreationCount;

	private static int ms_DeleteCount;

	private Vector3 m_vMoveDestPos = Vector3.zero;

	private int m_iChangeMoveRange;

	private int m_iAddMoveRange;

	private List<CGeneralTalk> m_GeneralTalkList;

	private int m_si32ItemIdx = -1;

	private int m_si32ItemFastQuestRatio = 1;

	private int m_iForceTargetNumber = -1;

	private BaseEffect m_ForceTargetEffect;

	private int m_iCreateEffectID;

	protected NrCharKindInfo m_pkCharKindInfo;

	private short m_nStartPosIndex;

	private short m_nGridPos;

	private float m_fGridRotate;

	private short m_nSolIdx = -1;

	private long m_nSolID;

	private bool m_bSkillWait;

	private float m_fTime;

	private Dictionary<string, BaseEffect> m_BaseEffectDictionary = new Dictionary<string, BaseEffect>();

	private int m_nBATTLEATB;

	private int m_nBattleSkillATB;

	private byte m_nBattleCharType;

	private eBATTLE_ORDER m_eCurrentOrder;

	private eBATTLE_ORDER m_eNextOrder;

	public short m_nAttackTargetBUID = -1;

	private eBATTLE_TURN_STATE m_eTurnState = eBATTLE_TURN_STATE.PLAYER_TURN_END;

	public short m_nAttackGrid = -1;

	public short m_nNextOrderTargetBUID = -1;

	protected Protocol.Plugin.Define.eCharKindType m_eCharKindType;

	private short m_nActivePower;

	/// <summary>
	/// Starts true in Awake and is cleared by OrderChangePosReq, after which EnableChangePos
	/// returns -2.
	/// </summary>
	private bool m_bChangePos;

	public BATTLESKILL_BASE m_CurrentBattleSkillBase;

	public BATTLESKILL_DETAIL m_CurrentBattleSkillDetail;

	public float mBadHP;

	private AudioSource mAudioSource;

	/// <summary>
	/// Five slots, matching the loop bound in ClealBuffBattleSkillBuffEffect.
	/// </summary>
	public Protocol.Plugin.Define.BATTLESKILL_BUF[] m_BattleSkillBufData = new Protocol.Plugin.Define.BATTLESKILL_BUF[5];

	private int m_boost_num;

	private Vector3 _v3EndPos = Vector3.zero;

	/// <summary>
	/// Filled by EnOrderACK and drained head-first by PopOrderACK.
	/// </summary>
	public Queue<GS_BF_ORDER_ACK> mOrderACKQueue = new Queue<GS_BF_ORDER_ACK>();

	/// <summary>
	/// Counter attacks wait here until PopOrderCounterAttack receives the order unique that matches
	/// their iPara[3].
	/// </summary>
	private Queue<GS_BF_ORDER_ACK> mOrderCounterAttack = new Queue<GS_BF_ORDER_ACK>();

	private Queue<int> mActionOrderQueue = new Queue<int>();

	public Queue<sbyte> ReceiveOrderList_Debug = new Queue<sbyte>();

	/// <summary>
	/// Starts true so that the first SwitchRebirth(false, ...) counts as a change and shows the
	/// soul effect.
	/// </summary>
	private bool m_Rebirth = true;

	private static StringBuilder strWeaponTrailFullName = new StringBuilder();
}
