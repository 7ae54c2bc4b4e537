/*
 * Runs the story mode screen: the player picks a difficulty, a story page and a mission, sees the
 * rewards, the all-clear reward and their action power, and starts a battle through an optional
 * dialogue and the general selection dialog. The nested Sweep class runs the repeat-clear popup on
 * show layer 6. It computes an affordable count from action power, sends the sweep request for the
 * chosen mode, plays a scripted one-hit battle and then opens a result dialog. The outer dialog
 * owns difficulty, selectedUnique and selectedIndex, and Sweep reads them for every request.
 * OnInitComponent must create sweep and bind the widgets before OnInitData runs, because
 * SetActionPowerNotification calls into sweep.
 */
using GAME;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using PROTOCOL;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryModeDlg : Form
{
	/// <summary>
	/// Controls the sweep popup for the mission that the owning dialog has selected. OnClickSweep
	/// opens it. The slider, the minus and plus buttons and the three checkboxes change sweepInfo,
	/// and every change is pushed back to the labels by SetSweepInfo. OnClickSweepStart sends the
	/// request for the chosen mode. StartMenualSweep and StartAutoSweep take the reward arrays and
	/// show them. In manual mode, CallOnMenualResultEnd starts the next step until sweepedCount
	/// reaches currentCount.
	/// </summary>
	public class Sweep
	{
		/// <summary>
		/// The numeric values 1 to 3 serve as the suffix of the CheckBox_{n} widget names and as
		/// the int stored under SAVED_OPTION_KEY. MENUAL sends one step request per run, GET_FREE
		/// sends the whole count without gold, and GET_ALL charges gold for each count.
		/// </summary>
		private enum eCHECKBOX_TYPE
		{
			MENUAL = 1,
			GET_FREE,
			GET_ALL
		}

		/// <summary>
		/// maxCount is how many runs the current action power pays for. currentCount is the chosen
		/// count, and -1 means not chosen yet. sweepedCount counts the manual steps already
		/// finished in the current run.
		/// </summary>
		private class SweepInfo
		{
			public int maxCount;

			public int sweepedCount;

			public eCHECKBOX_TYPE type = eCHECKBOX_TYPE.MENUAL;

			public int currentCount;

			/// <summary>
			/// Starts at -1 so that the first SetSweepInfo replaces it with maxCount.
			/// </summary>
			public SweepInfo()
			{
				currentCount = -1;
			}

			/// <summary>
			/// Called each time the popup opens, so an earlier count or a half-finished manual run
			/// never carries over. The type set here is overwritten right away by the saved
			/// preference.
			/// </summary>
			public void Init()
			{
				type = eCHECKBOX_TYPE.MENUAL;
				maxCount = 0;
				currentCount = -1;
				sweepedCount = 0;
			}
		}

		private StoryModeDlg dlg;

		private UITextButton BT_Sweep;

		private UILabel LB_SweepInfo;

		public UISprite DT_ACRBLACKBG_C;

		private UILabel LB_SweepCount;

		private UILabel LB_SweepAP;

		private UILabel LB_SweepCost;

		private UISlider HS_Sweep;

		private UITextButton BT_SweepMinus;

		private UITextButton BT_SweepPlus;

		private UITextButton BT_SweepStart;

		/// <summary>
		/// While true, OnClickSweepStart does nothing. PostProcessOnSweepStart sets it, and it is
		/// public and never reset inside this class.
		/// </summary>
		public bool isBusyOnClickSweep;

		private static readonly string SAVED_OPTION_KEY = "sp2_storymode_sweepmode";

		/// <summary>
		/// Filled lazily by SetSweepCheckBox. A type gets its onChange handler only when it is
		/// first added, so reopening the popup does not stack handlers.
		/// </summary>
		private Dictionary<eCHECKBOX_TYPE, UIToggle> CHECKBOX_Sweep = new Dictionary<eCHECKBOX_TYPE, UIToggle>();

		/// <summary>
		/// One instance lives for the whole dialog. Init resets it instead of creating a new one.
		/// </summary>
		private SweepInfo sweepInfo = new SweepInfo();

		public Sweep(StoryModeDlg _dlg)
		{
			dlg = _dlg;
		}

		/// <summary>
		/// Binds every sweep widget once, from OnInitComponent. The sweep button starts hidden and
		/// is then shown or hidden by RefreshSweepButtonEnable. The call ends by hiding layer 6, so
		/// the popup is closed until OnClickSweep.
		/// </summary>
		public void SetComponent()
		{
			BT_Sweep = dlg.dataBindContext.Get<UITextButton>("Button_Sweep");
			BT_Sweep.gameObject.SetActive(false);
			LB_SweepInfo = dlg.dataBindContext.Get<UILabel>("Label_BT_Sweep_info");
			RefreshSweepButtonEnable();
			// The darkened background behind the popup gets a collider and a UIButton, so a tap
			// outside the panel runs OnClickSweepClose.
			DT_ACRBLACKBG_C = dlg.dataBindContext.Get<UISprite>("DT_ACRBLACKBG_C");
			if (DT_ACRBLACKBG_C != null)
			{
				DT_ACRBLACKBG_C.alpha = 0.5f;
				NGUITools.AddWidgetCollider(DT_ACRBLACKBG_C.gameObject);
				UIButton button = DT_ACRBLACKBG_C.gameObject.AddComponent<UIButton>();
				button.hover.a = 0.5f;
				button.tweenTarget = DT_ACRBLACKBG_C.gameObject;
				button.onClick.Add(new EventDelegate(OnClickSweepClose));
			}
			LB_SweepCount = dlg.dataBindContext.Get<UILabel>("Label_SweepCount");
			LB_SweepAP = dlg.dataBindContext.Get<UILabel>("Label_SweepAP");
			LB_SweepCost = dlg.dataBindContext.Get<UILabel>("Label_AllGetCost");
			HS_Sweep = dlg.dataBindContext.Get<UISlider>("HS_AP");
			if (HS_Sweep != null)
			{
				// The slider's data flag is true when its next onChange comes from a user drag.
				// OnClickSweepControl sets it to false before it moves the slider itself, and
				// OnClickSlider reads the flag.
				HS_Sweep.data = true;
				HS_Sweep.onChange.Add(new EventDelegate(OnClickSlider));
			}
			BT_SweepMinus = dlg.dataBindContext.Get<UITextButton>("BT_HSMinus");
			if (BT_SweepMinus != null)
			{
				BT_SweepMinus.Click = OnClickSweepControl;
				// The button data is the step that OnClickSweepControl adds to the count: -1 here
				// and +1 for the plus button.
				BT_SweepMinus.data = -1;
			}
			BT_SweepPlus = dlg.dataBindContext.Get<UITextButton>("BT_HSPlus");
			if (BT_SweepPlus != null)
			{
				BT_SweepPlus.Click = OnClickSweepControl;
				BT_SweepPlus.data = 1;
			}
			BT_SweepStart = dlg.dataBindContext.Get<UITextButton>("BT_SweepStart");
			if (BT_SweepStart != null)
			{
				BT_SweepStart.Click = OnClickSweepStart;
			}
			dlg.SetShowLayer(6, false);
		}

		/// <summary>
		/// The sweep button is offered only when the dialog's current difficulty, story and mission
		/// index are cleared. SetActionPowerNotification calls this again after every selection
		/// change.
		/// </summary>
		public void RefreshSweepButtonEnable()
		{
			SweepButtonEnable(dlg.userStoryModeInfo.IsClearMission(dlg.difficulty, dlg.selectedUnique, dlg.selectedIndex));
		}

		/// <summary>
		/// The click handler is reassigned on every call, so it is in place whichever path first
		/// shows the button.
		/// </summary>
		public void SweepButtonEnable(bool enable)
		{
			BT_Sweep.gameObject.SetActive(enable);
			BT_Sweep.Click = OnClickSweep;
		}

		/// <summary>
		/// Looks up CheckBox_1 to CheckBox_3 by their enum values. The first time, it registers
		/// each toggle with the handler for its type. On later opens it only sets every known
		/// toggle to false, and OnClickSweep then turns the saved one on. A missing widget is
		/// skipped and never enters the dictionary.
		/// </summary>
		private void SetSweepCheckBox()
		{
			string toggleNameFormat = "CheckBox_{0}";
			foreach (eCHECKBOX_TYPE checkboxType in Enum.GetValues(typeof(eCHECKBOX_TYPE)))
			{
				UIToggle toggle = dlg.dataBindContext.Get<UIToggle>(string.Format(toggleNameFormat, (int)checkboxType));
				if (toggle != null)
				{
					if (!CHECKBOX_Sweep.ContainsKey(checkboxType))
					{
						CHECKBOX_Sweep.Add(checkboxType, toggle);
						switch (checkboxType)
						{
						case eCHECKBOX_TYPE.MENUAL:
							CHECKBOX_Sweep[checkboxType].onChange.Add(new EventDelegate(OnClickSweepCheckBox1));
							break;
						case eCHECKBOX_TYPE.GET_FREE:
							CHECKBOX_Sweep[checkboxType].onChange.Add(new EventDelegate(OnClickSweepCheckBox2));
							break;
						case eCHECKBOX_TYPE.GET_ALL:
							CHECKBOX_Sweep[checkboxType].onChange.Add(new EventDelegate(OnClickSweepCheckBox3));
							break;
						}
					}
					else
					{
						CHECKBOX_Sweep[checkboxType].value = false;
					}
				}
			}
		}

		/// <summary>
		/// Shows the rewards of one manual step. The first step (sweepedCount 0) plays the scripted
		/// battle, and ShowMenulResult opens the result dialog when the battle ends. Later steps
		/// reuse the result dialog that is already open and reset it, without replaying the battle.
		/// </summary>
		public void StartMenualSweep(short[] rewardIndexes)
		{
			StoryModeBattleResultDlg_Sweep storyModeBattleResultDlg_Sweep = null;
			bool isContinuing = sweepInfo.sweepedCount > 0;
			StoryModeBattleResultDlg.ResultInfo resultInfo = new StoryModeBattleResultDlg.ResultInfo(dlg.difficulty, dlg.selectedUnique, dlg.selectedIndex, StoryModeBattleDlg.eTeam.ASIDE, 0, rewardIndexes);
			if (isContinuing)
			{
				storyModeBattleResultDlg_Sweep = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg_Sweep>(G_ID.DLG_StoryMode_Battle_Result_Sweep, string.Empty);
				if (storyModeBattleResultDlg_Sweep != null)
				{
					storyModeBattleResultDlg_Sweep.SetResultData(resultInfo);
					// The remaining count does not include the step being shown. For example, with
					// currentCount 3 the second step (sweepedCount 1) gives 3 - 1 - 1 = 1.
					short remainCount = (short)(sweepInfo.currentCount - sweepInfo.sweepedCount - 1);
					storyModeBattleResultDlg_Sweep.SetRemainCount(remainCount);
					storyModeBattleResultDlg_Sweep.ResetForSweep();
				}
			}
			else
			{
				StartBattleEvent(ShowMenulResult, resultInfo);
			}
		}

		/// <summary>
		/// Packs all rewards of a GET_FREE or GET_ALL sweep together with the current selection. It
		/// always plays the scripted battle first, and ShowAutoResult opens the summary afterwards.
		/// </summary>
		public void StartAutoSweep(short[] rewardIndexes, int[] rewardCounts)
		{
			StoryMode_Sweep_Result.SweepResultInfos sweepResultInfos = new StoryMode_Sweep_Result.SweepResultInfos();
			sweepResultInfos.rewardIndexes = rewardIndexes;
			sweepResultInfos.rewardCounts = rewardCounts;
			sweepResultInfos.difficulty = dlg.difficulty;
			sweepResultInfos.selectedUnique = dlg.selectedUnique;
			sweepResultInfos.selectedIndex = dlg.selectedIndex;
			StartBattleEvent(ShowAutoResult, sweepResultInfos);
		}

		/// <summary>
		/// Called when a manual step's result closes. The counter goes up first, so for
		/// currentCount 2 the first call gives 1 and starts the next step, and the second call
		/// gives 2 and ends the run. forceStop ends the run at once whatever the count.
		/// </summary>
		public void CallOnMenualResultEnd(bool forceStop)
		{
			sweepInfo.sweepedCount++;
			if (forceStop || sweepInfo.sweepedCount >= sweepInfo.currentCount)
			{
				// sweepedCount is reset before PostProcessOnSweepEnd, so the next StartMenualSweep
				// plays the battle again instead of reusing a result dialog.
				sweepInfo.sweepedCount = 0;
				PostProcessOnSweepEnd();
				StoryModeBattleResultDlg_Sweep storyModeBattleResultDlg_Sweep = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleResultDlg_Sweep>(G_ID.DLG_StoryMode_Battle_Result_Sweep, string.Empty);
				if (storyModeBattleResultDlg_Sweep != null)
				{
					storyModeBattleResultDlg_Sweep.Close();
				}
			}
			else
			{
				// Starts the next step by going through the start checks again. The null button is
				// fine because OnClickSweepStart never reads its parameter.
				OnClickSweepStart(null);
			}
		}

		/// <summary>
		/// Recomputes the counts and labels from the current action power and mission cost. Integer
		/// division gives the count, for example 47 AP at cost 10 gives maxCount 4. A chosen count
		/// of 0 or more is kept and is not clamped to the new maxCount here. The slider is synced
		/// last, so it matches the labels.
		/// </summary>
		private void SetSweepInfo()
		{
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (myCharInfo != null)
			{
				long newActionPow = myCharInfo.GetNewActionPow();
				int costAP = NrTSingleton<StoryModeManager>.Instance.GetCostAP(dlg.difficulty, dlg.selectedUnique, dlg.selectedIndex);
				sweepInfo.maxCount = (int)(newActionPow / costAP);
				sweepInfo.currentCount = ((sweepInfo.currentCount >= 0) ? sweepInfo.currentCount : sweepInfo.maxCount);
				int totalCostAP = costAP * sweepInfo.currentCount;
				long gold = GetGoldCost();
				if (LB_SweepCount != null)
				{
					LB_SweepCount.text = sweepInfo.currentCount.ToString("n0");
				}
				if (LB_SweepAP != null)
				{
					string sweepApText = NrTSingleton<TableText>.Instance.GetText("Interface", "166");
					// Fills the nowexp and nextexp parameters of the interface text with the total
					// AP for the chosen count and the player's current AP.
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sweepApText, sweepApText, "nowexp", totalCostAP.ToString("n0"), "nextexp", newActionPow.ToString("n0"));
					LB_SweepAP.text = sweepApText;
				}
				if (LB_SweepCost != null)
				{
					LB_SweepCost.text = gold.ToString("n0");
				}
				SetSweepProgressBar();
			}
		}

		private void SetSweepProgressBar()
		{
			if (HS_Sweep != null)
			{
				HS_Sweep.value = GetSliederValue();
			}
		}

		/// <summary>
		/// Gives the slider fraction of the chosen count. For example, 3 of 4 gives 0.75. A
		/// maxCount of 0 or less returns 0 and so never divides by zero.
		/// </summary>
		private float GetSliederValue()
		{
			if (sweepInfo.maxCount <= 0)
			{
				return 0f;
			}
			return (float)sweepInfo.currentCount / (float)sweepInfo.maxCount;
		}

		/// <summary>
		/// Only GET_ALL costs gold: the per-run constant times the count, with the count widened to
		/// long before the multiply. The other modes return 0, so the gold check in
		/// OnClickSweepStart passes as long as the held amount is not negative.
		/// </summary>
		private long GetGoldCost()
		{
			long value = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.WAR_MOPUP_GOLD);
			if (sweepInfo.type == eCHECKBOX_TYPE.GET_ALL)
			{
				return (long)sweepInfo.currentCount * value;
			}
			return 0L;
		}

		/// <summary>
		/// Battle end callback for the first manual step. Its dlg parameter is the battle dialog
		/// and hides the Sweep field of the same name. It opens the result dialog and sets the same
		/// remaining count as StartMenualSweep.
		/// </summary>
		private void ShowMenulResult(StoryModeBattleDlg dlg, object obj)
		{
			StoryModeBattleResultDlg.ResultInfo ri = obj as StoryModeBattleResultDlg.ResultInfo;
			StoryModeBattleResultDlg_Sweep storyModeBattleResultDlg_Sweep = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleResultDlg_Sweep>(G_ID.DLG_StoryMode_Battle_Result_Sweep, string.Empty);
			storyModeBattleResultDlg_Sweep.SetResultData(ri);
			short remainCount = (short)(sweepInfo.currentCount - sweepInfo.sweepedCount - 1);
			storyModeBattleResultDlg_Sweep.SetRemainCount(remainCount);
		}

		/// <summary>
		/// Battle end callback for an automatic sweep. It opens the summary dialog with the reward
		/// arrays packed in StartAutoSweep.
		/// </summary>
		private void ShowAutoResult(StoryModeBattleDlg dlg, object obj)
		{
			StoryMode_Sweep_Result.SweepResultInfos resultInfos = obj as StoryMode_Sweep_Result.SweepResultInfos;
			StoryMode_Sweep_Result storyMode_Sweep_Result = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryMode_Sweep_Result>(G_ID.DLG_StoryMode_Sweep_Result, string.Empty);
			storyMode_Sweep_Result.ShowAutoResult(resultInfos);
		}

		/// <summary>
		/// Plays a display-only five-versus-one battle whose outcome is fixed. The player's saved
		/// or auto-picked generals fill the slots before memberNum. The mission's general takes
		/// slot memberNum as the boss, and one scripted attack removes all of the boss's HP. The
		/// callback and its parameter are stored on the battle dialog, which runs them when the
		/// battle ends. If no generals can be found, a notice is shown and nothing opens, so no
		/// result dialog appears either.
		/// </summary>
		private void StartBattleEvent(Action<StoryModeBattleDlg, object> callBack, object callBackParam)
		{
			StoryModeBattleDlg.eMode mode = StoryModeBattleDlg.eMode.FIVE_VS_ONE;
			int generalKind = (int)NrTSingleton<StoryModeManager>.Instance.GetGeneralKind(dlg.selectedUnique, dlg.selectedIndex);
			string charName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(generalKind);
			Texture portrait = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(generalKind, eCHAR_IMG_TYPE.FACEICON);
			Texture bgImg = NrTSingleton<StoryModeManager>.Instance.GetBGImg(dlg.selectedUnique, dlg.selectedIndex);
			bool isCleared = dlg.userStoryModeInfo.IsClearMission(dlg.difficulty, dlg.selectedUnique, dlg.selectedIndex);
			long[] savedGids = GetSavedGids();
			if (savedGids == null)
			{
				string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("745");
				Main_UI_SystemMessage.ADDMessage(textByNotify);
				TsLog.LogError("There is no valid generals.");
				return;
			}
			StoryModeBattleDlg storyModeBattleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle, string.Empty);
			storyModeBattleDlg.SetEffectPreloadInfo(dlg.effectManager, dlg.m_PL_EffectPanel);
			storyModeBattleDlg.SetDefaultInfo(mode, charName, portrait, bgImg, isCleared);
			storyModeBattleDlg.SetBattleEndCallback(callBack, callBackParam);
			int memberNum = NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM;
			// The array is sized FULL_GENERAL_NUM, and the boss goes at index memberNum, so this
			// needs FULL_GENERAL_NUM to be greater than MEMBER_NUM.
			StoryModeBattleDlg.General[] battleGenerals = new StoryModeBattleDlg.General[NrTSingleton<StoryModeManager>.Instance.FULL_GENERAL_NUM];
			NrGeneral general = null;
			for (int i = 0; i < memberNum; i++)
			{
				// Fills the slots up to the first missing or non-positive id. A gap left by
				// GetSavedGids therefore also drops every later saved general.
				if (savedGids.Length <= i || savedGids[i] <= 0)
				{
					break;
				}
				general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(savedGids[i]);
				if (general == null)
				{
					TsLog.LogError("잘못된 gid");
					return;
				}
				int charStat = (int)general.Get_Stat_Total();
				battleGenerals[i] = new StoryModeBattleDlg.General();
				battleGenerals[i].InitDefaultInfo(storyModeBattleDlg, (short)i, general.GetCharKind(), 0f, charStat, 0, 0f, 0f, 0);
			}
			// The boss HP is the boss command value from the story table multiplied by a battle
			// constant. The same value becomes the single attack's damage, so the boss always
			// falls in one hit.
			int bossHP = NrTSingleton<StoryModeManager>.Instance.GetBossCMD(dlg.selectedUnique, dlg.selectedIndex) * (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(35);
			battleGenerals[memberNum] = new StoryModeBattleDlg.General();
			battleGenerals[memberNum].InitDefaultInfo(storyModeBattleDlg, (short)memberNum, generalKind, 0f, bossHP, 0, 0f, 0f, 0);
			StoryModeBattleDlg.ServerBattleInfo serverBattleInfo = new StoryModeBattleDlg.ServerBattleInfo();
			serverBattleInfo.battleResult = eStoryModeResult.SUCCESS;
			serverBattleInfo.winSide = StoryModeBattleDlg.eTeam.ASIDE;
			serverBattleInfo.clearTime = 1;
			serverBattleInfo.list = GetAttackList(bossHP);
			storyModeBattleDlg.InitAttackInfoList(serverBattleInfo, battleGenerals);
		}

		/// <summary>
		/// Reads the general id saved for each slot under the key format from StoryModeGeneralDlg,
		/// with -1 when nothing is saved. Only ids that are still active generals are kept, at
		/// their own slot index, and the other entries stay 0. When no slot is valid, it falls back
		/// to GetAutoSelectGids, which can still return null.
		/// </summary>
		private long[] GetSavedGids()
		{
			long[] gids = null;
			for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; i++)
			{
				string key = string.Format(StoryModeGeneralDlg.SAVED_GENERAL_KEY, i);
				long gid = (long)PlayerPrefs.GetFloat(key, -1f);
				if (NrTSingleton<NrCharacterManager>.Instance.IsActiveGeneral(gid))
				{
					if (gids == null)
					{
						gids = new long[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
					}
					gids[i] = gid;
				}
			}
			if (gids == null)
			{
				return GetAutoSelectGids();
			}
			return gids;
		}

		/// <summary>
		/// Picks the strongest active generals by STR plus CMD plus INT at their current grade,
		/// sorted in descending order, and fills at most MEMBER_NUM slots. For example, three
		/// active generals and five slots give three ids followed by two zeros. It returns null
		/// when there are no active generals.
		/// </summary>
		private long[] GetAutoSelectGids()
		{
			NrGeneral[] activeGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
			if (activeGeneralList.Length > 0)
			{
				long[] gids = new long[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
				Array.Sort(activeGeneralList, (NrGeneral gen_1, NrGeneral gen_2) => (gen_2.Get_STR(gen_2.GetGrade(), 0) + gen_2.Get_CMD(gen_2.GetGrade(), 0) + gen_2.Get_INT(gen_2.GetGrade(), 0)).CompareTo(gen_1.Get_STR(gen_1.GetGrade(), 0) + gen_1.Get_CMD(gen_1.GetGrade(), 0) + gen_1.Get_INT(gen_1.GetGrade(), 0)));
				int count = Mathf.Min(activeGeneralList.Length, gids.Length);
				for (int i = 0; i < count; i++)
				{
					gids[i] = activeGeneralList[i].GetGeneralID();
				}
				return gids;
			}
			return null;
		}

		/// <summary>
		/// Builds a list with a single attack from offense slot 0. Its value is the full boss HP
		/// and it ends the turn, matching the fixed SUCCESS result set by StartBattleEvent.
		/// </summary>
		private List<StoryMode_AttackInfo> GetAttackList(int BSideHP)
		{
			List<StoryMode_AttackInfo> attackList = new List<StoryMode_AttackInfo>();
			StoryMode_AttackInfo storyMode_AttackInfo = new StoryMode_AttackInfo();
			storyMode_AttackInfo.offenseID = 0;
			storyMode_AttackInfo.allyTargetID = -1L;
			storyMode_AttackInfo.enemyTargetID = 5L;
			storyMode_AttackInfo.magicKind = -1;
			storyMode_AttackInfo.value = BSideHP;
			storyMode_AttackInfo.attackTime = 1f;
			storyMode_AttackInfo.turnEnd = true;
			attackList.Add(storyMode_AttackInfo);
			return attackList;
		}

		/// <summary>
		/// Opens the popup. The saved mode defaults to 1, which is MENUAL. SetSweepCheckBox clears
		/// every toggle before the saved mode's toggle is set to true, so exactly that one shows as
		/// checked. The counts are computed before the toggle changes.
		/// </summary>
		public void OnClickSweep(UITextButton obj)
		{
			dlg.SetShowLayer(6, true);
			sweepInfo.Init();
			// An int stored in PlayerPrefs is cast straight to the enum. A value outside 1 to 3
			// finds no toggle in the ContainsKey check below.
			sweepInfo.type = (eCHECKBOX_TYPE)PlayerPrefs.GetInt(SAVED_OPTION_KEY, 1);
			SetSweepCheckBox();
			SetSweepInfo();
			if (CHECKBOX_Sweep.ContainsKey(sweepInfo.type))
			{
				CHECKBOX_Sweep[sweepInfo.type].value = true;
			}
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}

		/// <summary>
		/// Runs when the darkened background is tapped. It closes the popup and fires the same
		/// button event name that OnClickACRClose uses.
		/// </summary>
		public void OnClickSweepClose()
		{
			PostProcessOnSweepEnd();
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "Button_ACClose");
		}

		/// <summary>
		/// Shared by closing the popup and ending a manual run. It hides layer 6, refreshes the
		/// action power display (which also re-checks the sweep button) and closes any battle
		/// dialog that is still open.
		/// </summary>
		public void PostProcessOnSweepEnd()
		{
			dlg.SetShowLayer(6, false);
			dlg.SetActionPowerNotification();
			StoryModeBattleDlg storyModeBattleDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle, string.Empty);
			if (storyModeBattleDlg != null)
			{
				storyModeBattleDlg.Close();
			}
		}

		public void OnClickSweepCheckBox1()
		{
			OnClickSweepCheckBox(eCHECKBOX_TYPE.MENUAL);
		}

		public void OnClickSweepCheckBox2()
		{
			OnClickSweepCheckBox(eCHECKBOX_TYPE.GET_FREE);
		}

		public void OnClickSweepCheckBox3()
		{
			OnClickSweepCheckBox(eCHECKBOX_TYPE.GET_ALL);
		}

		/// <summary>
		/// Makes the toggles act as radio buttons: the chosen type is set to true and every other
		/// type to false. The explicit enumerator with Dispose behaves like a foreach over the
		/// dictionary. The type is stored before SetSweepInfo, so the gold label reflects the new
		/// mode.
		/// </summary>
		private void OnClickSweepCheckBox(eCHECKBOX_TYPE type)
		{
			Dictionary<eCHECKBOX_TYPE, UIToggle>.Enumerator toggleEnumerator = CHECKBOX_Sweep.GetEnumerator();
			try
			{
				while (toggleEnumerator.MoveNext())
				{
					KeyValuePair<eCHECKBOX_TYPE, UIToggle> entry = toggleEnumerator.Current;
					if (!(entry.Value == null))
					{
						if (entry.Key != type)
						{
							entry.Value.value = false;
						}
						else
						{
							entry.Value.value = true;
						}
					}
				}
			}
			finally
			{
				((IDisposable)toggleEnumerator).Dispose();
			}
			sweepInfo.type = type;
			SetSweepInfo();
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}

		/// <summary>
		/// Adds the button's step to the count. Data that cannot be unboxed to int is logged, and
		/// the click is ignored.
		/// </summary>
		public void OnClickSweepControl(UITextButton obj)
		{
			int delta = 0;
			try
			{
				delta = (int)obj.data;
			}
			catch (Exception exception)
			{
				Debug.Log(exception);
				return;
			}
			if (HS_Sweep != null)
			{
				// Marks the next slider change as coming from code, so OnClickSlider does not turn
				// it back into a count when SetSweepProgressBar moves the slider.
				HS_Sweep.data = false;
			}
			// Keeps the count between 0 and maxCount. For example, with maxCount 4 and count 4,
			// plus leaves it at 4.
			sweepInfo.currentCount = Mathf.Clamp(sweepInfo.currentCount + delta, 0, sweepInfo.maxCount);
			SetSweepInfo();
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}

		/// <summary>
		/// Turns a user drag into a count and ignores changes made by code. The flag is reset to
		/// true on every call, so only the change right after a minus or plus click is skipped.
		/// </summary>
		public void OnClickSlider()
		{
			if (!(HS_Sweep == null))
			{
				bool fromSlider = (bool)HS_Sweep.data;
				HS_Sweep.data = true;
				if (fromSlider)
				{
					// The count moves toward the slider from the side of the old count. With
					// maxCount 4 and the slider at 0.6, the value is 2.4: an old count of 3 rounds
					// up to 3, and an old count of 1 truncates to 2.
					float value = (float)sweepInfo.maxCount * HS_Sweep.value;
					int count = (int)((!((float)sweepInfo.currentCount > value)) ? value : Mathf.Ceil(value));
					// When the count does not change, SetSweepInfo is skipped. This also ends the
					// loop that starts when SetSweepInfo moves the slider and fires onChange
					// again.
					if (sweepInfo.currentCount != count)
					{
						sweepInfo.currentCount = count;
						SetSweepInfo();
					}
				}
			}
		}

		/// <summary>
		/// Starts a sweep only for a positive count while no start is pending. If the held count of
		/// item 700001 is below the gold cost, the buy-gold dialog opens for the shortfall, for
		/// example a cost of 500 with 320 held asks for 180. Otherwise the request depends on the
		/// mode.
		/// </summary>
		private void OnClickSweepStart(UITextButton obj)
		{
			if (sweepInfo.currentCount > 0 && !isBusyOnClickSweep)
			{
				TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				long itemNum = Common_Item.GetItemNum(700001L);
				long goldCost = GetGoldCost();
				if (itemNum < goldCost)
				{
					MsgBox_BuyGold_Dlg.OpenDlg((int)(goldCost - itemNum));
				}
				else
				{
					bool postProcess = true;
					if (sweepInfo.type == eCHECKBOX_TYPE.MENUAL)
					{
						// Manual mode asks for one step's reward without a count. Repeated steps
						// come from CallOnMenualResultEnd calling this method again.
						GS_CHAR_STORYMODE_SWEEP_STEP_REWARD_REQ stepRewardReq = new GS_CHAR_STORYMODE_SWEEP_STEP_REWARD_REQ();
						stepRewardReq.difficulty = (short)dlg.difficulty;
						stepRewardReq.storyModeUnique = dlg.selectedUnique;
						stepRewardReq.storyModeIndex = dlg.selectedIndex;
						SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_STEP_REWARD_REQ, stepRewardReq);
					}
					else if (sweepInfo.type == eCHECKBOX_TYPE.GET_FREE)
					{
						GS_CHAR_STORYMODE_SWEEP_REQ sweepReq = new GS_CHAR_STORYMODE_SWEEP_REQ();
						sweepReq.difficulty = (short)dlg.difficulty;
						sweepReq.storyModeUnique = dlg.selectedUnique;
						sweepReq.storyModeIndex = dlg.selectedIndex;
						sweepReq.useGold = false;
						// The count is sent as a short.
						sweepReq.mopupCount = (short)sweepInfo.currentCount;
						SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_REQ, sweepReq);
					}
					else if (sweepInfo.type == eCHECKBOX_TYPE.GET_ALL)
					{
						string message = NrTSingleton<TableText>.Instance.GetTextByMessageBox("90");
						string title = NrTSingleton<TableText>.Instance.GetTextByMessageBox("89");
						MsgBox_Buy_Dlg msgBox_Buy_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG, string.Empty);
						msgBox_Buy_Dlg.Set_TextMessage(title, message, GetGoldCost());
						msgBox_Buy_Dlg.Set_BtnOkEvent(SweepStartUseGold, null);
						// GET_ALL waits for the purchase confirmation box. The request and the
						// post-processing run in SweepStartUseGold only if the player confirms.
						postProcess = false;
					}
					if (postProcess)
					{
						PostProcessOnSweepStart();
					}
				}
			}
		}

		/// <summary>
		/// OK handler of the gold confirmation box. It sends the same request as GET_FREE but with
		/// useGold set to true, then marks the start.
		/// </summary>
		private void SweepStartUseGold(object obj)
		{
			GS_CHAR_STORYMODE_SWEEP_REQ sweepReq = new GS_CHAR_STORYMODE_SWEEP_REQ();
			sweepReq.difficulty = (short)dlg.difficulty;
			sweepReq.storyModeUnique = dlg.selectedUnique;
			sweepReq.storyModeIndex = dlg.selectedIndex;
			sweepReq.useGold = true;
			sweepReq.mopupCount = (short)sweepInfo.currentCount;
			SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_REQ, sweepReq);
			PostProcessOnSweepStart();
		}

		/// <summary>
		/// Blocks further starts and saves the mode, so the next OnClickSweep preselects it.
		/// </summary>
		private void PostProcessOnSweepStart()
		{
			isBusyOnClickSweep = true;
			PlayerPrefs.SetInt(SAVED_OPTION_KEY, (int)sweepInfo.type);
		}
	}

	private const int SHOW_REWARD_LIST_COUNT = 5;

	/// <summary>
	/// difficulty, selectedUnique and selectedIndex form the current selection. Every page and
	/// mission refresh reads them, and so does Sweep.
	/// </summary>
	private StoryModeManager.eDifficulty difficulty = StoryModeManager.eDifficulty.LEVEL1;

	private int selectedUnique = -1;

	private short selectedIndex = -1;

	private UserStoryModeInfo userStoryModeInfo;

	private UserStoryModeInfo.eALLCLEAR_STEP allClearStep;

	private BaseEffect allClearEffect;

	private StoryModeEffectManager effectManager = new StoryModeEffectManager();

	/// <summary>
	/// Set by SetGeneralPortrait from the story table. Only 4 or 5 choose a portrait group, and any
	/// other value leaves SetButtonSelectState with nothing to do.
	/// </summary>
	private int missionNum = -1;

	private UITexture DT_BG;

	public UIPanel m_PL_EffectPanel;

	private UISprite DT_AllClear;

	private UITextButton BT_AllClear;

	private UITextButton BT_Start;

	private UITextButton BT_Close;

	/// <summary>
	/// Slots 0 to 4 are bound to the widgets with suffixes 1 to 5 by SetRewardItemTexture on each
	/// refresh.
	/// </summary>
	private Item_Slot[] IT_RewardIcon = new Item_Slot[5];

	private UILabel[] LB_RewardName = new UILabel[5];

	private UITextButton BT_Pre;

	private UITextButton BT_Next;

	private UILabel LB_GeneralInfo;

	private UILabel LB_Title;

	private UITextButton[] BT_MissionSelect_g4 = new UITextButton[4];

	private UITexture[] DT_Portrait_g4 = new UITexture[4];

	private UILabel[] LB_GeneralName_g4 = new UILabel[4];

	/// <summary>
	/// Each inner array is recreated by SetMissionRank, sized by the table's rank count.
	/// </summary>
	private UISprite[][] DT_Rank_g4 = new UISprite[4][];

	private UITextButton[] BT_MissionSelect_g5 = new UITextButton[5];

	private UITexture[] DT_Portrait_g5 = new UITexture[5];

	private UILabel[] LB_GeneralName_g5 = new UILabel[5];

	private UISprite[][] DT_Rank_g5 = new UISprite[5][];

	private UITexture DT_RewardFX;

	private UILabel LB_BT_Title;

	private UILabel LB_BT_AP;

	private UITextButton BT_Info;

	private UILabel Label_Reward_Title;

	private UILabel Label_InfoTitle;

	private UILabel Label_SolInfo;

	private UILabel Label_BT_Sweep_Title;

	private UILabel Label_BT_Sweep_info;

	private UITextButton BT_ACReward;

	private UITextButton BT_ACClose;

	/// <summary>
	/// All-clear reward slots, bound by SetAllClearComponent with the ACRewardIcn prefix.
	/// </summary>
	private Item_Slot[] IT_ACRewardIcon = new Item_Slot[4];

	private UILabel[] LB_ACRewardName = new UILabel[4];

	private UIBox BOX_BlackBG;

	private UITextButton BT_Difficulty_Pre;

	private UITextButton BT_Difficulty_Next;

	private UILabel LB_Difficulty;

	private UISlider PB_APGauge;

	private UILabel LB_APNum;

	private UILabel Label_UserAP_Title;

	private UILabel Label_Sweep_Title;

	private UILabel Label_Sweep_Title_C;

	private UILabel Label_SweepCount_Title;

	private UILabel Label_SweepAP_Title;

	private UILabel Label_Toggle1_Title;

	private UILabel Label_Toggle2_Title;

	private UILabel Label_Toggle3_Title;

	private UILabel Label_Toggle1_Info;

	private UILabel Label_Toggle2_Info;

	private UILabel Label_Toggle3_Info;

	private UILabel Label_Sweep_Title_C_C;

	/// <summary>
	/// Created in OnInitComponent, which passes this dialog to it so it can read the current
	/// selection.
	/// </summary>
	private UILabel Label_SweepStart_Title;

	public Sweep sweep;

	private long bgmID;

	private bool offAmbientOnStart;

	/// <summary>
	/// Set after an all-clear reward request is sent, and checked first by OnClickAllClearReward to
	/// stop repeat sends.
	/// </summary>
	public bool isBusyOnClickBuyAllClearReward;

	public StoryModeManager.eDifficulty Difficulty => difficulty;

	public UITexture DTBG => DT_BG;

	public StoryModeEffectManager EffectManager => effectManager;

	/// <summary>
	/// Everything here runs only when both the character info and its story mode info exist. The
	/// resource cache flag and the ambient sound stop are undone in OnClose, and offAmbientOnStart
	/// records whether a restart is needed. The effect panel is a child of layer 0, and its
	/// preloaded effects are handed to the battle dialog by StartBattleEvent.
	/// </summary>
	public override void OnInitComponent()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null)
		{
			userStoryModeInfo = myCharInfo.GetUserStoryModeInfo();
			if (userStoryModeInfo != null)
			{
				ResourceCache.UseRemoveStack = true;
				offAmbientOnStart = NrTSingleton<SeasonManager>.Instance.StopAmbientSound();
				// Created before sweep.SetComponent and before any call to
				// SetActionPowerNotification, both of which use it.
				sweep = new Sweep(this);
				DT_BG = base.dataBindContext.Get<UITexture>("DT_PubBG");
				BT_Close = base.dataBindContext.Get<UITextButton>("BT_Close");
				BT_Close.Click = delegate
				{
					Close();
				};
				LB_Title = base.dataBindContext.Get<UILabel>("LB_title");
				Label_Reward_Title = base.dataBindContext.Get<UILabel>("Label_Reward_Title");
				Label_Reward_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("366");
				Label_InfoTitle = base.dataBindContext.Get<UILabel>("Label_InfoTitle");
				Label_InfoTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("365");
				Label_SolInfo = base.dataBindContext.Get<UILabel>("Label_SolInfo");
				Label_SolInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("368");
				Label_BT_Sweep_Title = base.dataBindContext.Get<UILabel>("Label_BT_Sweep_Title");
				Label_BT_Sweep_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2506");
				Label_BT_Sweep_Title.gameObject.SetActive(false);
				Label_BT_Sweep_info = base.dataBindContext.Get<UILabel>("Label_BT_Sweep_info");
				Label_BT_Sweep_info.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2507");
				Label_BT_Sweep_info.gameObject.SetActive(false);
				DT_RewardFX = base.dataBindContext.Get<UITexture>("DT_RewardFx");
				BT_AllClear = base.dataBindContext.Get<UITextButton>("Button_AllClear");
				if (BT_AllClear != null)
				{
					BT_AllClear.transform.localPosition = BT_AllClear.transform.localPosition;
				}
				DT_AllClear = base.dataBindContext.Get<UISprite>("DT_AllClerBG");
				BT_Start = base.dataBindContext.Get<UITextButton>("Button_Start");
				BT_Pre = base.dataBindContext.Get<UITextButton>("Button_Pre");
				BT_Next = base.dataBindContext.Get<UITextButton>("Button_Next");
				LB_BT_AP = base.dataBindContext.Get<UILabel>("Label_BT_AP");
				LB_BT_Title = base.dataBindContext.Get<UILabel>("Label_BT_Title");
				BT_Difficulty_Pre = base.dataBindContext.Get<UITextButton>("Button_Pre_Diff");
				BT_Difficulty_Next = base.dataBindContext.Get<UITextButton>("Button_Next_Diff");
				LB_Difficulty = base.dataBindContext.Get<UILabel>("Label_Diff");
				Label_UserAP_Title = base.dataBindContext.Get<UILabel>("Label_UserAP_Title");
				Label_UserAP_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1266");
				BT_ACReward = base.dataBindContext.Get<UITextButton>("Button_ACReward");
				BT_ACClose = base.dataBindContext.Get<UITextButton>("Button_ACClose");
				BOX_BlackBG = base.dataBindContext.Get<UIBox>("BOX_ACRBLACKBG");
				PB_APGauge = base.dataBindContext.Get<UISlider>("PB_APGAGE");
				LB_APNum = base.dataBindContext.Get<UILabel>("La_APNUM");
				BT_Info = base.dataBindContext.Get<UITextButton>("BT_Info");
				BT_Info.Click = OnClickStoryModeGuide;
				Label_Sweep_Title = base.dataBindContext.Get<UILabel>("Label_Sweep_Title");
				Label_Sweep_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2506");
				Label_Sweep_Title_C = base.dataBindContext.Get<UILabel>("Label_Sweep_Title_C");
				Label_Sweep_Title_C.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2509");
				Label_SweepCount_Title = base.dataBindContext.Get<UILabel>("Label_SweepCount_Title");
				Label_SweepCount_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2510");
				Label_SweepAP_Title = base.dataBindContext.Get<UILabel>("Label_SweepAP_Title");
				Label_SweepAP_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2511");
				Label_Toggle1_Title = base.dataBindContext.Get<UILabel>("Label_Toggle1_Title");
				Label_Toggle1_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2512");
				Label_Toggle2_Title = base.dataBindContext.Get<UILabel>("Label_Toggle2_Title");
				Label_Toggle2_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2513");
				Label_Toggle3_Title = base.dataBindContext.Get<UILabel>("Label_Toggle3_Title");
				Label_Toggle3_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2514");
				Label_Toggle1_Info = base.dataBindContext.Get<UILabel>("Label_Toggle1_Info");
				Label_Toggle1_Info.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2515");
				Label_Toggle1_Info = base.dataBindContext.Get<UILabel>("Label_Toggle2_Info");
				Label_Toggle1_Info.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2516");
				Label_Toggle1_Info = base.dataBindContext.Get<UILabel>("Label_Toggle3_Info");
				Label_Toggle1_Info.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2517");
				Label_Sweep_Title_C_C = base.dataBindContext.Get<UILabel>("Label_Sweep_Title_C_C");
				Label_Sweep_Title_C_C.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2518");
				Label_SweepStart_Title = base.dataBindContext.Get<UILabel>("Label_SweepStart_Title");
				Label_SweepStart_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2508");
				sweep.SetComponent();
				m_PL_EffectPanel = NGUITools.AddChild<UIPanel>(GetLayer(0));
				m_PL_EffectPanel.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_MIDDLE;
				effectManager.container = base.container;
				effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.HIT, null);
				effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.BUFF_EFFECT, null);
				effectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.MAGIC_CUTSCENE, null);
			}
		}
	}

	/// <summary>
	/// Restores the last difficulty the player used. PageSelect already refreshes the mission
	/// through DifficultyRefresh, and MissionSelect runs once more afterwards. The BGM registered
	/// here is released in OnClose.
	/// </summary>
	public override void OnInitData()
	{
		difficulty = userStoryModeInfo.GetLastDifficulty();
		PageSelect();
		MissionSelect();
		SetBGM();
	}

	/// <summary>
	/// Each time the dialog is shown, the all-clear layer is hidden, the background is reloaded and
	/// the effect panel's layer is set again.
	/// </summary>
	public override void OnShow()
	{
		SetShowLayer(4, false);
		if (DT_BG != null)
		{
			DT_BG.mainTexture = GetBGImg("UI_bg_3");
		}
		m_PL_EffectPanel.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_MIDDLE;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	/// <summary>
	/// Undoes what OnInitComponent and SetBGM set up, and closes the action power potion list
	/// that OnClickConsumItemUse opened without its own close.
	/// </summary>
	public override void OnClose()
	{
		OnClickConsumItemClose(BT_Close);
		ReleaseAudio();
		if (offAmbientOnStart)
		{
			NrTSingleton<SeasonManager>.Instance.RestartAmbientSound();
		}
		ResourceCache.UseRemoveStack = false;
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Opens the player's current story for the difficulty, or the difficulty's first story when
	/// the current unique is 0 or less, then rebuilds everything through DifficultyRefresh.
	/// </summary>
	private void PageSelect()
	{
		int storyUnique = userStoryModeInfo.GetCurrentStoryUnique(difficulty);
		if (storyUnique <= 0)
		{
			storyUnique = NrTSingleton<StoryModeManager>.Instance.GetFirstStoryUnique((short)difficulty);
		}
		selectedUnique = storyUnique;
		DifficultyRefresh();
	}

	/// <summary>
	/// Builds a platform-specific bundle path. For example, "UI_bg_3" on Android becomes
	/// "bundle/ui_image/UI_bg_3_mobile_and.assetbundle", and other platforms get no suffix. An
	/// empty key returns null.
	/// </summary>
	public Texture2D GetBGImg(string imgKey)
	{
		if (string.IsNullOrEmpty(imgKey))
		{
			return null;
		}
		string path = string.Empty;
		string suffix = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			suffix = "_mobile_and.assetbundle";
		}
		else if (TsPlatform.IsIPhone)
		{
			suffix = "_mobile_ios.assetbundle";
		}
		path = $"bundle/ui_image/{imgKey}{suffix}";
		return TsPlatform.Operator.GetTextureAtFile(path);
	}

	/// <summary>
	/// The previous button is hidden at LEVEL1 and the next button at LEVEL5. Each visible button
	/// carries its target difficulty as boxed data, which OnClickMoveDifficulty unboxes.
	/// </summary>
	private void SetDifficulty(StoryModeManager.eDifficulty preDifficulty, StoryModeManager.eDifficulty nextDifficulty)
	{
		if (BT_Difficulty_Pre != null)
		{
			if (difficulty == StoryModeManager.eDifficulty.LEVEL1)
			{
				BT_Difficulty_Pre.gameObject.SetActive(false);
			}
			else
			{
				BT_Difficulty_Pre.gameObject.SetActive(true);
				BT_Difficulty_Pre.data = preDifficulty;
				BT_Difficulty_Pre.Click = OnClickMoveDifficulty;
			}
		}
		if (BT_Difficulty_Next != null)
		{
			if (difficulty == StoryModeManager.eDifficulty.LEVEL5)
			{
				BT_Difficulty_Next.gameObject.SetActive(false);
			}
			else
			{
				BT_Difficulty_Next.gameObject.SetActive(true);
				BT_Difficulty_Next.data = nextDifficulty;
				BT_Difficulty_Next.Click = OnClickMoveDifficulty;
			}
		}
		if (LB_Difficulty != null)
		{
			string difficultyName = NrTSingleton<StoryModeManager>.Instance.GetDifficultyName(difficulty);
			LB_Difficulty.text = difficultyName;
		}
	}

	/// <summary>
	/// In the CLEAR step, the reward button is shown and carries the story unique. In any other
	/// step, only the close button is shown. The reward slots are filled in either case.
	/// </summary>
	private void SetAllClearComponent(object data)
	{
		if (BT_ACReward != null && BT_ACClose != null)
		{
			if (allClearStep == UserStoryModeInfo.eALLCLEAR_STEP.CLEAR)
			{
				BT_ACReward.gameObject.SetActive(true);
				BT_ACReward.data = data;
				BT_ACReward.Click = OnClickAllClearReward;
				BT_ACClose.gameObject.SetActive(false);
			}
			else
			{
				BT_ACClose.gameObject.SetActive(true);
				BT_ACClose.Click = OnClickACRClose;
				BT_ACReward.gameObject.SetActive(false);
			}
		}
		int allClearRewardUnique = NrTSingleton<StoryModeManager>.Instance.GetAllClearRewardUnique(selectedUnique);
		SetRewardItemTexture(IT_ACRewardIcon, "ItemTexture_ACRewardIcn_", allClearRewardUnique);
		SetRewardItemName(LB_ACRewardName, "Label_ACRewardName_", allClearRewardUnique);
	}

	/// <summary>
	/// Binds slot i to the widget named prefix plus i+1. For example, "ItemTexture_RewardIcn_" with
	/// i 0 becomes "ItemTexture_RewardIcn_1". Each slot shows reward entry i, and slots with no
	/// item are hidden. A reward unique of 0 or less returns early and leaves the slots as the last
	/// call set them.
	/// </summary>
	private void SetRewardItemTexture(Item_Slot[] itemTextures, string parserPreFormat, int rewardUnique)
	{
		if (rewardUnique <= 0 || string.IsNullOrEmpty(parserPreFormat))
		{
			return;
		}
		for (int i = 0; i < itemTextures.Length; i++)
		{
			string format = string.Format("{0}{1}", new object[2]
			{
				parserPreFormat,
				i + 1
			});
			itemTextures[i] = base.dataBindContext.Get<Item_Slot>(format);
			if (!(itemTextures[i] == null))
			{
				long normalRewardItemUnique = NrTSingleton<StoryModeManager>.Instance.GetNormalRewardItemUnique(rewardUnique, (short)i);
				if (normalRewardItemUnique > 0)
				{
					itemTextures[i].gameObject.SetActive(true);
					itemTextures[i].Set_ItemSprite(Item_Total_Manager.Get_Instance().Get_Item_SpriteName(normalRewardItemUnique));
					string value = NrTSingleton<StoryModeManager>.Instance.GetNormalRewardItemNum(rewardUnique, (short)i).ToString("n0");
					itemTextures[i].SetText(string.Empty, value, 16);
				}
				else
				{
					itemTextures[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Works like SetRewardItemTexture but fills the name labels. Both methods use the same 1-based
	/// widget names and the same early return.
	/// </summary>
	private void SetRewardItemName(UILabel[] itemLabel, string parserPreFormat, int rewardUnique)
	{
		if (rewardUnique <= 0 || string.IsNullOrEmpty(parserPreFormat))
		{
			return;
		}
		for (int i = 0; i < itemLabel.Length; i++)
		{
			string format = string.Format("{0}{1}", new object[2]
			{
				parserPreFormat,
				i + 1
			});
			itemLabel[i] = base.dataBindContext.Get<UILabel>(format);
			if (!(itemLabel[i] == null))
			{
				long normalRewardItemUnique = NrTSingleton<StoryModeManager>.Instance.GetNormalRewardItemUnique(rewardUnique, (short)i);
				if (normalRewardItemUnique > 0)
				{
					itemLabel[i].gameObject.SetActive(true);
					string itemNameByItemID = Item_Total_Manager.Get_Instance().GetItemNameByItemID(normalRewardItemUnique);
					itemLabel[i].text = itemNameByItemID;
				}
				else
				{
					itemLabel[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Sets the page's widgets for selectedUnique. The all-clear button carries the unique as a
	/// string, which OnClickAllClearReward parses back. SetRewardEffect then overrides its sprite
	/// by clear step. A neighbour unique of 0 or less hides the previous or next button, and
	/// otherwise the button carries that unique for OnClickMoveIndex.
	/// </summary>
	private void SetMainComponent(int preStoryUnique, int nextStoryUnique)
	{
		if (LB_Title != null)
		{
			LB_Title.text = NrTSingleton<StoryModeManager>.Instance.GetStoryTitle(selectedUnique);
		}
		if (BT_AllClear != null)
		{
			BT_AllClear.Init_BgSprite("Win_I_StorymodeItem2");
			BT_AllClear.data = selectedUnique.ToString();
			BT_AllClear.Click = OnClickAllClear;
		}
		SetRewardEffect();
		if (BT_Start != null)
		{
			BT_Start.Click = OnClickStart;
		}
		if (BT_Pre != null)
		{
			if (preStoryUnique <= 0)
			{
				BT_Pre.gameObject.SetActive(false);
			}
			else
			{
				BT_Pre.data = preStoryUnique;
				BT_Pre.Click = OnClickMoveIndex;
				BT_Pre.gameObject.SetActive(true);
			}
		}
		if (BT_Next != null)
		{
			if (nextStoryUnique <= 0)
			{
				BT_Next.gameObject.SetActive(false);
			}
			else
			{
				BT_Next.data = nextStoryUnique;
				BT_Next.Click = OnClickMoveIndex;
				BT_Next.gameObject.SetActive(true);
			}
		}
		SetGeneralPortrait();
	}

	private void SetBGM()
	{
		// The returned id is kept so ReleaseAudio frees the same BGM.
		bgmID = NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "ETC", "STANDBY", false, true);
	}

	private void ReleaseAudio()
	{
		NrTSingleton<BGM_Register>.Instance.ReleaseBGM(bgmID);
	}

	/// <summary>
	/// Chooses the four-mission layout (layer 1) or the five-mission layout (layer 2) and fills its
	/// buttons, locks and stars. A mission count of 0 or less returns early, and any count other
	/// than 4 or 5 changes nothing.
	/// </summary>
	private void SetGeneralPortrait()
	{
		missionNum = NrTSingleton<StoryModeManager>.Instance.GetMissionNum(selectedUnique);
		if (missionNum <= 0)
		{
			return;
		}
		if (missionNum == 4)
		{
			SetShowLayer(1, true);
			SetShowLayer(2, false);
			SetMissionButton(BT_MissionSelect_g4, DT_Portrait_g4, LB_GeneralName_g4);
			SetInvalidMissionType(selectedUnique, DT_Portrait_g4);
			SetMissionRank(selectedUnique, DT_Rank_g4);
		}
		else if (missionNum == 5)
		{
			SetShowLayer(1, false);
			SetShowLayer(2, true);
			SetMissionButton(BT_MissionSelect_g5, DT_Portrait_g5, LB_GeneralName_g5);
			SetInvalidMissionType(selectedUnique, DT_Portrait_g5);
			SetMissionRank(selectedUnique, DT_Rank_g5);
		}
	}

	/// <summary>
	/// Shows the all-clear button by step. CLEAR gets the highlighted sprite and a looping reward
	/// effect, which is created once and reused afterwards. REWARD hides the button and its
	/// background and removes the click. Any other step shows the plain sprite. Every step except
	/// CLEAR also hides the effect and cancels tweens on the button.
	/// </summary>
	private void SetRewardEffect()
	{
		if (allClearStep == UserStoryModeInfo.eALLCLEAR_STEP.CLEAR && DT_RewardFX != null)
		{
			BT_AllClear.Init_BgSprite("Win_I_StorymodeItem");
			BT_AllClear.gameObject.SetActive(true);
			BT_AllClear.Click = OnClickAllClear;
			if (allClearEffect != null)
			{
				allClearEffect.GetEffect().SetActive(true);
			}
			else
			{
				Vector3 zero = Vector3.zero;
				allClearEffect = BaseEffectManager.GetInstance().CreateUnit(formId, base.container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_RewardFX.gameObject, DT_RewardFX.gameObject, "Fx_Reward", float.PositiveInfinity, zero);
			}
			DT_AllClear.gameObject.SetActive(true);
			return;
		}
		if (allClearStep == UserStoryModeInfo.eALLCLEAR_STEP.REWARD)
		{
			BT_AllClear.gameObject.SetActive(false);
			BT_AllClear.Click = null;
			DT_AllClear.gameObject.SetActive(false);
		}
		else
		{
			BT_AllClear.Init_BgSprite("Win_I_StorymodeItem2");
			BT_AllClear.gameObject.SetActive(true);
			BT_AllClear.Click = OnClickAllClear;
			DT_AllClear.gameObject.SetActive(true);
		}
		if (allClearEffect != null)
		{
			allClearEffect.GetEffect().SetActive(false);
		}
		LeanTween.cancel(BT_AllClear.gameObject);
	}

	/// <summary>
	/// The array length picks the widget group, so the names read like "Button_G5_1". Each button
	/// carries its 0-based mission index for OnClickMissionSelect. A general name is set only when
	/// the portrait widget exists, and a general kind of 0 or less skips loading the portrait.
	/// </summary>
	private void SetMissionButton(UITextButton[] missionButtons, UITexture[] portraits, UILabel[] generalNames)
	{
		int count = missionButtons.Length;
		for (int i = 0; i < count; i++)
		{
			string format = string.Format("Button_G{0}_{1}", new object[2]
			{
				count,
				i + 1
			});
			missionButtons[i] = base.dataBindContext.Get<UITextButton>(format);
			if (!(missionButtons[i] == null))
			{
				missionButtons[i].data = i;
				missionButtons[i].Click = OnClickMissionSelect;
				format = string.Format("DrawTexture_G{0}_Portrait_{1}", new object[2]
				{
					count,
					i + 1
				});
				portraits[i] = base.dataBindContext.Get<UITexture>(format);
				if (!(portraits[i] == null))
				{
					int generalKind = (int)NrTSingleton<StoryModeManager>.Instance.GetGeneralKind(selectedUnique, (short)i);
					if (generalKind > 0)
					{
						NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(base.container.formId, base.container.createId, ref portraits[i], generalKind, eCHAR_IMG_TYPE.STANDCUTTING, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, new SpineObjectImporter.SpineOption(), "TKMobile/TKUI_Direction");
					}
					format = string.Format("Label_G{0}_{1}", new object[2]
					{
						count,
						i + 1
					});
					generalNames[i] = base.dataBindContext.Get<UILabel>(format);
					if (!(generalNames[i] == null))
					{
						generalNames[i].text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(generalKind);
					}
				}
			}
		}
	}

	/// <summary>
	/// Missions the player cannot play yet get a grayscale value of 1, a gray tint and both lock
	/// sprites. Playable missions get 0, white and no locks. The story info is looked up again
	/// instead of using the field.
	/// </summary>
	private void SetInvalidMissionType(int storymodeUnique, UITexture[] portraits)
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null)
		{
			UserStoryModeInfo userStoryModeInfo = myCharInfo.GetUserStoryModeInfo();
			if (userStoryModeInfo != null)
			{
				int count = portraits.Length;
				for (int i = 0; i < count; i++)
				{
					bool playable = userStoryModeInfo.IsPlayableMission(difficulty, storymodeUnique, (short)i);
					string format = string.Format("DrawTexture_G{0}_Lock_{1}", new object[2]
					{
						count,
						i + 1
					});
					UISprite lockSprite = base.dataBindContext.Get<UISprite>(format);
					format = string.Format("DrawTexture_G{0}_LockS_{1}", new object[2]
					{
						count,
						i + 1
					});
					UISprite lockSpriteS = base.dataBindContext.Get<UISprite>(format);
					if (playable)
					{
						SetShaderFloat(portraits[i].gameObject, 0f);
						portraits[i].color = Color.white;
						if (lockSprite != null)
						{
							lockSprite.gameObject.SetActive(false);
						}
						if (lockSpriteS != null)
						{
							lockSpriteS.gameObject.SetActive(false);
						}
					}
					else
					{
						SetShaderFloat(portraits[i].gameObject, 1f);
						portraits[i].color = Color.gray;
						if (lockSprite != null)
						{
							lockSprite.gameObject.SetActive(true);
						}
						if (lockSpriteS != null)
						{
							lockSpriteS.gameObject.SetActive(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the float through a MaterialPropertyBlock on every child MeshRenderer whose material
	/// has the property. Negative values and a null target are ignored.
	/// </summary>
	private void SetShaderFloat(GameObject targetObject, float value, string propertyName = "_Grayscale")
	{
		if (!(targetObject == null) && !(value < 0f))
		{
			MeshRenderer[] componentsInChildren = targetObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in componentsInChildren)
			{
				if (!(meshRenderer == null) && !(meshRenderer.material == null) && meshRenderer.material.HasProperty(propertyName))
				{
					MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
					propertyBlock.SetFloat(propertyName, value);
					meshRenderer.SetPropertyBlock(propertyBlock);
				}
			}
		}
	}

	/// <summary>
	/// Star widgets are named with 0-based indexes, for example "DT_ClearStar5_0_2", unlike the
	/// 1-based button names. A rank of 0 or OVER_RANK hides every star. Otherwise star j is filled
	/// when j is below the rank, so rank 2 with three stars fills stars 0 and 1 and leaves star 2
	/// empty.
	/// </summary>
	private void SetMissionRank(int storymodeUnique, UISprite[][] ranks)
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null)
		{
			UserStoryModeInfo userStoryModeInfo = myCharInfo.GetUserStoryModeInfo();
			if (userStoryModeInfo != null)
			{
				int count = ranks.Length;
				for (int i = 0; i < count; i++)
				{
					StoryModeManager.eRank clearRank = userStoryModeInfo.GetClearRank(difficulty, storymodeUnique, (short)i);
					ranks[i] = new UISprite[NrTSingleton<StoryModeManager>.Instance.GetRangNum()];
					for (int j = 0; j < ranks[i].Length; j++)
					{
						string format = string.Format("DT_ClearStar{0}_{1}_{2}", new object[3]
						{
							count,
							i,
							j
						});
						ranks[i][j] = base.dataBindContext.Get<UISprite>(format);
						if (!(ranks[i][j] == null))
						{
							if ((int)clearRank == 0 || clearRank == StoryModeManager.eRank.OVER_RANK)
							{
								ranks[i][j].gameObject.SetActive(false);
							}
							else
							{
								ranks[i][j].gameObject.SetActive(true);
							}
							if (j < (int)clearRank)
							{
								ranks[i][j].spriteName = "I_FinishStar01";
							}
							else
							{
								ranks[i][j].spriteName = "I_FinishStar02";
							}
							ranks[i][j].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(ranks[i][j].spriteName);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The neighbouring difficulties are clamped to 1 to 5, and SetDifficulty hides the button at
	/// either end. PageRefresh sets selectedIndex before MissionSelect reads it.
	/// </summary>
	private void DifficultyRefresh()
	{
		StoryModeManager.eDifficulty nextDifficulty = (StoryModeManager.eDifficulty)Mathf.Clamp((int)(difficulty + 1), 1, 5);
		StoryModeManager.eDifficulty preDifficulty = (StoryModeManager.eDifficulty)Mathf.Clamp((int)(difficulty - 1), 1, 5);
		PageRefresh();
		MissionSelect();
		SetDifficulty(preDifficulty, nextDifficulty);
	}

	/// <summary>
	/// The all-clear step must be updated before SetMainComponent, whose SetRewardEffect reads it.
	/// The mission index is chosen last, and MissionSelect uses it afterwards.
	/// </summary>
	private void PageRefresh()
	{
		int nextStoryUnique = NrTSingleton<StoryModeManager>.Instance.GetNextStoryUnique(selectedUnique);
		int preStoryUnique = NrTSingleton<StoryModeManager>.Instance.GetPreStoryUnique(selectedUnique);
		SetAllClearState();
		SetMainComponent(preStoryUnique, nextStoryUnique);
		SetChallengeMissionIndex();
	}

	/// <summary>
	/// The highest mission index the player can play in this story becomes the selection.
	/// </summary>
	private void SetChallengeMissionIndex()
	{
		short higherPlayableIndexAtStory = userStoryModeInfo.GetHigherPlayableIndexAtStory(difficulty, selectedUnique);
		selectedIndex = higherPlayableIndexAtStory;
	}

	/// <summary>
	/// An invalid unique keeps the previous step.
	/// </summary>
	private void SetAllClearState()
	{
		if (NrTSingleton<StoryModeManager>.Instance.IsValidUnique(selectedUnique))
		{
			allClearStep = userStoryModeInfo.GetAllClearStep(difficulty, selectedUnique);
		}
	}

	/// <summary>
	/// Shows the current and maximum action power as "current/max" with a matching gauge fraction.
	/// It does nothing when either widget is missing.
	/// </summary>
	public void ActionPowerRefresh()
	{
		if (!(LB_APNum == null) && !(PB_APGauge == null))
		{
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (myCharInfo != null)
			{
				string apText = $"{myCharInfo.GetNewActionPow()}/{myCharInfo.GetNewMaxActionPow()}";
				float ratio = (float)myCharInfo.GetNewActionPow() / (float)myCharInfo.GetNewMaxActionPow();
				LB_APNum.text = apText;
				PB_APGauge.value = ratio;
			}
		}
	}

	/// <summary>
	/// Refreshes everything that depends on selectedIndex: the mission text, the rewards, the
	/// highlighted button, the action power display and the start button.
	/// </summary>
	private void MissionSelect()
	{
		SetGeneralInfo();
		SetNormalRewardInfo();
		SetButtonSelectState();
		SetActionPowerNotification();
	}

	private void SetGeneralInfo()
	{
		// The label is looked up again on every call.
		LB_GeneralInfo = base.dataBindContext.Get<UILabel>("Label_GenInfo");
		LB_GeneralInfo.text = NrTSingleton<StoryModeManager>.Instance.GetMissionComment(selectedUnique, selectedIndex);
	}

	private void SetNormalRewardInfo()
	{
		int normalRewardUnique = NrTSingleton<StoryModeManager>.Instance.GetNormalRewardUnique(difficulty, selectedUnique, selectedIndex);
		SetRewardItemTexture(IT_RewardIcon, "ItemTexture_RewardIcn_", normalRewardUnique);
		SetRewardItemName(LB_RewardName, "Label_RewardName_", normalRewardUnique);
	}

	/// <summary>
	/// Presses the button of the selected mission and releases the others in the current layout.
	/// </summary>
	private void SetButtonSelectState()
	{
		UITextButton[] buttons = null;
		if (missionNum == 4)
		{
			buttons = BT_MissionSelect_g4;
		}
		else
		{
			if (missionNum != 5)
			{
				return;
			}
			buttons = BT_MissionSelect_g5;
		}
		int count = buttons.Length;
		for (int i = 0; i < count; i++)
		{
			if (!(buttons[i] == null))
			{
				if (selectedIndex == i)
				{
					buttons[i].SetState(UIButtonColor.State.Pressed, true);
				}
				else
				{
					buttons[i].SetState(UIButtonColor.State.Normal, true);
				}
			}
		}
	}

	/// <summary>
	/// Also runs after a sweep ends, so the sweep button follows any change in clear state. The AP
	/// label and the start button have three states: a mission that cannot be played yet shows a
	/// locked text and a disabled button; a cleared mission without enough AP shows the cost and a
	/// button that opens the action power item list; every other case starts the battle. The
	/// label's AP parameter is filled only for cleared missions.
	/// </summary>
	public void SetActionPowerNotification()
	{
		ActionPowerRefresh();
		sweep.RefreshSweepButtonEnable();
		int costAP = NrTSingleton<StoryModeManager>.Instance.GetCostAP(difficulty, selectedUnique, selectedIndex);
		bool playable = userStoryModeInfo.IsPlayableMission(difficulty, selectedUnique, selectedIndex);
		bool cleared = userStoryModeInfo.IsClearMission(difficulty, selectedUnique, selectedIndex);
		bool enoughActionPower = userStoryModeInfo.IsEnoughActionPower(costAP);
		if (LB_BT_AP != null)
		{
			string startCostText = string.Empty;
			if (!playable)
			{
				startCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "1267");
			}
			else if (cleared)
			{
				if (!enoughActionPower)
				{
					startCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "2272");
				}
				else
				{
					startCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "1222");
				}
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref startCostText, startCostText, "AP", costAP);
			}
			else
			{
				startCostText = NrTSingleton<TableText>.Instance.GetText("Interface", "758");
			}
			LB_BT_AP.text = startCostText;
		}
		if (!(BT_Start != null) || !(LB_BT_Title != null))
		{
			return;
		}
		if (!playable)
		{
			BT_Start.Init_BgSprite("B_Disable");
			BT_Start.Click = null;
			LB_BT_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("363");
		}
		else if (cleared && !enoughActionPower)
		{
			BT_Start.Init_BgSprite("B_Attack");
			BT_Start.Click = OnClickConsumItemUse;
			LB_BT_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2501");
		}
		else
		{
			BT_Start.Init_BgSprite("B_Attack");
			BT_Start.Click = OnClickStart;
			LB_BT_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("363");
		}
	}

	/// <summary>
	/// Re-reads progress after a battle in this order: the new playable index, the mission panel,
	/// the all-clear step and effect, and then the portraits, so that locks and stars are current.
	/// </summary>
	public void AfterBattleHandle()
	{
		SetChallengeMissionIndex();
		MissionSelect();
		SetAllClearState();
		SetRewardEffect();
		SetGeneralPortrait();
	}

	/// <summary>
	/// Closes the all-clear popup and re-reads the step. A claimed reward moves the step to REWARD,
	/// which hides the button.
	/// </summary>
	public void AfterAllClearReward()
	{
		SetShowLayer(4, false);
		SetAllClearState();
		SetRewardEffect();
	}

	/// <summary>
	/// Jumps straight to a given story and difficulty, with the int cast to the enum, and rebuilds
	/// the page.
	/// </summary>
	public void ChangeStoryModeDlg(int _selectUnique, int _difficulty)
	{
		selectedUnique = _selectUnique;
		difficulty = (StoryModeManager.eDifficulty)_difficulty;
		DifficultyRefresh();
	}

	/// <summary>
	/// Starts only when CanBattleStart allows it. A story with no start dialogue goes straight to
	/// general selection. Otherwise, general selection opens when the dialogue ends.
	/// </summary>
	public void OnClickStart(UITextButton obj)
	{
		bool canStart = userStoryModeInfo.CanBattleStart(difficulty, selectedUnique, selectedIndex);
		if (canStart)
		{
			if (allClearEffect != null)
			{
				allClearEffect.GetEffect().SetActive(false);
			}
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "BT_Start");
			int startDialogue = NrTSingleton<StoryModeManager>.Instance.GetStartDialogue(selectedUnique, selectedIndex);
			if (startDialogue <= 0)
			{
				OnStartDialogueEnd();
				return;
			}
			DialogueDLG dialogueDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DialogueDLG>(G_ID.DLG_Dialogue, string.Empty);
			if (dialogueDLG == null)
			{
				return;
			}
			dialogueDLG.StartDirection(startDialogue);
			dialogueDLG.onEndDirection = OnStartDialogueEnd;
		}
	}

	public void OnStartDialogueEnd()
	{
		// Hands the current selection to the general selection dialog.
		StoryModeGeneralDlg storyModeGeneralDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General, string.Empty);
		if (storyModeGeneralDlg != null)
		{
			storyModeGeneralDlg.SetStoryModeInfo(difficulty, selectedUnique, selectedIndex);
		}
	}

	/// <summary>
	/// The button data is the 0-based index set by SetMissionButton, parsed through its string
	/// form.
	/// </summary>
	public void OnClickMissionSelect(UITextButton obj)
	{
		if (obj.data != null)
		{
			selectedIndex = short.Parse(obj.data.ToString());
			MissionSelect();
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, $"Button_G5_{selectedIndex + 1}");
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
	}

	/// <summary>
	/// Switches to the neighbouring story carried in the button data, keeping the difficulty, then
	/// refreshes the page and the mission.
	/// </summary>
	public void OnClickMoveIndex(UITextButton obj)
	{
		if (obj.data != null)
		{
			selectedUnique = int.Parse(obj.data.ToString());
			PageRefresh();
			MissionSelect();
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
	}

	/// <summary>
	/// Shows the all-clear popup (layer 4) over layer 5 and passes on the button's story unique
	/// string.
	/// </summary>
	public void OnClickAllClear(UITextButton obj)
	{
		if (!(obj == null))
		{
			SetShowLayer(4, true);
			SetShowLayer(5, false);
			SetAllClearComponent(obj.data);
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "Button_AllClear");
		}
	}

	public void OnClickACRClose(UITextButton obj)
	{
		SetShowLayer(4, false);
		SetShowLayer(5, true);
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "Button_ACClose");
	}

	/// <summary>
	/// Plays the sound, then checks the story unique, that the story is fully cleared and that the
	/// reward has not been claimed, showing a message and returning at the first failure. Only then
	/// does it send the request and set the busy flag.
	/// </summary>
	public void OnClickAllClearReward(UITextButton obj)
	{
		if (!isBusyOnClickBuyAllClearReward)
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "GOAL_COMPLETE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			if (!((UnityEngine.Object)obj == (UnityEngine.Object)null))
			{
				string text = obj.data.ToString();
				if (string.IsNullOrEmpty(text))
				{
					Main_UI_SystemMessage.ADDMessage("연의 정보가 유효하지 않습니다. (임시) " + text);
					return;
				}
				int storyUnique = int.Parse(text);
				if (!NrTSingleton<StoryModeManager>.Instance.IsValidUnique(storyUnique))
				{
					Main_UI_SystemMessage.ADDMessage("연의 정보가 유효하지 않습니다. (임시) " + storyUnique);
					return;
				}
				if (userStoryModeInfo.GetAllClearStep(difficulty, storyUnique) == UserStoryModeInfo.eALLCLEAR_STEP.NONE)
				{
					Main_UI_SystemMessage.ADDMessage("진행 중인 연의가 완료되지 않았습니다. (임시)");
					return;
				}
				if (userStoryModeInfo.GetAllClearStep(difficulty, storyUnique) == UserStoryModeInfo.eALLCLEAR_STEP.REWARD)
				{
					Main_UI_SystemMessage.ADDMessage("이미 보상을 수령하였습니다. (임시)");
					return;
				}
				GS_CHAR_STORYMODE_ALLCLEAR_REQ allClearReq = new GS_CHAR_STORYMODE_ALLCLEAR_REQ();
				allClearReq.difficulty = (short)difficulty;
				allClearReq.storyModeUnique = storyUnique;
				allClearReq.rewardUnique = NrTSingleton<StoryModeManager>.Instance.GetAllClearRewardUnique(storyUnique);
				SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_ALLCLEAR_REQ, allClearReq);
				isBusyOnClickBuyAllClearReward = true;
				NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "Button_ACReward");
			}
		}
	}

	/// <summary>
	/// The data is the boxed difficulty set by SetDifficulty. If it cannot be unboxed, the error is
	/// logged and the page is rebuilt at the current difficulty.
	/// </summary>
	public void OnClickMoveDifficulty(UITextButton obj)
	{
		if (obj.data != null)
		{
			StoryModeManager.eDifficulty newDifficulty = difficulty;
			try
			{
				newDifficulty = (StoryModeManager.eDifficulty)obj.data;
			}
			catch (Exception exception)
			{
				TsLog.LogError($"OnClickMoveDifficulty Failed: {exception}");
			}
			difficulty = newDifficulty;
			PageSelect();
		}
	}

	public void OnClickStoryModeGuide(UITextButton obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<StoryModeGuideDlg>(G_ID.DLG_StoryMode_Guide, string.Empty);
	}

	/// <summary>
	/// Opens the item list filtered to action power items. A gold purchase chosen there goes to
	/// OnClickBuyActionPowerUseGold.
	/// </summary>
	public void OnClickConsumItemUse(UITextButton obj)
	{
		DLG_CustomUserItem dLG_CustomUserItem = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (dLG_CustomUserItem != null)
		{
			dLG_CustomUserItem.onClickUseGold = OnClickBuyActionPowerUseGold;
			dLG_CustomUserItem.SetUseBg(false);
			dLG_CustomUserItem.SetItemListByFuncId(Plugin_Item.E_SUPPLY_FUNCTION.VALUE_CHECK_28);
			dLG_CustomUserItem.Show();
		}
	}

	/// <summary>
	/// Gets the item list dialog through Open and plays its close animation.
	/// </summary>
	public void OnClickConsumItemClose(UITextButton obj)
	{
		DLG_CustomUserItem dLG_CustomUserItem = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (dLG_CustomUserItem != null)
		{
			dLG_CustomUserItem.CloseAnimation();
		}
	}

	/// <summary>
	/// The button data is the store item kind as a boxed long. When the store item is item 700001,
	/// the buy-gold dialog asks for the item's amount minus the held count, for example 100 - 30 =
	/// 70. Any other item opens the item purchase box.
	/// </summary>
	private void OnClickBuyActionPowerUseGold(UITextButton obj)
	{
		long itemKind = 0L;
		try
		{
			itemKind = (long)obj.data;
		}
		catch (Exception e)
		{
			Debug.LogError(e);
			return;
		}
		STORE_ITEM itemByKind = NrTSingleton<StoreManager>.Instance.GetItemByKind((int)itemKind);
		if (itemByKind != null)
		{
			if (itemByKind.m_nItemUnique == 700001)
			{
				MsgBox_BuyGold_Dlg.OpenDlg((int)itemByKind.m_nItemNum - (int)Common_Item.GetItemNum(700001L));
				return;
			}
			MsgBox_BuyItem_Dlg msgBox_BuyItem_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG, string.Empty);
			if (msgBox_BuyItem_Dlg != null)
			{
				msgBox_BuyItem_Dlg.SetData(itemByKind);
			}
		}
	}
}
