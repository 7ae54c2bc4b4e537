/*
 * Shows a sortable, scrollable list of guild hideouts with a live countdown on each row and a
 * throttled refresh request. SetComponent wires the buttons and fills the sort drop-down with one
 * entry per OrderBy value. Picking an entry, or calling SetData, runs Sort, which reorders
 * GuildHideouts and rebuilds the list box through RefreshHideoutList. Rows come from
 * SetHideoutComponents, both when first added and when ReuseGuildHideout refills a recycled row,
 * and both index GuildHideouts below HideoutCount. Every frame Update rewrites each row's
 * remaining time and re-enables the refresh button once its cool-down has passed.
 */
using System;
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin;
using UnityEngine;
using UnityForms;
using TsBundle;
using static TsPlatform;

public class NewGuild_Hideout_Dlg : EzForm
{
    /// <summary>
    /// Element indices inside one list row, passed as numbers to SetListItemData and GetElement, so
    /// they must match the row layout loaded from the UI file.
    /// </summary>
    private enum HideoutComponent
    {
        GradeImage = 1,
        ExposureTimeLabel = 2,
        EnemyFaceImage = 3,
        HideoutNameLabel = 4,
        NeedApTextLabel = 5,
        LocationTextLabel = 6,
        DistanceTextLabel = 7,
        DiscoverNameLabel = 8,
        HpProgressBar = 10,
        GotoHideoutButton = 11,
    }

    /// <summary>
    /// A struct, so List.Sort moves copies and SetHideoutComponents receives a copy; the row's
    /// time-over flag is kept on the list item's Data instead.
    /// </summary>
    private struct GuildHideoutInfo
    {
        public string HideoutName;
        public string LocationText;
        public string DistanceText;
        public string DiscoverName;
        public long ExpireTime;
        public int EnemyBossCharKind;
        public float HpGauge;
        public float Distance;
        public int NeedAp;
        public int Grade;
        public bool IsTimeOver;
        public CELL_POS Position;
    }

    /// <summary>
    /// Each value is also its index in the sort drop-down, because SetComponent adds items in enum
    /// order and OnChangedValueDropDownList casts SelectIndex straight back; Count is only the
    /// number of orders.
    /// </summary>
    private enum OrderBy
    {
        ExpireTimeDesc,
        ExpireTimeAsc,
        GradeAsc,
        GradeDesc,
        DistanceDesc,
        DistanceAsc,
        NeedApDesc,
        NeedApAsc,

        Count
    }

    private List<GuildHideoutInfo> GuildHideouts = new List<GuildHideoutInfo>();

    private Label GuildHideoutListEmptyLabel;
    private NewListBox GuildHideoutListBox;
    private DropDownList HideoutDropDownList;
    private Button RefreshButton;
    /// <summary>
    /// Localized text shown once a row's time has run out; it stays empty until SetData loads it.
    /// </summary>
    private string TimeOverText = string.Empty;
    /// <summary>
    /// Order that SetData applies to newly received data.
    /// </summary>
    private OrderBy LastOrderBy = OrderBy.ExpireTimeDesc;
    private const int REFRESH_INTERVAL_TIME = 10;
    /// <summary>
    /// Number of rows to show; RefreshHideoutList and ReuseGuildHideout both read GuildHideouts
    /// only at indices below this value.
    /// </summary>
    private int HideoutCount = 0;
    /// <summary>
    /// Until the first refresh click this holds DateTime's default, which is earlier than any
    /// current time, so UpdateRefreshComponent keeps the button enabled.
    /// </summary>
    private DateTime RefreshableTime;

    public NewGuild_Hideout_Dlg()
    {
    }

    /// <summary>
    /// Loads the form layout from the named UI file, then centers the form and dims the screen
    /// behind it.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.HOSTILE2, ref form, "Guild/dlg_Newguild_Hideout_mobile", G_ID.FACE_BOOK_RANKING, false);

