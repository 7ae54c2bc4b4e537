/*
 * Lets the player choose an evacuation time of 1 to 12 hours and lists generals, each with a
 * progress gauge and an accept button. The slider, the plus and minus buttons and the text field
 * are kept in step: each writes the slider value, and the slider's change handler works out
 * m_evacuate_hour and rewrites the text field. The list is filled with general IDs, and
 * SetScrollItem draws each visible row from those IDs. Update refreshes the remaining time and
 * gauge of each visible row every frame. When m_gridNoRefresh is set, both row drawing and the
 * per-frame refresh are skipped.
 */
using System;
using UnityEngine;

public class Sol_Evacuate_DLG : Form, IUpdateable
{
    private const int EVACUATE_HOUR_MIN = 1;

    private const int EVACUATE_HOUR_MAX = 12;

    private UISlider m_HS_TimeSlide;

    private UITextButton m_BT_HSPlus;

    private UITextButton m_BT_HSMinus;

    private UIInput m_Tf_Time;

    private UILabel m_Label_Comment;

    private UITextButton m_BT_OK;

    private BindScrollView m_NLB_EvacuateList;

    private UIGrid m_grid;

    /// <summary>
    /// The general ID that Set_EvacuateGeneralList compares with the first listed general; zero
    /// after ResetGeneralId.
    /// </summary>
    private long m_returnGeneralID;

    /// <summary>
    /// True when the list shows the empty-state comment instead of rows.
    /// </summary>
    private bool m_gridNoRefresh;

    /// <summary>
    /// Set only by OnChange_HS_TimeSlide, always in 1..12.
    /// </summary>
    private int m_evacuate_hour;

    public Sol_Evacuate_DLG()
    {
    }

    private void Click_BT_HSMinus(UITextButton obj)
    {
        // Does nothing at the lower bound, so the slider never goes below 0.
        if (this.m_evacuate_hour <= EVACUATE_HOUR_MIN)
        {
            return;
        }
        int newHour = this.m_evacuate_hour - 1;
        // Maps hours 1..12 onto slider 0..1 in steps of 1/11. Hour 7 gives 6/11 ≈ 0.545. The
        // slider's onChange handler then sets m_evacuate_hour.
        float sliderValue = ((float)newHour - 1f) / 11f;
        this.m_HS_TimeSlide.value = sliderValue;
    }

    private void Click_BT_HSPlus(UITextButton obj)
    {
        if (this.m_evacuate_hour >= EVACUATE_HOUR_MAX)
        {
            return;
        }
        int newHour = this.m_evacuate_hour + 1;
        float sliderValue = ((float)newHour - 1f) / 11f;
        this.m_HS_TimeSlide.value = sliderValue;
    }

    private void Click_BT_OK(UITextButton obj)
    {
        // Passes the chosen hours to the general-selection dialog, then builds its list, then
        // initialises it.
        Select_Sol_Dlg selectSolDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if (selectSolDlg != null)
        {
            selectSolDlg.SetEvacuate(this.m_evacuate_hour);
            selectSolDlg.SetMissionCapableGeneralList();
            selectSolDlg.InitData();
        }
    }

