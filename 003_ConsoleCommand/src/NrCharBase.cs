using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL;

/// <summary>
/// A character the client shows: who it is (IDs, kind, person info), where it is (NrCharMove) and
/// how it is drawn (RenderChar, built in steps by Update). The kinds of character derive from it.
/// </summary>
public class NrCharBase : ICharacter
{
	/// <summary>
	/// Steps of the 3D model: NONE until the info for the model is ready, READY while the model
	/// loads, CHARACTION once it can act, DELETED after release.
	/// </summary>
	public enum e3DCharStep
	{
		NONE = 0,
		READY,
		CHARACTION,
		DELETED,
	}

	/// <summary>
	/// Console switch for the chat balloons of every character.
	/// </summary>
	public static bool ShowChatText = true;

	/// <summary>
	/// Seconds a chat balloon stays up.
	/// </summary>
	private const float CHAT_SHOW_TIME = 5f;

	/// <summary>
	/// A quest state no quest takes, so the next symbol check draws the mark anew.
	/// </summary>
	public const QUEST_CONST.eQUESTSTATE QUEST_STATE_UNDRAWN = (QUEST_CONST.eQUESTSTATE)0xFF;

	protected int m_nID;
	protected short m_i16CharUnique;
	protected NrPersonInfoUser m_kPersonInfo;
	protected CHARKIND_INFO m_pkCharKindInfo;
	protected NrCharDefine.eCharKindType m_eCharKindType = NrCharDefine.eCharKindType.NONE;
	protected e3DCharStep m_e3DCharStep = e3DCharStep.NONE;

	public NrCharMove m_kCharMove;
	public Nr3DCharBase RenderChar;

	protected bool m_bAlertState;
	protected bool m_bSetFirstAction;
	protected float m_fCurrentAlphaFadeLerp = 1f;
	protected bool m_bTransformationing;

	private long m_lCharState;
	private long m_lGuildID;
	private byte m_byIsADChat;
	private float m_fMoveSpeed = 1f;
	private float m_fIncreaseSpeed;
	private bool m_bShow = true;
	private bool m_bShowHeadUp = true;
	private bool m_bShowName;
	private string m_strNameAllways = string.Empty;
	private bool m_bFadeAlpha;
	private float m_fFadeAlpha = 1f;
	private Vector3 m_vCharPos = Vector3.zero;
	private Vector3 m_vDirection = Vector3.forward;
	private Dictionary<E_HEADUP_LIST, CHeadUp_Entity> m_kHeadUp = new Dictionary<E_HEADUP_LIST, CHeadUp_Entity>();
	private Dictionary<string, float> m_kShaderFloat = new Dictionary<string, float>();

	private string m_strChatText = string.Empty;
	private CHAT_TYPE m_eChatType;
	private float m_fChatEndTime;

	public QUEST_CONST.eQUESTSTATE m_eQuestState = QUEST_STATE_UNDRAWN;
	public TsSceneSwitcher.ESceneType SceneType = TsSceneSwitcher.ESceneType.Field;

	/// <summary>
	/// OX quiz answer shown above the head: 1 O, 0 X, any other value none.
	/// </summary>
	public int OxQuizAnswer = -1;

	public NrCharBase()
	{
		m_kCharMove = new NrCharMove(this);
	}

	public virtual void Init()
	{
		m_e3DCharStep = e3DCharStep.NONE;
		m_bAlertState = false;
		m_bSetFirstAction = false;
		m_fCurrentAlphaFadeLerp = 1f;
		m_bTransformationing = false;
		m_eQuestState = QUEST_STATE_UNDRAWN;
	}

	#region Identity
	public int GetID()							{ return m_nID; }
	public void SetID(int a_nID)				{ m_nID = a_nID; }
	public short GetCharUnique()				{ return m_i16CharUnique; }
	public void SetCharUnique(short a_i16Unique) { m_i16CharUnique = a_i16Unique; }

	public bool IsSameCharUnique(short a_i16Unique)
	{
		return m_i16CharUnique == a_i16Unique;
	}

	public long GetCharID()
	{
		return (m_kPersonInfo != null) ? m_kPersonInfo.GetCID() : 0L;
	}

	public NrCharDefine.eCharKindType Get_Kind_Type()
	{
		return m_eCharKindType;
	}

	public CHARKIND_INFO GetCharKindInfo()
	{
		return m_pkCharKindInfo;
	}

	public void SetCharKindInfo(CHARKIND_INFO a_kInfo)
	{
		m_pkCharKindInfo = a_kInfo;
	}

