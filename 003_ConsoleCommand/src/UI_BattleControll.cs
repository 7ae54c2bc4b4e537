/*
 * Drives the battle control panel: it wires the end, skip, auto, summon, reposition, camera,
 * general-battle and battle-skill buttons to orders on the shared Battle client, and keeps the
 * anger gauge, its number labels and the skill icon in step with the current anger points.
 * SetComponent binds controls and handlers, then calls InitData, InitSetting and
 * UpdateBattleSkillData in that order. Anger changes flow through SetAngerlyPoint or
 * AddAngerlyPoint into SetAngryText, which resizes the gauge and caches the fill rate in
 * m_fBeforeAngerPercent. UpdateSelectSkillObject turns that cached rate into one of five effect
 * steps. Update runs every frame to release the skill-click block, re-enable summon after its
 * cooldown and show or hide the general-battle button.
 */
using System;
using System.Text;
using UnityForms;
using JIT.Log;
using JIT;
using UnityEngine;
using TsBundle;
public class UI_BattleControll : EzForm
{
	private enum eSKILL_COUNT
	{
		eSKILL_COUNT_01,
		eSKILL_COUNT_MAX
	}

	/// <summary>
	/// Seconds the summon button stays disabled after a click; BtnClickSummon adds the same 1 to
	/// Time.time.
	/// </summary>
	private const float CHECK_TIME_SUMMON = 1f;

	/// <summary>
	/// Number of anger effect steps; it matches the five-slot m_goAngerEffectStep array and the
	/// 0..4 range that Set_AngerEffectGauge accepts.
	/// </summary>
	private const int ANGER_EFFECT_STEP = 5;

	private DrawTexture DtGenIl;

	private CheckBox checkbox_Auto;

	private Button btn_TurnOver;

	private Button btn_End;

	private Button btn_Summon;

	private Button btn_SkillPlain;

	private Button btn_ChangePos;

	private Button btn_CameraChange;

	private Button btn_GeneralVS;

	private DrawTexture m_dwAngerPrg;

	private DrawTexture m_dwNeedAngerPrg;

	private Label m_lbNeedSkillAngerNum;

	private Label m_lbNowAngerNum;

	public static short m_i16GlobalBattleSkill;

	public static int m_i32GlobalBattleLevel = 1;

	private Button m_btSkill;

	private DrawTexture m_dwSkillIcon;

	private bool m_bActiveBattleButton;

	private bool m_bActiveGlobalBattleButton;

	private bool m_bGlobalBattle = true;

	private TsWeakReference<Battle> mTBSClient;

	private bool m_bIsClosed;

	public bool m_bIsUseGlobalBattle;

	private float m_fSummonRefreshTime;

	private string strTurnOver = string.Empty;

	private string strEndBattle = string.Empty;

	private string strEndTitle = string.Empty;

	private string strEndMessage = string.Empty;

	private float m_fAngerPrgressAlpha;

	private float m_fAngerPrgressHeight;

	private float m_fAngerPrgressLocationY;

	/// <summary>
	/// Holds the last fill rate applied to the gauge; the -1 start differs from any computed rate,
	/// so the first SetAngryText call always resizes the bar.
	/// </summary>
	private float m_fBeforeAngerPercent = -1f;

	private int m_nNowGetAngerlyPoint;

	/// <summary>
	/// Time of the last accepted battle-skill click; zero means no block is active, and Update
	/// resets it once m_fBlockTime has passed.
	/// </summary>
	private float m_fStartBlockTime;

	private float m_fBlockTime = 0.5f;

	private BATTLESKILL_DETAIL m_BSkillDetail;

	private StringBuilder m_strText = new StringBuilder(30);

	private bool m_bTopView;

	public static int BUFFMAGIC_NUM = 10;

	public static int MAGIC_NUM = 3;

	private int nAutoChange;

	private bool m_bEffectChildSet;

	private DLG_BattleMagicExplain ExplainDlg;

	private GameObject m_goAngerEffect;

	/// <summary>
	/// Index of the effect child that is currently active, kept within 0..4 by
	/// UpdateSelectSkillObject.
	/// </summary>
	private int m_nAngerStep;

	private Transform[] m_goAngerEffectStep = new Transform[5];

	private bool m_bGeneralVS;

	public bool GetActiveGlobalBattleButton()
	{
		return this.m_bActiveGlobalBattleButton;
	}

