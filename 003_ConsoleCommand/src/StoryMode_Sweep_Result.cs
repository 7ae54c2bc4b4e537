/*
 * Shows the rewards of a story-mode sweep. It sums the dropped reward entries into counts per
 * distinct item, shows up to five items, and plays a celebration effect and sound. The dialog
 * ignores Esc, so it closes through its button, which first lets the main story-mode dialog finish
 * sweep processing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityForms;
using System.Linq;

public class StoryMode_Sweep_Result : Form 
{
	/// <summary>
	/// rewardIndexes and rewardCounts are parallel arrays. A negative index marks an unused entry,
	/// and a valid index points into the mission's reward table.
	/// </summary>
	public class SweepResultInfos
	{
		public short[] rewardIndexes;
		public int[] rewardCounts;
		public StoryModeManager.eDifficulty difficulty;
		public int selectedUnique;
		public short selectedIndex;
	}

	UISprite DT_SWUIWindow;
	Item_Slot[] IT_ItemIcon = new Item_Slot[MAX_ITEM_NUM];
	UILabel[] LB_ItemName = new UILabel[MAX_ITEM_NUM];

	UITextButton BT_Close;
	BaseEffect effReward;

	const int MAX_ITEM_NUM = 5;

	public override void OnInitComponent()
	{
        // Keeps Esc from closing the dialog, so the close button's sweep post-processing always
        // runs.
        this.container.isDontCloseByEsc = true;
		DT_SWUIWindow = GetControl<UISprite>("DT_SWUIWindow");
		SetArrayComponent(IT_ItemIcon, "ItemTexture_SWRewardIcn_");
		SetArrayComponent(LB_ItemName, "Label_SWRewardName_");

		BT_Close = GetControl<UITextButton>("Button_SWReward");
		if (BT_Close != null)
		{
			BT_Close.Click = OnClickClose;
		}
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}
	public override void OnRefresh()
	{
	}
	
	/// <summary>
	/// Fills each element from a control named with the prefix and a 1-based number. For example,
	/// element 0 of IT_ItemIcon becomes "ItemTexture_SWRewardIcn_1".
	/// </summary>
	private void SetArrayComponent<T>(IList<T> items, string parserPreFormat)
	{
		if (string.IsNullOrEmpty(parserPreFormat))
		{
			return;
		}

		for (int i = 0; i < items.Count; i++)
		{
			string targetVariableName = string.Format("{0}{1}", parserPreFormat, i + 1);
			items[i] = GetControl<T>(targetVariableName);
		}
	}

	public void ShowAutoResult(SweepResultInfos infos)
	{
		if (infos == null)
		{
			Debug.LogError("infos is null");
			return;
		}

		Common_Item.GradeInfo gradeInfo = new Common_Item.GradeInfo();

		// The reward table is the mission's normal reward for the given difficulty, unique and
		// index.
		int unique		= NrTSingleton<StoryModeManager>.Instance.GetNormalRewardUnique(infos.difficulty, infos.selectedUnique, infos.selectedIndex);
		StoryModeRewardTable rewardTable = NrTSingleton<StoryModeManager>.Instance.GetStoryModeReward(unique);

		Dictionary<long, int> dropItemCountMap = new Dictionary<long, int>();
		for (int i = 0; i < infos.rewardIndexes.Length; i++)
		{
			if (infos.rewardIndexes[i] < 0)
			{
				continue;
			}

			long itemUnique = rewardTable.rewardInfos[infos.rewardIndexes[i]].itemUnique;
			// The quantity is the table's item number times the drop count. For example, an entry
			// of 3 per drop, dropped twice, gives 6. Entries for the same item are summed.
			int itemCount	= (int)rewardTable.rewardInfos[infos.rewardIndexes[i]].itemNum * infos.rewardCounts[i];
			if (dropItemCountMap.ContainsKey(itemUnique))
			{
				dropItemCountMap[itemUnique] += itemCount;
			}
			else
			{
				dropItemCountMap.Add(itemUnique, itemCount);
			}
		}

		List<long> dropItemKeys = dropItemCountMap.Keys.ToList();
		// Distinct items are shown in the order the dictionary's Keys returns them. Items past the
		// fifth are not shown, and unused slots are hidden.
		for (int i = 0; i < MAX_ITEM_NUM; i++)
		{
			if (i <= dropItemKeys.Count - 1)
			{
				IT_ItemIcon[i].gameObject.SetActive(true);
				LB_ItemName[i].gameObject.SetActive(true);

				long itemID		= dropItemKeys[i];
				long itemCount	= dropItemCountMap[itemID];
				Common_Item.SetItemView(itemID, itemCount, IT_ItemIcon[i], null, null, null, gradeInfo);
				string itemName	= Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemID);
				LB_ItemName[i].text = itemName;
			}
			else
			{
				IT_ItemIcon[i].gameObject.SetActive(false);
				LB_ItemName[i].gameObject.SetActive(false);
			}
		}

		// The effect is created once, sized and layered, then only reactivated on later results.
		// OnClickClose deactivates it.
		if (effReward == null)
		{
			Vector3 loopPos = Vector3.zero;
			effReward = BaseEffectManager.GetInstance().CreateUnit(DT_SWUIWindow.gameObject, DT_SWUIWindow.gameObject, "fx_celebration", float.PositiveInfinity, loopPos);
			effReward.SetLayer((int)UnityDefine.TsLayer.EFFECT_MIDDLE);
			effReward.SetLocalScale(0.05f, 0.05f, 0.05f);
		}
		else
		{
			effReward.GetEffect().SetActive(true);
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "RESULT", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	public void OnClickClose(UITextButton obj)
	{
		// The main story-mode dialog, if it is open, finishes the sweep before this dialog closes.
		StoryModeDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main, "");
		if (dlg != null)
		{
			dlg.sweep.PostProcessOnSweepEnd();
		}
		if (null != effReward)
			effReward.GetEffect().SetActive(false);

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_DLG, "Button_ACClose", null);
		Close();
	}
}
