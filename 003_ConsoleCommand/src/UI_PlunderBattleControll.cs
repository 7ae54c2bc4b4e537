/*
 * Runs the control panel of a plunder battle: it binds the turn, retreat, auto-battle, summon,
 * position, skill and camera buttons, and drives the anger gauge and battle-skill icon.
 * SetComponent branches on the scene. In soldier placement it only shows layer 2 and positions the
 * form. In battle it captures the gauge's starting size and builds the anger effect, then runs
 * InitData, InitSetting and UpdateBattleSkillData in that order. Anger points are kept in one
 * field, turned into a gauge fraction by SetAngryText and cached in m_fBeforeAngerPercent.
 * UpdateSelectSkillObject maps that fraction to one of five effect steps, and Update releases the
 * summon cooldown and the skill-click block by time.
 */
using System;
using UnityEngine;
using TsBundle;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using System.Text;

public class UI_PlunderBattleControll : UnityForms.EzForm
{
	/// <summary>
	/// Skill id sent by ForceOrderGlobalBattle_Mobile through CurrentOrderGlobalBattleSkill; being
	/// static, it is shared by every instance of this form.
	/// </summary>
	public static short m_i16GlobalBattleSkill = 0;
	public static int m_i32GlobalBattleLevel = 1;
	/// <summary>
	/// Seconds the summon button stays disabled after a request; BtnClickSummon sets the deadline
	/// and Update re-enables the button once it passes.
	/// </summary>
	private const float CHECK_TIME_SUMMON = 1.0f;
	public static int BUFFMAGIC_NUM = 10;
	public static int MAGIC_NUM = 3;
	private DrawTexture DtGenIl = null;
	private CheckBox checkbox_Auto = null;
	private Button btn_TurnOver = null;
	private Button btn_End = null;
	private Button btn_Summon = null;
	private Button btn_SkillPlain = null;
	private Button btn_ChangePos = null;

	/*	SOLDIER INFO	*/ 
	private DrawTexture m_dwAngerPrg = null;
	private DrawTexture m_dwNeedAngerPrg = null;
	private Label m_lbNeedSkillAngerNum = null;
	private Label m_lbNowAngerNum = null;
	private Button m_btSkill = null;
	private DrawTexture m_dwSkillIcon = null;

	private Button m_Button_battleterrain = null;
	private Button m_Button_battleterrain1 = null;
	private Button m_Button_battleterrain2 = null;

	private Button m_Button_battleterrain_p0 = null;
	private Button m_Button_battleterrain1_p1 = null;
	private Button m_Button_battleterrain2_p2 = null;

	private bool m_bGlobalBattle = true;
	private bool m_bActiveBattleButton = false;
	private bool m_bActiveGlobalBattleButton = false;
	private string strTurnOver = string.Empty;
	private string strEndBattle = string.Empty;
	private string strEndTitle = string.Empty;
	private string strEndMessage = string.Empty;

	//플런더 옵저버 관련 추가
	private TsWeakReference<Battle> mTBSClient = null;

	/// <summary>
	/// Reused buffer; RefreshSummonCount clears it by setting Length to 0 before formatting, so no
	/// new builder is made per refresh.
	/// </summary>
	private StringBuilder m_strText = new StringBuilder(30);
	private bool	m_bIsClosed = false;

	public bool m_bIsUseGlobalBattle = false;

	private float m_fSummonRefreshTime = 0.0f;
	/// <summary>
	/// Full-scale multiplier for the gauge fraction, copied from the fill texture's alpha in
	/// SetComponent; with an alpha of 0.8 a full gauge yields 0.8, not 1.
	/// </summary>
	private float m_fAngerPrgressAlpha = 0.0f;

	/// <summary>
	/// Starting height of the fill texture, used by SetAngryText to scale the bar.
	/// </summary>
	private float m_fAngerPrgressHeight = 0.0f;
	/// <summary>
	/// Starts at -1 so the first SetAngryText always differs from any real fraction and redraws the
	/// bar.
	/// </summary>
	private float m_fBeforeAngerPercent = -1.0f;
	/// <summary>
	/// Starting Y of the fill, the base from which SetAngryText shifts the shorter bar so it grows
	/// from the bottom.
	/// </summary>
	private float m_fAngerPrgressLocationY = 0.0f;

	/// <summary>
	/// Current anger points; SetAngerlyPoint caps them at the battle maximum, and AddAngerlyPoint
	/// also floors them at 0.
	/// </summary>
	private int m_nNowGetAngerlyPoint = 0;

