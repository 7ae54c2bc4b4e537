/*
 * Shows a dialog for choosing which building to put on one territory cell. InitData records the
 * cell and fills the building list from the kinds allowed for that cell's type. It then selects
 * the first kind or the one asked for. Each selection refreshes the detail panel and rebuilds the
 * condition list of required buildings and resource items. The two scroll views draw their rows
 * through OnChangeBuildList and OnChangeCondtionList, which dispatch on the bound BuildInfo or
 * ConditionInfo. Every handler shares m_nCellPos and m_nSelectIndex, so InitData must run before
 * either build button is used.
 */
using GAME;
using Teldetec.Memory;
using Protocol;
using SERVICE;
using System;
using UnityEngine;

public class DLG_Build_List : Form
{
    /// <summary>
    /// Row data for the building scroll view; buildId is the building kind that
    /// Make_BuildingList_Item renders and that a click on the row selects.
    /// </summary>
    public class BuildInfo
    {
        public int buildId;

        public int Index
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Row data for the condition scroll view. A row is an item requirement when a_lItemUnique is
    /// non-zero, or else a building requirement given by a_nNext_ConditionIDX and
    /// a_nNext_ConditionLevel. OnChangeCondtionList chooses the renderer on that test, so a
    /// building row must leave a_lItemUnique at 0.
    /// </summary>
    public class ConditionInfo
    {
        public int a_nNext_ConditionIDX;

        public int a_nNext_ConditionLevel;

        public long a_lItemUnique;

        public int Index
        {
            get;
            set;
        }
    }

    private UITexture m_dtBG;

    private UILabel m_laTitle;

    private UITextButton m_btClose;

    private BindScrollView m_lbConditionList;

    private UILabel m_laCondition;

    private UITextButton m_btNowBuild;

    private UILabel m_laNowBuild;

    /// <summary>
    /// Colour the immediate-build label had at setup; Set_BuildingInfo puts it back when gold is
    /// enough after a warning colour was applied.
    /// </summary>
    private Color m_colNowBuild;

    private UILabel m_laBuilt01;

    private UITextButton m_btBuild;

    private UILabel m_laBuild;

    private UILabel m_laBuilt02;

    private BindScrollView m_lbBuildList;

    private UILabel m_laBuildingText;

    private UITexture m_dtBuildingIMG;

    private UILabel m_laBuildingName;

    private UILabel m_La_Gold;

    private UILabel m_La_Rice;

    private UILabel m_La_Wood;

    private UILabel m_La_Copper;

    private UILabel m_La_Iron;

    private UITextButton m_btGoldAdd;

    private UITextButton m_btRiceAdd;

    private UITextButton m_btWoodAdd;

    private UITextButton m_btCopperAdd;

    private UITextButton m_btIronAdd;

    private UITexture m_DT_Rollshadow;

    /// <summary>
    /// Territory cell being built on; set by InitData and passed to construction, the local push
    /// and the confirmation box.
    /// </summary>
    private int m_nCellPos;

    /// <summary>
    /// Building kind currently selected, not a list position: Set_BuildList seeds it with the first
    /// kind and OnSelectBuilding overwrites it with the clicked kind.
    /// </summary>
    private int m_nSelectIndex;

    /// <summary>
    /// Gold cost from the last Set_BuildingInfo, cached with m_lBuildTime so OnNowBuilding can hand
    /// both to the confirmation box without recomputing.
    /// </summary>
    private int m_i32NeedGold;

    private long m_lBuildTime;

    /// <summary>
    /// Keys naming the two bindable lists in the shared data context; each list is subscribed to
    /// its own scroll view in OnInitComponent.
    /// </summary>
    private static string bindDataListKey = "BindingList";

    private static string conditionDataListKey = "ConditionList";

    private BindableList<object> buildInfo_List = new BindableList<object>(DLG_Build_List.bindDataListKey);

    private BindableList<object> conditionInfo_List = new BindableList<object>(DLG_Build_List.conditionDataListKey);

    /// <summary>
    /// Child names looked up in each condition row's data context; both condition row renderers
    /// fill the same widgets.
    /// </summary>
    private string DT_ConditionIcon = "DT_ConditionIcon";

    private string La_ConditionNum = "La_ConditionNum";

    private string DT_Check = "DT_Check";

    private string BT_Condition = "BT_Condition";

