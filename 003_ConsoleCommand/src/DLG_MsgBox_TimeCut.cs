/*
 * Shows a dialog that spends items which shorten a running timer on one of the player's buildings.
 * SetData stores the building ID and runs RefreshSetting. RefreshSetting reads the building, picks
 * a status type and a timer source into makeTime, filters and sorts the usable items into the
 * horizontal list, and selects the first one. SelectItem works out how many items cover the
 * remaining time and sets the slider from that. Update then polls every frame to redraw the time
 * labels, turn slider moves into an item count, and close the dialog once the timer runs low.
 * OnClickOk sends the item use with a target ID chosen by status type and schedules a local push
 * for the new end time.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class DLG_MsgBox_TimeCut : Form, IUpdateable
{
    /// <summary>
    /// Seconds of Time.time between redraws of the remaining-time label in UpdateBuildTime.
    /// </summary>
    private const float UPDATE_BUILDTIME_INTERVAL = 0.5f;

    private const long UPDATE_LEFT_TIMECHECK = 1L;

    private BindScrollView listBox;

    private UILabel LbAccTime;

    private UISlider HsItemNum;

    private UITextButton BtMinus;

    private UITextButton BtPlus;

    private UITextButton BtClose;

    private UITextButton BtOk;

    private UILabel LbSelectItem;

    private UILabel LbSelectItemNum;

    private UISprite DtBlind;

    private UILabel LbBlind;

    /// <summary>
    /// Items that pass RefreshSetting's filters, in list order; index 0 is selected after each
    /// refresh.
    /// </summary>
    private List<Plugin_Item.GameItem> sortItem = new List<Plugin_Item.GameItem>();

    /// <summary>
    /// Set by SetData and kept across refreshes, so DlgRefresh reloads the same building.
    /// </summary>
    private long selBuildingID;

    private Protocol.Plugin.Define.Building selBuilding;

    /// <summary>
    /// Timer value of the chosen status; every remaining-time figure comes from passing it to
    /// Ticks_To_LossSecond.
    /// </summary>
    private long makeTime;

    /// <summary>
    /// Item count that covers the remaining time, capped by the number owned; it is the slider's
    /// full scale.
    /// </summary>
    private int limitItemUseNum;

    /// <summary>
    /// Count sent on OK; the buttons and slider keep it between 0 and limitItemUseNum.
    /// </summary>
    private int selItemUseNum;

    private Plugin_Item.GameItem selItem;

    /// <summary>
    /// Last slider value handled by UpdateSlide; -1 lies outside the slider's 0..1 range, so the
    /// first poll after OnInitData always recomputes.
    /// </summary>
    private float gaugeValue = -1f;

    /// <summary>
    /// Remaining seconds; SelectItem subtracts the build threshold from it, while UpdateBuildTime
    /// later overwrites it without that subtraction.
    /// </summary>
    private long leftTime;

    /// <summary>
    /// Time one unit of the selected item takes off, read from item param 0.
    /// </summary>
    private long itemTime;

    private Protocol.Plugin.Define.eStatusByItem statusType;

    /// <summary>
    /// True only during the RefreshSetting call made by SetData, so the no-item notice appears when
    /// the dialog opens but not on later refreshes.
    /// </summary>
    private bool openCheck;

    /// <summary>
    /// Time.time after which UpdateBuildTime may redraw again.
    /// </summary>
    private float lastUpdateBuildTime;

    /// <summary>
    /// Set only in the InBuilding case: a table constant times 60 plus a buff sum. The dialog
    /// closes once less than this remains, and the value is shown after the timer text.
    /// </summary>
    private long UPDATE_LEFT_BUILD_TIMECHECK;

    /// <summary>
    /// Time.time until which the InBuilding close notice is suppressed; OnClickOk sets it 3 seconds
    /// ahead.
    /// </summary>
    private float itemUseCheck;

    /// <summary>
    /// Binds the controls by layout name and wires the buttons. It also hides the blind overlay
    /// that RefreshSetting shows when no item fits. The list's OnChange handler fills each cell
    /// through SetScrollItem.
    /// </summary>
    public override void OnInitComponent()
	{
		this.listBox = base.dataBindContext.Get<BindScrollView>("NLB_ACC");
		this.LbAccTime = base.dataBindContext.Get<UILabel>("La_ACCTIME");
		this.HsItemNum = base.dataBindContext.Get<UISlider>("HS_ItemNum");
		this.BtMinus = base.dataBindContext.Get<UITextButton>("BT_Minus");
		this.BtPlus = base.dataBindContext.Get<UITextButton>("BT_Plus");
		this.BtClose = base.dataBindContext.Get<UITextButton>("BT_MuiltBuy_Cancel");
		this.BtOk = base.dataBindContext.Get<UITextButton>("BT_Multibuy_OK");
		this.LbSelectItem = base.dataBindContext.Get<UILabel>("La_SELECTACCITEM");
		this.LbSelectItemNum = base.dataBindContext.Get<UILabel>("Label_ItemCount");
		this.DtBlind = base.dataBindContext.Get<UISprite>("DT_Blind");
		this.LbBlind = base.dataBindContext.Get<UILabel>("La_Blind");
		this.DtBlind.gameObject.SetActive(false);
		this.LbBlind.gameObject.SetActive(false);
		this.BtClose.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.BtOk.Click = new Action<UITextButton>(this.OnClickOk);
		this.BtMinus.Click = new Action<UITextButton>(this.OnClickMinus);
		this.BtPlus.Click = new Action<UITextButton>(this.OnClickPlus);
		this.listBox.scrollDirection = UIScrollView.Movement.Horizontal;
		this.listBox.isEnableSelect = true;
		this.listBox.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.listBox.OnChange += new Action<LoopBaseItem, object>(this.SetScrollItem);
	}

	/// <summary>
	/// Resets selection and timer state before reuse; selBuildingID and statusType are not reset
	/// here.
	/// </summary>
	public override void OnInitData()
    {
        selBuilding = null;
        makeTime = 0L;
        gaugeValue = -1f;
        limitItemUseNum = 0;
        selItemUseNum = 0;
        selItem = null;
        sortItem.Clear();
    }

    public override void OnShow()
    {
        listBox.depth = base.container.depth;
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
    /// Re-runs RefreshSetting on the dialog if UIMgr returns an instance for this ID, and does
    /// nothing otherwise.
    /// </summary>
    public static void DlgRefresh()
	{
		DLG_MsgBox_TimeCut timeCutDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_MsgBox_TimeCut>(G_ID.DLG_MSGBOX_TIMECUT, string.Empty);
		if (timeCutDlg != null)
		{
			timeCutDlg.RefreshSetting();
		}
	}

    /// <summary>
    /// Fills one list cell from its GameItem: clicking it selects that item, and the slot icon,
    /// select frame, name and owned count are set. Each atlas is looked up by the sprite name it
    /// must hold.
    /// </summary>
    private void SetScrollItem(LoopBaseItem _item, object _data)
	{
		Plugin_Item.GameItem itemData = (Plugin_Item.GameItem)_data;
		_item.Click = delegate (LoopBaseItem obj)
		{
			this.SelectItem(itemData);
			NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		};
		string itemSpriteName = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(itemData.m_lUnique);
		UISprite itemSlot = _item.dataContext.Get<UISprite>("DT_ItemSlot");
		itemSlot.spriteName = itemSpriteName;
		itemSlot.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(itemSpriteName);
		// The select frame is found by object name among all child sprites rather than through
		// dataContext.
		UISprite[] componentsInChildren = _item.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].name.Equals("DT_Select"))
			{
				componentsInChildren[i].spriteName = "Win_T_SlotSelect";
				componentsInChildren[i].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName("Win_T_SlotSelect");
			}
		}
		_item.dataContext.Get<UILabel>("La_Name").text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemData.m_lUnique);
		_item.dataContext.Get<UILabel>("La_Num").text = Plugin_Common.Number_Format((long)itemData.m_nNum);
	}

    /// <summary>
    /// openCheck brackets this one call so only the opening refresh posts the empty-list notice.
    /// </summary>
    public void SetData(long buildingID)
	{
		this.selBuildingID = buildingID;
		this.openCheck = true;
		this.RefreshSetting();
		this.openCheck = false;
	}

    /// <summary>
    /// Rebuilds everything from the building's current state and does nothing if the ID no longer
    /// resolves. The first matching branch sets statusType and makeTime, and the item filter below
    /// depends on statusType.
    /// </summary>
    public void RefreshSetting()
	{
		this.selBuilding = Common_Building_Manager.Get_UserBuilding_byID(this.selBuildingID);
		if (this.selBuilding != null)
		{
			// Default timer source; the branches below may replace it.
			this.makeTime = this.selBuilding.BuildingTime;
			// Building 800, when Is_End_Time(BuildingTime) holds, takes its timer from
			// LastCollectTime if that is positive. ForgeManager.IsReinforcing then picks
			// InReinforcement over InForge.
			if (this.selBuilding.Building_Unique == 800L && Plugin_Common.Is_End_Time(this.selBuilding.BuildingTime))
			{
				if (this.selBuilding.LastCollectTime > 0L)
				{
					this.makeTime = this.selBuilding.LastCollectTime;
				}
				this.statusType = ((!ForgeManager.IsReinforcing) ? Protocol.Plugin.Define.eStatusByItem.InForge : Protocol.Plugin.Define.eStatusByItem.InReinforcement);
			}
			else if (this.selBuilding.Building_Unique == 2100L && this.makeTime == 0L && NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() > Plugin_Common.GetCurTime())
			{
				// Building 2100 with a zero timer and a completion time still ahead builds
				// makeTime from the seconds left until that completion.
				this.makeTime = Plugin_Common.LossSecond_To_Ticks(NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() - Plugin_Common.GetCurTime());
				this.statusType = Protocol.Plugin.Define.eStatusByItem.InMedi;
			}
			else if (this.selBuilding.Building_Unique == 1600L && Plugin_Common.Is_End_Time(this.selBuilding.BuildingTime))
			{
				// Building 1600 takes its timer from the running research work; with no work
				// running, makeTime stays BuildingTime and statusType keeps its previous value.
				StaffOfficeResearchWork staffOfficeResearchWork = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
				if (staffOfficeResearchWork != null && staffOfficeResearchWork.IsWork())
				{
					this.makeTime = Plugin_Common.LossSecond_To_Ticks(staffOfficeResearchWork.GetCompleteTime() - Plugin_Common.GetCurTime());
					this.statusType = Protocol.Plugin.Define.eStatusByItem.InStaffOfficeResearch;
				}
			}
			else if (this.makeTime == 0L && this.selBuilding.Make_Num > 0)
			{
				// A zero timer with a positive Make_Num uses LastCollectTime as the work timer.
				this.statusType = Protocol.Plugin.Define.eStatusByItem.InWork;
				this.makeTime = this.selBuilding.LastCollectTime;
			}
			else
			{
				// All other cases count as InBuilding. For example, a constant of 5 and a buff sum
				// of 0 give a threshold of 300.
				this.statusType = Protocol.Plugin.Define.eStatusByItem.InBuilding;
				this.UPDATE_LEFT_BUILD_TIMECHECK = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDING_CUT_TIME) * 60L;
				this.UPDATE_LEFT_BUILD_TIMECHECK += (long)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 21600);
			}
			// The list, its selection and sortItem are cleared first so a refresh never keeps
			// stale cells.
			List<Plugin_Item.GameItem> itemByFunc = Common_Item.GetItemByFunc(19);
			this.sortItem.Clear();
			this.listBox.Clear();
			this.listBox.selectIdxs.Clear();
			for (int i = 0; i < itemByFunc.Count; i++)
			{
				// Item param 1 names a classification row and param 2 a timer kind.
				int classifyId = (int)Item_Total_Manager.Get_Instance().Get_Param(itemByFunc[i].m_lUnique, 1);
				int timerKind = (int)Item_Total_Manager.Get_Instance().Get_Param(itemByFunc[i].m_lUnique, 2);
				// Timer kind 0 passes for every status; otherwise each status accepts one kind
				// only: 3 InMedi, 5 InForge, 1 InStaffOfficeResearch, 4 InBuilding, 2 InWork, 6
				// InReinforcement.
				if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InMedi && timerKind != 0 && timerKind != 3)
				{
					continue;
				}
				if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InForge && timerKind != 0 && timerKind != 5)
				{
					continue;
				}
				if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InStaffOfficeResearch && timerKind != 0 && timerKind != 1)
				{
					continue;
				}
				if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InBuilding && timerKind != 0 && timerKind != 4)
				{
					continue;
				}
				if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InWork && timerKind != 0 && timerKind != 2)
				{
					continue;
				}
				if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InReinforcement && timerKind != 0 && timerKind != 6)
				{
					continue;
				}
				// An item is kept if its classification row lists 0 or this building's unique
				// value. A missing row drops it, and the break stops one item being added twice.
				NrDataClassification data = NrTSingleton<NrTableClassification>.Instance.GetData(classifyId);
				if (data != null)
				{
					for (int j = 0; j < data.param.Count; j++)
					{
						if (data.param[j] == 0 || data.param[j] == this.selBuilding.Building_Unique)
						{
							this.sortItem.Add(itemByFunc[i]);
							break;
						}
					}
				}
			}
			if (this.sortItem.Count > 0)
			{
				// Sorted ascending by the item table's sort number, so the auto-selected first
				// entry has the lowest.
				this.sortItem.Sort((Plugin_Item.GameItem itemA, Plugin_Item.GameItem itemB) => Item_Total_Manager.Get_Instance().GetItemSortNum(itemA.m_lUnique).CompareTo(Item_Total_Manager.Get_Instance().GetItemSortNum(itemB.m_lUnique)));
				for (int k = 0; k < this.sortItem.Count; k++)
				{
					this.listBox.AddItem(this.sortItem[k]);
				}
				this.listBox.Repostiion();
				// Index 0 is marked selected to match SelectItem(sortItem[0]) before the loop view
				// is redrawn.
				this.listBox.selectIdxs.Add(0);
				this.SelectItem(this.sortItem[0]);
				this.listBox.loopManager.RefreshLoopScrollView();
			}
			else
			{
				// With no usable item the labels are cleared, the blind is shown and the dialog
				// closes. Only the opening call also posts notice 791 and a fail sound.
				this.LbSelectItem.text = string.Empty;
				this.LbSelectItemNum.text = "0";
				this.LbBlind.gameObject.SetActive(true);
				this.DtBlind.gameObject.SetActive(true);
				if (this.openCheck)
				{
					string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("791");
					Main_UI_SystemMessage.ADDMessage(textByNotify, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
					NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
				}
				base.Close();
			}
		}
	}

	/// <summary>
	/// Runs every frame; UpdateLeftTimeCheck, last, may close the dialog.
	/// </summary>
	public void Update()
    {
        UpdateBuildTime();
        UpdateSlide();
        UpdateLeftTimeCheck();
    }

	/// <summary>
	/// Throttled to once per 0.5 seconds. Refreshes leftTime from makeTime and writes the remaining
	/// time, plus the threshold in a colour tag for InBuilding. Then it redraws the item text.
	/// </summary>
	private void UpdateBuildTime()
    {
        if (lastUpdateBuildTime > Time.time)
        {
            return;
        }
        lastUpdateBuildTime = Time.time + UPDATE_BUILDTIME_INTERVAL;
        leftTime = Plugin_Common.Ticks_To_LossSecond(makeTime);
        string accTimeText = Plugin_Common.TimeToText_Detail(leftTime);
        if (statusType == Protocol.Plugin.Define.eStatusByItem.InBuilding)
        {
            accTimeText += string.Format(" [5EC256FF][ {0}]", Plugin_Common.TimeToText_Detail(UPDATE_LEFT_BUILD_TIMECHECK));
        }
        LbAccTime.text = accTimeText;
        SetItemTimeText();
    }

	/// <summary>
	/// Turns slider moves into a count: round(limit × slider), so limit 4 at 0.5 gives 2.
	/// Math.Round sends halves to even, so 2.5 gives 2. It runs only for a selected item and a
	/// changed value, including values the plus and minus buttons set.
	/// </summary>
	private void UpdateSlide()
	{
		if (this.selItem != null && this.HsItemNum.value != this.gaugeValue)
		{
			this.gaugeValue = this.HsItemNum.value;
			this.selItemUseNum = (int)Math.Round((double)((float)this.limitItemUseNum * this.gaugeValue));
			this.LbSelectItemNum.text = Plugin_Common.Number_Format((long)this.selItemUseNum);
			this.itemTime = Item_Total_Manager.Get_Instance().Get_Param(this.selItem.m_lUnique, 0);
			this.SetItemTimeText();
		}
	}

	/// <summary>
	/// Closes once the remaining time drops below 1, or below the threshold for InBuilding. In the
	/// InBuilding case notice 795 is shown unless an item was used in the last 3 seconds.
	/// </summary>
	private void UpdateLeftTimeCheck()
    {
        long remainSecond = Plugin_Common.Ticks_To_LossSecond(makeTime);
        float closeSecond = 1f;
        if (statusType == Protocol.Plugin.Define.eStatusByItem.InBuilding)
        {
            closeSecond = UPDATE_LEFT_BUILD_TIMECHECK;
        }
        if (remainSecond < closeSecond)
        {
            if (statusType == Protocol.Plugin.Define.eStatusByItem.InBuilding && itemUseCheck < Time.time)
            {
                string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("795");
                DLG_Notify_Message_mobile.SetNotifyMsg(textByNotify);
            }
            base.Close();
        }
    }

	/// <summary>
	/// Sends the chosen count of the selected item. InBuilding and InWork target the building ID;
	/// InMedi, InForge, InStaffOfficeResearch and InReinforcement send -1, -2, -3 and -4.
	/// </summary>
	private void OnClickOk(UITextButton obj)
	{
		if (this.selBuilding == null || this.selItem == null)
		{
			TsLog.LogError("OnClickOK Error building:" + this.selBuilding + " selItem:" + this.selItem, new object[0]);
			return;
		}
		long targetId = this.selBuilding.BuildingID;
		if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InMedi)
		{
			targetId = -1L;
		}
		else if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InForge)
		{
			targetId = -2L;
		}
		else if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InStaffOfficeResearch)
		{
			targetId = -3L;
		}
		else if (this.statusType == Protocol.Plugin.Define.eStatusByItem.InReinforcement)
		{
			targetId = -4L;
		}
		Common_Item.Item_Use_Target(this.selItem, this.selItemUseNum, targetId);
		// Suppresses UpdateLeftTimeCheck's notice when this use brings the timer under the
		// threshold.
		this.itemUseCheck = Time.time + 3f;
		SetLocalPush();
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CUT_TIME_DLG, "BT_Multibuy_OK", null);
	}

    /// <summary>
    /// Schedules or cancels the end-of-work local push for the building's cell after an item use.
    /// </summary>
    private void SetLocalPush()
    {
        // Time left after this use, floored at 0; for example, 1000 remaining minus 2 items of 300
        // gives 400.
        long pushLeftTime = ((Plugin_Common.Ticks_To_LossSecond(makeTime) - selItemUseNum * itemTime <= 0) ? 0 : (Plugin_Common.Ticks_To_LossSecond(makeTime) - selItemUseNum * itemTime));
        // Nothing happens in the editor, when no time remains, or when the MakeEnd push option is
        // off.
        if (TsPlatform.IsEditor || Plugin_Common.Ticks_To_LossSecond(makeTime) <= 0 || !System_Config_Dlg.IsSetPushFlag(System_Config_Dlg.PushOption.MakeEnd))
        {
            return;
        }
        if (pushLeftTime > 0)
        {
            // InStaffOfficeResearch schedules nothing; InForge and InReinforcement take their
            // delay from ForgeManager, not from pushLeftTime.
            switch (statusType)
            {
            case Protocol.Plugin.Define.eStatusByItem.InStaffOfficeResearch:
                break;
            case Protocol.Plugin.Define.eStatusByItem.InWork:
            {
                // Looks the building up again by cell position. Function types 3 and 4 use text
                // 3009, and other types use 3008, both filled with the soldier name and count.
                Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(selBuilding.Cellpos);
                if (building != null)
                {
                    if (Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique) == 3 || Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique) == 4)
                    {
                        string pushText = string.Empty;
                        string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3009");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushText, pushFormat, "solname", Base_Soldier_Manager.Get_Instance().Get_SolName((int)building.Make_Unique), "solnum", building.Make_Num);
                        NrUtil.SendLocalPush(selBuilding.Cellpos, pushLeftTime, pushText);
                    }
                    else
                    {
                        string pushText = string.Empty;
                        string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3008");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushText, pushFormat, "solname", Base_Soldier_Manager.Get_Instance().Get_SolName((int)building.Make_Unique), "solnum", building.Make_Num);
                        NrUtil.SendLocalPush(selBuilding.Cellpos, pushLeftTime, pushText);
                    }
                }
                break;
            }
            case Protocol.Plugin.Define.eStatusByItem.InMedi:
            {
                string pushText = NrTSingleton<TableText>.Instance.GetTextByInterface("3020");
                NrUtil.SendLocalPush(selBuilding.Cellpos, pushLeftTime, pushText);
                break;
            }
            case Protocol.Plugin.Define.eStatusByItem.InBuilding:
            {
                string pushText = string.Empty;
                string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3007");
                // The text gets the building name and the next level, Level + 1.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushText, pushFormat, "buildname", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(selBuilding.Building_Unique), "Lv", selBuilding.Level + 1);
                NrUtil.SendLocalPush(selBuilding.Cellpos, pushLeftTime, pushText);
                break;
            }
            case Protocol.Plugin.Define.eStatusByItem.InForge:
            {
                string pushText = string.Empty;
                string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3009");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushText, pushFormat, "solname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(ForgeManager.GetWorkItemUnique()), "solnum", ForgeManager.GetWorkItemCountSum(ForgeManager.GetSoldierID()));
                NrUtil.SendLocalPush(selBuilding.Cellpos, ForgeManager.GetItemMakeTime(ForgeManager.GetWorkIndex()), pushText);
                break;
            }
            case Protocol.Plugin.Define.eStatusByItem.InReinforcement:
            {
                string pushText = string.Empty;
                string pushFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("3225");
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushText, pushFormat, "solname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(ForgeManager.GetWorkItemUnique()), "solnum", 1);
                NrUtil.SendLocalPush(selBuilding.Cellpos, ForgeManager.GetItemMakeTime(ForgeManager.GetWorkIndex()), pushText);
                break;
            }
            }
        }
        else if (!TsPlatform.IsEditor)
        {
            // When this use covers all the remaining time, the push for this cell is cancelled.
            NrUtil.CancelLocalPush(selBuilding.Cellpos);
        }
    }

	/// <summary>
	/// Plus and minus step the count within 0..limitItemUseNum and move the slider to count/limit;
	/// UpdateSlide recomputes the count from that value on the next frame.
	/// </summary>
	private void OnClickMinus(UITextButton obj)
	{
		if (this.selItemUseNum > 0)
		{
			this.selItemUseNum--;
			this.HsItemNum.value = (float)this.selItemUseNum / (float)this.limitItemUseNum;
		}
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	private void OnClickPlus(UITextButton obj)
	{
		if (this.selItemUseNum < this.limitItemUseNum)
		{
			this.selItemUseNum++;
			this.HsItemNum.value = (float)this.selItemUseNum / (float)this.limitItemUseNum;
		}
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	/// <summary>
	/// Selects the item and seeds the count: enough items to cover leftTime, rounded up and capped
	/// by the number owned.
	/// </summary>
	private void SelectItem(Plugin_Item.GameItem item)
	{
		if (item == null)
		{
			TsLog.LogError("SelectItem is null", new object[0]);
			this.LbSelectItem.text = string.Empty;
			this.LbSelectItemNum.text = "0";
		}
		else
		{
			this.selItem = item;
			this.leftTime = Plugin_Common.Ticks_To_LossSecond(this.makeTime) - ((this.statusType == Protocol.Plugin.Define.eStatusByItem.InBuilding) ? UPDATE_LEFT_BUILD_TIMECHECK : 0L);
			this.itemTime = Item_Total_Manager.Get_Instance().Get_Param(item.m_lUnique, 0);
			bool isEnoughItem = false;
			// Ceiling division: leftTime 1000 and itemTime 300 give 3, plus 1 for the remainder,
			// so 4.
			int useItemNum = (int)(this.leftTime / this.itemTime) + ((this.leftTime % this.itemTime <= 0L) ? 0 : 1);
			if (useItemNum > item.m_nNum)
			{
				useItemNum = item.m_nNum;
			}
			else
			{
				isEnoughItem = true;
			}
			this.limitItemUseNum = (this.selItemUseNum = useItemNum);
			// With enough stock, a need above 1 and one item worth more than 300, the count starts
			// one below the limit. For example, itemTime 600 and leftTime 1000 give limit 2, count
			// 1 and slider 0.5.
			if (this.selItemUseNum > 1 && isEnoughItem && this.itemTime > 300L)
			{
				this.selItemUseNum--;
			}
			this.LbSelectItemNum.text = Plugin_Common.Number_Format((long)this.selItemUseNum);
			this.SetItemTimeText();
			float sliderValue = 0f;
			// A limit of 0 leaves the slider at 0 instead of dividing by zero.
			if (this.limitItemUseNum != 0)
			{
				sliderValue = (float)this.selItemUseNum / (float)this.limitItemUseNum;
			}
			this.HsItemNum.value = sliderValue;
		}
	}

	/// <summary>
	/// Fills text 24's TIME2 field with count × itemTime, wrapped in a colour tag when it exceeds
	/// leftTime.
	/// </summary>
	private void SetItemTimeText()
	{
		string selectItemText = NrTSingleton<TableText>.Instance.GetTextByInterface("24");
		string useTimeText = selectItemText;
		useTimeText = ((this.leftTime >= this.itemTime * (long)this.selItemUseNum) ? Plugin_Common.CustomConvertTime(this.itemTime * (long)this.selItemUseNum) : string.Format("[FF0000FF]{0}[FFFFFFFF]", Plugin_Common.CustomConvertTime(this.itemTime * (long)this.selItemUseNum)));
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref selectItemText, selectItemText, "TIME2", useTimeText);
		this.LbSelectItem.text = selectItemText;
	}
}
