/*
 * Shows a three-tab list of ranking rewards. Each tab index goes to SetNlb, which reads up to
 * eleven consecutive reward rows from TableEventReward, starting at a base code chosen by the tab.
 * It resolves each row's mail package and adds one RewardData per row to a BindScrollView. The
 * scroll view passes each item and its RewardData to SetNlbItem, which fills the background, the
 * rank title and four reward slots. SelectTab lets callers switch tabs by rank type, and
 * closeEvent is raised after the base close logic runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityForms;


public class DLG_RankingRewardShow : Form
{
    /// <summary>
    /// Control-name constants for four reward slots: each one-dimensional array holds one name per
    /// slot, and DT_Star holds five star names for each slot, indexed [slot, star], so row 0 ends
    /// in _01.
    /// </summary>
    private class Nlb
    {
        public static string DT_BG = "DT_BG";
        public static string DT_RankBG = "DT_RankBG";
        public static string La_ChallengeReward = "La_ChallengeReward";
        public static string[] DT_EndRewardBG = new string[]{"DT_EndRewardBG1", "DT_EndRewardBG2", "DT_EndRewardBG3", "DT_EndRewardBG4", };
        public static string[] DT_Itembox = new string[]{"DT_Itembox01", "DT_Itembox02", "DT_Itembox03", "DT_Itembox04", };
        public static string[] DT_EndRewardicn = new string[]{"DT_EndRewardicn01", "DT_EndRewardicn02", "DT_EndRewardicn03", "DT_EndRewardicn04", };
        public static string[] La_Itemname = new string[]{"La_Itemname01","La_Itemname02","La_Itemname03","La_Itemname04",};
        public static string[] La_Itemnum = new string[]{"La_Itemnum01","La_Itemnum02","La_Itemnum03","La_Itemnum04",};

        public static string[] La_ItemLv = new string[]{"La_ItemLv01", "La_ItemLv02", "La_ItemLv03", "La_ItemLv04",};

        public static string[,] DT_Star = new string[,]
        {
            { "DT_Star01_01","DT_Star02_01","DT_Star03_01","DT_Star04_01","DT_Star05_01",},
            { "DT_Star01_02","DT_Star02_02","DT_Star03_02","DT_Star04_02","DT_Star05_02",},
            { "DT_Star01_03","DT_Star02_03","DT_Star03_03","DT_Star04_03","DT_Star05_03",},
            { "DT_Star01_04","DT_Star02_04","DT_Star03_04","DT_Star04_04","DT_Star05_04",},
        };
    }

    private UnityForms.Button	BT_Close;						
	private UnityForms.NewListBox Nlb_RewardShow;
	private UITabBar TB_ToolBar;

    private Texture2D textureGold;
    private Texture2D textureSilver;
    private Texture2D textureBronze;

	public delegate void CloseDelegate();
	/// <summary>
	/// Raised from OnClose after base.OnClose; when it is null, closing notifies nobody.
	/// </summary>
	public CloseDelegate closeEvent = null;

    /// <summary>
    /// Rows for the current tab, emptied and refilled on every SetNlb call; the same values are
    /// also handed to the scroll view.
    /// </summary>
    List<RewardData> rewardList = new List<RewardData>();

    // for NewListView
    private BindScrollView m_scroll = null;
    private UIWidget m_nlbScroll = null;
    private UIPanel m_scrollPanel = null;

	public override void OnInitComponent()
	{
        UITextButton closeButton = dataBindContext.Get<UITextButton>("BT_Close");

        closeButton.Click = (UITextButton obj) =>
        {
            Close();
            return;
        };

        // tab menu init
        UITabBar tabMenu = dataBindContext.Get<UITabBar>("Tab_Group");
        if (tabMenu != null)
        {
            tabMenu.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3355");
            tabMenu.GetTabInfo(1).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3421");
            tabMenu.GetTabInfo(2).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("3422");

            // All three tabs share this one callback, so the tab index received (0, 1 or 2)
            // becomes the level argument of SetNlb.
            tabMenu.GetTabInfo(0).callback = (uint index) =>
            {
                SetNlb(index);
            };
            tabMenu.GetTabInfo(1).callback = tabMenu.GetTabInfo(0).callback;
            tabMenu.GetTabInfo(2).callback = tabMenu.GetTabInfo(0).callback;
            tabMenu.GetTabInfo(0).status = UITabBar.TabBtnStatus.Select;
        }

        tabMenu.fontSize = 30;
        tabMenu.UpdateTabMenu();
        TB_ToolBar = tabMenu;

        // for NewListView
        m_scroll = dataBindContext.Get<BindScrollView>("BindScrollView");
        // The scroll view hands each item, together with the object given to AddItem, to
        // SetNlbItem to be filled.
        m_scroll.OnChange += SetNlbItem;

        m_nlbScroll = dataBindContext.Get<UIWidget>("NLB_Scroll");
        m_scrollPanel = dataBindContext.Get<UIPanel>("ScrollView");

        // Loads the first tab's rows; this must come after the m_scroll lookup above, because
        // SetNlb clears and fills m_scroll.
        SetNlb(0);
	}

    /// <summary>
    /// Moves the scroll view and its widget to layer 21 together, so the two stay on one layer.
    /// </summary>
    public void ChangeLayer()
    {
        // for NewListView
        m_scroll.layer = 21;
        m_nlbScroll.gameObject.layer = 21;
    }

    /// <summary>
    /// Maps a rank type to a tab: 20000 goes to 0, 400 goes to 1, and anything else goes to 2. The
    /// selection runs the tab callback, so the list is reloaded for that tab.
    /// </summary>
    public void SelectTab(int _rankType)
    {
        rankType = _rankType;

        if (rankType == 20000)
        {
            selectTab = 0;
        }
        else if (rankType == 400)
        {
            selectTab = 1;
        }
        else
        {
            selectTab = 2;
        }

        TB_ToolBar.Clk_TabBtn((uint)selectTab);
    }

    public override void OnClose()
    {
        base.OnClose();

        if (closeEvent != null)
        {
            closeEvent();
        }
    }

    /// <summary>
    /// Keeps the list's depth equal to the form container's each time the form is shown.
    /// </summary>
    public override void OnShow()
    {
        // for NewListView
        m_scroll.depth = container.depth;
    }

    int selectTab;
    int rankType;
    int index;
    /// <summary>
    /// Rebuilds the list for one tab. The base code is 50000 for level 0, 50100 for level 1 and
    /// 50111 for level 2. Ids from base to base+10 are read, so level 1 reads 50100 to 50110. Ids
    /// with no table row are skipped, so a tab can show fewer than eleven rows, or none.
    /// </summary>
    public void SetNlb(uint level)
    {
        rewardList.Clear();
        int rankConstCode = 50000;

        m_scroll.Clear();     // NewListView
        int repeatCnt = 0;

        int MaxLevel = RaidSystem.m_raidPacketInfo.i32LastLevel;
        if (level == 0)
        {
            MaxLevel = 0;
        }
        else if (level == 1)
        {
            rankConstCode = 50100;
        }
        else if (level == 2)
        {
            rankConstCode = 50111;
        }

        if (MaxLevel == 0)
        {
            MaxLevel = 4;
        }

        if (level == 2)
        {
            if (MaxLevel == 0)
            {
                repeatCnt = 111;
            }
            else
            {
                repeatCnt = 11;
            }
        }

        for (int i = 0; i < 11; i++)
        {
            int id = rankConstCode;
            DataEventReward rankdata = NrTSingleton<TableEventReward>.Instance.GetData(id + i);
            if (rankdata == null)
            {
                continue;
            }

            // The row's mailKind selects the mail package whose items are shown as this rank
            // band's rewards.
            int index = rankdata.mailKind;
            NrDataMailDetail MailDetail = NrTSingleton<NrTableMailDetail>.Instance.GetData(index);
            // minRank and maxRank become m_minLevel and m_maxLevel, which SetNlbItem uses for the
            // background and the title.
            RewardData data = new RewardData(rankdata.minRank, rankdata.maxRank, MailDetail);
            rewardList.Add(data);

            // for NewListView
            m_scroll.AddItem(data);
        }

        // Puts the panel back at a fixed scroll position on every reload; the clip offset and the
        // local position move by the same 4 units in opposite directions.
        m_scrollPanel.clipOffset = new Vector2(4, 0);
        m_scrollPanel.transform.localPosition = new Vector2(-4f, 0f);

        // for NewListView
        m_scroll.Repostiion();
    }

    private void SetNlbItem(LoopBaseItem _item, object _data)
    {
        if (_data == null)
        {
            return;
        }

        RewardData data = (RewardData)_data;

        NrDataMailDetail mailDetail = data.m_detail;

        // BG SET
        int maxLevel = data.m_maxLevel;
        string spriteString = string.Empty;
        // The background follows the band's upper rank: 1 is gold, 2 silver, 3 copper, and
        // anything else gets the store background. A band from rank 1 to 1 is gold, and a band
        // from 4 to 10 uses the store background.
        if (maxLevel == 1)
        {
            spriteString = "T_GoldBG";
        }
        else if (maxLevel == 2)
        {
            spriteString = "T_SilverBG";
        }
        else if (maxLevel == 3)
        {
            spriteString = "T_CopperBG";
        }
        else
        {
            spriteString = "T_StoreBG";
        }
        _item.dataContext.Get<UISprite>("DT_Background").spriteName = spriteString;
        
        // SET TITLE INFO
        if (data.m_maxLevel <= 10)
        {
            // Bands ending at rank 10 or lower use the single-rank text 2331 with num1 set to the
            // lower rank, so ranks 4 to 4 give num1 = 4. If the lower rank is 11 or more while the
            // upper is 10 or less, fixed text 3426 is shown instead.
            string str = string.Empty;
            if (data.m_minLevel < 11)
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("2331"), "num1", data.m_minLevel);

                _item.dataContext.Get<UILabel>("TitleLabel").text = str;
            }
            else
            {
                _item.dataContext.Get<UILabel>("TitleLabel").text = NrTSingleton<TableText>.Instance.GetTextByInterface("3426");
            }
        }
        else
        {
            // Bands ending above rank 10 show a range with text 2332, so ranks 11 to 20 give num1
            // = 11 and num2 = 20.
            string str = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("2332"), "num1", data.m_minLevel, "num2", data.m_maxLevel);

            _item.dataContext.Get<UILabel>("TitleLabel").text = str;
        }

        // Each item has four reward slots, so mailDetail.itemKind, itemNum and itemLv must each
        // hold at least four entries. Slot controls are found by name with the slot index as a
        // suffix, such as La_ItemName_0.
        for (int j = 0; j < 4; j++)
        {

            string num = j.ToString();

            //	Get Item Name, Count, Texture from package info
            // 순위별 주어지는 보상 아이템을 교체한다.
            _item.dataContext.Get<UILabel>("La_ItemName_" + num).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(mailDetail.itemKind[j]);
            _item.dataContext.Get<UILabel>("La_ItemCount_" + num).text = mailDetail.itemNum[j].ToString();
            _item.dataContext.Get<UITexture>("icon_" + num).mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(mailDetail.itemKind[j]);

            // The item's rank sets how many of the slot's five stars are shown: rank 3 turns on
            // stars 0 to 2 and hides 3 and 4, rank 0 or less hides all five, and rank 5 or more
            // shows all five.
            int rank = Item_Total_Manager.Get_Instance().Get_Rank(mailDetail.itemKind[j]);

            for (int k = 0; k < 5; ++k)
            {
                UISprite star = _item.dataContext.Get<UISprite>("Start_" + j + "_" + k);

                if (k < rank)
                {
                    star.gameObject.SetActive(true);
                }
                else
                {
                    star.gameObject.SetActive(false);
                }
            }


            // 제작 레벨 표시
            int itemLv = mailDetail.itemLv[j];

            // A crafting level of 0 clears the label, so a reused item does not keep the previous
            // row's level text.
            if (0 != itemLv)
            {
                _item.dataContext.Get<UILabel>("La_Lv_" + j.ToString()).text = "Lv. " + itemLv;
            }
            else
            {
                _item.dataContext.Get<UILabel>("La_Lv_" + j.ToString()).text = string.Empty;
            }

        }
    }

    // for NewListView
    struct RewardData
    {
        /// <summary>
        /// Despite the names, these two fields hold the row's minRank and maxRank.
        /// </summary>
        public int m_minLevel;
        public int m_maxLevel;
        public NrDataMailDetail m_detail;

        public RewardData(int min, int max, NrDataMailDetail detail)
        {
            m_minLevel = min;
            m_maxLevel = max;
            m_detail = detail;
        }
    }
}
