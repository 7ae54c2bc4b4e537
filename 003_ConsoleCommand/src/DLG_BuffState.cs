/*
 * Shows a scrollable panel of buff entries from NrTableBuffState, two per row. Each entry shows
 * its remaining time, and an expired entry shows a button instead. SetNlbData filters and sorts
 * the table list, packs it into Nlb_Buffitem_Info rows, and the scroll view calls SetScrollItem
 * for each row. SetScrollItem records each slot's end time in leftTimes and its live label in
 * LbLeftTimes. Update runs every half second to rewrite those labels from leftTimes, and to
 * rebuild the list when any buff kind's active state differs from lastActiveBuff. GetLeftBuffTime
 * supplies the absolute end time used by all these paths, chosen by the buff's from value.
 */
using Teldetec.Framework.Stage;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using UnityEngine;

public class DLG_BuffState : Form, IUpdateable
{
	/// <summary>
	/// Data for one scroll row, slot 0 and slot 1. A null entry marks a slot that SetScrollItem
	/// hides.
	/// </summary>
	public class Nlb_Buffitem_Info
	{
		public NrDataBuffState[] info_Array = new NrDataBuffState[2];
	}

	private const int MAX_SLOT = 2;

	private UITextButton BtClose;

	private BindScrollView NlbBuffItem;

	private UISprite DtRollShadow;

	/// <summary>
	/// Absolute end time per slot index, as returned by GetLeftBuffTime. SetScrollItem fills it and
	/// UpdateLeftTime reads it.
	/// </summary>
	private long[] leftTimes;

	/// <summary>
	/// Countdown label per slot index. It holds a label only while that slot's buff is running and
	/// is set to null once the buff has expired, so UpdateLeftTime skips expired slots.
	/// </summary>
	private UILabel[] LbLeftTimes;

	/// <summary>
	/// Time.time after which Update may run again. It starts at 0, so the first Update call runs at
	/// once.
	/// </summary>
	private float lastUpdateTime;

	private const float UPDATE_INTERVAL = 0.5f;

	/// <summary>
	/// Active state per buff kind as of the last check, used by CheckActiveBuff to notice a buff
	/// starting or running out.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, bool> lastActiveBuff = new System.Collections.Generic.Dictionary<int, bool>();

	public override void OnInitComponent()
	{
		BtClose = base.dataBindContext.Get<UITextButton>("BT_Close");
		BtClose.Click = delegate
		{
			base.container.Close();
		};
		NlbBuffItem = base.dataBindContext.Get<BindScrollView>("nlb_Buffitem");
		NlbBuffItem.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// The scroll view calls SetScrollItem to bind each row's Nlb_Buffitem_Info.
		NlbBuffItem.OnChange += SetScrollItem;
		DtRollShadow = base.dataBindContext.Get<UISprite>("DT_Rollshadow");
		// Both per-slot arrays are sized from the whole buff table, because SetScrollItem indexes
		// them by a slot number that counts across all shown buffs.
		LbLeftTimes = new UILabel[NrTSingleton<NrTableBuffState>.Instance.GetCount()];
		leftTimes = new long[NrTSingleton<NrTableBuffState>.Instance.GetCount()];
	}

	public override void OnInitData()
	{
		RefreshData();
	}