	/// <summary>
	/// The kind is the table row's; a character without one answers its person's current general.
	/// </summary>
	public int GetCharKind()
	{
		if (m_pkCharKindInfo != null)
			return m_pkCharKindInfo.CHARKIND;
		return (m_kPersonInfo != null) ? m_kPersonInfo.GetCharKind() : 0;
	}

	public void SetCharKind(int a_nCharKind)
	{
		m_pkCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(a_nCharKind);
		if (m_kPersonInfo != null)
			m_kPersonInfo.SetCharKind(0L, a_nCharKind);
	}

	public bool IsCharKindATB(long a_lATB)
	{
		return m_pkCharKindInfo != null && m_pkCharKindInfo.IsATB(a_lATB);
	}

	public long GetCharState()
	{
		return m_lCharState;
	}

	public void SetCharState(long a_lCharState)
	{
		m_lCharState = a_lCharState;
	}

	public bool IsCharStateAtb(long a_lATB)
	{
		return (m_lCharState & a_lATB) != 0L;
	}

	public long Get_GuildID()
	{
		return m_lGuildID;
	}

	/// <summary>
	/// The person's name; a character without one takes its kind's name.
	/// </summary>
	public string Get_Name()
	{
		if (m_kPersonInfo != null && !string.IsNullOrEmpty(m_kPersonInfo.GetCharName()))
			return m_kPersonInfo.GetCharName();
		if (m_pkCharKindInfo != null)
			return m_pkCharKindInfo.CHARNAME;
		return string.Empty;
	}

	/// <summary>
	/// The level of the current general, or for a character without generals the level of the
	/// player's difficulty.
	/// </summary>
	public int GetLevel()
	{
		if (m_kPersonInfo == null)
			return 0;
		NrGeneral general = m_kPersonInfo.GetGeneral();
		if (general != null)
			return general.GetLevel();
		return m_kPersonInfo.GetLevelByDifficult(m_kPersonInfo.Difficuly);
	}
	#endregion

	#region Person info
	public NrPersonInfoUser GetPersonInfo()
	{
		return m_kPersonInfo;
	}

	public void SetPersonInfo(NrPersonInfoUser a_kPersonInfo)
	{
		m_kPersonInfo = a_kPersonInfo;
	}

	public NrGeneral GetGeneral()
	{
		return (m_kPersonInfo != null) ? m_kPersonInfo.GetGeneral() : null;
	}

	public NrGeneral GetGeneral(int a_nCharKind)
	{
		return (m_kPersonInfo != null) ? m_kPersonInfo.GetGeneral(a_nCharKind) : null;
	}

	public int GetBasePartData(eCHAR_BASEPART a_ePart)
	{
		return (m_kPersonInfo != null) ? m_kPersonInfo.GetBasePartData(a_ePart) : 0;
	}

	/// <summary>
	/// The model file of one of the character's base parts: the part's name and its number in the
	/// person's base part data, three digits long (hair 5 gives "hair_005").
	/// </summary>
	public string GetPartFileName(eCHAR_BASEPART a_ePart)
	{
		string strPart = a_ePart.ToString();
		if (strPart.StartsWith("BASEPART_"))
			strPart = strPart.Substring("BASEPART_".Length);
		return string.Format("{0}_{1:000}", strPart.ToLowerInvariant(), GetBasePartData(a_ePart));
	}

	public virtual void SetWeaponType(byte a_byWeaponType)
	{
		if (m_kPersonInfo != null)
			m_kPersonInfo.SetWeaponType(a_byWeaponType);
	}

	public virtual byte GetWeaponType()
	{
		return (m_kPersonInfo != null) ? m_kPersonInfo.GetWeaponType() : (byte)0;
	}

	public void SetExtensionStateInfo(int a_iExtensionStateInfo)
	{
		if (m_kPersonInfo != null)
			m_kPersonInfo.SetExtensionStateInfo(a_iExtensionStateInfo);
	}

	public void SetbyIsADChat(byte a_byIsADChat)
	{
		m_byIsADChat = a_byIsADChat;
	}