        SetScreenCenter();
        ShowBlackBG();
    }

    /// <summary>
    /// Looks controls up by name in the loaded layout, so it needs InitializeComponent to have run
    /// first; a missing background texture only logs a warning and leaves the control's texture
    /// unchanged.
    /// </summary>
    public override void SetComponent()
    {
        var pubBG = GetControl("DT_PubBG") as DrawTexture;
        var tex = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/Territory/territory_general_bg") as Texture2D;
        if (tex != null)
        {
            pubBG.SetTexture(tex);
        }
        else
            TsLog.LogWarning("territory_general_bg.png load fail~~!!!");

        var btClose = (Button)GetControl("BT_Close");
        btClose.Click = OnClickClose;

        GuildHideoutListEmptyLabel = (Label)GetControl("La_ListEmpty");
        GuildHideoutListEmptyLabel.Visible = false;

        RefreshButton = (Button)GetControl("BT_Refresh");
        RefreshButton.Click = OnClickRefresh;

        Toolbar tabbar = (Toolbar)GetControl("TB_ToolBar");
        ((UIRadioBtn)tabbar.Control_Tab[0]).Text = NrTSingleton<TableText>.Instance.GetTextByInterface("1156");
        tabbar.FirstSetting();

        GuildHideoutListBox = (NewListBox)GetControl("NLB_HideoutList");
        // With ReUse set, the list box keeps a limited pool of row objects and refills them
        // through ReuseGuildHideout as the user scrolls.
        GuildHideoutListBox.ReUse = true;

        HideoutDropDownList = (DropDownList)GetControl("DDL_Sort");
        HideoutDropDownList.AddValueChangedDelegate(OnChangedValueDropDownList);
        HideoutDropDownList.SetViewArea((int)OrderBy.Count);
        HideoutDropDownList.Clear();

        // The loop stops at Count, so each real order gets exactly one entry and the default
        // branch is never reached; each label starts with a space.
        for (int i = 0; i < (int)OrderBy.Count; i++)
        {
            string sortName = string.Empty;
            switch (i)
            {
                case (int)OrderBy.ExpireTimeDesc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2978");
                    break;
                case (int)OrderBy.ExpireTimeAsc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2979");
                    break;
                case (int)OrderBy.GradeAsc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("172");
                    break;
                case (int)OrderBy.GradeDesc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("173");
                    break;
                case (int)OrderBy.DistanceDesc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2980");
                    break;
                case (int)OrderBy.DistanceAsc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2981");
                    break;
                case (int)OrderBy.NeedApDesc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2982");
                    break;
                case (int)OrderBy.NeedApAsc:
                    sortName = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2983");
                    break;
                default:
                    sortName = "No name";
                    break;
            }

            ListItem item = new ListItem();
            item.SetColumnStr(0, sortName, NrTSingleton<CTextParser>.Instance.GetTextColor("1605"));
            HideoutDropDownList.Add(item);
        }

        // Starts the drop-down on index 0, ExpireTimeDesc, the same order LastOrderBy starts with.
        HideoutDropDownList.SetFirstItem();
    }

    public override void Update()
    {
        base.Update();

        UpdateHideoutExposureTimeComponents();
        UpdateRefreshComponent();
    }

    private void OnClickClose(IUIObject obj)
    {
        Close();
    }

    /// <summary>
    /// Sends packet 200157 to request the hideout list and shows the loading spinner. The button
    /// stays disabled for REFRESH_INTERVAL_TIME seconds: a click at time T sets RefreshableTime to
    /// T+10s, and the first Update after that enables it and swaps its texture back.
    /// </summary>
    private void OnClickRefresh(IUIObject obj)
    {
        PROTOCOL.GAME.C2GS_GUILD_HIDEOUT_LIST_GET_REQ kNetData = new PROTOCOL.GAME.C2GS_GUILD_HIDEOUT_LIST_GET_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(200157, kNetData);
        LoadingSpin_Dlg.Show_LoadingSpin(true);

        RefreshableTime = DateTime.Now.AddSeconds((double)REFRESH_INTERVAL_TIME);
        RefreshButton.SetEnabled(false);
        RefreshButton.SetTexture("Win_B_common03");
    }

    /// <summary>
    /// The selected index is cast directly to OrderBy, which relies on the items being added in
    /// enum order.
    /// </summary>
    private void OnChangedValueDropDownList(IUIObject obj)
    {
        DropDownList dropDownList = obj as DropDownList;
        Sort((OrderBy)(dropDownList.SelectIndex));
    }

    /// <summary>
    /// Called by the list box when a recycled row needs content for index; it builds a fresh item
    /// from GuildHideouts[index] and swaps it in, and indices at or past HideoutCount are ignored.
    /// </summary>
    private void ReuseGuildHideout(IUIObject obj, int index)
    {
        if (index < HideoutCount)
        {
            NewListItem item = new NewListItem(GuildHideoutListBox.ColumnNum, true);
            SetHideoutComponents(ref item, GuildHideouts[index]);
            GuildHideoutListBox.UpdateContents(index, item);
        }
    }

    /// <summary>
    /// The button's Data carries the CELL_POS that SetHideoutComponents attached. The position is
    /// stored as the bookmark target; in the arena scene the HUD's left menu leaves for the world
    /// and WORLDCHECK is set, otherwise the world map moves directly. If the HUD or its menu is
    /// missing nothing moves, but the dialog still closes, both itself and through UIMgr by its ID.
    /// </summary>
    private void OnClickGoToHideout(IUIObject obj)
    {
        CELL_POS pos = ((IEZDragDrop)obj).Data as CELL_POS;

        NrTSingleton<BookMarkManager>.Instance.POS_X = pos.m_iPosX;
        NrTSingleton<BookMarkManager>.Instance.POS_Y = pos.m_iPosY;

        if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.ARENA))
        {
            var hudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);
            if ((hudDlg != null) && (hudDlg.leftMenu != null))
            {
                hudDlg.leftMenu.MoveWorld();
                NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
            }
        }
        else
        {
            NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
        }

        Close();
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_HIDEOUT_DLG, string.Empty);
    }

    /// <summary>
    /// Stores the row count, empties GuildHideouts, loads the time-over text, then reapplies
    /// LastOrderBy, whose Sort call also rebuilds the list box.
    /// </summary>
    public void SetData(int hideoutCount, Protocol.Plugin.Define.GUILD_HIDEOUT[] guildHideouts)
    {
        HideoutCount = hideoutCount;
        GuildHideouts.Clear();

        TimeOverText = NrTSingleton<TableText>.Instance.GetTextByInterface("2962");

        Sort(LastOrderBy);
    }

    /// <summary>
    /// Registers the reuse delegate, clears the list box, adds rows until the recycled pool is
    /// full, then lays the rows out. With a count of zero only the empty-list label is shown, and
    /// the list box contents are left as they are.
    /// </summary>
    public void RefreshHideoutList()
    {
        if (HideoutCount > 0)
        {
            GuildHideoutListEmptyLabel.Visible = false;
            GuildHideoutListBox.AddReUseScrollDelegate(ReuseGuildHideout);
            GuildHideoutListBox.Clear();

            for (int i = 0; i < HideoutCount; ++i)
            {
                // Once the pool is full the remaining indices are skipped rather than added;
                // ReuseGuildHideout fills them in later as they scroll into view.
                if (GuildHideoutListBox.IsReUseListItemsExcced())
                {
                    continue;
                }
                NewListItem item = new NewListItem(GuildHideoutListBox.ColumnNum, true);
                SetHideoutComponents(ref item, GuildHideouts[i]);
                GuildHideoutListBox.Add(item);
            }
            GuildHideoutListBox.RepositionItems();
        }
        else
        {
            GuildHideoutListEmptyLabel.Visible = true;
        }
    }

    /// <summary>
    /// Fills one row. The grade image comes from GetRankImage, the portrait is set only when one is
    /// found, and the expire label gets empty text with ExpireTime as its data so
    /// UpdateHideoutExposureTimeComponents can read it back. The go-to button gets Position as its
    /// data together with its click handler.
    /// </summary>
    private void SetHideoutComponents(ref NewListItem item, GuildHideoutInfo hideout)
    {
        item.SetListItemData((int)HideoutComponent.GradeImage, GetRankImage(hideout.Grade));

        Texture2D tex = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(hideout.EnemyBossCharKind, eCHAR_IMG_TYPE.PORTRAIT);
        if (tex != null)
        {
            item.SetListItemData((int)HideoutComponent.EnemyFaceImage, tex);
        }

        item.SetListItemData((int)HideoutComponent.ExposureTimeLabel, string.Empty, hideout.ExpireTime);
        item.SetListItemData((int)HideoutComponent.HideoutNameLabel, hideout.HideoutName);
        item.SetListItemData((int)HideoutComponent.LocationTextLabel, hideout.LocationText);
        item.SetListItemData((int)HideoutComponent.DistanceTextLabel, hideout.DistanceText);
        item.SetListItemData((int)HideoutComponent.NeedApTextLabel, hideout.NeedAp.ToString());
        item.SetListItemData((int)HideoutComponent.DiscoverNameLabel, hideout.DiscoverName);
        item.SetListItemData((int)HideoutComponent.HpProgressBar, hideout.HpGauge);
        item.SetListItemData((int)HideoutComponent.GotoHideoutButton, hideout.Position, OnClickGoToHideout);

        // False means the time-over text has not been shown on this row yet.
        item.Data = (bool)false;
    }

    /// <summary>
    /// Runs every frame. For each row, restTime is the stored expire time minus the current time:
    /// with an expire time of 1000 and a current time of 940, 60 is formatted and shown. At zero or
    /// below the label is set to TimeOverText once, and the row flag is set so that later frames
    /// leave it alone.
    /// </summary>
    private void UpdateHideoutExposureTimeComponents()
    {
        for (int i = 0; i < GuildHideoutListBox.Count; ++i)
        {
            UIListItemContainer item = GuildHideoutListBox.GetItem(i) as UIListItemContainer;
            if (item != null)
            {
                // This cast relies on SetHideoutComponents having put a bool in the row's Data.
                bool isTimeOver = (bool)item.Data;
                Label expireLabel = item.GetElement((int)HideoutComponent.ExposureTimeLabel) as Label;
                long expireTime = (long)expireLabel.Data;
                long restTime = expireTime - Plugin_Common.GetCurTime();
                if (restTime > 0)
                {
                    expireLabel.Text = Plugin_Common.CustomConvertTime_Ing(restTime);
                }
                else if (!isTimeOver)
                {
                    expireLabel.Text = TimeOverText;
                    item.Data = (bool)true;
                }
            }
        }
    }

    private void UpdateRefreshComponent()
    {
        // CompareTo returns a positive value only when now is strictly later, so the button is
        // re-enabled, and its texture set again, on every frame after the cool-down.
        if (DateTime.Now.CompareTo(RefreshableTime) > 0)
        {
            RefreshButton.SetEnabled(true);
            RefreshButton.SetTexture("Win_B_common06");
        }
    }

    /// <summary>
    /// Each case sorts GuildHideouts in place by one field through a comparison delegate. List.Sort
    /// is not stable, so hideouts with equal keys may swap places. The list box is rebuilt
    /// afterwards so its rows follow the new order.
    /// </summary>
    private void Sort(OrderBy order)
    {
        switch (order)
        {
            case OrderBy.ExpireTimeDesc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout1.ExpireTime.CompareTo(hideout2.ExpireTime);
                });
                break;

            case OrderBy.ExpireTimeAsc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout2.ExpireTime.CompareTo(hideout1.ExpireTime);
                });
                break;

            case OrderBy.GradeAsc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout2.Grade.CompareTo(hideout1.Grade);
                });
                break;

            case OrderBy.GradeDesc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout1.Grade.CompareTo(hideout2.Grade);
                });
                break;

            case OrderBy.DistanceDesc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout2.Distance.CompareTo(hideout1.Distance);
                });
                break;

            case OrderBy.DistanceAsc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout1.Distance.CompareTo(hideout2.Distance);
                });
                break;

            case OrderBy.NeedApDesc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout2.NeedAp.CompareTo(hideout1.NeedAp);
                });
                break;

            case OrderBy.NeedApAsc:
                GuildHideouts.Sort((hideout1, hideout2) =>
                {
                    return hideout1.NeedAp.CompareTo(hideout2.NeedAp);
                });
                break;
        }
        RefreshHideoutList();
    }

    /// <summary>
    /// Maps grades 1 to 6 to the rank images D, C, B, A, S and SS; any other grade returns null.
    /// </summary>
    private UIBaseInfoLoder GetRankImage(int grade)
    {
        switch (grade)
        {
            case 1:
                return NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankD");

            case 2:
                return NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankC");

            case 3:
                return NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankB");

            case 4:
                return NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankA");

            case 5:
                return NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankS");

            case 6:
                return NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankSS");

            default:
                return null;
        }
    }
}