	/// <summary>
	/// Click block for the skill button: OnClickBattleSkill stores Time.time in m_fStartBlockTime,
	/// ignores clicks while it is nonzero, and Update resets it to 0 once 0.5 seconds have passed.
	/// </summary>
	private float m_fBlockTime = 0.5f;
	private float m_fStartBlockTime = 0.0f;
	private BATTLESKILL_DETAIL m_BSkillDetail = null;
	/// <summary>
	/// Number of auto-battle toggles since InitSetting, read through Get_AutoChangeCount.
	/// </summary>
	private int nAutoChange = 0;

	/// <summary>
	/// eSKILL_COUNT_MAX equals 1, so the loop in SetAngryText runs exactly once.
	/// </summary>
	private enum eSKILL_COUNT
	{
		eSKILL_COUNT_01,
		eSKILL_COUNT_MAX,
	};

	/// <summary>
	/// Set once all five step children of the anger effect are found; while false,
	/// Set_AngerEffectGauge looks them up again.
	/// </summary>
	private bool		m_bEffectChildSet = false;
	private UnityEngine.GameObject m_goAngerEffect = null;
	private UnityEngine.Transform[] m_goAngerEffectStep = new UnityEngine.Transform[5];
	/// <summary>
	/// Index of the step child currently shown; Set_AngerEffectGauge hides this one before showing
	/// the new step.
	/// </summary>
	private int			m_nAngerStep = 0;
	private DLG_BattleMagicExplain ExplainDlg = null;
	/// <summary>
	/// Number of anger effect steps, matching the length of m_goAngerEffectStep.
	/// </summary>
	private const int	ANGER_EFFECT_STEP = 5;

	public bool GetActiveGlobalBattleButton()
	{
		return m_bActiveGlobalBattleButton;
	}

	public bool IsGlobalBattle()
	{
		return m_bGlobalBattle;
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Plunder/DLG_PlunderBattleControl_mobile", G_ID.BATTLE_CONTROLL_DLG, false);		
	}