	public override void OnShow()
	{
		// Keeps the scroll view's depth in step with the container each time the form is shown.
		NlbBuffItem.depth = base.container.depth;
		SetBackGround();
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
	/// Binds one row. For each of its two slots it looks up that slot's controls by name, fills the
	/// icon and texts, and switches between a countdown view and an expired view.
	/// </summary>
	private void SetScrollItem(LoopBaseItem _item, object _data)
	{
		Nlb_Buffitem_Info nlb_Buffitem_Info = (Nlb_Buffitem_Info)_data;
		long curTime = Plugin_Common.GetCurTime();
		for (int i = 0; i < nlb_Buffitem_Info.info_Array.Length; i++)
		{
			NrDataBuffState nrDataBuffState = nlb_Buffitem_Info.info_Array[i];
			// A slot is null when it lies past the end of the list or came from a null table
			// entry; such a slot is hidden.
			if (nrDataBuffState == null)
			{
				_item.SetShowLayer(i, false);
				continue;
			}
			_item.SetShowLayer(i, true);
			string nameSuffix = string.Empty;
			// Slot 0 controls have bare names and slot 1 controls end in "1", e.g. La_Itemname and
			// La_Itemname1.
			if (i != 0)
			{
				nameSuffix = i.ToString();
			}
			Item_Slot item_Slot = _item.dataContext.Get<Item_Slot>($"DT_ItemIcn{nameSuffix}");
			UILabel nameLabel = _item.dataContext.Get<UILabel>($"La_Itemname{nameSuffix}");
			UILabel explainLabel = _item.dataContext.Get<UILabel>($"La_ItemExplain{nameSuffix}");
			UISprite itemBG = _item.dataContext.Get<UISprite>($"DT_ItemBG{nameSuffix}");
			UILabel timeExplainLabel = _item.dataContext.Get<UILabel>($"La_TimeExplain{nameSuffix}");
			UILabel timeLabel = _item.dataContext.Get<UILabel>($"La_Time{nameSuffix}");
			UISprite blackFG = _item.dataContext.Get<UISprite>($"DT_BlackFG{nameSuffix}");
			UITextButton slideItemButton = _item.dataContext.Get<UITextButton>($"BT_Slideitem{nameSuffix}");
			UITexture mgmgTexture = _item.dataContext.Get<UITexture>($"DT_MGMG{nameSuffix}");
			slideItemButton.data = nrDataBuffState;
			slideItemButton.Click = OnClickBuffActive;
			nameLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(nrDataBuffState.langIdx);
			explainLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface(nrDataBuffState.langIdxDetail);
			string timeExplainText = string.Empty;
			string text2 = string.Empty;
			bool isSubscription = false;
			item_Slot.Set_ItemSprite(nrDataBuffState.icon);
			item_Slot.upText.text = string.Empty;
			item_Slot.downText.text = string.Empty;
			switch ((eBUFF_FROM)nrDataBuffState.from)
			{
			case eBUFF_FROM.BUFF_TERRITORY_MGMG_KIND:
			case eBUFF_FROM.BUFF_HARDCORE_MGMG_KIND:
			case eBUFF_FROM.BUFF_SEASONRANKING_PRIZE:
			case eBUFF_FROM.BUFF_FROM_GOONZU_SKILL:
				break;
			case eBUFF_FROM.BUFF_FROM_SUBSCRIPTION:
				isSubscription = true;
				break;
			}
			// Each row owns two indices: row * 2 + slot, so row 0 gives 0 and 1, row 1 gives 2 and 3.
			int slotIndex = _item.index * MAX_SLOT + i;
			// For row 0 this gives 0 + i, the same value the general formula gives.
			if (_item.index == 0)
			{
				slotIndex = _item.index + i;
			}
			// leftTimes keeps the absolute end time so UpdateLeftTime can recount it later. The
			// local is then turned into time left, e.g. end 1000 at now 940 leaves 60.
			long leftBuffTime = GetLeftBuffTime(nrDataBuffState);
			leftTimes[slotIndex] = leftBuffTime;
			leftBuffTime -= curTime;
			string leftTimeText = string.Empty;
			// This branch also covers a buff for which GetLeftBuffTime found no record and
			// returned 0. It hides the countdown and shows the slide button and dark overlay.
			// Setting the label slot to null stops UpdateLeftTime from writing to this slot.
			if (leftBuffTime <= 0)
			{
				timeExplainText = NrTSingleton<TableText>.Instance.GetTextByInterface("1457");
				leftBuffTime = 0L;
				leftTimeText = "-";
				timeExplainLabel.text = timeExplainText;
				timeLabel.gameObject.SetActive(false);
				slideItemButton.gameObject.SetActive(true);
				blackFG.gameObject.SetActive(true);
				LbLeftTimes[slotIndex] = null;
			}
			else
			{
				// A running buff shows its countdown and registers the label, so UpdateLeftTime
				// refreshes it every half second.
				timeExplainText = NrTSingleton<TableText>.Instance.GetTextByInterface("1456");
				leftTimeText = Plugin_Common.TimeToText_Detail(leftBuffTime);
				timeExplainLabel.text = timeExplainText;
				timeLabel.gameObject.SetActive(true);
				timeLabel.text = leftTimeText;
				slideItemButton.gameObject.SetActive(false);
				blackFG.gameObject.SetActive(false);
				LbLeftTimes[slotIndex] = timeLabel;
			}
		}
	}

	/// <summary>
	/// Static entry point for other code to refresh the panel. It does nothing when UIMgr returns
	/// no DLG_BuffState.
	/// </summary>
	public static void DlgRefresh()
	{
		DLG_BuffState dLG_BuffState = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_BuffState>(G_ID.DLG_BUFFSTATE);
		if (dLG_BuffState != null)
		{
			dLG_BuffState.RefreshData();
		}
	}

	private void SetBackGround()
	{
		string textureFolder = "Texture/Territory/";
		Texture2D bgTexture = Teldetec.Memory.ResourceCache.LoadFromResources(textureFolder + "territory_general_bg") as Texture2D;
		UITexture bgImage = base.dataBindContext.Get<UITexture>("DT_PubBG");
		// A failed load only logs a warning and leaves the current background texture in place.
		if (bgTexture != null)
		{
			bgImage.mainTexture = bgTexture;
		}
		else
		{
			Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

	public void Update()
	{
		// Runs the countdown refresh and the active-state check at most once per half second of
		// Time.time.
		if (!(lastUpdateTime > Time.time))
		{
			lastUpdateTime = Time.time + 0.5f;
			UpdateLeftTime();
			CheckActiveBuff();
		}
	}

	/// <summary>
	/// Rebuilds the list only when some buff kind's active state differs from the previous check. A
	/// kind seen for the first time is only recorded, so the first check after opening does not
	/// cause an extra rebuild. Active means the end time is later than now, the same test the sort
	/// uses.
	/// </summary>
	private void CheckActiveBuff()
	{
		bool isChanged = false;
		long curTime = Plugin_Common.GetCurTime();
		System.Collections.Generic.List<NrDataBuffState> buffStates = NrTSingleton<NrTableBuffState>.Instance.GetList();
		for (int i = 0; i < buffStates.Count; i++)
		{
			long leftBuffTime = GetLeftBuffTime(buffStates[i]);
			bool isActive = ((leftBuffTime <= curTime) ? false : true);
			if (!lastActiveBuff.ContainsKey(buffStates[i].kind))
			{
				lastActiveBuff.Add(buffStates[i].kind, isActive);
				continue;
			}
			if (isActive != lastActiveBuff[buffStates[i].kind])
			{
				isChanged = true;
				lastActiveBuff[buffStates[i].kind] = isActive;
			}
		}
		if (isChanged)
		{
			RefreshData();
		}
	}

	private void OnClickClose(IUIObject obj)
	{
		Close();
	}

	private void RefreshData()
	{
		SetNlbData();
	}

	private void SetNlbData()
	{
		// Copies the table list so that removals leave the table's own list untouched. Entries
		// with from 51 or 52 are then dropped when their buff record is missing or past its
		// destroy time. A from 52 entry must also have an enthroneBuffIdx equal to the user's
		// current Enthrone.buffIdx.
		long nowTime = Plugin_Common.GetCurTime();
		System.Collections.Generic.List<NrDataBuffState> shownBuffs = new System.Collections.Generic.List<NrDataBuffState>();
		shownBuffs.AddRange(NrTSingleton<NrTableBuffState>.Instance.GetList());
		for (int i = 0; i < shownBuffs.Count; i++)
		{
			if (shownBuffs[i].from == 51)
			{
				CharBuffInfo buffInfoKind = NrTSingleton<CharBuffManager>.Instance.GetBuffInfoKind(0L, shownBuffs[i].contentKind, shownBuffs[i].from);
				if (buffInfoKind == null || buffInfoKind.DestroyTime < nowTime)
				{
					shownBuffs.RemoveAt(i);
					// Stepping i back keeps the loop on the entry that shifted into position i
					// after RemoveAt.
					i--;
				}
			}
			else if (shownBuffs[i].from == 52)
			{
				CharBuffInfo buffInfoKind = NrTSingleton<CharBuffManager>.Instance.GetBuffInfoKind(0L, shownBuffs[i].contentKind, shownBuffs[i].from);
				if (buffInfoKind == null || buffInfoKind.DestroyTime < nowTime || shownBuffs[i].enthroneBuffIdx != NrTSingleton<UserData>.Instance.Enthrone.buffIdx)
				{
					shownBuffs.RemoveAt(i);
					i--;
				}
			}
		}
		// Active buffs come first, then ascending sortNum within each group. For example, an
		// active buff with sortNum 5 sorts before an inactive one with sortNum 1, and two active
		// ones with sortNum 3 and 7 keep that order.
		shownBuffs.Sort(delegate(NrDataBuffState buff1, NrDataBuffState buff2)
		{
			int buff1Active = ((GetLeftBuffTime(buff1) > nowTime) ? 1 : 0);
			int buff2Active = ((GetLeftBuffTime(buff2) > nowTime) ? 1 : 0);
			return (buff1Active == buff2Active) ? (buff1.sortNum - buff2.sortNum) : (buff2Active - buff1Active);
		});
		int slotCount = 2;
		// Old rows are cleared before the new rows go into loopManager.itemDatas, and Repostiion
		// then lays them out.
		NlbBuffItem.Clear();
		int listIdx = 0;
		while (listIdx < shownBuffs.Count)
		{
			Nlb_Buffitem_Info nlb_Buffitem_Info = new Nlb_Buffitem_Info();
			// listIdx advances with i, so each row takes two shownBuffs entries; slots past the end are set
			// null and hidden.
			for (int i = 0; i < slotCount; i++, listIdx++)
			{
				if (listIdx < shownBuffs.Count)
				{
					NrDataBuffState nrDataBuffState = shownBuffs[listIdx];
					// A null table entry is skipped but still uses up its slot, which stays null
					// in the new row.
					if (nrDataBuffState == null)
					{
						continue;
					}
					nlb_Buffitem_Info.info_Array[i] = nrDataBuffState;
				}
				else
				{
					nlb_Buffitem_Info.info_Array[i] = null;
				}
			}
			NlbBuffItem.loopManager.itemDatas.Add(nlb_Buffitem_Info);
		}
		NlbBuffItem.Repostiion();
	}

	/// <summary>
	/// Rewrites each registered countdown label from its stored end time. The value is clamped at
	/// zero, so a buff that ran out between rebuilds shows zero until CheckActiveBuff rebuilds the
	/// list.
	/// </summary>
	private void UpdateLeftTime()
	{
		long curTime = Plugin_Common.GetCurTime();
		for (int i = 0; i < LbLeftTimes.Length; i++)
		{
			if (!(LbLeftTimes[i] != null))
			{
				continue;
			}
			if (leftTimes[i] == long.MaxValue)
			{
				LbLeftTimes[i].text = "-";
			}
			// A stored end time of zero or less shows a dash instead of a countdown.
			if (leftTimes[i] <= 0)
			{
				LbLeftTimes[i].text = "-";
				continue;
			}
			long leftTime = leftTimes[i] - curTime;
			if (leftTime <= 0)
			{
				leftTime = 0L;
			}
			LbLeftTimes[i].text = Plugin_Common.TimeToText_Detail(leftTime);
		}
	}

	/// <summary>
	/// Returns the buff's absolute end time from the source picked by from and contentKind. It
	/// returns 0 when no branch matches or no record exists, and callers treat 0 as expired.
	/// </summary>
	private long GetLeftBuffTime(NrDataBuffState info)
	{
		long result = 0L;
		if (info.from == 30)
		{
			CharBuffInfo buffInfo = NrTSingleton<CharBuffManager>.Instance.GetBuffInfo(0L, info.contentKind, info.from);
			if (buffInfo != null)
			{
				result = buffInfo.DestroyTime;
			}
		}
		else if (info.from == 31)
		{
			if (info.contentKind == 9)
			{
				result = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime();
			}
			else if (info.contentKind == 15)
			{
				result = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime2();
			}
		}
		else if (info.from == 29)
		{
			CharBuffInfo buffInfoByFromGroup = NrTSingleton<CharBuffManager>.Instance.GetBuffInfoByFromGroup(0L, info.contentKind, info.from);
			if (buffInfoByFromGroup != null)
			{
				result = buffInfoByFromGroup.DestroyTime;
			}
		}
		else if (info.from == 1)
		{
			// For from 1, the level 1 detail COOLTIME is a fallback that the skill's completion
			// time replaces whenever that completion time is above zero.
			GOONZU_SKILL_KIND goonzuSkillKind = NrTSingleton<NrGoonzuSkillManager>.Instance.Get((int)info.contentKind);
			if (goonzuSkillKind != null)
			{
				GOONZU_SKILL_DETAIL detailInfo = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo((int)info.contentKind, 1);
				if (detailInfo != null)
				{
					result = detailInfo.COOLTIME;
				}
			}
			GoonzuSkill goonzuSkill = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetGoonzuSkill((int)info.contentKind);
			if (goonzuSkill != null && goonzuSkill.GetCompleteTime() > 0)
			{
				result = goonzuSkill.GetCompleteTime();
			}
		}
		else if (info.from == 51)
		{
			CharBuffInfo buffInfoKind = NrTSingleton<CharBuffManager>.Instance.GetBuffInfoKind(0L, info.contentKind, info.from);
			if (buffInfoKind != null)
			{
				result = buffInfoKind.DestroyTime;
			}
		}
		else if (info.from == 52)
		{
			CharBuffInfo buffInfoKind = NrTSingleton<CharBuffManager>.Instance.GetBuffInfoKind(0L, info.contentKind, info.from);
			if (buffInfoKind != null)
			{
				result = buffInfoKind.DestroyTime;
			}
		}
		return result;
	}

	/// <summary>
	/// Handles the slide button on an expired slot. A from value of 1 to 3 only shows a notify
	/// message. Otherwise, when itemFunctions is set, it opens the custom item dialog with gold use
	/// turned off and lists items for that function id. For from 29, the user's VIP level must
	/// first reach vipLevel.
	/// </summary>
	private void OnClickBuffActive(UITextButton obj)
	{
		NrDataBuffState nrDataBuffState = obj.data as NrDataBuffState;
		if (nrDataBuffState != null)
		{
			if (nrDataBuffState.from >= 1 && nrDataBuffState.from < 4)
			{
				DLG_Notify_Message_mobile.SetNotifyMsg(NrTSingleton<TableText>.Instance.GetTextByNotify("853"));
				return;
			}
			if (nrDataBuffState.itemFunctions > 0)
			{
				if (nrDataBuffState.from == 29 && nrDataBuffState.vipLevel > NrTSingleton<UserData>.Instance.Vip.GetLevel())
				{
					DLG_Notify_Message_mobile.SetNotifyMsg(NrTSingleton<TableText>.Instance.GetTextByNotify("857"));
					return;
				}
				DLG_CustomUserItem dLG_CustomUserItem = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
				if (dLG_CustomUserItem != null)
				{
					dLG_CustomUserItem.SetUseGold(available: false);
					dLG_CustomUserItem.SetItemListByFuncId(nrDataBuffState.itemFunctions);
				}
			}
		}
	}
}
