/*
 * Three item-upgrade dialogs: a merge window where a target item is combined with a chosen
 * material item, a result window that plays a star-rating animation for the merged item, and a
 * reinforce (rank-up) window with optional jewel checkboxes. In the merge window, SetItem fills
 * the left slot. The select button lists candidate materials from the inventory, and
 * SetSelectItemInfo fills the right slot and enables the upgrade button. Upgrade opens an
 * OK/Cancel box whose OK callback checks the cost and sends GS_ITEM_MERGE_REQ. While
 * DummyItemMerge.IsActive is set, both the selection and the request are replaced by hard-coded
 * tutorial items, and the result window opens directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item_Merge_Dlg : Form
{
    /// <summary>
    /// Background texture, loaded once in OnInitComponent by SetBackGround.
    /// </summary>
    private UITexture				m_DT_PubBG;
    private UILabel					m_La_CostNum;
    private UISprite				m_DT_CostIcn;
    private UILabel					m_La_UserSilver;
    private UITexture				m_DT_ItemImg_1;
    private UILabel					m_La_ItemName_1;
    private UILabel					m_La_MaxLevelText_1;
    private UILabel					m_La_LevelText_1;
    private UILabel					m_La_ExpNum_1;
    private UISlider				m_PB_ExpGauge_1;
    private UITextButton			m_BT_Upgrade;
    /// <summary>
    /// One star sprite per grade slot for the target item; its length follows Item.MAX_GRADE_NUM,
    /// and OnInitComponent binds each entry by index.
    /// </summary>
    private UISprite[]				m_DT_Grade1 = new UISprite[(int)Item.MAX_GRADE_NUM];
    private UISprite[]				m_DT_Grade2 = new UISprite[(int)Item.MAX_GRADE_NUM];
    private UITextButton			m_Button_Select;
    private UITexture				m_DT_ItemImg_2;
    private UILabel					m_La_ItemName_2;
    private UILabel					m_La_MaxLevelText_2;
    private UILabel					m_La_LevelText_2;
    private UILabel					m_La_ExpNum_2;
    private UISlider				m_PB_ExpGauge_2;

    /// <summary>
    /// Target item shown in the left slot; SetInfo, OnClickItemSelect and Request_ItemMerge all
    /// dereference it, so SetItem must have received a non-null item first.
    /// </summary>
    private Plugin_Item.GameItem	m_Item;
    /// <summary>
    /// Material chosen through SetSelectItemInfo; Request_ItemMerge sends it as the item to be
    /// consumed.
    /// </summary>
    private Plugin_Item.GameItem	m_SelectItem;

    public Item_Merge_Dlg()
    {
    }

    public override void OnInitComponent()
    {
        UITextButton button = GetControl<UITextButton>("BT_Close");
        button.Click = delegate(UITextButton obj)
        {
            Close();
        };

        m_DT_PubBG = GetControl<UITexture>("DT_PubBG");
        // m_DT_PubBG must already be assigned here, because SetBackGround writes to it.
        SetBackGround();

        m_La_CostNum = GetControl<UILabel>("La_CostNum");
        m_DT_CostIcn = GetControl<UISprite>("DT_CostIcn");
        m_La_UserSilver = GetControl<UILabel>("La_UserSilver");
        m_DT_ItemImg_1 = GetControl<UITexture>("DT_ItemImg_1");
        m_La_ItemName_1 = GetControl<UILabel>("La_ItemName_1");
        m_La_MaxLevelText_1 = GetControl<UILabel>("La_MaxLevelText_1");
        m_La_LevelText_1 = GetControl<UILabel>("La_LevelText_1");

        m_La_ExpNum_1 = GetControl<UILabel>("La_ExpNum_1");
        m_PB_ExpGauge_1 = GetControl<UISlider>("PB_ExpGauge_1");

        // Builds names such as "DT_Grade1_0" and "DT_Grade2_0", so the form needs one control of
        // each pattern for every index below MAX_GRADE_NUM.
        for (int icnt = 0; icnt < m_DT_Grade1.Length; icnt++)
        {
            string strControlName = string.Format("DT_Grade1_{0}", icnt);
            m_DT_Grade1[icnt] = GetControl<UISprite>(strControlName);

            strControlName = string.Format("DT_Grade2_{0}", icnt);
            m_DT_Grade2[icnt] = GetControl<UISprite>(strControlName);
        }

        m_BT_Upgrade = GetControl<UITextButton>("BT_Upgrade");
        m_BT_Upgrade.Click = OnClickItemMerge;

        m_Button_Select = GetControl<UITextButton>("Button_Select");
        m_Button_Select.Click = OnClickItemSelect;
        m_DT_ItemImg_2 = GetControl<UITexture>("DT_ItemImg_2");
        m_La_ItemName_2 = GetControl<UILabel>("La_ItemName_2");
        m_La_MaxLevelText_2 = GetControl<UILabel>("La_MaxLevelText_2");
        m_La_LevelText_2 = GetControl<UILabel>("La_LevelText_2");

        m_La_ExpNum_2 = GetControl<UILabel>("La_ExpNum_2");
        m_PB_ExpGauge_2 = GetControl<UISlider>("PB_ExpGauge_2");
    }

    public override void OnInitData()
    {
        // Starts the material slot with the "I_ItemAdd" sprite; SetSelectItemInfo later swaps it
        // for the filled-slot sprite.
        m_Button_Select.Init_BgSprite("I_ItemAdd");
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
    /// Loads the shared territory background through ResourceCache; on a failed load it logs a
    /// warning and leaves the texture unchanged.
    /// </summary>
    void SetBackGround()
    {
        string strResPath = "Texture/Territory/";

        Texture2D texture = Teldetec.Memory.ResourceCache.LoadFromResources(strResPath + "territory_general_bg") as Texture2D;

        if (texture != null)
        {
            m_DT_PubBG.mainTexture = texture;
        }
        else
        {
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
        }
    }

    /// <summary>
    /// Stores the item even when it is null, so a later null call clears m_Item, but the display is
    /// only refreshed for a non-null item.
    /// </summary>
    public void SetItem(Plugin_Item.GameItem item)
    {
        m_Item = item;

        if (m_Item == null)
        {
            return;
        }

        SetInfo();
    }

    /// <summary>
    /// Resets the dialog to the no-material state: layer 5 shown, layer 4 hidden, and the upgrade
    /// button disabled until SetSelectItemInfo runs.
    /// </summary>
    public void SetInfo()
    {
        SetShowLayer(4, false);
        SetShowLayer(5, true);

        // Shows the owned count of item 600041, the same id GetCostIcnImage maps to the silver
        // sprite and Request_ItemMerge compares against the cost.
        m_La_UserSilver.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600041));

        m_BT_Upgrade.isEnabled = false;

        m_DT_ItemImg_1.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_Item.m_lUnique);
        m_La_ItemName_1.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Item.m_lUnique);
        
        string strText = string.Empty;
        // ReplaceParam fills the "Level" placeholder of interface text 993 with the item's max
        // level and writes the result into strText through the ref argument.
        NrTSingleton< CTextParser >.Instance.ReplaceParam( ref strText,
                    NrTSingleton<TableText>.Instance.GetTextByInterface("993"),
                    "Level", Item_Total_Manager.Get_Instance().GetItemMaxLevel( m_Item.m_lUnique ) );
        m_La_MaxLevelText_1.text = strText;

        // Lights one star per rank point; for example, rank 2 with five slots gives stars at 0 and
        // 1 and background sprites at 2, 3 and 4.
        for (int icnt = 0; icnt < (int)Item.MAX_GRADE_NUM; icnt++)
        {
            if (icnt < m_Item.m_shRank)
            {
                m_DT_Grade1[icnt].spriteName = "Win_I_Star";
            }
            else
            {
                m_DT_Grade1[icnt].spriteName = "Win_I_StarBG";
            }
        }

        strText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText,
                    NrTSingleton<TableText>.Instance.GetTextByInterface("155"),
                    "GLV", m_Item.m_nLevel);
        m_La_LevelText_1.text = strText;

        m_La_ExpNum_1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("994");
        // The gauge is always drawn full, and the label uses fixed text 994 instead of a computed
        // experience figure.
        m_PB_ExpGauge_1.value = 1.0f;

        // The cost item and its amount both come from the rank table keyed by the target's rank.
        // The icon sprite is resolved first, and its atlas is then looked up by that sprite name.
        long lCostItemUnique = Item_Rank_Manager.Get_Instance().GetMergeNeedItemUnique(m_Item.m_shRank);

        m_La_CostNum.text = Item_Rank_Manager.Get_Instance().GetMergeNeedItemNum(m_Item.m_shRank).ToString();
        m_DT_CostIcn.spriteName = GetCostIcnImage(lCostItemUnique);
        m_DT_CostIcn.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_CostIcn.spriteName);
    }

    /// <summary>
    /// Public entry for the chosen material. A null item clears m_SelectItem but leaves the slot
    /// and the enabled state of the upgrade button as they were.
    /// </summary>
    public void SetSelectItemInfo(Plugin_Item.GameItem item)
    {
        m_SelectItem = item;

        if (m_SelectItem == null)
        {
            return;
        }

        // Flips the layers set by SetInfo so the material details replace the empty-slot view,
        // then enables the upgrade.
        SetShowLayer(4, true);
        SetShowLayer(5, false);

        m_BT_Upgrade.isEnabled = true;

        m_Button_Select.Init_BgSprite("Win_I_GunzuSlot02");

        m_DT_ItemImg_2.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_SelectItem.m_lUnique);
        m_La_ItemName_2.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_SelectItem.m_lUnique);

        string strText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText,
            NrTSingleton<TableText>.Instance.GetTextByInterface("993"),
            "Level", Item_Total_Manager.Get_Instance().GetItemMaxLevel( m_SelectItem.m_lUnique ) );
        m_La_MaxLevelText_2.text = strText;

        for (int icnt = 0; icnt < (int)Item.MAX_GRADE_NUM; icnt++)
        {
            if (icnt < m_SelectItem.m_shRank)
            {
                m_DT_Grade2[icnt].spriteName = "Win_I_Star";
            }
            else
            {
                m_DT_Grade2[icnt].spriteName = "Win_I_StarBG";
            }
        }

        strText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText,
                NrTSingleton<TableText>.Instance.GetTextByInterface("155"),
                "GLV", m_SelectItem.m_nLevel);
        m_La_LevelText_2.text = strText;

        m_La_ExpNum_2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("994");
        m_PB_ExpGauge_2.value = 1.0f;
    }

    /// <summary>
    /// Maps a cost item id to its small icon sprite. Any unlisted id returns an empty string, which
    /// SetInfo then uses for the atlas lookup as well.
    /// </summary>
    private string GetCostIcnImage(long itemUnique)
    {
        switch (itemUnique)
        {
            case 600001: return "Win_I_RiceS";
            case 600011: return "Win_I_WoodS";
            case 600021: return "Win_I_CopperS";
            case 600031: return "Win_I_IronS";
            case 700001: return "Win_I_GoldS";
            case 600041: return "Win_I_SilverS";
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds a single fake inventory item (id 1003, level 5, rank 1, one option buff) and hands it
    /// to the item list through its tutorial entry, so no real inventory is read.
    /// </summary>
    void ItemMergeTutorial()
    {
        int iMergeItemCount = 1;
        Plugin_Item.GameItem[] game_item = new Plugin_Item.GameItem[iMergeItemCount];

        for (int icnt = 0; icnt < iMergeItemCount; icnt++)
        {
            game_item[icnt] = new Plugin_Item.GameItem();
            game_item[icnt].m_lUnique = 1003;
            game_item[icnt].m_nLevel = 5;
            game_item[icnt].m_shRank = 1;
            game_item[icnt].m_Option[0].m_BuffUnique = 7204;
            game_item[icnt].m_byPosType = (byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY;
            game_item[icnt].m_shPosItem = 0;
        }

        ItemList_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<ItemList_Dlg>(G_ID.ITEMLIST_DLG);

        if (dlg != null)
        {
            dlg.SetTutorialItemMergeInfo(game_item);
        }
    }

    #region Callback Function
    void OnClickItemSelect(UITextButton obj)
    {
        if (DummyItemMerge.IsActive)
        {
            // 아이템 합성 튜토리얼
            ItemMergeTutorial();
            // Reports the button press to the event-condition system so tutorial steps waiting on
            // "Button_Select" can advance.
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_MERGE_DLG, "Button_Select", null);
            return;
        }

        // 인벤토리에서 해당 아이템으로 합성가능한 아이템 얻기
        Plugin_Item.GameItem[] item = Common_Item.GetMergeItems((int)Plugin_Item.E_ITEM_POSTYPE.INVENTORY,
            m_Item.m_lUnique,
            m_Item.m_lID,
            m_Item.m_shRank);

        // No merge candidates: plays the common fail sound and posts notify text 718 instead of
        // opening the list.
        if (item.Length == 0)
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "FAIL_COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("718"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            return;
        }

        // The list dialog is opened through UIMgr and filled only if Open returned an instance.
        ItemList_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<ItemList_Dlg>(G_ID.ITEMLIST_DLG);

        if (dlg != null)
        {
            dlg.SetItemMergeInfo(item);
        }
    }

    /// <summary>
    /// Only asks for confirmation; the request itself is sent from Request_ItemMerge when OK is
    /// chosen. The tutorial trigger fires even if the message box failed to load.
    /// </summary>
    void OnClickItemMerge(UITextButton obj)
    {
        MsgBoxUI msgBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG);

        if (msgBoxUI != null)
        {
            string strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("1145");
            string strDesc = NrTSingleton<TableText>.Instance.GetTextByMessageBox("635");

            // Passes Request_ItemMerge as the OK callback; the three null arguments leave the
            // other callbacks and their state unset.
            msgBoxUI.SetMsg(Request_ItemMerge, null, null, null, strTitle, strDesc, string.Empty, eMsgType.MB_OK_CANCEL);
            msgBoxUI.Open<MsgBoxUI>();
        }

        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_MERGE_DLG, "BT_Upgrade", null);
    }

    /// <summary>
    /// OK handler of the confirm box. In tutorial mode it shows a fabricated rank-2 result (id
    /// 1101) without contacting the server. Otherwise it checks the cost and sends the merge
    /// packet.
    /// </summary>
    void Request_ItemMerge(MsgBoxUI a_cthis, object a_oObject)
    {
        if (DummyItemMerge.IsActive)
        {
            Item_Merge_Result_Dlg dlg = container.Open_SubForm<Item_Merge_Result_Dlg>(G_ID.ITEM_MERGE_RESULT_DLG);

            if (dlg != null)
            {
                Plugin_Item.GameItem item = new Plugin_Item.GameItem();
                item.m_lUnique = 1101;
                item.m_shRank = 2;
                dlg.SetItem(item);
            }
        }
        else
        {
            // The needed amount is read again from the rank table rather than from the label. For
            // example, with a need of 5000 and 4200 owned, notify 134 is posted and nothing is
            // sent.
            if (Item_Rank_Manager.Get_Instance().GetMergeNeedItemNum(m_Item.m_shRank) > Common_Item.GetItemNum(600041))
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("134"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
                return;
            }

            // Locks inventory refresh before sending so the inventory does not refresh while the
            // merge reply is pending; the unlock is not in these dialogs.
            InvenRefreshLock.Lock();

            PROTOCOL.GAME.GS_ITEM_MERGE_REQ pakMergeSendMsg = new PROTOCOL.GAME.GS_ITEM_MERGE_REQ();
                
            // 합성 당할 아이템
            pakMergeSendMsg.m_TargetItem.Set_Item(m_Item);
                
            // 합성시켜 버릴 아이템
            pakMergeSendMsg.m_UseItem.Set_Item(m_SelectItem);

            PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_MERGE_REQ, pakMergeSendMsg);
        }
    }
    #endregion
}

/// <summary>
/// Shows the item produced by a merge. Its stars are revealed over time through Update and the
/// effect Finish callback, and closing it also closes the merge dialog.
/// </summary>
public class Item_Merge_Result_Dlg : Form, IUpdateable
{
    private UITextButton		m_BT_Close;
    private UITexture			m_DT_ItemImg;
    private UILabel				m_La_ItemName;
    /// <summary>
    /// Star sprites bound as "DT_Grade0", "DT_Grade1" and so on; m_Index picks the one currently
    /// animated.
    /// </summary>
    private UISprite[]			m_DT_Grade = new UISprite[(int)Item.MAX_GRADE_NUM];
    private UITexture			m_DT_Empty;

    private Plugin_Item.GameItem m_Item;
    BaseEffect					m_Effect;
    BaseEffect					m_LevelUpEffect;
    /// <summary>
    /// Index of the star that the next rating effect targets; SetInfo advances it past the stars
    /// that are lit at once.
    /// </summary>
    int							m_Index;
    /// <summary>
    /// Countdown before the first rating effect; SetInfo sets it to 1 second only when the upgrade
    /// effect was created.
    /// </summary>
    float						m_EffectTime;
    /// <summary>
    /// Delay in seconds before layers 1 and 2, hidden in OnInitComponent, are revealed by Update.
    /// </summary>
    float						m_StartTime = 0.5f;

    public Item_Merge_Result_Dlg()
    {
    }

    public override void OnInitComponent()
    {
        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = On_Click_Close;

        m_DT_ItemImg = GetControl<UITexture>("DT_ItemImg");
        m_La_ItemName = GetControl<UILabel>("La_ItemName");

        for (int icnt = 0; icnt < m_DT_Grade.Length; icnt++)
        {
            string strControlName = string.Format("DT_Grade{0}", icnt);
            m_DT_Grade[icnt] = GetControl<UISprite>(strControlName);
        }

        m_DT_Empty = GetControl<UITexture>("DT_Empty");

        SetShowLayer(1, false);
        SetShowLayer(2, false);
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

    /// <summary>
    /// Closing the result also closes the merge dialog if it is open, and destroys both effects
    /// right away so none outlive the window.
    /// </summary>
    public override void OnClose()
    {
        Item_Merge_Dlg merge = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Item_Merge_Dlg>(G_ID.ITEM_MERGE_DLG);

        if( merge != null )
        {
            merge.Close();
        }

        if (m_Effect != null)
        {
            m_Effect.SetDestroyTime(0.0f);
            m_Effect = null;
        }

        if( m_LevelUpEffect != null )
        {
            m_LevelUpEffect.SetDestroyTime(0.0f);
            m_LevelUpEffect = null;
        }
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Called every frame with Time.deltaTime. Each timer only counts while positive, so the reveal
    /// and the first star effect each fire once per countdown.
    /// </summary>
    public void Update()
    {
        if (m_StartTime > 0.0f)
        {
            m_StartTime -= Time.deltaTime;
            if (m_StartTime <= 0.0f)
            {
                SetShowLayer(1, true);
                SetShowLayer(2, true);
            }
        }
        
        if( m_EffectTime > 0.0f )
        {
            m_EffectTime -= Time.deltaTime;
            // Strict less-than: the effect is created on the frame where the timer passes below
            // zero, and the timer then stays non-positive, so this block does not repeat.
            if( m_EffectTime < 0.0f )
            {
                m_Effect = BaseEffectManager.GetInstance().CreateUnit(
                    m_DT_Grade[m_Index].gameObject,
                    "fx_UI_rating",
                    0.7f);

                if( m_Effect != null )
                {
                    // Shifts the effect 25 units right of the star sprite's world position.
                    m_Effect.SetPosition(new Vector3(
                        m_DT_Grade[m_Index].gameObject.transform.position.x + 25.0f,
                        m_DT_Grade[m_Index].gameObject.transform.position.y,
                        m_DT_Grade[m_Index].gameObject.transform.position.z));

                    // EffectCompleted runs when this effect finishes and lights the star it
                    // covered.
                    m_Effect.Finish = EffectCompleted;
                }
            }
        }
    }

    #region Callback Function
    /// <summary>
    /// Clears the tutorial flag before closing so later merges use the real inventory and server
    /// path.
    /// </summary>
    void On_Click_Close(UITextButton obj)
    {
        DummyItemMerge.IsActive = false;
        Close();
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_MERGE_RESULT_DLG, "BT_Close", null);
    }
    #endregion

    /// <summary>
    /// Resets m_Index before SetInfo recounts the pre-lit stars; calling SetItem again restarts the
    /// count.
    /// </summary>
    public void SetItem(Plugin_Item.GameItem item)
    {
        m_Item = item;
        m_Index = 0;
        SetInfo();
    }

    void SetInfo()
    {
        m_DT_ItemImg.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_Item.m_lUnique);
        m_La_ItemName.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Item.m_lUnique);

        // Lights all stars but the last right away, leaving m_Index on the last one. For rank 3,
        // stars 0 and 1 are set, m_Index becomes 2, and the effect later lights star 2.
        for( int i = 0; i < m_Item.m_shRank - 1; ++i )
        {
            m_DT_Grade[i].spriteName = "Win_I_Star";
            m_Index++;
        }

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "WEAPON_UPGRADE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // The upgrade effect has an infinite lifetime, so it stays until OnClose destroys it.
        m_LevelUpEffect = BaseEffectManager.GetInstance().CreateUnit(
            m_DT_Empty.gameObject,
            "fx_UI_upgrade",
            new Vector3(1.0f, 1.0f, 1.0f),
            float.PositiveInfinity);

        if( m_LevelUpEffect != null )
        {
            // Fixed offset from the DT_Empty anchor: 80 right, 154 down and 0.112 in depth.
            m_LevelUpEffect.SetPosition( new Vector3( m_DT_Empty.gameObject.transform.position.x + 80.0f,
                                                      m_DT_Empty.gameObject.transform.position.y - 154.0f,
                                                      m_DT_Empty.gameObject.transform.position.z + 0.112f));
            m_EffectTime = 1.0f;
        }
    }

    /// <summary>
    /// Finish callback of the rating effect: lights the star at m_Index. If stars remain, it
    /// releases the current effect, advances the index and chains a new effect to this same method.
    /// After SetInfo, m_Index already equals rank minus one, so the chain stops after that one
    /// star.
    /// </summary>
    public void EffectCompleted()
    {
        if( m_Effect != null )
        {
            m_DT_Grade[m_Index].spriteName = "Win_I_Star";

            if( m_Index < (m_Item.m_shRank - 1) )
            {
                m_Effect.SetDelayTime(0.0f);
                m_Effect = null;
                ++m_Index;
                
                m_Effect = BaseEffectManager.GetInstance().CreateUnit(
                    m_DT_Grade[m_Index].gameObject,
                    "fx_UI_rating",
                    0.7f);

                m_Effect.SetPosition(new Vector3(
                    m_DT_Grade[m_Index].gameObject.transform.position.x + 25.0f,
                    m_DT_Grade[m_Index].gameObject.transform.position.y,
                    m_DT_Grade[m_Index].gameObject.transform.position.z));

                m_Effect.Finish = EffectCompleted;
            }
        }
    }
}

/// <summary>
/// Reinforce dialog built on the EzForm framework. It shows current and next-level option values,
/// the success rate and the cost, and sends GS_ITEM_REINFORCE_REQ with the two jewel flags.
/// </summary>
public class Item_RankUp_Dlg : UnityForms.EzForm
{
    private UnityForms.DrawTexture	m_DT_ItemImg_1;
    private UnityForms.Label		m_La_ItemName_1;
    /// <summary>
    /// Five rows of option title, current value and next value; SetComponent binds them by index
    /// and SetInfo hides rows with no option.
    /// </summary>
    private UnityForms.Label[]		m_La_Option_Title = new UnityForms.Label[5];
    private UnityForms.Label[]		m_La_NowOption_0 = new UnityForms.Label[5];
    private UnityForms.Label[]		m_La_NowOption_1 = new UnityForms.Label[5];

    private UnityForms.Label		m_La_CostNum;
    private UnityForms.Label		m_La_UserSilver;

    private UnityForms.Button		m_BT_Upgrade;

    private UnityForms.Label		m_La_SuccProb;

    private UnityForms.CheckBox		m_CB_AddItem;
    private UnityForms.CheckBox		m_CB_ProtectionItem;

    private Plugin_Item.GameItem	m_Item;
    /// <summary>
    /// Cost of the next reinforce level, cached by SetInfo and checked again against the owned
    /// count on upgrade.
    /// </summary>
    private int						m_ReinforceCost;
    /// <summary>
    /// Flags mirrored from the two checkboxes and sent with the request; the red flag also raises
    /// the displayed success rate.
    /// </summary>
    private bool					m_bRedJewel;
    private bool					m_bBlueJewel;

    public Item_RankUp_Dlg()
    {
    }

    public override void InitializeComponent()
    {
        // 스킨 로딩
        UnityForms.EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Item/DLG_Item_RankUp_mobile", G_ID.RANKUP_DLG, true);
        SetScreenCenter();
        ShowBlackBG();
        Draggable = false;
    }

    public override void SetComponent()
    {
        var closeBtn = (GetControl("BT_Close") as UnityForms.Button);
        SetCloseButton(closeBtn);

        m_DT_ItemImg_1 = (GetControl("DT_ItemImg_1") as UnityForms.DrawTexture);
        m_La_ItemName_1 = (GetControl("La_ItemName_1") as UnityForms.Label);

        for(int i=0; i<5; ++i)
        {
            m_La_Option_Title[i]	= (GetControl(("La_Option_Title_" + i.ToString())) as UnityForms.Label);
            m_La_NowOption_0[i]		= (GetControl(("La_NowOption_0_" + i.ToString())) as UnityForms.Label);
            m_La_NowOption_1[i]		= (GetControl(("La_NowOption_1_" + i.ToString())) as UnityForms.Label);
        }

        m_La_CostNum = (GetControl("La_CostNum") as UnityForms.Label);
        m_La_UserSilver = (GetControl("La_UserSilver") as UnityForms.Label);

        m_BT_Upgrade = (GetControl("BT_Upgrade") as UnityForms.Button);
        m_BT_Upgrade.Click = OnClickItemReinforce;

        m_La_SuccProb = (GetControl("La_SuccProb") as UnityForms.Label);

        m_CB_AddItem = (GetControl("CB_AddItem") as UnityForms.CheckBox);
        // Jewel checkboxes report through CheckedChanged, so the flags follow every toggle and not
        // only clicks on the upgrade button.
        m_CB_AddItem.CheckedChanged += OnClickRedJewel;
        
        m_CB_ProtectionItem = (GetControl("CB_ProtectionItem") as UnityForms.CheckBox);
        m_CB_ProtectionItem.CheckedChanged += OnClickBlueJewel;
    }

    public override void AfterShow()
    {
		// Reads the depth before the framework's AfterShow and writes it back around that step so
		// the dialog's z position is kept.
		float z = GetLocation().z;
        Inventory_Tooltip_Dlg tooltip_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
		SetLocationZ(z);
		base.AfterShow();
	}

    /// <summary>
    /// A null item closes the dialog instead of drawing it, since SetInfo dereferences the item.
    /// </summary>
    public void SetItem(Plugin_Item.GameItem item)
    {
        m_Item = item;

        if (m_Item == null)
        {
            Close();
            return;
        }

        SetInfo();
    }

    void SetInfo()
    {
        m_DT_ItemImg_1.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(m_Item.m_lUnique));
        m_La_ItemName_1.SetText(Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Item.m_lUnique));

        // Option lists are fetched for the current and the next reinforce level; the rows pair the
        // same index from both lists.
        short reinforce = (short)m_Item.m_Reinforce;
        List<Plugin_Item.ItmeOptionInfo> itemOptionInfo = Common_Item.GetItemInfoList(m_Item, reinforce);
        ++reinforce;
        List<Plugin_Item.ItmeOptionInfo> nextItemOptionInfo = Common_Item.GetItemInfoList(m_Item, reinforce);

        for (int icnt = 0; icnt < m_La_Option_Title.Length; icnt++)
        {
            if (itemOptionInfo.Count <= icnt)
            {
                m_La_Option_Title[icnt].Visible = false;
                m_La_NowOption_0[icnt].Visible = false;
                m_La_NowOption_1[icnt].Visible = false;
            }
            else
            {
                BUFF_KIND score = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData((int)itemOptionInfo[icnt].function);
                // Rows whose buff id is missing from the buff table are skipped and keep whatever
                // text and visibility they had before.
                if (score == null)
                    continue;
                
                float n_NowScore = itemOptionInfo[icnt].value;
                float n_NextScore = nextItemOptionInfo[icnt].value;

                m_La_Option_Title[icnt].SetText(NrTSingleton<TableText>.Instance.GetTextByInterface(score.Interface_Text_Lang));

                string strNowScore = string.Empty;
                string strNextScore = string.Empty;

                // For IsPercent 0, the stored value is divided by 100, so 1250 displays as "12.5".
                // Otherwise the "#.#" format rounds to one decimal, so 12.34 shows "12.3", and a
                // value of 0 prints as an empty string.
                if (score.IsPercent == 0)   // 0 정수, 1 실수
                {
                    n_NowScore /= 100.0f;
                    n_NextScore /= 100.0f;
                    strNowScore = n_NowScore.ToString();
                    strNextScore = n_NextScore.ToString();
                }
                else
                {
                    strNowScore = string.Format("{0:#.#}", n_NowScore);
                    strNextScore = string.Format("{0:#.#}", n_NextScore);
                }

                m_La_NowOption_0[icnt].SetText(strNowScore);
                m_La_NowOption_1[icnt].SetText(strNextScore);
            }
        }

        m_La_UserSilver.SetText(Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600041)));

        long lQualityLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
        // The rate and cost are looked up for the next level, current reinforce + 1, by the item's
        // quality level; the table value is divided by 100, so 7500 shows as 75.
        float fSuccessRate = Item_Rank_Manager.Get_Instance().Get_ItemSueccess_Rate(lQualityLevel, m_Item.m_Reinforce + 1);
        fSuccessRate /= 100.0f;

        string strText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("176"), "winrate", Plugin_Common.Number_Format(fSuccessRate));

        m_La_SuccProb.SetText(strText);

        m_ReinforceCost = Item_Rank_Manager.Get_Instance().Get_ItemReinforce_Cost(lQualityLevel, m_Item.m_Reinforce + 1);
        m_La_CostNum.SetText(m_ReinforceCost.ToString());
    }

    void OnClickItemReinforce(IUIObject obj)
    {
        // Every failed check below shows the same notify text 2448 and sends nothing.
        if (m_ReinforceCost > Common_Item.GetItemNum(600041))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            return;
        }

        // Each checked jewel requires at least one of its item id in the inventory: 700902 for red
        // and 700903 for blue.
        if (m_bRedJewel && 1 > Common_Item.GetItemNum(700902))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            return;
        }

        if (m_bBlueJewel && 1 > Common_Item.GetItemNum(700903))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
            return;
        }

        // Inventory refresh is locked before the packet goes out, as in the merge request.
        InvenRefreshLock.Lock();

        PROTOCOL.GAME.GS_ITEM_REINFORCE_REQ pakMergeSendMsg = new PROTOCOL.GAME.GS_ITEM_REINFORCE_REQ();
    
        // 강화 당할 아이템
        pakMergeSendMsg.m_TargetItem.Set_Item(m_Item);
        pakMergeSendMsg.m_bRedJewel = m_bRedJewel;
        pakMergeSendMsg.m_bBlueJewel = m_bBlueJewel;

        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_REINFORCE_REQ, pakMergeSendMsg);
    }

    /// <summary>
    /// Recomputes the shown success rate whenever the red checkbox toggles. The jewel bonus
    /// constant is added before the division by 100, so it uses the same units as the table rate:
    /// for example, 5000 + 1000 shows 60.
    /// </summary>
    void OnClickRedJewel(IUIObject obj)
    {
        m_bRedJewel = m_CB_AddItem.isChecked();

        long lQualityLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
        float fSuccessRate = Item_Rank_Manager.Get_Instance().Get_ItemSueccess_Rate(lQualityLevel, m_Item.m_Reinforce + 1);
        if (m_bRedJewel == true)
        {
            fSuccessRate += COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.RankUpSuccessRateJewelRed);
        }

        fSuccessRate /= 100.0f;
        if (fSuccessRate > 100.0f)
            fSuccessRate = 100.0f;

        string strText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("176"), "winrate", Plugin_Common.Number_Format(fSuccessRate));

        m_La_SuccProb.SetText(strText);
    }

    /// <summary>
    /// Only records the protection flag; it does not change the displayed rate and is read when the
    /// request is built.
    /// </summary>
    void OnClickBlueJewel(IUIObject obj)
    {
        m_bBlueJewel = m_CB_ProtectionItem.isChecked();
    }
}
