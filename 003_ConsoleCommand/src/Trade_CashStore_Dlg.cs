/*
 * Lists the cash-store products of group 1 in a scroll view and handles their purchase buttons.
 * OnInitComponent binds the background, close button, merchant portrait and scroll view, and it
 * registers Setm_NLB_GoodsItem as the view's OnChange handler. SetData then loads the merchant
 * portrait and rebuilds the list. The view calls the handler with a row and its
 * CASHSTORE_ITEM_BASE_DATA, and the handler fills the row's reward slots, price and purchase
 * state. The purchase button carries the product IDX, which OnClick_Purchase reads to either open
 * a buy dialog or send a period-item request.
 */
using IGC;
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;

public class Trade_CashStore_Dlg : Form, IUpdateable
{
    UITexture m_DT_PubBG = null;
    UITextButton m_BT_Close = null;
    UITexture m_DT_Merchant = null;
    private BindScrollView m_NLB_Goods;

    private enum eListBox
    {
        DT_BG1,
        DT_ITEMBG1,
        DT_Item1,
        La_ItemName1,
        La_ItemNum1,
        ITEM_MAX,

        SPACE_1,
        SPACE_2,
        SPACE_3,
        SPACE_4,

        BT_Purchase,
        DT_RemainTime,
        La_DayTitle,
        La_DayNum,
        Label_Title,
        DT_I_MoneyType,
        La_Price,
        LB_CanBuy,

        MAX
    }


    //================================================================================
    // [Purpose] Form 함수들
    //================================================================================

    public override void OnInitComponent()
    {
        SetLayer0();
        SetLayer1();
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // Applies the container depth again on every show, so the scroll view draws at the form's
        // current depth.
        m_NLB_Goods.depth = base.container.depth;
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

    //================================================================================
    // [Purpose] 컨트롤 바인딩 및 초기화
    //================================================================================

    private void SetLayer0()
    {
        m_DT_PubBG = GetControl<UITexture>("DT_PubBG");
        // If the resource fails to load, the background keeps its existing texture.
        Texture2D texture = ResourceCache.LoadFromResources("Texture/Territory/territory_dock_bg") as Texture2D;

        if (texture != null)
            m_DT_PubBG.mainTexture = texture;

        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = (UITextButton obj) =>
            {
                Close();
            };
    }

    private void SetLayer1()
    {
        m_DT_Merchant = GetControl<UITexture>("DT_Merchant");
        m_NLB_Goods = GetControl<BindScrollView>("NLB_Goods");
        m_NLB_Goods.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // Rows are filled through this handler, which receives each row together with the data
        // object that SetList passed to AddItem.
        m_NLB_Goods.OnChange += Setm_NLB_GoodsItem;
    }

    public void Update()
    {

    }

    //================================================================================
    // [Purpose] 화면 갱신
    //================================================================================

    public void SetData()
    {
        SetCommonData();
        SetList();
    }

    private void SetCommonData()
    {
        Texture text = GetMerchantTexture("michook");

        if (text != null)
            m_DT_Merchant.mainTexture = text;
    }

    private void SetList()
    {
        m_NLB_Goods.Clear();

        // A product is listed only when isShow is set. It is also skipped when the treasure-ship
        // content limit is off and CanBuyProductByIDX is true for its IDX.
        List<Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA> dataGroup = NrTSingleton<CashStoreManager>.Instance.GetGroup(1);

        for (int i = 0; i < dataGroup.Count; ++i)
        {
            Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData = dataGroup[i];
            if (itemData.isShow == false) continue;

            if ((NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_TREASURES_SHIP_ONOFF) == false &&
                NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.CanBuyProductByIDX(itemData.IDX)))
            {
                continue;
            }

            m_NLB_Goods.AddItem(itemData);

        }

        // Called once after all rows are added, so the view lays them out in one pass.
        m_NLB_Goods.Repostiion();
    }