    private string La_ConditionBT = "La_ConditionBT";

    /// <summary>
    /// Binds every widget by name, wires the click handlers and subscribes each bindable list to
    /// its scroll view so rows are drawn through the OnChange handlers. Each list gets the data
    /// context before it is subscribed.
    /// </summary>
    public override void OnInitComponent()
    {
        this.buildInfo_List.SetDataContext(base.dataBindContext.dataContext);
        this.conditionInfo_List.SetDataContext(base.dataBindContext.dataContext);
        this.m_dtBG = base.dataBindContext.Get<UITexture>("DT_PubBG");
        this.m_laTitle = base.dataBindContext.Get<UILabel>("LB_title");
        this.m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("48");
        this.m_btClose = base.dataBindContext.Get<UITextButton>("BT_Close");
        this.m_btClose.Click = new Action<UITextButton>(this.OnCloseButton);
        this.m_lbConditionList = base.dataBindContext.Get<BindScrollView>("NLB_Build02");
        this.m_lbConditionList.isEnableSelect = true;
        this.m_lbConditionList.loopManager.isVertical = true;
        // OnShow copies the container depth to both scroll views again each time the form is
        // shown.
        this.m_lbConditionList.Init(base.container.depth, 31);
        this.m_lbConditionList.depth = base.container.depth;
        this.m_lbConditionList.OnChange += new Action<LoopBaseItem, object>(this.OnChangeCondtionList);
        this.conditionInfo_List.Subscribe(this.m_lbConditionList);
        this.m_laCondition = base.dataBindContext.Get<UILabel>("La_Condition");
        this.m_laCondition.text = NrTSingleton<TableText>.Instance.GetTextByInterface("49");
        this.m_btNowBuild = base.dataBindContext.Get<UITextButton>("BT_Built01");
        this.m_btNowBuild.Click = new Action<UITextButton>(this.OnNowBuilding);
        this.m_laNowBuild = base.dataBindContext.Get<UILabel>("La_BuiltNum01");
        // Read before any warning colour is applied, so this holds the label's own colour for
        // Set_BuildingInfo to restore.
        this.m_colNowBuild = this.m_laNowBuild.color;
        this.m_laBuilt01 = base.dataBindContext.Get<UILabel>("La_Built01");
        this.m_laBuilt01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("53");
        this.m_btBuild = base.dataBindContext.Get<UITextButton>("BT_Built02");
        this.m_btBuild.Click = new Action<UITextButton>(this.Onbuilding);
        this.m_laBuild = base.dataBindContext.Get<UILabel>("La_BuiltNum02");
        this.m_laBuild.text = string.Empty;
        this.m_laBuilt02 = base.dataBindContext.Get<UILabel>("La_Built02");
        this.m_laBuilt02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("48");
        this.m_lbBuildList = base.dataBindContext.Get<BindScrollView>("NLB_Build");
        this.m_lbBuildList.isEnableSelect = true;
        this.m_lbBuildList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        this.m_lbBuildList.OnChange += new Action<LoopBaseItem, object>(this.OnChangeBuildList);
        this.buildInfo_List.Subscribe(this.m_lbBuildList);
        this.m_laBuildingText = base.dataBindContext.Get<UILabel>("La_BuildingText");
        this.m_dtBuildingIMG = base.dataBindContext.Get<UITexture>("DT_BuildingImage");
        this.m_laBuildingName = base.dataBindContext.Get<UILabel>("La_BuildingName");
        this.m_La_Gold = base.dataBindContext.Get<UILabel>("LB_GoldRemain");
        this.m_La_Rice = base.dataBindContext.Get<UILabel>("LB_RiceRemain");
        this.m_La_Wood = base.dataBindContext.Get<UILabel>("LB_WoodRemain");
        this.m_La_Copper = base.dataBindContext.Get<UILabel>("LB_CopperRemain");
        this.m_La_Iron = base.dataBindContext.Get<UILabel>("LB_IronrRemain");
        this.m_btGoldAdd = base.dataBindContext.Get<UITextButton>("BT_GoldBuy");
        // Each buy button carries its item id as a boxed long, because OnClick_BuyResource casts
        // data back to long and a boxed int would fail that cast. The ids match those read for the
        // same labels in Set_MineItemNum.
        this.m_btGoldAdd.data = 700001L;
        this.m_btGoldAdd.Click = new Action<UITextButton>(this.OnClick_BuyResource);
        this.m_btRiceAdd = base.dataBindContext.Get<UITextButton>("BT_RiceBuy");
        this.m_btRiceAdd.data = 600001L;
        this.m_btRiceAdd.Click = new Action<UITextButton>(this.OnClick_BuyResource);
        this.m_btWoodAdd = base.dataBindContext.Get<UITextButton>("BT_WoodBuy");
        this.m_btWoodAdd.data = 600011L;
        this.m_btWoodAdd.Click = new Action<UITextButton>(this.OnClick_BuyResource);
        this.m_btCopperAdd = base.dataBindContext.Get<UITextButton>("BT_CopperBuy");
        this.m_btCopperAdd.data = 600021L;
        this.m_btCopperAdd.Click = new Action<UITextButton>(this.OnClick_BuyResource);
        this.m_btIronAdd = base.dataBindContext.Get<UITextButton>("BT_IronBuy");
        this.m_btIronAdd.data = 600031L;
        this.m_btIronAdd.Click = new Action<UITextButton>(this.OnClick_BuyResource);
        this.m_DT_Rollshadow = base.dataBindContext.Get<UITexture>("DT_Rollshadow");
        this.SetBackGround();
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        this.m_lbConditionList.depth = base.container.depth;
        this.m_lbBuildList.depth = base.container.depth;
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

    /// <summary>
    /// Rebuilds the lists without resetting the selection, since false keeps m_nSelectIndex, and
    /// rereads the held resource counts.
    /// </summary>
    public override void OnRefresh()
    {
        this.Set_BuildList(false);
        this.Set_MineItemNum();
    }

    /// <summary>
    /// Entry point for a cell: the true flag makes Set_BuildList select the first allowed kind. If
    /// the cell type allows no kinds, Set_BuildList returns early and the earlier lists and
    /// selection stay as they were.
    /// </summary>
    public void InitData(int a_nCellpos)
    {
        this.m_nCellPos = a_nCellpos;
        this.Set_BuildList(true);
        this.Set_MineItemNum();
    }

    /// <summary>
    /// Reads the cell from the button's data, which must be a boxed int, then selects
    /// a_nSelectIndex only if it is among the kinds for that cell. With kinds [3, 7] and
    /// a_nSelectIndex 7, kindIdx becomes 1 and 7 is selected; with 9, the first kind chosen by the
    /// other overload stays selected.
    /// </summary>
    public void InitData(UITextButton a_nButton, int a_nSelectIndex)
    {
        this.InitData((int)a_nButton.data);
        int cellType = Territory_Total_Manager.Get_Instance().Get_CellType(this.m_nCellPos);
        int[] buildingKinds = Territory_Total_Manager.Get_Instance().Get_BuildingKind_byCellType(cellType);
        int kindIdx = -1;
        for (int i = 0; i < buildingKinds.Length; i++)
        {
            if (buildingKinds[i] == a_nSelectIndex)
            {
                kindIdx = i;
                break;
            }
        }
        if (kindIdx < 0)
        {
            return;
        }
        this.OnSelectBuilding(a_nSelectIndex);
    }

    /// <summary>
    /// Called by the scroll view for each row it shows; Init is called on the reused cell before
    /// Make_BuildingList_Item fills it for the bound kind.
    /// </summary>
    private void OnChangeBuildList(LoopBaseItem _cell, object _data)
    {
        LoopBaseItem loopBaseItem = _cell;
        DLG_Build_List.BuildInfo buildInfo = (DLG_Build_List.BuildInfo)_data;
        loopBaseItem.Init();
        this.Make_BuildingList_Item(loopBaseItem, buildInfo.buildId);
    }

    /// <summary>
    /// Non-zero a_lItemUnique selects the item-cost renderer, zero selects the building-requirement
    /// renderer.
    /// </summary>
    private void OnChangeCondtionList(LoopBaseItem _cell, object _data)
    {
        LoopBaseItem loopBaseItem = _cell;
        DLG_Build_List.ConditionInfo conditionInfo = (DLG_Build_List.ConditionInfo)_data;
        loopBaseItem.Init();
        if (conditionInfo.a_lItemUnique != 0L)
        {
            this.Make_BuildConditionList_Item(loopBaseItem, conditionInfo.a_lItemUnique);
        }
        else
        {
            this.Make_ConditionList_Item(loopBaseItem, conditionInfo.a_nNext_ConditionIDX, conditionInfo.a_nNext_ConditionLevel);
        }
    }

    private void OnCloseButton(UITextButton obj)
    {
        base.Close();
    }

    /// <summary>
    /// Opens the store and picks its tab from the button's item id: any of the four 6000x1 ids
    /// gives MATERIALINDEX and 700001 gives CASHINDEX. For any other id the store has already been
    /// opened when the method returns, and Set_UserInfo is not called.
    /// </summary>
    private void OnClick_BuyResource(UITextButton obj)
    {
        if (obj.data == null)
        {
            return;
        }
        Store_Dlg store_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
        if (store_Dlg == null)
        {
            return;
        }
        long itemUnique = (long)obj.data;
        if (itemUnique != 600001L && itemUnique != 600011L && itemUnique != 600021L && itemUnique != 600031L)
        {
            if (itemUnique != 700001L)
            {
                return;
            }
            store_Dlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
        }
        else
        {
            store_Dlg.Set_UserInfo(Store_Dlg.TB_INDEX.MATERIALINDEX);
        }
    }

    /// <summary>
    /// Row click handler; clickData was set to the building kind in Make_BuildingList_Item and is
    /// unboxed as int here.
    /// </summary>
    private void OnSelectBuilding(LoopBaseItem _item)
    {
        this.OnSelectBuilding((int)_item.clickData);
    }

    /// <summary>
    /// Changes the selection and redraws the detail panel and condition list, but does not rebuild
    /// the building list. It also raises the form-click event with the list name and the new kind.
    /// </summary>
    private void OnSelectBuilding(int nSelectIndex)
    {
        this.m_nSelectIndex = nSelectIndex;
        this.Set_BuildingInfo();
        this.Set_BuildConditionList();
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.BUILD_LIST_DLG, "NLB_Build", this.m_nSelectIndex);
    }