	/// <summary>
	/// Takes the server's record of the character: name, CID, levels, state, guild, speed, place
	/// and facing.
	/// </summary>
	public virtual void SetMakeCharInfo(NEW_MAKECHAR_INFO a_kInfo)
	{
		if (m_kPersonInfo != null)
		{
			string strName = TKString.NEWString(a_kInfo.CharName);
			if (!string.IsNullOrEmpty(strName))
				m_kPersonInfo.SetCharName(strName);
			m_kPersonInfo.GetBasicInfo().m_nCID = a_kInfo.CID;
			for (int i = 0; i < a_kInfo.Level.Length && i < m_kPersonInfo.m_DifficultyLevel.Length; i++)
				m_kPersonInfo.m_DifficultyLevel[i] = a_kInfo.Level[i];
			m_kPersonInfo.GetBasicInfo().m_vDirection = new Vector3(a_kInfo.Direction.x, a_kInfo.Direction.y, a_kInfo.Direction.z);
		}
		if (m_pkCharKindInfo == null || m_pkCharKindInfo.CHARKIND != a_kInfo.CharKind)
			SetCharKind(a_kInfo.CharKind);
		m_lCharState = a_kInfo.Status;
		m_lGuildID = a_kInfo.m_lGuildID;
		m_byIsADChat = a_kInfo.m_i8IsADChat;
		if (a_kInfo.Speed > 0f)
			m_fMoveSpeed = a_kInfo.Speed;
		m_vDirection = new Vector3(a_kInfo.Direction.x, a_kInfo.Direction.y, a_kInfo.Direction.z);
		SetCharPos(a_kInfo.CharPos.x, a_kInfo.CharPos.y, a_kInfo.CharPos.z);
		GetPartInfo();
	}
	#endregion

	#region 3D model
	public Nr3DCharBase Get3DGraphicData()
	{
		return RenderChar;
	}

	public GameObject GetCharObject()
	{
		return (RenderChar != null) ? RenderChar.GetRootGameObject() : null;
	}

	public bool IsCreated()
	{
		return RenderChar != null && RenderChar.IsCreated();
	}

	public bool IsReady3DModel()
	{
		return m_e3DCharStep == e3DCharStep.CHARACTION && IsCreated();
	}

	public bool IsReadyCharAction()
	{
		return IsReady3DModel() && !m_bTransformationing;
	}

	public void Set3DCharStep(e3DCharStep a_eStep)
	{
		m_e3DCharStep = a_eStep;
	}

	public e3DCharStep Get3DCharStep()
	{
		return m_e3DCharStep;
	}

	public void SetTransformationing(bool a_bTransformationing)
	{
		m_bTransformationing = a_bTransformationing;
	}

	/// <summary>
	/// The model can be built once the character has its kind and person info.
	/// </summary>
	public virtual bool IsReayCreateCharInfo()
	{
		return m_pkCharKindInfo != null && m_kPersonInfo != null;
	}

	public virtual void GetPartInfo()
	{
	}

	public virtual void SetReadyPartInfo(bool a_bReadyPartInfo)
	{
	}

	/// <summary>
	/// The bundle the kind's model is in: NPC, monster or general model.
	/// </summary>
	protected string GetModelBundlePath()
	{
		if (m_pkCharKindInfo == null)
			return string.Empty;
		string strFile = m_pkCharKindInfo.GENERAL_BUNDLE_PATH;
		if (m_eCharKindType == NrCharDefine.eCharKindType.NPC || m_eCharKindType == NrCharDefine.eCharKindType.CHAR_NPC)
			strFile = m_pkCharKindInfo.NPC_BUNDLE_PATH;
		else if (m_eCharKindType == NrCharDefine.eCharKindType.MONSTER || m_eCharKindType == NrCharDefine.eCharKindType.OBJECT)
			strFile = m_pkCharKindInfo.MONSTER_BUNDLE_PATH;
		if (string.IsNullOrEmpty(strFile))
			return string.Empty;
		return "BUNDLE/" + strFile.ToLower() + TsBundle.Option.extAsset;
	}

	/// <summary>
	/// Builds the model if a derived kind has not made one, and starts loading it.
	/// </summary>
	public virtual Nr3DCharBase Create3DGraphicData()
	{
		if (RenderChar == null)
		{
			Nr3DCharNonePart kNonePart = NrTSingleton<Nr3DCharSystem>.Instance.Create3DChar<Nr3DCharNonePart>(GetID(), Get_Name());
			if (kNonePart == null)
				return null;
			kNonePart.SwitchModelMesh(GetModelBundlePath());
			RenderChar = kNonePart;
		}
		RenderChar.SetParentChar(this);
		RenderChar.Create();
		m_e3DCharStep = e3DCharStep.READY;
		return RenderChar;
	}

	/// <summary>
	/// Called once the model has loaded; places it and lets the kind finish it.
	/// </summary>
	protected virtual bool _OnLoaded3DChar()
	{
		return true;
	}