    private void Setm_NLB_GoodsItem(LoopBaseItem _item, object _data)
    {
        // _item.index is used as the index into the group-1 list fetched again below, while
        // itemData is the object that was given to AddItem.
        int dataIndex = _item.index;
        Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData = (Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA)_data;

        List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA> voucherList = NrTSingleton<CashStoreManager>.Instance.GetVoucherData(itemData.IDX);
        int[] itemNo = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetPeriodItemUniqueArr(voucherList);
        int[] itemCnt = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetPeriodItemCountArr(voucherList);

        // The two reward slots map to item layers 1 and 2 and to controls with the suffix 1 or 2.
        // A slot whose item unique is 0 is hidden. Counts use n0 formatting, so 1500 shows as
        // x1,500 under an English culture.
        for (int i = 0; i < 2; ++i)
        {
            int nLayer = i + 1;
            if (itemNo[i] == 0)
            {
                _item.SetShowLayer(nLayer, false);
            }
            else
            {
                _item.SetShowLayer(nLayer, true);
                _item.Get<UITexture>(string.Format("DT_Item{0}", nLayer)).mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemNo[i]);
                _item.Get<UILabel>(string.Format("La_ItemName{0}", nLayer)).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemNo[i]);
                _item.Get<UILabel>(string.Format("La_ItemNum{0}", nLayer)).text = "x" + itemCnt[i].ToString("n0");
            }
        }

        UITextButton btnPurchase = _item.Get<UITextButton>("BT_Purchase");
        // OnClick_Purchase reads this IDX back from the button with Convert.ToInt32.
        btnPurchase.data = itemData.IDX;
        btnPurchase.Click = OnClick_Purchase;

        _item.Get<UILabel>("Label_Title").text = NrTSingleton<TableText>.Instance.GetTextByInterface(itemData.textKey.ToString());

        UILabel laDayTitle = _item.Get<UILabel>("La_DayTitle");

        UILabel laDayNum = _item.Get<UILabel>("La_DayNum");
        laDayNum.text = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetLeftDate(itemData.IDX).ToString();

        UISprite moneyType = _item.Get<UISprite>("DT_I_MoneyType");
        UILabel price = _item.Get<UILabel>("La_Price");
        moneyType.spriteName = "I_NTD";
        price.text = itemData.Price_TW.ToString("n0");
        // The atlas is found by sprite name, so this line has to come after the spriteName
        // assignment.
        moneyType.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(moneyType.spriteName);

        UILabel laCanBuy = _item.Get<UILabel>("LB_CanBuy");

        int[] itemUnique = null;
        int[] itemCount = null;
        List<Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA> dataGroup = NrTSingleton<CashStoreManager>.Instance.GetGroup(1);
        // Finds the purchase record whose IDX equals this row's product. If several positions
        // match, the arrays from the last match are kept.
        for (int i = 0; i < dataGroup.Count; ++i)
        {
            long idx = 0L;
            idx = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetIDX(i);
            if (dataGroup[dataIndex].IDX == idx)
            {
                itemUnique = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetBuyPeriodItemUniqueArr(NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetIDX(i));
                itemCount = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetBuyPeriodItemCountArr(NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetIDX(i));
            }
        }

        // With no record, layer 3 and the price are shown, layer 4 is hidden, and the button is a
        // plain, enabled purchase button.
        if (itemUnique == null || itemCount == null)
        {
            btnPurchase.Init_Label(string.Empty, 0);
            btnPurchase.Init_BgSprite("Win_B_Purchase02");
            moneyType.gameObject.SetActive(true);
            price.gameObject.SetActive(true);
            _item.SetShowLayer(3, true);
            _item.SetShowLayer(4, false);
            btnPurchase.isEnabled = true;
        }
        else
        {
            // With a record, layer 4 replaces layer 3 and the matching position decides the
            // button. CanBuyProduct gives the plain purchase look. Otherwise the price is hidden
            // and the button shows text 1550 if CanAddItem holds, or the next reset time if it
            // does not. In both cases the button is enabled only when CanAddItem is true.
            _item.SetShowLayer(3, false);
            _item.SetShowLayer(4, true);

            for (int i = 0; i < dataGroup.Count; ++i)
            {
                long idx = 0L;
                idx = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetIDX(i);
                if (dataGroup[dataIndex].IDX == idx)
                {
                    if (NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.CanBuyProduct(i) == true)
                    {
                        btnPurchase.Init_Label(string.Empty, 0);
                        btnPurchase.Init_BgSprite("Win_B_Purchase02");
                    }
                    else
                    {
                        moneyType.gameObject.SetActive(false);
                        price.gameObject.SetActive(false);

                        if (NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.CanAddItem(i) == true)
                        {
                            btnPurchase.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("1550"), 0);
                            btnPurchase.Init_BgSprite("Win_B_Purchase03");
                        }
                        else
                        {
                            btnPurchase.Init_Label(NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetNextResetTime_Str(i), 0);
                            btnPurchase.Init_BgSprite("Win_B_Purchase04");
                        }
                    }
                    btnPurchase.isEnabled = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.CanAddItem(i);
                }
            }

        }
    }

    private UnityEngine.Texture GetMerchantTexture(string merchantName)
    {
        string filePath = string.Empty;
        string ext = string.Empty;

        // The path is built per platform: for michook on Android it is
        // bundle/portrait/512/michook_512_mobile_and.assetbundle. If neither platform check
        // passes, ext stays string.Empty.
        if (TsPlatform.IsAndroid)
        {
            ext = "_512_mobile_and.assetbundle";
        }
        else if (TsPlatform.IsIPhone)
        {
            ext = "_512_mobile_ios.assetbundle";
        }

        filePath = string.Format("bundle/portrait/512/{0}{1}", merchantName, ext);

        return TsPlatform.Operator.GetTextureAtFile(filePath);
    }

    private void OnClick_Purchase(UITextButton obj)
    {
        if (obj == null) return;
        int IDX = Convert.ToInt32(obj.data);
        // index is the position of IDX among the purchase records, or -1 when there is none;
        // CanBuyProduct takes this position.
        int index = NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.GetBuyIDXIndex(IDX);

        Protocol.Plugin.Define.CASHSTORE_ITEM_BASE_DATA itemData = NrTSingleton<CashStoreManager>.Instance.GetItem(IDX);

        if (index == -1)
        {
            //구매할 보급품 리스트가 비어있을 경우 바로 결재창 보여줌
            Store_BuyInfo_Dlg.SetBuyInfoDlg(itemData);
            return;
        }

        if (NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.CanBuyProduct(index) == true)
        {
            //이전 구매 기록이 없을 경우 바로 결재창 보여줌
            Store_BuyInfo_Dlg.SetBuyInfoDlg(itemData);
            return;
        }

        // Reached only when a record exists and CanBuyProduct is false. A period-item add request
        // for IDX is sent and a completion sound is requested, and no dialog is shown.
        PROTOCOL.GS_BILLING_PERIODITEM_ADD_REQ sPacket = new PROTOCOL.GS_BILLING_PERIODITEM_ADD_REQ();
        sPacket.IDX = IDX;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_BILLING_PERIODITEM_ADD_REQ, sPacket);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "MISSION_COMPLETE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }
}
