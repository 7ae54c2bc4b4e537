/*
 * Shows the current page of special challenges as five rows, one per category, plus an all-clear
 * reward button and a page label. SetComponent creates a ChallengeControl for each row and then
 * calls InitData. InitData maps each current challenge to its row by category and lets that row
 * set its texts and button. It styles the all-clear button by whether the group reward can be
 * claimed. Rows add to the dialog's currentPageCompleted as they are filled. A row's claim click
 * requests the reward with OnReward as the callback, which reloads the dialog and reports whether
 * the page is finished.
 */
using UnityEngine;
using System.Collections.Generic;

using Teldetec.Memory;
using PROTOCOL;
using UnityForms;
using UIWidgets;

public class DLG_SpecialChallenge : EzForm
{

	Button BT_Close;
	Button BT_AllClearReward;
	Button BT_AllClearRewardInfo;
	Label LB_PageInfo;

	/// <summary>
	/// Number of rows, and also the number of completed rows that IsClearAllCurrentPage requires.
	/// </summary>
	static readonly int CATEGORY_NUM = 5;
	/// <summary>
	/// Number of rows whose challenge is cleared and already rewarded; ChallengeControl.SetData
	/// counts it up during InitData.
	/// </summary>
	int currentPageCompleted = 0;
	ChallengeControl[] challenges = new ChallengeControl[CATEGORY_NUM];

    public override void InitializeComponent()
    {
		UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		uiBaseFileManager.LoadFileAll(eUIOsType.CURRENT_ALL, ref form, "Challenge/DLG_SpecialChallenge_mobile", G_ID.CHALLENGE_SPECIAL, false);
    }

	public override void SetComponent()
	{
		BT_Close = GetControl("BT_Close") as Button;
		SetCloseButton(BT_Close);

		BT_AllClearReward = GetControl("BT_AC_Reward") as Button;
		BT_AllClearRewardInfo = GetControl("BT_AC_Reward_Info") as Button;
		LB_PageInfo = GetControl ("La_Title") as Label;

		if (BT_AllClearRewardInfo != null)
		{
			BT_AllClearRewardInfo.Click = OnClickAllClearInfo;
		}

		// The rows must exist before InitData runs below, because it fills them.
		for (int i=0; i<challenges.Length; i++)
		{
			challenges[i] = new ChallengeControl();
			challenges[i].SetComponent(i, this);
		}

		SetBackGround();

		InitData ();
	}

