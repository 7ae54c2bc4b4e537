/*
 * Shows the all-clear reward of a challenge group. The form looks up its widgets and loads the
 * player's challenge info. SetChallengeGroup then calls RefreshState, which picks the claim or
 * close button and fills the reward slots from the group's complete-reward table entry. The claim
 * button carries the group in its data, and OnClickAllClearReward reads it back to send the reward
 * request; a busy flag then makes further clicks return early. RefreshState reads
 * userChalengeInfo, so OnInitData must load it before a group is set.
 */
using UnityEngine;
using System.Collections;
using Teldetec.Memory;
using System.Collections.Generic;

public class Challenge_CompleteDLG : Form
{
    /// <summary>
    /// Group that RefreshState uses; it stays ONEDAY until SetChallengeGroup changes it.
    /// </summary>
    private ChallengeManager.GROUP group = ChallengeManager.GROUP.ONEDAY;
	/// <summary>
	/// Set by RefreshState; subclasses read it after calling base.RefreshState to style the claim
	/// button.
	/// </summary>
	protected bool IsAllClearRewardCondition = false;

    protected UserChallengeInfo userChalengeInfo;

    protected UITextButton BT_ACReward;
    private UITextButton BT_ACClose;

    /// <summary>
    /// The three arrays are parallel: index i holds the icon, background and name of reward slot i,
    /// looked up in OnInitComponent.
    /// </summary>
    private Item_Slot[] IT_ACRewardIcon = new Item_Slot[ChallengeCompleteTable.REWARD_NUM];
    private UISprite[] DT_ACRewardBG = new UISprite[ChallengeCompleteTable.REWARD_NUM];
    private UILabel[] LB_ACRewardName = new UILabel[ChallengeCompleteTable.REWARD_NUM];

    /// <summary>
    /// Set once a claim request has been made; while it is true, OnClickAllClearReward returns at
    /// once.
    /// </summary>
    public bool isBusyOnClickAllClearReward = false;

    public override void OnInitComponent()
    {
        BT_ACReward = GetControl<UITextButton>("Button_ACReward");
        BT_ACClose = GetControl<UITextButton>("Button_ACClose");

        // Each control name is the prefix plus a 1-based index, e.g. "ItemTexture_ACRewardIcn_1"
        // for slot 0.
        SetArrayComponent<Item_Slot>(IT_ACRewardIcon, "ItemTexture_ACRewardIcn_");
        SetArrayComponent<UISprite>(DT_ACRewardBG, "DT_ACRItemSlot_BG0");
        SetArrayComponent<UILabel>(LB_ACRewardName, "Label_ACRewardName_");
    }