	/// <summary>
	/// Moves the model through its steps and keeps the character moving and animating.
	/// </summary>
	public virtual void Update()
	{
		switch (m_e3DCharStep)
		{
			case e3DCharStep.NONE:
				// Not while a stage changes scene (CharLoadTask's gate): the scene switch would drop the model.
				if (IsReayCreateCharInfo() && StageHelper.CharLoadTask.IsEnableLoad)
					Create3DGraphicData();
				break;

			case e3DCharStep.READY:
				if (RenderChar != null && RenderChar.IsCreated())
				{
					RenderChar.SetPosition(m_vCharPos);
					RenderChar.SetShowHide(m_bShow);
					m_kCharMove.SetCharPos(RenderChar.GetRootGameObject());
					_OnLoaded3DChar();
					m_e3DCharStep = e3DCharStep.CHARACTION;
				}
				break;

			case e3DCharStep.CHARACTION:
				if (!m_bSetFirstAction)
				{
					SetAnimation(NrCharDefine.eCharAnimationType.Idle);
					m_bSetFirstAction = true;
				}
				if (m_fCurrentAlphaFadeLerp < 1f)
				{
					m_fCurrentAlphaFadeLerp = Mathf.Min(1f, m_fCurrentAlphaFadeLerp + Time.deltaTime);
					RenderChar.SetAlpha(m_bFadeAlpha ? Mathf.Min(m_fFadeAlpha, m_fCurrentAlphaFadeLerp) : m_fCurrentAlphaFadeLerp);
				}
				RenderChar.Update(m_fMoveSpeed + m_fIncreaseSpeed);
				m_kCharMove.SetCurrentPosInfo();
				m_kCharMove.ProcessCharMove(false);
				if (m_fChatEndTime > 0f && Time.time >= m_fChatEndTime)
				{
					Headup_Delete(E_HEADUP_LIST.HEADUP_CHAT);
					m_fChatEndTime = 0f;
				}
				break;
		}
	}

	/// <summary>
	/// Removes the model, its marks and the move mark.
	/// </summary>
	protected virtual void Release()
	{
		foreach (CHeadUp_Entity headup in m_kHeadUp.Values)
			headup.Destroy();
		m_kHeadUp.Clear();
		m_kCharMove.DestroyMoveMark();
		if (RenderChar != null)
		{
			RenderChar.Release();
			RenderChar = null;
		}
		m_e3DCharStep = e3DCharStep.NONE;
		m_bSetFirstAction = false;
	}

	/// <summary>
	/// The manager's delete: the model goes and the character is done.
	/// </summary>
	public void Delete()
	{
		Release();
		m_e3DCharStep = e3DCharStep.DELETED;
	}

	public void SetShowHide3DModel(bool a_bShow)
	{
		m_bShow = a_bShow;
		if (RenderChar != null)
			RenderChar.SetShowHide(a_bShow);
		ShowHideHeadUp(a_bShow);
	}

	public bool IsShow()
	{
		return m_bShow;
	}

	public void SetFade_Alpha(bool a_bFade)
	{
		SetFade_Alpha(a_bFade, 1f);
	}

	/// <summary>
	/// With a_bFade the model is drawn at the alpha given; without, fully opaque again.
	/// </summary>
	public void SetFade_Alpha(bool a_bFade, float a_fAlpha)
	{
		m_bFadeAlpha = a_bFade;
		m_fFadeAlpha = a_bFade ? Mathf.Clamp01(a_fAlpha) : 1f;
		if (RenderChar != null)
			RenderChar.SetAlpha(m_fFadeAlpha);
	}

	public void SetFloatMaterialInCharShader(string a_strName, float a_fValue)
	{
		m_kShaderFloat[a_strName] = a_fValue;
		if (RenderChar == null || RenderChar.GetRootGameObject() == null)
			return;
		foreach (Renderer renderer in RenderChar.GetRootGameObject().GetComponentsInChildren<Renderer>(true))
		{
			if (renderer.material != null)
				renderer.material.SetFloat(a_strName, a_fValue);
		}
	}

	public float GetFloatMaterialInCharShader(string a_strName)
	{
		float fValue;
		return m_kShaderFloat.TryGetValue(a_strName, out fValue) ? fValue : 0f;
	}

	public virtual void SetAlertState(bool a_bAlert)
	{
		m_bAlertState = a_bAlert;
	}

	public bool IsAlertState()
	{
		return m_bAlertState;
	}
	#endregion