    private void Click_NLB_BTN_Acc(UITextButton obj)
    {
        // The button's data is the battle info stored on it by SetScrollItem.
        Protocol.Plugin.Define.BATTLE_INFO data = obj.data as Protocol.Plugin.Define.BATTLE_INFO;
        if (data == null)
        {
            return;
        }
        Territory_MessageBox_DLG territoryMessageBoxDLG = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGE_BOX, string.Empty);
        if (territoryMessageBoxDLG != null)
        {
            // Opens a confirmation box that calls WarManager.On_SolEvacuate_OK with this battle
            // info when accepted.
            territoryMessageBoxDLG.Data_Init(new Action<Territory_MessageBox_DLG, object>(NrTSingleton<WarManager>.Instance.On_SolEvacuate_OK), data, null, null, 0, eTerritoryMsgBox_Type.eEVACUATE_ACC);
            territoryMessageBoxDLG.SetWarInfo(data);
            territoryMessageBoxDLG.container.Open<Territory_MessageBox_DLG>();
        }
    }

    public override void OnClose()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnInitComponent()
    {
        this.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
        // The text field is fetched before the slider handler is registered, because that handler
        // writes to it.
        this.m_Tf_Time = this.dataBindContext.Get<UIInput>("Tf_Time");
        this.m_Tf_Time.validation = UIInput.Validation.Integer;
        this.m_Tf_Time.keyboardType = UIInput.KeyboardType.NumberPad;
        this.m_Tf_Time.onReturnKey = UIInput.OnReturnKey.Submit;
        this.m_Tf_Time.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.OnInputText)));
        this.m_Tf_Time.onSubmit.Add(new EventDelegate(new EventDelegate.Callback(this.OnInputText)));
        this.m_grid = this.dataBindContext.Get<UIGrid>("Grid");
        this.m_Label_Comment = this.dataBindContext.Get<UILabel>("Label_Comment");
        this.m_BT_OK = this.dataBindContext.Get<UITextButton>("BT_OK");
        this.m_BT_OK.Click = new Action<UITextButton>(this.Click_BT_OK);
        this.m_NLB_EvacuateList = this.dataBindContext.Get<BindScrollView>("NLB_EvacuateList");
        this.m_NLB_EvacuateList.scrollDirection = UIScrollView.Movement.Horizontal;
        // Uses the container's depth and the GUI layer so the scroll view draws with this form.
        this.m_NLB_EvacuateList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        this.m_NLB_EvacuateList.OnChange += new Action<LoopBaseItem, object>(this.SetScrollItem);
        this.m_HS_TimeSlide = this.dataBindContext.Get<UISlider>("HS_TimeSlide");
        this.m_HS_TimeSlide.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.OnChange_HS_TimeSlide)));
        this.m_BT_HSPlus = this.dataBindContext.Get<UITextButton>("BT_HSPlus");
        this.m_BT_HSPlus.Click = new Action<UITextButton>(this.Click_BT_HSPlus);
        this.m_BT_HSMinus = this.dataBindContext.Get<UITextButton>("BT_HSMinus");
        this.m_BT_HSMinus.Click = new Action<UITextButton>(this.Click_BT_HSMinus);
        // Starts at the maximum, 12 hours, once every handler is attached.
        this.m_HS_TimeSlide.value = 1f;
        this.Set_EvacuateGeneralList();
    }

    public override void OnInitData()
    {
    }

    private void OnInputText()
    {
        int hour;
        // Input that does not parse as an integer is ignored and leaves the slider as it is.
        if (int.TryParse(this.m_Tf_Time.value, out hour))
        {
            bool clamped = false;
            if (hour > EVACUATE_HOUR_MAX)
            {
                hour = EVACUATE_HOUR_MAX;
                clamped = true;
            }
            else if (hour < EVACUATE_HOUR_MIN)
            {
                hour = EVACUATE_HOUR_MIN;
                clamped = true;
            }
            // Rewrites the field only when the value was clamped; typing 20 turns the text into
            // "12" and puts the slider at 1.
            if (clamped)
            {
                UIInput mTfTime = this.m_Tf_Time;
                object[] objArray = new object[] { hour };
                mTfTime.value = string.Concat(objArray);
            }
            float sliderValue = (float)(hour - 1) / 11f;
            this.m_HS_TimeSlide.value = sliderValue;
        }
    }

    public override void OnRefresh()
    {
    }

    private void OnChange_HS_TimeSlide()
    {
        // Inverts the slider mapping. A value of 0.545 gives 11 × 0.545 ≈ 6, which rounds to 6, so
        // the hour is 7.
        float scaledValue = 11f * this.m_HS_TimeSlide.value;
        this.m_evacuate_hour = 1 + (int)Mathf.Round(scaledValue);
        object[] mEvacuateHour = new object[] { this.m_evacuate_hour };
        this.m_Tf_Time.value = string.Concat(mEvacuateHour);
    }

    public override void OnShow()
    {
        // Brings the list's depth up to date each time the form is shown.
        this.m_NLB_EvacuateList.depth = base.container.depth;
    }

    private void SetScrollItem(LoopBaseItem _item, object _data)
    {
        if (this.m_gridNoRefresh)
        {
            return;
        }
        // Item data is a general ID, as added by Set_EvacuateGeneralList.
        long generalId = (long)_data;
        NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalId);
        if (general == null)
        {
            // Rows with no general or no war entry are left as they were drawn before.
            return;
        }
        MyWarInfoClient myWarInfoClient = NrTSingleton<WarManager>.Instance.FindByGid(generalId);
        if (myWarInfoClient == null)
        {
            return;
        }
        _item.dataContext.Get<UITexture>("DT_Face").mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(general.GetCharKind(), eCHAR_IMG_TYPE.eCHAR_IMG_3);
        // Stars 1–5 are first reset to the nameText grade. Stars 6 and 7 then show the general's
        // actual grade.
        for (int i = 0; i < 5; i++)
        {
            string str = string.Format("DT_Grade0{0}", i + 1);
            _item.dataContext.Get<UISprite>(str).spriteName = Common_General.GetGeneralStarSpriteName(i, GeneralGrade.NONE);
        }
        _item.dataContext.Get<UISprite>("DT_Grade06").spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());
        _item.dataContext.Get<UISprite>("DT_Grade07").spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());
        // The awakening icon level is the grade's units digit minus 5: digit 7 gives
        // "icon_awakening_lv2", and digits of 5 or less hide the icon.
        if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
        {
            _item.dataContext.Get<UISprite>("DT_Icon_Awakening").gameObject.SetActive(true);
            _item.dataContext.Get<UISprite>("DT_Icon_Awakening").spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5);
        }
        else
        {
            _item.dataContext.Get<UISprite>("DT_Icon_Awakening").gameObject.SetActive(false);
        }
        string nameText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref nameText, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("378"), "GLV", general.GetLevel().ToString(), "GName", general.GetName() });
        _item.dataContext.Get<UILabel>("LA_Name").text = nameText;
        UITextButton accButton = _item.dataContext.Get<UITextButton>("BTN_Acc");
        // Stores the battle info on the button so the click handler can read it back without
        // another lookup.
        accButton.data = myWarInfoClient.battle_info;
        accButton.Click = new Action<UITextButton>(this.Click_NLB_BTN_Acc);
    }

    public void SelectedGeneraId(long id)
    {
        this.m_returnGeneralID = id;
    }

    public void ResetGeneralId()
    {
        this.m_returnGeneralID = (long)0;
    }

    public void Set_EvacuateGeneralList()
    {
        this.m_NLB_EvacuateList.Clear();
        // When there are no keys, or the first key is the stored m_returnGeneralID, the
        // empty-state comment is shown instead of the list.
        long[] generalKey = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey(8);
        if (generalKey.Length <= 0 || generalKey[0] == this.m_returnGeneralID)
        {
            this.m_gridNoRefresh = true;
            this.m_Label_Comment.gameObject.SetActive(true);
            // Hides the grid's first child in the empty state.
            Transform child = this.m_grid.GetChild(0);
            if (child != null)
            {
                child.gameObject.SetActive(false);
            }
        }
        else
        {
            this.m_gridNoRefresh = false;
            this.m_Label_Comment.gameObject.SetActive(false);
            for (int i = 0; i < generalKey.Length; i++)
            {
                this.m_NLB_EvacuateList.AddItem(generalKey[i]);
            }
            // Lays out the rows once after all IDs are added.
            this.m_NLB_EvacuateList.Repostiion();
        }
    }

    public void Update()
    {
        // Nothing is refreshed in the empty state.
        if (this.m_gridNoRefresh)
        {
            return;
        }
        for (int i = 0; i < this.m_NLB_EvacuateList.loopManager.itemScripts.Count; i++)
        {
            LoopBaseItem itemScript = this.m_NLB_EvacuateList.loopManager.itemScripts[i];
            // Reads the ID by each visible row's data index, so only drawn rows are updated.
            long generalId = (long)this.m_NLB_EvacuateList.GetItemData(itemScript.index);
            MyWarInfoClient myWarInfoClient = NrTSingleton<WarManager>.Instance.FindByGid(generalId);
            if (myWarInfoClient != null)
            {
                // Time left is arrival minus the current time, floored at 0, in the units
                // GetCurTime and the battle times share.
                long arriveTime = myWarInfoClient.battle_info.arrive_time - Plugin_Common.GetCurTime();
                arriveTime = Math.Max((long)0, arriveTime);
                itemScript.dataContext.Get<UILabel>("LA_Time").text = Plugin_Common.CustomConvertTime_Ing(arriveTime);
                // Fraction of the trip done: with start 100, arrival 700 and now 400, the time
                // left is 300 and the gauge is 1 − 300/600 = 0.5.
                float gaugeValue = 1f - (float)arriveTime / (float)(myWarInfoClient.battle_info.arrive_time - myWarInfoClient.battle_info.start_time);
                gaugeValue = Math.Min(gaugeValue, 1f);
                itemScript.dataContext.Get<UISlider>("PB_Gauge").value = gaugeValue;
            }
        }
    }
}
