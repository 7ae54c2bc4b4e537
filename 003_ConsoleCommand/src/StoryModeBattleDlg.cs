/*
 * Replays on the client a battle whose result and attack steps the server has already decided.
 * SetEffectPreloadInfo supplies the effect manager, which SetDefaultInfo uses to bind each side's
 * HP, AP and buff widgets and to load effects. InitAttackInfoList then copies the server script
 * and the roster and starts a state machine that Update drives: a two-second delay, the
 * step-by-step playback, and an end state that fires the callback from SetBattleEndCallback. The
 * nested General class owns each fighter's HP, attack timer and buff lists and reports damage,
 * heals and deaths back to the dialog. Buff tracks one timed effect, BuffIconNode keeps a ring of
 * icon slots per general, and GeneralTextEffect pools the floating numbers and status texts. Every
 * delay is divided by the playback speed fastValue, which the speed button can change mid-battle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoryModeBattleDlg : Form, IUpdateable
{
	/// <summary>
	/// Number of buff icon slots bound per general; SetBattleConstrols and SetMonsterTypeControl
	/// look up this many icon controls per slot and chain them into one BuffIconNode ring.
	/// </summary>
	static readonly int BUFF_ICON_MAX = 5;
	/// <summary>
	/// PlayerPrefs key read by InitSkipButton; a stored value above 1 makes it call OnClickSkip
	/// when the battle starts.
	/// </summary>
	static readonly string SKIP_PREF_KEY = "sp2_storymode_skip";
	/// <summary>
	/// Small offset added before float-to-int truncation, so that a sum such as 2.9999998 becomes 3
	/// rather than 2 in DoT totals, percentage HP amounts and buff tick counts.
	/// </summary>
	static readonly float EPSILON = 0.0001f;

	/// <summary>
	/// Row r maps a side's data index to its on-screen slot when that side has r + 1 live generals.
	/// GetGeneralPosition reads a row forward, and GetGeneralIndex and GetBSideGeneralIndex search
	/// it backwards. Example with three A-side generals: row 2 is {2, 3, 1, 0, 4}, so data index 0
	/// is drawn in slot 2 and data index 3 in slot 0.
	/// </summary>
	int[][] generalPositionArray = new int[5][]
	{
		new int[5]{2, 0, 1, 3, 4},
		new int[5]{3, 1, 0, 2, 4},
		new int[5]{2, 3, 1, 0, 4},
		new int[5]{2, 3, 1, 4, 0},
		new int[5]{2, 3, 1, 4, 0},
	};
	/// <summary>
	/// A side holds data indices below MEMBER_NUM and B side the rest, as InitAttackInfoList
	/// assigns them.
	/// </summary>
	public enum eTeam
	{
		ASIDE = 0,
		BSIDE,
	}
	/// <summary>
	/// NONE is rejected by SetDefaultInfo; FIVE_VS_ONE binds a single boss widget set for the B
	/// side, while FIVE_VS_FIVE binds per-general widgets on both sides.
	/// </summary>
	public enum eMode
	{
		NONE = 0,
		FIVE_VS_ONE,
		FIVE_VS_FIVE,
	}
	enum eAttackType
	{
		MILI,
		RANGE,
	}

	/// <summary>
	/// Selects the reduction GetDamageAfterApplyBuff applies (the attack reduction for ATTACK, the
	/// magic reduction for both MAGIC values) and the colour and motion of the floating number;
	/// NONE is passed for status texts.
	/// </summary>
	public enum eDAMAGE_TYPE
	{
		NONE,
		ATTACK,
		MAGIC_ONCE,
		MAGIC_DOT,
	}
	/// <summary>
	/// Signature of General's death callback; BattleState_OnBattle registers OnGeneralDead through
	/// it and receives the data index of the general whose HP reached 0.
	/// </summary>
	public delegate void DELEGETE_GENERAL_DEAD( int generalIndex);
	public delegate void DELEGETE_MAGIC_END();
	/// <summary>
	/// Receives the new speed multiplier; BattleState_OnBattle installs its OnClickFastButton here
	/// while a battle plays and clears it again in Dispose.
	/// </summary>
	delegate void Delegate_OnFaskButtonClick(float fastValue);

	/// <summary>
	/// Only DEFAULT lets WaitLastDeath slow the animation to a quarter of the playback speed during
	/// the final death wait.
	/// </summary>
	enum eSkipState
	{
		DEFAULT,
		FASTx2,
	}
	eSkipState skipState = eSkipState.DEFAULT;
	/// <summary>
	/// Widgets for one side: a total HP bar, the commander portrait and name, and per-slot HP bar,
	/// AP bar, HP background and buff icons. It is a struct, so methods that fill it take it by
	/// ref; SetCommanderInfo and SetTotalHP get a copy, which still works because the arrays and
	/// widgets it holds are references.
	/// </summary>
	struct BattleControls
	{
		public UISlider PB_Total;
		public UISlider[] PB_General;
		public UISlider[] PB_GeneralAP;
		public UISprite[] DT_General;
		public UITexture[][] DT_GeneralBuff;
		public UITexture DT_Portrait;
		public UILabel LB_Name;


		/// <summary>
		/// Allocates fresh arrays of MEMBER_NUM entries, dropping any widgets bound earlier; each
		/// slot's buff row is created later by the caller.
		/// </summary>
		public void Init()
		{
			PB_General	= new UISlider[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
			PB_GeneralAP= new UISlider[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
			DT_General	= new UISprite[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
			DT_GeneralBuff = new UITexture[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM][];
		}
	}
	/// <summary>
	/// A-side widgets use the plain control names; B-side ones use the "B_" prefix or the boss
	/// controls, depending on the mode chosen in SetDefaultInfo.
	/// </summary>
	BattleControls ASideBattleControls = new BattleControls();
	BattleControls BSideBattleControls = new BattleControls();

	/// <summary>
	/// Three digit sprites for the elapsed seconds, with index 0 holding the ones digit (see
	/// SetTimeElapse).
	/// </summary>
	UISprite[] DT_BattleTime = new UISprite[3];


	UITexture DT_BG;
	UILabel LB_Magic;
	UITexture DT_NumericOrig;
	UILabel LB_TextOrig;
	/// <summary>
	/// Three rank stars; SetDiffStar swaps the last one or two to another sprite for ranks B and C.
	/// </summary>
	UISprite[] DT_DiffStars = new UISprite[3];
	/// <summary>
	/// Shows the rank time; SetDefaultInfo resets it to "-", and SetDiffStar never lowers a number
	/// already shown.
	/// </summary>
	UILabel Label_DiffTimeSec = null;
	/// <summary>
	/// Both panels are created in OnInitComponent under layer 0: the first holds character and
	/// skill effects, the second the floating numbers and the magic-name label on a higher effect
	/// layer.
	/// </summary>
	UIPanel m_PL_EffectPanel ;
	UIPanel m_PL_NumEffectPanel ;
	/// <summary>
	/// Summed MaxHP of live generals per side, filled by BattleState_OnBattle.Init;
	/// General.UpdateHP_ProgressBar moves the current value by each HP change and draws current /
	/// max on the side's total bar.
	/// </summary>
	public int ASideTotalHPMax;
	public int ASideTotalHPCurrent;
	public int BSideTotalHPMax;
	public int BSideTotalHPCurrent;

	eMode mode = eMode.NONE;
	string bsideName = string.Empty;
	Texture bgImage;
	bool useSkipButton;

	/// <summary>
	/// Positions of other dialogs recorded by MoveAwayRelativeDLGs, keyed by form id.
	/// </summary>
	Dictionary<G_ID, Vector3> relativeDLGs = new Dictionary<G_ID, Vector3>();
	StoryModeEffectManager effectManager;
	UIPanel presetEffectParent = null;
	/// <summary>
	/// Takes an effect manager loaded elsewhere together with the panel its effects return to when
	/// this dialog closes. If either is missing, a new manager is built that loads hit, buff and
	/// cutscene effects into this dialog's skill panel, so OnInitComponent must have run first.
	/// OnClose reparents the effects only when a non-null parent was passed in.
	/// </summary>
	public void SetEffectPreloadInfo( StoryModeEffectManager _effectManager, UIPanel _presetEffectParent)
	{
		effectManager = _effectManager;

		presetEffectParent = _presetEffectParent;
		if (effectManager == null || null == presetEffectParent)
		{
			effectManager = new StoryModeEffectManager();
			effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.HIT);
			effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.BUFF_EFFECT);
			effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.MAGIC_CUTSCENE);
		}
		// The container is assigned once a manager is known to exist.
		effectManager.container = container;
	}

	/// <summary>
	/// Binds every widget for the chosen mode and loads the battle effects. NONE logs and returns
	/// before anything is bound, leaving the control arrays unallocated. The commander portraits
	/// and names are filled last, after SetBaseData has loaded the effects.
	/// </summary>
	public void SetDefaultInfo(eMode _mode, string _bsideName, Texture _bsidePortrait, Texture _bgImage, bool _useSkipButton)
	{
		mode = _mode;
		bsideName = _bsideName;	//commander
		bgImage = _bgImage;		//bg
		useSkipButton = _useSkipButton;

		if (mode == eMode.NONE)
		{
			TsLog.LogError("invalid mode setting. " + _mode + "/" + _bsideName + "/" + _bsidePortrait);
			return;
		}
		
		// The A side uses offset 0, so its buff rings fill buffIconHeads[0] to
		// buffIconHeads[MEMBER_NUM - 1].
		SetBattleConstrols(ref ASideBattleControls, 0, "User");
		if (mode == eMode.FIVE_VS_ONE)
		{
			SetShowLayer(1, true);
			// The B_ per-general widgets are bound with their buff rings starting at MEMBER_NUM,
			// and each slot is then hidden because the boss uses its own single widget set.
			SetBattleConstrols(ref BSideBattleControls, NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM, "Boss", "B_");
			for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; ++i)
			{
				RemoveGeneralControl(i, ref BSideBattleControls);
			}
			// Re-initialises BSideBattleControls with the boss widgets in slot 0 and rebuilds
			// buffIconHeads[MEMBER_NUM] from the boss icons, replacing the ring SetBattleConstrols
			// just made there.
			SetMonsterTypeControl(ref BSideBattleControls);
		}
		else if (mode == eMode.FIVE_VS_FIVE)
		{
			SetShowLayer(1, false);
			// The boss widgets are bound first and slot 0's are hidden; SetBattleConstrols then
			// replaces the arrays with the B_ widgets, so the boss set stays hidden in
			// five-on-five.
			SetMonsterTypeControl(ref BSideBattleControls);
			RemoveGeneralControl(0, ref BSideBattleControls);
			SetBattleConstrols(ref BSideBattleControls, NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM, "Boss", "B_");
		}

		// Control names come from the index: DrawTexture_BattleTime0 to 2 for the clock digits and
		// DT_DiffStars_1 to 3 for the stars.
		for (int i = 0; i < DT_BattleTime.Length; ++i)
		{
			string keyValue = string.Format("DrawTexture_BattleTime{0}", i);
			DT_BattleTime[i] = dataBindContext.Get<UISprite>(keyValue);
		}
		for (int i = 0; i < DT_DiffStars.Length; ++i)
		{
			string keyValue = string.Format("DT_DiffStars_{0}", i + 1);
			DT_DiffStars[i] = dataBindContext.Get<UISprite>(keyValue);
		}

		Label_DiffTimeSec = dataBindContext.Get<UILabel>("Label_DiffTimeSec");
		if(Label_DiffTimeSec != null)
		{
			Label_DiffTimeSec.text = "-";
		}

		// Loads general, magic and camera effects, passing InitGeneralInfo as the callback for the
		// general effects, and keeps the magic label and damage templates.
		SetBaseData();

		// The A-side commander is the player's own character: its name and the portrait of its
		// general kind.
		SetCommanderInfo(ASideBattleControls, NrTSingleton<NrCharacterManager>.Instance.Get_Name(), 
			NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetGeneralCharKind()));
		
		SetCommanderInfo(BSideBattleControls, bsideName, _bsidePortrait);
	}
	/// <summary>
	/// Creates the two effect panels that SetEffectPreloadInfo and SetBaseData parent effects and
	/// the magic label to, so it must precede both; the numbers panel sits on a higher effect layer
	/// than the skill panel. Esc cannot close this dialog.
	/// </summary>
	public override void OnInitComponent()
	{
		container.isDontCloseByEsc = true;
		DT_BG = dataBindContext.Get<UITexture>("DT_BattleBG");

		m_PL_EffectPanel = NGUITools.AddChild<UIPanel>(GetLayer(0));
		m_PL_EffectPanel.name = "PL_SkillEffect";
		m_PL_EffectPanel.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_MIDDLE;
		m_PL_NumEffectPanel = NGUITools.AddChild<UIPanel>(GetLayer(0));
		m_PL_NumEffectPanel.name = "PL_NumEffect";
		m_PL_NumEffectPanel.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;	//num Effect

		MoveAwayRelativeDLGs();
	}

	public override void OnInitData()
	{
	}

	/// <summary>
	/// Puts the background on the same effect layer as the skill panel each time the dialog shows.
	/// </summary>
	public override void OnShow()
	{
		DT_BG.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_MIDDLE;
	}
	public override void OnHide()
	{
	}
	public override void OnEnter()
	{
	}

	/// <summary>
	/// Releases camera animation, BGM and the reparented widgets, then, when a preset parent was
	/// given, moves every effect category back under it before releasing the general effects and
	/// hiding the magic effects.
	/// </summary>
	public override void OnClose()
	{
		ReleaseCameraAnimation();
		ReleaseAudio();
		ReleaseGeneralResources();

		ComeBackRelativeDLGs();

		if (presetEffectParent != null)
		{
			effectManager.SetHitEffectParent(presetEffectParent);
			effectManager.SetMagicEffectParent(presetEffectParent);
			effectManager.SetMagicBuffEffectParent(presetEffectParent);
			effectManager.SetCutsceneEffectParent(presetEffectParent);
		}

		effectManager.ReleaseEffect(StoryModeEffectManager.eEffectType.GENERAL);
		effectManager.ShowMagicEffect(false);
	}
	public override void OnRefresh()
	{
	}
	/// <summary>
	/// Stores the current world position of the territory main dialog and of the story mode main
	/// dialog, for each one that exists, into relativeDLGs. The (object) casts compare the
	/// references directly rather than through any overloaded == on the form types.
	/// </summary>
	void MoveAwayRelativeDLGs()
	{
		DLG_TerritoryMain territoryMainDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
		Vector3 currentPos = Vector3.zero;
		if ((object)territoryMainDLG != null)
		{
			currentPos = territoryMainDLG.container.formUI.gameObject.transform.position;
			relativeDLGs[G_ID.TERRITORYMAIN_DLG] = currentPos;
			territoryMainDLG.container.formUI.gameObject.transform.position = currentPos;
		}

		StoryModeDlg storyModeDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main, string.Empty);
		if ((object)storyModeDLG != null)
		{
			currentPos = storyModeDLG.container.formUI.transform.position;
			relativeDLGs[G_ID.DLG_StoryMode_Main] = currentPos;
			storyModeDLG.container.formUI.transform.position = currentPos;
		}
	}

	void ComeBackRelativeDLGs()
	{
		foreach(KeyValuePair<G_ID, Vector3> reposInfo in relativeDLGs)
		{
			UnityForms.EzForm currentReposDlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(reposInfo.Key);
		}
	}

	/// <summary>
	/// Binds one side's per-slot widgets by name, hides them until InItGeneralResources attaches
	/// them to loaded characters, and shows the commander portrait, name and total bar.
	/// parserOption goes before the 1-based slot number, so with "B_" slot 0's HP bar is
	/// ProgressBar_Gen_HP_B_1 and its third buff icon DT_StateIcn_B_1_3. generalOffset places each
	/// slot's buff ring in buffIconHeads.
	/// </summary>
	void SetBattleConstrols(ref BattleControls battleControls, int generalOffset, string commonName, string parserOption = "")
	{
		battleControls.Init();
		for (int i = 0; i < battleControls.PB_General.Length; ++i)
		{
			string controlKey = string.Format("ProgressBar_Gen_HP_{0}{1}", parserOption, i + 1);
			battleControls.PB_General[i] = dataBindContext.Get<UISlider>(controlKey);
			if (null != battleControls.PB_General[i])
			{
				battleControls.PB_General[i].gameObject.SetActive(false);
			}
			controlKey = string.Format("ProgressBar_Gen_AP_{0}{1}", parserOption, i + 1);
			battleControls.PB_GeneralAP[i] = dataBindContext.Get<UISlider>(controlKey);
			if (null != battleControls.PB_GeneralAP[i])
			{
				battleControls.PB_GeneralAP[i].gameObject.SetActive(false);
			}

			controlKey = string.Format("DrawTexture_HPBG_{0}{1}", parserOption, i + 1);
			battleControls.DT_General[i] = dataBindContext.Get<UISprite>(controlKey);
			if (null != battleControls.DT_General[i])
			{
				battleControls.DT_General[i].gameObject.SetActive(false);
			}

			// The placeholder is replaced by a real head at buffIndex 0; icons 1 to 4 are then
			// appended after it, forming a ring whose tail points back to the head.
			battleControls.DT_GeneralBuff[i] = new UITexture[BUFF_ICON_MAX];
			buffIconHeads[i + generalOffset] = new BuffIconNode();
			for (int buffIndex = 0; buffIndex < battleControls.DT_GeneralBuff[i].Length; ++buffIndex)
			{
				controlKey = string.Format("DT_StateIcn_{0}{1}_{2}", parserOption, i + 1, buffIndex + 1);
				battleControls.DT_GeneralBuff[i][buffIndex] = dataBindContext.Get<UITexture>(controlKey);
				if (null != battleControls.DT_GeneralBuff[i][buffIndex])
				{
					battleControls.DT_GeneralBuff[i][buffIndex].gameObject.SetActive(false);
				}

				if (buffIndex == 0)
				{
					BuffIconNode newHead = new BuffIconNode();
					newHead.HeadInit(battleControls.DT_GeneralBuff[i][buffIndex]);
					buffIconHeads[i + generalOffset] = newHead;
				}
				else if (null != buffIconHeads[i + generalOffset])
				{
					buffIconHeads[i + generalOffset].InsertNode(battleControls.DT_GeneralBuff[i][buffIndex], buffIconHeads[i + generalOffset]);
				}
			}
		}

		// Commander widgets use commonName, so "User" gives DrawTexture_UserPortrait,
		// Label_UserName and ProgressBar_User_HP.
		battleControls.DT_Portrait = dataBindContext.Get<UITexture>(string.Format("DrawTexture_{0}Portrait", commonName));
		battleControls.LB_Name = dataBindContext.Get<UILabel>(string.Format("Label_{0}Name", commonName));
		battleControls.PB_Total = dataBindContext.Get<UISlider>(string.Format("ProgressBar_{0}_HP", commonName));
		if (null != battleControls.DT_Portrait)
		{
			battleControls.DT_Portrait.gameObject.SetActive(true);
		}
		if (null != battleControls.LB_Name)
		{
			battleControls.LB_Name.gameObject.SetActive(true);
		}
		if (null != battleControls.PB_Total)
		{
			battleControls.PB_Total.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds the given controls for a single boss: only slot 0 is filled, from fixed boss
	/// control names, and slots 1 and up stay null. The AP bar fills right to left. The boss buff
	/// ring is stored at buffIconHeads[MEMBER_NUM], the first B-side index.
	/// </summary>
	void SetMonsterTypeControl(ref BattleControls battleControls)
	{
		battleControls.Init();
		battleControls.PB_General[0] = dataBindContext.Get<UISlider>("ProgressBar_Boss_HP");
		if (null != battleControls.PB_General[0])
		{
			battleControls.PB_General[0].gameObject.SetActive(true);
		}
		battleControls.PB_GeneralAP[0] = dataBindContext.Get<UISlider>("ProgressBar_Gen_AP_BOSS");
		if (null != battleControls.PB_GeneralAP[0])
		{
			battleControls.PB_GeneralAP[0].fillDirection = UIProgressBar.FillDirection.RightToLeft;
			battleControls.PB_GeneralAP[0].gameObject.SetActive(true);
		}
		battleControls.DT_General[0] = dataBindContext.Get<UISprite>("DrawTexture_HPBG_BOSS");
		if (null != battleControls.DT_General[0])
		{
			battleControls.DT_General[0].gameObject.SetActive(true);
		}
		battleControls.DT_Portrait = dataBindContext.Get<UITexture>("DrawTexture_BossPortrait");
		if (null != battleControls.DT_Portrait)
		{
			battleControls.DT_Portrait.gameObject.SetActive(true);
		}
		battleControls.LB_Name = dataBindContext.Get<UILabel>("Label_BossName");
		if (null != battleControls.LB_Name)
		{
			battleControls.LB_Name.gameObject.SetActive(true);
		}

		battleControls.DT_GeneralBuff[0] = new UITexture[BUFF_ICON_MAX];
		buffIconHeads[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM] = new BuffIconNode();
		for (int buffIndex = 0; buffIndex < battleControls.DT_GeneralBuff[0].Length; ++buffIndex)
		{
			string controlKey = string.Format("DT_BossStateIcn_1_{0}", buffIndex + 1);
			battleControls.DT_GeneralBuff[0][buffIndex] = dataBindContext.Get<UITexture>(controlKey);
			if (null != battleControls.DT_GeneralBuff[0][buffIndex])
			{
				battleControls.DT_GeneralBuff[0][buffIndex].gameObject.SetActive(false);
			}

			if (buffIndex == 0)
			{
				BuffIconNode newHead = new BuffIconNode();
				newHead.HeadInit(battleControls.DT_GeneralBuff[0][buffIndex]);
				buffIconHeads[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM] = newHead;
			}
			else if (null != buffIconHeads[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM])
			{
				buffIconHeads[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM].InsertNode(battleControls.DT_GeneralBuff[0][buffIndex], buffIconHeads[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM]);
			}
		}
	}

	/// <summary>
	/// Hands the mode to the effect manager, loads general, magic and camera effects into the skill
	/// panel and points hit, buff and cutscene effects at that same panel.
	/// </summary>
	void SetBaseData()
	{
		if (effectManager != null)
		{
			effectManager.Mode = mode;

			effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.GENERAL, InitGeneralInfo);
			effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.MAGIC_EFFECT);
			effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.CAMERA);
			effectManager.SetHitEffectParent(m_PL_EffectPanel);
			effectManager.SetMagicBuffEffectParent(m_PL_EffectPanel);
			effectManager.SetCutsceneEffectParent(m_PL_EffectPanel);
		}

		// The magic-name label is moved under the numbers panel so it draws on the high effect
		// layer.
		LB_Magic = dataBindContext.Get<UILabel>("Label_Magic");
		LB_Magic.transform.parent = m_PL_NumEffectPanel.transform;
		LB_Magic.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_HIGH;

		// These two widgets are the templates that each General's floating text effect is
		// initialised with.
		DT_NumericOrig = dataBindContext.Get<UITexture>("DrawTexture_Damage_0");
		LB_TextOrig = dataBindContext.Get<UILabel>("Label_Damage_0");
	}

	/// <summary>
	/// Sets portrait and name on a copy of the controls struct, which is enough because its widget
	/// fields are references.
	/// </summary>
	void SetCommanderInfo(BattleControls battleControls, string name, Texture texture)
	{
		if (null != battleControls.DT_Portrait)
		{
			battleControls.DT_Portrait.mainTexture = texture;
		}

		string nameText = string.Empty;
		// Fills nameText from an interface text template, replacing its username parameter with
		// name.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref nameText, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("20"), "username", name});

		if (null != battleControls.LB_Name)
		{
			battleControls.LB_Name.text = nameText;
		}
	}

	/// <summary>
	/// Does nothing unless the skip button is enabled; otherwise reads the stored speed, defaulting
	/// to the dialog's fastValue of 1, and calls OnClickSkip when it is above 1.
	/// </summary>
	void InitSkipButton()
	{
		if (!useSkipButton) {			
			return;
		}
		float skipPref = PlayerPrefs.GetFloat(SKIP_PREF_KEY, fastValue);
		if(skipPref > 1.0f)
		{
			OnClickSkip();
		}
	}

	/// <summary>
	/// Applies the background passed to SetDefaultInfo; called from InitAttackInfoList.
	/// </summary>
	void SetBGImg()
	{
		if ( null == DT_BG)
			return;

		DT_BG.mainTexture = bgImage;
	}

	/// <summary>
	/// Attaches one side's widgets to the character transforms the effect manager loaded and
	/// records where each general's text and hit effects appear. Loop index i is the on-screen
	/// slot; generalIndex is the data index found from it, except on the FIVE_VS_ONE B side where
	/// every slot maps to the boss at MEMBER_NUM. The B side passes MEMBER_NUM as offset, so offset
	/// &gt; 0 marks it.
	/// </summary>
	void InItGeneralResources(Transform[] headups, Transform[] hitTargets, ref BattleControls battleControls, int generalOffset)
	{
		bool isBSide = generalOffset > 0;
		bool isBossType = (mode == eMode.FIVE_VS_ONE && isBSide);
		for (int i = 0; i < headups.Length; ++i)
		{
			int generalIndex = GetGeneralIndex(i);
			if (isBSide)
			{
				if (mode == eMode.FIVE_VS_ONE)
				{
					generalIndex = NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;
				}
				else
				{
					generalIndex = GetBSideGeneralIndex(i) + generalOffset;
				}
			}

			// Both data-index and slot-index generals are checked because hitPosition below is
			// stored by slot while numericPosition and textPosition are stored by data index.
			if (null == generals[generalIndex] || null == generals[i + generalOffset] || null == headups[i])
				continue;

			if (false == generals[generalIndex].Alive)
				continue;

			if (null != battleControls.PB_General[i] && null != battleControls.DT_General[i])
			{
				// The boss HP bar and buff icons keep their fixed dialog layout; only its AP bar
				// and HP background move onto the head-up transform.
				if (!isBossType)
				{
					battleControls.PB_General[i].gameObject.transform.parent = headups[i];
					// SetTransformDepth keeps the local x and y after reparenting and only
					// replaces z; the HP background goes to -0.05 while bars and icons go to 0.
					battleControls.PB_General[i].gameObject.transform.localPosition = SetTransformDepth(battleControls.PB_General[i].gameObject.transform, 0.0f);
				}
				battleControls.PB_General[i].gameObject.SetActive(true);

				battleControls.PB_GeneralAP[i].gameObject.transform.parent = headups[i];
				battleControls.PB_GeneralAP[i].gameObject.SetActive(true);
				battleControls.PB_GeneralAP[i].gameObject.transform.localPosition = SetTransformDepth(battleControls.PB_GeneralAP[i].gameObject.transform, 0.0f);

				battleControls.DT_General[i].gameObject.transform.parent = headups[i];
				battleControls.DT_General[i].gameObject.SetActive(true);
				battleControls.DT_General[i].gameObject.transform.localPosition = SetTransformDepth(battleControls.DT_General[i].gameObject.transform, -0.05f);

				for (int buffIndex = 0; buffIndex < battleControls.DT_GeneralBuff[i].Length; ++buffIndex)
				{
					if (!isBossType)
					{
						battleControls.DT_GeneralBuff[i][buffIndex].gameObject.transform.parent = headups[i];
						battleControls.DT_GeneralBuff[i][buffIndex].gameObject.transform.localPosition = SetTransformDepth(battleControls.DT_GeneralBuff[i][buffIndex].gameObject.transform, 0.0f);
					}
					battleControls.DT_GeneralBuff[i][buffIndex].gameObject.SetActive(true);
				}

				if (isBossType)
				{
					generals[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM].textPosition = headups[i].position;
				}
				else
				{
					generals[generalIndex].textPosition = headups[i].position;
				}
			}

			// FireHitEffect and FireMagicBuffEffect read hitPosition through the slot index, which
			// is why it is stored at i + generalOffset.
			if (null != hitTargets[i])
			{
				if (isBossType)
				{
					generals[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM].hitPosition = hitTargets[i].position;
					generals[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM].numericPosition = hitTargets[i].position;
				}
				else
				{
					generals[i + generalOffset].hitPosition = hitTargets[i].position;
					generals[generalIndex].numericPosition = hitTargets[i].position;
				}
			}
		}
	}

	/// <summary>
	/// Destroys the A side's per-slot widgets and the B side's slot-0 AP bar and HP background,
	/// which InItGeneralResources may have reparented under effect transforms outside the dialog's
	/// hierarchy.
	/// </summary>
	void ReleaseGeneralResources()
	{
		for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; ++i)
		{
			if (null != ASideBattleControls.PB_General[i])
			{
				UnityEngine.Object.Destroy(ASideBattleControls.PB_General[i].gameObject);
			}
			if (null != ASideBattleControls.PB_GeneralAP[i])
			{
				UnityEngine.Object.Destroy(ASideBattleControls.PB_GeneralAP[i].gameObject);
			}
			if (null != ASideBattleControls.DT_General[i])
			{
				UnityEngine.Object.Destroy(ASideBattleControls.DT_General[i].gameObject);
			}
			for (int buffIndex = 0; buffIndex < ASideBattleControls.DT_GeneralBuff[i].Length; ++buffIndex)
			{
				UnityEngine.Object.Destroy(ASideBattleControls.DT_GeneralBuff[i][buffIndex].gameObject);
			}
		}

		if (null != BSideBattleControls.PB_GeneralAP[0])
		{
			UnityEngine.Object.Destroy(BSideBattleControls.PB_GeneralAP[0].gameObject);
		}
		if (null != BSideBattleControls.DT_General[0])
		{
			UnityEngine.Object.Destroy(BSideBattleControls.DT_General[0].gameObject);
		}
	}

	/// <summary>
	/// Returns the target's local position with z replaced by depth, or zero for a null target; the
	/// transform itself is not changed, so callers assign the result.
	/// </summary>
	Vector3 SetTransformDepth(Transform target, float depth = 0.0f)
	{
		if (null == target)
			return Vector3.zero;

		Vector3 localPosition = target.localPosition;
		localPosition.z = depth;
		return localPosition;
	}

	/// <summary>
	/// Asks the effect manager to show each general's animated image in its on-screen slot, with
	/// the team taken from the data index: below MEMBER_NUM is A side. It reads every generals
	/// entry, which InitAttackInfoList fills with at least an empty General.
	/// </summary>
	void SetGeneralImages()
	{
		if (effectManager == null)
			return;

		for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
		{
			int position = GetGeneralPosition(i);
			int generalKind = generals[i].GeneralKind;
			eTeam team = (eTeam)(i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM ? (int)eTeam.ASIDE : (int)eTeam.BSIDE);
			effectManager.SetGeneralAniTexture(position, generalKind, team, eCHAR_IMG_TYPE.ANIMATION);
		}
	}

	/// <summary>
	/// Hides a dead general's widgets by data index: the index becomes a slot, slots below
	/// MEMBER_NUM go to the A controls and the rest, taken modulo MEMBER_NUM, to the B controls. In
	/// FIVE_VS_ONE the boss's data index MEMBER_NUM maps to B slot 0, the boss widgets.
	/// </summary>
	void RemoveGeneralControl(int index)
	{
		int position = GetGeneralPosition(index);
		if (position < 0)
			return;

		if (position < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
		{
			RemoveGeneralControl(position, ref ASideBattleControls);
		}
		else
		{
			RemoveGeneralControl(position % NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM, ref BSideBattleControls);
		}
	}

	/// <summary>
	/// The HP bar marks a bound slot; when it exists the AP bar, background and buff icons are
	/// hidden too without further checks.
	/// </summary>
	void RemoveGeneralControl(int generalPosition, ref BattleControls battleControls)
	{
		if (null != battleControls.PB_General[generalPosition])
		{
			battleControls.PB_General[generalPosition].gameObject.SetActive(false);
			battleControls.PB_GeneralAP[generalPosition].gameObject.SetActive(false);
			battleControls.DT_General[generalPosition].gameObject.SetActive(false);
			for (int buffIndex = 0; buffIndex < battleControls.DT_GeneralBuff[generalPosition].Length; ++buffIndex)
			{
				battleControls.DT_GeneralBuff[generalPosition][buffIndex].gameObject.SetActive(false);
			}
		}
	}

	void RemoveDeadGeneralBSide()
	{
		if (null != BSideBattleControls.PB_General[0])
		{
			BSideBattleControls.PB_General[0].gameObject.SetActive(false);
		}
		if (null != BSideBattleControls.PB_GeneralAP[0])
		{
			BSideBattleControls.PB_GeneralAP[0].gameObject.SetActive(false);
		}
		if (null != BSideBattleControls.DT_General[0])
		{
			BSideBattleControls.DT_General[0].gameObject.SetActive(false);
		}
		for (int buffIndex = 0; buffIndex < BSideBattleControls.DT_GeneralBuff[0].Length; ++buffIndex)
		{
			BSideBattleControls.DT_GeneralBuff[0][buffIndex].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs as the general-effect load callback: attaches both sides' widgets, sets the character
	/// images, starts their animation, fills every live general's HP bar and both total bars, then
	/// requests the battle start sound.
	/// </summary>
	void InitGeneralInfo()
	{
		if (effectManager != null)
		{
			InItGeneralResources(effectManager.ASideHeadups, effectManager.ASideHitTargets, ref ASideBattleControls, 0);
			InItGeneralResources(effectManager.BSideHeadups, effectManager.BSideHitTargets, ref BSideBattleControls, NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM);
		}

		// Reads generals[i].GeneralKind for every data index, after the widget attachment above
		// has recorded the text and hit positions.
		SetGeneralImages();

		if (effectManager != null)
		{
			effectManager.ShowGeneralAni(true);
		}

		// short because SetGeneralHP takes the index as short.
		for (short i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
		{
			if (null == generals[i])
				continue;

			if (generals[i].Alive)
			{
				SetGeneralHP(i, 1.0f);
			}
		}

		SetTotalHP(ASideBattleControls, 1.0f);
		SetTotalHP(BSideBattleControls, 1.0f);

		GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "BATTLE", "START");
	}

	/// <summary>
	/// index is a data index: it is mapped to a slot and written to the A bar for slots below
	/// MEMBER_NUM or to the B bar at slot - MEMBER_NUM. For example with MEMBER_NUM 5 in
	/// FIVE_VS_ONE, the boss at data index 5 lands on B slot 0, the boss HP bar.
	/// </summary>
	void SetGeneralHP(short index, float barRate)
	{
		int position = GetGeneralPosition(index);
		if (position < 0)
			return;

		if (position < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
		{
			ASideBattleControls.PB_General[position].value = barRate;
		}
		else if (position < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM)
		{
			position -= NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;
			BSideBattleControls.PB_General[position].value = barRate;
		}
	}

	/// <summary>
	/// The struct arrives by value, but PB_Total is a reference, so the side's actual bar changes.
	/// </summary>
	void SetTotalHP(BattleControls battlecontrols, float barRate)
	{
		if (null == battlecontrols.PB_Total)
			return;

		battlecontrols.PB_Total.value = barRate;
	}

	/// <summary>
	/// Same data-index-to-slot mapping as SetGeneralHP, with null checks because B slots above 0
	/// are null after SetMonsterTypeControl while AP_ProgressBarUpdate still visits every general.
	/// </summary>
	void SetGeneralAP_ProgressBar(short index, float barRate)
	{
		if (index < 0)
			return;

		int position = GetGeneralPosition(index);
		if (position < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
		{
			if (null != ASideBattleControls.PB_GeneralAP[position])
			{
				ASideBattleControls.PB_GeneralAP[position].value = barRate;
			}
		}
		else if (position < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM)
		{
			position -= NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;
			if (null != BSideBattleControls.PB_GeneralAP[position])
			{
				BSideBattleControls.PB_GeneralAP[position].value = barRate;
			}
		}
	}

	/// <summary>
	/// Weapon of the general at a data index; it picks the attack animation, the weapon sound and
	/// the hit effect.
	/// </summary>
	eCHAR_WEAPON_TYPE GetOffenseWeaponType(int offenseIndex)
	{
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Weapon(generals[offenseIndex].GeneralKind);
	}

	eAttackType GetAttackType(int offenseIndex)
	{
		eCHAR_WEAPON_TYPE weaponType = GetOffenseWeaponType(offenseIndex);
		if (weaponType == eCHAR_WEAPON_TYPE.SWORD || weaponType == eCHAR_WEAPON_TYPE.SPEAR)
		{
			return eAttackType.MILI;
		}

		return eAttackType.MILI;
	}

	/// <summary>
	/// UI event entry that forwards to the parameterless overload, which InitSkipButton also calls.
	/// </summary>
	public void OnClickSkip(IUIObject obj)
	{
		OnClickSkip();
	}

	public void OnClickSkip()
	{
	}

	/// <summary>
	/// Maps a data index in 0 to FULL_GENERAL_NUM - 1 to an on-screen slot in the same range.
	/// A-side indices use row ASideGeneralNum - 1; B-side indices use row BSideGeneralNum - 1
	/// shifted by MEMBER_NUM in FIVE_VS_FIVE and map to themselves otherwise. Anything else returns
	/// 0. Example, FIVE_VS_FIVE, four B generals, MEMBER_NUM 5: data index 6 reads row 3 entry 1,
	/// which is 3, giving slot 8.
	/// </summary>
	int GetGeneralPosition(int dataIndex)
	{
		if (dataIndex >= NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM && dataIndex < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM)
		{
			if (mode == eMode.FIVE_VS_FIVE)
			{
				return generalPositionArray[BSideGeneralNum - 1][dataIndex - NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM] + NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;
			}
			return dataIndex;
		}

		if (dataIndex >= 0 && dataIndex < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
		{
			return generalPositionArray[ASideGeneralNum - 1][dataIndex];
		}

		return 0;
	}

	/// <summary>
	/// Inverse of the A-side row: returns the data index whose slot equals position, by a linear
	/// search in row ASideGeneralNum - 1. Positions at or past MEMBER_NUM return MEMBER_NUM, and a
	/// miss or an out-of-range count returns 0. Example with two A generals, row {3, 1, 0, 2, 4}:
	/// slot 0 gives data index 2.
	/// </summary>
	int GetGeneralIndex(int position)
	{
		if (ASideGeneralNum < 1 || ASideGeneralNum > generalPositionArray.Length)
			return 0;

		if (position >= NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
			return NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;

		if (position >= 0 && position < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
		{
			int[] positions = generalPositionArray[ASideGeneralNum - 1];
			for (int i = 0; i < positions.Length; ++i)
			{
				if (positions[i] == position)
					return i;
			}
		}

		return 0;
	}

	/// <summary>
	/// Same search in the B-side row, returning an index relative to the B side that the caller
	/// adds MEMBER_NUM to; a miss returns 0.
	/// </summary>
	int GetBSideGeneralIndex(int position)
	{
		if (BSideGeneralNum < 1 || BSideGeneralNum > generalPositionArray.Length)
			return 0;

		int found = Array.IndexOf(generalPositionArray[BSideGeneralNum - 1], position);
		return found < 0 ? 0 : found;
	}

	/// <summary>
	/// Draws the time as up to three digit sprites, ones digit in DT_BattleTime[0]; values of 0 or
	/// less and values above 999 leave the display unchanged. Example: 47 sets slot 0 to Number7
	/// and slot 1 to Number4, leaving slot 2 as it was. Every drawn time also updates the rank
	/// stars.
	/// </summary>
	void SetTimeElapse(int time)
	{
		if (time <= 0)
			return;

		string timeText = time.ToString();
		if (timeText.Length > 3)
			return;

		for (int i = 0; i < timeText.Length; ++i)
		{
			string digitText = timeText.Substring(timeText.Length - i - 1, 1);
			int digit = 0;
			if (!string.IsNullOrEmpty(digitText))
			{
				try
				{
					digit = int.Parse(digitText);
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}
			}

			string spriteName = string.Format("Number{0}", digit);
			if (null != DT_BattleTime[i])
			{
				DT_BattleTime[i].spriteName = spriteName;
				DT_BattleTime[i].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(spriteName);
			}
		}

		SetDiffStar(time);
	}

	/// <summary>
	/// Asks StoryModeManager for the rank and its time threshold at the main story dialog's
	/// difficulty; without that dialog nothing changes. Rank A leaves the stars, B swaps star 3 and
	/// C stars 2 and 3 to I_FinishStar02; this method never switches a star back.
	/// </summary>
	void SetDiffStar(int time)
	{
		StoryModeDlg storyModeDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main, string.Empty);
		if ((object)storyModeDLG == null)
			return;

		StoryModeManager.eRank rank = NrTSingleton<StoryModeManager>.Instance.GetRank(storyModeDLG.Difficulty, (short)time);
		short rankTime = NrTSingleton<StoryModeManager>.Instance.GetRankTime(storyModeDLG.Difficulty, (short)time);

		// Once the label holds a number, each new rankTime is raised to at least that number, so
		// the shown threshold only grows.
		string prevText = Label_DiffTimeSec.text;
		int prevTime = 0;
		if (int.TryParse(prevText, out prevTime))
		{
			rankTime = (short)Mathf.Max(prevTime, (int)rankTime);
		}
		Label_DiffTimeSec.text = rankTime.ToString();

		switch (rank)
		{
		case StoryModeManager.eRank.A:
			break;
		case StoryModeManager.eRank.B:
			DT_DiffStars[2].spriteName = "I_FinishStar02";
			DT_DiffStars[2].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_DiffStars[2].spriteName);
			break;
		case StoryModeManager.eRank.C:
			DT_DiffStars[1].spriteName = "I_FinishStar02";
			DT_DiffStars[1].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_DiffStars[1].spriteName);
			DT_DiffStars[2].spriteName = "I_FinishStar02";
			DT_DiffStars[2].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_DiffStars[2].spriteName);
			break;
		}
	}

	/// <summary>
	/// Shows the magic name during the cast step; OffMagicWord hides it again at the effect step.
	/// </summary>
	void SetMagicWord(string word)
	{
		if (null == LB_Magic)
			return;

		LB_Magic.gameObject.SetActive(true);
		LB_Magic.text = word;
	}

	void OffMagicWord()
	{
		if (null == LB_Magic)
			return;

		LB_Magic.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called with 1 at battle start, with the new speed from OnClickFastButton, and with a quarter
	/// of the speed by WaitLastDeath.
	/// </summary>
	void SetAnimationSpeed(float speed)
	{
		if (effectManager == null)
			return;

		effectManager.SetAnimationSpeed(speed);
	}

	/// <summary>
	/// The effect manager addresses generals by on-screen slot, so this and the wrappers below
	/// convert the data index with GetGeneralPosition first.
	/// </summary>
	void FireCastEffect(int generalIndex, MagicKindInfoTable.eMagicCutsceneType cutsceneType)
	{
		if (effectManager == null)
			return;

		int position = GetGeneralPosition(generalIndex);
		effectManager.FireCastEffect(position, cutsceneType);
	}

	void ShowGeneralAniTexture(int generalIndex, bool show)
	{
		if (effectManager == null)
			return;

		int position = GetGeneralPosition(generalIndex);
		effectManager.ShowGeneralAniTexture(position, show, "user_image");
	}

	void AttachMagicWordToCast(MagicKindInfoTable.eMagicCutsceneType castType)
	{
		if (effectManager == null)
			return;

		effectManager.AttachMagicWordToCast(castType, LB_Magic);
	}

	void FireMagicEffect(int generalIndex, MagicKindInfoTable.eMagicEffectType effectType)
	{
		if (effectManager == null)
			return;

		int position = GetGeneralPosition(generalIndex);
		effectManager.FireMagicEffect(position, effectType);
	}

	/// <summary>
	/// hitPosition is read from generals[position] because InItGeneralResources stores hit
	/// positions by slot.
	/// </summary>
	void FireMagicBuffEffect(int generalIndex, MagicKindInfoTable.eMagicBuffEffectType effectType)
	{
		if (effectManager == null)
			return;

		int position = GetGeneralPosition(generalIndex);
		effectManager.FireMagicBuffEffect(position, generals[position].hitPosition, effectType);
	}

	void CameraMagicAnimation(MagicKindInfoTable.eCameraAniType type)
	{
		if (effectManager == null)
			return;

		effectManager.CameraMagicAnimation(type);
	}

	void PlayGeneralAttackAni(int offenseIndex, int defenceIndex)
	{
		if (effectManager == null)
			return;

		int offensePosition = GetGeneralPosition(offenseIndex);
		int defencePosition = GetGeneralPosition(defenceIndex);
		eCHAR_WEAPON_TYPE weaponType = GetOffenseWeaponType(offenseIndex);
		effectManager.PlayGeneralAttackAni(offensePosition, weaponType, defencePosition);
	}

	/// <summary>
	/// The defender's hit position is read by slot, as in FireMagicBuffEffect.
	/// </summary>
	void FireHitEffect(int offenseIndex, int defenceIndex)
	{
		if (effectManager == null)
			return;

		eCHAR_WEAPON_TYPE weaponType = GetOffenseWeaponType(offenseIndex);
		int defencePosition = GetGeneralPosition(defenceIndex);
		effectManager.FireHitEffect(weaponType, defencePosition, generals[defencePosition].hitPosition);
	}

	/// <summary>
	/// Hit and death animations pass -1 as offenseIndex, which GetGeneralPosition turns into slot
	/// 0.
	/// </summary>
	void PlayGeneralAni(int offenseIndex, int defenceIndex, StoryModeEffectManager.eAniType type)
	{
		if (effectManager == null)
			return;

		int offensePosition = GetGeneralPosition(offenseIndex);
		int defencePosition = GetGeneralPosition(defenceIndex);
		effectManager.PlayGeneralAni(offensePosition, defencePosition, type);
	}

	public void ReleaseCameraAnimation()
	{
		if (effectManager == null)
			return;

		effectManager.ReleaseCameraAnimation();
	}

	/// <summary>
	/// The server's verdict and script for one battle: result code, winning side, clear time in
	/// seconds and the ordered attack steps.
	/// </summary>
	public struct ServerBattleInfo
	{
		public PROTOCOL.eStoryModeResult	battleResult;
		public eTeam						winSide;
		public short						clearTime;
		public List<PROTOCOL.StoryMode_AttackInfo> list;

		/// <summary>
		/// Copies the source's fields and moves its entries into a new List, so later changes to
		/// the caller's list do not reach the playback; the entries themselves are shared, and a
		/// null source list throws in AddRange.
		/// </summary>
		public void Set(ServerBattleInfo source)
		{
			winSide		= source.winSide;
			clearTime	= source.clearTime;
			battleResult= source.battleResult;
			list = new List<PROTOCOL.StoryMode_AttackInfo>();
			list.AddRange(source.list);
		}
	}

	public ServerBattleInfo ServerInfo { get { return serverBattleInfo; } }

	/// <summary>
	/// Starts a battle: copies the server info, replaces every generals entry with a new General
	/// and fills only those whose source is non-null with HP above 0, marking them alive and
	/// counting them per side. Slots without a live source keep a General whose Alive is false, so
	/// later loops read them without null checks. generalList needs at least FULL_GENERAL_NUM
	/// entries.
	/// </summary>
	public void InitAttackInfoList(ServerBattleInfo _resultInfo, General[] generalList)
	{
		serverBattleInfo.Set(_resultInfo);

		for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
		{
			generals[i] = new General();
			// The per-side counts pick the generalPositionArray rows, so they are final before the
			// state machine starts below.
			if ( generalList[i] == null || generalList[i].HP <= 0 )
				continue;

			
			eTeam team = (eTeam)(i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM ? (int)eTeam.ASIDE : (int)eTeam.BSIDE);
			generals[i].Set(generalList[i]);
			generals[i].InitDetailInfo( team, true);

			if (team == eTeam.ASIDE)
				ASideGeneralNum++;
			else
				BSideGeneralNum++;
		}
		
		SetBGImg();
		SetBGM();

		StartBattle();
	}
	/// <summary>
	/// Registers the battle BGM and keeps its id so ReleaseAudio, called from OnClose, can release
	/// it.
	/// </summary>
	void SetBGM()
	{
		bgmID = NrTSingleton<BGM_Register>.Instance.RegisterBGM(
			"BGM"
			, "SITUATION"
			, "WAR"
			, false, false);
	}
	void ReleaseAudio()
	{
		 NrTSingleton<BGM_Register>.Instance.ReleaseBGM(bgmID);
	}

	/// <summary>
	/// Begins with the start-delay state; Update advances the states from here.
	/// </summary>
	void StartBattle()
	{
		battleState = new BattleState_StartBattle();
		battleState.Init(this);
	}

	/// <summary>
	/// Drives the current battle state each frame. While its Update returns true the state keeps
	/// running; once it returns false, Dispose either stops the machine (returns true) or has
	/// installed the next state in battleState, which is initialised here on the same frame. Chain:
	/// start delay, playback, end; playback that fails verification closes the dialog instead.
	/// </summary>
	public void Update()
	{
		if (null == battleState)
			return;

		bool forBreakPoint = battleState.Update();
		if (forBreakPoint)
			return;

		bool needToDispose = battleState.Dispose();
		if (needToDispose)
		{
			battleState = null;
			return;
		}

		if (null != battleState)
		{
			battleState.Init(this);
		}
	}

	/// <summary>
	/// Only timed magic, time above 0, gets an icon. Returns the icon id from the target slot's
	/// ring, or -1 for missing magic, no ring or no usable slot; the id is kept by the Buff so that
	/// clearing it removes the icon.
	/// </summary>
	int InsertMagicBuffIcon(MagicKindInfoTable magicInfo, int generalIndex)
	{
		if (null == magicInfo || magicInfo.time <= 0.0f)
			return -1;

		int position = GetGeneralPosition(generalIndex);
		if (null == buffIconHeads[position])
			return -1;

		UIBaseInfoLoder buffLoader = NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconTexture(magicInfo.iconPath, magicInfo.battleIconIndex);
		return buffIconHeads[position].InsertTexture(buffLoader);
	}

	/// <summary>
	/// Reached through Buff.Clear and General.RemoveBuffIcon; maps the data index to a slot and
	/// removes that id from the slot's ring, ignoring slots outside the roster.
	/// </summary>
	void RemoveBuffIcon(int generalIndex, int iconID)
	{
		int position = GetGeneralPosition(generalIndex);
		if (position < 0 || position >= NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM)
			return;

		buffIconHeads[position].RemoveBuffIcon(iconID);
	}

	/// <summary>
	/// The callback runs from BattleState_EndBattle.Init after a verified playback and receives
	/// this dialog and _param.
	/// </summary>
	public void SetBattleEndCallback(System.Action<StoryModeBattleDlg, object> _callBack, object _param)
	{
		endCallback = _callBack;
		resultParam = _param;
	}

	public object GetResultCallbackParam()
	{
		return resultParam;
	}

	/// <summary>
	/// Contract used by the dialog's Update: Init on entry, Update each frame returning true to
	/// keep running, then Dispose, returning true to stop the machine.
	/// </summary>
	interface BattleState
	{
		void Init( StoryModeBattleDlg dlg);
		bool Update();
		bool Dispose();
	}
	/// <summary>
	/// Waits two seconds after Init, then Dispose installs BattleState_OnBattle and returns false
	/// so the dialog initialises it on the same frame.
	/// </summary>
	class BattleState_StartBattle : BattleState
	{
		StoryModeBattleDlg dlg;
		long tickToBattleStart;

		public void Init(StoryModeBattleDlg dlg)
		{
			this.dlg = dlg;
			// Deadline two seconds from Init, checked with Is_End_Time.
			tickToBattleStart = Plugin_Common.LossSecond_To_Ticks(2);
		}

		public bool Update()
		{
			if (Plugin_Common.Is_End_Time(tickToBattleStart))
				return false;

			return true;
		}

		public bool Dispose()
		{
			dlg.battleState = new BattleState_OnBattle();
			return false;
		}
	}
	/// <summary>
	/// Fires the end callback in Init; its Update returns false at once and Dispose returns true,
	/// so the machine stops on the following frame.
	/// </summary>
	class BattleState_EndBattle : BattleState
	{
		public void Init(StoryModeBattleDlg dlg)
		{
			if ( null == dlg)
				return;
			if ( null != dlg.endCallback)
				dlg.endCallback(dlg, dlg.resultParam);
		}

		public bool Update()
		{
			return false;
		}

		public bool Dispose()
		{
			Debug.Log(" ** ** STORY_MODE ** ** : BATTLE COMPLETE.");
			return true;
		}
	}
	/// <summary>
	/// Replays the server's attack list step by step. Each step waits until its server attackTime,
	/// scaled by the speed, and until the attacker's AP bar is full, then plays either a normal
	/// attack (ATTACK, ATTACK_SOUND, HIT) or a magic cast (MAGIC_CUTSCENE to MAGIC_ACTIVE) and
	/// loads the next step. After the last step it waits for the death animation and checks its own
	/// outcome against the server's.
	/// </summary>
	class BattleState_OnBattle : BattleState
	{
		enum eBattleProcess
		{
			NONE,
			WAIT_TIME,
			WAIT_BUFF,
			ATTACK,
			ATTACK_SOUND,
			HIT,
			MAGIC_CUTSCENE,
			MAGIC_CAST_SPELL,
			MAGIC_EFFECT,
			MAGIC_ACTIVE,
			WAIT_LAST_DEATH,
			END,
		}

		/// <summary>
		/// step indexes the attack list; the tick fields are deadlines for the current phase.
		/// </summary>
		struct CurrentStepInfo
		{
			public int step;
			public long attackTick;

			public long attackSoundTick;
			public long delayTick;

			public PROTOCOL.StoryMode_AttackInfo attackInfo;

			public void Init()
			{
				step = 0;

				attackTick = 0;
				delayTick = 0;
				attackInfo = new PROTOCOL.StoryMode_AttackInfo();
			}
		}
		CurrentStepInfo currentStepInfo;

		/// <summary>
		/// OnGeneralDead raises the dead counts; a side is wiped out once its dead count reaches
		/// its general count, which is 1 for the boss side in FIVE_VS_ONE.
		/// </summary>
		struct BattleInfo
		{
			public short ASideGeneralNum;
			public short BSideGeneralNum;
			public short ASideDead;
			public short BSideDead;
			public bool battleSuccess;
			public int BSideStartIndex;
			public void Init()
			{
				ASideGeneralNum = 0;
				ASideDead = 0;
				BSideDead = 0;
				battleSuccess = false;
				BSideStartIndex = 0;
			}
		}
		BattleInfo battleInfo;

		/// <summary>
		/// Client battle clock. elapsedSecondsClient counts battle seconds shown so far, scaled by
		/// speed; preTick is the real tick it was last synced at; nexTimeSetTick is the deadline of
		/// the next half-second label refresh; pause holds the clock during cast phases until
		/// pauseCancelTick. The two wait flags are set by CorrectTimeGap.
		/// </summary>
		struct ClientTimeInfo
		{
			public long nexTimeSetTick;
			public long preTick;
			public bool waitForServerTime;
			public bool waitForClientTime;

			public float elapsedSecondsClient;
			public bool pause;
			public long pauseCancelTick;

			public void Init()
			{
				nexTimeSetTick = 0;
				preTick = 0;
				waitForServerTime = false;
				waitForClientTime = false;

				elapsedSecondsClient = 0.0f;
				pause = false;
				pauseCancelTick = 0;

			}
		}
		ClientTimeInfo clientTimeInfo;

		StoryModeBattleDlg dlg;
		ServerBattleInfo resultInfo;

		/// <summary>
		/// Local playback speed; 1 is normal and every delay is divided by it.
		/// </summary>
		float fastValue = 1f;
		eBattleProcess process = eBattleProcess.WAIT_TIME;
		/// <summary>
		/// Attackers of the current turn whose step was not turnEnd; their attack timers restart
		/// together when the turnEnd step arrives.
		/// </summary>
		List<int> sameTurnIDList = new List<int>();

		/// <summary>
		/// Sets up the playback: resets its clocks and counters, counts live generals per side,
		/// starts every attack timer, sums side HP, registers the death callback, loads step 0 and
		/// hooks the speed button.
		/// </summary>
		public void Init(StoryModeBattleDlg dlg)
		{
			this.dlg = dlg;
			resultInfo = dlg.serverBattleInfo;

			currentStepInfo.Init();
			clientTimeInfo.Init();
			battleInfo.Init();

			battleInfo.ASideGeneralNum = dlg.ASideGeneralNum;
			battleInfo.BSideStartIndex = NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;
			// Five-on-one counts the boss as the single B general. Five-on-five counts every live
			// B general.
			battleInfo.BSideGeneralNum = (dlg.mode == eMode.FIVE_VS_FIVE) ? dlg.BSideGeneralNum : (short)1;


			// FIVE_VS_ONE gives the fastest A general (lowest AP) a timer of 0 so it fires first
			// and everyone else a full AP interval; FIVE_VS_FIVE subtracts the lowest AP of all
			// from every timer.
			if ( dlg.mode == eMode.FIVE_VS_ONE )
			{
				SetASideFastedGeneralFirstAttack(ref dlg.generals);
			}
			else if (dlg.mode == eMode.FIVE_VS_FIVE)
			{
				SetAttackOnStart(ref dlg.generals);
			}

			for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
			{
				if (dlg.generals[i] == null || false == dlg.generals[i].Alive)
					continue;

				if (i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
				{
					dlg.ASideTotalHPCurrent += dlg.generals[i].MaxHP;
				}
				else
				{
					dlg.BSideTotalHPCurrent += dlg.generals[i].MaxHP;
				}

				dlg.generals[i].SetDelegateOnGeneralDead(OnGeneralDead);
			}

			// Max equals the starting sum, so the total bars start full, matching
			// InitGeneralInfo's 1.0.
			dlg.ASideTotalHPMax = dlg.ASideTotalHPCurrent;
			dlg.BSideTotalHPMax = dlg.BSideTotalHPCurrent;

			// With an empty attack list no step is loaded and attackTick stays 0.
			if (resultInfo.list.Count > 0)
			{
				SetBattleInfo(currentStepInfo.step, DateTime.Now.Ticks);
			}

			// The speed button reaches this state only between here and Dispose, which clears the
			// hook.
			dlg.onFastButtonClick = OnClickFastButton;
			dlg.InitSkipButton();
			dlg.SetAnimationSpeed(1.0f);
		}

		/// <summary>
		/// Each frame before END: advances the clock, releases due buff ticks and, unless a cast
		/// pause runs, redraws the AP bars. Then the current phase advances; the method returns
		/// false only from END, after BattleEndHandle.
		/// </summary>
		public bool Update()
		{
			long currentTick = DateTime.Now.Ticks;

			if (process != eBattleProcess.END)
			{
				TimeElapseUpdate(currentTick);

				BuffEffectUpdate(currentTick);

				if (!clientTimeInfo.pause)
				{
					AP_ProgressBarUpdate(currentTick);
				}
			}


			switch (process)
			{
			case eBattleProcess.WAIT_TIME:
				{
					// attackTick is the scheduled start of this step; once it passes, the step
					// still waits while the client clock lags the server time by more than the
					// tolerance or the attacker's AP bar is not yet full.
					if (Plugin_Common.Is_End_Time(currentStepInfo.attackTick))
					{
						CorrectTimeGap(currentStepInfo.attackInfo.attackTime);

						if (clientTimeInfo.waitForClientTime)
							break;

						if (!IsAttakTimeBarComplete(currentTick))
						{

							break;

						}

						// Restarts or queues the attacker's timer, then lets every timed buff
						// consume the battle time until the next step.
						SetGeneralAttackTime(currentTick);//ap
						BuffEffectUpdateTurn(currentStepInfo.attackInfo.attackTime);

						// A negative offenseID has no attacker; WAIT_BUFF then waits until one
						// side's dead count reaches its general count and ends via WaitLastDeath.
						if (currentStepInfo.attackInfo.offenseID < 0)
						{
							process = eBattleProcess.WAIT_BUFF;
						}
						else
						{
							// A positive magicKind turns the step into a cast instead of a weapon
							// attack.
							if (currentStepInfo.attackInfo.magicKind > 0)
							{
								process = eBattleProcess.MAGIC_CUTSCENE;
							}
							else
							{
								process = eBattleProcess.ATTACK;
							}
						}
					}
				}
				break;
			case eBattleProcess.WAIT_BUFF:
				{
					// Uses >= so a side counts as wiped out as soon as its last general is counted
					// dead.
					if (battleInfo.ASideDead >= battleInfo.ASideGeneralNum || battleInfo.BSideDead >= battleInfo.BSideGeneralNum)
					{
						WaitLastDeath();
					}
				}
				break;
			case eBattleProcess.ATTACK:
				{
					// The swing starts now; the weapon sound is due 0.39 s later and the hit 0.5 s
					// later, both divided by the speed, so at fastValue 2 they come after 0.195 s
					// and 0.25 s.
					process = eBattleProcess.ATTACK_SOUND;

					AttackProcess();
					currentStepInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.5f / fastValue);
					currentStepInfo.attackSoundTick = Plugin_Common.LossSecond_To_Ticks(0.39f / fastValue);
				}
				break;
			case eBattleProcess.ATTACK_SOUND:
				{
					if (!Plugin_Common.Is_End_Time(currentStepInfo.attackSoundTick))
						break;

					eCHAR_WEAPON_TYPE weaponType = dlg.GetOffenseWeaponType(currentStepInfo.attackInfo.offenseID);
					GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "SFX", "WEAPON", weaponType.ToString());

					process = eBattleProcess.HIT;
				}
				break;
			case eBattleProcess.HIT:
				{
					if (!Plugin_Common.Is_End_Time(currentStepInfo.delayTick))
						break;

					HitProcess();
					NextStepProcess(currentTick);
				}
				break;
			case eBattleProcess.MAGIC_CUTSCENE:
				{
					// Plays the cutscene and hides the caster's image, then pauses the battle
					// clock, attack timers and buff timers for 0.675 battle seconds, 0.675 /
					// fastValue real seconds, so nothing advances during the cutscene.
					process = eBattleProcess.MAGIC_CAST_SPELL;
					MagicKindInfoTable.eMagicCutsceneType cutsceneType = NrTSingleton<MagicKindInfoManager>.Instance.GetCutsceneType(currentStepInfo.attackInfo.magicKind);

					dlg.FireCastEffect(currentStepInfo.attackInfo.offenseID, cutsceneType);
					dlg.ShowGeneralAniTexture(currentStepInfo.attackInfo.offenseID, false);
					PlayCutSceneSound(cutsceneType);

					currentStepInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.675f / fastValue);
					Pause(0.675f, currentTick);
				}
				break;
			case eBattleProcess.MAGIC_CAST_SPELL:
				{
					if (!Plugin_Common.Is_End_Time(currentStepInfo.delayTick))
						break;

					// Shows the magic name attached to the cutscene and plays the caster's voice,
					// pausing again for 0.6585 battle seconds.
					process = eBattleProcess.MAGIC_EFFECT;
					string magicName = NrTSingleton<MagicKindInfoManager>.Instance.GetMagicName(currentStepInfo.attackInfo.magicKind);
					MagicKindInfoTable.eMagicCutsceneType cutsceneType = NrTSingleton<MagicKindInfoManager>.Instance.GetCutsceneType(currentStepInfo.attackInfo.magicKind);
					dlg.SetMagicWord(magicName);
					dlg.AttachMagicWordToCast(cutsceneType);
					PlayGeneralVoice(dlg.generals[currentStepInfo.attackInfo.offenseID].GeneralKind);

					currentStepInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.6585f / fastValue);
					Pause(0.6585f, currentTick);
				}
				break;
			case eBattleProcess.MAGIC_EFFECT:
				{
					if (!Plugin_Common.Is_End_Time(currentStepInfo.delayTick))
						break;

					// Fires the magic effect, shows the caster again, plays the camera move, hides
					// the name and pauses for a final 0.1 battle seconds before the magic applies.
					process = eBattleProcess.MAGIC_ACTIVE;

					MagicKindInfoTable.eMagicEffectType magicEffectType = NrTSingleton<MagicKindInfoManager>.Instance.GetMagicEffectType(currentStepInfo.attackInfo.magicKind);
					MagicKindInfoTable.eCameraAniType cameraCameraType = NrTSingleton<MagicKindInfoManager>.Instance.GetMagicEffectCameraType(currentStepInfo.attackInfo.magicKind);

					dlg.FireMagicEffect(currentStepInfo.attackInfo.offenseID, magicEffectType);
					dlg.ShowGeneralAniTexture(currentStepInfo.attackInfo.offenseID, true);
					dlg.CameraMagicAnimation(cameraCameraType);
					dlg.OffMagicWord();
					PlayCutSceneSound(magicEffectType);

					currentStepInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.1f / fastValue);
					Pause(0.1f, currentTick);
				}
				break;
			case eBattleProcess.MAGIC_ACTIVE:
				{
					if (!Plugin_Common.Is_End_Time(currentStepInfo.delayTick))
						break;

					// Applies the magic to its targets, then loads the next step or starts the
					// final wait.
					ActiveMagicProcess();
					NextStepProcess(currentTick);
				}
				break;
			case eBattleProcess.WAIT_LAST_DEATH:
				{
					// After the death delay the state moves to END, which runs on the next frame.
					if (!Plugin_Common.Is_End_Time(currentStepInfo.delayTick))
						break;

					process = eBattleProcess.END;
				}
				break;
			case eBattleProcess.END:
				{
					BattleEndHandle();
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A verified battle moves on to the end state; otherwise a notify-table message is shown,
		/// the dialog closes and the machine stops. The speed-button hook is cleared first in both
		/// cases.
		/// </summary>
		public bool Dispose()
		{
			dlg.onFastButtonClick = null;

			if (true == battleInfo.battleSuccess)
			{
				dlg.battleState = new BattleState_EndBattle();
				return false;
			}
			else
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("93"));
				dlg.Close();
				return true;
			}
		}

		/// <summary>
		/// Loads a step's attack info and schedules it. A missing step ends the playback at once,
		/// as does a step whose attacker index is above 0 and already dead; attackTick comes from
		/// GetAttackTick.
		/// </summary>
		private void SetBattleInfo(int step, long currentTick)
		{
			PROTOCOL.StoryMode_AttackInfo resultInfo = GetAttackInfo(step);
			if (null == resultInfo)
			{
				Debug.LogError("다음 스텝 정보가 유효하지 않습니다.");
				process = eBattleProcess.END;
				return;
			}
			if (resultInfo.offenseID > 0 && false == dlg.generals[resultInfo.offenseID].Alive)
			{
				Debug.LogError(string.Format("BattleState_OnBattle: 장수 정보 확인 {0}",resultInfo.offenseID));
				process = eBattleProcess.END;
				return;
			}
			currentStepInfo.attackTick = GetAttackTick(resultInfo, currentTick);
			currentStepInfo.attackInfo.Set(resultInfo);
		}

		private PROTOCOL.StoryMode_AttackInfo GetAttackInfo(int step)
		{
			if (step < 0 || step >= resultInfo.list.Count)
				return null;

			return resultInfo.list[step];
		}

		/// <summary>
		/// Turns the step's server time into a deadline: battle seconds still to go = attackTime -
		/// client elapsed time, divided by speed and clamped at 0. Example: attackTime 12, elapsed
		/// 10.5, fastValue 2 gives 1.5 / 2 = 0.75 s from now.
		/// </summary>
		private long GetAttackTick(PROTOCOL.StoryMode_AttackInfo serverInfo, long currentTick)
		{
			if (serverInfo == null)
				return -1;

			float elapsedTime = serverInfo.attackTime - GetElapsedTime(fastValue, currentTick);
			elapsedTime = Math.Max(elapsedTime / fastValue, 0.0f);


			return Plugin_Common.LossSecond_To_Ticks(elapsedTime);
		}

		/// <summary>
		/// Advances to the next step and returns to WAIT_TIME, or after the last step starts the
		/// final wait; step then stays on the last index, which BattleEndHandle checks.
		/// </summary>
		private void NextStepProcess(long currentTick)
		{
			if (currentStepInfo.step + 1 < resultInfo.list.Count)
			{
				SetBattleInfo(currentStepInfo.step = currentStepInfo.step + 1, currentTick);
				process = eBattleProcess.WAIT_TIME;
			}
			else
			{
				WaitLastDeath();
			}
		}

		/// <summary>
		/// Waits 1.5 s after a magic step and 0.75 s otherwise, divided by the speed, before
		/// ending.
		/// </summary>
		private void WaitLastDeath()
		{
			float delay = 0.0f;
			if (process == eBattleProcess.MAGIC_ACTIVE)
			{
				delay = 1.5f;
			}
			else
			{
				delay = 0.75f;
			}
			process = eBattleProcess.WAIT_LAST_DEATH;
			// In the DEFAULT skip state the animation also drops to a quarter of the playback
			// speed for the closing moment.
			if (dlg.skipState == eSkipState.DEFAULT)
				dlg.SetAnimationSpeed(fastValue * 0.25f);
			currentStepInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(delay / fastValue);
		}

		/// <summary>
		/// Starts the attacker's swing at the first enemy target; the damage itself waits for
		/// HitProcess.
		/// </summary>
		private void AttackProcess()
		{
			PROTOCOL.StoryMode_AttackInfo info = currentStepInfo.attackInfo;

			dlg.PlayGeneralAttackAni(info.offenseID, info.GetEnemyTarget(0));
			Debug.Log(string.Format("({0}): {1} 장수가 {2} 장수를 공격! {3}의 데미지를 입힘.", 
				currentStepInfo.step, info.offenseID, info.GetEnemyTarget(0), info.value));
		}

		/// <summary>
		/// Applies the magic's parts grouped by apply-order key, from 0 up to the DAMAGE key; parts
		/// at higher keys are not applied. Each GROUP part, in order, takes the next target index
		/// from the step's lists, while other parts use index 0.
		/// </summary>
		private void ActiveMagicProcess()
		{
			PROTOCOL.StoryMode_AttackInfo info = currentStepInfo.attackInfo;

			Dictionary<short, List<MagicKindInfoTable>> sortedMagicKindInfTables = NrTSingleton<MagicKindInfoManager>.Instance.GetMagicKindInfSortedTalbes(info.magicKind);

			if (null == sortedMagicKindInfTables)
				return;

			if (sortedMagicKindInfTables.Count <= 0)
				return;

			// The loop bound is DAMAGE's own apply order, so keys above it are never visited.
			int maxApplyKey = NrTSingleton<MagicKindInfoManager>.Instance.GetMagicApplyOrder(MagicKindInfoTable.eMagicEffect.DAMAGE);
			int magicIndex = 0;
			int buffIndex = 0;
			for (short applyKey = 0; applyKey <= maxApplyKey; ++applyKey)
			{
				if (false == sortedMagicKindInfTables.ContainsKey(applyKey))
					continue;

				List<MagicKindInfoTable> magicList = sortedMagicKindInfTables[applyKey];
				if (null == magicList)
					continue;
				int listMax = magicList.Count;
				for (int iter = 0; iter < listMax; ++iter)
				{
					MagicKindInfoTable magic = magicList[iter];
					bool isMass = (magic.typeInfo.multiType == MagicKindInfoTable.eMagicMultiType.GROUP);



					// Value = ceil(base * level rate, at least 1) + status bonus * statusRate,
					// minus the caster's magic debuff, floored at 0. Example: base 40, rate 1.25,
					// bonus 30, statusRate 0.5, no debuff gives 50 + 15 = 65.
					float magicLevelRate = NrTSingleton<MagicLevelInfoManager>.Instance.GetLevelRate(magic.magicLevelIDX, dlg.generals[info.offenseID].MagicLevel);
					if (magicLevelRate <= 1.0f)
						magicLevelRate = 1.0f;

					int tempValue = (int)System.Math.Ceiling((double)(magic.value * magicLevelRate));
					float statusBonus = dlg.generals[info.offenseID].StatusBonus;
					statusBonus *= magic.statusRate;
					int value = tempValue + (int)statusBonus;
					// GetMagicDebuffValue returns the amount to remove, so the value shrinks by
					// the caster's constant and percentage magic debuffs.
					float tempDebuffMagicValue = value - dlg.generals[info.offenseID].GetMagicDebuffValue(value);
					value = (int)tempDebuffMagicValue;
					value = value < 0 ? 0 : value;

					if (isMass)
					{
						ActiveMagicProcess(magic, buffIndex++, magicIndex, value, info);
					}
					else
					{
						ActiveMagicProcess(magic, 0, magicIndex, value, info);
					}

					// magicIndex counts shown parts and is passed to the floating text as its
					// floor; the DAMAGE_*_CONTINUED kinds do not advance it.
					if (magic.typeInfo.effect != MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED && magic.typeInfo.effect != MagicKindInfoTable.eMagicEffect.DAMAGE_FALL_CONTINUED)
					{
						++magicIndex;
					}
				}
			}

		}

		/// <summary>
		/// Applies one part. A GROUP part hits the single ally or enemy listed at targetIndex if
		/// alive. An AREA part hits every live general on one side: for ally magic that is the
		/// caster's side, for enemy magic the other side, which isAside encodes. Other multi types
		/// apply nothing.
		/// </summary>
		private void ActiveMagicProcess(MagicKindInfoTable magic, int targetIndex, int magicIndex, int value, PROTOCOL.StoryMode_AttackInfo attackInfo)
		{
			bool isAlly = (magic.typeInfo.target == MagicKindInfoTable.eMagicTarget.ALLY);
			bool isMass = (magic.typeInfo.multiType == MagicKindInfoTable.eMagicMultiType.GROUP);
			bool isAside = (isAlly ? attackInfo.offenseID < battleInfo.BSideStartIndex : attackInfo.offenseID >= battleInfo.BSideStartIndex);
			int defenceGeneral = -1;


			if (isMass)
			{
				if (isAlly)
				{
					defenceGeneral = attackInfo.GetAllyTarget(targetIndex);
				}
				else
				{
					defenceGeneral = attackInfo.GetEnemyTarget(targetIndex);
				}

				// A negative target means the list has no entry at this index, so the part is
				// skipped; an index past the roster ends the playback.
				if (defenceGeneral < 0)
				{
					return;
				}

				if (defenceGeneral >= dlg.generals.Length)
				{
					Debug.LogError(string.Format("BattleState_OnBattle: 대상정보 확인 {0}:{1}", targetIndex, defenceGeneral));
					process = eBattleProcess.END;
					return;
				}

				if (dlg.generals[defenceGeneral].Alive)
				{
					ActiveMagic(magic, magicIndex, value, defenceGeneral, attackInfo.attackTime);
				}
			}
			else if (magic.typeInfo.multiType == MagicKindInfoTable.eMagicMultiType.AREA)
			{
				// BSideStartIndex splits the roster: A is 0 to MEMBER_NUM - 1, B is the rest.
				if (isAside)
				{
					for (int i = 0; i < battleInfo.BSideStartIndex; ++i)
					{
						if (dlg.generals[i].Alive == false)
							continue;

						ActiveMagic(magic, magicIndex, value, i, attackInfo.attackTime);
					}
				}
				else
				{
					for (int i = battleInfo.BSideStartIndex; i < dlg.generals.Length; ++i)
					{
						if (dlg.generals[i].Alive == false)
							continue;

						ActiveMagic(magic, magicIndex, value, i, attackInfo.attackTime);
					}
				}
			}

			Debug.Log(string.Format("({0}): {1} 장수가 {2}를 대상으로 {3}책략발동!!",
				currentStepInfo.step, attackInfo.offenseID, defenceGeneral, magic.typeInfo.effect));
		}

		/// <summary>
		/// Plays the hit effect on the first enemy target and applies the server's damage value as
		/// an ATTACK hit, which General reduces, floors at 1 and caps at current HP.
		/// </summary>
		private void HitProcess()
		{
			PROTOCOL.StoryMode_AttackInfo info = currentStepInfo.attackInfo;

			dlg.FireHitEffect(info.offenseID, info.GetEnemyTarget(0));
			dlg.generals[info.GetEnemyTarget(0)].Hit(info.value, eDAMAGE_TYPE.ATTACK, MagicKindInfoTable.eMagicEffect.DAMAGE);

			eCHAR_WEAPON_TYPE weaponType = dlg.GetOffenseWeaponType(currentStepInfo.attackInfo.offenseID);
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "SFX", "WEAPON-HIT", weaponType.ToString());
		}

		/// <summary>
		/// For any result except BATTLE_OVER_TIME the client checks its replay: the step index must
		/// be the last one and the side it saw wiped out must match the server's winSide, counting
		/// A as winner unless all A generals died. A mismatch sends the client-fail notice and
		/// leaves battleSuccess false, so Dispose closes the dialog instead of firing the end
		/// callback.
		/// </summary>
		private void BattleEndHandle()
		{
			if (resultInfo.battleResult != PROTOCOL.eStoryModeResult.BATTLE_OVER_TIME)
			{
				eTeam winSide = eTeam.ASIDE;
				if (battleInfo.ASideDead >= battleInfo.ASideGeneralNum)
				{
					//loose
					winSide = eTeam.BSIDE;
				}
				else if (battleInfo.BSideDead >= battleInfo.BSideGeneralNum)
				{
					//win
					winSide = eTeam.ASIDE;
				}

				// An empty attack list passes this check whatever step holds.
				if ( resultInfo.list.Count > 0 && currentStepInfo.step + 1 != resultInfo.list.Count)
				{
					Debug.LogError(string.Format("BattleState_OnBattle: 공격 횟수 확인 {0}/{1}", currentStepInfo.step + 1, resultInfo.list.Count));
					SendClientFaild();
					return;
				}
	
				if (winSide != resultInfo.winSide)
				{
					Debug.LogError(string.Format("BattleState_OnBattle: 승리 정보 확인 {0}/{1}", winSide, resultInfo.winSide));
					SendClientFaild();
					return;
				}
			}

			battleInfo.battleSuccess = true;
		}
		
		/// <summary>
		/// Sends a new client-fail notification object to the server.
		/// </summary>
		private void SendClientFaild()
		{	
			var sendPacket = new PROTOCOL.GS_CHAR_STORYMODE_CLIENT_FAIL_NFY();
			PROTOCOL.SendPacket.GetInstance().SendObject(51096, sendPacket);
		}


		/// <summary>
		/// Called by General.ReduceHP with the data index when HP reaches 0: counts the death by
		/// side, hides the general's widgets and plays its death voice (voice type plus "-DIE"),
		/// death animation and sound.
		/// </summary>
		public void OnGeneralDead( int generalIndex)
		{
			if (generalIndex < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
			{
				battleInfo.ASideDead++;
			}
			else
			{
				battleInfo.BSideDead++;
			}

			dlg.RemoveGeneralControl(generalIndex);
			PlayGeneralVoice(dlg.generals[generalIndex].GeneralKind, "-DIE");

			dlg.PlayGeneralAni(-1, generalIndex, StoryModeEffectManager.eAniType.DIE);
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "UI_SFX", "DIRECTION", "DIE" );
		}

		/// <summary>
		/// True when the step has no attacker or the attacker's AP bar reads at least 0.999. A
		/// missing General is reported and returns false, so the step keeps waiting.
		/// </summary>
		private bool IsAttakTimeBarComplete(long currentTick)
		{
			if (currentStepInfo.attackInfo.offenseID < 0)
				return true;

			General general = dlg.generals[currentStepInfo.attackInfo.offenseID];
			if ( null == general)
			{
				ErrorCollectorManager.SendErrMsg("IsAttakTimeBarComplete: check general ID " + currentStepInfo.attackInfo.offenseID);
				return false;
			}

			float measure = general.GetPassedAttackTimeRatio(fastValue, currentTick);

			// A ratio under 0.5 / fastValue is reported as a bar start error: the timer is
			// restarted and the step proceeds at once.
			if (measure < 0.5f / fastValue)
			{
				general.SetAttackTime(fastValue);
				ErrorCollectorManager.SendErrMsg("IsAttakTimeBarComplete: bar start error ");
				return true;
			}

			return (measure >= 0.999f);
		}

		/// <summary>
		/// Writes each live general's elapsed attack-time ratio to its AP bar; the loop visits the
		/// whole roster, which InitAttackInfoList fills with non-null entries.
		/// </summary>
		private void AP_ProgressBarUpdate(long currentTick)
		{
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				float measure = dlg.generals[i].GetPassedAttackTimeRatio(fastValue, currentTick);
				dlg.SetGeneralAP_ProgressBar((short)i, measure);
			}

		}

		/// <summary>
		/// Pushes every live general's attack deadline back by the pause, so the bars stay where
		/// they are.
		/// </summary>
		private void AttackTimePause(long pauseTick)
		{
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				dlg.generals[i].PauseAttackTime(pauseTick);
			}
		}

		/// <summary>
		/// Called when a step fires. The attacker's timer is stopped, so its bar reads 0. If the
		/// step ends the turn, the attacker and every queued same-turn attacker restart from their
		/// current AP; otherwise the attacker joins the queue and its bar stays empty until the
		/// turn ends.
		/// </summary>
		private void SetGeneralAttackTime(long currentTick)
		{
			short offenseID = currentStepInfo.attackInfo.offenseID;
			float nextAttackTime = currentStepInfo.attackInfo.attackTime;

			if (offenseID < 0)
				return;

			dlg.generals[offenseID].DisableAttackTime();
			// turnEnd comes from the server step and decides whether the queue flushes now.
			if (currentStepInfo.attackInfo.turnEnd)
			{
				dlg.generals[offenseID].SetAttackTime(fastValue);


				foreach (int currentID in sameTurnIDList)
				{
					dlg.generals[currentID].SetAttackTime(fastValue);
				}
				sameTurnIDList.Clear();
			}
			else
			{
				sameTurnIDList.Add(offenseID);
			}
		}

		/// <summary>
		/// Female voices always use type NORMAL under FEMALE; other voices use the voice type's
		/// name under MALE. subKey is appended, so a female death plays NORMAL-DIE.
		/// </summary>
		private void PlayGeneralVoice(int charKind, string subKey = "")
		{
			eCHAR_VOICE_TYPE voiceType = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralVoiceType(charKind);
			string partName = "MALE";
			string type = voiceType.ToString();
			if (voiceType == eCHAR_VOICE_TYPE.FEMALE)
			{
				partName = "FEMALE";
				type = "NORMAL";
			}

			type = string.Format("{0}{1}", type, subKey);
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "VOICE", partName, type);

		}

		private void PlayCutSceneSound(MagicKindInfoTable.eMagicCutsceneType type)
		{
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "SFX", "SKILLSCENE", type.ToString());
		}

		/// <summary>
		/// Maps effect types to SKILL sound keys; TYPE_7 to TYPE_9 share ATTACK-08, and any
		/// unlisted type sends an empty key.
		/// </summary>
		private void PlayCutSceneSound(MagicKindInfoTable.eMagicEffectType type)
		{
			string key = string.Empty;
			switch (type)
			{
			case MagicKindInfoTable.eMagicEffectType.TYPE_0:
				key = "ATTACK-01";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_1:
				key = "ATTACK-02";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_2:
				key = "ATTACK-03";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_3:
				key = "ATTACK-04";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_4:
				key = "ATTACK-05";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_5:
				key = "ATTACK-06";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_6:
				key = "ATTACK-07";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_7:
			case MagicKindInfoTable.eMagicEffectType.TYPE_8:
			case MagicKindInfoTable.eMagicEffectType.TYPE_9:
				key = "ATTACK-08";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_10:
				key = "ATTACK-09";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_11:
				key = "ATTACK-10";
				break;
			case MagicKindInfoTable.eMagicEffectType.TYPE_12:
				key = "ATTACK-11";
				break;
			}
			GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "SFX", "SKILL", key);
		}

		/// <summary>
		/// Real-time tick for every live general's buffs; each buff releases at most one pooled
		/// tick per second.
		/// </summary>
		private void BuffEffectUpdate(long updateTick)
		{
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				dlg.generals[i].UpdateBuff(updateTick);
			}
		}

		/// <summary>
		/// Per-step tick: every live general's buffs consume the battle time until the next step.
		/// With no next step the gap is float.MaxValue minus the current time, which uses up each
		/// buff's remaining time.
		/// </summary>
		private void BuffEffectUpdateTurn(float updateTime)
		{
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				dlg.generals[i].UpdateTurn(GetNextAttackTime() - updateTime);
			}
		}

		private void BuffEffectPause(long pauseTick)
		{
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				dlg.generals[i].PauseBuff(pauseTick);
			}
		}

		private float GetNextAttackTime()
		{
			float nextAttackTime = float.MaxValue;

			int nextStep = currentStepInfo.step + 1;
			PROTOCOL.StoryMode_AttackInfo attackInfo = GetAttackInfo(nextStep);

			if (null != attackInfo)
			{
				nextAttackTime = attackInfo.attackTime;
			}

			return nextAttackTime;
		}

		/// <summary>
		/// The icon is added first so its id can be stored in the Buff, then the effect applies
		/// with the time left until the next step, and the buff visual fires at the target's slot.
		/// </summary>
		private void ActiveMagic(MagicKindInfoTable magic, int magicIndex, int value, int generalIndex, float updateTime)
		{
			int addedIconIndex = dlg.InsertMagicBuffIcon(magic, generalIndex);
			dlg.generals[generalIndex].AddMagicEffect(magic, magicIndex, value, addedIconIndex, GetNextAttackTime() - updateTime);
			MagicKindInfoTable.eMagicBuffEffectType magicEffectType = NrTSingleton<MagicKindInfoManager>.Instance.GetBuffEffectType(magic.typeInfo.effect);
			dlg.FireMagicBuffEffect(generalIndex, magicEffectType);
		}

		/// <summary>
		/// Order matters: the label is brought up to date at the old speed, animations switch,
		/// remaining attack timers are rescaled by old / new, and the clock is resynced at the new
		/// speed. Example: going from 1 to 2 with 3 s left on a timer leaves 1.5 s.
		/// </summary>
		public void OnClickFastButton(float fastValueNext)
		{
			UpdateTimeLabel(fastValue, DateTime.Now.Ticks);

			dlg.SetAnimationSpeed(fastValueNext);

			UpdateGeneralAttackTime(fastValue, fastValueNext);

			SetTimeSetTick(fastValueNext);
			fastValue = fastValueNext;
		}

		/// <summary>
		/// Freezes the battle for time battle seconds, which is time / fastValue real seconds at
		/// 10,000,000 ticks each; 0.675 at speed 1 is 6,750,000 ticks. The refresh deadline, clock
		/// base, buff timers and attack timers all move back by that amount, and TimeElapseUpdate
		/// ignores the clock until pauseCancelTick.
		/// </summary>
		public void Pause(float time, long currentTick)
		{
			long tempTick = (long)((time / fastValue) * 10000000.0f);

			clientTimeInfo.pause = true;
			clientTimeInfo.pauseCancelTick = currentTick + tempTick;

			clientTimeInfo.nexTimeSetTick += tempTick;
			clientTimeInfo.preTick += tempTick;

			BuffEffectPause(tempTick);
			AttackTimePause(tempTick);
		}

		/// <summary>
		/// Returns while paused. The first call only seeds preTick and the first refresh deadline;
		/// after that the label is refreshed and the clock rebased every 0.5 / fastValue real
		/// seconds.
		/// </summary>
		private void TimeElapseUpdate(long currentTick)
		{
			if (clientTimeInfo.pause)
			{
				if (Plugin_Common.Is_End_Time(clientTimeInfo.pauseCancelTick))
				{
					clientTimeInfo.pause = false;
					clientTimeInfo.pauseCancelTick = 0;
				}
				else
				{
					return;
				}
			}

			// nexTimeSetTick is 0 only before the first refresh, as Init leaves it.
			if (clientTimeInfo.nexTimeSetTick == 0)
			{
				clientTimeInfo.preTick = currentTick;
				clientTimeInfo.nexTimeSetTick =
					Plugin_Common.LossSecond_To_Ticks(0.5f / fastValue);
				return;
			}

			if (Plugin_Common.Is_End_Time(clientTimeInfo.nexTimeSetTick))
			{
				UpdateTimeLabel(fastValue, currentTick);
				SetTimeSetTick(fastValue);
			}
		}

		/// <summary>
		/// Folds the time since preTick into elapsedSecondsClient and shows its whole seconds,
		/// capped at the server's clearTime, so the display never passes the final time. While the
		/// client is ahead, waitForServerTime stops the clock from advancing. preTick is not reset
		/// here, so callers follow with SetTimeSetTick to avoid adding the same interval twice.
		/// </summary>
		private void UpdateTimeLabel(float fastValueNow, long currentTick)
		{
			if (clientTimeInfo.waitForServerTime)
				return;

			float elapsed = GetElapsedTime(fastValueNow, currentTick);

			clientTimeInfo.elapsedSecondsClient = elapsed;
			int elapsedInt = (int)clientTimeInfo.elapsedSecondsClient;
			int correctedTime = Mathf.Min((int)dlg.serverBattleInfo.clearTime, (int)elapsedInt);

			dlg.SetTimeElapse(correctedTime);
		}

		/// <summary>
		/// Returns 0 before the clock has been seeded.
		/// </summary>
		private long GetPassedTick (long currentTick)
		{
			long tick = 0;
			if (0 != clientTimeInfo.preTick)
			{
				tick = currentTick - clientTimeInfo.preTick;
			}
			return tick;
		}

		/// <summary>
		/// Real seconds since preTick times the speed, added to the stored total; 0.5 s real at
		/// speed 2 adds 1 battle second.
		/// </summary>
		private float GetElapsedTime(float fastValueNow, long currentTick)
		{
			long tick = GetPassedTick(currentTick);
			float second = (float)tick / (float)10000000.0f;
			second = second * fastValueNow;
			float elapse = clientTimeInfo.elapsedSecondsClient + second;

			return elapse;
		}

		/// <summary>
		/// Schedules the next half-second refresh at the given speed and restarts the interval that
		/// GetElapsedTime measures.
		/// </summary>
		private void SetTimeSetTick(float fastValueNext)
		{
			clientTimeInfo.nexTimeSetTick = Plugin_Common.LossSecond_To_Ticks(0.5f / fastValueNext);
			clientTimeInfo.preTick = DateTime.Now.Ticks;
		}

		/// <summary>
		/// changeRate is old / new speed; each live General scales its remaining ticks by it.
		/// </summary>
		private void UpdateGeneralAttackTime(float fastValueNow, float fastValueNext)
		{
			float changeRate = fastValueNow / fastValueNext;
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				dlg.generals[i].UpdateAttackTime(changeRate);
			}
		}

		/// <summary>
		/// Compares the client clock with the step's server time, with a tolerance of fastValue
		/// seconds. Client ahead by more: waitForServerTime freezes the clock. Client behind by
		/// more: waitForClientTime holds the step in WAIT_TIME. Example at speed 1: client 10.0
		/// against server 12.0 gives gap -2, so the step waits.
		/// </summary>
		private void CorrectTimeGap(float serverTime)
		{
			float gap = clientTimeInfo.elapsedSecondsClient - serverTime;
			if (gap > fastValue + float.Epsilon)
			{
				clientTimeInfo.waitForClientTime = false;
				clientTimeInfo.waitForServerTime = true;
			}
			else if (gap < -(fastValue + float.Epsilon))
			{
				clientTimeInfo.waitForClientTime = true;
				clientTimeInfo.waitForServerTime = false;
			}
			else
			{
				clientTimeInfo.waitForClientTime = false;
				clientTimeInfo.waitForServerTime = false;
			}
		}

		/// <summary>
		/// Finds the lowest AP among live A generals, the earliest index winning ties, then starts
		/// that general's timer at 0 and every other live general's at its full AP.
		/// </summary>
		private void SetASideFastedGeneralFirstAttack(ref General[] generals)
		{
			if (null == generals)
				return;

			float fastAP = System.Single.MaxValue;
			int fastGen = 0;
			for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; ++i)
			{
				if (false == generals[i].Alive)
					continue;

				if (generals[i].AP < fastAP)
				{
					fastAP = generals[i].AP;
					fastGen = i;
				}
			}

			for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
			{
				if ( dlg.generals[i] == null || false == dlg.generals[i].Alive)
					continue;

				float currentAP = dlg.generals[i].AP;
				float initAP = currentAP - fastAP;
				if (i == fastGen)
				{
					dlg.generals[i].InitAttackTime(fastValue, initAP);
				}
				else
				{
					dlg.generals[i].InitAttackTime(fastValue, currentAP);
				}
			}
		}

		/// <summary>
		/// Every live general starts at its AP minus the lowest AP of all; APs 3, 4 and 6 give
		/// timers of 0, 1 and 3 seconds at speed 1.
		/// </summary>
		private void SetAttackOnStart(ref General[] generals)
		{
			float fastAP = System.Single.MaxValue;
			for (int i = 0; i < dlg.generals.Length; ++i)
			{
				if (false == dlg.generals[i].Alive)
					continue;

				if (dlg.generals[i].AP < fastAP)
				{
					fastAP = dlg.generals[i].AP;
				}
			}

			for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM; ++i)
			{
				if ( dlg.generals[i] == null || false == dlg.generals[i].Alive)
					continue;

				float currentAP = dlg.generals[i].AP;
				float initAP = currentAP - fastAP;
				dlg.generals[i].InitAttackTime(fastValue, initAP);
			}
		}
	}

	/// <summary>
	/// Installed by BattleState_OnBattle.Init and cleared in its Dispose.
	/// </summary>
	Delegate_OnFaskButtonClick onFastButtonClick;
	/// <summary>
	/// Dialog-level speed, read here only as the PlayerPrefs default in InitSkipButton; the
	/// playback state keeps its own copy.
	/// </summary>
	float fastValue = 1f;
	ServerBattleInfo serverBattleInfo;
	/// <summary>
	/// Indexed by data index: 0 to MEMBER_NUM - 1 is A side, the rest B side, and in FIVE_VS_ONE
	/// the boss sits at MEMBER_NUM.
	/// </summary>
	General[] generals = new General[NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM];
	/// <summary>
	/// Live generals per side, counted by InitAttackInfoList; they select generalPositionArray rows
	/// and the wipe-out counts.
	/// </summary>
	short ASideGeneralNum;
	short BSideGeneralNum;
	long bgmID;
	BattleState battleState;
	/// <summary>
	/// One icon ring per on-screen slot, built by SetBattleConstrols and SetMonsterTypeControl.
	/// </summary>
	BuffIconNode[] buffIconHeads = new BuffIconNode[NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM];
	public bool isBusyOnWaitResult;
	System.Action<StoryModeBattleDlg, object> endCallback;
	object resultParam;

	/// <summary>
	/// Battle state of one fighter: HP, an attack timer held as an absolute tick deadline, and buff
	/// lists by category. It reports damage, heals and death to the dialog for bars, animations and
	/// OnGeneralDead, and shows floating numbers through its own text effect. index is its data
	/// index.
	/// </summary>
	public class General
	{
		/// <summary>
		/// Base seconds between attacks; the AP property adds speed debuffs and subtracts speed
		/// buffs.
		/// </summary>
		float	ap;
		/// <summary>
		/// Absolute DateTime tick at which the current attack interval ends; GetRemainTick
		/// subtracts the current tick from it.
		/// </summary>
		long	attackTime;
		/// <summary>
		/// False stops the AP bar: GetPassedAttackTimeRatio returns 0 until InitAttackTime or
		/// SetAttackTime runs again.
		/// </summary>
		bool	initAttakTime = false;
		int		maxHP;
		int		hp;
		
		int		statusBonus;

		eTeam	team;
		bool	alive;
		short	index;
		StoryModeBattleDlg dlg;
		
		int generalKind = 0;
		short magicLevel = 0;
		
		/// <summary>
		/// Only Damage_Debuffs and Heal_Buffs turn into HP changes, the AttackSpeed lists change
		/// AP, CC_Buff_MagicDebuffs lowers outgoing magic values, and any valid entry in
		/// Immotal_Buffs blocks damage.
		/// </summary>
		List<Buff> Heal_Buffs = new List<Buff>();
		List<Buff> Damage_Debuffs = new List<Buff>();
		List<Buff> Immotal_Buffs = new List<Buff>();
		List<Buff> CC_Buffs = new List<Buff>();
		List<Buff> CC_Buff_MagicDebuffs = new List<Buff>();
		List<Buff> AttackSpeed_Buffs = new List<Buff>();
		List<Buff> AttackSpeed_Debuffs = new List<Buff>();
		List<Buff> Etc_Buffs = new List<Buff>();
		List<Buff> Etc_Debuffs = new List<Buff>();
		DELEGETE_GENERAL_DEAD onGenenralDead = null;

		/// <summary>
		/// Re-initialised from the dialog before every floating text it shows.
		/// </summary>
		GeneralTextEffect numericEffect = new GeneralTextEffect();

		/// <summary>
		/// Fractions taken off incoming attack or magic damage; 0.2 turns 50 into 40.
		/// </summary>
		float buff_DecreseAttakDamage = 0;
		float buff_DecreseMagicDamage = 0;

		/// <summary>
		/// hitPosition is written by slot, numericPosition and textPosition by data index, all in
		/// InItGeneralResources.
		/// </summary>
		public Vector3 hitPosition;
		public Vector3 numericPosition;
		public Vector3 textPosition;

		/// <summary>
		/// Each adjustment is clamped at 0 before use. Example: base 4 with a 25% speed debuff and
		/// a constant speed buff of 1 gives 4 + 1 - 1 = 4.
		/// </summary>
		public float AP
		{
			get
			{
				float resultAP = ap;

				//DEBUFF
				resultAP += Mathf.Max(0.0f, GetBuffValue(ref AttackSpeed_Debuffs, ap));

				//BUFF
				resultAP -= Mathf.Max(0.0f, GetBuffValue(ref AttackSpeed_Buffs, ap));

				return resultAP;
			}
		}
		public int MaxHP
		{
			get
			{
				return maxHP;
			}
		}
		public bool Alive
		{
			get
			{
				return alive;
			}
		}

		public int StatusBonus { get { return statusBonus; } }

		/// <summary>
		/// Clamps at 0 and clears alive; raising HP later does not set alive again.
		/// </summary>
		public int HP
		{
			get
			{
				return hp;
			}
			set
			{
				hp = value;
				if (hp <= 0)
				{
					hp = 0;
					alive = false;
				}
			}
		}

		public short MagicLevel
		{
			get { return magicLevel; }
		}

		public int GeneralKind
		{
			get { return generalKind; }
		}

		/// <summary>
		/// Keeps the dialog for bar updates and reads its numbers panel and damage templates for
		/// the text effect, so it needs a dialog past OnInitComponent and SetBaseData.
		/// </summary>
		public void InitDefaultInfo(StoryModeBattleDlg _dlg, short _index, int _generalKind, float _ap, int _maxHP, int _statusBonus, float _decreseAttakDamage, float _decreseMagicDamage, 
			short _magicLevel
		)
		{
			generalKind = _generalKind;

			ap = _ap; 
			statusBonus = _statusBonus;
			buff_DecreseAttakDamage = _decreseAttakDamage; 
			buff_DecreseMagicDamage = _decreseMagicDamage;
			
			magicLevel = _magicLevel;

			maxHP = HP = _maxHP;
			index = _index;
			dlg = _dlg;


			// The text effect only stores these references; the widgets are cloned when a number
			// is first shown.
			numericEffect.Init(dlg.m_PL_NumEffectPanel, dlg.DT_NumericOrig, dlg.LB_TextOrig);
		}
		public void InitDetailInfo(eTeam _team, bool _alive) { team = _team; alive = _alive; }

		public void SetDelegateOnGeneralDead(DELEGETE_GENERAL_DEAD _onGenenralDead) { onGenenralDead = _onGenenralDead; }

		/// <summary>
		/// Starts the timer to end initAP battle seconds from now; initAP 3 at speed 2 is 1.5 real
		/// seconds.
		/// </summary>
		public void InitAttackTime( float fastValue, float initAP)
		{
			attackTime = Plugin_Common.LossSecond_To_Ticks( initAP / fastValue);
			initAttakTime = true;
		}
		/// <summary>
		/// Uses the current AP, including speed buffs and debuffs, for a full interval.
		/// </summary>
		public void SetAttackTime( float fastValue)
		{
			attackTime = Plugin_Common.LossSecond_To_Ticks(AP / fastValue);
			initAttakTime = true;
		}
		/// <summary>
		/// Stops the bar without touching attackTime; SetAttackTime gives it a new deadline.
		/// </summary>
		public void DisableAttackTime()
		{
			initAttakTime = false;
		}

		/// <summary>
		/// Copies base stats, team, index and dialog, but not buffs, timers or alive; HP restarts
		/// at maxHP whatever the source's HP was. InitAttackInfoList then calls InitDetailInfo to
		/// set team and alive.
		/// </summary>
		public void Set(StoryModeBattleDlg.General source)
		{
			generalKind = source.generalKind;

			ap = source.ap; 
			maxHP = HP = source.maxHP;
			statusBonus = source.statusBonus;
			team = source.team;
			index = source.index;
			dlg = source.dlg;

			buff_DecreseAttakDamage = source.buff_DecreseAttakDamage;
			buff_DecreseMagicDamage = source.buff_DecreseMagicDamage;

			magicLevel = source.magicLevel;
		}

		/// <summary>
		/// Routes one magic part by effect kind: speed, stat, CC and immortality kinds become timed
		/// Buffs in their lists; damage and heal kinds apply at once when time is 0 and otherwise
		/// become DoT or HoT Buffs; the three FREE kinds clear whole groups of lists. Instant
		/// results and FREE kinds then remove the icon added for them. Unlisted kinds only show
		/// text.
		/// </summary>
		public void AddMagicEffect(MagicKindInfoTable magicInfo, int magicIndex, int value, int iconID, float attackTimeGap)
		{
			bool needToClearIcon = false;
			switch (magicInfo.typeInfo.effect)
			{
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF_S:
				{
					AddBuff(ref AttackSpeed_Buffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.STRENGTH_BUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_BUFF:
			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_BUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_BUFF:
				{
					AddBuff(ref Etc_Buffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF_S:
				{
					AddBuff(ref AttackSpeed_Debuffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.STRENGTH_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_DEBUFF:
				{
					AddBuff(ref Etc_Debuffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.SILENCE_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.SLEEP_NEXT_ATTACK:
				{
					AddBuff(ref CC_Buffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.SILENCE_MAGIC_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.SLEEP_MAGIC_CONTINUED:
				{
					AddBuff(ref CC_Buff_MagicDebuffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_FALL_CONTINUED:
				{
					// Zero duration deals the damage now as a one-shot magic hit; any other
					// duration becomes a DoT Buff whose value is dealt per tick.
					if (magicInfo.time == 0.0f)
					{
						needToClearIcon = true;
						Hit(value, eDAMAGE_TYPE.MAGIC_ONCE, magicInfo.typeInfo.effect, magicInfo.isRateType);
					}
					else
					{
						AddBuff(ref Damage_Debuffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
					}
				}
				break;

			case MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.HEAL:
				{
					if (magicInfo.time == 0.0f)
					{
						needToClearIcon = true;
						Heal(value, eDAMAGE_TYPE.MAGIC_ONCE, magicInfo.typeInfo.effect, magicInfo.isRateType);
					}
					else
					{
						AddBuff(ref Heal_Buffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
					}
				}
				break;

			case MagicKindInfoTable.eMagicEffect.IMMOTAL_MAGIC:
				{
					AddBuff(ref Immotal_Buffs, magicInfo.isRateType, value, attackTimeGap, magicInfo.time, iconID);
				}
				break;

			case MagicKindInfoTable.eMagicEffect.FREE_BUFF:
				{
					needToClearIcon = true;
					BuffFree();
				}
				break;

			case MagicKindInfoTable.eMagicEffect.FREE_DEBUFFF:
				{
					needToClearIcon = true;
					DebuffFree();
				}
				break;

			case MagicKindInfoTable.eMagicEffect.FREE_CC:
				{
					needToClearIcon = true;
					CCFree();
				}
				break;
			}

			ShowMagicTextEffect(magicInfo, magicIndex, value);

			// Only an icon that was actually added (id 0 or more) is removed.
			if ( needToClearIcon && iconID >= 0)
				RemoveBuffIcon(iconID);
		}

		/// <summary>
		/// Damage and heal kinds return early because Hit and Heal, now or on later ticks, show
		/// their own numbers; other kinds show status text with magicIndex as the floor.
		/// </summary>
		public void ShowMagicTextEffect(MagicKindInfoTable magicInfo, int magicIndex, int value)
		{
			if (null == magicInfo)
				return;

			if (magicInfo.typeInfo.effect == MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED
				|| magicInfo.typeInfo.effect == MagicKindInfoTable.eMagicEffect.DAMAGE_FALL_CONTINUED
				|| magicInfo.typeInfo.effect == MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED
				|| magicInfo.typeInfo.effect == MagicKindInfoTable.eMagicEffect.HEAL
				)
			{
				return;
			}

			MagicKindInfoTable.eMagicEffect type = magicInfo.typeInfo.effect;
			bool isRate = magicInfo.isRateType;
			bool isEnemy = (team == eTeam.BSIDE);

			numericEffect.Init(dlg.m_PL_NumEffectPanel, dlg.DT_NumericOrig, dlg.LB_TextOrig);
			numericEffect.ShowNumeric(numericPosition, textPosition, value, type, isRate, isEnemy, eDAMAGE_TYPE.NONE, magicIndex);
		}

		/// <summary>
		/// Shows the actual HP change passed in, tinted by damage type and by whether this general
		/// is on the B side.
		/// </summary>
		public void ShowDamageTextEffect( bool isRate, MagicKindInfoTable.eMagicEffect magicEffect, eDAMAGE_TYPE damageType, int value)
		{
			bool isEnemy = (team == eTeam.BSIDE);

			numericEffect.Init(dlg.m_PL_NumEffectPanel, dlg.DT_NumericOrig, dlg.LB_TextOrig);
			numericEffect.ShowNumeric(numericPosition, textPosition, value, magicEffect, isRate, isEnemy, damageType, 0);
		}

		/// <summary>
		/// Real-time tick: advances every list and sums the released DoT and HoT ticks into one hit
		/// and one heal; EPSILON guards the truncation to int.
		/// </summary>
		public void UpdateBuff( long currentTick)
		{
			if ( false == alive)
				return;
			
			UpdateBuff(ref Etc_Buffs, currentTick);
			UpdateBuff(ref Etc_Debuffs, currentTick);
			UpdateBuff(ref CC_Buffs, currentTick);
			UpdateBuff(ref CC_Buff_MagicDebuffs, currentTick);
			UpdateBuff(ref AttackSpeed_Buffs, currentTick);
			UpdateBuff(ref AttackSpeed_Debuffs, currentTick);
			UpdateBuff(ref Immotal_Buffs, currentTick);

			float totalDamage = UpdateBuff(ref Damage_Debuffs, currentTick);
			if (totalDamage > 0)
			{
				Hit((int)(totalDamage + EPSILON), eDAMAGE_TYPE.MAGIC_DOT, MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED);
			}
			float totalHeal = UpdateBuff(ref Heal_Buffs, currentTick);
			if (totalHeal > 0)
			{
				Heal((int)(totalHeal + EPSILON), eDAMAGE_TYPE.MAGIC_DOT, MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED);
			}
		}

		/// <summary>
		/// Per-step tick by battle time: ticks still pooled from the previous step are released all
		/// at once, and the new gap's ticks are pooled for the real-time tick to release one per
		/// second.
		/// </summary>
		public void UpdateTurn(float attackTimeGap)
		{
			if (false == alive)
				return;

			UpdateTurn(ref Etc_Buffs, attackTimeGap);
			UpdateTurn(ref Etc_Debuffs, attackTimeGap);
			UpdateTurn(ref CC_Buffs, attackTimeGap);
			UpdateTurn(ref CC_Buff_MagicDebuffs, attackTimeGap);
			UpdateTurn(ref AttackSpeed_Buffs, attackTimeGap);
			UpdateTurn(ref AttackSpeed_Debuffs, attackTimeGap);
			UpdateTurn(ref Immotal_Buffs, attackTimeGap);

			float totalDamage = UpdateTurn(ref Damage_Debuffs, attackTimeGap);
			if (totalDamage > 0)
			{
				Hit((int)(totalDamage + EPSILON), eDAMAGE_TYPE.MAGIC_DOT, MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED);
			}
			float totalHeal = UpdateTurn(ref Heal_Buffs, attackTimeGap);
			if (totalHeal > 0)
			{
				Heal((int)(totalHeal + EPSILON), eDAMAGE_TYPE.MAGIC_DOT, MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED);
			}
		}

		/// <summary>
		/// Pushes every list's next release back by the pause.
		/// </summary>
		public void PauseBuff(long pauseTick)
		{
			if (false == alive)
				return;

			PauseBuff(ref Etc_Buffs, pauseTick);
			PauseBuff(ref Etc_Debuffs, pauseTick);
			PauseBuff(ref CC_Buffs, pauseTick);
			PauseBuff(ref CC_Buff_MagicDebuffs, pauseTick);
			PauseBuff(ref AttackSpeed_Buffs, pauseTick);
			PauseBuff(ref AttackSpeed_Debuffs, pauseTick);
			PauseBuff(ref Immotal_Buffs, pauseTick);
			PauseBuff(ref Damage_Debuffs, pauseTick);
			PauseBuff(ref Heal_Buffs, pauseTick);
		}

		/// <summary>
		/// Clears only the beneficial lists; DebuffFree clears the harmful ones and CCFree the two
		/// CC lists.
		/// </summary>
		private void BuffFree()
		{
			ClearBuffs(ref Immotal_Buffs);
			ClearBuffs(ref Etc_Buffs);
			ClearBuffs(ref Heal_Buffs);
			ClearBuffs(ref AttackSpeed_Buffs);
		}

		private void DebuffFree()
		{
			ClearBuffs(ref Etc_Debuffs);
			ClearBuffs(ref Damage_Debuffs);
			ClearBuffs(ref AttackSpeed_Debuffs);
		}

		private void CCFree()
		{
			ClearBuffs(ref CC_Buffs);
			ClearBuffs(ref CC_Buff_MagicDebuffs);
		}

		/// <summary>
		/// Each valid buff is cleared, which also removes its icon; entries stay in the list as
		/// invalid rather than being removed.
		/// </summary>
		private void ClearBuffs(ref List<Buff> buffs)
		{
			if (null == buffs)
				return;

			if (buffs.Count <= 0)
				return;

			for (int i = buffs.Count - 1; i >= 0; --i)
			{
				if (false == buffs[i].IsValid())
					continue;

				buffs[i].Clear();
			}
		}

		/// <summary>
		/// Sums the value of every valid buff that released a tick on this call, then clears buffs
		/// whose time and pool are both spent; cleared entries stay in the list.
		/// </summary>
		private float UpdateBuff(ref List<Buff> buffs, long currentTick)
		{
			float totalValue = 0.0f;
			if (null == buffs)
				return totalValue;

			if (buffs.Count <= 0)
				return totalValue;

			for (int i = 0; i < buffs.Count; ++i)
			{
				if ( false == buffs[i].IsValid())
					continue;

				bool checkValue = buffs[i].UpdateBuff(currentTick);
				if ( checkValue)
				{
					totalValue += buffs[i].GetValue();
				}

				buffs[i].CheckBuffCondition();
			}

			return totalValue;
		}

		/// <summary>
		/// Sums value times the released tick count for every valid buff, then clears spent ones.
		/// </summary>
		private float UpdateTurn(ref List<Buff> buffs, float attackTimeGap)
		{
			float totalValue = 0.0f;
			if (null == buffs)
				return totalValue;

			if (buffs.Count <= 0)
				return totalValue;

			for (int i = 0; i < buffs.Count; ++i)
			{
				if (false == buffs[i].IsValid())
					continue;

				int dotCount = buffs[i].UpdateBuffTime(attackTimeGap);
				if (dotCount > 0)
				{
					totalValue += buffs[i].GetValue() * dotCount;
				}

				buffs[i].CheckBuffCondition();
			}

			return totalValue;
		}

		private void PauseBuff(ref List<Buff> buffs, long pauseTick)
		{
			if (null == buffs)
				return;

			if (buffs.Count <= 0)
				return;

			for (int i = 0; i < buffs.Count; ++i)
			{
				if (false == buffs[i].IsValid())
					continue;

				buffs[i].PauseBuff(pauseTick);
			}
		}

        /// <summary>
        /// The HP bar and the side's total move by the HP actually lost, which is 0 under
        /// immortality and at most current HP; the floating number shows that same amount.
        /// </summary>
        public void Hit(int damage, eDAMAGE_TYPE damageType, MagicKindInfoTable.eMagicEffect magicEffect, bool isRate = false)
		{
			int addAmmount = ReduceHP(damage, damageType, isRate);
			UpdateHP_ProgressBar( -addAmmount);
			ShowDamageTextEffect(isRate, magicEffect, damageType, addAmmount);
		}

		/// <summary>
		/// Healing is capped at missing HP, so healing a full general shows 0.
		/// </summary>
		public void Heal(int damage, eDAMAGE_TYPE healType, MagicKindInfoTable.eMagicEffect magicEffect, bool isRate = false)
		{
			int addAmmount = IncreseHP(damage, isRate);
			UpdateHP_ProgressBar(addAmmount);
			ShowDamageTextEffect(isRate, magicEffect, healType, addAmmount);
		}

		/// <summary>
		/// Amount the continued CC debuffs take off a magic value: their constants plus their
		/// combined percentage of currentValue.
		/// </summary>
		public float GetMagicDebuffValue(float currentValue)
		{
			return GetBuffValue(ref CC_Buff_MagicDebuffs, currentValue);
		}

		/// <summary>
		/// Rescales the time left on the attack timer from now; 2 s left with rate 0.5 leaves 1 s.
		/// </summary>
		public void UpdateAttackTime( float changeRate)
		{
			long restTick = GetRemainTick(DateTime.Now.Ticks);
			long nextResetTick = (long)((float)restTick * changeRate);

			attackTime = DateTime.Now.Ticks + nextResetTick;
		}

		/// <summary>
		/// Fraction of the current attack interval already passed, 0 while the timer is stopped.
		/// The interval is AP seconds divided by speed in ticks, at least 1 tick; elapsed is
		/// interval minus remaining, at least 1 tick, and the ratio is capped at 1. Example: AP 4
		/// at speed 2 is 20,000,000 ticks; with 5,000,000 left the ratio is 0.75.
		/// </summary>
		public float GetPassedAttackTimeRatio(float fastValue, long currentTick)
		{
			if ( false == initAttakTime)
				return 0.0f;

			float fastRate = 1.0f / fastValue;
			long totalTick = (long)Mathf.Max(1.0f, GetAPTick() * fastRate);

			long remainTick = GetRemainTick(currentTick);
			long elapsedTick = (long)Mathf.Max(1.0f, totalTick - remainTick);
			

			float measure = (float)elapsedTick / (float)totalTick;

			return Mathf.Min( 1.0f, measure);
		}

		/// <summary>
		/// Dead generals keep their deadline; only live ones are pushed back.
		/// </summary>
		public void PauseAttackTime(long pauseTick)
		{
			if (false == alive)
				return;

			attackTime += pauseTick;
		}

		/// <summary>
		/// AP seconds in ticks at 10,000,000 per second, using the buffed AP.
		/// </summary>
		private long GetAPTick()
		{
			return (long)(AP * 10000000.0f);
		}

		private long GetRemainTick(long currentTick)
		{
			return (long)Mathf.Max(0.0f, attackTime - currentTick);
		}

		/// <summary>
		/// Redraws this general's bar from HP / MaxHP and moves its side's total by addAmount,
		/// negative for damage, picking the side by data index.
		/// </summary>
		private void UpdateHP_ProgressBar( int addAmount)
		{
			float value = (float)HP / (float)MaxHP;

			dlg.SetGeneralHP(index, value);
			//ASIDE
			if (index < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM)
			{
				dlg.ASideTotalHPCurrent += addAmount;
				float total = (float)dlg.ASideTotalHPCurrent / (float)dlg.ASideTotalHPMax;
				dlg.SetTotalHP(dlg.ASideBattleControls, total);
			}
			else	//BSIDE
			{
				dlg.BSideTotalHPCurrent += addAmount;
				float total = (float)dlg.BSideTotalHPCurrent / (float)dlg.BSideTotalHPMax;
				dlg.SetTotalHP(dlg.BSideBattleControls, total);
			}
		}

		/// <summary>
		/// The Buff is created with the gap to the next step, so ticks for that stretch are counted
		/// at once (see Buff.SetTimeInfos); it calls RemoveBuffIcon when cleared.
		/// </summary>
		private void AddBuff(ref List<Buff> buffs, bool isRateType, float value, float attackTimeGap, float buffTime, int iconID)
		{
			if (null == buffs)
				return;
			Buff newBuff = new Buff();

			newBuff.SetBuff(attackTimeGap, buffTime, isRateType, value, iconID, RemoveBuffIcon);
			buffs.Add(newBuff);
		}


		/// <summary>
		/// Passes this general's data index; the dialog maps it to the slot whose ring holds the
		/// icon.
		/// </summary>
		private void RemoveBuffIcon(int iconID)
		{
			if (null == dlg)
				return;

			dlg.RemoveBuffIcon(index, iconID);
		}

		/// <summary>
		/// Any valid immortality buff cancels the damage before the hit animation and the death
		/// check. A rate amount is a percentage of MaxHP: 15 with MaxHP 2000 is 300. Reductions
		/// apply next, then the result is capped at current HP; reaching 0 fires the death callback
		/// with this general's data index.
		/// </summary>
		private int ReduceHP(int amount, eDAMAGE_TYPE damageType, bool isRate)
		{
			for (int i = 0; i < Immotal_Buffs.Count; ++i)
			{
				if (Immotal_Buffs[i].IsValid())
				{
					return 0;
				}
			}

			if (true == isRate)
			{
				float currentAmount = (float)amount * 0.01f;
				currentAmount *= (float)MaxHP;
				amount = (int)(currentAmount + EPSILON);
			}

			// The reduced amount is at least 1, so only immortality or an already empty HP
			// produces a zero hit.
			amount = GetDamageAfterApplyBuff(amount, damageType);
			amount = Math.Min(HP, amount);
			Debug.Log(string.Format("{0} 장수가 {1}의 피해 (MAX: {2}, CURRENT: {3}, NEXT {4})", index, amount, MaxHP, hp, hp-amount));
			HP -= amount;
			dlg.PlayGeneralAni(-1, index, StoryModeEffectManager.eAniType.HIT);
			if (HP <= 0)
			{
				Debug.Log(string.Format("{0} 장수가 사망", index));
				if (null != onGenenralDead)
					onGenenralDead(index);
			}

			return amount;
		}

		/// <summary>
		/// Rate heals are a percentage of MaxHP like rate damage; no reductions apply.
		/// </summary>
		private int IncreseHP(int amount, bool isRate)
		{ 
			if (true == isRate)
			{
				float currentAmount = (float)amount * 0.01f;
				currentAmount *= (float)MaxHP;
				amount = (int)(currentAmount + EPSILON);
			}

			amount = Math.Min(MaxHP - HP, amount);
			HP += amount;

			return amount;
		}

		/// <summary>
		/// Takes off the reduction for the damage type, truncating the removed part, and floors the
		/// result at 1. Example: 50 with attack reduction 0.25 loses 12, leaving 38.
		/// </summary>
		private int GetDamageAfterApplyBuff(int amount, eDAMAGE_TYPE damageType)
		{
			if (damageType == eDAMAGE_TYPE.ATTACK)
			{
				amount -= (int)(amount * buff_DecreseAttakDamage);
			}
			else if (damageType == eDAMAGE_TYPE.MAGIC_ONCE || damageType == eDAMAGE_TYPE.MAGIC_DOT)
			{
				amount -= (int)(amount * buff_DecreseMagicDamage);
			}

			if (amount <= 0)
				amount = 1;

			return amount;
		}

		/// <summary>
		/// Constant values add up; percentage values stack on what remains, so 20% and 50% combine
		/// to 0.2 + 0.8 * 0.5 = 0.6. Returns the constants plus the combined share of currentValue;
		/// with no percentage buff the share is 0.
		/// </summary>
		private float GetBuffValue(ref List<Buff> buff, float currentValue)
		{
			if (null == buff)
				return 0.0f;

			float totalConstnatValue = 0.0f;
			float totalRateValue = 0.0f;
			bool hasRateEffect = false;

			for (int i = 0; i < buff.Count; ++i)
			{
				if ( false == buff[i].IsValid())
					continue;

				if (buff[i].IsRateType())
				{
					hasRateEffect = true;
					totalRateValue += (1.0f - totalRateValue) * (buff[i].GetValue() * 0.01f);
				}
				else
				{
					totalConstnatValue += buff[i].GetValue();
				}
			}

			float addValue = 0.0f;
			if (hasRateEffect)
			{
				addValue = totalRateValue * currentValue;
			}

			return totalConstnatValue + addValue;
		}
	}
	/// <summary>
	/// One timed effect. remainTime is its battle time left, elapsedTime the part of a second not
	/// yet turned into a tick, and dotPool the ticks earned but not released. Ticks are released
	/// one per real second by UpdateBuff, and whatever remains by UpdateBuffTime at the next step;
	/// Clear runs the icon callback and invalidates the buff.
	/// </summary>
	private class Buff
	{
		bool valid = false;
		long nextActiveTick = 0;
		float value = 0;
		System.Action<int> callOnClear;
		int iconID = -1;
		
		public float remainTime;
		public float elapsedTime;
		public int dotPool;
		public bool isRateType = false;

		public Buff()
		{
		}

		/// <summary>
		/// Consumes attackTimeGap of the duration at once. Example: buffTime 5 and gap 2.5 leave
		/// remainTime 2.5 and pool 2 ticks, carrying 0.5; the first real-time release is one second
		/// away.
		/// </summary>
		public void SetBuff( float _attackTimeGap, float _buffTime, bool _isRateType, float _value, int _iconID, System.Action<int> _callOnClear)
		{
			valid = true;

			remainTime = _buffTime;
			isRateType = _isRateType;
			value = _value;
			iconID = _iconID;
			elapsedTime = 0.0f;
			callOnClear = _callOnClear;
			dotPool = SetTimeInfos(_attackTimeGap);
			nextActiveTick = Plugin_Common.LossSecond_To_Ticks(1);
		}

		public bool IsValid()
		{
			return valid;
		}
		public void SetInvalid()
		{
			Clear();
		}

		/// <summary>
		/// Uses at most remainTime of the gap, adds it to elapsedTime and turns its whole seconds
		/// into ticks. Example: remainTime 1.7, elapsed 0.5, gap 3: the gap is cut to 1.7,
		/// remainTime becomes 0, elapsed 2.2, returning 2 and keeping 0.2.
		/// </summary>
		private int SetTimeInfos(float attackTimeGap)
		{
			if (attackTimeGap > remainTime)
			{
				attackTimeGap = remainTime;
			}
			remainTime -= attackTimeGap;

			elapsedTime += attackTimeGap;

			int potentialDotCount = (int)(elapsedTime + EPSILON);
			if (potentialDotCount > 0)
			{
				elapsedTime -= potentialDotCount;
			}

			return potentialDotCount;
		}

		/// <summary>
		/// Returns the ticks pooled at the previous step and pools the new gap's ticks. Once
		/// remainTime is spent the pool is emptied without adding more, so CheckBuffCondition can
		/// clear the buff.
		/// </summary>
		public int UpdateBuffTime(float attackTimeGap)
		{
			if (false == valid)
				return 0;

			int refDotCount = dotPool;
			if (remainTime <= 0.0f)
			{
				dotPool = 0;
				return refDotCount;
			}
			
			int potentialDotCount = SetTimeInfos(attackTimeGap);
			dotPool = potentialDotCount;

			nextActiveTick = Plugin_Common.LossSecond_To_Ticks( 1 );

			return refDotCount;
		}

		/// <summary>
		/// When the one-second deadline passes, the next one is set one second out minus the
		/// overshoot, keeping releases on a one-second grid, and one pooled tick is released if any
		/// remain.
		/// </summary>
		public bool UpdateBuff(long currentTick)
		{
			if (false == valid)
				return false;

			if (false == Plugin_Common.Is_End_Time(nextActiveTick))
				return false;

			long delta = currentTick - nextActiveTick;
			nextActiveTick = Plugin_Common.LossSecond_To_Ticks(1);
			nextActiveTick -= delta;
		

			//below only called each second
			if (dotPool <= 0)
				return false;

			--dotPool;

			return true;
		}

		public void PauseBuff(long pauseTick)
		{
			if (false == valid)
				return;

			nextActiveTick += pauseTick;
		}

		/// <summary>
		/// Ends the buff only when both its duration and its pool are spent.
		/// </summary>
		public void CheckBuffCondition()
		{
			if (remainTime <= 0.0f && dotPool <= 0)
			{
				Clear();
			}
		}

		public float GetValue()
		{
			return value;
		}
		public void SetValue(float _value)
		{
			value = _value;
			if (value <= 0)
			{
				Clear();
			}
		}

		public bool IsRateType()
		{
			return isRateType;
		}
		/// <summary>
		/// Removes the icon only when one was assigned, then resets every field so IsValid is
		/// false.
		/// </summary>
		public void Clear()
		{
			if ( iconID >=0 && null != callOnClear)
			{
				callOnClear(iconID);
			}

			valid = false;
			nextActiveTick = 0;
			value = 0.0f;
			elapsedTime = 0.0f;
			remainTime = 0.0f;
			dotPool = 0;
		}
	}

	#region Buff Icon
	/// <summary>
	/// A ring of icon slots for one general: the head has id 0, each appended node the next id, and
	/// the tail points back to the head. InsertTexture lights the first unlit slot from the head;
	/// when all are lit, packages rotate one step toward the head and the oldest is reused at the
	/// tail. RemoveBuffIcon unlights a slot and rotates later packages forward so lit icons stay at
	/// the front.
	/// </summary>
	class BuffIconNode
	{
		/// <summary>
		/// Widget, id and lit flag travel together when MoveForward shifts packages, so a Buff's
		/// stored id keeps finding its own icon.
		/// </summary>
		struct BuffIconPackage
		{
			public UITexture buffIcon;
			public int id;
			public bool isOn;

			public void Set(BuffIconPackage package)
			{
				buffIcon = package.buffIcon;
				id = package.id;
				isOn = package.isOn;
			}
		}
		BuffIconPackage package = new BuffIconPackage();

		bool isTail = false;
		BuffIconNode nextNode;

		public BuffIconNode()
		{
		}

		public void HeadInit(UITexture _buffIcon)
		{
			package.buffIcon = _buffIcon;
			package.isOn = false;
			package.id = 0;
		}

		/// <summary>
		/// Walks to the node whose next is null or the head and appends a slot after it; the new
		/// node takes the previous node's id + 1 and closes the ring. Null textures are skipped, so
		/// ids stay consecutive over the widgets that exist.
		/// </summary>
		public void InsertNode(UITexture _nextNodeDT, BuffIconNode head)
		{
			if (null == _nextNodeDT)
				return;

			if (null == nextNode || nextNode == head)
			{
				BuffIconNode newNode = new BuffIconNode();
				newNode.HeadInit(_nextNodeDT);
				newNode.isTail = true;
				newNode.nextNode = head;
				newNode.package.id = package.id + 1;
				nextNode = newNode;
				isTail = false;
			}
			else
			{
				nextNode.InsertNode(_nextNodeDT, head);
			}
		}

		/// <summary>
		/// Returns the lit slot's id, or -1 for a null loader or a reached slot without a widget.
		/// </summary>
		public int InsertTexture(UIBaseInfoLoder buffLoader)
		{
			if (null == buffLoader)
				return -1;

			// The tail is reached lit only when every earlier slot was lit, since lit non-tail
			// slots pass the call on.
			if (true == package.isOn && true == isTail)
			{
				nextNode.MoveForward(null);
				if (null != package.buffIcon)
				{
					package.buffIcon.gameObject.SetActive(true);
					package.isOn = true;
				}
				return package.id;
			}

			if (true == package.isOn && null != nextNode)
			{
				return nextNode.InsertTexture(buffLoader);
			}

			if (false == package.isOn && null != package.buffIcon)
			{
				package.buffIcon.gameObject.SetActive(true);
				package.isOn = true;
				return package.id;
			}

			return -1;
		}

		/// <summary>
		/// Recurses to the tail first, then each node takes its successor's original package and
		/// moves that widget to its own x, so widgets shift one slot toward the head while slot
		/// positions stay fixed. The tail takes deliveryToTail's package when given (the removed
		/// icon), otherwise the head's old one.
		/// </summary>
		public void MoveForward(BuffIconNode deliveryToTail)
		{
			if (null == nextNode || null == package.buffIcon)
				return;

			BuffIconPackage nextPackage = new BuffIconPackage();
			nextPackage.Set(nextNode.package);
			float controlX = package.buffIcon.transform.position.x;

			if (isTail)
			{
				if (null != deliveryToTail)
				{
					package.Set(deliveryToTail.package);
					SetPosX(controlX);
					return;
				}
			}
			else
			{
				nextNode.MoveForward(deliveryToTail);
			}

			package.Set(nextPackage);
			SetPosX(controlX);
		}

		private void SetPosX( float newXPos)
		{
			Vector3 tempPosition = package.buffIcon.transform.position;
			tempPosition.x = newXPos;
			package.buffIcon.transform.position = tempPosition;
		}


		/// <summary>
		/// Walks the ring from the head until the id matches, stopping at the tail; after
		/// unlighting the match it shifts later slots forward when the next one is lit.
		/// </summary>
		public void RemoveBuffIcon(int id)
		{
			if (null == package.buffIcon || null == nextNode)
				return;

			if (package.id != id && false == isTail)
			{
				nextNode.RemoveBuffIcon(id);
			}
			else if (package.id == id)
			{
				package.buffIcon.gameObject.SetActive(false);
				package.isOn = false;

				if (false == isTail && nextNode.package.isOn)
				{
					MoveForward(this);
				}
			}
		}
	}
	#endregion

	#region GeneralTextEffect
	/// <summary>
	/// Pools floating texts per text type: an idle line is reused, otherwise a new one is cloned
	/// from the template. The effect kind chooses the format: a plain number, a localised text, or
	/// text followed by the number, with % for rate values.
	/// </summary>
	class GeneralTextEffect
	{
		enum eTextEffectFormat
		{
			TEXT = 0,
			NUMERIC,
			TEXT_N_NUMERIC,
		}
		/// <summary>
		/// Pairs one cloned line with the mover that animates it.
		/// </summary>
		class TextLineSet
		{
			public MovableText line;
			public EffectMover mover;
			public MovableText.eTextType type;

			public void Init(UIPanel effectPanel, UIWidget controlOrig, MovableText.eTextType textType)
			{
				type = textType;
				if (type == MovableText.eTextType.NUMERIC)
				{
					line = new NumericLine();
				}
				else
				{
					line = new TextLine();
				}

				line.Init(effectPanel, controlOrig);
				mover = new EffectMover();
				mover.Init();
				mover.SetTarget(line);
			}

			public void ShowNumeric(Vector3 startPosition, string text, MagicKindInfoTable.eMagicEffect type, bool isEnemy, StoryModeBattleDlg.eDAMAGE_TYPE damageType)
			{
				if (null == line || null == mover)
					return;

				line.SetText(text, type, isEnemy, damageType);
				mover.MoveStart(startPosition, type, damageType);
			}

			/// <summary>
			/// Idle means the mover finished its last motion and hid the line.
			/// </summary>
			public bool IsLazy()
			{
				if (null == mover)
					return false;

				return !mover.OnActive;
			}
		}

		UIWidget dtOrig;
		UIWidget lbOrig;
		UIPanel plEffectMain;
		

		Dictionary<MovableText.eTextType, List<TextLineSet>> textListSets = new Dictionary<MovableText.eTextType, List<TextLineSet>>();

		public GeneralTextEffect()
		{

		}

		public void Init(UIPanel _effectPanel, UIWidget _dtOrig, UIWidget _lbOrig)
		{
			plEffectMain = _effectPanel;
			dtOrig = _dtOrig;
			lbOrig = _lbOrig;
		}
		/// <summary>
		/// Numbers appear at numericPosition and texts at textPosition lowered by 0.2, both
		/// flattened to z 0. Example: a rate STRENGTH_BUFF of 10 shows the stat text, "+", then "10
		/// %".
		/// </summary>
		public void ShowNumeric(Vector3 numericPosition, Vector3 textPosition, int number, MagicKindInfoTable.eMagicEffect type, bool isRate, bool isEnemy, StoryModeBattleDlg.eDAMAGE_TYPE damageType = StoryModeBattleDlg.eDAMAGE_TYPE.ATTACK, int floor = 0)
		{
			if (null == dtOrig)
			{
				TsLog.LogError("삼국연의: DrawTexture is null");
				return;
			}

			eTextEffectFormat typeFormat = GetTextEffectFormat(type);

			numericPosition.z = 0;
			textPosition.z = 0;

			// The text sits slightly below the number position recorded for this general.
			textPosition.y -= 0.2f;
			switch (typeFormat)
			{
			case eTextEffectFormat.NUMERIC:
				{
					TextLineSet currnet = GetLazyLineSet(plEffectMain, dtOrig, MovableText.eTextType.NUMERIC);
					currnet.ShowNumeric(numericPosition, number.ToString(), type, isEnemy, damageType);
				}
				break;

			case eTextEffectFormat.TEXT:
				{
					string orig = GetMagicText(type);
					string totalString = string.Empty;
					int reduceSize = 0;
					if (isRate)
					{
						totalString = string.Format("{0} %", orig);
						reduceSize = 1;
					}
					else
					{
						totalString = orig;
					}

					float width = TextLine.TEXT_WIDTH * (totalString.Length - reduceSize);
					TextLineSet currnet = GetLazyLineSet(plEffectMain, lbOrig, MovableText.eTextType.TEXT);
					currnet.ShowNumeric(textPosition, totalString, type, isEnemy, damageType);
				}
				break;

			case eTextEffectFormat.TEXT_N_NUMERIC:
				{
					string orig = GetMagicText(type);
					string totalString = string.Empty;
					int reduceSize = 0;
					if (isRate)
					{
						totalString = string.Format("{0} {1} %", orig, number.ToString());
						reduceSize = 2;
					}
					else
					{
						totalString = string.Format("{0} {1}", orig, number.ToString());
						reduceSize = 1;
					}

					float width = TextLine.TEXT_WIDTH * (totalString.Length - reduceSize);
					TextLineSet currnet = GetLazyLineSet(plEffectMain, lbOrig, MovableText.eTextType.TEXT);
					currnet.ShowNumeric(textPosition, totalString, type, isEnemy, damageType);
				}
				break;
			}
		}

		/// <summary>
		/// Creates the list for a type on first use, returns the first idle line, and otherwise
		/// clones and adds a new one, so the pool grows to the largest number shown at once.
		/// </summary>
		private TextLineSet GetLazyLineSet(UIPanel effectPanel, UIWidget controlOrig, MovableText.eTextType textType)
		{
			TextLineSet found = null;

			if (false == textListSets.ContainsKey(textType))
			{
				textListSets[textType] = new List<TextLineSet>();
			}
			List<TextLineSet> lineList = textListSets[textType] as List<TextLineSet>;

			for (int i = 0; i < lineList.Count; ++i)
			{
				if (lineList[i].IsLazy())
				{
					found = lineList[i];
					break;
				}
			}

			if (null == found)
			{
				TextLineSet newLine = new TextLineSet();
				newLine.Init(effectPanel, controlOrig, textType);
				lineList.Add(newLine);
				found = newLine;
			}

			return found;
		}

		/// <summary>
		/// Unlisted kinds fall back to a plain number.
		/// </summary>
		private eTextEffectFormat GetTextEffectFormat(MagicKindInfoTable.eMagicEffect type)
		{
			switch (type)
			{
			case MagicKindInfoTable.eMagicEffect.DAMAGE:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_FALL_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.HEAL:
			case MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED:
				return eTextEffectFormat.NUMERIC;

			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_BUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF_S:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF_S:
			case MagicKindInfoTable.eMagicEffect.STRENGTH_BUFF:
			case MagicKindInfoTable.eMagicEffect.STRENGTH_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_BUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_BUFF:
			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.SILENCE_MAGIC_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.SLEEP_MAGIC_CONTINUED:
				return eTextEffectFormat.TEXT_N_NUMERIC;

			case MagicKindInfoTable.eMagicEffect.SILENCE_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.SLEEP_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.FREE_BUFF:
			case MagicKindInfoTable.eMagicEffect.FREE_DEBUFFF:
			case MagicKindInfoTable.eMagicEffect.FREE_CC:
			case MagicKindInfoTable.eMagicEffect.IMMOTAL_MAGIC:
				return eTextEffectFormat.TEXT;

			default:
				return eTextEffectFormat.NUMERIC;
			}
		}

		/// <summary>
		/// Looks up the localised text for the kind; damage and heal kinds give an empty text.
		/// </summary>
		private string GetMagicText( MagicKindInfoTable.eMagicEffect type)
		{
			string orig = string.Empty;
			switch (type)
			{
			case MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED:
				orig = string.Empty;
				break;

			case MagicKindInfoTable.eMagicEffect.STRENGTH_BUFF:
			case MagicKindInfoTable.eMagicEffect.STRENGTH_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_BUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_DEBUFF:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("194");
				break;

			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_BUFF:
			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_BUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_DEBUFF:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("195");
				break;

			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF_S:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF_S:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1403");
				break;

			case MagicKindInfoTable.eMagicEffect.SILENCE_NEXT_ATTACK:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1405");
				break;

			case MagicKindInfoTable.eMagicEffect.SILENCE_MAGIC_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.SLEEP_MAGIC_CONTINUED:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("2291");
				break;

			case MagicKindInfoTable.eMagicEffect.SLEEP_NEXT_ATTACK:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1404");
				break;

			case MagicKindInfoTable.eMagicEffect.FREE_BUFF:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1408");
				break;

			case MagicKindInfoTable.eMagicEffect.FREE_DEBUFFF:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1409");
				break;

			case MagicKindInfoTable.eMagicEffect.FREE_CC:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1406");
				break;

			case MagicKindInfoTable.eMagicEffect.IMMOTAL_MAGIC:
				orig = NrTSingleton<TableText>.Instance.GetTextByInterface("1407");
				break;

			default:
				orig = string.Empty;
				break;
			}

			// Uses the enum name: DEBUFF kinds get " -", other BUFF kinds " +", and FREE kinds no
			// sign.
			if (type.ToString().Contains("BUFF") && !type.ToString().Contains("FREE"))
			{
				if (type.ToString().Contains("DEBUFF"))
				{
					orig = string.Format("{0} -", orig);
				}
				else
				{
					orig = string.Format("{0} +", orig);
				}
			}

			return orig;
		}
	}

	/// <summary>
	/// Label line cloned from the template on the first SetText and prefixed with a colour code
	/// from CTextParser; its font size is TEXT_WIDTH.
	/// </summary>
	class TextLine : MovableText
	{
		public static readonly float TEXT_WIDTH = 42;
		UILabel lb;

		public override void Init(UIPanel effectPanel, UIWidget orig)
		{
			base.Init(effectPanel, orig);
		}

		public override void SetText(string text, MagicKindInfoTable.eMagicEffect type, bool isEnemy = false, StoryModeBattleDlg.eDAMAGE_TYPE damageType = StoryModeBattleDlg.eDAMAGE_TYPE.ATTACK)
		{
			if (null == lb)
			{
				lb = (UILabel)base.CloneControl(Vector3.zero);
			}

			string colorString = GetColor(type, isEnemy, damageType);
			text = string.Format("{0}{1}", colorString, text);


			lb.fontSize = (int)TEXT_WIDTH;
			lb.text = text;
		}

		/// <summary>
		/// DAMAGE kinds choose by damage type, and a plain attack hit gets a colour only on a
		/// B-side general; unlisted kinds get no colour prefix.
		/// </summary>
		private string GetColor(MagicKindInfoTable.eMagicEffect type, bool isEnemy, StoryModeBattleDlg.eDAMAGE_TYPE damageType)
		{
			switch (type)
			{
			case MagicKindInfoTable.eMagicEffect.DAMAGE:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED:
				if (damageType == StoryModeBattleDlg.eDAMAGE_TYPE.MAGIC_DOT)
				{
					return NrTSingleton<CTextParser>.Instance.GetTextColor("1114");
				}
				else if (damageType == StoryModeBattleDlg.eDAMAGE_TYPE.MAGIC_ONCE)
				{
					return NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
				}
				else
				{
					if (isEnemy)
					{
						return NrTSingleton<CTextParser>.Instance.GetTextColor("1108");
					}
				}
				break;

			case MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1304");

			case MagicKindInfoTable.eMagicEffect.STRENGTH_BUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_BUFF:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1108");

			case MagicKindInfoTable.eMagicEffect.STRENGTH_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_DEBUFF:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1114");

			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_BUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_BUFF:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1301");

			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_DEBUFF:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1114");

			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF_S:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1108");

			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF_S:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1114");

			case MagicKindInfoTable.eMagicEffect.SILENCE_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.SLEEP_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.SILENCE_MAGIC_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.SLEEP_MAGIC_CONTINUED:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1114");

			case MagicKindInfoTable.eMagicEffect.FREE_BUFF:
			case MagicKindInfoTable.eMagicEffect.FREE_DEBUFFF:
			case MagicKindInfoTable.eMagicEffect.FREE_CC:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1304");

			case MagicKindInfoTable.eMagicEffect.IMMOTAL_MAGIC:
				return NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
			}

			return string.Empty;
		}
	}
	/// <summary>
	/// Draws a number as one widget per digit, each showing an RNum texture and tinted through a
	/// hue-shift shader.
	/// </summary>
	class NumericLine : MovableText
	{
		enum eColor
		{
			WHITE = 0,
			RED,
			GREEN,
			PURPLE,
			YELLOW,
			BLUE
		}
		/// <summary>
		/// Hues in degrees; SetColor divides them by 360 for the shader.
		/// </summary>
		static readonly float HUE_RED = 0;
		static readonly float HUE_GREEN = 128;
		static readonly float HUE_PURPLE = 288;
		static readonly float HUE_YELLOW = 44f;
		static readonly float HUE_BLUE = 212.4f;


		/// <summary>
		/// Texture name per digit, such as RNum7.
		/// </summary>
		static readonly string STYLE_FONT = "RNum{0}";
		List<UIWidget> numbers = new List<UIWidget>();

		public override void Init(UIPanel effectPanel, UIWidget orig)
		{
			base.Init(effectPanel, orig);
			numbers.Clear();
		}

		/// <summary>
		/// Non-numeric text logs and draws 0. Widgets are added or hidden to match the digit count,
		/// the line width becomes digits times the template width, then digit textures and tint are
		/// applied.
		/// </summary>
		public override void SetText(string text, MagicKindInfoTable.eMagicEffect type, bool isEnemy = false, StoryModeBattleDlg.eDAMAGE_TYPE damageType = StoryModeBattleDlg.eDAMAGE_TYPE.ATTACK)
		{
			int number = 0;
			try
			{
				number = int.Parse(text);
			}
			catch (Exception e)
			{
				TsLog.Log("TextEffct: " + e);
			}

			eColor color = GetColor(type, isEnemy, damageType);

			int cipher = GetCipher(number);
			SetNumberCount(cipher);
			SetSize(cipher);
			SetNumberStyle(color, number);
			SetColor(color);
		}

		private int GetCipher(int number)
		{
			return number.ToString().Length;
		}

		private eColor GetColor(MagicKindInfoTable.eMagicEffect type, bool isEnemy, StoryModeBattleDlg.eDAMAGE_TYPE damageType)
		{
			switch(type)
			{
			case MagicKindInfoTable.eMagicEffect.DAMAGE:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED:
				if (damageType == StoryModeBattleDlg.eDAMAGE_TYPE.MAGIC_DOT)
				{
					return eColor.PURPLE;
				}
				else if (damageType == StoryModeBattleDlg.eDAMAGE_TYPE.MAGIC_ONCE)
				{
					return eColor.YELLOW;
				}
				else
				{
					if (isEnemy)
					{
						return eColor.RED;
					}
				}
				break;

			case MagicKindInfoTable.eMagicEffect.HEAL:
			case MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED:
				return eColor.GREEN;

			case MagicKindInfoTable.eMagicEffect.STRENGTH_BUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_BUFF:
				return eColor.RED;

			case MagicKindInfoTable.eMagicEffect.STRENGTH_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.INTEL_DEBUFF:
				return eColor.PURPLE;

			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_BUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_BUFF:
				return eColor.BLUE;

			case MagicKindInfoTable.eMagicEffect.LEADERSHIP_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.CRITICAL_CHANCE_DEBUFF:
				return eColor.PURPLE;

			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_BUFF_S:
				return eColor.RED;

			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF:
			case MagicKindInfoTable.eMagicEffect.STAMINA_SPEED_DEBUFF_S:
				return eColor.PURPLE;

			case MagicKindInfoTable.eMagicEffect.SILENCE_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.SLEEP_NEXT_ATTACK:
			case MagicKindInfoTable.eMagicEffect.SILENCE_MAGIC_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.SLEEP_MAGIC_CONTINUED:
				return eColor.PURPLE;

			case MagicKindInfoTable.eMagicEffect.FREE_BUFF:
			case MagicKindInfoTable.eMagicEffect.FREE_DEBUFFF:
			case MagicKindInfoTable.eMagicEffect.FREE_CC:
				return eColor.GREEN;

			case MagicKindInfoTable.eMagicEffect.IMMOTAL_MAGIC:
				return eColor.YELLOW;
			}

			return eColor.WHITE;
		}

		/// <summary>
		/// WHITE removes saturation; other colours keep it and shift the hue, GREEN for example by
		/// 128 / 360, about 0.356.
		/// </summary>
		private void SetColor(eColor color)
		{
			float shiftHue = 0;
			float shiftSaturation = 1.0f;
			switch (color)
			{
			case eColor.WHITE:
				shiftSaturation = 0;
				break;

			case eColor.RED:
				shiftHue = HUE_RED;
				break;

			case eColor.GREEN:
				shiftHue = HUE_GREEN;
				break;

			case eColor.PURPLE:
				shiftHue = HUE_PURPLE;
				break;

			case eColor.YELLOW:
				shiftHue = HUE_YELLOW;
				break;

			case eColor.BLUE:
				shiftHue = HUE_BLUE;
				break;
			}

			shiftHue /= 360.0f;

			for (int i = 0; i < numbers.Count; ++i)
			{
				SetShaderFloat(numbers[i], shiftHue, "_HueShift");
				SetShaderFloat(numbers[i], shiftSaturation, "_SaturationShift");
			}
		}
		/// <summary>
		/// Negative values are ignored; a widget without a material gets a new TKUI_Hue material
		/// first.
		/// </summary>
		private void SetShaderFloat(UIWidget targetObject, float value, string propertyName)
		{
			if (null == targetObject || value < 0)
				return;
			if (null == targetObject.material)
			{
				targetObject.material = new Material(Shader.Find("TKMobile/TKUI_Hue"));
			}

			targetObject.material.SetFloat(propertyName, value);
		}
		/// <summary>
		/// Clones the missing digit widgets at x = count * template width, hides those beyond the
		/// digit count and shows the first cipher widgets. A failed clone stops adding and skips
		/// the show step.
		/// </summary>
		private void SetNumberCount(int cipher)
		{
			if (numbers.Count < cipher)
			{
				int needSlotGap = cipher - numbers.Count;
				for (int i = 0; i < needSlotGap; ++i)
				{
					UIWidget next = CloneControl(GetNextLocalPosition());
					if (null == next)
					{
						Debug.LogError("삼국연의: 숫자 복사 실패");
						return;
					}
					numbers.Add(next);
				}
			}
			else if (numbers.Count > cipher)
			{
				ShowNumber(cipher, numbers.Count - 1, false);
			}

			ShowNumber(0, cipher - 1, true);
		}

		private void SetSize(int cipher)
		{
			if (null == IUI_Orig)
				return;

			float xSize = (float)IUI_Orig.width;
			Width = xSize * cipher;
		}

		/// <summary>
		/// Digit i of the decimal string goes to widget i from the left, so 305 uses RNum3, RNum0
		/// and RNum5.
		/// </summary>
		private void SetNumberStyle(eColor color, int number)
		{
			string temp = number.ToString();
			if (temp.Length > numbers.Count)
			{
				TsLog.LogError("삼국연의: 자릿수와 레벨의 수가 일치하지 않습니다.");
				return;
			}

			for (int i = 0; i < temp.Length; ++i)
			{
				string numberReformatted = temp.Substring(i, 1);
				string numberStyle = string.Format(STYLE_FONT, numberReformatted);

				numbers[i].mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(numberStyle);
				if (null == numbers[i].material )
				{
					numbers[i].material = new Material(Shader.Find("TKMobile/TKUI_Hue"));
				}
			}

		}

		/// <summary>
		/// Inclusive range; an end below the start does nothing.
		/// </summary>
		private void ShowNumber(int startIndex, int endIndex, bool show)
		{
			for (int i = startIndex; i <= endIndex; ++i)
				numbers[i].gameObject.SetActive(show);
		}

		/// <summary>
		/// The next digit's x is the current digit count times the template width.
		/// </summary>
		private Vector3 GetNextLocalPosition()
		{
			if (null == IUI_Orig)
				return Vector3.zero;

			int numbersCount = numbers.Count;
			float xSize = (float)IUI_Orig.width;
			float nextPosX = numbersCount * xSize;
			Vector3 nextPos = Vector3.zero;
			nextPos.x = nextPosX;

			return nextPos;
		}
	}
	#endregion GeneralTextEffect

	/// <summary>
	/// Runs the motion of one floating line; OnActive is true from MoveStart until the final effect
	/// calls OnMoveEnd, which hides the line so GetLazyLineSet can reuse it.
	/// </summary>
	class EffectMover
	{
		MovableText target;
		bool onActive = false;

		public bool OnActive { get { return onActive; } }

		public EffectMover()
		{ 
			
		}

		public void Init()
		{
			onActive = false;
			target = null;
		}

		public void SetTarget(MovableText _target)
		{
			target = _target;
		}

		private void OnMoveEnd()
		{
			if (null == target)
				return;

			onActive = false;
			target._Transform.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows the line at the start position with unit scale and full alpha on every child
		/// material, undoing the previous motion.
		/// </summary>
		private void TargetInit(Vector3 _startPosition)
		{
			target._Transform.gameObject.SetActive(true);
			target._Transform.position = _startPosition;
			target._Transform.localScale = Vector3.one;
			target.StartPosition = _startPosition;
			UIWidget[] controlsArray = target._Transform.gameObject.GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < controlsArray.Length; ++i)
			{
				if (null == controlsArray[i].material)
					continue;

				controlsArray[i].material.SetFloat("_Alpha", 1.0f);
			}
		}


		/// <summary>
		/// Rebuilds the line's effects: a centring one plus a motion chosen by kind. One-shot magic
		/// numbers bounce, DoT ticks move up, attack hits bounce then move up, and status texts
		/// fade out while moving up. Only the last effect added gets OnMoveEnd, so it alone decides
		/// when the line is free again.
		/// </summary>
		public void MoveStart(Vector3 _startPosition, MagicKindInfoTable.eMagicEffect type, StoryModeBattleDlg.eDAMAGE_TYPE damageType)
		{
			if (null == target || null == target._Transform)
				return;

			onActive = true;
			TargetInit(_startPosition);

			//clear component
			FontEffect[] effects = target._Transform.gameObject.GetComponents<FontEffect>();
			// DestroyImmediate removes the previous effects before new ones are added in the same
			// frame.
			foreach (FontEffect effect in effects)
			{
				GameObject.DestroyImmediate(effect);
			}

			//Add component
			FontEffect currentEffect = null;
			currentEffect = target._Transform.gameObject.AddComponent<FontEffectPivotCenter>();
			currentEffect.Init(target, null);
			
			switch (type)
			{
			case MagicKindInfoTable.eMagicEffect.DAMAGE:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_RISE_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.DAMAGE_FALL_CONTINUED:
			case MagicKindInfoTable.eMagicEffect.HEAL:
			case MagicKindInfoTable.eMagicEffect.HEAL_RISE_CONTINUED:
				if (damageType == StoryModeBattleDlg.eDAMAGE_TYPE.MAGIC_ONCE)
				{
					currentEffect = target._Transform.gameObject.AddComponent<FontEffectBounce>();
					(currentEffect as FontEffectBounce).Set(1, 6.6f);
					currentEffect.Init(target, OnMoveEnd);
				}
				else if (damageType == StoryModeBattleDlg.eDAMAGE_TYPE.MAGIC_DOT)
				{
					currentEffect = target._Transform.gameObject.AddComponent<FontEffectMoveUp>();
					currentEffect.Init(target, OnMoveEnd);
				}
				else
				{
					currentEffect = target._Transform.gameObject.AddComponent<FontEffectBounce>();
					currentEffect.Init(target, null);
					currentEffect = target._Transform.gameObject.AddComponent<FontEffectMoveUp>();
					(currentEffect as FontEffectMoveUp).Set(0.5f, 0.3f);
					currentEffect.Init(target, OnMoveEnd);
				}
				break;

			default:
				currentEffect = target._Transform.gameObject.AddComponent<FontEffectFadeOut>();
				currentEffect.Set(2.0f, 2.0f);
				currentEffect.Init(target, null);
				currentEffect = target._Transform.gameObject.AddComponent<FontEffectMoveUp>();
				currentEffect.Set(2.0f, 2.0f);
				currentEffect.Init(target, OnMoveEnd);
				break;
			}

		}
	}
}