	#region Move
	public void SetCharPos(Vector3 a_vPos)
	{
		m_vCharPos = a_vPos;
	}

	public void SetCharPos(float x, float y, float z)
	{
		m_vCharPos = new Vector3(x, y, z);
		if (RenderChar != null && RenderChar.IsCreated())
			RenderChar.SetPosition(m_vCharPos);
	}

	public Vector3 GetCharPos()
	{
		return m_vCharPos;
	}

	public void SetMoveSpeed(float a_fSpeed)
	{
		m_fMoveSpeed = a_fSpeed;
	}

	public float GetMoveSpeed()
	{
		return m_fMoveSpeed + m_fIncreaseSpeed;
	}

	/// <summary>
	/// Extra speed on top of the character's own, e.g. while it moves fast.
	/// </summary>
	public void SetIncreaseSpeed(float a_fSpeed)
	{
		m_fIncreaseSpeed = a_fSpeed;
	}

	/// <summary>
	/// Sends the model toward the point; a_bForce replaces a target it is still heading for.
	/// </summary>
	public bool MoveTo(float x, float y, float z, bool a_bForce)
	{
		if (RenderChar == null || !RenderChar.IsCreated())
			return false;
		if (!a_bForce && RenderChar.IsMoveToTarget())
			return false;
		RenderChar.MoveTo(new Vector3(x, y, z));
		SetAnimation(NrCharDefine.eCharAnimationType.Run);
		return true;
	}

	/// <summary>
	/// A move order to the point: it replaces the target the model is heading for.
	/// </summary>
	public bool MoveTo(Vector3 a_vPos)
	{
		return MoveTo(a_vPos.x, a_vPos.y, a_vPos.z, true);
	}

	public bool IsAutoMove()
	{
		return m_kCharMove.AutoMove;
	}
	#endregion

	#region Animation
	/// <summary>
	/// Plays the animation at once, replacing any queued.
	/// </summary>
	public void SetAnimation(NrCharDefine.eCharAnimationType a_eAniType)
	{
		if (RenderChar == null || !RenderChar.IsCreated())
			return;
		RenderChar.GetCharAnimation().PushNextAniType(a_eAniType, true, false, true);
	}

	/// <summary>
	/// The mounted form of an animation when the character rides.
	/// </summary>
	public NrCharDefine.eCharAnimationType ConvertToRideState(NrCharDefine.eCharAnimationType a_eAniType)
	{
		if (RenderChar == null)
			return a_eAniType;
		return RenderChar.GetCharAnimation().ConvertToRideState(a_eAniType);
	}

	/// <summary>
	/// A social gesture another player made: played once (kind 0) or looped (any other kind),
	/// then back to idle.
	/// </summary>
	public void SetSocialAnimation(NrCharDefine.eCharAnimationType a_eAniType, NrCharDefine.eCharAnimationKind a_eKind)
	{
		if (RenderChar == null || !RenderChar.IsCreated())
			return;
		NrCharAnimation ani = RenderChar.GetCharAnimation();
		ani.PushNextAniType(a_eAniType, true, false, true);
		if (a_eKind == NrCharDefine.eCharAnimationKind.ONCE)
			ani.PushNextAniType(ani.IdleAnimation, false, true, true);
	}
	#endregion

	#region Head-ups
	public CHeadUp_Entity GetHeadUp(E_HEADUP_LIST a_eType)
	{
		CHeadUp_Entity headup;
		return m_kHeadUp.TryGetValue(a_eType, out headup) ? headup : null;
	}

	/// <summary>
	/// Marks are shown only on a character whose model is up and shown.
	/// </summary>
	public bool HeadupExceptCheck()
	{
		return IsReady3DModel() && m_bShow && GetCharObject() != null;
	}

	/// <summary>
	/// Attaches the object as the mark of the type, replacing the old one.
	/// </summary>
	public bool Headup_Make(E_HEADUP_LIST a_eType, GameObject a_kObject)
	{
		if (a_kObject == null || GetCharObject() == null)
			return false;
		Headup_Delete(a_eType);
		float fHeight = (RenderChar != null) ? RenderChar.m_bounds.size.y : 2f;
		CHeadUp_Entity headup = new CHeadUp_Entity(a_eType, a_kObject, GetCharObject().transform, fHeight);
		headup.SetShowHide(m_bShowHeadUp);
		headup.SetClickable(NrTSingleton<NrCharacterManager>.Instance.GetHeadupState() == eSceneState.NORMAL);
		m_kHeadUp[a_eType] = headup;
		return true;
	}