	public override void SetComponent()
	{
		BoxCollider Box = InteractivePanel.GetComponent<BoxCollider>();
		Destroy(Box);

		btn_TurnOver = GetControl("Button_allWait") as Button;
		btn_End = GetControl("Button_allRetrea") as Button;
		checkbox_Auto = GetControl("CheckBox_autobattle") as CheckBox;
		btn_Summon = GetControl("Button_help") as Button;
		btn_SkillPlain = GetControl("Button_Skillexplain") as Button;
		btn_ChangePos = GetControl("Button_changeposition") as Button;
		checkbox_Auto.CheckedChanged += Event_Auto;
		btn_TurnOver.Click += Event_TurnOver;
		btn_End.Click += Event_End;
		// Plain assignment replaces any handler already on these buttons, unlike the += used
		// above.
		btn_Summon.Click = BtnClickSummon;
		btn_SkillPlain.Click = OnClickSkillPlain;
		btn_ChangePos.Click = OnClickChangePos;
		ShowSummonButton(false);

		/*	SOLDIER INFO	*/ 
		m_dwAngerPrg = GetControl("DT_AngerBG") as DrawTexture;
		m_dwNeedAngerPrg = GetControl("DT_AngerGage") as DrawTexture;
		m_lbNeedSkillAngerNum = GetControl("LB_SkillAnger") as Label;
		m_lbNowAngerNum = GetControl("LB_AngerNum") as Label;
		m_dwSkillIcon = GetControl("skill_icon01") as DrawTexture;
		m_btSkill = GetControl("btn01") as Button;
		m_btSkill.Click += OnClickBattleSkill;

		m_Button_battleterrain = GetControl ("Button_battleterrain") as Button;
		(m_Button_battleterrain as AutoSpriteControlBase).Data = "battleterrain";
		m_Button_battleterrain.Click += OnClickCameraPlunder;
		m_Button_battleterrain1 = GetControl ("Button_battleterrain1") as Button;
		(m_Button_battleterrain1 as AutoSpriteControlBase).Data = "battleterrain1";
		m_Button_battleterrain1.Click += OnClickCameraPlunder;
		m_Button_battleterrain2 = GetControl ("Button_battleterrain2") as Button;
		(m_Button_battleterrain2 as AutoSpriteControlBase).Data = "battleterrain2";
		m_Button_battleterrain2.Click += OnClickCameraPlunder;

		m_Button_battleterrain_p0 = GetControl ("Button_battleterrain_p0") as Button;
		(m_Button_battleterrain_p0 as AutoSpriteControlBase).Data = "battleterrain";
		m_Button_battleterrain_p0.Click += OnClickCameraPlunder;
		m_Button_battleterrain1_p1 = GetControl ("Button_battleterrain1_p1") as Button;
		(m_Button_battleterrain1_p1 as AutoSpriteControlBase).Data = "battleterrain1";
		m_Button_battleterrain1_p1.Click += OnClickCameraPlunder;
		m_Button_battleterrain2_p2 = GetControl ("Button_battleterrain2_p2") as Button;
		(m_Button_battleterrain2_p2 as AutoSpriteControlBase).Data = "battleterrain2";
		m_Button_battleterrain2_p2.Click += OnClickCameraPlunder;

		// The soldier placement scene skips the gauge, effect and InitSetting, so m_goAngerEffect
		// stays null there; UpdateSelectSkillObject returns early on that null.
		if (Scene.CurScene == Scene.Type.SOLDIER_BATCH)
		{
			ShowLayer(2);
			InitData();
		}
		else
		{
			ShowLayer(1);
			m_lbNowAngerNum.SetText(m_nNowGetAngerlyPoint.ToString());
			SetAngryText();

			m_dwAngerPrg.SetLocation(m_dwAngerPrg.GetLocationX(), m_dwAngerPrg.GetLocationY(), 39.0f);
			m_dwNeedAngerPrg.SetLocation(m_dwNeedAngerPrg.GetLocationX(), m_dwNeedAngerPrg.GetLocationY(), 40.0f);

			// Baseline of the fill texture that SetAngryText scales against; it is read after the
			// z-depth change and before any anger update in InitData or InitSetting.
			m_fAngerPrgressAlpha = m_dwNeedAngerPrg.color.a;
			m_fAngerPrgressHeight = m_dwNeedAngerPrg.height;
			m_fAngerPrgressLocationY = m_dwNeedAngerPrg.GetLocationY();

			// Spawns the anger UI effect under the gauge background. Its "EffectBase" child is
			// moved by half the background size (negative y, downward) and starts hidden until the
			// gauge is above zero.
			BaseEffectManager.GetInstance().CreateUnit(m_dwAngerPrg.gameObject, "ef_anger_ui", -1.0f);
			m_goAngerEffect = NrUtil.GetChild(m_dwAngerPrg.transform, "EffectBase").gameObject;
			m_goAngerEffect.transform.localPosition = new UnityEngine.Vector3(m_dwAngerPrg.GetSize().x / 2, -(m_dwAngerPrg.GetSize().y / 2), 0.0f);
			m_goAngerEffect.SetActive(false);

			InitData();

			InitSetting();

			// If auto battle is already on when the panel opens, the auto-battle notice form is
			// loaded and told so.
			if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetAutoBattle() == E_BF_AUTO_TYPE.ATB_ON)
			{
				UI_BattleAutoBattleNotify autobatteruinotify = ((UI_BattleAutoBattleNotify)(NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.BATTLE_AUTOBATTLE_NOTIFY_DLG)));
				autobatteruinotify.SetAutoBattle(E_BF_AUTO_TYPE.ATB_ON);
			}