	void SetBackGround()
	{
		string pathString = "Texture/Territory/";

		Texture2D txt = Teldetec.Memory.ResourceCache.LoadFromResources(pathString + "territory_pub_bg") as Texture2D;
		DrawTexture dw = GetControl("DT_PubBG") as DrawTexture;
		if (txt != null)
		{
			dw.SetTexture ((Texture)txt);
		}
		else
		{
			Debug.LogWarning ("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

	#region Close
	public override void OnClose()
	{
		base.OnClose();
	}
	#endregion 

	#region Data
	public bool InitData()
	{
		// 현재 캐릭터의 챌린지 정보를 받아온다. 
		NrMyCharInfo MyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (MyCharInfo == null)
		{
			return false;
		}
		
		UserChallengeInfo userChallengeInfo = MyCharInfo.GetUserChallengeInfo();
		if (userChallengeInfo == null)
		{
			return false;
		}
		
		// An empty or missing set of challenges closes the dialog.
		Dictionary<int, ChallengeTable> currentSpecialChallenges = NrTSingleton<ChallengeManager>.Instance.GetCurrentSpecailChallenges();
		if (currentSpecialChallenges == null || currentSpecialChallenges.Count <= 0)
		{
			Close ();
			return false;
		}

		// Reset so that each InitData call, including the one from OnReward, counts from zero.
		currentPageCompleted = 0;
		int curPage = 0;
		foreach (KeyValuePair<int, ChallengeTable> pair in currentSpecialChallenges)
		{
			ChallengeTable table = pair.Value;
			if (table == null) continue;

			// Categories are 1-based: category 1 fills row 0 and category 5 fills row 4; 0,
			// negative values or anything above 5 are skipped.
			int index = table.m_nSpecailTypeCategory - 1;;
			if (index < 0 || index >= challenges.Length || challenges[index] == null) continue;

			challenges[index].SetData(table, userChallengeInfo);
			// The label shows the page of the last table visited; with no usable table it stays 0.
			curPage = table.m_nSpecailTypePage;
		}

		if (BT_AllClearReward != null)
		{
			// When the reward can be claimed, the button gets the active texture and
			// OnClickAllClear; otherwise it gets the other texture and a handler that shows a
			// notice.
			bool bAllClear = userChallengeInfo.CanGetChallengeCompleteReward(ChallengeManager.GROUP.SPECIAL);
			if (bAllClear)
			{
				BT_AllClearReward.SetButtonTextureKey("Win_B_common01");
				BT_AllClearReward.Click = OnClickAllClear;
			}
			else
			{
				BT_AllClearReward.SetButtonTextureKey("Win_B_common00");
				BT_AllClearReward.Click = OnClickNeedAllClear;
			}
		}

		if (LB_PageInfo != null)
		{
			string str = NrTSingleton<TableText>.Instance.GetTextByInterface("2844");;
			int pageCount = NrTSingleton<ChallengeManager>.Instance.GetSpecialChallengePageNum ();

			// str is both the format and the output: "Now" becomes the current page and "Max"
			// becomes the page count from ChallengeManager.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, new object[] { str, "Now", curPage.ToString(), "Max", pageCount});
			LB_PageInfo.SetText(str);
		}

		return true;
	}

	/// <summary>
	/// Callback for a row's reward request. It rebuilds the rows, which recounts
	/// currentPageCompleted, then shows one of two notices depending on whether all five rows are
	/// cleared and rewarded.
	/// </summary>
	public void OnReward()
	{
		InitData();

		string str = IsClearAllCurrentPage() ? NrTSingleton<TableText>.Instance.GetTextByNotify("293") : NrTSingleton<TableText>.Instance.GetTextByNotify("292");
		Main_UI_SystemMessage.ADDMessage(str);
	}
	#endregion

	bool IsClearAllCurrentPage()
	{
		// Rows still waiting to be claimed are not counted, so the page counts as done only when
		// every row has been rewarded.
		return currentPageCompleted >= CATEGORY_NUM;
	}
	
	#region Event Callback
	/// <summary>
	/// Opens the all-clear dialog for the special group; the reward state there decides between the
	/// claim and close buttons.
	/// </summary>
	void OnClickAllClearInfo(IUIObject obj)
	{
		DLG_SpecialChallenge_Complete dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_SpecialChallenge_Complete>(G_ID.DLG_SpecialChallenge_Complete, string.Empty);
		if (dlg != null)
		{
			dlg.SetChallengeGroup(ChallengeManager.GROUP.SPECIAL);
		}
	}

	/// <summary>
	/// Opens the same dialog as OnClickAllClearInfo; this handler is attached only when the reward
	/// can be claimed.
	/// </summary>
	void OnClickAllClear(IUIObject obj)
	{
		DLG_SpecialChallenge_Complete dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_SpecialChallenge_Complete>(G_ID.DLG_SpecialChallenge_Complete, string.Empty);
		if (dlg != null)
		{
			dlg.SetChallengeGroup(ChallengeManager.GROUP.SPECIAL);
		}
	}

	void OnClickNeedAllClear(IUIObject obj)
	{
		string str = NrTSingleton<TableText>.Instance.GetTextByNotify("295");
		Main_UI_SystemMessage.ADDMessage (str);
	}
	#endregion

	/// <summary>
	/// One row of the dialog, with widgets looked up by a 0-based suffix and filled by SetData from
	/// a table and the player's status.
	/// </summary>
	class ChallengeControl
	{
		public Label LB_MissionInfo;
		public Label LB_RewardName;
		public DrawTexture DT_RewardIcon;
		public Button BT_OK;

		DLG_SpecialChallenge dlg = null;

		public void SetComponent(int index, DLG_SpecialChallenge _dlg)
		{
			if (_dlg == null) return;

			// Names use the 0-based row index, e.g. "La_Mission_Info_0" for the first row.
			LB_MissionInfo = _dlg.GetControl(string.Format("La_Mission_Info_{0}", index)) as Label;
			LB_RewardName = _dlg.GetControl(string.Format("La_Reward_Name_{0}", index)) as Label;
			DT_RewardIcon = _dlg.GetControl(string.Format("DT_RewardIcn_{0}", index)) as DrawTexture;
			BT_OK = _dlg.GetControl(string.Format("BT_OK_{0}", index)) as Button;

			dlg = _dlg;
		}

		public void SetData(ChallengeTable table, UserChallengeInfo userChalengeInfo)
		{
			if (userChalengeInfo == null) return;

			UserChallengeInfo.ChallengeStatus challengeStatus = userChalengeInfo.GetChallengeStatus (table);
			bool isCleared = challengeStatus.isCleared;
			string color = challengeStatus.colorText;
			bool bReward = challengeStatus.canReward;
			
			var conditionText = NrTSingleton<TableText>.Instance.GetText("challenge", table.m_szConditionTextKey);
			conditionText = string.Format("{0}{1}", color, conditionText);

			// setting reward item
			UIBaseInfoLoder loader = null;
			string str = NrTSingleton<TableText>.Instance.GetTextByInterface("514");
			// Only the first reward entry is shown; with a non-positive type the reward label
			// keeps the plain interface text.
			if (table.m_RewardInfo[0].type > 0)
			{
				int rewardNum = 0;
				string itemName = string.Empty;
				if (table.m_RewardInfo[0].type == (int)PROTOCOL.CHALLENGE_REWARD_TYPE.TYPE_ITEM)
				{
					loader = Item_Total_Manager.Get_Instance().Get_Item_Texture(table.m_RewardInfo[0].param1);
					rewardNum = table.m_RewardInfo[0].param2;
					itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(table.m_RewardInfo[0].param1);
				}
				else if (table.m_RewardInfo[0].type == (int)PROTOCOL.CHALLENGE_REWARD_TYPE.TYPE_EXP)
				{
					loader = Item_Total_Manager.Get_Instance().Get_Item_Texture(700091);
					rewardNum = table.m_RewardInfo[0].param1;
					itemName = "Exp";
				}
				
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, new object[] { str,
					"itemname", itemName,
					"rewardnum", rewardNum});
			}

			string btKey = string.Empty;
			string btName = string.Empty;
			EZValueChangedDelegate dele = null;

			// A claimable reward takes precedence over cleared: a cleared row whose reward is
			// still available shows the claim button and is not counted as completed.
			if (bReward)
			{
				btKey = "Win_B_Purchase03";
				btName = NrTSingleton<TableText>.Instance.GetTextByInterface("317");
				dele = OnClickReward;
			}
			else if (isCleared)
			{
				// Shared counter on the parent dialog, read by IsClearAllCurrentPage.
				dlg.currentPageCompleted++;

				btKey = "Win_B_Purchase04";
				btName = NrTSingleton<TableText>.Instance.GetTextByInterface("2842");
			}
			else
			{
				btKey = "Win_B_Purchase02";
				btName = NrTSingleton<TableText>.Instance.GetTextByInterface("1799");
			}

			PROTOCOL.Challenge_Info challengeInfo = userChalengeInfo.GetUserChallengeInfo(table.m_nGroup, table.m_TypeInfo.type, table.m_TypeInfo.target);
			ChallengeManager.ChallengeProgressInfo progressInfo = NrTSingleton<ChallengeManager>.Instance.GetChallengeProgressInfo(table, challengeInfo);
			// A progress text such as "3/10" appears only while the challenge is not cleared.
			string progString = isCleared ? string.Empty : string.Format("{0}/{1}", progressInfo.progressValue, progressInfo.conditionValue);
			
			conditionText = string.Format("{0}\n{1}", conditionText, progString);

			if (LB_MissionInfo != null)
			{
				LB_MissionInfo.SetText(conditionText);
			}

			if (DT_RewardIcon != null)
			{
				DT_RewardIcon.SetTexture(loader);
			}

			if (LB_RewardName != null)
			{
				LB_RewardName.SetText(str);
			}

			if (BT_OK != null)
			{
				BT_OK.SetButtonTextureKey(btKey);
				BT_OK.SetText(btName);
				// OnClickReward reads this id back to name the challenge to claim.
				BT_OK.Data = table.m_Unique;

				// Only a claimable row gets a click handler; the others are cleared.
				BT_OK.Click = dele;
			}
		}

		void OnClickReward(IUIObject obj)
		{
			// Passes the dialog's OnReward so the rows are refreshed after the request.
			NrTSingleton<ChallengeManager>.Instance.RequestChallengeReward((int)obj.Data, dlg.OnReward);
		}
	}


}
