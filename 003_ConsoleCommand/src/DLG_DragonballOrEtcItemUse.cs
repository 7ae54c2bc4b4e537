/*
 * A dialog that offers a choice of item to use on a target player. Slot one holds the item tied to
 * the open mode, and slot two holds DRAGON_BALL, which is not shown on iPhone. The static
 * Condition methods decide whether a mode applies to a player. ShowDlg stores the target and mode,
 * sets the texts and fills each slot through SetItemControll, which preselects the first slot
 * whose item is owned. OnBtnUse sends something only in Rebirth mode, where SendPacketRebirth
 * orders the rebirth with the chosen item. Both buttons close the form at once.
 */
using UnityEngine;
using UnityForms;

// ¶§¹è/±âÅ¸ ¾ÆÀÌÅÛ »ç¿ë
public class DLG_DragonballOrEtcItemUse : EzForm
{
    /// <summary>
    /// eType_Max is matched by no case in ShowDlg or ConditionCheck, so it falls to their defaults.
    /// </summary>
    public enum OPEN_TYPE
    {
        eType_Rebirth,              // ºÎ»ýÈ¸º¹ UI
        eType_AutoBattle,           // ÀÚµ¿Àü¼­ UI
        eType_AutoBattleCheck,      // ÀÚµ¿Àü¼­ Ã¼Å©
        eType_ActionPower,          // ¾×¼ÇÆÄ¿ö È¸º¹
        eType_Max,
    }

    /// <summary>
    /// Item unique IDs used for name, texture and count lookups, and passed to OrderRebirth as the
    /// rebirth kind.
    /// </summary>
    const long  DRAGON_BALL = 700001;            // ¶§¹è
    const long  REBIRTH_POTION = 700036;         // ÈÄÆ© »ó½Â
    const long  AUTOBATTLE_ITEM = 700038;        // ÀÚµ¿Àü¼­ ¾ÆÀÌÅÛ
    const long  ACTIONPOWER_POTION = 700035;     // ¾×¼ÇÆÄ¿ö È¸º¹¾ÆÀÌÅÛ

    /// <summary>
    /// Fed into the "count" parameter of every slot's item text.
    /// </summary>
    const int   RequireItemCount = 1;            // »ç¿ëÇÑ ¾ÆÀÌÅÛ °³¼ö

    private OPEN_TYPE               m_eCurOpenType = OPEN_TYPE.eType_Rebirth;       // ÇöÀç ¿ÀÇÂÅ¸ÀÔ
    /// <summary>
    /// Set from a CPlayer in ShowDlg and cast back in SendPacketRebirth, which checks the result
    /// for null before use.
    /// </summary>
    private TsWeakReference<CPlayer> m_TargetPlayer;                                // È¿°úÅ¸°Ù ÇÃ·¹ÀÌ¾î        
    /// <summary>
    /// Holds the mode item for slot one; a mode with no case in ShowDlg keeps the previous value.
    /// </summary>
    private long                    m_n64CurEtcItemUnique = REBIRTH_POTION;         // ÇöÀç ¿ÀÇÂ¾ÆÀÌÅÛ
    /// <summary>
    /// Text template loaded once in SetComponent and filled again for each slot by SetItemControll.
    /// </summary>
    private string                  m_strItemExplan = string.Empty;

    // Label
    UnityForms.Label               m_LbTitle;       // Å¸ÀÌÆ²
    UnityForms.Label               m_LbExplan;      // ¼³¸í

    // Toggle
    UnityForms.Toggle              m_TgItem1;       // Toggle Item1
    UnityForms.Toggle              m_TgItem2;       // Toggle Item2

    // Dtawtexture
    UnityForms.DrawTexture             m_DtItem1;       // Texture Item1
    UnityForms.DrawTexture             m_DtItem2;       // Texture Item2

    // Label
    UnityForms.Label               m_LbItem1;       // Label Item Explan1
    UnityForms.Label               m_LbItem2;       // Label Item Explan2

