/*
 * Shows a challenge's reward list as a row of slots. Each slot is built from an icon background,
 * an item icon, a piece mark, an option background and three labels, all found by a 1-based name
 * suffix. SetRewardInfo walks the reward entries in order. It makes each used slot's core widgets
 * visible and fills item or experience rewards into consecutive slots through SetItemReward or
 * SetExpReward. It then hides every slot after the last one used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Teldetec.Memory;

public class Challenge_Reward : Form
{
    UITextButton BT_Close;

    /// <summary>
    /// All seven widget arrays are parallel and sized maxRewardNum; index i is reward slot i.
    /// </summary>
    UISprite[] DT_IconBG = new UISprite[ChallengeTable.maxRewardNum];
    Item_Slot[] IT_ItemIcon = new Item_Slot[ChallengeTable.maxRewardNum];
    UISprite[] DT_Piece = new UISprite[ChallengeTable.maxRewardNum];

    UISprite[] DT_ItemOpBG = new UISprite[ChallengeTable.maxRewardNum];
    UILabel[] LB_ItemName = new UILabel[ChallengeTable.maxRewardNum];
    UILabel[] LB_ItemNum = new UILabel[ChallengeTable.maxRewardNum];
    UILabel[] LB_ItemOp = new UILabel[ChallengeTable.maxRewardNum];


    public override void OnInitComponent()
    {
        container.isFormBg = false;

        BT_Close = GetControl<UITextButton>("Button_Close");
        BT_Close.Click = (UITextButton obj) =>
        {
            Close();
        };

        // For slot 0 the control name is "DrawTexture_IconBG01": the prefix plus i + 1.
        SetArrayComponent<UISprite>(DT_IconBG, "DrawTexture_IconBG0");
        SetArrayComponent<Item_Slot>(IT_ItemIcon, "ItemTexture_ItemIcon0");
        SetArrayComponent<UISprite>(DT_Piece, "DrawTexture_Piece0");
        SetArrayComponent<UISprite>(DT_ItemOpBG, "DT_ItemOpBG0");
        SetArrayComponent<UILabel>(LB_ItemName, "Label_ItemName0");
        SetArrayComponent<UILabel>(LB_ItemNum, "Label_ItemNum0");
        SetArrayComponent<UILabel>(LB_ItemOp, "La_ItemOp0");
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
    /// Entry i comes from the control named prefix + (i + 1); an empty prefix leaves the entries
    /// unset.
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

    public void SetRewardInfo(ChallengeTable.RewardInfo[] rewardInfos)
    {
        // Only the first maxRewardNum entries are read. A null or shorter array logs an error and
        // leaves every slot untouched.
        if (rewardInfos == null || rewardInfos.Length < ChallengeTable.maxRewardNum)
        {
            TsLog.LogError("Challenge_Reward: need rewardInfo");
            return;
        }

        // set reward infos
        int parserIndex = 0;
        // parserIndex counts the slots used. Example with maxRewardNum 3 and entry types item, 0,
        // exp: the item fills slot 0, the empty entry is skipped, the experience fills slot 1, and
        // slot 2 is hidden below.
        for (int i = 0; i < ChallengeTable.maxRewardNum; ++i)
        {
            // Null entries and entries with a non-positive type use no slot.
            if (rewardInfos[i] == null || rewardInfos[i].type <= 0) continue;

            if(rewardInfos[i].type == (int)PROTOCOL.CHALLENGE_REWARD_TYPE.TYPE_ITEM)
            {
                // For an item reward, param1 is the item id and param2 the count; for experience,
                // param1 is the amount.
                long itemUnique = rewardInfos[i].param1;
                long itemNum = rewardInfos[i].param2;
                SetSlotVisible(parserIndex);
                SetItemReward(itemUnique, itemNum, parserIndex);
            }
            else if (rewardInfos[i].type == (int)PROTOCOL.CHALLENGE_REWARD_TYPE.TYPE_EXP)
            {
                long exp = rewardInfos[i].param1;
                SetSlotVisible(parserIndex);
                SetExpReward(exp, parserIndex);
            }

            // Any positive type advances the slot. A type that is neither item nor experience
            // therefore takes up a slot whose widgets are left as they were.
            parserIndex++;
        }

        // Slots after the last used one are hidden. Slots that were filled with an item or
        // experience were shown again above.
        for (int i = parserIndex; i < ChallengeTable.maxRewardNum; ++i)
        {
            SetInvisible(DT_IconBG[i]);
            if (IT_ItemIcon[i] != null) SetInvisible(IT_ItemIcon[i].widget);
            SetInvisible(DT_Piece[i]);
            SetInvisible(DT_ItemOpBG[i]);
            SetInvisible(LB_ItemName[i]);
            SetInvisible(LB_ItemNum[i]);
            SetInvisible(LB_ItemOp[i]);
        }
    }

    private void SetInvisible(UIWidget target)
    {
        if (target != null) target.gameObject.SetActive(false);
    }

    private void SetVisible(UIWidget target)
    {
        if (target != null) target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows only the background, the icon and the name and count labels; the piece, the option
    /// background and the option label are left to the item or experience setter.
    /// </summary>
    private void SetSlotVisible(int index)
    {
        SetVisible(DT_IconBG[index]);
        if (IT_ItemIcon[index] != null) SetVisible(IT_ItemIcon[index].widget);
        SetVisible(LB_ItemName[index]);
        SetVisible(LB_ItemNum[index]);
    }

    private void SetItemReward(long itemUnique, long itemNum, int itemIndex)
    {
        // An index out of range, or a missing icon, piece or option widget, leaves the slot
        // unchanged.
        if (itemIndex < 0 || itemIndex >= ChallengeTable.maxRewardNum) return;

        if (IT_ItemIcon[itemIndex] == null || DT_Piece[itemIndex] == null || DT_ItemOpBG[itemIndex] == null || LB_ItemOp[itemIndex] == null) return;

        Common_Item.GradeInfo gradeInfos;
        gradeInfos = new Common_Item.GradeInfo();
        // These values go straight to Common_Item.SetItemView together with the slot's widgets.
        gradeInfos.size = 20;
        gradeInfos.offset = new Vector3(-2, 0, -0.02f);
        gradeInfos.gap = 16;

        Common_Item.SetItemView(itemUnique, itemNum, IT_ItemIcon[itemIndex], DT_Piece[itemIndex], DT_ItemOpBG[itemIndex], LB_ItemOp[itemIndex], gradeInfos);

        // The name and count labels are checked only here, so the icon is already set even when
        // they are missing.
        if (LB_ItemName[itemIndex] == null || LB_ItemNum[itemIndex] == null) return;

        string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique);
        LB_ItemName[itemIndex].text = itemName;

        var fullString = string.Empty;
        // Fills the "COUNT" parameter of the interface text with the formatted count and writes
        // the result into fullString.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref fullString, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", Plugin_Common.Number_Format(itemNum) });
        LB_ItemNum[itemIndex].text = fullString;
    }

    private void SetExpReward(long exp, int itemIndex)
    {
        if (itemIndex < 0 || itemIndex >= ChallengeTable.maxRewardNum) return;

        if (IT_ItemIcon[itemIndex] == null || LB_ItemName[itemIndex] == null || LB_ItemNum[itemIndex] == null) return;

        string spriteName = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(700091); // exptable id
        IT_ItemIcon[itemIndex].Set_ItemSprite(spriteName);

        string expString = NrTSingleton<TableText>.Instance.GetTextByInterface("949");
        LB_ItemName[itemIndex].text = expString;
        LB_ItemNum[itemIndex].text = Plugin_Common.Number_Format(exp);

        // Experience has no piece or option display, so these widgets are hidden in case an item
        // reward used this slot before.
        SetInvisible(DT_Piece[itemIndex]);
        SetInvisible(DT_ItemOpBG[itemIndex]);
        SetInvisible(LB_ItemOp[itemIndex]);
    }
}