    public override void OnInitData()
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null) return;
        userChalengeInfo = myCharInfo.GetUserChallengeInfo();
    }

    public override void OnShow()
    {
        // Closes the form when OnInitData found no character or no challenge info.
        if (userChalengeInfo == null) Close();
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

    public void SetChallengeGroup(ChallengeManager.GROUP _group)
    {
        group = _group;
        RefreshState();
    }

    /// <summary>
    /// Fills entry i from the control named prefix + (i + 1); an empty prefix leaves the array as
    /// it was.
    /// </summary>
    private void SetArrayComponent<T>(IList<T> items, string parserPreFormat)
    {
        if (string.IsNullOrEmpty(parserPreFormat)) return;

        for (int i = 0; i < items.Count; ++i)
        {
            string indexWidgetName = string.Format("{0}{1}", parserPreFormat, i + 1);
            items[i] = GetControl<T>(indexWidgetName);
        }
    }

    protected virtual void RefreshState()
    {
        // This result decides which of the two buttons is shown below.
        IsAllClearRewardCondition = userChalengeInfo.CanGetChallengeCompleteReward(group);

        if (BT_ACReward != null && BT_ACClose != null)
        {
            if (IsAllClearRewardCondition)
            {
                BT_ACReward.gameObject.SetActive(true);
                BT_ACReward.Click = OnClickAllClearReward;
                // Stored so that OnClickAllClearReward can recover the group from the clicked
                // button.
                BT_ACReward.data = group;
                BT_ACClose.gameObject.SetActive(false);
            }
            else
            {
                BT_ACClose.gameObject.SetActive(true);
                BT_ACClose.Click = OnClickACRClose;
                BT_ACReward.gameObject.SetActive(false);
            }
        }

        // RewardInfo
        int rewardIndex = userChalengeInfo.GetCompleteAchieveRewadIndex(group);
        ChallengeCompleteTable.RewardInfo rewardInfo = NrTSingleton<ChallengeManager>.Instance.GetCompleteRewardInfo(group, rewardIndex);

        // With no reward entry, the slots keep whatever they showed before.
        if (rewardInfo == null) return;

        int maxItemCount = ChallengeCompleteTable.REWARD_ITEM_NUM;
        int max = ChallengeCompleteTable.REWARD_NUM;
        string[] itemNames = new string[max];
        int[] itemNums = new int[max];
        string[] itemImgs = new string[max];
        int count = 0;

        // Packs the item rewards that have a positive id into consecutive slots and skips empty
        // entries, so count ends as the number of slots used.
        for (int i = 0; i < maxItemCount; ++i)
        {
            if (rewardInfo.itemRewardsInfo[i].itemUnique <= 0) continue;

            itemNames[count] = Item_Total_Manager.Get_Instance().GetItemNameByItemID(rewardInfo.itemRewardsInfo[i].itemUnique);
            itemNums[count] = rewardInfo.itemRewardsInfo[i].itemNum;
            itemImgs[count] = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(rewardInfo.itemRewardsInfo[i].itemUnique);
            count++;
        }

        // Experience goes into the first free slot, but only if one is left. Example with four
        // slots and two items: slots 0 and 1 hold the items, slot 2 holds the experience, and slot
        // 3 keeps itemNums 0, so SetRewardItems hides it.
        if (count + 1 <= itemNames.Length)
        {
            itemNames[count] = NrTSingleton<TableText>.Instance.GetText("Interface", "949");
            itemNums[count] = rewardInfo.rewardEXP;
            itemImgs[count] = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(700091);
        }

        SetRewardItems(itemNames, itemNums, itemImgs);
    }

    private void SetRewardItems(string[] itemNames, int[] itemNums, string[] itemImgs)
    {
        // The arrays built in RefreshState are sized REWARD_NUM, like the label array, so this
        // length check passes for them.
        if (itemNames.Length != LB_ACRewardName.Length || itemImgs.Length != LB_ACRewardName.Length) return;

        for (int i = 0; i < LB_ACRewardName.Length; ++i)
        {
            if (LB_ACRewardName[i] == null || IT_ACRewardIcon[i] == null || DT_ACRewardBG[i] == null) continue;

            // A slot is shown only when its amount is positive, so an experience reward of 0 is
            // hidden as well.
            if (itemNums[i] > 0)
            {
                LB_ACRewardName[i].gameObject.SetActive(true);
                IT_ACRewardIcon[i].gameObject.SetActive(true);
                DT_ACRewardBG[i].gameObject.SetActive(true);

                LB_ACRewardName[i].text = itemNames[i];
                IT_ACRewardIcon[i].Set_ItemSprite(itemImgs[i]);
                IT_ACRewardIcon[i].SetTopText(string.Empty, 16);
                IT_ACRewardIcon[i].SetDownText(itemNums[i].ToString(), 16);
            }
            else
            {
                LB_ACRewardName[i].gameObject.SetActive(false);
                IT_ACRewardIcon[i].gameObject.SetActive(false);
                DT_ACRewardBG[i].gameObject.SetActive(false);
            }
        }
    }

    #region click - Event
    public virtual void OnClickACRClose(UITextButton obj)
    {
        Close();
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    public void OnClickAllClearReward(UITextButton obj)
    {
        if (isBusyOnClickAllClearReward) return;

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "GOAL_COMPLETE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // The sound is requested before this check, so it also plays when the button is null.
        if (obj == null) return;

        try
        {
            // RefreshState set the button data to the group; if the cast or the send throws, the
            // exception is logged below.
            ChallengeManager.GROUP group = (ChallengeManager.GROUP)obj.data;
            PROTOCOL.GS_CHAR_CHALLENGE_COMPLETE_REWARD_REQ sPacket = new PROTOCOL.GS_CHAR_CHALLENGE_COMPLETE_REWARD_REQ();
            sPacket.group = (short)group;

            PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_CHALLENGE_COMPLETE_REWARD_REQ, sPacket);
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("OnClickAllClearReward:: unexpected data {0}, {1}", obj, e));
        }

        isBusyOnClickAllClearReward = true;
    }
    #endregion
}
