/*
 * Runs the challenge dialog, in which three tabs switch between challenge groups. Each tab switch
 * rebuilds a scrolling list of rows from the challenge tables and the player's progress, then
 * refreshes the group completion gauge, the all-complete button with its effect, and the per-tab
 * badges. OnInitComponent binds the widgets and wires the callbacks, OnInitData caches the
 * player's UserChallengeInfo, and OnEnter clicks the first tab, which flows through
 * OnClickToolBar, SetChallengeInfo and MakeList. The scroll view calls back into OnReUseNewIndex
 * to paint each row from its ChallengeNLBData. Row buttons claim a reward, open reward details, or
 * run the static shortcut path, which closes the dialog and points the player at a building or a
 * main UI button chosen by the challenge's type code.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PROTOCOL;
using Teldetec.Assets.goods.se_root.goods.Script;
using Teldetec.Memory;

public class ChallengeDlg : Form
{
	/// <summary>
	/// Sizes both per-tab widget arrays and the tab-name array. The tab bar must not have more
	/// buttons than this, or the name loop in OnInitComponent reads past tabName.
	/// </summary>
	private static readonly int TAB_NUM	= 3;
	/// <summary>
	/// Tab opened by GetAutoSelectTab during the tutorial, and when no group has any pending badge
	/// count.
	/// </summary>
	private static readonly int DEFAULT_TAB = 1;

	private UILabel LB_Title = null;
	private UILabel LB_Text1 = null;
	private UILabel LB_Text2 = null;
	private UILabel LB_PerText = null;
	private UITabBar TB_Tab = null;
	/// <summary>
	/// Badge boxes indexed by tab: 0 is daily, 1 is continue and 2 is weekly, the same order
	/// OnClickToolBar maps indices to groups.
	/// </summary>
	private UIBox[] BOX_Notice = new UIBox[TAB_NUM];
	/// <summary>
	/// Per-tab icon shown by SetCompleteIcon when the group's completion reward can be claimed.
	/// </summary>
	private UIBox[] DT_ACIcn = new UIBox[TAB_NUM];
	private BindScrollView NLB_Challenge = null;
	private UIProgressBar PB_Percent = null;
	private UILabel LB_Percent = null;
	private UILabel LB_InitTime = null;
	private UITextButton BT_AllComplete = null;
	private UITextButton BT_Close = null;
	/// <summary>
	/// Created lazily on the first claimable state in SetRewardEffect, and afterwards only toggled
	/// active or inactive rather than recreated.
	/// </summary>
	private BaseEffect allClearEffect = null;

	// 일일, 주간, 연속 도전
	private ChallengeManager.GROUP m_nSelectGroup = ChallengeManager.GROUP.ONEDAY;

	/// <summary>
	/// Mirrors, in display order, the rows added to NLB_Challenge. OnReUseNewIndex uses its count
	/// to reject out-of-range indices, so it must be cleared and refilled together with the scroll
	/// view.
	/// </summary>
	private List<ChallengeNLBData> nlbInfos = new List<ChallengeNLBData>();

	private UserChallengeInfo userChalengeInfo = null;


	private UITextButton m_BT_GooglePad = null;

#region class ChallengeNLBData

	/// <summary>
	/// View model for one list row, filled by MakeList and read back by GetChallengeNLB when a cell
	/// is painted.
	/// </summary>
	private class ChallengeNLBData
	{
		public string listIconImg;
		public string iconImg;
		public string title;
		public string condition;
		public string[] itemIcons;
		public string[] itemInfos;
		public float progressBar;
		public string progressInfo;
		public int nlbIndex;
		public int Index {
			get ; set ; 
		}
		public bool isRecommend = false;
		public bool canReward = false;
		public int challengeUnique;

		public int unique = 0; // 도전과제 uniqueId


		/// <summary>
		/// Must run before reward strings are written, since MakeList stores into itemInfos by slot
		/// and the arrays start null.
		/// </summary>
		public void Init()
		{
			itemIcons	= new string[ChallengeTable.maxRewardNum];
			itemInfos	= new string[ChallengeTable.maxRewardNum];
		}
	}
#endregion

#region AutoMethod
	/// <summary>
	/// Binds every widget by its name in the data-bind context and wires the tab, scroll, close,
	/// all-complete and Google callbacks. Widgets looked up without a null check must exist in the
	/// layout, or later calls on them throw.
	/// </summary>
	public override void OnInitComponent()
	{
		LB_Title = dataBindContext.Get<UILabel >("La_Title");
        LB_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("229");

		LB_Title = dataBindContext.Get<UILabel >("La_text1");
        LB_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("233");

		LB_Title = dataBindContext.Get<UILabel >("La_text2");
        LB_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("234");

		LB_Title = dataBindContext.Get<UILabel >("LB_PerText");
        LB_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("236");

		// 탭 설정
		string[] tabName = new string[TAB_NUM];
		// Indices 0, 1 and 2 line up with the groups chosen in OnClickToolBar, so the names and
		// groups must be kept in the same order.
		tabName[0] = NrTSingleton<TableText>.Instance.GetText("Interface" , "230");// 일일목표
		tabName[1] = NrTSingleton<TableText>.Instance.GetText("Interface" , "231");// 연속도전
		tabName[2] = NrTSingleton<TableText>.Instance.GetText("Interface" , "20099");// 주간 목표
		
		SetBackGround();

		TB_Tab = dataBindContext.Get<UITabBar>("TB_ToolBar1");
		// Sets a name and the shared OnClickToolBar callback on each button, and the callback
		// receives the button index.
		for (int i = 0 ; i < TB_Tab.tabBtn_List.Count; ++i)
		{
			TB_Tab.GetTabInfo((uint)i).tabName = tabName[i];
			TB_Tab.GetTabInfo((uint)i).callback = OnClickToolBar;
		}

		TB_Tab.UpdateTabMenu();

		NLB_Challenge = dataBindContext.Get<BindScrollView>("NLB_Mission");
		NLB_Challenge.isEnableClick = true;
		NLB_Challenge.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		// The scroll view asks this handler to paint a cell whenever a cell is bound to a row's
		// data.
		NLB_Challenge.OnChange += OnReUseNewIndex;	// 질릴때 호출

		for (int i = 0 ; i < TAB_NUM; ++i)
		{
			// Notice boxes are named from 1 while the completion icons below are named from 0, so
			// the two format strings use different offsets.
			string boxKey = string.Format("DT_Notice{0}", i+1);
			BOX_Notice[i] = dataBindContext.Get<UIBox>(boxKey);
			if (BOX_Notice[i] != null)
			{
				// Keeps x and y and places the badge 0.1 in front of the tab bar on z, so it draws
				// over the tabs. The badge starts hidden until UpdateNotice finds a count.
				BOX_Notice[i].transform.localPosition = new Vector3(BOX_Notice[i].transform.localPosition.x, BOX_Notice[i].transform.localPosition.y, TB_Tab.transform.localPosition.z - 0.1f);
				BOX_Notice[i].gameObject.SetActive(false);
			}

			boxKey = string.Format("DT_ACIcn_{0}", i);
			DT_ACIcn[i] = dataBindContext.Get<UIBox>(boxKey);
			if (DT_ACIcn[i] != null)
			{
				DT_ACIcn[i].gameObject.SetActive(false);
			}
		}

		PB_Percent = dataBindContext.Get<UIProgressBar>("PB_GageBar");
		PB_Percent.value = 0;

		BT_Close = dataBindContext.Get<UITextButton>("BT_Close");
		BT_Close.Click = delegate(UITextButton obj) {
			container.Close();
		};

		LB_Percent = dataBindContext.Get<UILabel>("La_PerNum");
		LB_InitTime = dataBindContext.Get<UILabel>("LB_InitTime");

		BT_AllComplete = dataBindContext.Get<UITextButton>("Button_AllComplete");
		if (BT_AllComplete != null)
		{
			BT_AllComplete.Click = OnClickAllComplete;
			// The all-complete button starts with the "2" sprite, the same one SetRewardEffect
			// uses when no group reward is claimable.
			BT_AllComplete.Init_BgSprite("Win_I_StorymodeItem2");
			BT_AllComplete.transform.localPosition = BT_AllComplete.transform.localPosition;
		}

		m_BT_GooglePad = dataBindContext.Get<UITextButton>("BT_GooglePad");
		m_BT_GooglePad.Click = OnClick_GoogleAchievement;

		// The Google achievements button stays visible only when the player signed in with Google
		// auth.
		if( YUI.Instance.GetAuthType() != YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE ) m_BT_GooglePad.gameObject.SetActive (false);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

	/// <summary>
	/// Caches the player's challenge state. If the character or its info is missing, the field
	/// stays null and every method that checks it returns early, leaving the list empty.
	/// </summary>
	public override void OnInitData()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null)
			return;

		userChalengeInfo = myCharInfo.GetUserChallengeInfo();
		if (userChalengeInfo == null)
			return;
	}

	public override void OnShow()
	{
		UpdateNotice();
	}

	/// <summary>
	/// Clicking tab 0 goes through OnClickToolBar, so the daily group is loaded each time the
	/// dialog is entered.
	/// </summary>
	public override void OnEnter()
	{
		NLB_Challenge.depth = container.depth;
		TB_Tab.Clk_TabBtn(0);
	}

	/// <summary>
	/// Refreshes the main screen notice, fires the tutorial's close-button event, and plays the
	/// close sound.
	/// </summary>
	public override void OnClose()
	{
		//메인 UI에 도전과제 알림을 갱신.
		NrTSingleton<ChallengeManager>.Instance.RefreshMainRightNotice();
		//튜토리얼 이벤트 - 창 닫기 버튼 입력.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CHALLENGE_DLG, "BT_Close");
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

	public override void OnRefresh()
	{
	}
#endregion

	/// <summary>
	/// Loads the background from Resources. On failure it only logs a warning and leaves the
	/// texture the layout already had.
	/// </summary>
	private void SetBackGround()
	{
		string strFileName = "Texture/Territory/";

		Texture2D backSprite = ResourceCache.LoadFromResources(strFileName + "territory_general_bg") as Texture2D;
		UITexture backTexture = dataBindContext.Get<UITexture>("DT_PubBG");
		if (backSprite != null)
		{
			backTexture.mainTexture = backSprite;
		}
		else
		{
			Debug.LogWarning(strFileName + "territory_general_bg.png load fail~~!!!");
		}
	}

	/// <summary>
	/// Picks a tab with GetAutoSelectTab, then clicks it, so the list is rebuilt exactly as if the
	/// player had pressed that tab.
	/// </summary>
	public void ChangeTab()
	{
		int tabIndex = GetAutoSelectTab();
		TB_Tab.selectIndex = (uint)tabIndex;
		TB_Tab.Clk_TabBtn(TB_Tab.selectIndex);
	}
	IEnumerator UpdateTabMenu()
	{
		yield return new WaitForSeconds(Time.deltaTime * 2.0f);
		TB_Tab.UpdateTabMenu();
	}

	/// <summary>
	/// Shows a tab's badge with the count of claimable rewards only when the count is positive and
	/// the group's all-complete reward is not yet claimable. In that case SetCompleteIcon shows the
	/// completion icon instead, so the badge is hidden.
	/// </summary>
	public void UpdateNotice()
	{
		if (userChalengeInfo == null)
			return;

		//하루
		int count = NrTSingleton<ChallengeManager>.Instance.GetDayRewardNoticeCount();
		if (0 < count && false == userChalengeInfo.CanGetChallengeCompleteReward(ChallengeManager.GROUP.ONEDAY))
		{
			BOX_Notice[0].gameObject.SetActive(true);
			BOX_Notice[0].text = count.ToString();
		}
		else if (BOX_Notice[0].gameObject.activeSelf)
		{
			BOX_Notice[0].gameObject.SetActive(false);
		}

		//연속
		count = NrTSingleton<ChallengeManager>.Instance.GetContinueRewardNoticeCount();
		if (0 < count && false == userChalengeInfo.CanGetChallengeCompleteReward(ChallengeManager.GROUP.CONTINUE))
		{
			BOX_Notice[1].gameObject.SetActive(true);
			BOX_Notice[1].text = count.ToString();
		}
		else if (BOX_Notice[1].gameObject.activeSelf)
		{
			BOX_Notice[1].gameObject.SetActive(false);
		}

		//주간
		count = NrTSingleton<ChallengeManager>.Instance.GetWeeklyRewardNoticeCount();
		if (0 < count && false == userChalengeInfo.CanGetChallengeCompleteReward(ChallengeManager.GROUP.WEEKLY))
		{
			BOX_Notice[2].gameObject.SetActive(true);
			BOX_Notice[2].text = count.ToString();
		}
		else if (BOX_Notice[2].gameObject.activeSelf)
		{
			BOX_Notice[2].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the list for the group chosen by the last tab click.
	/// </summary>
	public void SetChallengeInfo()
	{
		SetChallengeInfo(m_nSelectGroup);
	}
	
	/// <summary>
	/// Fills the reset-time label, then builds the list. Daily, monthly and weekly each use their
	/// own next-reset getter into the same text template, and any other group, continue included,
	/// hides the label.
	/// </summary>
	public void SetChallengeInfo(ChallengeManager.GROUP group)	//MGR에서 데이터 받아옴
	{
		if (userChalengeInfo == null)
			return;

		if (LB_InitTime != null)
		{
			LB_InitTime.gameObject.SetActive(true);
			if (group == ChallengeManager.GROUP.ONEDAY)
			{
				string timeString = NrTSingleton<TableText>.Instance.GetTextByInterface("2245");
				string nextTime = userChalengeInfo.GetNextDailyInitialzeTime();
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref timeString, timeString, "day", nextTime);
				LB_InitTime.text = timeString;
			}
			else if (group == ChallengeManager.GROUP.MONTHLY)
			{
				string timeString = NrTSingleton<TableText>.Instance.GetTextByInterface("2245");
				string nextTime = userChalengeInfo.GetNextMonthlyInitialzeTime();
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref timeString, timeString, "day", nextTime);
				LB_InitTime.text = timeString;
			}
			else if (group == ChallengeManager.GROUP.WEEKLY)
			{
				string timeString = NrTSingleton<TableText>.Instance.GetTextByInterface("2245");
				string nextTime = userChalengeInfo.GetNextWeeklyInitialzeTime();
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref timeString, timeString, "day", nextTime);
				LB_InitTime.text = timeString;
			}
			else
			{
				LB_InitTime.gameObject.SetActive(false);
			}
		}

		// A null table set clears the rows and returns before MakeList, so the gauge, the effect
		// and the icons keep their previous state.
		Dictionary<int, ChallengeTable> list = NrTSingleton<ChallengeManager>.Instance.GetChallengeTables(group);

		if (list == null)
		{
			NLB_Challenge.Clear();
			return;
		}
		
		// Stores the group on the button so that OnClickAllComplete can cast it back when the
		// button is pressed.
		BT_AllComplete.data = group;

		MakeList(group, list);
	}

	/// <summary>
	/// Turns each enabled challenge into a row and shows them in three blocks: the recommended row
	/// first, then completed rows by ascending unique, then uncompleted rows by descending
	/// progress. Ordering is done here because rows are appended to the scroll view in the order
	/// added.
	/// </summary>
	private void MakeList(ChallengeManager.GROUP group, Dictionary<int, ChallengeTable> challengeInfos)
	{
		NLB_Challenge.Clear();
		nlbInfos.Clear();

		if (userChalengeInfo == null)
			return;


		List<ChallengeTable> challengeList = NrTSingleton<ChallengeManager>.Instance.GetEnableChallengeList(challengeInfos);
		// Compared with each table's unique below, and the matching row goes to the top whatever
		// its state.
		int recommendUnique = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();


		//. 인덱스, 추천
		//. 완료한 미션
		//. 완료하지 못한 미션
		ChallengeNLBData toRecommendData = new ChallengeNLBData();
		// toRecommendData starts empty with challengeUnique 0, and the positive-unique check below
		// is what stops that empty row from being shown.
		List<ChallengeNLBData> completeLists = new List<ChallengeNLBData>();
		List<ChallengeNLBData> unCompleteLists = new List<ChallengeNLBData>();


		// 데이터추가
		foreach(ChallengeTable data in challengeList)
		{
			ChallengeNLBData nlbData = new ChallengeNLBData();
			nlbData.Init();			

			UserChallengeInfo.ChallengeStatus status = userChalengeInfo.GetChallengeStatus(data);
			bool isUserComplete = status.isCleared;

			string titleColor = status.colorText;

			nlbData.canReward = status.canReward;
			nlbData.unique = data.m_Unique;

			nlbData.listIconImg = data.m_szListIcon;
			nlbData.iconImg = data.m_szIconKey;
			nlbData.title = NrTSingleton<TableText>.Instance.GetText("challenge", data.m_szTitleTextKey);
			nlbData.challengeUnique = data.m_Unique;
			
			string txtCondition = NrTSingleton<TableText>.Instance.GetText("challenge", data.m_szConditionTextKey);
			// The status colour prefix is placed before the condition text, so the whole condition
			// line is tinted.
			nlbData.condition = titleColor + txtCondition;

			int rewardIndex = 0;
			// Packs rewards into itemInfos from slot 0 and skips entries whose type is zero or
			// negative. For example, types {0, 1, 2} fill slot 0 from entry 1 and slot 1 from
			// entry 2. A positive type other than 1 or 2 still takes a slot, with an empty string.
			for (int i=0; i<ChallengeTable.maxRewardNum; ++i)
			{
				if (data.m_RewardInfo[i].type <= 0)
					continue;

				UIBaseInfoLoder itemBase = null;
				string rewardStr = string.Empty;
				// For type 1 the shown amount is param2. For type 2 the amount is param1, and a
				// fixed item texture is used instead of an item named by the entry.
				if (data.m_RewardInfo[i].type == 1)
				{
					itemBase = Item_Total_Manager.Get_Instance().Get_Item_Texture(data.m_RewardInfo[i].param1);
					rewardStr = data.m_RewardInfo[i].param2.ToString();
				}
				else if (data.m_RewardInfo[i].type == 2)
				{
					itemBase = Item_Total_Manager.Get_Instance().Get_Item_Texture(700091);
					rewardStr = data.m_RewardInfo[i].param1.ToString();
				}

				nlbData.itemInfos[rewardIndex] = rewardStr;
				++rewardIndex;
			}

			Challenge_Info info = userChalengeInfo.GetUserChallengeInfo(data.m_nGroup, data.m_TypeInfo.type, data.m_TypeInfo.target);
			ChallengeManager.ChallengeProgressInfo progress = NrTSingleton<ChallengeManager>.Instance.GetChallengeProgressInfo(data, info);
			// Division is done in float, so 3 of 5 gives 0.6, shown as "3/5". A conditionValue of
			// 0 yields infinity or NaN rather than an exception.
			float progressBar = (float)progress.progressValue/(float)progress.conditionValue;


			nlbData.progressBar = progressBar;
			nlbData.progressInfo = string.Format("{0}/{1}", progress.progressValue, progress.conditionValue);

			// The recommended row is kept out of both sorted lists. Hidden challenges are dropped
			// only while uncompleted, so a hidden challenge appears once it is cleared.
			if (data.m_Unique == recommendUnique)
			{
				nlbData.isRecommend = true;
				toRecommendData = nlbData;
			}
			else if (isUserComplete)
			{
				completeLists.Add(nlbData);
			}
			else
			{
				if (false == data.m_bHidden)
				{
					unCompleteLists.Add(nlbData);
				}
			}
		}

		// 리스트 노출시키기
		if (0 < toRecommendData.challengeUnique)
		{
			AddNewListItem(toRecommendData);
		}

		completeLists.Sort((ChallengeNLBData x, ChallengeNLBData y) => {
			return x.unique.CompareTo(y.unique);
		});

		for (int i=0; i<completeLists.Count; ++i)
		{
			AddNewListItem(completeLists[i]);
		}

		unCompleteLists.Sort((ChallengeNLBData x, ChallengeNLBData y) => {
			// Descending by progress, with ties broken by ascending unique. Rows at 0.5 with
			// uniques 12 and 7 and a row at 0.8 with unique 20 come out as 20, 7, 12.
			int compare = y.progressBar.CompareTo(x.progressBar);
			compare = (compare == 0)? x.unique.CompareTo(y.unique) : compare;
			return compare;
		});

		for (int i=0; i<unCompleteLists.Count; ++i)
		{
			AddNewListItem(unCompleteLists[i]);
		}

		// Runs after the rows are added, so the gauge and the completion state match the group
		// just listed. refreshNotice stays false here, so tab badges are not recomputed.
		RefreshCompleteAchieveInfo(group);

		NLB_Challenge.Repostiion();
	}

	/// <summary>
	/// Refreshes the group gauge, the all-complete effect and the tab completion icon. Passing
	/// refreshNotice true also re-runs UpdateNotice when the group reward is not claimable.
	/// </summary>
	public void RefreshCompleteAchieveInfo(ChallengeManager.GROUP group, bool refreshNotice = false)
	{
		SetCompleteInfo(group);
		SetRewardEffect(group);
		SetCompleteIcon(group, refreshNotice);
	}

	private void SetCompleteInfo(ChallengeManager.GROUP group)
	{
		if (userChalengeInfo == null)
			return;

		Int64 currAchieve=0;
		Int16 totalAchieve=0;
		userChalengeInfo.GetCompleteAchieveInfo(group, out currAchieve, out totalAchieve);

		LB_Percent.text = string.Format("{0}/{1}", currAchieve, totalAchieve);
		// With 7 of 10 the label reads "7/10" and the bar gets 0.7. A total of 0 makes the float
		// division give NaN or infinity.
		PB_Percent.value = (float)currAchieve/(float)totalAchieve;
	}

	private void SetRewardEffect(ChallengeManager.GROUP group)
	{
		if (userChalengeInfo == null)
			return;

		// When the group's all-complete reward is claimable, the button switches to the
		// highlighted sprite and shows the effect. The effect is built only once and is parented
		// to the button with an infinite lifetime.
		if (BT_AllComplete != null && userChalengeInfo.CanGetChallengeCompleteReward(group))
		{
			BT_AllComplete.Init_BgSprite("Win_I_StorymodeItem");
			if (allClearEffect != null)
			{
				allClearEffect.GetEffect().SetActive(true);
			}
			else
			{
				Vector3 localPosition = Vector3.zero;
				allClearEffect = BaseEffectManager.GetInstance().CreateUnit(
					base.formId, base.container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE,
					BT_AllComplete.gameObject, BT_AllComplete.gameObject, "Fx_Reward",
					float.PositiveInfinity, localPosition);
			}
		}
		else
		{
			BT_AllComplete.Init_BgSprite("Win_I_StorymodeItem2");
			if (allClearEffect != null)
			{
				allClearEffect.GetEffect().SetActive(false);
			}
		}
	}

	/// <summary>
	/// Maps a group to its tab slot: weekly goes to 2, and any other group goes to its enum integer
	/// value minus one. The slot indexes both DT_ACIcn and BOX_Notice.
	/// </summary>
	private void SetCompleteIcon(ChallengeManager.GROUP group, bool refreshNotice)
	{
		int groupIndex = 0;
		if (group == ChallengeManager.GROUP.WEEKLY)
		{
			groupIndex = 2;
		}
		else
		{
			groupIndex = (int)group - 1;
		}



		if (DT_ACIcn[groupIndex] == null || userChalengeInfo == null)
			return;

		// The completion icon and the count badge are not shown together. A claimable group reward
		// hides the badge, and otherwise the badge is left as UpdateNotice last set it unless
		// refreshNotice asks for a refresh.
		if (userChalengeInfo.CanGetChallengeCompleteReward(group))
		{
			DT_ACIcn[groupIndex].gameObject.SetActive(true);
			BOX_Notice[groupIndex].gameObject.SetActive(false);
		}
		else
		{
			DT_ACIcn[groupIndex].gameObject.SetActive(false);
			if (refreshNotice) UpdateNotice();			
		}
	}
	

	/// <summary>
	/// Adds to nlbInfos and to the scroll view together, so the two keep the same order and count.
	/// </summary>
	private void AddNewListItem(ChallengeNLBData data)
	{
		nlbInfos.Add(data);
		NLB_Challenge.AddItem(data);
	}

	/// <summary>
	/// Paints one cell from a row. Reward art comes from the first reward entry with a positive
	/// type, falling back to entry 0's param1 when none has one. The amount label always shows
	/// itemInfos[0], which MakeList filled from that same first positive entry.
	/// </summary>
	private void GetChallengeNLB(ref LoopBaseItem _cell, ChallengeNLBData _data)
	{
		ChallengeTable.RewardInfo[] rewardInfo = NrTSingleton<ChallengeManager>.Instance.GetChallengeRewards(_data.challengeUnique);

		Item_Total_Manager item_manager = Item_Total_Manager.Get_Instance();

		UISprite bg = _cell.dataContext.Get<UISprite>("DT_MissionBG");
		bg.spriteName = _data.listIconImg;
		bg.atlas = AtlasMgr.Instance.GetAtlasBySpriteName(_data.listIconImg);

		Item_Slot slot	= _cell.dataContext.Get<Item_Slot>("DT_MissionIcn");
		slot.gameObject.SetActive(false);

		_cell.dataContext.Get<UILabel>("LB_MissonTitle").text = _data.title;

		//. 보상용 아이템
		var rewardItemUnique = rewardInfo[0].param1;
		for (int i = 0; i < rewardInfo.Length; ++i)
		{
			if (rewardInfo[i].type <= 0)
				continue;

			// Type 2 rewards use the same fixed item as MakeList, so the texture and the amount
			// describe the same reward.
			rewardItemUnique = (rewardInfo[i].type == 2) ? 700091 : rewardInfo[i].param1;
			break;
		}
		_cell.dataContext.Get<UITexture>("DT_ItemImage").mainTexture = AtlasMgr.Instance.GetTexture2D(item_manager.Get_Item_SpriteName(rewardItemUnique));
		_cell.dataContext.Get<UILabel>("LB_ItemName").text = _data.itemInfos[0];

		//. 진행도
		_cell.dataContext.Get<UIProgressBar>("PB_ExpGage").value = _data.progressBar;
		_cell.dataContext.Get<UILabel>("La_ExpNum").text = _data.progressInfo;

		//. 상세보기, 이동, 보상버튼 셋팅.
		UITextButton bt_Detail = _cell.dataContext.Get<UITextButton>("BT_DetailReward");
		bt_Detail.data = _data.challengeUnique;
		bt_Detail.Click = OnClickRewardDetailPress;


		UITextButton bt_Move = _cell.dataContext.Get<UITextButton>("BT_Movement");
		UITextButton bt_Reward = _cell.dataContext.Get<UITextButton>("BT_Reward");
		// Reward-ready rows show only the reward button, and all other rows show only the shortcut
		// button. Both buttons carry the challenge unique in data for their click handlers.
		if (_data.canReward)
		{
			bt_Move.gameObject.SetActive(false);
			bt_Reward.gameObject.SetActive(true);

			bt_Reward.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("317"), 0);
			bt_Reward.data = _data.challengeUnique;
			bt_Reward.Click = OnClickReward;
		}
		else
		{
			bt_Move.gameObject.SetActive(true);
			bt_Reward.gameObject.SetActive(false);

			bt_Move.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1799");
			bt_Move.data = _data.challengeUnique;
			bt_Move.Click = OnClickShortcut;
		}

		string completeStr = string.Empty;
		// The recommended badge takes priority, and the completed badge is shown only for
		// non-recommended rows whose reward can be claimed. Any other row hides the badge.
		if (_data.isRecommend)
		{
			completeStr = "Win_I_ Recommended";
		}
		else if (false == _data.isRecommend && _data.canReward)
		{
			completeStr = "Win_I_ Complete01";
		}

		UISprite completeIcon	= _cell.dataContext.Get<UISprite>("DT_Complete");
		if (completeStr != string.Empty)
		{
			completeIcon.gameObject.SetActive(true);
			completeIcon.spriteName = completeStr;
			completeIcon.atlas = AtlasMgr.Instance.GetAtlas(completeStr);
		}
		else
		{
			completeIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns without painting when the row's Index is negative or not below the number of rows in
	/// nlbInfos.
	/// </summary>
	private void OnReUseNewIndex(LoopBaseItem _cell, object _data)
	{
		int index = ((ChallengeNLBData)_data).Index;
		if(index < 0 || index+1 > nlbInfos.Count)
			return;

		LoopBaseItem cell = _cell;
		GetChallengeNLB(ref cell, (ChallengeNLBData)_data);
	}

	#region Delegate

	/// <summary>
	/// Reads the challenge unique back from the button's data through its string form, then opens
	/// the reward dialog and passes it that challenge's reward list. Nothing happens if the dialog
	/// does not open.
	/// </summary>
	public void OnClickRewardDetailPress(UITextButton obj)
	{
		if (obj == null)
			return;
		
		int challengeUnique = int.Parse(obj.data.ToString());
		ChallengeTable.RewardInfo[] rewardInfo = NrTSingleton<ChallengeManager>.Instance.GetChallengeRewards(challengeUnique);
		

		Challenge_Reward detail = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Challenge_Reward>(G_ID.DLG_Challenge_reward, string.Empty);
		if (detail == null)
			return;

		detail.SetRewardInfo(rewardInfo);
	}	

	/// <summary>
	/// Sets list item data indices 14 through 22 inclusive to the same show flag.
	/// </summary>
	private void SetNewListItemDetail(UnityForms.NewListItem item, bool show)
	{
		for (int i = 14; i <= 22; ++i)
		{
		    item.SetListItemData(i, show);
		}
	}


	/// <summary>
	/// Static, so one pending reward request blocks reward clicks from every instance until the
	/// manager calls OnChallengeReward.
	/// </summary>
	static public bool m_bRequest = false;

	static public void OnChallengeReward()
	{
		m_bRequest = false;
	}

	// 보상 받기
	static public void OnClickReward(UITextButton obj)
	{
		if (null == obj)
			return;
		if (m_bRequest)
			return;

		int challengeUnique = int.Parse(obj.data.ToString());
		NrTSingleton<ChallengeManager>.Instance.RequestChallengeReward(challengeUnique, OnChallengeReward);
		m_bRequest = true;

		//튜토리얼 이벤트 시스템을 위한 핸들러.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CHALLENGE_DLG, "BT_Reward", obj.data);
		
		if(null == MonoBehaviour_Singleton<UIMgr>.Instance.Get<DlgCharLevelup>(G_ID.DLG_CHAR_LEVELUP))
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "MISSION_COMPLETE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}
	#endregion

	public void OnClickToolBar(uint _index)
	{
		// The local variable shadows the field. An index outside 0 to 2 leaves it at NONE, which
		// SetChallengeInfo handles by hiding the reset-time label.
		ChallengeManager.GROUP m_nSelectGroup = ChallengeManager.GROUP.NONE;
		switch(_index)
		{ 
			case 0: m_nSelectGroup = ChallengeManager.GROUP.ONEDAY; break; 
			case 1: m_nSelectGroup = ChallengeManager.GROUP.CONTINUE; break;
			case 2: m_nSelectGroup = ChallengeManager.GROUP.WEEKLY; break;
		}

		this.m_nSelectGroup = m_nSelectGroup;
		SetChallengeInfo(this.m_nSelectGroup);
	}

	/// <summary>
	/// Opens the group completion dialog for the group stored on the button by SetChallengeInfo,
	/// and hides the reward effect once it has been pressed.
	/// </summary>
	public void OnClickAllComplete(UITextButton obj)
	{
		if (obj == null)
			return;

		Challenge_CompleteDLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Challenge_CompleteDLG>(G_ID.DLG_Challenge_Complete, string.Empty);
		dlg.SetChallengeGroup((ChallengeManager.GROUP)obj.data);
		dlg.Show(); 

		if (allClearEffect != null)
		{
			allClearEffect.GetEffect().SetActive(false);
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	//. 구글 도전과제
	private void OnClick_GoogleAchievement(UITextButton obj)
	{
		YUI.Instance.Google.ShowAchievements();
	}
	
	#region Challenge_Shortcut
	/// <summary>
	/// During the tutorial this returns DEFAULT_TAB. If all three counts are equal it returns 0, or
	/// DEFAULT_TAB when they are all zero. Otherwise the first key met with a strictly greater
	/// count wins: counts {2, 5, 5} give tab 1. The third count comes from the monthly getter.
	/// </summary>
	private int GetAutoSelectTab()
	{
		if (TUTORIAL_MODE.onTutorial)
		{
			return DEFAULT_TAB;
		}

		Dictionary<int, int> notices = new Dictionary<int, int>();
		notices[0] = NrTSingleton<ChallengeManager>.Instance.GetDayRewardNoticeCount();
		notices[1] = NrTSingleton<ChallengeManager>.Instance.GetContinueRewardNoticeCount();
		notices[2] = NrTSingleton<ChallengeManager>.Instance.GetMonthlyRewardNoticeCount();

		//다 같으면..
		if (notices[0] == notices[1] && notices[0] == notices[2])
		{
			if (notices[0] == 0) //다 없음..
			{
				return DEFAULT_TAB;
			}

			//다 있음
			//일일로.
			return 0;
		}


		//다른경우면 강조 많은 걸로
		int maxCount = 0;
		int maxCountTab = DEFAULT_TAB;
		foreach(KeyValuePair<int, int> each in notices)
		{
			if (each.Value > maxCount)
			{
				maxCount = each.Value;
				maxCountTab = each.Key;
			}
		}

		return maxCountTab;
	}

	/// <summary>
	/// 도전과제 바로가기 이동 처리담당.
	/// </summary>
	/// <param name="obj">도전과제 데이터의 unique 값을 들고있음.</param>
	public static void OnClickShortcut(UITextButton obj)
	{
        // The click sound plays before the tutorial and null checks, so it is heard even when the
        // shortcut does nothing.
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (TUTORIAL_MODE.onTutorial) 
			return;
		if (obj == null)
			return;

		int challengeUnique = -1;
		try{
			// Unboxes the data as an int. On failure the exception is logged, the value stays -1,
			// and the check below returns.
			challengeUnique = (int)obj.data;
		}
		catch(Exception ex){
			Debug.Log(string.Format("{0}: {1}", obj.data, ex));
		}

		if (challengeUnique <= 0)
			return;

		ChallengeTable challengeTable = NrTSingleton<ChallengeManager>.Instance.GetChallengeTable(challengeUnique);

		//지금 씬이 월드냐.
		if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
		{
			//바로가기 월드에서의 처리.
			WorldShortcut(challengeTable);
		}
		else if (Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.TERRITORY)
		{
			//바로가기 영지에서의 처리.
			TerritoryShortcut(challengeTable);
		}


		//도전과제 창을 닫음.
		ChallengeDlg challengeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<ChallengeDlg>(G_ID.CHALLENGE_DLG);
		if (challengeDlg != null)
		{
			challengeDlg.Close();
		}

		//도전과제 완료 창을 닫음.
		UnityForms.EzForm dlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.DLG_Challenge_Complete);
		if (dlg != null)
		{
			dlg.Close();
		}
		//튜토리얼 이벤트 시스템을 위한 핸들러.(이동버튼 클릭시 발생하는 경우 체크)
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CHALLENGE_DLG, "BT_Reward", challengeTable.m_TypeInfo.target);
	}

	/// <summary>
	/// 영지씬에서의 도전과제 바로가기에 대한 손가락 처리.
	/// </summary>
	/// <param name="table">도전과제 테이블</param>
	private static void TerritoryShortcut(ChallengeTable table)
	{
		if (table == null)
			return;
		
		int extraParam = table.m_TypeInfo.target;

		DLG_TerritoryMain territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
		if (territory == null)
			return;

		switch ((ChallengeManager.CHALLENGECODE)(table.m_TypeInfo.type))
		{
		//. S
		#region TERRITORY
		case ChallengeManager.CHALLENGECODE.BUILDING_LEVEL:
		{
			int pos = territory.GetHighLevelBuildingPos(extraParam);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           extraParam, 
			                           extraParam, 
			                           table.m_szMoveUI);
		}
		break;

		case ChallengeManager.CHALLENGECODE.BUILDING_UNLOCK:	//건물해금 
		break;

		case ChallengeManager.CHALLENGECODE.BUILDING_BUILD:
		case ChallengeManager.CHALLENGECODE.BUILDING_COUNT:
		{     
			// Goes straight to the not-built path without the selection effect, with extraParam as
			// both the building and the preset.
			HandleForNotBuilt(territory, extraParam, extraParam, false);
		}
		break;

		case ChallengeManager.CHALLENGECODE.BUILDING_LEVEL_2EA:
		case ChallengeManager.CHALLENGECODE.BUILDING_LEVEL_3EA:
		case ChallengeManager.CHALLENGECODE.BUILDING_LEVEL_4EA:
		{
			int pos = territory.GetBelowLevelBuildingPos(extraParam, table.m_TypeInfo.count);			
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           extraParam, 
			                           extraParam, 
			                           table.m_szMoveUI);
		}
		break;

		case ChallengeManager.CHALLENGECODE.ANY_BUILDING_UPGRADE_ONCE: //1회 건물 업그레이드
		case ChallengeManager.CHALLENGECODE.ANY_BUILDING_UPGRADE_ADD:	//n회 건물 업그레이드
		{
			int pos = -1;
			Protocol.Plugin.Define.Building building = null;
			// A positive work cell together with a building whose build time has not ended means
			// an upgrade is already running.
			int workingCellPos = UserTerritroyManager.Get_NormalWorkCell();

			if (0 < workingCellPos)
			{
				building = Common_Building_Manager.Get_UserBuilding(workingCellPos);
			}

			if (null != building && false == Plugin_Common.Is_End_Time(building.BuildingTime))
			{
				// 건설중인 게 있으면 우선 해당 건물을 포커싱 한다.
				pos = building.Cellpos;
				if (0 < pos)
				{
					territory.PanelMoveAndFocusToBuild(pos);
				}
			}
			else
			{
				// 가장 낮은 레벨의 건물을 찾는다.
				pos = territory.GetLowLeveBuildingCellPos();
				if (0 < pos)
				{
					territory.PanelMoveAndFocusBuildingFunction(pos, "BT_Upgrade");
				}
			}
		}
		break;

		case ChallengeManager.CHALLENGECODE.SOLDIER_TRAINING_START_ONCE:	//1회 병사 양성 시작
		case ChallengeManager.CHALLENGECODE.SOLDIER_TRAINING_ADD:			//n회 병사 양성 시작
		case ChallengeManager.CHALLENGECODE.SOLDIER_TRAINING_DONE_ONCE:		//1회 병사 양성 완료
		{
			// Looks up which building trains the target soldier, then focuses or builds that
			// building. The soldier target is kept as the preset data.
			int buildingUnique = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDIndex(extraParam);
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           extraParam,
			                           table.m_szMoveUI);
		}
		break;

		case ChallengeManager.CHALLENGECODE.SOLDIERWEAPON_TRAINING_ONCE:
		{
			// Same as the soldier case above, except the training building is looked up from a
			// weapon id, cast to short.
			int buildingUnique = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDIndexByWeapon((short)extraParam);
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           extraParam,
			                           table.m_szMoveUI);
		}
		break;

		case ChallengeManager.CHALLENGECODE.EXPEDITION_START_UNIQUE_COUNT:	//원정 1회 명령하기 (다른 원정 target을 파도타기로 명령)
		case ChallengeManager.CHALLENGECODE.EXPEDITION_START_COUNT_ONCE:	//1회 원정 명령하기 
		case ChallengeManager.CHALLENGECODE.EXPEDITION_START_COUNT:			//n회 원정 명령하기
		case ChallengeManager.CHALLENGECODE.EXPEDITION_DONE_COUNT_ONCE:		//1회 원정 완료하기
		case ChallengeManager.CHALLENGECODE.EXPEDITION_DONE_COUNT:			//n회 원정 완료하기
		{
			int buildingUnique = 1500;	//원정의 빌딩 유니크는 1500
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);			
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           buildingUnique,
			                           table.m_szMoveUI);
		}
			break;

		case ChallengeManager.CHALLENGECODE.PUB_GENERAL_BUY_COUNT:	//6번 건물 (장터)
		case ChallengeManager.CHALLENGECODE.STORYMODE_CLEAR:		//스토리모드 클리어 하기
		case ChallengeManager.CHALLENGECODE.STORYMODE_CLEAR_COUNT:	//사령부 6번짜리 건물 방문
		{
			// This cell position is passed directly, with no check that the building exists.
			territory.PanelMoveAndFocusBuildingFunction(6, table.m_szMoveUI);
		}
		break;

		case ChallengeManager.CHALLENGECODE.TIME_REWARD_COUNT:	// 체력단련실
		{
			territory.PanelMoveAndFocusToBuild(16);	// 16번이 훈련소.
		}
		break;

		case ChallengeManager.CHALLENGECODE.RESOURCE_EXPANSION_COUNT:
		{
			// Moves to the resource expansion that extraParam names, not to a building.
			territory.PanelMoveAndFocusToExpansion(extraParam);
		}
		break;

		#endregion
		//. E

		//. S
		#region WORLD
		case ChallengeManager.CHALLENGECODE.CATSLE_ATTACK_COUNT_ONCE:	//성 공격의 경우, 0이든 1이든
		case ChallengeManager.CHALLENGECODE.CATSLE_ATTACK_COUNT:		//성 공격
		case ChallengeManager.CHALLENGECODE.MONSTER_ATTACK_COUNT_ONCE:	//몬스터 공격의 경우, 0이든 1이든
		case ChallengeManager.CHALLENGECODE.MONSTER_ATTACK_COUNT:		//몬스터 공격
		case ChallengeManager.CHALLENGECODE.WORLD_RESOURCE_ONCE:		//지역 채집의 경우, 0이든 1이든
		case ChallengeManager.CHALLENGECODE.WORLD_RESOURCE_ADD:			//지역 채집
		{
			// Any focus effect already shown is removed before the world button is highlighted.
			FocusEffect.DisableEffect();
			FocusEffect.CreateMainUIFocusEffect(G_ID.WORLD_DLG, "BT_World");
		}
		break;
		#endregion
		//. E

		//. S
		#region SOLDIER
		case ChallengeManager.CHALLENGECODE.FORGE_PIECE_START_COUNT_ONCE: //무기 단련
		case ChallengeManager.CHALLENGECODE.FORGE_PIECE_START_COUNT_ADD: //무기 단련
		case ChallengeManager.CHALLENGECODE.FORGE_PIECE_DONE_COUNT_ONCE: //무기 단련
		case ChallengeManager.CHALLENGECODE.FORGE_PIECE_DONE_COUNT_ADD: //무기 단련
		{
			int buildingUnique = 800;
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           buildingUnique,
			                           table.m_szMoveUI);
		}
		break;

		case ChallengeManager.CHALLENGECODE.ALTAR_COUNT_ONCE: //조각 달성
		case ChallengeManager.CHALLENGECODE.ALTAR_COUNT_ADD: //조각 달성
		{
			int buildingUnique = 200;
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           buildingUnique,
			                           table.m_szMoveUI);
		}
		break;

		// 무역
		case ChallengeManager.CHALLENGECODE.TRADE_COUNT_ONCE: //교역 계약 체결
		case ChallengeManager.CHALLENGECODE.TRADE_COUNT_ADD: //교역 계약 체결
		{
			territory.PanelMoveAndFocusBuildingFunction(15, table.m_szMoveUI);
		}
		break;

		// 의무대
		case ChallengeManager.CHALLENGECODE.MEDICAL_COUNT_ONCE: //이감
		case ChallengeManager.CHALLENGECODE.MEDICAL_COUNT_ADD: //이감
		{
			int buildingUnique = 2100;
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           buildingUnique,
			                           table.m_szMoveUI);
		}
		break;
		#endregion
		//. E

		//. S
		#region CHARACTER
		case ChallengeManager.CHALLENGECODE.GOONZU_NAME_CHANGE:
		break;

		case ChallengeManager.CHALLENGECODE.GOONZU_SKILL_SET:
		case ChallengeManager.CHALLENGECODE.GOONZU_SKILL_SET_COUNT:
		{
			FocusEffect.CreateMainUIFocusEffect(G_ID.INVENTORY_DLG, "BT_Character01");
		}
		break;

		case ChallengeManager.CHALLENGECODE.VIP_ACTIVATE:
		{
			FocusEffect.CreateMainUIFocusEffect(G_ID.INVENTORY_DLG, "BT_vip");
		}
		break;
		#endregion
		//. E

		//. S
		#region GUILD
		case ChallengeManager.CHALLENGECODE.GUILD_SUPPORT_COUNT:
		case ChallengeManager.CHALLENGECODE.GUILD_CREATE_OR_JOIN:
		case ChallengeManager.CHALLENGECODE.GUILD_SKILL_RESEARCH_COUNT:
		{
			FocusEffect.CreateMainUIFocusEffect(G_ID.GUILDINFO_DLG, "BT_Alliance");
		}
		break;
		#endregion
		//. E

		//. S
		#region REWARD
		case ChallengeManager.CHALLENGECODE.DAILY_REWARD:
		{
			int buildingUnique = 900; //본부
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           buildingUnique,
			                           table.m_szMoveUI);
		}
		break;
		#endregion
		//. E

		//. S
		#region SETTING
		case ChallengeManager.CHALLENGECODE.BUILDING_GENERAL_SET:
		{
			int pos = territory.GetHighLevelBuildingPos(extraParam);
			// For this one building unique, an already built, non-lazy building gets the
			// "BT_2Defense" button, and the function button is forced.
			bool isEditGoonzu = extraParam == 2500;
			string uiParser = table.m_szMoveUI;
			if (isEditGoonzu && territory.IsLazyBuilding(pos) == false)
			{
				uiParser = "BT_2Defense";
			}
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           extraParam, 
			                           extraParam,
			                           uiParser,
			                           isEditGoonzu);
		}
		break;
		#endregion
		//. E

		//. S
		#region ETC
		//인재소		
		case ChallengeManager.CHALLENGECODE.STAFF_OFFICE_RESERCH_START:
		case ChallengeManager.CHALLENGECODE.STAFF_OFFICE_RESERCH_DONE:
		case ChallengeManager.CHALLENGECODE.STAFF_OFFICE_RESERCH_START_COUNT:
		case ChallengeManager.CHALLENGECODE.STAFF_OFFICE_RESERCH_DONE_COUNT:
		{
			int buildingUnique = 1600;
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			HandleBuildOrFocusFunction(territory, 
			                           pos, 
			                           buildingUnique, 
			                           buildingUnique,
			                           table.m_szMoveUI);
			// Books the focus under the START code for all four staff office codes, carrying the
			// target so the finger can be placed after the building opens.
			NrTSingleton<ChallengeManager>.Instance.BookFocus(ChallengeManager.CHALLENGECODE.STAFF_OFFICE_RESERCH_START, extraParam);
		}
		break;

		//장비강화
		case ChallengeManager.CHALLENGECODE.ITEM_UPGRADE_COUNT:
		{
			FocusEffect.CreateMainUIFocusEffect(G_ID.GUILDINFO_DLG, "BT_Inventory");
		}
		break;

		case ChallengeManager.CHALLENGECODE.MGMG_QUEST_COUNT:
		{
			FocusEffect.CreateMainUIFocusEffect(G_ID.INVENTORY_DLG, "BT_Character01");
			//인벤토리 내부 퀘스트에 손가락 위치시키기.
			NrTSingleton<ChallengeManager>.Instance.BookFocus(ChallengeManager.CHALLENGECODE.MGMG_QUEST_COUNT, extraParam);
		}
		break;

		case ChallengeManager.CHALLENGECODE.BUY_GOLD:
		{
			FocusEffect.CreateMainUIFocusEffect(G_ID.GUILDINFO_DLG, "BT_Store");
		}
		break;

		//. 콜로세움
		case ChallengeManager.CHALLENGECODE.COLOSSEUM_BATTLE_COUNT:
		case ChallengeManager.CHALLENGECODE.COLOSSEUM_REGISTER_GENERAL:
		{
			int buildingUnique = 2800;
			int pos = territory.GetHighLevelBuildingPos(buildingUnique);
			// Unlike most building cases this has no not-built fallback: the found position is
			// focused as returned.
			territory.PanelMoveAndFocusToBuild(pos);
		}
		break;
		#endregion
		//. E

		//. S
		#region NONE
		case ChallengeManager.CHALLENGECODE.THIEF_CATCH_COUNT:
		case ChallengeManager.CHALLENGECODE.USE_GOLD:
		{
			//World문의로 인해 안가는 것으로 TD협의함.
		}
		break;
		#endregion
		//. E
		}
	}	

	/// <summary>
	/// 영지 건물 이동에 대한 처리.
	/// </summary>
	/// <param name="territory">영지 다이얼로그 핸들</param>
	/// <param name="pos">건물 위치</param>
	/// <param name="buildingUnique">빌딩 유니크</param>
	/// <param name="presetData">건물 눌렀을 시 프리셋 설정</param>
	/// <param name="uiParser">다이얼로그 열기 버튼 uiParser</param>
	public static void HandleBuildOrFocusFunction(DLG_TerritoryMain territory, int pos, int buildingUnique, 
	                                              int presetData, string uiParser, bool forceFuncButton=false)
	{
		//지어졌나.
		if (pos > 0)
		{
			territory.PanelMoveAndFocusBuildingFunction(pos, uiParser, forceFuncButton);
		}
		else
		{
			HandleForNotBuilt(territory, buildingUnique, presetData, true);
		}
	}

	/// <summary>
	/// Asks the territory for a cell to guide building on, focuses it, then presets the dialog data
	/// so that selecting the building opens the intended dialog.
	/// </summary>
	private static void HandleForNotBuilt(DLG_TerritoryMain territory, int buildingUnique, int presetData, bool selectEffect = true)
	{
		if (territory == null)
			return;

		int pos = territory.NotBuiltBuildingShortCutHandle(buildingUnique);
		territory.PanelMoveAndFocusToBuild(pos, selectEffect);

		//건물을 선택하여 다이얼로그를 실행시킴. 바텀UI갱신 막기용.
		territory.DataPreSetting(presetData);

		return;
	}

	/// <summary>
	/// World 씬에서의 도전과제 바로가기.
	/// </summary>
	/// <param name="table">도전과제 테이블</param>
	private static void WorldShortcut(ChallengeTable table)
	{
		if (table == null)
			return;

		//. 도전과제의 조건에 따라 처리.
		switch ((ChallengeManager.CHALLENGECODE)(table.m_TypeInfo.type))
		{
		case ChallengeManager.CHALLENGECODE.MONSTER_ATTACK_COUNT_ONCE:
		case ChallengeManager.CHALLENGECODE.MONSTER_ATTACK_COUNT:
		{ //몬스터 공격			
			FocusEffect.CreateMainUIFocusEffect(G_ID.WORLD_DLG, "BT_SearchMonster");
		}
		break;
		case ChallengeManager.CHALLENGECODE.CATSLE_ATTACK_COUNT_ONCE: //성 돌파하기
		case ChallengeManager.CHALLENGECODE.CATSLE_ATTACK_COUNT: //성 돌파하기
		case ChallengeManager.CHALLENGECODE.WORLD_RESOURCE_ONCE: //자원 채집하기
		case ChallengeManager.CHALLENGECODE.WORLD_RESOURCE_ADD: //자원 채집하기
		{
		}
		break;
		default:
			FocusEffect.CreateMainUIFocusEffect(G_ID.WORLD_DLG, "BT_World");
			break;
		}
	}
	#endregion
}
