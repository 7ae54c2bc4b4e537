/*
 * A dialog where the player picks how many of a general's retained souls to spend, sees the
 * resulting stone count and sends an exchange request to the server. Init must be called after the
 * controls are bound. It stores the general, chooses the reward icon, the texts and the per-soul
 * rate from the general's country and ability grade, then selects every retained soul. The slider,
 * the minus and plus buttons and Init all go through SelectSoulCount, which keeps UseSoulCount and
 * the labels in step, while the slider holds the fraction UseSoulCount / RetainedSoulCount.
 * Exchange sends GeneralId and UseSoulCount once at least one soul is selected, and otherwise just
 * closes.
 */
using UnityEngine;

using Protocol;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin;
using Define = Protocol.Plugin.Define;

public class Soul_Exchange_Dlg : Form
{
    private UISlider DragonBallNumSlider;
    private UITextButton MinusButton;
    private UITextButton PlusButton;
    private UITextButton ExchangeButton;
    private UITextButton CloseButton;
    private UILabel La_MoohonStoneNum;
    private UILabel SoulPriceNumLabel;
    private UILabel La_BuyExplain;
    private UILabel La_ItemOp;
    private UILabel La_ItemName;
    private UISprite DT_Reward;

    /// <summary>
    /// Set in Init and copied into the exchange packet.
    /// </summary>
    private long GeneralId;
    /// <summary>
    /// Upper bound of the selection; a slider value of 1.0 maps to this count.
    /// </summary>
    private int RetainedSoulCount;
    /// <summary>
    /// Stones gained per soul, chosen in Init from country and ability. It keeps its previous
    /// value, 0 on a fresh dialog, when no case matches.
    /// </summary>
    private int ExchangeDragonBallCount;
    /// <summary>
    /// Written only by SelectSoulCount and read by OnClickExchange.
    /// </summary>
    private int UseSoulCount;

