/*
 * A ranking dialog that shows MGMG ranking rows for one seller kind in a scroll view, plus a panel
 * with the local player's own rank and friendship. OnInitComponent binds the controls and
 * subscribes SetNLB_RankItem to the scroll view's OnChange, so it must run before the list methods
 * do anything. SetRanking sends the ranking request and fills the player's panel from local
 * character data. The rows appear separately, when SetRankingList is given a list. The scroll view
 * then calls SetNLB_RankItem for each row to fill its cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DLG_MGMG_Ranking : Form
{
	/// <summary>
	/// These string fields are names of child controls looked up inside each row item, not controls
	/// on the form itself.
	/// </summary>
	private string LB_Rank = "La_Rank";

	private string DT_Rank = "DT_Rank1";

	private string DT_Portrait = "DT_Portrait";

	private string DT_MG = "DT_MG";

	private string LB_UserName = "La_UserName";

	private string LB_GuildName = "La_GuildName";

	private string LB_Job = "La_Job";

	private string LB_JobTime = "La_JobTime";

	private string LB_FriendshipGrade = "La_FriendShipGrade";

	private string LB_FriendshipNum = "La_FriendShipNum";

	private UITextButton BT_Close;

	private UILabel LB_MyRank1;

	private UILabel LB_MyRank2;

	private UILabel LB_MyRankNum;

	private BindScrollView NLB_Rank;

	private UITexture DT_MainBG;

	private UILabel LB_EmptyList;

	/// <summary>
	/// Holds the list last passed to SetRankingList; it refers to the same list object, since the
	/// assignment does not copy it.
	/// </summary>
	private List<PROTOCOL.MGMG_USER_RANK_INFO> nlbTables = new List<PROTOCOL.MGMG_USER_RANK_INFO>();

	public override void OnInitComponent()
	{
		this.BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.LB_MyRank1 = base.GetControl<UILabel>("La_MyRank1");
		this.LB_MyRank2 = base.GetControl<UILabel>("La_MyRank2");
		this.LB_MyRankNum = base.GetControl<UILabel>("La_MyRankNum");
		this.NLB_Rank = base.GetControl<BindScrollView>("NLB_Rank");
		this.DT_MainBG = base.GetControl<UITexture>("DT_MainBG");
		this.LB_EmptyList = base.GetControl<UILabel>("La_EmptyList");
		// The empty-list message is set once here and stays hidden until SetRankingList receives a
		// null or empty list.
		this.LB_EmptyList.text = NrTSingleton<TableText>.Instance.GetTextByInterface("6039");
		this.LB_EmptyList.enabled = false;
		this.BT_Close.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.NLB_Rank.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// Each row added to NLB_Rank is filled by SetNLB_RankItem, which receives the row item and
		// the object passed to AddItem.
		this.NLB_Rank.OnChange += new Action<LoopBaseItem, object>(this.SetNLB_RankItem);
		this.DT_MainBG.mainTexture = this.GetBGImg("storymode_bg_0");
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Keeps the scroll view at the container's depth each time the form is shown.
		this.NLB_Rank.depth = base.container.depth;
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
	/// Builds a per-platform bundle path and loads the texture from it. For example,
	/// "storymode_bg_0" on Android gives "bundle/ui_image/storymode_bg_0_mobile_and.assetbundle".
	/// On neither Android nor iPhone the suffix stays empty. A null or empty key returns null
	/// without loading anything.
	/// </summary>
	public Texture2D GetBGImg(string imgKey)
	{
		Texture2D result;
		if (string.IsNullOrEmpty(imgKey))
		{
			result = null;
		}
		else
		{
			string bundlePath = string.Empty;
			string platformSuffix = string.Empty;
			if (TsPlatform.IsAndroid)
			{
				platformSuffix = "_mobile_and.assetbundle";
			}
			else if (TsPlatform.IsIPhone)
			{
				platformSuffix = "_mobile_ios.assetbundle";
			}
			bundlePath = string.Format("bundle/ui_image/{0}{1}", imgKey, platformSuffix);
			result = TsPlatform.Operator.GetTextureAtFile(bundlePath);
		}
		return result;
	}

	public void SetRankingList(List<PROTOCOL.MGMG_USER_RANK_INFO> tables)
	{
		// If OnInitComponent has not bound NLB_Rank, the call does nothing and nlbTables keeps its
		// previous list.
		if (!(this.NLB_Rank == null))
		{
			this.nlbTables = tables;
			// Existing rows are cleared first so a new list fully replaces the old one. A null or
			// empty list leaves the view empty and shows the empty-list label.
			this.NLB_Rank.Clear();
			if (tables != null && tables.Count > 0)
			{
				for (int i = 0; i < this.nlbTables.Count; i++)
				{
					this.NLB_Rank.AddItem(this.nlbTables[i]);
				}
				this.NLB_Rank.Repostiion();
				this.LB_EmptyList.enabled = false;
			}
			else
			{
				this.LB_EmptyList.enabled = true;
			}
		}
	}

	private void SetNLB_RankItem(LoopBaseItem _item, object _data)
	{
		// The cast assumes _data is the MGMG_USER_RANK_INFO added in SetRankingList; any other
		// type would throw InvalidCastException.
		PROTOCOL.MGMG_USER_RANK_INFO rankInfo = (PROTOCOL.MGMG_USER_RANK_INFO)_data;
		Texture2D portrait_Small = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(rankInfo.portrait);
		string guildName = string.Empty;
		// A guildID of zero or less shows the fixed interface text instead of a guild name.
		if (rankInfo.guildID > 0L)
		{
			guildName = TKString.NEWString(rankInfo.guildName);
		}
		else
		{
			guildName = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
		}
		MGMG_InfoTable mgmgInfo = NrTSingleton<MGMGManager>.Instance.GetMGMGInfoTable(rankInfo.mgmgInfoUnique);
		string jobName;
		// If no info table exists for mgmgInfoUnique, the job shows fallback text and the time
		// cell is left empty. Otherwise a remaining time of zero or less shows fixed text, and a
		// positive value shows a prefix followed by the converted time.
		if (mgmgInfo != null)
		{
			jobName = NrTSingleton<MGMGManager>.Instance.GetJobName(rankInfo.mgmgInfoUnique, false, -1L);
		}
		else
		{
			jobName = NrTSingleton<TableText>.Instance.GetTextByInterface("2039");
		}
		string jobTimeText;
		if (mgmgInfo != null)
		{
			if (rankInfo.remainTime_Second <= 0L)
			{
				jobTimeText = NrTSingleton<TableText>.Instance.GetTextByInterface("1991");
			}
			else
			{
				jobTimeText = string.Format("{0}{1}", NrTSingleton<TableText>.Instance.GetTextByInterface("119"), Plugin_Common.CustomConvertTime(rankInfo.remainTime_Second));
			}
		}
		else
		{
			jobTimeText = string.Empty;
		}
		// Both the shown friendship number and the grade name are derived from the row's total
		// friendship value.
		int currentGradeFriendship = NrTSingleton<MGMGManager>.Instance.GetCurrentGradeFriendship(rankInfo.friendship);
		string friendshipNumText = Plugin_Common.Number_Format((long)currentGradeFriendship);
		short grade = NrTSingleton<MGMGManager>.Instance.GetGrade(rankInfo.friendship);
		string friendShipGradeName = NrTSingleton<MGMGManager>.Instance.GetFriendShipGradeName(grade);
		string jobGradeTextureNameByUnique = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(rankInfo.mgmgInfoUnique, rankInfo.charID);
		this.SetRankTexture(ref _item, rankInfo.rank, this.DT_Rank, this.LB_Rank);
		UISprite jobBadge = _item.Get<UISprite>(this.DT_MG);
		// The badge sprite name is computed for every row, but the badge is shown only when HasJob
		// is true.
		if (NrTSingleton<MGMGManager>.Instance.HasJob((short)rankInfo.mgmgInfoUnique, rankInfo.charID))
		{
			jobBadge.gameObject.SetActive(true);
			jobBadge.spriteName = jobGradeTextureNameByUnique;
		}
		else
		{
			jobBadge.gameObject.SetActive(false);
		}
		_item.Get<UILabel>(this.LB_UserName).text = TKString.NEWString(rankInfo.userName);
		_item.Get<UITexture>(this.DT_Portrait).mainTexture = portrait_Small;
		_item.Get<UILabel>(this.LB_Job).text = jobName;
		_item.Get<UILabel>(this.LB_JobTime).text = jobTimeText;
		_item.Get<UILabel>(this.LB_FriendshipGrade).text = friendShipGradeName;
		_item.Get<UILabel>(this.LB_FriendshipNum).text = friendshipNumText;
	}

	/// <summary>
	/// Ranks 1, 2 and 3 show a medal sprite whose atlas is looked up by sprite name. Any other
	/// rank, such as 7, hides the sprite and shows "7" in the label. The controls are found by
	/// fixed names rather than by the dtParser and lbParser arguments.
	/// </summary>
	private void SetRankTexture(ref LoopBaseItem _item, int rank, string dtParser, string lbParser)
	{
		string imgKey = string.Empty;
		if (rank == 1)
		{
			imgKey = "I_1st";
		}
		else if (rank == 2)
		{
			imgKey = "I_2nd";
		}
		else if (rank == 3)
		{
			imgKey = "I_3rd";
		}
		UIBaseInfoLoder rankImageInfo = null;
		NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary(imgKey, ref rankImageInfo);
		UISprite rankSprite = _item.Get<UISprite>("DT_Rank1");
		UILabel rankLabel = _item.Get<UILabel>("La_Rank");
		if (!string.IsNullOrEmpty(imgKey))
		{
			rankSprite.gameObject.SetActive(true);
			rankLabel.gameObject.SetActive(false);
			rankSprite.spriteName = imgKey;
			rankSprite.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(rankSprite.spriteName);
		}
		else
		{
			rankSprite.gameObject.SetActive(false);
			rankLabel.gameObject.SetActive(true);
			rankLabel.text = rank.ToString();
		}
	}

	public void SetRanking(short seller)
	{
		PROTOCOL.GS_MGMG_RANKING_INFO_GET_REQ req = new PROTOCOL.GS_MGMG_RANKING_INFO_GET_REQ();
		req.sellerKind = seller;
		// The request and the local panel update run in the same call. The ranking rows come
		// later, through SetRankingList.
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_MGMG_RANKING_INFO_GET_REQ, req);
		this.SetMyRankingInfo(seller);
	}

	public void SetMyRankingInfo(short seller)
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		// Without character info or MGMG info the labels keep their previous text.
		if (!(myCharInfo == null))
		{
			UserMGMGInfo userMGMGInfo = myCharInfo.GetUserMGMGInfo();
			if (userMGMGInfo != null)
			{
				int myRank = userMGMGInfo.GetMyRank(seller);
				string myRankText;
				// A rank of zero or less shows fixed text. Otherwise the "myrank" parameter in the
				// template is replaced, so a rank of 12 is inserted as 12.
				if (myRank <= 0)
				{
					myRankText = NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
				}
				else
				{
					myRankText = NrTSingleton<TableText>.Instance.GetTextByInterface("1933");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref myRankText, new object[]
					{
						myRankText,
						"myrank",
						myRank
					});
				}
				long sellerTotalFriendship = userMGMGInfo.GetSellerTotalFriendship(seller);
				int currentGradeFriendship = NrTSingleton<MGMGManager>.Instance.GetCurrentGradeFriendship(sellerTotalFriendship);
				string friendshipNumText = Plugin_Common.Number_Format((long)currentGradeFriendship);
				string friendShipGradeName = NrTSingleton<MGMGManager>.Instance.GetFriendShipGradeName(NrTSingleton<MGMGManager>.Instance.GetGrade(sellerTotalFriendship));
				// Each label is checked for null so a missing control only skips that field.
				if (this.LB_MyRank1 != null)
				{
					this.LB_MyRank1.text = myRankText;
				}
				if (this.LB_MyRank2 != null)
				{
					this.LB_MyRank2.text = friendShipGradeName;
				}
				if (this.LB_MyRankNum != null)
				{
					this.LB_MyRankNum.text = friendshipNumText;
				}
			}
		}
	}
}
