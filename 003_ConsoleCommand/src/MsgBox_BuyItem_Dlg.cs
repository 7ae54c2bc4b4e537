/*
 * Lets the player choose how many units of a store voucher item to buy, then sends the purchase
 * request. SetData looks up the voucher for the store item, and SetBuyItemInfo works out the
 * largest affordable unit count from the player's holdings. The slider, the plus and minus buttons
 * and the text field all adjust the chosen unit count, m_Buy_Item_num. The text field and the item
 * count shown to the player are in items, which is units times the voucher's i32ItemNum. Layer 1
 * holds the picker and layer 2 holds the confirmation for multi-unit buys.
 */
using UnityEngine;
using System;

using PROTOCOL;
using Protocol.Plugin.Define;

public class MsgBox_BuyItem_Dlg : Form
{
    #region Variables
    UIButton BT_Close;
    UITexture m_DT_Reward;
    UILabel m_La_ItemName;
    UILabel m_La_BuyExplain;
    UITextButton m_BT_Minus;
    UITextButton m_BT_Plus;
    UISlider m_HS_ItemNum;
    UIInput m_Tf_ItemNum;
    UILabel m_La_GoldNum;
    UISprite DT_Gold;
    UITextButton m_Button_OK;

    UISprite m_DT_ItemOpBG;
    UILabel m_La_ItemOp;

    UILabel m_La_MultiBuy_Warning;
    UITextButton m_BT_Multibuy_OK;
    UITextButton m_BT_Multibuy_Cancle;


    STORE_ITEM m_StoreItem;
    Protocol.Plugin.Define.ITEM_VOUCHER_DATA m_ItemVoucherData;

    /// <summary>
    /// Largest number of units the player can pay for, floored and capped so that units times
    /// i32ItemNum still fits in an int.
    /// </summary>
    int m_MaxBuyCount;
    /// <summary>
    /// Chosen number of units, not items; this value is sent as m_BuyCount.
    /// </summary>
    int m_Buy_Item_num;
    #endregion

    #region Funtions
    public MsgBox_BuyItem_Dlg()
    {

    }

