/*
 * Shows a guild's reward tiers in a scroll view, together with the guild's total weekly
 * contribution. OnInitComponent binds the controls and hooks SetNLBItem to the scroll view's
 * change event. It then fills the total label and the tier list once; Update_UI rebuilds only the
 * list. SetRewardInfo turns each reward-table row into a GuildrewardNLBData, which holds a point
 * threshold plus an icon and a text for each rank. SetNLBItem copies one such entry into a list
 * row.
 */
using GAME;
using NEWGUILD;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public class NewGuild_AccGuildReward_DLG : Form
{
	/// <summary>
	/// One scroll-view row: a point threshold plus an icon and a label text per rank slot. Init
	/// must run before the arrays are written, because a default struct has null arrays.
	/// </summary>
	private struct GuildrewardNLBData
	{
		public long GuildPoint;

		public Texture2D[] rewardIcon;

		public string[] rewardInfo;

		public void Init()
		{
			this.GuildPoint = 0L;
			this.rewardIcon = new Texture2D[(int)GUILDGIVEREWARD_INFO.GUILDRANKMAX];
			this.rewardInfo = new string[(int)GUILDGIVEREWARD_INFO.GUILDRANKMAX];
		}
	}

	private UITextButton BtClose;

	private BindScrollView NLBAccGuildReward;

	private UILabel LaMyGuild;

	private List<NewGuild_AccGuildReward_DLG.GuildrewardNLBData> nlbInfos = new List<NewGuild_AccGuildReward_DLG.GuildrewardNLBData>();

	public override void OnInitComponent()
	{
		this.BtClose = base.GetControl<UITextButton>("BT_Close");
		this.BtClose.Click = new Action<UITextButton>(this.OnClick_Close);
		this.NLBAccGuildReward = base.GetControl<BindScrollView>("NLB_AccGuildReward");
		this.NLBAccGuildReward.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.NLBAccGuildReward.OnChange += new Action<LoopBaseItem, object>(this.SetNLBItem);
		this.LaMyGuild = base.GetControl<UILabel>("La_MyGuild");
		this.SetGuildPoint();
		this.SetRewardInfo();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		this.NLBAccGuildReward.depth = base.container.depth;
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

	public void Update_UI()
	{
		this.SetRewardInfo();
	}

	private void SetGuildPoint()
	{
		// Sums every member's weekly contribution into an int. Members with 100, 250 and 0 give
		// "350"; an empty member list shows "0".
		List<NewGuildMember> memberList = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
		int weeklyTotal = 0;
		for (int i = 0; i < memberList.Count; i++)
		{
			weeklyTotal += memberList[i].GetWeeklyContribute();
		}
		this.LaMyGuild.text = weeklyTotal.ToString();
	}

	private void SetRewardInfo()
	{
		this.NLBAccGuildReward.Clear();
		this.nlbInfos.Clear();
		Dictionary<int, GUILDGIVEREWARD_INFO> rewardTable = NrTSingleton<NewGuildGiveRewardManager>.Instance.GetRewardTable();
		if (rewardTable == null)
		{
			this.NLBAccGuildReward.Clear();
			return;
		}
		// Keys are read as 1 through Count, so the table's keys must run contiguously from 1; a
		// gap makes the dictionary indexer throw KeyNotFoundException. A null table leaves the
		// list empty.
		for (int i = 1; i < rewardTable.Count + 1; i++)
		{
			NewGuild_AccGuildReward_DLG.GuildrewardNLBData guildrewardNLBData = default(NewGuild_AccGuildReward_DLG.GuildrewardNLBData);
			guildrewardNLBData.Init();
			guildrewardNLBData.GuildPoint = rewardTable[i].giveScore;
			for (int j = 0; j < GUILDGIVEREWARD_INFO.GUILDRANKMAX; j++)
			{
				// Each rank slot gets its item icon and a text of the item name and count joined
				// by a space, so an item with count 3 becomes "<name> 3".
				long itemUnique = rewardTable[i].itemUnique[j];
				string itemNameByItemID = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique);
				string itemCountText = rewardTable[i].itemNum[j].ToString();
				string rewardText = itemNameByItemID + " " + itemCountText;
				guildrewardNLBData.rewardIcon[j] = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemUnique);
				guildrewardNLBData.rewardInfo[j] = rewardText;
			}
			this.NLBAccGuildReward.AddItem(guildrewardNLBData);
		}
		this.NLBAccGuildReward.Repostiion();
	}

	private void SetNLBItem(LoopBaseItem _item, object _data)
	{
		NewGuild_AccGuildReward_DLG.GuildrewardNLBData guildrewardNLBData = (NewGuild_AccGuildReward_DLG.GuildrewardNLBData)_data;
		// The "n0" format adds group separators and drops decimals, so 12000 shows as 12,000 under
		// an English culture.
		_item.Get<UILabel>("La_GuildPoint").text = guildrewardNLBData.GuildPoint.ToString("n0");
		// Reads only the first three rank slots of each entry. The row controls are looked up by
		// name prefix plus slot index.
		for (int i = 0; i < 3; i++)
		{
			_item.Get<UITexture>("DT_RewardIcn_", i).mainTexture = guildrewardNLBData.rewardIcon[i];
			_item.Get<UILabel>("La_RewardInfo_", i).text = guildrewardNLBData.rewardInfo[i];
		}
	}

	private void OnClick_Close(UITextButton obj)
	{
		base.Close();
	}
}