    /// <summary>
    /// Both step buttons share one handler and carry their direction in data as a float, -1 for
    /// minus and +1 for plus.
    /// </summary>
    public override void OnInitComponent()
    {
        DragonBallNumSlider = GetControl<UISlider>("HS_ItemNum");
        DragonBallNumSlider.onChange.Add(new EventDelegate(OnMoveSlider));

        MinusButton = GetControl<UITextButton>("BT_Minus");
        MinusButton.Click = OnClickChangeItem;
        MinusButton.data = -1.0f;

        PlusButton = GetControl<UITextButton>("BT_Plus");
        PlusButton.Click = OnClickChangeItem;
        PlusButton.data = 1.0f;

        ExchangeButton = GetControl<UITextButton>("Button_OK");
        ExchangeButton.Click = OnClickExchange;

        CloseButton = GetControl<UITextButton>("BT_Close");
        CloseButton.Click = ClickClose;

        La_MoohonStoneNum = GetControl<UILabel>("La_MoohonStoneNum");
        SoulPriceNumLabel = GetControl<UILabel>("La_MoohonNum");
        La_BuyExplain = GetControl<UILabel>("La_BuyExplain");
        La_ItemOp = GetControl<UILabel>("La_ItemOp");
        La_ItemName = GetControl<UILabel>("La_ItemName");
        DT_Reward = GetControl<UISprite>("DT_Reward");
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
    /// Turns the slider fraction into a count, truncating toward zero: a value of 0.55 with 10
    /// retained souls gives 5. It passes false so that SelectSoulCount does not write the slider
    /// back from inside the slider's own change callback.
    /// </summary>
    private void OnMoveSlider()
    {
        SelectSoulCount(
            (int)(DragonBallNumSlider.value * RetainedSoulCount), false);
    }

    /// <summary>
    /// Plays the common click sound, then moves the slider rather than the count. The slider's
    /// onChange then calls OnMoveSlider, which recomputes the count.
    /// </summary>
    private void OnClickChangeItem(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK",
           new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

        float delta = (float)obj.data;
        // One step is 1 / RetainedSoulCount of the slider's range: with 4 retained souls, plus
        // adds 0.25 and minus subtracts 0.25.
        delta = ((1.0f / RetainedSoulCount) * delta);
        DragonBallNumSlider.value += delta;
    }

    private void OnClickExchange(UITextButton obj)
    {
        // With a positive count it sends the request and leaves the dialog open. With nothing
        // selected the button only closes the dialog.
        if (UseSoulCount > 0)
        {
            C2GS_GENERAL_MOOHON_EXCHANGE_REQ kNetPacket =
                new C2GS_GENERAL_MOOHON_EXCHANGE_REQ();
            kNetPacket.i64GeneralID = GeneralId;
            kNetPacket.i32UseMoohonCnt = UseSoulCount;
            PROTOCOL.SendPacket.GetInstance().SendObject(403, kNetPacket);

        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// generalGrade is mapped to an ability tier, and the general's kind gives its country.
    /// Together they choose the constant used as the per-soul rate.
    /// </summary>
    public void Init( long generalId, int generalGrade, int retainedSoulCount )
    {
        GeneralId = generalId;
        NrGeneral gen = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalId);

        Define.eCOUNTRY country = (Define.eCOUNTRY)
            NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(gen.GetCharKind());
        // Every country branch sets the same things: the icon, three texts from one table key, and
        // the rate from that country's constant family, with a variant picked by ability. A
        // country with no case leaves all of these unchanged.
        switch (country)
        {
            case Define.eCOUNTRY.eCOUNTRY_WEI:
                {
                    DT_Reward.spriteName = "icon_upstone1";

                    La_BuyExplain.text = NrTSingleton<TableText>.Instance.GetTextByToolTip("700904");
                    La_ItemOp.text = NrTSingleton<TableText>.Instance.GetTextByItem("700904");
                    La_ItemName.text = NrTSingleton<TableText>.Instance.GetTextByItem("700904");

                    // An ability tier with no case leaves ExchangeDragonBallCount at its earlier
                    // value.
                    switch (Common_General.GetGeneralAbility(generalGrade))
                    {
                        case Define.eGeneralAbility.NORMAL:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_MOOHON_GAME_COUNT);
                            break;
                        case Define.eGeneralAbility.EX:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_MOOHON_GAME_COUNT_EX);
                            break;
                        case Define.eGeneralAbility.UNITE:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_MOOHON_GAME_COUNT_UNITE);
                            break;
                        case Define.eGeneralAbility.LIMIT:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_MOOHON_GAME_COUNT_LIMIT);
                            break;
                    }
                    

                }
                break;
            case Define.eCOUNTRY.eCOUNTRY_SHU:
                {
                    DT_Reward.spriteName = "icon_upstone2";
                    La_BuyExplain.text = NrTSingleton<TableText>.Instance.GetTextByToolTip("700905");
                    La_ItemOp.text = NrTSingleton<TableText>.Instance.GetTextByItem("700905");
                    La_ItemName.text = NrTSingleton<TableText>.Instance.GetTextByItem("700905");

                    switch (Common_General.GetGeneralAbility(generalGrade))
                    {
                        case Define.eGeneralAbility.NORMAL:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_LIPO_GAME_COUNT);
                            break;
                        case Define.eGeneralAbility.EX:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_LIPO_GAME_COUNT_EX);
                            break;
                        case Define.eGeneralAbility.UNITE:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_LIPO_GAME_COUNT_UNITE);
                            break;
                        case Define.eGeneralAbility.LIMIT:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_LIPO_GAME_COUNT_LIMIT);
                            break;
                    }
                    
                }
                break;
            case Define.eCOUNTRY.eCOUNTRY_WU:
                {
                    DT_Reward.spriteName = "icon_upstone3";
                    La_BuyExplain.text = NrTSingleton<TableText>.Instance.GetTextByToolTip("700906");
                    La_ItemOp.text = NrTSingleton<TableText>.Instance.GetTextByItem("700906");
                    La_ItemName.text = NrTSingleton<TableText>.Instance.GetTextByItem("700906");

                    switch (Common_General.GetGeneralAbility(generalGrade))
                    {
                        case Define.eGeneralAbility.NORMAL:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_YEOUI_GAME_COUNT);
                            break;
                        case Define.eGeneralAbility.EX:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_YEOUI_GAME_COUNT_EX);
                            break;
                        case Define.eGeneralAbility.UNITE:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_YEOUI_GAME_COUNT_EX);
                            break;
                        case Define.eGeneralAbility.LIMIT:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_YEOUI_GAME_COUNT_LIMIT);
                            break;
                    }
                    
                }
                break;
            case Define.eCOUNTRY.OTHER:
                {
                    DT_Reward.spriteName = "icon_upstone4";
                    La_BuyExplain.text = NrTSingleton<TableText>.Instance.GetTextByToolTip("700907");
                    La_ItemOp.text = NrTSingleton<TableText>.Instance.GetTextByItem("700907");
                    La_ItemName.text = NrTSingleton<TableText>.Instance.GetTextByItem("700907");
                    switch (Common_General.GetGeneralAbility(generalGrade))
                    {
                        case Define.eGeneralAbility.NORMAL:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_ETC_GAME_COUNT);
                            break;
                        case Define.eGeneralAbility.EX:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_ETC_GAME_COUNT_EX);
                            break;
                        case Define.eGeneralAbility.UNITE:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_ETC_GAME_COUNT_UNITE);
                            break;
                        case Define.eGeneralAbility.LIMIT:
                            ExchangeDragonBallCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(
                                GAME.eCOMMON_CONSTANT.GENERAL_ETC_GAME_COUNT_LIMIT);
                            break;
                    }

                }
                break;
        }

        // Must be set before SelectSoulCount, which divides by it to place the slider.
        RetainedSoulCount = retainedSoulCount;
        int equalValue = 0;
        // With 5 souls at a rate of 3 this is 15, and the dialog opens with all 5 selected. Zero
        // souls or a zero rate gives 0, so a notice is shown and the dialog closes at once.
        equalValue = (retainedSoulCount * ExchangeDragonBallCount);
        if (equalValue > 0)
        {
            // True so that the handle starts at the full position, 5 / 5 = 1.0.
            SelectSoulCount(retainedSoulCount, true);
        }
        else
        {
            // The notice text comes from the notify table before the dialog closes.
            string strMessage = string.Empty;
            strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2486");
            Main_UI_SystemMessage.ADDMessage(strMessage, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
            Close();
        }

    }

    /// <summary>
    /// The single place where the selection changes. It stores the count, shows the total stones
    /// (count × rate), and shows the count again in the second label as total / rate. For example,
    /// 5 × 3 = 15 and 15 / 3 = 5.
    /// </summary>
    private void SelectSoulCount(int num, bool isMoveSlide)
    {
        UseSoulCount = num;

        int StoneCount = 0;
        StoneCount = UseSoulCount * ExchangeDragonBallCount;

        La_MoohonStoneNum.text = StoneCount.ToString();

        SoulPriceNumLabel.text = (StoneCount / ExchangeDragonBallCount).ToString();

        // Only programmatic callers such as Init ask for this. Slider drags pass false.
        if (isMoveSlide == true)
        {
            // The float cast keeps the fraction: 3 of 4 souls gives 0.75 rather than the 0 that
            // integer division would give.
            DragonBallNumSlider.value = ((float)UseSoulCount / (float)RetainedSoulCount);
        }

    }


    /// <summary>
    /// Handler for the close button.
    /// </summary>
    void ClickClose(UITextButton obj)
    {
        Close();
    }
}