    public override void OnInitComponent()
    {
        BT_Close = GetControl<UIButton>("BT_Close");
        BT_Close.onClick.Add(new EventDelegate(() => { Close(); }));

        m_DT_Reward = GetControl<UITexture>("DT_Reward");
        m_La_ItemName = GetControl<UILabel>("La_ItemName");
        m_La_BuyExplain = GetControl<UILabel>("La_BuyExplain");

        m_BT_Minus = GetControl<UITextButton>("BT_Minus");
        m_BT_Minus.Click = OnClickChangeItem;
        // Step direction. OnClickChangeItem scales it by 1/m_MaxBuyCount so that one press moves
        // the slider by one unit.
        m_BT_Minus.data = -1f;

        m_BT_Plus = GetControl<UITextButton>("BT_Plus");
        m_BT_Plus.Click = OnClickChangeItem;
        m_BT_Plus.data = 1f;

        m_HS_ItemNum = GetControl<UISlider>("HS_ItemNum");
        m_HS_ItemNum.onChange.Add(new EventDelegate(OnMoveSlider));

        m_Tf_ItemNum = GetControl<UIInput>("Tf_ItemNum");
        m_Tf_ItemNum.validation = UIInput.Validation.Integer;
        m_Tf_ItemNum.onChange.Add(new EventDelegate(OnInputText));
        m_Tf_ItemNum.onSubmit.Add(new EventDelegate(OnTextCommited));

        m_La_GoldNum = GetControl<UILabel>("La_GoldNum");
        DT_Gold = GetControl<UISprite>("DT_Gold");

        m_Button_OK = GetControl<UITextButton>("Button_OK");
        m_Button_OK.Click = OnClickBuyItem;


        m_La_MultiBuy_Warning = GetControl<UILabel>("La_MultiBuy_warning");
        m_BT_Multibuy_OK = GetControl<UITextButton>("BT_Multibuy_OK");
        m_BT_Multibuy_OK.Click = OnClickMultiBuyItem;
        m_BT_Multibuy_Cancle = GetControl<UITextButton>("BT_MuiltBuy_Cancel");
        m_BT_Multibuy_Cancle.Click = OnClickCancel;

        m_DT_ItemOpBG = GetControl<UISprite>("DT_ItemOpBG");
        m_La_ItemOp = GetControl<UILabel>("La_ItemOp");
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // Every show starts on the picker layer with the confirmation layer and layer 3 hidden.
        SetShowLayer(1);
        SetShowLayer(2, false);
        SetShowLayer(3, false);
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

    public void SetData(STORE_ITEM itemData)
    {
        m_StoreItem = itemData;
        // The voucher may be null, in which case SetBuyItemInfo returns before touching any
        // control.
        m_ItemVoucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(m_StoreItem.m_Idx);

        SetBuyItemInfo();
    }

    public void SetBuyItemInfo()
    {
        if (null == m_StoreItem)
        {
            return;
        }

        if(null == m_ItemVoucherData)
        {
            return;
        }

        // The holding of item 700072 is used when the store item's unique is 700072; otherwise the
        // holding of 700001 is used. Integer division floors the result: holding 1050 at price 100
        // gives 10 units.
        if(m_StoreItem.m_nItemUnique == 700072L)
        {
            m_MaxBuyCount = (int)Common_Item.GetItemNum(700072L) / (int)m_StoreItem.m_nItemNum;
        }
        else
        {
            m_MaxBuyCount = (int)Common_Item.GetItemNum(700001L) / (int)m_StoreItem.m_nItemNum;
        }
        
        // Keeps the item total within int range. For example, with i32ItemNum 1000 and 3,000,000
        // units the product is 3e9, so the maximum drops to 2,147,483.
        if( ((long)m_MaxBuyCount * m_ItemVoucherData.i32ItemNum) > 2147483647)
        {
            m_MaxBuyCount = int.MaxValue / m_ItemVoucherData.i32ItemNum;
        }

        // The slider starts at one unit. With a maximum of 10 the value is 0.1, and RoundToInt(10
        // * 0.1) gives 1.
        m_HS_ItemNum.value = 1f / (float)m_MaxBuyCount;
        m_Buy_Item_num = Mathf.RoundToInt((float)m_MaxBuyCount * m_HS_ItemNum.value);

        // The field shows items: one unit of a 5-item voucher shows "5".
        m_Tf_ItemNum.value = (m_Buy_Item_num * m_ItemVoucherData.i32ItemNum).ToString();

        // The price label is units times the per-unit price m_nItemNum.
        int nCalItemNum = m_Buy_Item_num * (int)m_StoreItem.m_nItemNum;
        m_La_GoldNum.text = nCalItemNum.ToString("n0");

        if(m_StoreItem.m_nMoneyType == 2)
        {
            DT_Gold.spriteName = "Win_I_DragonJadeS";
        }
        else
        {
            DT_Gold.spriteName = "Win_I_Goldbar";
        }
        

        m_La_BuyExplain.text = Item_Total_Manager.Get_Instance().Get_Tooltip(m_ItemVoucherData.i32ItemUnique);
        m_DT_Reward.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_ItemVoucherData.i32ItemUnique);
        m_La_ItemName.text = NrTSingleton<TableText>.Instance.GetTextByInterface(m_StoreItem.m_strTextKey);


        // Option text is shown only for rune-area items whose content language index is positive,
        // and it is prefixed with colour "1107". Every other case hides both option controls.
        if( Plugin_Item.Get_Item_Area(m_ItemVoucherData.i32ItemUnique) == Plugin_Item.E_ITEM_AREA._ITEM_RUNE)
        {
            if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(m_ItemVoucherData.i32ItemUnique)) > 0)
            {
                string action = NrTSingleton<TableText>.Instance.GetText(
                    Item_Total_Manager.Get_Instance().GetItemContantLangType(m_ItemVoucherData.i32ItemUnique),
                    Item_Total_Manager.Get_Instance().GetItemContantLangIdx(m_ItemVoucherData.i32ItemUnique));

                action = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), action);
                m_La_ItemOp.text = action;
            }
            else
            {
                m_DT_ItemOpBG.gameObject.SetActive(false);
                m_La_ItemOp.gameObject.SetActive(false);
            }

            
        }
        else
        {
            m_DT_ItemOpBG.gameObject.SetActive(false);
            m_La_ItemOp.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Function Event
    private void OnMoveSlider()
    {
        if (null == m_StoreItem)
        {
            return;
        }

        if (null == m_ItemVoucherData)
        {
            return;
        }


        // 1이하일시 1로강제 고정시킨다. (그렇치 않으면 슬라이드가 정상동작하지않음)
        if (1f / m_MaxBuyCount >= m_HS_ItemNum.value)
            m_HS_ItemNum.value = 1f / m_MaxBuyCount;

        // For example, with a maximum of 10 and a slider value of 0.34, RoundToInt(3.4) gives 3
        // units; the field then shows 3 * i32ItemNum.
        m_Buy_Item_num = Mathf.RoundToInt((float)m_MaxBuyCount * m_HS_ItemNum.value);
        int Item_Count = m_Buy_Item_num * m_ItemVoucherData.i32ItemNum;

        m_Tf_ItemNum.value = (m_Buy_Item_num * m_ItemVoucherData.i32ItemNum).ToString();

        // OK is enabled only while the resulting item count is positive.
        m_Button_OK.isEnabled = (Item_Count > 0);

        int nCalItemNum = m_Buy_Item_num * (int)m_StoreItem.m_nItemNum;
        m_La_GoldNum.text = nCalItemNum.ToString("n0");
    }

    private void OnInputText()
    {
        int value;

        if (int.TryParse(m_Tf_ItemNum.value, out value))
        {
            // Clamps typed items into range: above the maximum total it drops to that total, and
            // below one unit it rises to one unit. A non-multiple is floored to a multiple, for
            // example 23 with i32ItemNum 5 gives floor(4.6) = 4, which becomes 20.
            if (value > m_MaxBuyCount * m_ItemVoucherData.i32ItemNum)
                value = m_MaxBuyCount * m_ItemVoucherData.i32ItemNum;
            else if (value < m_ItemVoucherData.i32ItemNum)
                value = m_ItemVoucherData.i32ItemNum;
            else if (value % m_ItemVoucherData.i32ItemNum != 0)
            {
                int temp = Mathf.FloorToInt((float)value / m_ItemVoucherData.i32ItemNum);
                if (temp <= 0)
                    temp = 1;
                value = temp * m_ItemVoucherData.i32ItemNum; 
            } 
        }

        m_Button_OK.isEnabled = (value > 1);
        // The clamped item count is converted back to a slider fraction of the maximum item total,
        // so the slider tracks what was typed.
        m_HS_ItemNum.value = (float)value / ((float)m_MaxBuyCount * (float)m_ItemVoucherData.i32ItemNum);
    }

    private void OnTextCommited()
    {
        int value;

        if (int.TryParse(m_Tf_ItemNum.value, out value))
        {
            // On submit the field is rewritten to a whole number of units, at least one. A
            // non-positive multiple such as 0 with i32ItemNum 5 resets the field to "5".
            if (value % m_ItemVoucherData.i32ItemNum != 0)
            {
                int temp =Mathf.FloorToInt((float)value / m_ItemVoucherData.i32ItemNum);
                if (temp <= 0)
                    temp = 1;

                value = temp * m_ItemVoucherData.i32ItemNum;
                m_Tf_ItemNum.value = value.ToString();
            }
            else if (value <= 0)
            {
                m_Tf_ItemNum.value = m_ItemVoucherData.i32ItemNum.ToString();
            }
        }
    }
    #endregion

    #region Delegate Event
    void OnClickChangeItem(UITextButton obj)
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        float fftempItem = (float)obj.data;
        // With a maximum of 4, plus adds 0.25 and minus subtracts 0.25 from the slider value.
        fftempItem = ((float)(1)/m_MaxBuyCount) * fftempItem;
        m_HS_ItemNum.value += fftempItem;
    }

    void OnClickBuyItem(UITextButton obj)
    {
        // A single unit is bought at once. Larger counts hide the slider and layer 1 and show
        // layer 2, whose warning names the item and the total item count.
        if (m_Buy_Item_num == 1)
        {
            Request_BuyItem();
        }
        else
        {
            m_HS_ItemNum.gameObject.SetActive(false);
            SetShowLayer(1, false);
            SetShowLayer(2);

            string string_temp = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref string_temp, new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("546"),
                "buyitem", Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_ItemVoucherData.i32ItemUnique),
                "buynum",Plugin_Common.Decimal_Number_Format( m_Buy_Item_num * m_ItemVoucherData.i32ItemNum)
            });

            m_La_MultiBuy_Warning.text = string_temp; ;
        }
    }

    void OnClickMultiBuyItem(UITextButton obj)
    {
        // The confirmation button sends the same request as a direct single-unit buy.
        Request_BuyItem();
    }
    void OnClickCancel(UITextButton obj)
    {
        Close();
    }

    private void Request_BuyItem()
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COIN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        Store_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>((G_ID)(313), string.Empty);
        if (dlg != null)
        {
            // The store's close and list buttons are disabled before the request is sent; nothing
            // in this form re-enables them.
            dlg.SetEnableCloseButton(false);
            dlg.SetNewListBoxButtonEnable(false);
        }

        // The voucher is looked up again from StoreManager by the store index. If it is missing,
        // no packet is sent.
        Protocol.Plugin.Define.ITEM_VOUCHER_DATA voucherData = NrTSingleton<StoreManager>.Instance.GetItemVoucherDataFromItemID(m_StoreItem.m_Idx);
        if (voucherData == null)
            return;

        
        PROTOCOL.GAME.GS_STORE_BUY_ITEM_REQ kReq = new PROTOCOL.GAME.GS_STORE_BUY_ITEM_REQ();
        kReq.m_Type = voucherData.ui8VoucherType;
        kReq.m_Group = m_StoreItem.m_nGroup;
        kReq.m_StoreIDX = voucherData.i64StoreID;
        // The count sent is units; the server request does not carry the item total shown in the
        // field.
        kReq.m_BuyCount = m_Buy_Item_num;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_STORE_BUY_ITEM_REQ, kReq);
    }
    #endregion
}
