/*
 * Drives the card-reward result dialog for story-mode sweep runs, reusing the base result dialog's
 * card layout and state. ResetForSweep rewinds that shared card state before each round.
 * RewardRequest and OnClickRewardAllSelect send single-card or reward-all requests to the game
 * server, and each sets a busy flag that this class never clears. Closing or stopping goes through
 * OnResultEnd to the story-mode main dialog's sweep object, with stopping also closing this
 * dialog.
 */
using UnityEngine;
using GameMessage;
using PROTOCOL;
using PROTOCOL.GAME;

public class StoryModeBattleResultDlg_Sweep : StoryModeBattleResultDlg
{
    StoryModeBattleResultDlg.E_REWARD_TYPE m_eDlgType;

    UITextButton BT_Stop;

    /// <summary>
    /// Set once a single-card reward request is sent; while true, RewardRequest returns at once, so
    /// a second card cannot be requested.
    /// </summary>
    public bool isBusyOnClickReward = false;

    /// <summary>
    /// Set once a reward-all request is sent; while true, OnClickRewardAllSelect only logs and
    /// returns.
    /// </summary>
    public bool isBusyOnClickRewardAll = false;

    public override void OnInitComponent()
    {
        base.OnInitComponent();

        // The stop handler is attached only when the dialog layout contains this button.
        BT_Stop = base.GetControl<UITextButton>("Button_Sweep_Close");
        if (BT_Stop != null)
        {
            BT_Stop.Click = OnClickStop;
        }
    }

    public override void OnInitData()
    {
        NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (charInfo == null)
        {
            return;
        }

        // Kept for later reward-count checks; either early return leaves the reward count
        // unchanged.
        userStoryModeInfo = charInfo.GetUserStoryModeInfo();
        if (userStoryModeInfo == null)
        {
            return;
        }

        // 상태 초기화
        userStoryModeInfo.CurrentRewardCount = 0;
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

        return;
    }
    public override void OnRefresh()
    {

    }

    public void SetRemainCount(short remainCount)
    {
        string intervalString = NrTSingleton<TableText>.Instance.GetText("Interface", "2519");
        // Fills the "Num" placeholder in the table text with remainCount before it is shown.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref intervalString, new object[] { intervalString, "Num", remainCount });

        if (LB_TimeSec != null)
        {
            LB_TimeSec.text = intervalString;
        }
    }

    public void ResetForSweep()
    {
        // Rewinds the card animation so the next round starts again at card entry.
        enterCardIndex = 0;
        exitCardIndex = 0;
        userStoryModeInfo.CurrentRewardCount = 0;
        // -1 means no card chosen; OnClickRewardAllSelect only proceeds while this is below 0.
        selectedCardIndex = -1;
        showState = eShowCardState.ENTER_CARD;
        directionState = eDirectionState.SHOW_CARDS;
        if (BT_ShuffleStart != null) {
            BT_ShuffleStart.gameObject.SetActive(true);
        }
        if (BT_AllReward != null)
        {
            BT_AllReward.gameObject.SetActive(true);
        }
        if (DT_AR_GoldBar != null)
        {
            DT_AR_GoldBar.gameObject.SetActive(true);
        }
        if (LB_AR_Cost != null)
        {
            LB_AR_Cost.gameObject.SetActive(true);
        }
        if (LB_AR_Title != null)
        {
            LB_AR_Title.gameObject.SetActive(true);
        }

        SetShowLayer((int)E_SHOW_LAYER.SHUFFLE_WAIT, false);
        SetShowLayer((int)E_SHOW_LAYER.REWARD_SELECTED, false);
        SetShowLayer((int)E_SHOW_LAYER.WIN, false);
        SetShowLayer((int)E_SHOW_LAYER.EMERGENCY, false);
        SetShowLayer((int)E_SHOW_LAYER.EMERGENCY_WIN, false);

        // Each card gets its select button re-enabled and rewired, and its confirm mark cleared.
        for (int i = 0; i < rewardCards.Length; ++i)
        {
            SetCardCostVisible(i, false);
            rewardCards[i].BT_Select.isEnabled = true;
            rewardCards[i].BT_Select.Click = OnClickRewardSelect;
            
            rewardCards[i].confirm = false;

            Vector3 tempPos = rewardCards[i].rootOrigPosition;
            tempPos.x = root.gameObject.transform.position.x - rewardCards[i].DT_Card.localSize.x * 2;
            tempPos.y -= rewardCards[i].DT_Card.localSize.y;
            UIControlSpin cardSpin = rewardCards[i].DT_Card.gameObject.GetComponent<UIControlSpin>();
            // A card left face-down by the previous round's spin is turned back to its front.
            if (cardSpin != null) cardSpin.ResetToFront();
        }

        RefreshGoldCost();
        InitRemainTime(false);
    }

