/*
 * Drives the raid event window: it shows the boss's remaining time, a contributor ranking for each
 * level tab, the discoverer and finisher names, and a button that leads to RaidSystem.GoToWorld.
 * OnInitComponent binds the widgets and creates five ranking cache slots, one per tab. Choosing a
 * tab calls ReqRank, which either asks RaidSystem for that level's ranking or redraws it from the
 * cache through SetSoloContributorData. SetSoloContributorData stores the ranking under
 * m_curLevel, refreshes the tabs and labels, and rebuilds the scroll view, whose rows SetNlbItem
 * draws. Update reads the countdown from RaidSystem's shared packet info, and closing the window
 * removes it as a RaidSystem observer.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.LOGIN;
using Protocol.Plugin.Define;
using System;
using System.Collections;
using System.Collections.Generic;
using TsCommon;
using UnityEngine;

public class DLG_Raid_Event : Form, IUpdateable, RAID.IObserver
{
	/// <summary>
	/// One scroll view row: m_index is the 1-based position shown in the rank column, and m_rank
	/// carries the name, guild, score and portrait index.
	/// </summary>
	public struct RAID_RANK
	{
		public int m_index;

		public KINGEVENT_USER_RANK m_rank;
	}

	private string DT_Rank1 = "DT_Rank1";

	private string La_Rank = "La_Rank";

	private string La_PointNlb = "La_Point";

	private string DT_Portrait = "DT_Portrait";

	private string La_PlayerName = "La_PlayerName";

	private string La_GuildName = "La_GuildName";

	private string DT_Arrow = "DT_Arrow";

	private string La_RankChange = "La_RankChange";

	private const float UPDATE_INTERVAL = 0.5f;

	private UnityForms.Button BT_Close;

	private UnityForms.DrawTexture DT_default2;

	private UnityForms.Label Label_MyRank02;

	private UITabBar TB_ToolBar;

	private UnityForms.Label La_RankingUpdateTime;

	private UnityForms.Label La_EventCloseTime;

	private UnityForms.Label La_RankingUpdateTime1;

	private UnityForms.Label La_EventCloseTime2;

	private BindScrollView NLB_Rank;

	private UnityForms.Label Label_MyPoint02;

	/// <summary>
	/// SetNlbList sorts this list and SetShowNLB clears it; SetSoloContributorData adds its rows
	/// straight to NLB_Rank, not through this list.
	/// </summary>
	private List<RAID_RANK> rankList = new List<RAID_RANK>();

	/// <summary>
	/// Ranking cache indexed by tab level 0–4. OnInitComponent fills it with five nulls, and a null
	/// slot makes ReqRank ask RaidSystem instead of redrawing.
	/// </summary>
	private List<GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK> m_weekRankingList = new List<GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK>();

	private UILabel m_lbBossName;

	private UILabel m_lbBossStatus;

	private UILabel m_lbRemainTime;

	private UILabel m_lbStartStatus;

	private UITextButton m_btRewardInfo;

	private GameObject m_layer;

	private UILabel m_lbDiscovererUserName;

	private UILabel m_lbFinisherUserName;

	private UILabel m_lbMyRank;

	private UILabel m_lbRemainKey;

	private UITexture m_bossImage;

	private UISprite m_timeIcon;

	private UITextButton m_btState;

	/// <summary>
	/// Level of the selected tab. ReqRank sets it, and SetSoloContributorData files each incoming
	/// ranking under this index, so a reply goes to whichever tab was chosen last.
	/// </summary>
	private uint m_curLevel;

	private CS2C_WORLD_RAID_INFO_ACK m_raidInfo;

	/// <summary>
	/// Localized captions for the remaining-time key label. They are loaded once in
	/// OnInitComponent, and Update picks one by raid flow state.
	/// </summary>
	private string BEGIN_TEXT;

	private string END_TIME_TEXT;

	private string END_TEXT;

	private float lastUpdateTime;

	public DLG_Raid_Event()
	{
	}

	/// <summary>
	/// Renders one level's ranking together with the raid info and caches it. m_weekRankingList
	/// must already hold five slots and m_curLevel must be 0–4, or the indexer throws.
	/// </summary>
	public void SetSoloContributorData(CS2C_WORLD_RAID_INFO_ACK raid, GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK ranking)
	{
		eRAID_STATE eRAIDSTATE = (eRAID_STATE)raid.i8State;
		// NONE and END hide the state button. A zero first-character ID shows text 3360 in gray. A
		// set ID with positive coordinates shows them, e.g. "X:120, Y:45". A set ID without
		// positive coordinates leaves the button as it was.
		if (eRAIDSTATE == eRAID_STATE.NONE || eRAIDSTATE == eRAID_STATE.END)
		{
			this.m_btState.gameObject.SetActive(false);
		}
		else if (raid.i64FirstCharID == (long)0)
		{
			this.m_btState.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3360");
			this.m_btState.gameObject.SetActive(true);
			this.m_btState.defaultColor = Color.gray;
		}
		else if (raid.i64FirstCharID != (long)0 && raid.i32PosX > 0 && raid.i32PosY > 0)
		{
			this.m_btState.text = string.Concat(new object[] { "X:", raid.i32PosX, ", Y:", raid.i32PosY });
			this.m_btState.gameObject.SetActive(true);
			this.m_btState.defaultColor = Color.white;
		}
		// The ranking is cached before the redraw, so later switches to this level skip the
		// request.
		this.m_weekRankingList[(int)this.m_curLevel] = ranking;
		this.m_raidInfo = raid;
		// Overrides the font size 24 set in OnInitComponent.
		this.TB_ToolBar.fontSize = 30;
		this.TB_ToolBar.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3428");
		// Tabs beyond i32LastLevel show "?" and are deactivated, while reached tabs use text ids
		// 3356–3359 (3355 + i). Example: i32LastLevel 2 leaves tabs 3 and 4 as "?".
		for (uint i = 1; i <= 4; i++)
		{
			if ((long)i > raid.i32LastLevel)
			{
				this.TB_ToolBar.GetTabInfo(i).tabName = "?";
				this.TB_ToolBar.GetTabInfo(i).status = UITabBar.TabBtnStatus.Deactive;
			}
			else
			{
				this.TB_ToolBar.GetTabInfo(i).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface((3355 + i).ToString());
			}
		}
		this.TB_ToolBar.Clk_TabBtn(this.m_curLevel);
		string discovererName = TKString.NEWString(ranking.szFirstCharName).Trim();
		string finisherName = TKString.NEWString(ranking.szFinalCharName).Trim();
		// An empty discoverer name becomes text 2081 in two cases: a nonzero level below the last
		// level, or the last level itself when the state is 2 or the first-character ID is -1.
		// Otherwise it becomes "-". Example: level 2 with last level 3 gives 2081, and level 0
		// always gives "-".
		if (string.IsNullOrEmpty(discovererName))
		{
			if (this.m_curLevel != 0 && ((long)this.m_curLevel < raid.i32LastLevel || ((long)this.m_curLevel == raid.i32LastLevel && (raid.i8State == 2 || raid.i64FirstCharID == (long)-1))))
			{
				discovererName = NrTSingleton<TableText>.Instance.GetTextByInterface("2081");
			}
			else
			{
				discovererName = "-";
			}
		}
		// The finisher follows the same rule, except that the last level qualifies whenever the
		// state is not 1.
		if (string.IsNullOrEmpty(finisherName))
		{
			if (this.m_curLevel != 0 && ((long)this.m_curLevel < raid.i32LastLevel || ((long)this.m_curLevel == raid.i32LastLevel && raid.i8State != 1)))
			{
				finisherName = NrTSingleton<TableText>.Instance.GetTextByInterface("2081");
			}
			else
			{
				finisherName = "-";
			}
		}
		this.m_lbDiscovererUserName.text = discovererName;
		this.m_lbFinisherUserName.text = finisherName;
		DataWorldHideout worldHideout = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(raid.i64HideoutUnique);
		if (worldHideout != null)
		{
			this.m_lbBossName.text = worldHideout.GetName();
		}
		string myRankText = string.Empty;
		string rankFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1956");
		// Ranks 1–8 are formatted into template 1956 under "count". Zero, negative values and 9 or
		// above show text 1479 instead. Example: MyRank 3 is formatted, MyRank 9 is not.
		if (0 >= ranking.MyRank || ranking.MyRank >= 9)
		{
			myRankText = NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
		}
		else
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref myRankText, new object[] { rankFormat, "count", ranking.MyRank });
		}
		this.m_lbMyRank.text = myRankText;
		this.NLB_Rank.Clear();
		// Rows keep the server's list order. m_index is j + 1, so the first entry gets the
		// first-place medal in SetNlbItem.
		for (int j = 0; j < ranking.RankListCount; j++)
		{
			RANK_HIDEOUT_CONTRIBUTE rANKHIDEOUTCONTRIBUTE = ranking.RankList[j];
			KINGEVENT_USER_RANK kINGEVENTUSERRANK = new KINGEVENT_USER_RANK()
			{
				charID = rANKHIDEOUTCONTRIBUTE.CharId,
				guildName = rANKHIDEOUTCONTRIBUTE.GuildName,
				nick = rANKHIDEOUTCONTRIBUTE.NickName,
				score = rANKHIDEOUTCONTRIBUTE.Contribution,
				userPortrait = rANKHIDEOUTCONTRIBUTE.RankerFaceImageIndex
			};
			RAID_RANK rAIDRANKItem = new RAID_RANK()
			{
				m_index = j + 1,
				m_rank = kINGEVENTUSERRANK
			};
			this.NLB_Rank.AddItem(rAIDRANKItem);
		}
		// SetNlbList reads rankList rather than the rows just added, and returns without
		// repositioning when rankList is empty, so Repostiion is also called here.
		this.SetNlbList();
		this.NLB_Rank.Repostiion();
	}

	/// <summary>
	/// Keeps the scroll view's render depth matched to the window container each time the window is
	/// shown.
	/// </summary>
	public override void OnShow()
	{
		this.NLB_Rank.depth = base.container.depth;
	}

	/// <summary>
	/// Coroutine started after the boss texture load is queued. It sets advanced sprite mode with
	/// invisible edges and a 100/0/100/78 border, then hides the texture for 0.3 seconds before
	/// showing it again.
	/// </summary>
	public IEnumerator SetPortrait()
	{
		this.m_bossImage.type = UIBasicSprite.Type.Advanced;
		this.m_bossImage.leftType = UIBasicSprite.AdvancedType.Invisible;
		this.m_bossImage.rightType = UIBasicSprite.AdvancedType.Invisible;
		this.m_bossImage.topType = UIBasicSprite.AdvancedType.Invisible;
		this.m_bossImage.bottomType = UIBasicSprite.AdvancedType.Invisible;
		this.m_bossImage.border = new Vector4(100f, 0f, 100f, 78f);
		this.m_bossImage.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		this.m_bossImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Binds widgets by name, loads captions, wires the buttons and tab callbacks, queues the boss
	/// image load, and creates the cache slots that ReqRank and SetSoloContributorData index into.
	/// </summary>
	public override void OnInitComponent()
	{
		base.OnInitComponent();
		this.BEGIN_TEXT = NrTSingleton<TableText>.Instance.GetTextByInterface("3361");
		this.END_TIME_TEXT = NrTSingleton<TableText>.Instance.GetTextByInterface("3362");
		this.END_TEXT = NrTSingleton<TableText>.Instance.GetTextByInterface("2141");

		{
			UITextButton button = base.dataBindContext.Get<UITextButton>("BT_Close");
			button.Click = (UITextButton obj) =>
			{
				Close();
			};

			// Closing the window removes it from RaidSystem's observer list.
			this.CloseEvent = (object obj) =>
				{
					RaidSystem.Instance.RemoveObserver(this);
				};
			UILabel titleLabel = base.dataBindContext.Get<UILabel>("La_title");
			if (titleLabel != null)
			{
				titleLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("232");
			}
			UITabBar tabBar = base.dataBindContext.Get<UITabBar>("Tab_Group");
			if (tabBar != null)
			{
				tabBar.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3428");
				// Uses the same tab naming as SetSoloContributorData, but reads
				// RaidSystem.m_raidPacketInfo, which must be non-null here.
				for (uint i = 1; i <= 4; i++)
				{
					if ((long)i > RaidSystem.m_raidPacketInfo.i32LastLevel)
					{
						tabBar.GetTabInfo(i).tabName = "?";
						tabBar.GetTabInfo(i).status = UITabBar.TabBtnStatus.Deactive;
					}
					else
					{
						tabBar.GetTabInfo(i).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface((3355 + i).ToString());
					}
				}
			}
			// TabButton_0 to TabButton_4 each report their level to OnClickTab, which passes it to
			// ReqRank.
			for (int j = 0; j < 5; j++)
			{
				UITabButton tabButton = base.dataBindContext.Get<UITabButton>("TabButton_" + j.ToString());
				tabButton.callback = new Action<uint>(this.OnClickTab);
			}
			tabBar.fontSize = 24;
			tabBar.UpdateTabMenu();
			this.TB_ToolBar = tabBar;

			UILabel subTitle01Label = base.dataBindContext.Get<UILabel>("LB_SubTitle01");
			if (subTitle01Label != null)
			{
				subTitle01Label.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1116");
			}
			UILabel subTitle03Label = base.dataBindContext.Get<UILabel>("LB_SubTitle03");
			if (subTitle03Label != null)
			{
				subTitle03Label.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1118");
			}
			UILabel subTitle02Label = base.dataBindContext.Get<UILabel>("LB_SubTitle02");
			if (subTitle02Label != null)
			{
				subTitle02Label.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1127");
			}

			this.m_lbBossName = base.dataBindContext.Get<UILabel>("La_GeneralName");
			this.m_lbRemainTime = base.dataBindContext.Get<UILabel>("La_BossLimitTime");
			this.m_lbRemainKey = base.dataBindContext.Get<UILabel>("La_BossLimitTimeName");
			this.m_lbStartStatus = base.dataBindContext.Get<UILabel>("LB_StartStatus");
			this.m_lbBossStatus = base.dataBindContext.Get<UILabel>("LB_bossStatus");
			this.NLB_Rank = base.dataBindContext.Get<BindScrollView>("BindScrollView");
			this.NLB_Rank.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
			this.m_bossImage = base.dataBindContext.Get<UITexture>("DT_Bossimage");
			this.m_btState = base.dataBindContext.Get<UITextButton>("BT_RaidState");
			this.m_timeIcon = base.dataBindContext.Get<UISprite>("DT_IconTime");
			// While the raid is in BEGIN and no first character is set, the button asks for
			// confirmation first. OK sets IS_OPEN_BIGMAP, closes the event UI and calls
			// GoToWorld(false). In any other state it closes the event UI and calls
			// GoToWorld(true) directly.
			this.m_btState.Click += delegate(UITextButton sender)
			{
				if (RaidSystem.Instance.RAID_FLOW_STATE == eRAID_STATE.BEGIN && RaidSystem.m_raidPacketInfo.i64FirstCharID == (long)0)
				{
					string titleText = NrTSingleton<TableText>.Instance.GetTextByInterface("4687");
					string messageText = NrTSingleton<TableText>.Instance.GetTextByInterface("4688");
					string okText = NrTSingleton<TableText>.Instance.GetTextByInterface("4689");
					// The ranking scroll view is hidden while the message box is up. The box's
					// close event shows it again, and that handler is chained onto any existing
					// one with Delegate.Combine.
					this.NLB_Rank.gameObject.SetActive(false);
					MsgBoxUI msgBoxUI = MsgBoxUI.Create(new Action<MsgBoxUI, object>((MsgBoxUI sender2, object obj) =>
					{
						RaidSystem.Instance.IS_OPEN_BIGMAP = true;
						RaidSystem.Instance.CloseEventUI();
						RaidSystem.Instance.GoToWorld(false);
					}), null, titleText, messageText);
					MsgBoxUI closeEvent = msgBoxUI;
					closeEvent.CloseEvent = (CLOSE_EVENT)Delegate.Combine(closeEvent.CloseEvent, new CLOSE_EVENT((object sender2) => this.NLB_Rank.gameObject.SetActive(true)));
					msgBoxUI.SetButtonOKText(okText);
				}
				else
				{
					RaidSystem.Instance.CloseEventUI();
					RaidSystem.Instance.GoToWorld(true);
				}
			};
			// The path is "bundle/" followed by the event's bundle path, the platform postfix and
			// the asset extension, with no separators added between them.
			string bossImagePath = string.Format("bundle/{0}{1}{2}", NrTSingleton<EventManager>.Instance.GetBundlePath((int)RaidSystem.m_raidPacketInfo.i64EventIndex), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
			BundleLoadManager.Load(this.m_bossImage, bossImagePath, this, true);
			if (this.m_bossImage != null)
			{
				base.StartCoroutine(this.SetPortrait());
			}
			this.NLB_Rank.OnChange += new Action<LoopBaseItem, object>(this.SetNlbItem);
			this.m_btRewardInfo = base.dataBindContext.Get<UITextButton>("BT_RewardInfo");
			// Layers 0 and 1 are hidden while the reward dialog is open. The captured references
			// let its close callback restore the same objects.
			this.m_btRewardInfo.Click = (UITextButton sender) =>
			{
				GameObject layer = GetLayer(0);
				if (layer != null)
				{
					layer.SetActive(false);
				}
				GameObject secondLayer = GetLayer(1);
				if (secondLayer != null)
				{
					secondLayer.SetActive(false);
				}
				DLG_RankingRewardShow dLGRankingRewardShow = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_RankingRewardShow>(G_ID.RANKING_REWARD_SHOW, string.Empty);
				dLGRankingRewardShow.closeEvent = () =>
				{
					if (layer != null)
					{
						layer.SetActive(true);
					}
					if (secondLayer != null)
					{
						secondLayer.SetActive(true);
					}
				};
			};
			this.m_lbDiscovererUserName = base.dataBindContext.Get<UILabel>("DT_Discoverer_UserName");
			this.m_lbFinisherUserName = base.dataBindContext.Get<UILabel>("DT_Finisher_UserName");
			this.m_lbMyRank = base.dataBindContext.Get<UILabel>("La_MyRank_Value");
			// Must run before any ReqRank or SetSoloContributorData call, since both index this
			// list by level.
			for (int k = 0; k < 5; k++)
			{
				this.m_weekRankingList.Add(null);
			}

			UITextButton helpButton = base.dataBindContext.Get<UITextButton>("BT_Help");
			// As with the state button's message box, the scroll view is hidden and the help
			// dialog's CloseEvent shows it again.
			helpButton.Click = (UITextButton obj) =>
			{
				this.NLB_Rank.gameObject.SetActive(false);
				DLG_Raid_Help dLGRaidHelp = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Raid_Help>(G_ID.HELP_RAID, string.Empty);
				dLGRaidHelp.CloseEvent = (object sender) => this.NLB_Rank.gameObject.SetActive(true);
			};
		}
	}

	/// <summary>
	/// OnChange callback of NLB_Rank that fills one row from a RAID_RANK. Null data leaves the row
	/// untouched.
	/// </summary>
	private void SetNlbItem(LoopBaseItem _item, object _data)
	{
		if (_data == null)
		{
			return;
		}
		KINGEVENT_USER_RANK userRank = ((RAID_RANK)_data).m_rank;
		int rankNumber = ((RAID_RANK)_data).m_index;
		string rankSpriteName = string.Empty;
		// Positions 1–3 show a medal sprite and hide the number label. From position 4 on, the
		// number label shows the position and the sprite name is cleared.
		if (rankNumber == 1)
		{
			rankSpriteName = "I_1st";
		}
		else if (rankNumber == 2)
		{
			rankSpriteName = "I_2nd";
		}
		else if (rankNumber == 3)
		{
			rankSpriteName = "I_3rd";
		}
		if (rankNumber > 3)
		{
			_item.dataContext.Get<UILabel>("RankLabel").gameObject.SetActive(true);
			_item.dataContext.Get<UILabel>("RankLabel").text = rankNumber.ToString();
			_item.dataContext.Get<UISprite>("DT_RankImg").spriteName = string.Empty;
		}
		else
		{
			_item.dataContext.Get<UISprite>("DT_RankImg").spriteName = rankSpriteName;
			_item.dataContext.Get<UILabel>("RankLabel").gameObject.SetActive(false);
		}
		_item.dataContext.Get<UILabel>("La_UserName").text = TKString.NEWString(userRank.nick);
		_item.dataContext.Get<UILabel>("La_UserGuild").text = TKString.NEWString(userRank.guildName);
		// "#,###" groups thousands, e.g. 1234567 becomes "1,234,567", and renders a score of 0 as
		// an empty string.
		_item.dataContext.Get<UILabel>("La_UserScore").text = userRank.score.ToString("#,###");
		_item.dataContext.Get<UITexture>("DT_CharacterIcon").mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)userRank.userPortrait, eCHAR_IMG_TYPE.PORTRAIT);
	}

	private void CloseProcess(object obj)
	{
	}

	private void OnClickClose(IUIObject obj)
	{
		TsLog.Log("OnClickClose", new object[0]);
		Close();
	}

	/// <summary>
	/// Makes week the current level. If its cache slot is null, it requests that level's ranking
	/// from RaidSystem; otherwise it redraws from the cache with the stored raid info. week must be
	/// 0–4.
	/// </summary>
	public void ReqRank(uint week)
	{
		this.m_curLevel = week;
		if (this.m_weekRankingList[(int)week] == null)
		{
			RaidSystem.Instance.GetRankingInfo((int)week);
		}
		else
		{
			this.SetSoloContributorData(this.m_raidInfo, this.m_weekRankingList[(int)week]);
		}
	}

	private void OnClickTab(uint obj)
	{
		this.ReqRank(obj);
	}

	/// <summary>
	/// Clears rankList and every scroll view row.
	/// </summary>
	public void SetShowNLB(int week, int rankType)
	{
		if (week == 7)
		{
			week = 0;
		}
		this.rankList.Clear();
		this.NLB_Rank.Clear();
	}

	/// <summary>
	/// Sorts rankList by ascending m_rank.rank and then repositions the scroll view. List.Sort is
	/// unstable, so ties end up in no fixed order.
	/// </summary>
	public void SetNlbList()
	{
		if (this.rankList.Count <= 0)
		{
			return;
		}
		this.rankList.Sort((RAID_RANK itemA, RAID_RANK itemB) => 
		{
			int rankA = itemA.m_rank.rank;
			int rankB = itemB.m_rank.rank;
			if (rankA > rankB)
			{
				return 1;
			}
			if (rankA < rankB)
			{
				return -1;
			}
			return 0;
		});
		for (int i = 0; i < this.rankList.Count; i++)
		{
			RAID_RANK item = this.rankList[i];
			item.m_index = i + 1;
		}
		this.NLB_Rank.Repostiion();
	}

	/// <summary>
	/// Refreshes the countdown from RaidSystem's shared packet info and does nothing until that
	/// info exists.
	/// </summary>
	public void Update()
	{
		if (RaidSystem.m_raidPacketInfo != null)
		{
			if (RaidSystem.Instance.RAID_FLOW_STATE == eRAID_STATE.NONE)
			{
				// Before the start, the time widgets are hidden once the last level is 4 and the
				// begin countdown is at or below zero. Otherwise the start countdown shows in
				// green.
				if (RaidSystem.m_raidPacketInfo.i32LastLevel == (long)4 && RaidSystem.m_raidPacketInfo.i64RemainTimeBegin <= (long)0)
				{
					this.m_lbRemainKey.gameObject.SetActive(false);
					this.m_lbRemainTime.gameObject.SetActive(false);
					this.m_timeIcon.gameObject.SetActive(false);
				}
				else
				{
					if (this.m_timeIcon != null)
					{
						this.m_timeIcon.gameObject.SetActive(true);
					}
					this.m_lbRemainKey.text = this.BEGIN_TEXT;
					this.m_lbRemainTime.color = Color.green;
					this.m_lbRemainTime.text = RaidSystem.Instance.GetRemainTime();
				}
			}
			else if (RaidSystem.Instance.RAID_FLOW_STATE == eRAID_STATE.BEGIN)
			{
				// While the raid runs, the end countdown shows in red.
				if (this.m_timeIcon != null)
				{
					this.m_timeIcon.gameObject.SetActive(true);
				}
				this.m_lbRemainKey.text = this.END_TIME_TEXT;
				this.m_lbRemainTime.text = RaidSystem.Instance.GetRemainEndTime();
				this.m_lbRemainTime.color = Color.red;
			}
			else
			{
				// Any other state shows the end caption with an empty time and hides the icon.
				if (this.m_timeIcon != null)
				{
					this.m_timeIcon.gameObject.SetActive(false);
				}
				this.m_lbRemainKey.text = this.END_TEXT;
				this.m_lbRemainTime.text = string.Empty;
			}
		}
	}

	public void UpdateHP(long raidId, int hp)
	{
	}

	/// <summary>
	/// A state notification is not applied directly; it makes RaidSystem fetch fresh raid info.
	/// </summary>
	public void UpdateState(CS2C_WORLD_RAID_NFY nfy)
	{
		RaidSystem.Instance.GetRaidInfo();
	}
}