    /// <summary>
    /// Starts a normal construction. Outside the editor, a local notification is scheduled for the
    /// cell when the level-1 build time is positive and the user enabled the MakeEnd push option.
    /// It gets the build time and a message made by filling buildname and Lv into the localized
    /// template. Construction is then requested with flag 0, the form closes, and the event fires
    /// with this button.
    /// </summary>
    private void Onbuilding(UITextButton obj)
    {
        if (!TsPlatform.IsEditor && Territory_Total_Manager.Get_Instance().Get_Building_Time(this.m_nSelectIndex, 1) > 0L && System_Config_Dlg.IsSetPushFlag(System_Config_Dlg.PushOption.MakeEnd))
        {
            string pushMessage = string.Empty;
            string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3006");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushMessage, new object[]
			{
				pushFormat,
				"buildname",
				Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(this.m_nSelectIndex),
				"Lv",
				1
			});
            NrUtil.SendLocalPush(this.m_nCellPos, Territory_Total_Manager.Get_Instance().Get_Building_Time(this.m_nSelectIndex, 1), pushMessage);
        }
        // Passing 0 here and 1 in On_NowBuilding is the only difference between the two
        // construction calls in this class.
        Common_Building_Manager.Building_Construction(this.m_nCellPos, this.m_nSelectIndex, 0);
        base.Close();
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.BUILD_LIST_DLG, "BT_Built02", obj);
    }

    /// <summary>
    /// Asks for confirmation before building immediately, giving the box the cached gold cost and
    /// build time from Set_BuildingInfo. On_OK then builds and On_NO only closes the box. The
    /// form-click event fires with the BT_Built02 name and null whether or not the box loaded.
    /// </summary>
    private void OnNowBuilding(UITextButton obj)
    {
        Territory_MessageBox_DLG territory_MessageBox_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MSGBOX_DLG, string.Empty);
        if (territory_MessageBox_DLG != null)
        {
            territory_MessageBox_DLG.Data_Init(new Action<Territory_MessageBox_DLG, object>(this.On_OK), this.m_i32NeedGold, new Action<Territory_MessageBox_DLG, object>(this.On_NO), this.m_lBuildTime, this.m_nCellPos, eTerritoryMsgBox_Type.eBUILDING_NOW_ADD);
            territory_MessageBox_DLG.container.Open<Territory_MessageBox_DLG>();
        }
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.BUILD_LIST_DLG, "BT_Built02", null);
    }

    /// <summary>
    /// Construction with flag 1, reached only through the confirmation box's OK callback.
    /// </summary>
    private void On_NowBuilding()
    {
        Common_Building_Manager.Building_Construction(this.m_nCellPos, this.m_nSelectIndex, 1);
        base.Close();
    }

    public void On_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        this.On_NowBuilding();
    }

    /// <summary>
    /// Looks the box up again by id rather than using a_cthis, and closes it if it is found.
    /// </summary>
    public void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
    {
        Territory_MessageBox_DLG territory_MessageBox_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MSGBOX_DLG, string.Empty);
        if (territory_MessageBox_DLG != null)
        {
            territory_MessageBox_DLG.Close();
        }
    }

    /// <summary>
    /// Loads the background from Resources; on failure the texture is left as it was and a warning
    /// is logged.
    /// </summary>
    private void SetBackGround()
    {
        string textureFolder = "Texture/Territory/";
        Texture2D bgTexture = ResourceCache.LoadFromResources(textureFolder + "territory_pub_bg") as Texture2D;
        if (bgTexture != null)
        {
            this.m_dtBG.mainTexture = bgTexture;
        }
        else
        {
            UnityEngine.Debug.LogWarning("territory_pub_bg.png load fail~~!!!");
        }
    }

    /// <summary>
    /// Returns the 128-size building image synchronously from a platform-specific bundle path, or
    /// null when the table path is "0". For image path p on Android the file read is
    /// bundle/p_mobile_and.assetbundle; every non-Android platform uses the _mobile_ios name.
    /// </summary>
    public Texture2D Building_BundleDownload(int a_nBuildingKind, int a_nBuildingLevel)
    {
        string bundlePath = string.Empty;
        string imagePath = Territory_Total_Manager.Get_Instance().Get_Building_128ImagePath(a_nBuildingKind, a_nBuildingLevel);
        if (imagePath == "0")
        {
            return null;
        }
        if (TsPlatform.IsAndroid)
        {
            bundlePath = string.Format("bundle/{0}_mobile_and.assetbundle", imagePath);
        }
        else
        {
            bundlePath = string.Format("bundle/{0}_mobile_ios.assetbundle", imagePath);
        }
        return TsPlatform.Operator.GetTextureAtFile(bundlePath);
    }

    /// <summary>
    /// Uses the same path rule as Building_BundleDownload but with the 512-size image, loaded
    /// through BundleLoadManager into the given texture with this form passed along. When the path
    /// is "0" the texture keeps whatever it showed before.
    /// </summary>
    public void BundleDownload(UITexture a_dtBuildingIMG, int a_nBuildingKind, int a_nBuildingLevel)
    {
        string bundlePath = string.Empty;
        string imagePath = Territory_Total_Manager.Get_Instance().Get_Building_512ImagePath(a_nBuildingKind, a_nBuildingLevel);
        if (imagePath == "0")
        {
            return;
        }
        if (TsPlatform.IsAndroid)
        {
            bundlePath = string.Format("bundle/{0}_mobile_and.assetbundle", imagePath);
        }
        else
        {
            bundlePath = string.Format("bundle/{0}_mobile_ios.assetbundle", imagePath);
        }
        BundleLoadManager.Load(a_dtBuildingIMG, bundlePath, this, true);
    }

    /// <summary>
    /// Writes the held count of each of the five resource items into its label with
    /// Decimal_Number_Format.
    /// </summary>
    public void Set_MineItemNum()
    {
        this.m_La_Gold.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700001L));
        this.m_La_Rice.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600001L));
        this.m_La_Wood.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600011L));
        this.m_La_Copper.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600021L));
        this.m_La_Iron.text = Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(600031L));
    }

    /// <summary>
    /// Rebuilds the building list for the current cell's type. Set_BuildingInfo runs before the
    /// list is refilled so the panel matches m_nSelectIndex, and the condition list is rebuilt
    /// last. With isInitData false the stored selection is used as it is.
    /// </summary>
    private void Set_BuildList(bool isInitData)
    {
        int cellType = Territory_Total_Manager.Get_Instance().Get_CellType(this.m_nCellPos);
        int[] buildingKinds = Territory_Total_Manager.Get_Instance().Get_BuildingKind_byCellType(cellType);
        if (buildingKinds.Length == 0)
        {
            return;
        }
        if (isInitData)
        {
            this.m_nSelectIndex = buildingKinds[0];
        }
        this.Set_BuildingInfo();
        this.buildInfo_List.Clear();
        for (int i = 0; i < buildingKinds.Length; i++)
        {
            DLG_Build_List.BuildInfo buildInfo = new DLG_Build_List.BuildInfo();
            buildInfo.buildId = buildingKinds[i];
            this.buildInfo_List.Add(buildInfo);
        }
        this.Set_BuildConditionList();
    }

    /// <summary>
    /// Fills the condition list for the selected kind at level 1. It first adds building
    /// requirements from slots 0 to 3, skipping any slot whose index is 0, then item costs, so
    /// building rows always come before item rows. An item is added only when IsMakeCondition finds
    /// a non-zero needed count.
    /// </summary>
    private void Set_BuildConditionList()
    {
        long[] needItemUniques = Territory_Total_Manager.Get_Instance().Get_Need_ItemUnique(this.m_nSelectIndex, 1);
        this.conditionInfo_List.Clear();
        for (int i = 0; i < 4; i++)
        {
            int conditionIdx = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_IDX(this.m_nSelectIndex, 1, i);
            int conditionLevel = Territory_Total_Manager.Get_Instance().Get_Upgrade_Conditon_Level(this.m_nSelectIndex, 1, i);
            if (conditionIdx != 0 && conditionIdx != 0)
            {
                DLG_Build_List.ConditionInfo buildingConditionInfo = new DLG_Build_List.ConditionInfo();
                buildingConditionInfo.a_nNext_ConditionIDX = conditionIdx;
                buildingConditionInfo.a_nNext_ConditionLevel = conditionLevel;
                this.conditionInfo_List.Add(buildingConditionInfo);
            }
        }
        // This reads needItemUniques[0] to [3] without checking the length, so Get_Need_ItemUnique must
        // return at least four entries.
        for (int j = 0; j < 4; j++)
        {
            if (this.IsMakeCondition(needItemUniques[j]))
            {
                DLG_Build_List.ConditionInfo itemConditionInfo = new DLG_Build_List.ConditionInfo();
                itemConditionInfo.a_lItemUnique = needItemUniques[j];
                this.conditionInfo_List.Add(itemConditionInfo);
            }
        }
    }

    /// <summary>
    /// True when the selected kind needs a non-zero count of this item at level 1. Every branch
    /// makes the same Get_Need_ItemCNT call, so the result depends only on that count.
    /// </summary>
    private bool IsMakeCondition(long a_lItemUnique)
    {
        int needCount = 0;
        switch (a_lItemUnique)
        {
            case 600001L:
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                break;
            case 600011L:
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                break;
            case 600021L:
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                break;
            case 600031L:
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                break;
            default:
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                break;
        }
        return needCount != 0;
    }

    /// <summary>
    /// Fills an item-cost row. The four material ids get their own icon and a plain formatted
    /// count; any other id gets the fallback icon and text from a localized template filled with
    /// the item's name and count. When the held count meets the need, the row shows the checked
    /// sprite and hides its button; otherwise it shows a buy button wired to OnClickSlideBuy.
    /// </summary>
    private bool Make_BuildConditionList_Item(LoopBaseItem _cell, long a_lItemUnique)
    {
        string iconSprite = string.Empty;
        int needCount = 0;
        string needText = string.Empty;
        switch (a_lItemUnique)
        {
            case 600001L:
                iconSprite = "Win_I_RiceS";
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                needText = Plugin_Common.Number_Format((long)needCount);
                break;
            case 600011L:
                iconSprite = "Win_I_WoodS";
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                needText = Plugin_Common.Number_Format((long)needCount);
                break;
            case 600021L:
                iconSprite = "Win_I_CopperS";
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                needText = Plugin_Common.Number_Format((long)needCount);
                break;
            case 600031L:
                iconSprite = "Win_I_IronS";
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                needText = Plugin_Common.Number_Format((long)needCount);
                break;
            default:
                iconSprite = "Win_I_SilverS";
                needCount = Territory_Total_Manager.Get_Instance().Get_Need_ItemCNT(this.m_nSelectIndex, 1, a_lItemUnique);
                string needFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("897");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref needText, new object[]
				{
					needFormat,
					"itemname",
					Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_lItemUnique),
					"itemnum",
					needCount
				});
                break;
        }
        // Checked before any widget is written, so a zero-need row returns false untouched;
        // Set_BuildConditionList already leaves such items out through IsMakeCondition.
        if (needCount == 0)
        {
            return false;
        }
        _cell.dataContext.Get<UISprite>(this.DT_ConditionIcon).spriteName = iconSprite;
        _cell.dataContext.Get<UILabel>(this.La_ConditionNum).text = needText;
        // A held count of 500 against a need of 500 counts as met; 499 shows the buy button.
        if (Common_Item.GetItemNum(a_lItemUnique) >= needCount)
        {
            _cell.dataContext.Get<UISprite>(this.DT_Check).spriteName = "Win_I_CheckOn";
            _cell.dataContext.Get<UITextButton>(this.BT_Condition).gameObject.SetActive(false);
            _cell.dataContext.Get<UILabel>(this.La_ConditionBT).gameObject.SetActive(false);
        }
        else
        {
            _cell.dataContext.Get<UISprite>(this.DT_Check).spriteName = "Win_I_CheckOut";
            UITextButton buyButton = _cell.dataContext.Get<UITextButton>(this.BT_Condition);
            buyButton.gameObject.SetActive(true);
            // Stored as a boxed int because OnClickSlideBuy casts data to int; the long id is
            // narrowed here.
            buyButton.data = (int)a_lItemUnique;
            buyButton.Click = new Action<UITextButton>(this.OnClickSlideBuy);
            string buttonText = NrTSingleton<TableText>.Instance.GetTextByInterface("59");
            UILabel buttonLabel = _cell.dataContext.Get<UILabel>(this.La_ConditionBT);
            buttonLabel.text = buttonText;
            buttonLabel.gameObject.SetActive(true);
        }
        return true;
    }

    /// <summary>
    /// Fills a building-requirement row with the hourglass icon and the text "Lv.&lt;level&gt;
    /// &lt;name&gt;", so level 3 shows "Lv.3 " followed by the kind's name. If Is_Contain_Building
    /// reports that building at that level, the row is checked. Otherwise its button leads to the
    /// building through OnClickMoveTarget.
    /// </summary>
    private void Make_ConditionList_Item(LoopBaseItem _cell, int a_nNext_ConditionIDX, int a_nNext_ConditionLevel)
    {
        _cell.dataContext.Get<UISprite>(this.DT_ConditionIcon).spriteName = "Win_I_SandGlass";
        string conditionText = string.Format("Lv.{0} {1}", a_nNext_ConditionLevel, Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(a_nNext_ConditionIDX));
        _cell.dataContext.Get<UILabel>(this.La_ConditionNum).text = conditionText;
        if (Common_Building_Manager.Is_Contain_Building(a_nNext_ConditionIDX, a_nNext_ConditionLevel))
        {
            _cell.dataContext.Get<UISprite>(this.DT_Check).spriteName = "Win_I_CheckOn";
            _cell.dataContext.Get<UITextButton>(this.BT_Condition).gameObject.SetActive(false);
            _cell.dataContext.Get<UILabel>(this.La_ConditionBT).gameObject.SetActive(false);
        }
        else
        {
            _cell.dataContext.Get<UISprite>(this.DT_Check).spriteName = "Win_I_CheckOut";
            UITextButton conditionButton = _cell.dataContext.Get<UITextButton>(this.BT_Condition);
            conditionButton.gameObject.SetActive(true);
            // The required kind is stored as a boxed int and read back as int in
            // OnClickMoveTarget.
            conditionButton.data = a_nNext_ConditionIDX;
            conditionButton.Click = new Action<UITextButton>(this.OnClickMoveTarget);
            string conditionButtonText = NrTSingleton<TableText>.Instance.GetTextByInterface("64");
            UILabel conditionButtonLabel = _cell.dataContext.Get<UILabel>(this.La_ConditionBT);
            conditionButtonLabel.text = conditionButtonText;
            conditionButtonLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the row's click data to the kind so OnSelectBuilding can recover it, and loads the
    /// 128-size level-1 image synchronously. It copies the hidden DT_SelectSlot sprite name onto
    /// the toggle's active sprite and resolves the atlas by that name, so the selection highlight
    /// uses that sprite. The lock icon is hidden on every row.
    /// </summary>
    private void Make_BuildingList_Item(LoopBaseItem _cell, int a_nBuildingKind)
    {
        _cell.clickData = a_nBuildingKind;
        _cell.Click = new Action<LoopBaseItem>(this.OnSelectBuilding);
        _cell.dataContext.Get<UITexture>("DT_Building").mainTexture = this.Building_BundleDownload(a_nBuildingKind, 1);
        _cell.dataContext.Get<UILabel>("La_BuildingName").text = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(a_nBuildingKind);
        UISprite selectSlotSprite = _cell.dataContext.Get<UISprite>("DT_SelectSlot");
        selectSlotSprite.gameObject.SetActive(false);
        UISprite highlightSprite = _cell.selectItem_Toggle.activeSprite.GetComponent<UISprite>();
        highlightSprite.spriteName = selectSlotSprite.spriteName;
        highlightSprite.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(highlightSprite.spriteName);
        _cell.dataContext.Get<UISprite>("DT_LockIcon").gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the detail panel for m_nSelectIndex and plays the tab sound. Immediate-build gold
    /// is the level-1 build time divided by the GOLD_ONE_MINIT constant and rounded up, so 125 with
    /// a constant of 60 gives ceil(2.08) = 3. The value is also cached in m_i32NeedGold and
    /// m_lBuildTime for OnNowBuilding.
    /// </summary>
    private void Set_BuildingInfo()
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "MENU_TAB", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
        this.m_laBuildingName.text = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(this.m_nSelectIndex);
        this.BundleDownload(this.m_dtBuildingIMG, this.m_nSelectIndex, 1);
        this.m_laBuildingText.text = Territory_Total_Manager.Get_Instance().Get_BuildingExplain(this.m_nSelectIndex);
        long buildTime = Territory_Total_Manager.Get_Instance().Get_Building_Time(this.m_nSelectIndex, 1);
        this.m_laBuild.text = Plugin_Common.TimeToText_Normal(buildTime);
        double needGold = Math.Ceiling((double)buildTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GOLD_ONE_MINIT));
        // The gold count is compared against the rounded double. The warning colour is set here
        // when gold is short, and otherwise the label's original colour is put back.
        if (Common_Item.GetItemNum(700001L) < needGold)
        {
            this.m_laNowBuild.color = NrTSingleton<CTextParser>.Instance.GetTextColorInfo("1204");
        }
        else
        {
            this.m_laNowBuild.color = this.m_colNowBuild;
        }
        // The text comes from the double, and a whole value such as 3.0 prints as "3".
        this.m_laNowBuild.text = needGold.ToString();
        this.m_i32NeedGold = (int)needGold;
        this.m_lBuildTime = buildTime;
    }

    /// <summary>
    /// The button data is the required building kind. If Get_UserBuilding_byUnique finds such a
    /// building, the form closes and the territory view focuses its cell. Otherwise the main
    /// dialog's shortcut handler returns a cell. Nothing happens when the territory main dialog is
    /// not found.
    /// </summary>
    private void OnClickMoveTarget(UITextButton obj)
    {
        int a_nBuildUnique = (int)obj.data;
        DLG_TerritoryMain dLG_TerritoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
        if (dLG_TerritoryMain != null)
        {
            Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding_byUnique(a_nBuildUnique);
            if (building != null)
            {
                base.Close();
                dLG_TerritoryMain.PanelMoveAndFocusToBuild(building.Cellpos, true);
            }
            else
            {
                int cellPos = dLG_TerritoryMain.NotBuiltBuildingShortCutHandle(a_nBuildUnique);
                // A result of 0 or below leaves the form open and the view where it was.
                if (cellPos > 0)
                {
                    dLG_TerritoryMain.PanelMoveAndFocusToBuild(cellPos, true);
                    base.Close();
                }
            }
        }
    }

    /// <summary>
    /// Opens the custom item dialog and passes the item id that Make_BuildConditionList_Item stored
    /// as an int.
    /// </summary>
    private void OnClickSlideBuy(UITextButton obj)
    {
        int itemUnique = (int)obj.data;
        DLG_CustomUserItem dLG_CustomUserItem = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
        if (dLG_CustomUserItem != null)
        {
            dLG_CustomUserItem.SetItemListResource(itemUnique);
        }
    }
}