	public bool IsGlobalBattle()
	{
		return this.m_bGlobalBattle;
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAllPlatform(ref form, "Battle/DLG_BattleControl", G_ID.BATTLE_CONTROLNEW_DLG, true);
	}

	public override void SetComponent()
	{
		// The panel's BoxCollider is destroyed before any controls are bound.
		BoxCollider panelCollider = base.InteractivePanel.GetComponent<BoxCollider>();
		UnityEngine.Object.Destroy(panelCollider);
		this.btn_TurnOver = (base.GetControl("Button_allWait") as Button);
		this.btn_End = (base.GetControl("Button_allRetrea") as Button);
		this.checkbox_Auto = (base.GetControl("CheckBox_autobattle") as CheckBox);
		this.btn_Summon = (base.GetControl("Button_help") as Button);
		this.btn_SkillPlain = (base.GetControl("Button_Skillexplain") as Button);
		this.btn_ChangePos = (base.GetControl("Button_changeposition") as Button);
		this.btn_CameraChange = (base.GetControl("Button_CameraChange") as Button);
		this.btn_GeneralVS = (base.GetControl("Button_GeneralBattle") as Button);
		this.btn_GeneralVS.Visible = false;
		// Delegate.Combine adds these handlers to whatever the button already had, while the plain
		// assignments below replace any earlier handler.
		Button turnOverButton = this.btn_TurnOver;
		turnOverButton.Click = (EZValueChangedDelegate)Delegate.Combine(turnOverButton.Click, new EZValueChangedDelegate(this.Event_TurnOver));
		Button endButton = this.btn_End;
		endButton.Click = (EZValueChangedDelegate)Delegate.Combine(endButton.Click, new EZValueChangedDelegate(this.Event_End));
		CheckBox autoCheckBox = this.checkbox_Auto;
		autoCheckBox.CheckedChanged = (EZValueChangedDelegate)Delegate.Combine(autoCheckBox.CheckedChanged, new EZValueChangedDelegate(this.Event_Auto));
		this.btn_Summon.Click = new EZValueChangedDelegate(this.BtnClickSummon);
		this.btn_SkillPlain.Click = new EZValueChangedDelegate(this.OnClickSkillPlain);
		this.btn_ChangePos.Click = new EZValueChangedDelegate(this.OnClickChangePos);
		this.btn_CameraChange.Click = new EZValueChangedDelegate(this.OnClickCameraChange);
		this.btn_GeneralVS.Click = new EZValueChangedDelegate(this.OnClickGeneralVS);
		this.ShowSummonButton(false);
		this.m_dwAngerPrg = (base.GetControl("DT_AngerBG") as DrawTexture);
		// The background and the gauge are given depth values 39 and 40, so the gauge has the
		// larger of the two.
		this.m_dwAngerPrg.SetLocation(this.m_dwAngerPrg.GetLocationX(), this.m_dwAngerPrg.GetLocationY(), 39f);
		this.m_dwNeedAngerPrg = (base.GetControl("DT_AngerGage") as DrawTexture);
		this.m_dwNeedAngerPrg.SetLocation(this.m_dwNeedAngerPrg.GetLocationX(), this.m_dwNeedAngerPrg.GetLocationY(), 40f);
		// The gauge's starting alpha, height and Y position serve as the full-bar baseline that
		// SetAngryText scales from.
		this.m_fAngerPrgressAlpha = this.m_dwNeedAngerPrg.color.a;
		this.m_fAngerPrgressHeight = this.m_dwNeedAngerPrg.height;
		this.m_fAngerPrgressLocationY = this.m_dwNeedAngerPrg.GetLocationY();
		this.m_lbNeedSkillAngerNum = (base.GetControl("LB_SkillAnger") as Label);
		this.m_lbNowAngerNum = (base.GetControl("LB_AngerNum") as Label);
		this.m_lbNowAngerNum.SetText(this.m_nNowGetAngerlyPoint.ToString());
		this.SetAngryText();
		this.m_dwSkillIcon = (base.GetControl("skill_icon01") as DrawTexture);
		this.m_btSkill = (base.GetControl("btn01") as Button);
		Button skillButton = this.m_btSkill;
		skillButton.Click = (EZValueChangedDelegate)Delegate.Combine(skillButton.Click, new EZValueChangedDelegate(this.OnClickBattleSkill));
		// In the first tutorial battle the panel closes at once, so the effect setup, InitData and
		// InitSetting below never run.
		if (Battle.GetClient() != null && Battle.GetClient().IsFirstTutorial())
		{
			base.Close();
			return;
		}
		// Layer 5 is shown only for global tournament rooms and hidden for every other room type.
		if (Battle.GetClient().BattleRoomtype == eBATTLE_ROOMTYPE.eBATTLE_ROOMTYPE_GLOBAL_TOURNAMENT)
		{
			base.ShowLayer(5);
		}
		else
		{
			base.SetShowLayer(5, false);
		}
		BaseEffectManager.GetInstance().CreateUnit(this.m_dwAngerPrg.gameObject, "ef_anger_ui", -1f);
		this.m_goAngerEffect = NrUtil.GetChild(this.m_dwAngerPrg.transform, "EffectBase").gameObject;
		// Places the effect at the centre of the background, half its width right and half its
		// height down.
		this.m_goAngerEffect.transform.localPosition = new Vector3(this.m_dwAngerPrg.GetSize().x / 2f, -(this.m_dwAngerPrg.GetSize().y / 2f), 0f);
		this.m_goAngerEffect.SetActive(false);
		this.InitData();
		this.InitSetting();
		// When auto battle is already forced, the auto-battle notify dialog is loaded and set to
		// that mode.
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetAutoBattle() == E_BF_AUTO_TYPE.E_BF_AUTO_TYPE_FORCE)
		{
			UI_BattleAutoBattleNotify autoBattleNotify = (UI_BattleAutoBattleNotify)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.BATTLE_AUTOBATTLE_NOTIFY_DLG);
			autoBattleNotify.SetAutoBattle(E_BF_AUTO_TYPE.E_BF_AUTO_TYPE_FORCE);
		}
		this.UpdateBattleSkillData();
	}

	public override void InitData()
	{
		base.InitData();
		base.Draggable = false;
		base.AlwaysUpdate = true;
		// Anchors the form to the bottom-right corner: for an 800x480 screen and a 300x120 form it
		// sits at (500, 360).
		base.SetLocation((float)NrScreen.width - base.GetSize().x, (float)NrScreen.height - base.GetSize().y, 100u);
		this.m_bIsClosed = false;
	}

	public void InitSetting()
	{
		this.strTurnOver = NrTSingleton<TableText>.Instance.GetText("ToolTip", "2");
		this.strEndBattle = NrTSingleton<TableText>.Instance.GetText("Interface", "177");
		this.strEndTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "177");
		this.strEndMessage = NrTSingleton<TableText>.Instance.GetText("MessageBox", "2");
		this.mTBSClient = Battle.GetClient();
		this.btn_TurnOver.ToolTip = this.strTurnOver;
		this.btn_TurnOver.OverViewType = eOverView.eOverView_Text;
		this.btn_TurnOver.OverViewString = NrTSingleton<TableText>.Instance.GetText("Interface", "1067");
		this.btn_End.ToolTip = this.strEndBattle;
		this.btn_End.OverViewType = eOverView.eOverView_Text;
		this.btn_End.OverViewString = this.strEndBattle;
		// Observers get different tooltip and overview text on the end button, matching the leave
		// dialog that Event_End shows them.
		if (this.mTBSClient != null && ((Battle)this.mTBSClient).IsObserver())
		{
			this.btn_End.ToolTip = NrTSingleton<TableText>.Instance.GetTextByInterface("1045");
			this.btn_End.OverViewString = NrTSingleton<TableText>.Instance.GetTextByInterface("1045");
		}
		this.nAutoChange = 0;
		this.m_bEffectChildSet = false;
		this.ExplainDlg = (NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLE_MAGIC_EXPLAIN) as DLG_BattleMagicExplain);
		// Player and auto-battle state are checked only when character 1 resolves to an
		// NrCharUser.
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if (nrCharUser != null)
		{
			this.CheckPlayerState();
			this.CheckAutoBattleState();
		}
		this.m_bGeneralVS = false;
		this.SetShow(false);
	}

	private void SetAlphaControll(string Passer, float Value)
	{
		DrawTexture drawTexture = this.GetControl(Passer) as DrawTexture;
		if (null != drawTexture)
		{
			drawTexture.SetAlpha(Value);
		}
	}

	private void SetShow(bool bShow)
	{
	}

	private void _OnImageProcess(IDownloadedItem wItem, object obj)
	{
	}

	public override void Update()
	{
		if (Battle.GetClient() != null && Battle.GetClient().IsFirstTutorial())
		{
			base.Close();
			return;
		}
		// Lifts the skill-click block once m_fBlockTime (0.5 s) has passed since the click; with a
		// click at 10.0 the block clears on the first frame after 10.5.
		if (this.m_fStartBlockTime + this.m_fBlockTime < Time.time)
		{
			this.m_fStartBlockTime = 0f;
		}
		if (this.mTBSClient == null)
		{
			this.mTBSClient = Battle.GetClient();
		}
		// Re-enables summon once the cooldown set by BtnClickSummon expires; zero means no
		// cooldown is pending.
		if (0f < this.m_fSummonRefreshTime && this.m_fSummonRefreshTime < Time.time)
		{
			this.m_fSummonRefreshTime = 0f;
			this.SetSummonEnable(true);
		}
		// While general-battle mode is armed and the room is fighting, the button tracks whether
		// the general-battle player is still alive.
		if (this.m_bGeneralVS && Battle.GetClient().GetBattleRoomState() == eBATTLE_ROOM_STATE.BATTLE_ROOM_STATE_FIGHTING)
		{
			if (!Battle.GetClient().Is_GeneralVS_PlayerAlive())
			{
				this.btn_GeneralVS.Visible = false;
			}
			else if (!this.btn_GeneralVS.Visible)
			{
				this.btn_GeneralVS.Visible = true;
			}
		}
	}

	public override void OnClose()
	{
		this.m_bIsClosed = true;
	}

	public void CheckPlayerState()
	{
	}

	public void CheckAutoBattleState()
	{
		// Defaults to CANCEL, so with no character info the checkbox is unchecked; values other
		// than CANCEL and FORCE leave it unchanged.
		E_BF_AUTO_TYPE t = E_BF_AUTO_TYPE.E_BF_AUTO_TYPE_CANCEL;
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null)
		{
			t = myCharInfo.GetAutoBattle();
		}
		switch (t)
		{
		case E_BF_AUTO_TYPE.E_BF_AUTO_TYPE_CANCEL:
			if (this.checkbox_Auto.Visible)
			{
				this.checkbox_Auto.SetCheckState(0);
			}
			break;
		case E_BF_AUTO_TYPE.E_BF_AUTO_TYPE_FORCE:
			if (this.checkbox_Auto.Visible)
			{
				this.checkbox_Auto.SetCheckState(1);
			}
			break;
		}
	}

	public void ForceOrderGlobalBattle_Mobile()
	{
		// Acts only when the regular battle button is inactive and the global one is active,
		// ordering the skill held in the static m_i16GlobalBattleSkill.
		if (!this.m_bActiveBattleButton && this.m_bActiveGlobalBattleButton)
		{
			((Battle)this.mTBSClient).SetShowAngerBattleRange(false);
			((Battle)this.mTBSClient).CurrentOrderGlobalBattleSkill(UI_BattleControll.m_i16GlobalBattleSkill);
		}
	}

	private void Event_Auto(IUIObject sender)
	{
		Battle client = (Battle)this.mTBSClient;
		if (client == null)
		{
			return;
		}
		// The client applies the auto-battle order first, so the recheck and the sound choice both
		// read the updated auto type.
		client.CurrentOrderAutoBattle();
		this.CheckAutoBattleState();
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetAutoBattle() == E_BF_AUTO_TYPE.E_BF_AUTO_TYPE_FORCE)
		{
			NrSound.ImmedatePlay("UI_SFX", "BATTLE", "BATTLEBUTTONCANCEL");
		}
		else
		{
			NrSound.ImmedatePlay("UI_SFX", "BATTLE", "BATTLEBUTTON");
		}
		// Counts toggles for Get_AutoChangeCount.
		this.nAutoChange++;
	}

	private void Event_TurnOver(IUIObject sender)
	{
		if (this.mTBSClient != null)
		{
			((Battle)this.mTBSClient).CurrentOrderSkipTurn();
		}
		NrSound.ImmedatePlay("UI_SFX", "BATTLE", "TURNOVER");
	}

	private void Event_End(IUIObject sender)
	{
		Battle client = Battle.GetClient();
		if (client == null)
		{
			return;
		}
		// Observers get a leave dialog with its own OK text and no sound; other players get the
		// retreat dialog. Both confirm through Yes_Delegate.
		if (client != null && client.IsObserver())
		{
			string leaveTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("1045");
			string leaveMessage = NrTSingleton<TableText>.Instance.GetTextByMessageBox("102");
			string leaveOkText = NrTSingleton<TableText>.Instance.GetTextByInterface("1044");
			MsgBoxUI msgBoxUI = MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.Yes_Delegate), null, leaveTitle, leaveMessage, eMsgType.MB_OK_CANCEL);
			msgBoxUI.SetButtonOKText(leaveOkText);
			return;
		}
		MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.Yes_Delegate), null, this.strEndTitle, this.strEndMessage, eMsgType.MB_OK_CANCEL);
		NrSound.ImmedatePlay("UI_SFX", "BATTLE", "RETREATBUTTON");
	}

	private void OnClickChangePos(IUIObject sender)
	{
		if (Battle.GetClient().GetBattleRoomState() != eBATTLE_ROOM_STATE.BATTLE_ROOM_STATE_FIGHTING)
		{
			return;
		}
		// Position change is offered only on the player's own ally turn; battle-skill input is
		// reset before the order is set.
		if (Battle.GetClient().GetCurrentAlly() == Battle.GetClient().GetMyAlly())
		{
			Battle.GetClient().Init_BattleSkill_Input(true);
			Battle.GetClient().REQUEST_ORDER = eBATTLE_ORDER.eCHANGE_FRIED;
		}
	}

	private void OnClickCameraChange(IUIObject sender)
	{
		if (Battle.GetClient() == null)
		{
			return;
		}
		CameraTBS camera = CameraTBS.GetCamera();
		// Each click flips between top view and the normal angle.
		if (!this.m_bTopView)
		{
			this.m_bTopView = true;
		}
		else
		{
			this.m_bTopView = false;
		}
		camera.SetCameraAngleView(this.m_bTopView);
	}

	private void OnClickSkillPlain(IUIObject sender)
	{
	}

	private void OnClickGeneralVS(IUIObject sender)
	{
		if (Battle.GetClient() == null)
		{
			return;
		}
		MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.Start_GeneralVS), null, "장군전(임시)", " 장군전을 진행하시겠습니까?(임시)", eMsgType.MB_OK_CANCEL);
	}

	private void Start_GeneralVS(MsgBoxUI a_cthis, object a_oObject)
	{
		// Sends the general-battle request, then hides the button and disarms the Update check so
		// it stays hidden.
		BattleREQ.GS_GENERAL_VS_SET_REQ(true);
		this.btn_GeneralVS.Visible = false;
		this.m_bGeneralVS = false;
	}

	private void Yes_Delegate(MsgBoxUI a_cthis, object a_oObject)
	{
		if (this.mTBSClient != null)
		{
			// When it is not the player's turn, an important system message is posted first; the
			// game-end order is sent either way.
			if (!((Battle)this.mTBSClient).GetPlayerTurn())
			{
				string notifyText = NrTSingleton<TableText>.Instance.GetText("Notify", "352");
				string noticeText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref noticeText, new object[]
				{
					notifyText
				});
				Main_UI_SystemMessage.ADDMessage(noticeText, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			}
			((Battle)this.mTBSClient).CurrentOrderGameEnd();
		}
	}

	public void RefreshSummonCount()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null && Battle.GetClient() != null)
		{
			int remainCount = 0;
			int summonCountLimit = NrTSingleton<NrBattleEnter>.Instance.GetSummonCountLimit();
			// remainCount starts at 0, so with a limit of 5 the text is "5 / 5"; the builder is
			// reused by resetting Length instead of allocating a new one.
			remainCount = summonCountLimit - remainCount;
			if (0 > remainCount)
			{
				remainCount = 0;
			}
			this.m_strText.Length = 0;
			this.m_strText.AppendFormat("{0} / {1}", remainCount, summonCountLimit);
		}
	}

	public void ShowSummonButton(bool bShow)
	{
		this.btn_Summon.ToolTip = NrTSingleton<TableText>.Instance.GetTextByToolTip("109");
		this.btn_Summon.Visible = bShow;
	}

	private void BtnClickSummon(IUIObject obj)
	{
		// Sends the summon request, then disables the button for one second; Update re-enables it.
		PROTOCOL.GAME.GS_BATTLE_SUMMON_REQ summonReq = new PROTOCOL.GAME.GS_BATTLE_SUMMON_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_SUMMON_REQ, summonReq);
		this.m_fSummonRefreshTime = Time.time + 1f;
		this.SetSummonEnable(false);
	}

	public void SetSummonEnable(bool bEnable)
	{
		this.btn_Summon.SetEnabled(bEnable);
	}

	public void OnClickBattleSkill(IUIObject obj)
	{
		if (Battle.GetClient().GetBattleRoomState() != eBATTLE_ROOM_STATE.BATTLE_ROOM_STATE_FIGHTING)
		{
			return;
		}
		// Three guards run in order: the room must be fighting, a skill character must exist, and
		// no earlier click may be inside the 0.5 s block.
		int battleSkillUnique = 0;
		CPlayer cPlayer = Battle.GetClient().SelectBattleSkillChar();
		if (cPlayer == null)
		{
			return;
		}
		if (this.m_fStartBlockTime > 0f)
		{
			return;
		}
		this.m_fStartBlockTime = Time.time;
		if (this.m_btSkill == obj)
		{
			// An index of -1 means no skill is selected, so this click enters selection mode. Any
			// other index means a skill is already selected, so this click cancels it.
			if (Battle.GetClient().m_iBattleSkillIndex == -1)
			{
				if (this.m_BSkillDetail != null)
				{
					Battle.GetClient().m_iBattleSkillIndex = 1;
					battleSkillUnique = cPlayer.SelectBattleSkillByWeapon();
					// Selection needs a cached skill detail from UpdateBattleSkillData and the
					// client's approval; then the order, the range display, a notice and the
					// explain dialog are set up.
					if (Battle.GetClient().CanSelecActionBattleSkill(battleSkillUnique))
					{
						Battle.GetClient().m_iBattleSkillIndex = 1;
						Battle.GetClient().REQUEST_ORDER = eBATTLE_ORDER.eBATTLE_SKILL;
						Battle.GetClient().ShowBattleSkillRange(true, battleSkillUnique);
						Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2419"));
						this.ExplainDlg.Show_MagicExplain();
					}
				}
			}
			else
			{
				// The cancel notice and hiding of the explain dialog happen only if a skill order
				// was active; the index, order, range and grid are reset in any case.
				if (Battle.GetClient().REQUEST_ORDER == eBATTLE_ORDER.eBATTLE_SKILL)
				{
					Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2420"), SYSTEM_MESSAGE_TYPE.BATTLE_MSG);
					NrTSingleton<FormsManager>.Instance.Hide(G_ID.BATTLE_MAGIC_EXPLAIN);
				}
				Battle.GetClient().m_iBattleSkillIndex = -1;
				Battle.GetClient().REQUEST_ORDER = eBATTLE_ORDER.eORDER_NONE;
				Battle.GetClient().ShowBattleSkillRange(false, 0);
				Battle.GetClient().GRID_MANAGER.ActiveAttackGridCanTarget();
			}
		}
		this.SetAngergaugeFX_Click(true);
		this.UpdateSelectSkillObject();
	}

	public void SetAngerlyPoint(int AngerlyPoint)
	{
		// Caps the value at battle constant 219 but, unlike AddAngerlyPoint, does not raise
		// negatives to zero.
		int maxAngerlyPoint = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(219);
		if (AngerlyPoint >= maxAngerlyPoint)
		{
			AngerlyPoint = maxAngerlyPoint;
		}
		this.m_nNowGetAngerlyPoint = AngerlyPoint;
		this.SetAngryText();
	}

	public void AddAngerlyPoint(int AngerlyPoint)
	{
		// Clamps the sum to 0..max: with max 100, 90 + 20 gives 100, and 10 + (-30) gives 0.
		this.m_nNowGetAngerlyPoint += AngerlyPoint;
		int maxAngerlyPoint = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(219);
		if (this.m_nNowGetAngerlyPoint >= maxAngerlyPoint)
		{
			this.m_nNowGetAngerlyPoint = maxAngerlyPoint;
		}
		if (this.m_nNowGetAngerlyPoint < 0)
		{
			this.m_nNowGetAngerlyPoint = 0;
		}
		this.SetAngryText();
	}

	private void SetAngryText()
	{
		this.m_lbNowAngerNum.SetText(this.m_nNowGetAngerlyPoint.ToString());
		int skillUnique = 0;
		int nSkillNeedAngerlyPoint = 0;
		BATTLESKILL_DETAIL battleSkill = null;
		CPlayer cPlayer = Battle.GetClient().SelectBattleSkillChar();
		if (cPlayer != null)
		{
			// The loop runs once; the need-points label changes only when a skill detail is found,
			// otherwise it keeps its previous text.
			for (int i = 0; i < 1; i++)
			{
				skillUnique = cPlayer.SelectBattleSkillByWeapon();
				if (skillUnique > 0)
				{
					int battleSkillLevel = cPlayer.GetCharKindInfo().GetBattleSkillLevel(skillUnique);
					battleSkill = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(skillUnique, battleSkillLevel);
					if (battleSkill != null)
					{
						nSkillNeedAngerlyPoint = battleSkill.m_nSkillNeedAngerlyPoint;
						string strRes = nSkillNeedAngerlyPoint.ToString();
						this.m_lbNeedSkillAngerNum.SetText(strRes);
					}
				}
			}
		}
		float maxAngerlyPoint = BATTLE_CONSTANT_Manager.GetInstance().GetValue(219);
		float angerFillRate = 0f;
		// The fill rate is the baseline alpha times the share of max. With alpha 1, max 100 and 40
		// points it is 0.4, and exactly max uses the alpha itself.
		if ((float)this.m_nNowGetAngerlyPoint == maxAngerlyPoint)
		{
			angerFillRate = this.m_fAngerPrgressAlpha;
		}
		else
		{
			angerFillRate = this.m_fAngerPrgressAlpha * ((float)this.m_nNowGetAngerlyPoint / maxAngerlyPoint);
		}
		// Resizes only on change. With a 200-unit baseline and a rate of 0.4 the bar becomes 80
		// high and moves down 120, so its bottom edge stays fixed while it grows upward.
		if (this.m_fBeforeAngerPercent != angerFillRate)
		{
			this.m_dwNeedAngerPrg.SetTextureUVs(new Vector2(1577f, 260f), new Vector2(this.m_dwNeedAngerPrg.width, this.m_fAngerPrgressHeight * angerFillRate));
			this.m_dwNeedAngerPrg.SetSize(this.m_dwNeedAngerPrg.width, this.m_fAngerPrgressHeight * angerFillRate);
			this.m_dwNeedAngerPrg.SetLocationY(this.m_fAngerPrgressLocationY + (this.m_fAngerPrgressHeight - this.m_dwNeedAngerPrg.height));
			this.m_fBeforeAngerPercent = angerFillRate;
		}
	}

	public void UpdateBattleSkillData()
	{
		this.SetAngryText();
		// With no selected character the icon and need label are hidden and the cached detail is
		// cleared, which makes OnClickBattleSkill refuse selection.
		if (Battle.GetClient().GetCurrentSelectChar() == null)
		{
			this.m_BSkillDetail = null;
			this.m_dwSkillIcon.controlIsEnabled = false;
			this.m_dwSkillIcon.Visible = false;
			this.m_lbNeedSkillAngerNum.Visible = false;
		}
		else
		{
			CPlayer cPlayer = Battle.GetClient().SelectBattleSkillChar();
			if (cPlayer == null)
			{
				// Returns without calling UpdateSelectSkillObject when no skill character exists.
				return;
			}
			UIBaseInfoLoder texture = null;
			int battleSkillUnique = 0;
			BATTLESKILL_DETAIL battleSkill = null;
			battleSkillUnique = cPlayer.SelectBattleSkillByWeapon();
			if (battleSkillUnique > 0)
			{
				this.m_dwSkillIcon.controlIsEnabled = true;
				this.m_dwSkillIcon.Visible = true;
				this.m_lbNeedSkillAngerNum.Visible = true;
				int battleSkillLevel = cPlayer.GetCharKindInfo().GetBattleSkillLevel(battleSkillUnique);
				battleSkill = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillDetail(battleSkillUnique, battleSkillLevel);
				if (battleSkill != null)
				{
					this.m_BSkillDetail = battleSkill;
					// The icon is dimmed to 0.3 when the skill cannot be used or the character has
					// ATB flag 32, and shown at full alpha otherwise.
					if (!this.CheckBattleSkillUseAble(battleSkillUnique, battleSkill.m_nSkillNeedAngerlyPoint) || cPlayer.IsBattleCharATB(32))
					{
						this.m_dwSkillIcon.color.a = 1f;
						this.m_dwSkillIcon.SetAlpha(0.3f);
					}
					else
					{
						this.m_dwSkillIcon.color.a = 1f;
						this.m_dwSkillIcon.SetAlpha(1f);
					}
					texture = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillIconTexture(battleSkillUnique);
					this.m_dwSkillIcon.SetTexture(texture);
				}
			}
			else
			{
				this.m_BSkillDetail = null;
				this.m_dwSkillIcon.controlIsEnabled = false;
				this.m_dwSkillIcon.Visible = false;
				this.m_lbNeedSkillAngerNum.Visible = false;
			}
		}
		this.UpdateSelectSkillObject();
	}

	public void UpdateSelectSkillObject()
	{
		if (Battle.GetClient() == null)
		{
			return;
		}
		if (this.m_goAngerEffect == null)
		{
			return;
		}
		if (this.m_fBeforeAngerPercent <= 0f)
		{
			this.m_goAngerEffect.SetActive(false);
		}
		else
		{
			this.m_goAngerEffect.SetActive(true);
		}
		int angerStep = 0;
		// Steps are 20% bands of the cached rate: 0.45 gives step 2, 1.0 gives 5, and the initial
		// -1 gives -5. Set_AngerEffectGauge ignores steps outside 0..4, while the stored step is
		// clamped into that range.
		angerStep = (int)(this.m_fBeforeAngerPercent * 100f / 20f);
		if (this.m_nAngerStep != angerStep)
		{
			this.Set_AngerEffectGauge(angerStep);
			if (angerStep >= 5)
			{
				angerStep = 4;
			}
			else if (angerStep < 0)
			{
				angerStep = 0;
			}
			this.m_nAngerStep = angerStep;
		}
	}

	public void SetAngergaugeFX_Click(bool bActive)
	{
	}

	public bool CheckBattleSkillUseAble(int BattleSkillUnique, int needAngerlyPoint)
	{
		BATTLESKILL_BASE battleSkillBase = NrTSingleton<BattleSkill_Manager>.Instance.GetBattleSkillBase(BattleSkillUnique);
		// Usable only when the skill base exists, its type is 1 and the current points reach the
		// need; 30 points against a need of 40 fails.
		return battleSkillBase != null && battleSkillBase.m_nSkillType == 1 && this.m_nNowGetAngerlyPoint >= needAngerlyPoint;
	}

	public int Get_AutoChangeCount()
	{
		return this.nAutoChange;
	}

	private void Set_AngerEffectGauge(int _nstep)
	{
		if (this.m_goAngerEffect == null)
		{
			return;
		}
		if (_nstep < 0 || _nstep > 4)
		{
			return;
		}
		// The five effect children are looked up on first use. If any is missing the flag stays
		// false, so the lookup is retried on the next call.
		if (!this.m_bEffectChildSet)
		{
			for (int i = 0; i < 5; i++)
			{
				this.m_goAngerEffectStep[i] = NrUtil.GetChild(this.m_goAngerEffect.transform, string.Format("ef_anger_ui_0{0}", i + 1));
				if (this.m_goAngerEffectStep[i] == null)
				{
					this.m_bEffectChildSet = false;
					break;
				}
				this.m_bEffectChildSet = true;
			}
		}
		if (this.m_goAngerEffectStep[_nstep] == null || this.m_goAngerEffectStep[this.m_nAngerStep] == null)
		{
			return;
		}
		// The previous step's effect is switched off before the new one is switched on, so at most
		// one of these two steps shows.
		this.m_goAngerEffectStep[this.m_nAngerStep].gameObject.SetActive(false);
		this.m_goAngerEffectStep[_nstep].gameObject.SetActive(true);
	}

	public void Set_GeneralVS(bool _bSet)
	{
		// False hides the button at once; true only arms the check in Update, which shows it while
		// fighting.
		if (!_bSet)
		{
			this.btn_GeneralVS.Visible = false;
		}
		this.m_bGeneralVS = _bSet;
	}
}