    // Button
    UnityForms.Button              m_BtnUse;        // È¦¼ö¾ÆÀÌµç »ç¿ë
    UnityForms.Button              m_BtnCancel;     // Ãë¼Ò

    public DLG_DragonballOrEtcItemUse() :
        base()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "DLG_ItemSwitch", G_ID.DLG_DRAGONBALL_ORETC, true);
    }

    public override void SetComponent()
    {
        m_LbTitle           = GetControl( "Label_Title" )           as UnityForms.Label;
        m_LbExplan          = GetControl( "Label_HelpFont1" )       as UnityForms.Label;
        m_TgItem1           = GetControl( "Toggle_ItemToggle1" )    as UnityForms.Toggle;
        m_TgItem2           = GetControl( "Toggle_ItemToggle2" )    as UnityForms.Toggle;
        m_DtItem1           = GetControl( "DrawTexture_Item1" )     as UnityForms.DrawTexture;
        m_DtItem2           = GetControl( "DrawTexture_Item2" )     as UnityForms.DrawTexture;
        m_LbItem1           = GetControl( "Label_ItemName1" )       as UnityForms.Label;
        m_LbItem2           = GetControl( "Label_ItemName2" )       as UnityForms.Label;
        m_BtnUse            = GetControl( "Button_OK" )             as UnityForms.Button;
        m_BtnUse.AddValueChangedDelegate( OnBtnUse );
        m_BtnCancel         = GetControl( "Button_Cancel" )         as UnityForms.Button;
        m_BtnCancel.AddValueChangedDelegate( OnBtnClose );

        // Must be loaded before ShowDlg, because SetItemControll builds both slot texts from it.
        m_strItemExplan = NrTSingleton<TableText>.Instance.GetTextByInterface("1469");

        // ¸ðÀÎÀÌ¸é ¾ÆÀÌÅÛÀÌ 1°³¹Û¿¡ ¾ø´Ù.
        if (TsPlatform.IsIPhone)
        {
            // On iPhone the whole second slot is hidden, including its background. ShowDlg also
            // skips filling it there.
            DrawTexture dt = GetControl( "DrawTexture_ItemBG2" ) as UnityForms.DrawTexture;
            dt.Visible          = false;            // µÎ¹øÂ°¾ÆÀÌÅÛ ÅØ½ºÃ³ ºñÈ°¼ºÈ­
            m_LbItem2.Visible   = false;
            m_DtItem2.Visible   = false;
            m_TgItem2.Visible   = false;
        }

        InitData();
    }

    /// <summary>
    /// Turns off dragging and recenters the form. ShowDlg calls this again, so the form is
    /// recentered on every show.
    /// </summary>
    public override void InitData()
    {
        //!< uiµå·¡±× ÇÏÁö ¸øÇÏµµ·Ï ¸øÁ¡Áö·Î ¹Ú¾Æ³õÀ½
        Draggable = false;

        SetScreenCenter();
    }
    
    /// <summary>
    /// Stores the target and mode before anything else, because OnBtnUse and SendPacketRebirth read
    /// them later.
    /// </summary>
    public void ShowDlg( CPlayer _TargetPlayer, OPEN_TYPE _eOpenType)
    {
        m_TargetPlayer                  = _TargetPlayer;
        m_eCurOpenType                  = _eOpenType;        

        InitData();

        string title        = string.Empty;
        string explan       = string.Empty;
        string btnExplan    = string.Empty;

        // AutoBattle and AutoBattleCheck share one case. With an unhandled mode, all three texts
        // stay empty.
        switch( _eOpenType )
        {
            case OPEN_TYPE.eType_Rebirth:
                {
                    m_n64CurEtcItemUnique = REBIRTH_POTION;

                    title       = NrTSingleton<TableText>.Instance.GetTextByInterface("1470");
                    btnExplan   = NrTSingleton<TableText>.Instance.GetTextByInterface("1468");
                    string param  = NrTSingleton<TableText>.Instance.GetTextByMessageBox("131");
                    string tname = _TargetPlayer.GetCharInfo().GetGeneral().Get_Name();
                    // The rebirth text is filled with the target's general name and the battle
                    // client's current rebirth count.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explan, param, "targetname", tname, "count", Battle.GetClient().GetRebirthCount());
                }
                break;

            case OPEN_TYPE.eType_AutoBattleCheck:
            case OPEN_TYPE.eType_AutoBattle:
                {
                    m_n64CurEtcItemUnique = AUTOBATTLE_ITEM;

                    title       = NrTSingleton<TableText>.Instance.GetTextByInterface("1664");
                    btnExplan   = NrTSingleton<TableText>.Instance.GetTextByInterface("573");
                    string param  = NrTSingleton<TableText>.Instance.GetTextByMessageBox("151");
                    string tname = _TargetPlayer.GetCharInfo().GetGeneral().Get_Name();
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explan, param, "targetname", tname);
                }
                break;

            case OPEN_TYPE.eType_ActionPower:
                {
                    m_n64CurEtcItemUnique   = ACTIONPOWER_POTION;

                    title       = NrTSingleton<TableText>.Instance.GetTextByInterface( "1823" );
                    btnExplan   = NrTSingleton<TableText>.Instance.GetTextByInterface("1468");
                    // The "count" shown in the action power text is 1 on iPhone and 0 elsewhere.
                    int question = 0;
                    //¸ðÀÎÀÌ¸é 1°³ ¾²Áö¸¸ PC´Â 2°³²¨¾¸
                    if (TsPlatform.IsIPhone)
                        question = 1;
                    string param  = NrTSingleton<TableText>.Instance.GetTextByMessageBox("595");
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explan, param, "count", question);
                }
                break;

            default:
                break;
        }

        m_LbTitle.SetText( title );
        m_LbExplan.SetText( explan );
        m_BtnUse.SetText( btnExplan );

        // ÈÃÁÖ¸Ó´Ï or ÈÄÆ©»ó½ÂÀÇ¿¡¼­
        bool bOtherCheck = false;

        // One flag is shared across both slots, so at most one toggle ends up on: the first slot
        // whose item is owned.
        SetItemControll( m_n64CurEtcItemUnique, m_TgItem1, m_DtItem1, m_LbItem1, ref bOtherCheck );
        if (!TsPlatform.IsIPhone)
        {
            // The second slot is filled only off iPhone, where its controls are visible.
            SetItemControll(DRAGON_BALL, m_TgItem2, m_DtItem2, m_LbItem2, ref bOtherCheck);
        }
    }

    /// <summary>
    /// Fills one slot's texture and text, dims the slot when the item is not owned, and sets its
    /// toggle. With no owned mode item and 3 dragon balls, slot one stays off and sets no flag, so
    /// slot two turns on. With both items owned, slot one turns on and slot two is forced off. With
    /// neither owned, both are off.
    /// </summary>
    public void SetItemControll( long _n64ItemUnique, UnityForms.Toggle _tgCtl, UnityForms.DrawTexture _dtItem, UnityForms.Label _LbExplan, ref bool _bOtherCheck )
    {
        string      strExplanChange = string.Empty;
        string      strItemName     = Item_Total_Manager.Get_Instance().GetItemNameByItemID(_n64ItemUnique);
        UIBaseInfoLoder wLoder      = Item_Total_Manager.Get_Instance().Get_Item_Texture(_n64ItemUnique);
        
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strExplanChange, m_strItemExplan, "targetname", strItemName, "count", RequireItemCount );

        _dtItem.SetTexture( wLoder );
        _LbExplan.SetText( strExplanChange );

        // An item counts as owned only when its count is above zero. Otherwise the image is drawn
        // at half alpha and the label is disabled.
        bool bCheck = Common_Item.GetItemNum( _n64ItemUnique ) > 0;

        _dtItem.SetAlpha(bCheck ? 1.0f : 0.5f);
        _LbExplan.enabled = bCheck;

        // Ã³À½ ¼­·Î ´Ù¸£ÁöÀÏÂ÷
        if( false == _bOtherCheck )
        {
            if(bCheck)
                _bOtherCheck = true;
            else
                _bOtherCheck = false;

            _tgCtl.Value = _bOtherCheck;
        }
        else
        {
            // A slot before this one has already taken the selection, so this toggle is forced off
            // even if its item is owned.
            _tgCtl.Value = false;
        }
         
    }

    public static void OpenDragonballOrEtcItemUse( CPlayer _TargetPlayer, OPEN_TYPE _eOpenType )
    {
    }

    /// <summary>
    /// Returns true for ActionPower and for any mode with no case here; the other modes defer to
    /// their Condition methods.
    /// </summary>
    public static bool ConditionCheck( CPlayer _TargetPlayer, OPEN_TYPE _eOpenType )
    {
        bool bConditionOn = true;
        switch( _eOpenType )
        {
            case OPEN_TYPE.eType_Rebirth:
                    bConditionOn = ConditionRebirth( _TargetPlayer );
                break;

            case OPEN_TYPE.eType_AutoBattleCheck:
            case OPEN_TYPE.eType_AutoBattle:
                    bConditionOn = ConditionAutoBattle( _TargetPlayer, _eOpenType );
                break;

            case OPEN_TYPE.eType_ActionPower:
                    bConditionOn = true;
                break;
        }

        return bConditionOn;
    }

    //========================= CallBack ==============================
    void OnBtnUse( IUIObject obj )
    {
        // Only Rebirth sends an order. In the other modes the Use button just closes the form.
        switch( m_eCurOpenType )
        {
            case OPEN_TYPE.eType_Rebirth:
                {
                    SendPacketRebirth();
                }
                break;
        }

        // The form closes whether or not anything was sent.
        CloseNow();
    }

    void OnBtnClose( IUIObject obj )
    {
        CloseNow();
    }
    
    /// <summary>
    /// Returns false when there is no battle client, when the target is not on the local ally side,
    /// when its rebirth type is QUEUE_NOTUSE, when the battle is in battle state, or when its kind
    /// has neither the active nor the passive attack battery bit.
    /// </summary>
    public static bool ConditionRebirth(CPlayer _TargetPlayer)
    {
        Battle wPlayerClient = Battle.GetClient();
        if (wPlayerClient == null || Battle.MyAlly != _TargetPlayer.mAlly)
        {
            return false;
        }

        if (_TargetPlayer.GetRebirtType() == eREBIRTHTYPE.QUEUE_NOTUSE || wPlayerClient.IsBattleState()) //-- ³ªÁß¿¡ ÀÏ¹Ý¹æ¾î¶û ±â½÷¹æ¾î¶û ±¸ºÐ½ÃÄÑ¾ß ÇÔ.
        {
            return false;
        }

        CHARKIND_INFO Kind = _TargetPlayer.GetCharInfo().GetCharKindInfo();

        if (!Kind.IsATB(CharKindBit.ACTIVE_ATTACK_BATTERY) && !Kind.IsATB(CharKindBit.PASSIVE_ATTACK_BATTERY))
        {
            return false;
        }

        return true;
    }

    //---------------------------------------------------------------------------------------
    // [¼³¸í] ºÎ»ýÈ¸º¹ ÆÐÅ¶ º¸³»±â
    //---------------------------------------------------------------------------------------
    private void SendPacketRebirth()
    {
        string strSystemMessage = string.Empty;

        // A rebirth is tried only while the battle client's rebirth count is above zero; otherwise
        // a notice is posted.
        if( Battle.GetClient().GetRebirthCount() > 0 )
        {
            // Starts with the mode's item and switches to DRAGON_BALL when the second toggle is
            // on.
            long reliveKind = m_n64CurEtcItemUnique;        // ÈÄÅäÆ® »ó½Â

            // ¼±ÅÃµÈ ¾ÆÀÌÅÛ
            if(m_TgItem2.GetToggleState())
                reliveKind = DRAGON_BALL;

            {
                CPlayer targetCPlayer = (CPlayer)m_TargetPlayer;
                if(targetCPlayer != null)
                {
                    // The target's base name and the item name fill the notice shown before the
                    // order.
                    string strTarget = targetCPlayer.GetCharInfo().GetBase().Get_Name();

                    string strItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(reliveKind);
                    string strChatMessage = string.Empty;

                    // ¾ÆÀÌÅÛÀÌ ÀÖÀ¸¸é
                    if( Common_Item.GetItemNum( reliveKind ) > 0 )
                    {
                        // The order is sent only if the chosen item is owned, with the same player
                        // passed as both caller and target. Without the item, only the
                        // missing-item notice is posted.
                        strSystemMessage = NrTSingleton<TableText>.Instance.GetTextByNotify( "2048" );
                        NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strChatMessage, strSystemMessage, "Charname", strTarget, "targetname", strItemName );
                        Main_UI_SystemMessage.ADDMessage( strChatMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1 );

                        // ºÎ»ý ÆÐÅ¶ ÀüµÎ
                        targetCPlayer.OrderRebirth(targetCPlayer, reliveKind);
                    }
                    // ¾øÀ¸¸é
                    else
                    {
                        strSystemMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("168");
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strChatMessage, strSystemMessage, "targetname", strItemName);
                        Main_UI_SystemMessage.ADDMessage(strChatMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_0);
                    }
                }
            }    
        }
        else
        {
            //--ºÎ»ýÈ¸¼ö°¡ ¾ø½À´Ï´Ù.
            strSystemMessage = NrTSingleton<TableText>.Instance.GetTextByNotify( "486" );          
            Main_UI_SystemMessage.ADDMessage( strSystemMessage , SYSTEM_MESSAGE_TYPE.NOTIFY_1 );
        }
    }

    /// <summary>
    /// Returns false without a local character or battle client, or when the target is not an ally.
    /// AutoBattleCheck also returns false once the auto battle count is above zero. A count of zero
    /// or less posts a notice but still returns true. For example, AutoBattleCheck with count 3
    /// returns false, with count 0 it posts the notice and returns true, and AutoBattle with count
    /// 3 returns true and posts nothing.
    /// </summary>
    public static bool ConditionAutoBattle( CPlayer _TargetPlayer, OPEN_TYPE _eOpenType )
    {
        NrMyCharInfo myChar     = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        Battle       wBattle    = Battle.GetClient();
        if( myChar == null || null == wBattle )
        {
            return false;
        }

        if( Battle.MyAlly != _TargetPlayer.mAlly ) // ¿ì¸®ÆíÀÌ¾Æ´Ï¶ó¸é ¹é
        {
            return false;
        }

        int TotalCount = myChar.Get_autobattleTotalCount();      // ÇöÀç °¡ÁöÄ«¿îÆ®
        if ( OPEN_TYPE.eType_AutoBattleCheck == _eOpenType && TotalCount > 0 )       // Ã¼Å© ÇÏ´Âµ¥, ÀÚµ¿ÀüÅõ Ä«¿îÆÃÀÌ 0°³°¡ ¾Æ´Ñ°æ¿ì
        {
            return false;
        }
        if (TotalCount <= 0)
        {
            string strChatMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2069");
            Main_UI_SystemMessage.ADDMessage(strChatMessage, SYSTEM_MESSAGE_TYPE.NOTIFY_1);  //!< "ÀÚµ¿ ÀüÅõ ÃæÀü±æÀÌ ¾ø½À´Ï´Ù. ÃæÀü±æÀ» ±¸ÀÔÇØ¾ß»ç¿ë°¡´É." 
        }

        return true;
    }
}