			// Draws the skill icon and gauge for the selected character now that the texts, battle
			// reference and explain dialog are cached.
			UpdateBattleSkillData();
		}
	}

	public override void InitData()
	{
		base.InitData();
		//드래그 불가 설정
		Draggable = false;
		AlwaysUpdate = true;
		// Anchors the form to the bottom-right corner: screen size minus form size on each axis.
		SetLocation(NrScreen.width - GetSize().x, NrScreen.height - GetSize().y);
		m_bIsClosed = false;
	}

	public void InitSetting()
	{
		strTurnOver = NrTSingleton<TableText>.Instance.GetText("ToolTip", "2");
		strEndBattle = NrTSingleton<TableText>.Instance.GetText("Interface", "177");
		
		strEndTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "177");
		strEndMessage = NrTSingleton<TableText>.Instance.GetText("MessageBox", "2");
		
		// Cached weak reference to the battle; Update retries the lookup each frame while it is
		// null.
		mTBSClient = (TsWeakReference<Battle>)Battle.GetClient();		
		
		(btn_TurnOver as AutoSpriteControlBase).ToolTip = strTurnOver;
		(btn_TurnOver as AutoSpriteControlBase).OverViewType = eOverView.TEXT;
		(btn_TurnOver as AutoSpriteControlBase).OverViewString = NrTSingleton<TableText>.Instance.GetText("Interface", "1067");
		(btn_End as AutoSpriteControlBase).ToolTip = strEndBattle;
		(btn_End as AutoSpriteControlBase).OverViewType = eOverView.TEXT;
		(btn_End as AutoSpriteControlBase).OverViewString = strEndBattle;

		//옵저버일 경우
		if (mTBSClient != null && ((Battle)mTBSClient).IsObserver())
		{	
			(btn_End as AutoSpriteControlBase).ToolTip = NrTSingleton<TableText>.Instance.GetTextByInterface("1045");
			(btn_End as AutoSpriteControlBase).OverViewString = NrTSingleton<TableText>.Instance.GetTextByInterface("1045");
		}

		// Resets the toggle counter and forces the effect children to be looked up again.
		nAutoChange = 0;
		m_bEffectChildSet = false;
		ExplainDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_MAGIC_EXPLAIN_DLG) as DLG_BattleMagicExplain;
		
		// Player and auto-battle state are synced only when character 1 resolves to an NrCharUser.
		NrCharUser kCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if(kCharUser != null)
		{
			CheckPlayerState();
			CheckAutoBattleState();
		}
		SetShow(false);
	}

	void SetAlphaControll(string Passer, float Value)
	{
		// Looks up a control by name and sets its alpha; a missing control or one that is not a
		// DrawTexture is ignored.
		DrawTexture Start = GetControl(Passer) as DrawTexture;
		if (null != Start)
		{
			Start.SetAlpha(Value);
		}
	}

	void SetShow(bool bShow)
	{
	}

	private void _OnImageProcess(IDownloadedItem wItem, object obj)
	{
	}

	public override void Update()
	{
		//처음에 한 번도 전투를 진행한 적이 없으면 끈다. => 아마 튜토리얼일 것이다.
		if (Battle.GetClient() != null && Battle.GetClient().IsFirstTutorial() == true)
		{
			// Closes the panel while the battle reports its first tutorial, checked on every
			// update before anything else runs.
			Close();
			return;
		}
		// Ends the skill-click block once 0.5 s have passed since m_fStartBlockTime. When it is
		// already 0 this branch just rewrites 0.
		if (m_fStartBlockTime + m_fBlockTime < Time.time)
		{
			m_fStartBlockTime = 0.0f;
		}
		if (mTBSClient == null)
		{
			mTBSClient = (TsWeakReference<Battle>)Battle.GetClient();
		}

		// A summon deadline of 0 means no cooldown is running; a past deadline re-enables the
		// button and clears itself.
		if (m_fSummonRefreshTime > 0.0f && m_fSummonRefreshTime < Time.time)
		{
			m_fSummonRefreshTime = 0.0f;
			SetSummonEnable(true);
		}
	}

	public override void OnClose()
	{
		m_bIsClosed = true;
	}

	public void CheckPlayerState()
	{

	}

	public void CheckAutoBattleState()
	{
		// Defaults to ATB_NONE when there is no character info. Only ATB_NONE and ATB_ON change
		// the checkbox, and only while it is visible; other values leave it as is.
		E_BF_AUTO_TYPE eAutoBattle = E_BF_AUTO_TYPE.ATB_NONE;
		NrMyCharInfo kMyInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if(kMyInfo != null)
		{
			eAutoBattle = kMyInfo.GetAutoBattle();
		}

		switch(eAutoBattle)
		{
		case E_BF_AUTO_TYPE.ATB_NONE:
			if(checkbox_Auto.Visible == true)
			{
				checkbox_Auto.SetCheckState(0);
			}
			break;
		case E_BF_AUTO_TYPE.ATB_ON:
			if(checkbox_Auto.Visible == true)
			{
				checkbox_Auto.SetCheckState(1);
			}
			break;
		}
	}

	/// <summary>
	/// 강제 전투 스킬 사용.. 전투스킬버튼이 비활성화인데... 전투스킬버튼이 활성화...
	/// </summary>
	public void ForceOrderGlobalBattle_Mobile()
	{
		// Orders the global battle skill only when the normal skill button is inactive and the
		// global one is active, hiding the anger range first.
		if (m_bActiveBattleButton == false && m_bActiveGlobalBattleButton == true)
		{
			((Battle)mTBSClient).SetShowAngerBattleRange(false);
			((Battle)mTBSClient).CurrentOrderGlobalBattleSkill(m_i16GlobalBattleSkill);
		}
	}

	void Event_Auto(IUIObject sender)
	{
		// Returns without ordering anything when no battle is available.
		Battle kBattle = mTBSClient;
		if (kBattle == null)
		{
			return;
		}
		
		// The checkbox is re-synced from the character's auto state after the toggle order. The
		// sound is chosen from that state: auto now on plays the cancel sound, otherwise the
		// normal button sound.
		kBattle.CurrentOrderAutoBattle();
		CheckAutoBattleState();

		if( NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetAutoBattle() == E_BF_AUTO_TYPE.ATB_ON )
		{
			NrSound.ImmedatePlay("UI_SFX", "BATTLE", "BATTLEBUTTONCANCEL");
		}
		else
		{
			NrSound.ImmedatePlay("UI_SFX", "BATTLE", "BATTLEBUTTON");
		}
		nAutoChange++;
	}

	void Event_TurnOver(IUIObject sender)
	{
		if (mTBSClient != null)
		{
			((Battle)mTBSClient).CurrentOrderSkipTurn();
		}
		
		NrSound.ImmedatePlay("UI_SFX", "BATTLE", "TURNOVER");
	}
	
	void Event_End(IUIObject sender)
	{
		// Reads the battle fresh instead of using the cached reference. Observers get their own
		// title, text and OK label and return before the retreat sound; both paths call
		// Yes_Delegate on confirm.
		Battle kBattle = Battle.GetClient();
		if (kBattle == null)
		{
			return;
		}

		if (kBattle != null && kBattle.IsObserver() == true)
		{
			string observerText = NrTSingleton<TableText>.Instance.GetTextByInterface("1045");
			string retreatText = NrTSingleton<TableText>.Instance.GetTextByMessageBox("102");
			string buttonOKText = NrTSingleton<TableText>.Instance.GetTextByInterface("1044");
		
			MsgBoxUI msgbox = MsgBoxUI.Create(new Action<MsgBoxUI, object>(Yes_Delegate), null, observerText,
				retreatText, eMsgType.MB_OK_CANCEL);
			msgbox.SetButtonOKText(buttonOKText);
			return;
		}
		else
		{
			MsgBoxUI.Create(new Action<MsgBoxUI, object>(Yes_Delegate), null, strEndTitle, strEndMessage, eMsgType.MB_OK_CANCEL);
		}

		NrSound.ImmedatePlay("UI_SFX", "BATTLE", "RETREATBUTTON");
	}
	//-------------------------------------------------------------------------------------------------
	// 위치 변경하기
	//-------------------------------------------------------------------------------------------------
	void OnClickChangePos( IUIObject sender )
	{
		// Position changes are accepted only while the room is in its LOOP state and it is the
		// local player's side's turn. The click only arms the CHANGE_POSITION order; the battle
		// carries it out on later input.
		if( Battle.GetClient().GetBattleRoomState() != eBATTLE_ROOM_STATE.LOOP )
		{
			return;
		}

		if( Battle.GetClient().GetCurrentAlly() == Battle.GetClient().GetMyAlly() ) 
		{
			Battle.GetClient().Init_BattleSkill_Input( true );
			Battle.GetClient().REQUEST_ORDER = eBATTLE_ORDER.CHANGE_POSITION;
		}
	}
	//-------------------------------------------------------------------------------------------------
	// 스킬 관련 상세창 
	//-------------------------------------------------------------------------------------------------
	void OnClickSkillPlain( IUIObject sender )
	{
	}

	void OnClickCameraPlunder(IUIObject _obj)
	{
		Button ctrl = _obj as Button;
		// Data holds the object name set in SetComponent; the camera of the current scene is
		// pointed at that object and restarted.
		string goname = (string)ctrl.Data;
		GameObject target = GameObject.Find(goname);

		if (Scene.CurScene == Scene.Type.SOLDIER_BATCH)
		{
			CameraSoldierBatch camera = CameraSoldierBatch.GetCamera();
			camera.Target = target;
			camera.StartCameraPos();
		}
		else
		{
			CameraTBS camera = CameraTBS.GetCamera();
			camera.Target = target;
			camera.StartCameraPos();
		}
	}


	// 전투 종료 메시지박스
	void Yes_Delegate(MsgBoxUI a_cthis, object a_oObject)
	{
		// The retreat is sent only when a battle is cached. When it is not the player's turn, a
		// notify text is first added to the battle system messages.
		if (mTBSClient != null)
		{
			//내턴 일 때는 온라인 체크를 건너뛴다.
			if( ((Battle)mTBSClient).GetPlayerTurn() == false )
			{
				string strLog = NrTSingleton<TableText>.Instance.GetText("Notify", "352");
				string TempText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref TempText, strLog);

				Main_UI_SystemMessage.ADDMessage(TempText, SYSTEM_MESSAGE_TYPE.BATTLE_INFO);
			}

			((Battle)mTBSClient).CurrentOrderGameEnd();
		}
	}

	//-------------------------------------------------------------------------------------------------
	// Summon 관련
	//-------------------------------------------------------------------------------------------------
	public void RefreshSummonCount()
	{
		// Writes "remaining / limit" into m_strText. nCount starts at 0, so with a limit of 3 the
		// text is "3 / 3"; a negative result would be clamped to 0.
		NrMyCharInfo kMyInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (kMyInfo == null)
			return;

		Battle kBattle = Battle.GetClient();
		if (kBattle == null)
			return;

		int nCount = 0;
		int nCountLimit = NrTSingleton<NrBattleEnter>.Instance.GetSummonCountLimit();

		nCount = (nCountLimit - nCount);
		if (nCount < 0) nCount = 0;
		m_strText.Length = 0;
		m_strText.AppendFormat("{0} / {1}", nCount, nCountLimit);
	}

	public void ShowSummonButton (bool bShow)
	{
		(btn_Summon as AutoSpriteControlBase).ToolTip = NrTSingleton<TableText>.Instance.GetTextByToolTip("109");

		btn_Summon.Visible = bShow;
	}

	void BtnClickSummon (IUIObject obj)
	{
		GS_BATTLE_SUMMON_REQ kPacket = new GS_BATTLE_SUMMON_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GSBATTLE_SUMMON_REQ, kPacket);
		// Example: a click at 12.4 s gives a deadline of 13.4 s, and the first Update after that
		// enables the button again.
		m_fSummonRefreshTime = Time.time + CHECK_TIME_SUMMON;
		SetSummonEnable(false);
	}

	public void SetSummonEnable (bool bEnable)
	{
		btn_Summon.SetEnabled(bEnable);
	}

	public void OnClickBattleSkill(IUIObject obj)
	{
		// Gates: the room must be in LOOP, a skill character must exist, and no click block may be
		// running. The block starts only after the first two checks pass.
		if( Battle.GetClient().GetBattleRoomState() != eBATTLE_ROOM_STATE.LOOP )
		{
			return;
		}

		int nBIndex = 0;
		CPlayer pPlayer = Battle.GetClient().SelectBattleSkillChar();
		if( pPlayer == null )
		{
			return;
		}

		if(m_fStartBlockTime > 0.0f)
		{
			return;
		}
		m_fStartBlockTime = Time.time;

		// Battle Skill
		if (m_btSkill == obj)
		{
			// An index of -1 means no skill is armed. With a skill detail cached, index 1 is set
			// and the weapon's skill is checked. If it can be used, the order, range display,
			// notice and explain dialog follow.
			if( Battle.GetClient().m_iBattleSkillIndex == -1 )
			{
				if(m_BSkillDetail != null)
				{	//분노나 기력 체크
					Battle.GetClient().m_iBattleSkillIndex = 1;
					nBIndex = pPlayer.SelectBattleSkillByWeapon();
					if(Battle.GetClient().CanSelecActionBattleSkill(nBIndex) == true)
					{
						Battle.GetClient().m_iBattleSkillIndex = 1;
						Battle.GetClient().REQUEST_ORDER = eBATTLE_ORDER.BATTLE_SKILL;
						Battle.GetClient().ShowBattleSkillRange(true, nBIndex);
						Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2419"));
						ExplainDlg.Show_MagicExplain();
					}
				}
			}
			else
			{
				// Cancels an armed skill: the error notice and hiding of the explain dialog happen
				// only if the pending order was BATTLE_SKILL. The index, order, range and attack
				// grid are reset either way.
				if(Battle.GetClient().REQUEST_ORDER == eBATTLE_ORDER.BATTLE_SKILL)
				{
					Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2420"), SYSTEM_MESSAGE_TYPE.ERROR_MESSAGE);
					NrTSingleton<FormsManager>.Instance.Hide(G_ID.BATTLE_MAGIC_EXPLAIN_DLG);
				}
				Battle.GetClient().m_iBattleSkillIndex = -1;
				Battle.GetClient().REQUEST_ORDER = eBATTLE_ORDER.NONE;
				Battle.GetClient().ShowBattleSkillRange(false, 0);
				Battle.GetClient().GRID_MANAGER.ActiveAttackGridCanTarget();
			}
		}

		// Runs for any sender that passed the gates, not only the skill button.
		SetAngergaugeFX_Click(true);
		UpdateSelectSkillObject();
	}

	public void SetAngerlyPoint(int AngerlyPoint)
	{
		// The battle constant read here is the anger cap. This setter clamps only the top, so a
		// negative value is stored as given.
		int AngerlyMax = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(219);
		if(AngerlyPoint >= AngerlyMax)
		{
			AngerlyPoint = AngerlyMax;
		}
		m_nNowGetAngerlyPoint = AngerlyPoint;
		SetAngryText();
	}

	public void AddAngerlyPoint( int AngerlyPoint )
	{
		// With a cap of 100: 90 plus 25 gives 115, stored as 100; 10 plus -20 gives -10, stored as
		// 0.
		m_nNowGetAngerlyPoint += AngerlyPoint;
		int AngerlyMax = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(219);
		if (m_nNowGetAngerlyPoint >= AngerlyMax)
		{
			m_nNowGetAngerlyPoint = AngerlyMax;
		}
		if (m_nNowGetAngerlyPoint < 0)
		{
			m_nNowGetAngerlyPoint = 0;
		}
		SetAngryText();
	}

	private void SetAngryText()
	{
		m_lbNowAngerNum.SetText(m_nNowGetAngerlyPoint.ToString());

		int nIndex;
		int nNumber = 0;
		BATTLESKILL_DETAIL kDetail = null;

		// Shows the anger cost of the selected character's weapon skill. With no character, no
		// skill or no detail, the label keeps its previous text.
		CPlayer kChar = Battle.GetClient().SelectBattleSkillChar();
		if(kChar != null)
		{
			for(nIndex = 0 ; nIndex < (int)eSKILL_COUNT.eSKILL_COUNT_MAX; nIndex++ )
			{
				nNumber = kChar.SelectBattleSkillByWeapon();

				if(nNumber > 0)
				{
					int iBSLvl = kChar.GetCharKindInfo().GetBattleSkillLevel(nNumber);
					
					kDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(nNumber, iBSLvl);
					if(kDetail != null)
					{
						string strNeedPoint = kDetail.m_nSkillNeedAngerlyPoint.ToString();
						m_lbNeedSkillAngerNum.SetText(strNeedPoint);
					}
				}
			}
		}

		// A full gauge uses the alpha directly. Otherwise the cap is a float, so the division is
		// fractional: alpha 1, cap 100 and 40 points give 0.4.
		float AngerlyMax = BATTLE_CONSTANT_Manager.GetInstance().GetValue(219);

		float fPercent = 0.0f;
		if(m_nNowGetAngerlyPoint == AngerlyMax)
		{
			fPercent = m_fAngerPrgressAlpha;
		}
		else
		{
			fPercent = m_fAngerPrgressAlpha * (m_nNowGetAngerlyPoint / AngerlyMax);
		}
		
		// Redraws only when the fraction changes. Height 200 at 0.4 gives an 80-unit bar; its Y
		// moves down by the missing 120 so the bar rises from the bottom.
		if(m_fBeforeAngerPercent != fPercent)
		{
			m_dwNeedAngerPrg.SetTextureUVs(new UnityEngine.Vector2(1577.0f, 260.0f), new UnityEngine.Vector2(m_dwNeedAngerPrg.width, m_fAngerPrgressHeight * fPercent));
			m_dwNeedAngerPrg.SetSize(m_dwNeedAngerPrg.width, m_fAngerPrgressHeight * fPercent);
			m_dwNeedAngerPrg.SetLocationY(m_fAngerPrgressLocationY + (m_fAngerPrgressHeight - m_dwNeedAngerPrg.height));

			m_fBeforeAngerPercent = fPercent;
		}
	}

	public void UpdateBattleSkillData()
	{
		SetAngryText();

		// Battle Skill
		if (Battle.GetClient().GetCurrentSelectChar() == null)
		{
			// With no selected character the icon, its cost label and the cached detail are
			// cleared. This detail is what OnClickBattleSkill checks before arming a skill.
			m_BSkillDetail = null;
			m_dwSkillIcon.controlIsEnabled = false;
			m_dwSkillIcon.Visible = false;
			m_lbNeedSkillAngerNum.Visible = false;
		}
		else
		{
			CPlayer kChar = Battle.GetClient().SelectBattleSkillChar();
			if( kChar == null )
			{
				return;
			}

			UIBaseInfoLoder TempInfoLoader = null;
			int nNumber = 0;
			BATTLESKILL_DETAIL kDetail = null;
			nNumber = kChar.SelectBattleSkillByWeapon();
			if ( nNumber > 0)
			{
				m_dwSkillIcon.controlIsEnabled = true;
				m_dwSkillIcon.Visible = true;
				m_lbNeedSkillAngerNum.Visible = true;

				int iBSLvl = kChar.GetCharKindInfo().GetBattleSkillLevel(nNumber);
				kDetail = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(nNumber, iBSLvl);
				if(kDetail != null)
				{
					m_BSkillDetail = kDetail;
					// The icon is dimmed to 0.3 when the skill is not usable or the character has
					// attribute flag 32; otherwise it is shown at full alpha. Color alpha is reset
					// to 1 before SetAlpha.
					if (CheckBattleSkillUseAble(nNumber, kDetail.m_nSkillNeedAngerlyPoint) == false || kChar.IsBattleCharATB(32))
					{	//스턴상태거나 사용이 불가능할 때.
						m_dwSkillIcon.color.a = 1.0f;
						m_dwSkillIcon.SetAlpha(0.3f);
					}
					else
					{
						m_dwSkillIcon.color.a = 1.0f;
						m_dwSkillIcon.SetAlpha(1.0f);
					}
				
				
				
					TempInfoLoader = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillIconTexture(nNumber);
					m_dwSkillIcon.SetTexture(TempInfoLoader);
				}
			}
			else
			{
				m_BSkillDetail = null;
				m_dwSkillIcon.controlIsEnabled = false;
				m_dwSkillIcon.Visible = false;
				m_lbNeedSkillAngerNum.Visible = false;
			}
		}
		// Refreshes the anger effect step from the fraction SetAngryText has just cached.
		UpdateSelectSkillObject();
	}

	public void UpdateSelectSkillObject()
	{
		if(Battle.GetClient() == null)
		{
			return;
		}
		
		if(m_goAngerEffect == null)
		{
			return;
		}

		// The effect is shown whenever the cached fraction is above zero, which also covers the
		// starting value of -1.
		if(m_fBeforeAngerPercent <= 0.0f)
		{
			m_goAngerEffect.SetActive(false);
		}
		else
		{
			m_goAngerEffect.SetActive(true);
		}

		int nStep = 0;
		// Each step covers 20 percent: a fraction of 0.4 gives 40 / 20 = 2. A full gauge at alpha
		// 1 gives 5, which Set_AngerEffectGauge ignores as outside 0–4, and m_nAngerStep is then
		// stored clamped to 4.
		nStep = (int)((m_fBeforeAngerPercent * 100.0f) / ((float)ANGER_EFFECT_STEP * 4.0f));

		if(m_nAngerStep != nStep)
		{
			Set_AngerEffectGauge(nStep);

			if(nStep >= ANGER_EFFECT_STEP)
			{
				nStep = ANGER_EFFECT_STEP-1;
			}
			else if( nStep < 0 )
			{
				nStep = 0;
			}

			m_nAngerStep = nStep;
		}
	}

	public void SetAngergaugeFX_Click(bool bActive)
	{
	}

	/// <summary>
	/// True only for an active-type skill when current anger is at least the required amount; an
	/// unknown skill id returns false.
	/// </summary>
	public bool CheckBattleSkillUseAble( int BattleSkillUnique , int needAngerlyPoint )
	{
		BATTLESKILL_BASE kSkillbase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(BattleSkillUnique);
		if(kSkillbase == null)
		{
			return false;
		}

		if( kSkillbase.m_nSkillType == (int)Protocol.Plugin.Define.eBATTLE_BATTLESKILL_TYPE.eBATTLE_BATTLESKILL_TYPE_ACTIVE && m_nNowGetAngerlyPoint >= needAngerlyPoint)
		{		
			return true;
		}

		return false;
	}

	public int  Get_AutoChangeCount()
	{
			return nAutoChange;
	}

	private void Set_AngerEffectGauge(int _nstep)
	{
		// Returns when the effect was never created, as in the soldier placement scene.
		if (m_goAngerEffect == null)
			return;

		if (_nstep < 0 || _nstep > 4)
			return;

		// Looks up the children ef_anger_ui_01 to ef_anger_ui_05 once. A missing child stops the
		// loop and leaves the flag false, so the next call tries again.
		if (m_bEffectChildSet == false)
		{
			for (int i = 0; i < ANGER_EFFECT_STEP; ++i)
			{
				m_goAngerEffectStep[i] = NrUtil.GetChild(m_goAngerEffect.transform, string.Format("ef_anger_ui_0{0}", (i + 1)));
				if (m_goAngerEffectStep[i] == null) 
				{
					m_bEffectChildSet = false;
					break;
				}
				else
					m_bEffectChildSet = true;
			}
		}

		// Hides the previous step's child and shows the requested one; if either child is missing,
		// nothing changes.
		if (m_goAngerEffectStep[_nstep] == null || m_goAngerEffectStep[m_nAngerStep] == null)
			return;

		m_goAngerEffectStep[m_nAngerStep].gameObject.SetActive(false);
		m_goAngerEffectStep[_nstep].gameObject.SetActive(true);
	}
}