	public void Headup_Delete(E_HEADUP_LIST a_eType)
	{
		CHeadUp_Entity headup;
		if (m_kHeadUp.TryGetValue(a_eType, out headup))
		{
			headup.Destroy();
			m_kHeadUp.Remove(a_eType);
		}
	}

	public void ShowHideHeadUp(bool a_bShow)
	{
		m_bShowHeadUp = a_bShow;
		foreach (CHeadUp_Entity headup in m_kHeadUp.Values)
			headup.SetShowHide(a_bShow);
	}

	public void SetHeadupClickable(bool a_bClickable)
	{
		foreach (CHeadUp_Entity headup in m_kHeadUp.Values)
			headup.SetClickable(a_bClickable);
	}

	public void SyncBillboardRotate()
	{
		foreach (CHeadUp_Entity headup in m_kHeadUp.Values)
			headup.LookAt(Camera.main);
	}

	/// <summary>
	/// Lets the next symbol check draw the quest mark anew.
	/// </summary>
	public void UpdateQuestEffect()
	{
		m_eQuestState = QUEST_STATE_UNDRAWN;
	}

	/// <summary>
	/// The guild flag above the head.
	/// </summary>
	public void ShowFlag()
	{
		if (GetHeadUp(E_HEADUP_LIST.HEADUP_FLAG) != null)
			return;
		GameObject flag = Teldetec.Memory.ResourceCache.LoadFromResourcesWithClone("SceneDungeon/Prefabs/Flag", null);
		if (flag != null)
			Headup_Make(E_HEADUP_LIST.HEADUP_FLAG, flag);
	}

	/// <summary>
	/// Shows or hides the name above the head.
	/// </summary>
	public void Action_Name(bool a_bShow)
	{
		m_bShowName = a_bShow;
		CHeadUp_Entity headup = GetHeadUp(E_HEADUP_LIST.HEADUP_NAME);
		if (headup == null && a_bShow && GetCharObject() != null)
		{
			GameObject name = new GameObject("Name_" + (string.IsNullOrEmpty(m_strNameAllways) ? Get_Name() : m_strNameAllways));
			Headup_Make(E_HEADUP_LIST.HEADUP_NAME, name);
			headup = GetHeadUp(E_HEADUP_LIST.HEADUP_NAME);
		}
		if (headup != null)
			headup.SetShowHide(a_bShow && m_bShowHeadUp);
	}

	/// <summary>
	/// The name shown in battle: the unit's ID and name, kept up while a_bShow.
	/// </summary>
	public void Action_NameAllways(bool a_bShow, int a_nUID, string a_strName)
	{
		string strName = a_nUID.ToString() + " " + a_strName;
		if (strName != m_strNameAllways)
		{
			m_strNameAllways = strName;
			Headup_Delete(E_HEADUP_LIST.HEADUP_NAME);
		}
		Action_Name(a_bShow);
	}

	public bool IsShowName()
	{
		return m_bShowName;
	}

	/// <summary>
	/// Builds the name mark again (after a name or part change), shown or hidden.
	/// </summary>
	public void RefreshCharName(bool a_bShow)
	{
		Headup_Delete(E_HEADUP_LIST.HEADUP_NAME);
		Action_Name(a_bShow);
	}
	#endregion

	#region Chat
	/// <summary>
	/// Puts the text in a balloon over the head for a few seconds; with the console switch off
	/// nothing is shown.
	/// </summary>
	public void MakeChatText(string a_strText, CHAT_TYPE a_eType, bool a_bShow)
	{
		m_strChatText = a_strText;
		m_eChatType = a_eType;
		if (!ShowChatText || !a_bShow || string.IsNullOrEmpty(a_strText) || GetCharObject() == null)
			return;
		GameObject balloon = new GameObject("Chat_" + a_strText);
		if (Headup_Make(E_HEADUP_LIST.HEADUP_CHAT, balloon))
			m_fChatEndTime = Time.time + CHAT_SHOW_TIME;
	}

	/// <summary>
	/// The advertising line a character has set; shown only while it advertises.
	/// </summary>
	public void MakeADChatText(string a_strText, bool a_bShow)
	{
		if (m_byIsADChat == 0)
			return;
		MakeChatText(a_strText, CHAT_TYPE.CHAT_TYPE_NORMAL, a_bShow);
	}

	public string GetChatText()
	{
		return m_strChatText;
	}
	#endregion
}
