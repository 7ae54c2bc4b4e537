/*
 * Shows past event-ranking history as two scroll lists: one row per daily history entry and, for a
 * chosen entry, the ranked players of that event. OnInitData sends the daily-history request.
 * Callers then fill the dialog with InitDaily, AddDataDaily and SetNlbDaily for daily rows, and
 * InitRank, AddDataRank and SetNlbRank for rank rows. The first time daily rows are shown, the
 * dialog asks for the ranking of the newest entry. After that, clicking a daily row asks for that
 * entry's ranking. Each scroll view draws its rows through its OnChange callback, SetNlbItemDaily
 * or SetNlbItemRank.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngineInternal;

using Teldetec.Framework.Stage;
using Teldetec.Framework;


public class DLG_EventRanking_History : Form
{

    UITextButton BT_Close;

    BindScrollView NLB_Rank;
    BindScrollView NLB_Daily;

    /// <summary>
    /// These buffers are filled only by AddDataDaily and AddDataRank, and reach the scroll views
    /// only through SetNlbDaily and SetNlbRank, so the order of calls is Init, then Add, then Set.
    /// </summary>
    List<Protocol.Plugin.Define.KINGEVENT_HISTORY_DAILY> dailyList = new List<Protocol.Plugin.Define.KINGEVENT_HISTORY_DAILY>();
    List<Protocol.Plugin.Define.KINGEVENT_HISTORY_RANK> rankList = new List<Protocol.Plugin.Define.KINGEVENT_HISTORY_RANK>();

    /// <summary>
    /// Cleared after the first non-empty daily list sends its automatic rank request, so later
    /// daily refreshes send no extra request.
    /// </summary>
    bool isFirstOpen = true;

    public DLG_EventRanking_History()
	{
		
	}

    /// <summary>
    /// Names of child controls, looked up inside each scroll row by LoopBaseItem.Get.
    /// </summary>
    class NlbHis
    {
        public static string BT_RankHistory = "BT_RankHistory";
    }
    
    class NlbRank
    {
        public static string DT_EpListBG = "DT_EpListBG";
        public static string BT_EpBT = "BT_EpBT";
        public static string DT_Rank = "DT_Rank";
        public static string DT_Rank1 = "DT_Rank1";
        public static string La_Rank = "La_Rank";
        public static string La_Point = "La_Point";
        public static string DT_Icon = "DT_Icon";
        public static string DT_Portrait = "DT_Portrait";
        public static string La_PlayerName = "La_PlayerName";
        public static string La_GuildName = "La_GuildName";
        public static string DT_Arrow = "DT_Arrow";
        public static string La_RankChange = "La_RankChange";
    }

    /// <summary>
    /// Binds the OnChange callbacks here, so every row a scroll view builds is filled by
    /// SetNlbItemDaily or SetNlbItemRank.
    /// </summary>
    public override void OnInitComponent()
    {
        TsLog.Log("DLG_EventRanking");

        BT_Close = GetControl<UITextButton>("BT_Close");
        BT_Close.Click = (obj) =>
        {
            Close();
        };

        NLB_Rank = GetControl<BindScrollView>("NLB_Rank");
        NLB_Rank.Init(container.depth, (int)(UnityDefine.TsLayer.GUI));
        NLB_Rank.OnChange += SetNlbItemRank;

        NLB_Daily = GetControl<BindScrollView>("NLB_RankHistory");
        NLB_Daily.Init(container.depth, (int)(UnityDefine.TsLayer.GUI));
        NLB_Daily.OnChange += SetNlbItemDaily;

        SetBackGround();
    }

    public override void OnInitData()
    {
        // Only the daily list is requested here; the rank request follows from SetNlbDaily once
        // daily data has been set.
        ReqRank();
    }

	public override void OnShow()
	{
        // Matches both scroll views to the container depth each time the dialog is shown.
        NLB_Rank.depth = container.depth;
        NLB_Daily.depth = container.depth;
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

    void SetBackGround()
    {
        string ip = "Texture/Territory/";
        Texture2D tex = Teldetec.Memory.ResourceCache.LoadFromResources(ip + "bg01") as Texture2D;
        UITexture bg = GetControl<UITexture>("DT_MainBG");
        // If loading fails, the background keeps its current texture and only a warning is logged.
        if (tex != null)
        {
            bg.mainTexture = tex;
        }
        else
        {
            Debug.LogWarning(ip + "bg01.png load fail~~!!!");
        }
    }

    public void ReqRank()
    {
        PROTOCOL.GAME.GS_EVENT_RANKING_DAILY_GET_REQ req = new PROTOCOL.GAME.GS_EVENT_RANKING_DAILY_GET_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENT_RANKING_DAILY_GET_REQ, req);
    }

    public void ReqRankList(long eventID)
    {
        PROTOCOL.GAME.GS_EVENT_RANKING_HISTORY_GET_REQ req = new PROTOCOL.GAME.GS_EVENT_RANKING_HISTORY_GET_REQ();
        req.eventID = eventID;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENT_RANKING_HISTORY_GET_REQ, req);
    }

    public void InitDaily()
    {
        // Clears both the buffer and the view; without this, a refill through AddItem would add to
        // the rows already shown.
        dailyList.Clear();
        NLB_Daily.Clear();
    }

    public void InitRank()
    {
        rankList.Clear();
        NLB_Rank.Clear();
    }

    public void AddDataDaily(Protocol.Plugin.Define.KINGEVENT_HISTORY_DAILY data)
    {
        dailyList.Add(data);
    }

    public void AddDataRank(Protocol.Plugin.Define.KINGEVENT_HISTORY_RANK data)
    {
        rankList.Add(data);
    }

    public void SetNlbDaily()
    {
        // An empty list returns early, so the view stays unchanged and no automatic rank request
        // is sent.
        if (dailyList.Count <= 0) return;
        // Sorts newest first by dateTime, so dailyList[0] is the latest entry; for example, times
        // 5, 9, 7 become 9, 7, 5.
        dailyList.Sort((itemA, itemB) => { return itemA.dateTime < itemB.dateTime ? 1 : itemA.dateTime > itemB.dateTime ? -1 : 0; });
        for (int i = 0; i < dailyList.Count; i++)
        {
            Protocol.Plugin.Define.KINGEVENT_HISTORY_DAILY data = dailyList[i];
            if (data == null)
                continue;
            NLB_Daily.AddItem(data);
        }
        NLB_Daily.Repostiion();

        if (isFirstOpen && dailyList.Count > 0)
        {
            // Requests the ranking of the newest daily entry, but only on the first non-empty
            // fill.
            ReqRankList(dailyList[0].eventID);
            isFirstOpen = false;
        }
    }

    public void SetNlbRank()
    {
        if (rankList.Count <= 0) return;
        // Sorts by rank in ascending order; for example, ranks 3, 1, 2 become 1, 2, 3.
        rankList.Sort((itemA, itemB) => { return itemA.rank > itemB.rank ? 1 : itemA.rank < itemB.rank ? -1 : 0; });
        for (int i = 0; i < rankList.Count; i++)
        {
            Protocol.Plugin.Define.KINGEVENT_HISTORY_RANK data = rankList[i];
            if (data == null)
                continue;
            NLB_Rank.AddItem(data);
        }
        NLB_Rank.Repostiion();
    }

    void SetNlbItemDaily(LoopBaseItem _item, object _data)
    {
        Protocol.Plugin.Define.KINGEVENT_HISTORY_DAILY data = (Protocol.Plugin.Define.KINGEVENT_HISTORY_DAILY)_data;

        // The row's index goes into the text template as "num", together with the entry's date
        // formatted as "Day".
        int index = _item.index;

        string txt = string.Empty;
        txt = NrTSingleton<TableText>.Instance.GetTextByInterface("4563");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref txt, new object[] { txt, "num", index.ToString(), "Day", Plugin_Common.GetDueDatetoString(data.dateTime) });

        UITextButton btn = _item.Get<UITextButton>(NlbHis.BT_RankHistory);
        btn.Init_Label(txt);
        // Stores the eventID on the button so that OnClickDaily can request that event's ranking.
        btn.data = data.eventID;
        btn.Click = OnClickDaily;
    }

    void SetNlbItemRank(LoopBaseItem _item, object _data)
    {
        Protocol.Plugin.Define.KINGEVENT_HISTORY_RANK data = (Protocol.Plugin.Define.KINGEVENT_HISTORY_RANK)_data;

        // Chooses between a medal sprite and a numeric label from the rank.
        SetRankTexture(ref _item, data.rank);

        _item.Get<UILabel>(NlbRank.La_PlayerName).text = TKString.NEWString(data.nickName);
        UILabel lbGuildName = _item.Get<UILabel>(NlbRank.La_GuildName);
        string gldName = TKString.NEWString(data.guildName);
        // An empty guild name is replaced by table text "1478".
        if (string.IsNullOrEmpty(gldName))
        {
            lbGuildName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        }
        else
        {
            lbGuildName.text = gldName;
        }

        UITexture dtPotrait = _item.Get<UITexture>(NlbRank.DT_Portrait);
        // The portrait is shown only for a positive id; zero or a negative id hides it.
        if (data.userPortrait > 0)
        {
            dtPotrait.gameObject.SetActive(true);
            dtPotrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)data.userPortrait);
        }
        else
        {
            dtPotrait.gameObject.SetActive(false);
        }

        _item.Get<UILabel>(NlbRank.La_Point).text = Plugin_Common.Number_Format(data.score);
    }

    /// <summary>
    /// Ranks 1 to 3 show a sprite and hide the label; any other rank shows its number. For example,
    /// rank 2 shows the sprite "I_2nd", and rank 4 shows the label "4".
    /// </summary>
    void SetRankTexture(ref LoopBaseItem _item, int rank)
    {
        string rankTex = string.Empty;
        if (rank == 1)
        {
            rankTex = "I_1st";
        }
        else if (rank == 2)
        {
            rankTex = "I_2nd";
        }
        else if (rank == 3)
        {
            rankTex = "I_3rd";
        }

        UISprite dtTexRank = _item.Get<UISprite>(NlbRank.DT_Rank1);
        UILabel laRank = _item.Get<UILabel>(NlbRank.La_Rank);
        if (!string.IsNullOrEmpty(rankTex))
        {
            dtTexRank.gameObject.SetActive(true);
            laRank.gameObject.SetActive(false);
            dtTexRank.spriteName = rankTex;
            // The atlas is looked up from the sprite name that was just set.
            dtTexRank.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(dtTexRank.spriteName);
        }
        else
        {
            dtTexRank.gameObject.SetActive(false);
            laRank.gameObject.SetActive(true);
            laRank.text = rank.ToString();
        }
    }

    void OnClickDaily(UITextButton obj)
    {
        // obj.data holds the eventID stored as a long by SetNlbItemDaily, which is what this
        // unboxing cast requires.
        TsLog.Log("OnClickDaily " + (long)obj.data);

        // This only sends the request. The old rank rows stay until InitRank is called.
        ReqRankList((long)obj.data);
    }

}
