/*
 * Shows a guide NPC dialog for the guide entry held by the character manager, then sends the
 * player to the matching screen or action when it closes. InitializeComponent loads the mobile
 * layout and hides other forms and all characters. SetComponent binds the controls and requests
 * the portrait. InitData reads the guide and fills the recommended item, the talk text and the
 * button text, or closes at once when there is no guide. The OK button sets m_bIsShow before Close
 * so that OnClose runs the guide-specific follow-up, while the Close button leaves it unset.
 * Item-recommend guides also load, refresh or close a separate Item_Recommend_Dlg form.
 */
using UnityEngine;
using UnityForms;

public class DLG_GameHelper : EzForm
{
    /// <summary>
    /// Guide entry fetched in InitData. Its m_nUnique selects the text, the button label and the
    /// close behavior. The m_lValue fields mean different things per case: general ID, slot and
    /// item unique for item recommend; position type and unique for enchant; money for item sell.
    /// </summary>
    private Plugin_Common.Game_Guide m_cGuide;
    /// <summary>
    /// Set true by OnOKButton or by SetIsShow. OnClose runs the per-guide follow-up only when this
    /// is true, so closing through the Close button skips it.
    /// </summary>
    private bool m_bIsShow;
    private DrawTexture m_dtPortrait;               //  NPC 초상화
    private FlashLabel m_flbTalkLabel;              //  대사
    private Button m_btOK;                          //  확인
    private Button m_btClose;                       //  닫기
    //  추천 장비 관련
    private long m_lGeneralID;
    /// <summary>
    /// Item built from the guide data in the recommend and enchant cases. Its rank and unique make
    /// up the "+rank name" text shown in the dialog.
    /// </summary>
    private Plugin_Item.GameItem m_cNewItem;
    /// <summary>
    /// Item the general already wears in the recommended slot. When it is null, the talk text uses
    /// the single-item template instead of the comparison template.
    /// </summary>
    private Plugin_Item.GameItem m_cCurrGeneralItem;