    protected override void ShowWinNextButtons()
    {
        // The sweep shows the emergency-win layout in place of the normal win layout.
        SetShowLayer((int)E_SHOW_LAYER.WIN, false);
        SetShowLayer((int)E_SHOW_LAYER.EMERGENCY_WIN, true);

        if (BT_Close != null)
        {
            // The retry button is dereferenced without a null check, so this branch assumes it
            // exists whenever the close button does.
            SetShowLayer((int)E_SHOW_LAYER.REWARD_SELECTED, true);
            BT_Retry.gameObject.SetActive(false);
            BT_Close.gameObject.SetActive(true);
        }
    }

    protected override void SetClearTime(short clearTime)
    {

    }

    public override void OnClickClose(UITextButton obj)
    {
        // A normal close reports the end without forcing the sweep to stop.
        OnResultEnd(false);
    }

    void OnResultEnd(bool forceStop)
    {
        StoryModeDlg mode_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main, string.Empty);
        if(mode_dlg != null)
        {
            // The sweep object on the main story-mode dialog decides what follows; nothing happens
            // if that dialog is not found.
            mode_dlg.sweep.CallOnMenualResultEnd(forceStop);
        }
    }
    protected override void RewardRequest(MsgBoxUI a_cthis, object a_oObject)
    {
        if (isBusyOnClickReward) {
            return;
        }
        int myCardIndex = 0;
        try
        {
            // The message-box argument must be a boxed int card index; anything else is logged and
            // the request dropped.
            myCardIndex = (int)a_oObject;
        }
        catch (System.Exception e)
        {
            TsLog.LogError("unexpected param: " + e);
            return;
        }

        // Disabling the chosen card keeps it from being selected again while the request is
        // pending.
        rewardCards[myCardIndex].BT_Select.isEnabled = false;
        selectedCardIndex = myCardIndex;
        GS_CHAR_STORYMODE_SWEEP_A_REWARD_REQ req = new GS_CHAR_STORYMODE_SWEEP_A_REWARD_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_A_REWARD_REQ, req);

        // 최초 보상이 끝났는지 체크
        if (userStoryModeInfo.CurrentRewardCount >= 2)
        {
            // With a reward count of 2 or more, the first-reward preference is stored as 1.
            PlayerPrefs.SetInt(FIRST_REWARD_PREF_KEY, 1);
        }

        // Click Sound
        MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_3" });

        // 보드 새로 내려오는 시간까지 소탕 대기
        clockWork = false;

        // Reports the click, with the card index, to the event-condition handler under the sweep
        // dialog's id.
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORY_MODE_DLG_SWEEP, "Button_Reward_Select", myCardIndex);
        isBusyOnClickReward = true;
    }

    public override void OnClickRewardAllSelect(UITextButton obj)
    {
        // Reward-all is accepted only while waiting for the shuffle, before any single card is
        // chosen, and when no request is pending.
        if ((isBusyOnClickRewardAll == true) || (directionState != eDirectionState.SHUFFLE_WAIT) || (selectedCardIndex >= 0))
        {
            TsLog.Log("아직 처리가 완료되지 않았습니다");
            return;
        }

        int nCostJewel = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.STORY_ALLREWARD_KINGJUM);
        // If the jewel count is below the reward-all cost constant, an important system message is
        // shown and nothing is sent.
        if (Common_Item.GetItemNum((long)GrobalDefine.ITEM_UNIQUENUMBER.ITEM_UNIQUENUMBER_JEWEL) < nCostJewel)
        {
            string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("849");
            Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            return;
        }

        GS_CHAR_STORYMODE_SWEEP_REWARDALL_REQ req = new GS_CHAR_STORYMODE_SWEEP_REWARDALL_REQ();

        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_REWARDALL_REQ, req);

        clockWork = false;
        isBusyOnClickRewardAll = true;
        MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "BATTLE", "CARD_4" });
    }

    public void OnClickStop(UITextButton obj)
    {
        // Reports a forced stop first, then closes this dialog.
        OnResultEnd(true);

        Close();
    }
}
