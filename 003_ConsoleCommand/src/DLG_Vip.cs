/*
 * Shows the player's VIP state: level labels, an animated experience bar, a daily reward track, a
 * scrollable list of VIP levels and the benefit list for a chosen level, plus a small tooltip form
 * for one benefit. OnInitComponent binds the controls and sizes the daily reward arrays by the
 * table's maximum day; OnInitData then runs RefreshData and InitVipDailyInfo, which write into
 * those arrays. RefreshData tweens the bar from the stored "before" experience toward the current
 * experience, and the tween's completion calls RefreshData again, so a level-up plays as separate
 * legs. Level buttons and the initial refresh both go through SetBuffBox to rebuild the benefit
 * list, and clicking a benefit opens DLG_VipToolTip.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;

/// <summary>
/// @brief : Vip DLG_Vip
/// </summary>
public class DLG_Vip : Form, IUpdateable
{
    /// <summary>
    /// Update uses this to run at most once per 0.3 s of game time, by pushing lastUpdateCheck that
    /// far ahead.
    /// </summary>
    const float UPDATE_INTERVAL = 0.3f;   // gui was updated every '0.3f'.


    // BT_Close 버튼
    // La_VIPLevel 레벨
    // La_RemainExp 남은 경험치
    // PB_DailyVIPExp 매일 경험치
    // DT_Line1 Line
    // La_RewardDay1 보상
    // La_RewardExp1 얻는 경험치


    /// <summary>
    /// @brief : Components
    /// @brief : 주요 버튼
    /// </summary>
    enum eLbLevel
    {
        // Vip 레벨 버튼
        BtVipLevel = 0,
        // VIP 선택 Sprite
        DtSelect,
        // 화살표 Sprite
        DtArrow,
    }
    /// <summary>
    /// @brief : VIP 혜택 컴포넌트
    /// </summary>
    enum eLbBuff
    {
        // VIP 혜택 Panel
        DtBuff = 0,
        // Icon Background
        DtIconBg1,
        // VIP 아이콘
        DtIcon,
        // VIP 이름
        LbName,
        // Vip 효과
        LbEffect,

        BtInfo,
        // NEW 
        DtNew,
    }
    /// <summary>
    /// @brief : VIP 일일 보상 관련 컴포넌트
    /// </summary>
    enum eLbDaily
    {
        // 수령완료 간결
        DtGetReward = 0,
        DtRewardBg,
        // 하루 보상 Exp 지급
        LbReward,
        // 보상 라운드 Name Background
        DtRoundNameBg,
        // Day 보상
        LbDay1,
        // Buff 받으면 [수령완료] 출력
        LbGetReward,
    };

    // 닫기 버튼
    private UITextButton BtClose;
    /// <summary>
    /// Holds the plain number of the before level, written by InitVipData.
    /// </summary>
    private UILabel LbLevel;
    // VIP 버튼
    private UITextButton BtVipOn;
    /// <summary>
    /// Both level labels get interface text 803: the present one with the before level, the next
    /// one with the before level plus one.
    /// </summary>
    private UILabel LbVipPresentLevel;
    private UILabel LbVipNextLevel;
    /// <summary>
    /// Shows experience within the current level; during a tween ExpChange rewrites it on every
    /// tween update.
    /// </summary>
    private UILabel LbVipExpNow;
    private UILabel LbVipExpMax;
    // 필요한 경험치 레이블
    private UILabel LbRemainExp;
    /// <summary>
    /// Opens the item list filtered to STAMINA-function items (OnClickBuyExp).
    /// </summary>
    private UITextButton BtExpPurchase;
    // VIP 경험치 프로그레스바트
    private UISlider PbVipExp;
    /// <summary>
    /// Rows carry an index into the table's exp list, which SetNlVipLevelItem reads as the level
    /// number.
    /// </summary>
    private BindScrollView NlVipLevel;
    /// <summary>
    /// Rows carry NrDataVipDetail entries for one level, sorted by SetListBoxBuff.
    /// </summary>
    private BindScrollView NlVipBuff;
    // 배경 버튼
    private UITextButton BtBg;

    //신규 VIP 코드
    /// <summary>
    /// @brief : 라인, RewardExp
    /// </summary>
    private UISprite[] DT_Line;
    /// <summary>
    /// Sized by GetMaxDailyDay in OnInitComponent; slot i is bound to the control whose name ends
    /// in i+1.
    /// </summary>
    private UILabel[] La_RewardDay;
    private UILabel[] La_RewardExp;
    /// <summary>
    /// Filled by InitVipDailyInfo with today's daily exp divided by the maximum daily exp.
    /// </summary>
    private UISlider PB_DailyVIPExp;

    /// <summary>
    /// The current level, not the before level; it picks the highlighted level row and the benefit
    /// list shown first.
    /// </summary>
    int m_nowLevel;
    /// <summary>
    /// Day count read from user data and clamped to the maximum day in InitVipDailyInfo.
    /// </summary>
    int todayDailyVip;
    /// <summary>
    /// Denominator for ExpChange, set to the next level's span before each tween; zero makes the
    /// bar full.
    /// </summary>
    float expChangeValue = 0;

    /// <summary>
    /// Starts at 0, so the first Update call always runs.
    /// </summary>
    float lastUpdateCheck;       // 0.3f 경과 시 업데이트 확인.
    /// <summary>
    /// Set once the idle text is written so it is not rewritten on every tick; cleared while a buff
    /// countdown is shown.
    /// </summary>
    bool checkVipOnText;
    public DLG_Vip() : base()
    {

    }

    //===================================================================================================
	public override void OnInitComponent()
	{
        // Base setup runs first so GetControl and container are ready for the bindings below.
        base.OnInitComponent ();

		BtClose = GetControl<UITextButton>( "BT_Close" );
        LbLevel = GetControl<UILabel>("La_VIPLevel");

		BtVipOn = GetControl<UITextButton>( "BT_VIPOn" );
		LbVipPresentLevel = GetControl<UILabel>("La_VIPPresentLevel");
		LbVipNextLevel = GetControl<UILabel>("La_VIPNextLevel");
		LbVipExpNow = GetControl<UILabel>("La_VIPExp1");
		LbVipExpMax = GetControl<UILabel>("La_VIPExp2");
		LbRemainExp = GetControl<UILabel>("La_RemainExp");
		BtExpPurchase = GetControl<UITextButton>("BT_EXPPurchase");
        PbVipExp = GetControl<UISlider>("PB_VIPExp");
        NlVipLevel = GetControl<BindScrollView>("nlb_VIPLevel");
        // Each list is initialised with the form's depth and the GUI layer before OnChange is
        // hooked; OnChange fills each row from its data object.
        NlVipLevel.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        NlVipLevel.OnChange += SetNlVipLevelItem;
        NlVipBuff = GetControl<BindScrollView>("nlb_VIPBuff");
        // The benefit list scrolls sideways and allows row selection, unlike the level list.
        NlVipBuff.isEnableSelect = true;
        NlVipBuff.scrollDirection = UIScrollView.Movement.Horizontal;
        NlVipBuff.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        NlVipBuff.OnChange += SetNlVipBuffItem;
        BtBg = GetControl<UITextButton>("BT_BG");
        // BtBg stays hidden until a child popup opens; it then acts as a full-area catcher whose
        // click closes those popups (OnClickBg).
        BtBg.gameObject.SetActive(false);

		BtClose.Click = OnClickClose;
		BtVipOn.Click = OnClickBuffActive;
		BtExpPurchase.Click = OnClickBuyExp;
        BtBg.Click = OnClickBg;

        // 초기 Day Reward
		int nMaxRewardDay = NrTSingleton<NrTableVipInfo>.Instance.GetMaxDailyDay();
		// The code below assumes at least one reward day, since slot nMaxRewardDay-1 is used
		// directly.
		DT_Line = new UISprite[nMaxRewardDay];
		La_RewardDay = new UILabel[nMaxRewardDay];
		La_RewardExp = new UILabel[nMaxRewardDay];

		// Every reward label starts hidden; InitVipDailyInfo later reveals today's slot.
		for (int i = 0; i < nMaxRewardDay; ++i) 
		{
			DT_Line[i] = GetControl<UISprite>("DT_Line" + (i+1));
			La_RewardDay[i] = GetControl<UILabel>("La_RewardDay" + (i+1));
			La_RewardDay[i].gameObject.SetActive(false);
			La_RewardExp[i] = GetControl<UILabel>("La_RewardExp" + (i+1));
			La_RewardExp[i].gameObject.SetActive(false);
		}

		// The last day's labels stay visible as the goal marker; with 7 days, slot 6 (the controls
		// ending in 7) shows the maximum day and maximum daily exp.
		La_RewardDay[nMaxRewardDay-1].gameObject.SetActive(true);
		La_RewardExp[nMaxRewardDay-1].gameObject.SetActive(true);

		string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1108");
		// ReplaceParam fills the "num" placeholder of the interface text with the formatted
		// maximum daily exp.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", Plugin_Common.Number_Format(NrTSingleton<NrTableVipInfo>.Instance.GetMaxDailyExp()));
		La_RewardExp[nMaxRewardDay-1].text = strText;

		strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1109");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", nMaxRewardDay);
		La_RewardDay[nMaxRewardDay-1].text = strText;

        PB_DailyVIPExp = GetControl<UISlider>("PB_DailyVIPExp");

        // The background texture is loaded once, at component setup.
        SetBackGround();
	}

    public override void OnInitData()
    {
        // RefreshData runs first; InitVipDailyInfo only touches the daily widgets, so the two are
        // independent apart from this call order.
        RefreshData();
        InitVipDailyInfo();
    }

    public override void OnShow()
    {
        // Keeps both scroll lists at the container's depth each time the form is shown.
        NlVipLevel.depth = container.depth;
        NlVipBuff.depth = container.depth;

		// Plays the opening sound through the audio manager's download callback.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }
    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }
    
    public override void OnClose()
    {
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    public override void OnRefresh()
    {
    }

	/// <summary>
	/// On a failed load the DT_PubBG texture is left as it was and only a warning is logged.
	/// </summary>
	void SetBackGround()
	{
		string strPath = "Texture/Territory/";
		Texture2D tex = ResourceCache.LoadFromResources(strPath + "territory_general_bg") as Texture2D;
		
		UITexture bg = GetControl<UITexture>("DT_PubBG");
		if(tex != null)
		{
			bg.mainTexture = tex;
		}
		else
		{
			Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

    // VIP Daily 보상 프로그래스바 Value 설정 function
    void InitVipDailyInfo()
    {
        //레벨에 따른 오늘 받은 Exp 가지고 오기
        todayDailyVip = NrTSingleton<UserData>.Instance.Vip.GetDaily();

        // Max Daily
		int nCount = NrTSingleton<NrTableVipInfo>.Instance.GetMaxDailyDay();

        // Converts the 1-based day count to an array slot; with 7 days and a count of 9, the slot
        // clamps to 6 and the shown day to 7. A count below 1 would give a negative slot, so the
        // code relies on it being at least 1.
        int nDailyIdx = todayDailyVip - 1;
        if (nDailyIdx >= nCount)
        {
            nDailyIdx = nCount - 1;
            todayDailyVip = nCount;
        }

		// On the last day this slot is the same one set up in OnInitComponent, so its labels are
		// overwritten with today's values.
		DT_Line[nDailyIdx].gameObject.SetActive(true);

        // VIP 경험치 목록 Sprite 및 문구 세팅
		La_RewardDay[nDailyIdx].gameObject.SetActive(true);
		La_RewardExp[nDailyIdx].gameObject.SetActive(true);

		// The exp granted for today's day number is used both in the label and as the bar's
		// numerator.
		long daliyExp = NrTSingleton<NrTableVipInfo>.Instance.GetDailyExp(todayDailyVip);
		string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1108");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", daliyExp);
		La_RewardExp[nDailyIdx].text = strText;

		strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1109");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", todayDailyVip);
		La_RewardDay[nDailyIdx].text = strText;

		// daily VIPExp PB -value
		long needExp = NrTSingleton<NrTableVipInfo>.Instance.GetMaxDailyExp();
		// Float ratio, e.g. 300 daily exp against a 1000 maximum gives 0.3.
		PB_DailyVIPExp.value = ((float)daliyExp / (float)needExp);
    }

    //==================================================================================================
    // DLG_Vip RefreshData
    public void RefreshData()
    {
        // While a tween on root is still running, a second call returns at once, so tweens never
        // overlap; the tween's own completion callback reaches this check only after it has
        // finished.
        if (LeanTween.isTweening(root.gameObject))
        {
            return;
        }

        // The level list and buff box built below mark the player's current VIP level.
        m_nowLevel = NrTSingleton<UserData>.Instance.Vip.GetLevel();
        // InitVipData draws the static labels from the before values, the point where the
        // animation starts.
        InitVipData();
        SetListBoxLevel();

        // An open item dialog has its list rebuilt so it matches the refreshed VIP state.
        DLG_CustomUserItem item = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
        if (item != null)
        {
            item.SetListBoxItem();
        }

        long nowVipExp = NrTSingleton<UserData>.Instance.Vip.GetExp();
        long beVipExp = NrTSingleton<UserData>.Instance.Vip.GetBeforeExp();
        int beLevel = NrTSingleton<UserData>.Instance.Vip.GetBeforeLevel();

        // nextExpAll is the experience span of the next level and serves as the bar maximum and
        // tween endpoint on level-up.
        long nextExpAll = NrTSingleton<NrTableVipInfo>.Instance.GetNeedNextExp(beLevel + 1);

        bool nextLevel = false;
        // beExpP is progress inside the before level, where the tween starts.
        long beExpP = beVipExp - NrTSingleton<NrTableVipInfo>.Instance.GetNeedExp(beLevel);
        long nowExpP = 0;

        // At or above the maximum level both labels show the same figure, the bar is full, the
        // next-level label is cleared and no tween runs.
        if (beLevel >= NrTSingleton<NrTableVipInfo>.Instance.GetMaxLevel())
        {
            // 최고 레벨
            // 같게 만들어 주자
            LbVipExpMax.text = LbVipExpNow.text = Plugin_Common.Number_Format(NrTSingleton<NrTableVipInfo>.Instance.GetNeedNextExp(beLevel));
            PbVipExp.value = 1.0f;
            LbVipNextLevel.text = string.Empty;
            return;
        }

        // Example: before level 3, need(3)=1000, need(4)=1500, span 500, before exp 1200 so beExpP
        // is 200. With current exp 1400 the tween ends at 400; with 1800 it is a level-up leg
        // ending at 500.
        if (nowVipExp >= NrTSingleton<NrTableVipInfo>.Instance.GetNeedExp(beLevel + 1))
        {
            nextLevel = true;
            nowExpP = nextExpAll;
        }
        else
        {
            nowExpP = nowVipExp - NrTSingleton<NrTableVipInfo>.Instance.GetNeedExp(beLevel);
        }

        // A tween only runs when experience has grown; otherwise the labels from InitVipData stay
        // as drawn.
        if (nowVipExp > beVipExp)
        {
            // Process 시간 설정
            float expDelay = 0.5f;
            // Duration scales with the unfilled share of the bar: in the example above,
            // (1-200/500)*0.6 = 0.36 s, or 0.3 s on a level-up leg; 0.5 s is used when the span is
            // not positive.
            if (nextExpAll > 0)
            {
                if (!nextLevel)
                {
					expDelay = (1 - (float)beExpP / (float)nextExpAll) * 0.6f;
                }
                else
                {
					expDelay = (1 - (float)beExpP / (float)nextExpAll) * 0.5f;
                }
            }

            // VIP 경험치 최대치 변수 설정
            expChangeValue = nextExpAll;

			// Tweens the value from beExpP to nowExpP, passing each step to ExpChange.
			LTDescr desType = LeanTween.value(root.gameObject, ExpChange, beExpP, nowExpP, expDelay);
            // Completion calls RefreshData again, which reads the before values anew and plays any
            // further leg.
            desType.onComplete = RefreshData;

            // Level-up legs run linearly; the final leg eases out.
            if (nextLevel)
                desType.setEase(LeanTweenType.linear);
            else
                desType.setEase(LeanTweenType.easeOutQuad);

            // The before exp advances by the animated amount: 1200 + 200 = 1400 in the example, or
            // 1200 + 300 = 1500 on a level-up leg, which equals need(4).
            long addToday = beVipExp + (nowExpP - beExpP);
            NrTSingleton<UserData>.Instance.Vip.SetBeforeExp(addToday);
        }
    }

    /// <summary>
    /// Writes the tweened value to the label and the bar; e.g. 400 against a span of 500 fills the
    /// bar to 0.8.
    /// </summary>
    void ExpChange(float now)
    {
        LbVipExpNow.text = Plugin_Common.Number_Format((long)now);

        // A zero span gives a full bar instead of dividing by zero.
        if (expChangeValue == 0)
        {
            PbVipExp.value = 1;
        }
        else
        {
            PbVipExp.value = ((now / expChangeValue));
        }
    }

    /// <summary>
    /// Closes this form together with its item dialog and tooltip and hides the click-catcher.
    /// </summary>
    void OnClickClose(UITextButton obj)
    {
        Close();

        DLG_CustomUserItem item = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
        if (item != null)
        {
            item.Close();
        }

        DLG_VipToolTip tip = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_VipToolTip>(G_ID.DLG_VIPToolTip);
        if (tip != null)
        {
            tip.Close();
        }
        BtBg.gameObject.SetActive(false);

        // Setting before exp to the current exp means the next open draws the bar at rest without
        // replaying the animation.
        NrTSingleton<UserData>.Instance.Vip.SetBeforeExp(NrTSingleton<UserData>.Instance.Vip.GetExp());
        TsLog.Log("OnClickClose");
    }

    /// <summary>
    /// Closes only the popups: the item dialog through its close animation, the tooltip directly;
    /// this form stays open.
    /// </summary>
    void OnClickBg(UITextButton obj)
    {
        DLG_CustomUserItem item = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
        if (item != null)
        {
            item.CloseAnimation();
        }

        DLG_VipToolTip tip = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_VipToolTip>(G_ID.DLG_VIPToolTip);
        if (tip != null)
        {
            tip.Close();
        }

        BtBg.gameObject.SetActive(false);
        TsLog.Log("OnClickBg");
    }
    
    /// <summary>
    /// Every figure here comes from the before level and before exp, matching the start of the
    /// tween.
    /// </summary>
    void InitVipData()
    {
        string strText = string.Empty;

		int beLevel = NrTSingleton<UserData>.Instance.Vip.GetBeforeLevel();

        strText = NrTSingleton<TableText>.Instance.GetTextByInterface("803");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", beLevel);
        // LbLevel gets the bare number, while LbVipPresentLevel gets the formatted text.
        LbLevel.text = NrTSingleton<UserData>.Instance.Vip.GetBeforeLevel().ToString();

        LbVipPresentLevel.text = strText;

        strText = NrTSingleton<TableText>.Instance.GetTextByInterface("803");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", beLevel + 1);

		LbVipNextLevel.text = strText;

		// Progress within the before level: before exp minus the threshold of that level.
		long nowExp = NrTSingleton<UserData>.Instance.Vip.GetBeforeExp() - NrTSingleton<NrTableVipInfo>.Instance.GetNeedExp(beLevel);
        long nextExpAll = NrTSingleton<NrTableVipInfo>.Instance.GetNeedNextExp(beLevel + 1);
		// Clamped at 0 so the remaining-exp label never shows a negative value once progress
		// passes the span.
		long remainExp = nextExpAll - nowExp;
		if (remainExp < 0)
			remainExp = 0;

		strText = NrTSingleton<TableText>.Instance.GetTextByInterface("805");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", remainExp);
		LbRemainExp.text = strText;

        LbVipExpNow.text = Plugin_Common.Number_Format(nowExp);
        LbVipExpMax.text = Plugin_Common.Number_Format(nextExpAll);

		// Static bar ratio before any tween, e.g. 200 of 500 gives 0.4.
		PbVipExp.value = (float)nowExp / (float)nextExpAll;
	}

    /// <summary>
    /// @brief : 레벨 목록을 초기화한다.
    /// </summary>
    void SetListBoxLevel()
    {
        // Each exp-list index whose row has a nonzero level is added; the index itself is the row
        // data and is shown as the level, and SetBuffBox matches scroll row idx-1 with level idx.
        List<NrDataVipExp> expMaster = NrTSingleton<NrTableVipInfo>.Instance.GetExpList();
        NlVipLevel.Clear();

        for (int i = 0; i < expMaster.Count; i++)
        {
            if (expMaster[i].level == 0)
            {
                continue;
            }
            NlVipLevel.AddItem(i);
        }

        NlVipLevel.Repostiion();
        // Opens on the benefits of the current level, with its row marked.
        SetBuffBox(m_nowLevel);
    }
    /// <summary>
    /// Rebuilds the benefit list for one level, ordered by vipSort from high to low.
    /// </summary>
    void SetListBoxBuff(int targetLevel)
    {
        List<NrDataVipDetail> vipExp = NrTSingleton<NrTableVipInfo>.Instance.GetVipInfo(targetLevel);

        // Sort
        vipExp.Sort(delegate(NrDataVipDetail info1, NrDataVipDetail info2)
        {
            // info2 minus info1 puts larger vipSort first, e.g. 5 ahead of 3.
            return info2.vipSort - info1.vipSort;
        });

        NlVipBuff.Clear();

        for (int i = 0; i < vipExp.Count; i++)
        {
            NrDataVipDetail item = vipExp[i];
            NlVipBuff.AddItem(item);
        }
        NlVipBuff.Repostiion();
    }
    /// <summary>
    /// Opens the item dialog filtered to PREMIUM_AUTOMATIC_REPULSE items, hands it CheckItemUse as
    /// the use gate and shows the click-catcher.
    /// </summary>
    void OnClickBuffActive(UITextButton obj)
    {
        DLG_CustomUserItem item = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
        if (item != null)
        {
            item.SetItemListByFuncId(Plugin_Item.E_SUPPLY_FUNCTION.PREMIUM_AUTOMATIC_REPULSE);
            item.CheckItemUse = CheckItemUse;
            item.Show();
            BtBg.gameObject.SetActive(true);
			// Fires the button-click event condition for this form and button name.
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.VIP_DLG, "BT_VIPOn", null);
        }
    }

    /// <summary>
    /// Fills one benefit row: the NEW mark, the icon, the name, the effect text and the click
    /// handler.
    /// </summary>
    void SetNlVipBuffItem(LoopBaseItem _item, object _data)
    {
        NrDataVipDetail iteminfo = (NrDataVipDetail)_data;

        UISprite DT_VIPNew = _item.Get<UISprite>("DT_VIPNew");
        int lvl = iteminfo.vipLevel;

        string strText = string.Empty;

        // NEW is shown when the level below has no entry with the same funcId, meaning the benefit
        // first appears at this level.
        NrDataVipDetail vipfuncinfo = NrTSingleton<NrTableVipInfo>.Instance.GetVipFuncInfo(lvl - 1, iteminfo.funcId);
        if (vipfuncinfo == null)
        {
            DT_VIPNew.gameObject.SetActive(true);
        }
        else
        {
            DT_VIPNew.gameObject.SetActive(false);
        }


        UISprite DT_VIPicon = _item.Get<UISprite>("DT_VIPIcon2");
        DT_VIPicon.spriteName =iteminfo.iconPath;
        DT_VIPicon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_VIPicon.spriteName);

        // Benefits of levels above the player's current level are drawn grey.
        if (lvl > NrTSingleton<UserData>.Instance.Vip.GetLevel())
        {
            DT_VIPicon.color = Color.gray;
        }
        else
        {
            DT_VIPicon.color = Color.white;
        }

        strText = NrTSingleton<TableText>.Instance.GetText(iteminfo.langType, iteminfo.langIdx.ToString());
        _item.Get<UILabel>("La_BuffName").text = strText;

        // vipParam[0] is the base value; for funcId 2 the Repulse_Time constant is multiplied by
        // 60 and added, which lines up with the time branch below dividing by 60.
        int buffUpValue = iteminfo.vipParam[0];
        if (iteminfo.funcId == 2)   // 자동 격퇴 시간 추가하기.
        {
            buffUpValue += COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.Repulse_Time) * 60;
        }

        UILabel LbBuffEffect = _item.Get<UILabel>("La_BuffEffect");

        // vipParam[1] picks the format: 0 uses text 809 with the value over 100 (250 shows as
        // 2.5), 1 uses text 810 with the raw value, anything else uses text 185 with value/60 as
        // "min" (1800 shows 30).
        if (iteminfo.vipParam[1] == 0)
        {
            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("809");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", buffUpValue / 100f);
            LbBuffEffect.text = strText;
        }
        else if (iteminfo.vipParam[1] == 1)
        {
            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("810");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", buffUpValue);
            LbBuffEffect.text = strText;
        }
        // 자동 격퇴 시간
        else
        {
            strText = NrTSingleton<TableText>.Instance.GetTextByInterface("185");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "min", buffUpValue / 60);
            LbBuffEffect.text = strText;
        }

        // Click Event
        _item.clickData = iteminfo;
        // Clicking the row opens the tooltip for the benefit stored in clickData.
        _item.Click = OnClickVipText;
    }

    /// <summary>
    /// The level goes into the button's data so OnClickVipLevel can read it back; levels reached
    /// get one background sprite, others another.
    /// </summary>
    void SetNlVipLevelItem(LoopBaseItem _item, object _data)
    {
        int level = (int)_data;

        string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("803");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "num", level);

        UITextButton BtVipLevel = _item.Get<UITextButton>("BT_VIPLevel");
        BtVipLevel.data = level;
        BtVipLevel.Click = OnClickVipLevel;
        BtVipLevel.Init_Label(strText, 0);

        if (m_nowLevel >= level)
        {
            // 해당 혜택을 받을 수 있으면 Sprite 변경
            BtVipLevel.Init_BgSprite("Win_B_common06");
        }
        else
        {
            BtVipLevel.Init_BgSprite("Win_B_common04");
        }

        UISprite DtSelect = _item.Get<UISprite>("DT_VIPSelect");
        UISprite DtArrow = _item.Get<UISprite>("DT_Arrow");

        // Only the current level's row gets the select and arrow marks here; SetBuffBox moves them
        // when another level is picked.
        if (m_nowLevel == level)
        {
            DtSelect.gameObject.SetActive(true);
            DtArrow.gameObject.SetActive(true);
        }
        else
        {
            DtSelect.gameObject.SetActive(false);
            DtArrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// @brief : OnClick Buy 경험치 아이템 목록 표시
    /// </summary>
    /// <param name="obj"></param>
    void OnClickBuyExp(UITextButton obj)
    {
        // Offers STAMINA-function items; CheckItemUse refuses them once VIP exp reaches the
        // maximum.
        DLG_CustomUserItem item = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM);
        if (item != null)
        {
            item.SetItemListByFuncId(Plugin_Item.E_SUPPLY_FUNCTION.STAMINA);
            item.CheckItemUse = CheckItemUse;
            item.Show();
            BtBg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// @brief : 선택한 레벨의 혜택 목록으로 변경.
    /// </summary>
    /// <param name="obj"></param>
    void OnClickVipLevel(UITextButton obj)
    {
        // Reads back the level stored in the button's data by SetNlVipLevelItem.
        int level = (int)obj.data;
        SetBuffBox(level);

		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
    }

    /// <summary>
    /// @brief : 선택한 레벨의 혜택 목록을 보여준다.
    /// @param : idx = VIP 레벨 (1 미만이면 1).
    /// </summary>
    public void SetBuffBox(int idx)
    {
        // Levels below 1 are shown as level 1, e.g. a player at level 0 sees level 1 benefits.
        idx = (idx < 1) ? 1: idx;

        // Button SetSprite
        for (int i = 0; i < NlVipLevel.loopManager.itemScripts.Count; i++)
        {
            // Only row scripts currently held by the loop manager are visited; row index idx-1
            // gets the marks, e.g. level 3 marks row 2.
            LoopBaseItem item = NlVipLevel.loopManager.itemScripts[i];
            UISprite DtSelect = item.Get<UISprite>("DT_VIPSelect");
            UISprite DtArrow = item.Get<UISprite>("DT_Arrow");

            // 현재 설정 VIP레벨 일 경우 버튼 스프라이트 변경
            if (item.index == idx-1)
            {
                DtSelect.gameObject.SetActive(true);
                DtArrow.gameObject.SetActive(true);
            }
            else
            {
                DtSelect.gameObject.SetActive(false);
                DtArrow.gameObject.SetActive(false);
            }
        }

        // 실질적으로 혜택목록 보여주기
        SetListBoxBuff(idx);
    }


    /// <summary>
    /// Throttled to one pass per UPDATE_INTERVAL; shows the remaining buff time while it lies in
    /// the future, otherwise the idle text once.
    /// </summary>
    public void Update()
    {
        if (lastUpdateCheck > Time.time)
        {
            return;
        }
        lastUpdateCheck = Time.time + UPDATE_INTERVAL;

        // 업데이트.
        if (NrTSingleton<UserData>.Instance.Vip.GetBuffTime() > Plugin_Common.GetCurTime())
        {
            // VIP바프 시간
            long lSecond = NrTSingleton<UserData>.Instance.Vip.GetBuffTime() - Plugin_Common.GetCurTime();
            // Remaining seconds are formatted as a running time on the button.
            BtVipOn.text = Plugin_Common.CustomConvertTime_Ing(lSecond);
            checkVipOnText = false;
        }
        else
        {
            // The idle text is written once per expiry, not every tick.
            if (!checkVipOnText)
            {
                string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("804");
                BtVipOn.text = strText;
                checkVipOnText = true;
            }
        }
    }

    /// <summary>
    /// @brief : 아이템 사용 가능 여부 확인.
    /// @param : kind = 아이템 번호.
    /// </summary>
    bool CheckItemUse(long kind)
    {
        // An unknown item kind is refused without a message.
        Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value(kind);
        if (info == null)
        {
            return false;
        }

        // Exp items are refused, with a notice, once VIP exp is at or above the table maximum;
        // every other known item is allowed.
        if (info.m_byFunctions == (int)Plugin_Item.E_SUPPLY_FUNCTION.STAMINA
            && NrTSingleton<UserData>.Instance.Vip.GetExp() >= NrTSingleton<NrTableVipInfo>.Instance.GetNeedMaxExp())
        {
            // Vip경험치가 MAX값 이상이라면
            // 경험치 획득 막기.
            DLG_Notify_Message_mobile.SetNotifyMsg(NrTSingleton<TableText>.Instance.GetTextByNotify("814"));
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only rows whose clickData is an NrDataVipDetail open the tooltip, which also shows the
    /// click-catcher.
    /// </summary>
    void OnClickVipText(LoopBaseItem obj)
    {
        NrDataVipDetail iteminfo = obj.clickData as NrDataVipDetail;
        if (iteminfo != null)
        {
            DLG_VipToolTip tip = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_VipToolTip>(G_ID.DLG_VIPToolTip);
            if (tip != null)
            {
                tip.SetData(iteminfo);
                BtBg.gameObject.SetActive(true);
            }
        }
    }
}

/// <summary>
/// Tooltip form for one VIP benefit: it shows the icon, name and explanation passed to SetData and
/// closes when its background is clicked.
/// </summary>
public class DLG_VipToolTip : Form
{
    UILabel La_VIPName;
    UISprite DT_VIPicon;
    UILabel La_VIPText;

    public DLG_VipToolTip() : base()
    {
    }

    //===================================================================================================
    public override void OnInitComponent()
    {
        TsLog.Log("DLG_VipToolTip SetComponent");

        La_VIPName = GetControl<UILabel>("La_VIPName");
        DT_VIPicon = GetControl<UISprite>("DT_VIPicon");
        La_VIPText = GetControl<UILabel>("La_VIPText");

        // The background sprite gets a collider and a UIButton so a click anywhere on it closes
        // the tooltip.
        UISprite btn = GetControl<UISprite>("DT_Skilltooltip_BG");
        NGUITools.AddWidgetCollider(btn.gameObject);
        UIButton tbtn = btn.gameObject.AddComponent<UIButton>();
        tbtn.tweenTarget = btn.gameObject;
        tbtn.onClick.Add(new EventDelegate(() =>
        {
            Close();

        }));
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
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
    /// The atlas is looked up from the sprite name, so spriteName is set first.
    /// </summary>
    public void SetData(NrDataVipDetail info)
    {
        DT_VIPicon.spriteName = info.iconPath;
        DT_VIPicon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_VIPicon.spriteName); 
        La_VIPName.text = NrTSingleton<TableText>.Instance.GetText(info.langType, info.langIdx.ToString());
        La_VIPText.text = NrTSingleton<TableText>.Instance.GetText(info.langTypeExplain, info.langIdxExplain.ToString());
    }
}