    /// <summary>
    /// Hides every other form and all characters so only this dialog shows. OnClose reverses both.
    /// </summary>
    public override void InitializeComponent()
    {
        //UnityUI
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "NpcTalk/DLG_GameHelper_mobile", G_ID.DLG_GAMEHELPER_DLG, false);
        NrTSingleton<FormsManager>.Instance.HideExcept(G_ID.DLG_GAMEHELPER_DLG);
        NrTSingleton<NrCharacterManager>.Instance.ShowHideAll(false);
        SetScreenCenter();
        ShowInvisibleBG();
    }

    public override void SetComponent()
    {
        // These control names must exist in the layout loaded by InitializeComponent, because the
        // Click assignments below dereference the results.
        m_dtPortrait = GetControl("DrawTexture_NPCPortrait") as DrawTexture;
        m_flbTalkLabel = GetControl("NPCTalk_talklabel") as FlashLabel;
        m_btClose = GetControl("Button_Close") as Button;
        m_btClose.Click = OnCloseButton;
        m_btOK = GetControl("Button_OK") as Button;
        m_btOK.Click = OnOKButton;

        //  NPC 초상화 텍스처 셋팅
        SetNPCPortrait();
    }

    public override void InitData()
    {
        base.InitData();
        m_cGuide = NrTSingleton<NrCharacterManager>.Instance.Get_Game_Guide();
        // The recommend setup must run before SetTalkText, because the recommend and enchant talk
        // texts read m_cNewItem and m_cCurrGeneralItem.
        if (m_cGuide != null)
        {
            //  아이템 추천 연출 예외처리
            SetItemRecommendDlg();
            //  대사 설정
            SetTalkText();
            SetButtonText();
        }
        else
        {
            // With no guide there is nothing to show. m_bIsShow is still false here, so OnClose
            // only restores the main UI and the characters.
            Close();
        }
    }

    /// <summary>
    /// Receives the portrait texture from Download_Texture. Any other object, including a null from
    /// a download that is not finished, goes to the base only and leaves the portrait unchanged.
    /// </summary>
    public override void Set_Value(object a_oObject)
    {
        base.Set_Value(a_oObject);

        if (a_oObject is UnityEngine.Texture2D)
        {
            m_dtPortrait.SetTexture((UnityEngine.Texture)(UnityEngine.Texture2D)a_oObject);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        // Undoes the hiding done in InitializeComponent, whether or not a follow-up runs.
        NrTSingleton<FormsManager>.Instance.Main_UI_Show(FormsManager.eMAIN_UI_VISIBLE_MODE.NONE);
        NrTSingleton<NrCharacterManager>.Instance.ShowHideAll(true);

        //  NPC 대화창 닫힐 때 강제 이동 함수 호출
        if (m_bIsShow)
        {
            // Guide types not listed here get nothing beyond the restore above. For item
            // recommend, OnOKButton returns before setting m_bIsShow, so this branch is reached
            // only through SetIsShow.
            switch ((GAME_Type.E_GAME_GUIDE)m_cGuide.m_nUnique)
            {
                case GAME_Type.E_GAME_GUIDE.ABILITYUP:
                    NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.GENERAL_CLASSUP_DLG);
                    break;
                case GAME_Type.E_GAME_GUIDE.LEVELUP:
                    NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.ENHANCE_LEVELUP_DLG);
                    break;
                case GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_SELL_MONEY:
                    // 아이템 판매 Packet
                    Common_Item.Send_Item_Sell_Money();
                    break;
                case GAME_Type.E_GAME_GUIDE.SOLDIER_ENCHANT:
                    NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.GENERAL_SENCHANT_DLG);
                    break;
                case GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_RECOMMEND:
                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.ITEM_RECOMMEND_DLG);
                    break;
                case GAME_Type.E_GAME_GUIDE.ITEM_ENCHANT:
                    NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.GENERAL_SENCHANT_DLG);
                    break;
            }
        }
    }

    /// <summary>
    /// Lets outside code decide whether the next Close performs the guide follow-up. This is the
    /// only route for the item-recommend case.
    /// </summary>
    public void SetIsShow(bool a_bIsShow)
    {
        m_bIsShow = a_bIsShow;
    }

    #region Private Function ( 기능 함수 )
    // 추천 아이템 처리
    private void SetItemRecommendDlg()
    {
        //  장비 추천 처리
        if (m_cGuide.m_nUnique == (int)GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_RECOMMEND)
        {
            //  장비 추천
            if (m_cGuide.m_lValue == 0)
            {
                //  혹시나 해당 하는 장수의 UniqueID가 없을 경우 에러를 내주십시요
                UnityEngine.Debug.LogError("해당하는 장수가 없습니다. 확인해주세요");
            }
            //  장비 추천할 장수를 찾는다.
            m_lGeneralID = (long)m_cGuide.m_lValue;
            // The guide's m_lValue2 is converted two ways: into a slot index to read the general's
            // current item, and into a position type to build the new item.
            NrGeneral cGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral((long)m_cGuide.m_lValue);
            m_cCurrGeneralItem = cGeneral.GetItem((short)Plugin_Item.GetEquipmentPos(m_cGuide.m_lValue2));
            //  추천 아이템 만듦
            m_cNewItem = Common_Item.GetItem(Plugin_Item.GetPosType(m_cGuide.m_lValue2), m_cGuide.m_lValue3);
            // Only logs the problem and keeps going, so the talk-text step still reads m_cNewItem.
            if (m_cNewItem == null)
            {
                UnityEngine.Debug.LogError("추천할 아이템이 null 입니다 확인해주세요");
            }

            //  장비를 추천하는 대사를 표시
            if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.ITEM_RECOMMEND_DLG))
            {
                //  대사창이 이미 존재할 경우 다른 추천 대사이므로 데이터만 교체 해주고 Refresh 함수를 호출한다.
                Item_Recommend_Dlg dlgItemRecommend = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ITEM_RECOMMEND_DLG) as Item_Recommend_Dlg;
                // If the recommend form is already open, its items are swapped and InitData is
                // re-run instead of opening a second instance.
                if (dlgItemRecommend != null)
                {
                    dlgItemRecommend.Set_Item(m_cNewItem, m_cCurrGeneralItem);
                    dlgItemRecommend.InitData();
                }
            }
            else
            {
                //  대사창이 없을 경우 대사창을 보여주고 데이트를 보낸다.
                Item_Recommend_Dlg dlgItemRecommend = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.ITEM_RECOMMEND_DLG) as Item_Recommend_Dlg;
                // Otherwise the form is loaded, given the items, and then shown, so it has data
                // when it first appears.
                if (dlgItemRecommend != null)
                {
                    dlgItemRecommend.Set_Item(m_cNewItem, m_cCurrGeneralItem);
                    dlgItemRecommend.Show();
                }
            }
        }
        else if (m_cGuide.m_nUnique == (int)GAME_Type.E_GAME_GUIDE.ITEM_ENCHANT)
        {
            //  강화 추천
            //  추천 아이템 만듦
            long lPosType = m_cGuide.m_lValue;
            // In the enchant case the fields shift: m_lValue is the position type and m_lValue2 is
            // the item unique. No general or current item is recorded.
            long lUnique = m_cGuide.m_lValue2;
            m_cNewItem = Common_Item.GetItem(Plugin_Item.GetPosType(lPosType), lUnique);
        }
    }
    //  NPC 초상화 텍스쳐 셋팅
    private void SetNPCPortrait()
    {
        string strNpcPortraitPath = string.Empty;
        // Every non-Android platform uses the iOS bundle path.
        if (TsPlatform.IsAndroid)
        {
            strNpcPortraitPath = "bundle/Portrait/512/gameguide_pot2_mobile_and";
        }
        else
        {
            strNpcPortraitPath = "bundle/Portrait/512/gameguide_pot2_mobile_ios";
        }

        //  texture 불러오기가 비동기 방식이므로 텍스쳐가 없을 경우 NULL이 올 수 있어주으
        Set_Value(NrTSingleton<FormsManager>.Instance.Download_Texture(strNpcPortraitPath, (G_ID)WindowID));
    }
    //  대사 텍스트 셋팅 및 예외처리
    private void SetTalkText()
    {
        string strText = string.Empty;
        // strText starts empty. ReplaceParam writes the result into it, built from strBaseText
        // with each named parameter substituted.
        string strBaseText = NrTSingleton<NrTable_Game_Guide_Manager>.Instance.Get_TalkText(m_cGuide.m_nUnique); ;
        //  예외처리 필요한 텍스트
        switch ((GAME_Type.E_GAME_GUIDE)m_cGuide.m_nUnique)
        {
            // The "point" value comes from the player's own character detail, not from the guide.
            case GAME_Type.E_GAME_GUIDE.ABILITYUP:
                //  휘장포인트
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strBaseText, "point", NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)Protocol.CHAR_DETAIL.noReplaceSoldierPoint));
                break;
            case GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_SELL_MONEY:
                //  파는 아이템
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strBaseText, "sellmoney", m_cGuide.m_lValue);
                break;
            case GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_RECOMMEND:
                //	추천 아이템 이름
                string strNewItemName = string.Format("+{0} {1}", m_cNewItem.m_shRank, Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_cNewItem.m_lUnique));
                string strTranName = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(m_lGeneralID);

                // With an empty slot, only the general's name and the new item go into the guide
                // table's template.
                if (m_cCurrGeneralItem == null)
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strBaseText, "CharName", strTranName, "ItemName", strNewItemName);
                }
                else
                {
                    string strCurItemName = string.Format("+{0} {1}", m_cCurrGeneralItem.m_shRank, Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_cCurrGeneralItem.m_lUnique));
                    // When the slot is already filled, the template comes from the Helper text
                    // table instead. ItemName1 is the current item and ItemName2 the new one, e.g.
                    // "+3 name" against "+5 name".
                    strBaseText = NrTSingleton<TableText>.Instance.GetText("Helper", "110");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strBaseText, "CharName", strTranName, "ItemName1", strCurItemName, "ItemName2", strNewItemName);
                }
                break;
            case GAME_Type.E_GAME_GUIDE.ITEM_ENCHANT:
                string strItemName = string.Format("+{0} {1}", m_cNewItem.m_shRank, Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_cNewItem.m_lUnique));
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strBaseText, "ItemName", strItemName);
                break;
            // Guides without parameters show the table text unchanged.
            default:
                strText = strBaseText;
                break;
        }

        m_flbTalkLabel.SetFlashLabel(strText);
    }
    //  버튼 텍스트 셋팅
    private void SetButtonText()
    {
        // The OK label is looked up per guide type, just like the talk text.
        m_btOK.Text = NrTSingleton<NrTable_Game_Guide_Manager>.Instance.Get_ButtonText(m_cGuide.m_nUnique);
    }
    //  확인 버튼
    private void OnOKButton(IUIObject obj)
    {
        // Both button handlers remove the guide from the character manager before doing anything
        // else.
        NrTSingleton<NrCharacterManager>.Instance.Remove_Game_Guide(m_cGuide.m_nUnique);
        //  강제 이동하기 전에 아이템 추천일 경우 장착함수 호출 후 다이얼로그 닫기함수를 호출 한다.
        if (m_cGuide.m_nUnique == (int)GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_RECOMMEND)
        {
            // For item recommend, OK only sends the equip request for the new item to the general
            // and returns. The dialog stays open and m_bIsShow stays false.
            Common_Item.Send_Inven_To_Equip(m_cNewItem, m_lGeneralID);
            return;
        }
        //  강제 이동 실행 
        m_bIsShow = true;
        Close();
    }
    //  닫기 버튼
    private void OnCloseButton(IUIObject obj)
    {
        NrTSingleton<NrCharacterManager>.Instance.Remove_Game_Guide(m_cGuide.m_nUnique);
        //  추가된 UI가 있을경우 닫아줌
        if (m_cGuide.m_nUnique == (int)GAME_Type.E_GAME_GUIDE.E_GAME_GUIDE_ITEM_RECOMMEND)
        {
            // The companion recommend form is closed here, since OnClose closes it only when
            // m_bIsShow is true.
            NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.ITEM_RECOMMEND_DLG);
        }
        Close();
    }
    #endregion
}
