/*
 * Lists the colosseum ranking rewards and shows the player's current ranking. On each show,
 * Update_UI reads the ranking from ColosseumManager, copies every row of the PvP ranking reward
 * table into ListData and adds them to the scroll view. The view then calls SetRankingRewardInfo
 * per row, which looks up the matching PvP ranking entry to build the rank range text, fills up to
 * four reward slots and loads the row's rank mark. SetRankingItemTexture and SetRankMarkImage are
 * helpers for those last two steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

//===============================================================
// 法橇
//===============================================================
public class Colosseum_RankingReward_DLG : Form
{
    public enum E_LISTBOX_TYPE
    {
        DT_RankListBG,			//归拌 资荐坷胶己拳 锅龋 0
        BT_RankBT,				//归拌 滚瓢 锅龋 1
        DT_Rank,                //0锅 1-3锅 3-10锅 10-60锅 60-300锅 300-1000锅
        DT_Rank1,               //0~999锅 捞免
        La_Rank,				//0锅 XX-XX 捞杭芭府矾菩
        DT_Mark,				//0锅 腮农付胶 付农付胶 傍拜俊辑 免仿
        DT_RewardIcn_0,
        DT_RewardIcn_0_C,
        DT_RewardIcn_0_C_C,
        DT_RewardIcn_0_C_C_C,
        La_RewardInfo_0,
        La_RewardInfo_1,
        La_RewardInfo_2,
        La_RewardInfo_3,
    }

    private UITextButton m_BT_Close;					//割酒柒扁
    private UILabel m_La_MyRank;						//角力芭府
    private BindScrollView m_NLB_RankingReward;			//汲疙格废

    /// <summary>
    /// Carries a row's index and rank grade to SetRankMarkImage, which reads only the rank grade.
    /// </summary>
    public struct stRewardData
    {
        public int i32Index;                            //巴掘办农费订胶狼 牧刀
        public int i32RankGrade;                        //渴惯鼻歹 残青
        // 6俺狼焊惑
    }

    /// <summary>
    /// Rows copied from the reward table on each Update_UI, and the scroll view's items are added
    /// from this list.
    /// </summary>
    private List<NrDataPvpRankingReward> ListData = new List<NrDataPvpRankingReward>();

    public Colosseum_RankingReward_DLG()
    {
      
    }

    public override void OnInitComponent()
    {
        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = OnClick_Close;

        m_La_MyRank = GetControl<UILabel>("La_MyRank1");

        m_NLB_RankingReward = GetControl<BindScrollView>("NLB_RankingReward");
        m_NLB_RankingReward.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_RankingReward.OnChange += SetRankingRewardInfo;
    }

    public override void OnInitData()
    {
       

    }

    public override void OnShow()
    {
        // Syncs the list depth, then rebuilds the rows, so every show reflects the current table
        // and ranking.
        m_NLB_RankingReward.depth = container.depth;

        Update_UI();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN",
          new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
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

    // 摧扁
    void OnClick_Close(UITextButton obj)
    {
        TsLog.LogError("OnClick_Close");

        Close();

        TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE",
            new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }


    public void SetRanking(int a_nRank)
    {
        string strText = string.Empty;

        // A rank of 0 or above 1000 shows table text "2084". Any other rank is placed in template
        // "1933" under "myrank".
        if (a_nRank == 0 || a_nRank > 1000)
        {
            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2084");
        }
        else
        {
            string strRank = NrTSingleton<TableText>.Instance.GetTextByInterface("1933");
            var idArray = new string[] { strRank, "myrank", a_nRank.ToString() };
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, idArray);
        }

        m_La_MyRank.text = strText;
    }
    
    public void SetRankingRewardInfo(LoopBaseItem _item, System.Object _data)
    {
        int i32Index = _item.index;
        NrDataPvpRankingReward rankingReward = (NrDataPvpRankingReward)_data;

        NrDataPvpRanking data = NrTSingleton<NrTablePvpRanking>.Instance.Get(rankingReward.m_nRank);
        // A reward whose rank has no ranking-table entry leaves the row as it is.
        if (data == null) return;

        string strRank = string.Empty;
        // The top rank shows only its minimum, such as "1". A maximum of 0 shows the minimum
        // followed by table text "2370".
        if (rankingReward.m_nRank == 1)
        {
            strRank = string.Format("{0}", data.m_nDistribute_Min);
        }
        else if (data.m_nDistribute_Max == 0)
        {
            string strRankDown = NrTSingleton<TableText>.Instance.GetTextByInterface("2370");
            strRank = string.Format("{0} {1}", data.m_nDistribute_Min, strRankDown);
        }
        else
        {
            // A type2 of 1 shows a range such as "4~10". Any other type places the maximum in
            // template "2857" under "Ranking" and prefixes the result with "~".
            if (data.m_nType2 == 1)
            {
                strRank = string.Format("{0}~{1}", data.m_nDistribute_Min, data.m_nDistribute_Max);
            }
            else
            {
                strRank = NrTSingleton<TableText>.Instance.GetTextByInterface("2857");
                var ia = new object[] { strRank, "Ranking", data.m_nDistribute_Max };
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strRank, ia);
                strRank = string.Format("~{0}", strRank);                
            }
        }

        UISprite sprRank = _item.Get<UISprite>("DT_Rank");
        // Both rank sprites are hidden on every row, so only the label and the mark show the rank.
        sprRank.gameObject.SetActive(false);

        UISprite sprRank1 = _item.Get<UISprite>("DT_Rank1");
        sprRank1.gameObject.SetActive(false);        

        _item.Get<UILabel>("La_Rank").text = strRank;

        for (int i = 0; i < 4; ++i)
        {
            string strReward = string.Empty;

            // A slot with an item ID of 0 or less gets an empty label. Otherwise the label
            // combines the item name with its count formatted with group separators.
            if (rankingReward.m_lItemUnique[i] > 0)
            {
                string strItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(rankingReward.m_lItemUnique[i]);
                string strRound = NrTSingleton<TableText>.Instance.GetTextByInterface("514");
                var ia = new string[] { strRound, "itemname", strItemName, "rewardnum", rankingReward.m_nItemNum[i].ToString("n0") };
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strReward, ia);

                UITexture rewardTexture = _item.Get<UITexture>("DT_RewardIcn_", i);
                SetRankingItemTexture(ref rewardTexture, rankingReward.m_lItemUnique[i]);               
            }

            _item.Get<UILabel>("La_RewardInfo_", i).text = strReward;
        }

        stRewardData rewardData = new stRewardData();
        rewardData.i32Index = i32Index;
        rewardData.i32RankGrade = rankingReward.m_nRank;

        SetRankMarkImage(ref _item, rewardData);
    }

    public void SetRankingItemTexture(ref UITexture _dtItem, long a_nItemUnique)
    {
        // Recruit supply items use a recruit texture, and items in the character area show the
        // portrait of their complete unique, cast to int. All other items use their plain item
        // texture.
        if (Item_Total_Manager.Get_Instance().Get_Function(a_nItemUnique) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
            _dtItem.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nItemUnique);
        else if (Plugin_Item.Get_Item_Area(a_nItemUnique) == Plugin_Item.E_ITEM_AREA.CHARACTER)
        {
            long nCompleteUnique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(a_nItemUnique);
            _dtItem.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)nCompleteUnique, eCHAR_IMG_TYPE.CROP_IMG);
        }
        else
            _dtItem.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nItemUnique);
    }

    private void Update_UI()
    {
        int nRank = NrTSingleton<ColosseumManager>.Instance.GetRanking();
        SetRanking(nRank);
        m_NLB_RankingReward.Clear();
        ListData.Clear();

        // Copies every row from the reward table in the order GetData returns them, and that order
        // becomes the display order.
        foreach (NrDataPvpRankingReward d in NrTSingleton<NrTablePvpRankingReward>.Instance.GetData())
        {
            ListData.Add(d);
        }

        for (int i = 0; i < ListData.Count; ++i)
        {
            m_NLB_RankingReward.AddItem(ListData[i]);
        }

        m_NLB_RankingReward.Repostiion();
    }

    public void SetRankMarkImage(ref LoopBaseItem _item, Colosseum_RankingReward_DLG.stRewardData l_Data)
    {
        UITexture ImgRankMark = _item.Get<UITexture>("DT_Mark");
        // Rows without a DT_Mark texture are skipped and get no rank mark.
        if(ImgRankMark == null)
        {
            return;
        }

        string strKey = NrTSingleton<NrTablePvpRanking>.Instance.Get_RankMarkKey(l_Data.i32RankGrade);

        // Builds the same "bundle/pvp/" path form as the other colosseum dialogs: the key, the
        // platform postfix and then the asset extension.
        string path = string.Format("bundle/pvp/{0}", strKey);
        path = string.Format("{0}{1}{2}", path, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        BundleLoadManager.Load(ImgRankMark, path, this);
    }
}
