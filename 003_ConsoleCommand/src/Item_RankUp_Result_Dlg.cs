/*
 * Shows the outcome of an item reinforcement as a modal dialog. The layout is loaded, and
 * SetComponent binds the controls. SetInfo then compares the previous and current reinforce values
 * to choose the text colour and one of three effects, and fills in the item's icon, name, options
 * and the silver count. OK and Retry stay disabled until the effect's Finish callback fires. Both
 * buttons close this form and then act on the ITEM_RANKUP_DLG form: OK closes it, and Retry hands
 * the same item back to it through SetItem.
 */
using System.Collections.Generic;
using UnityForms;
using UnityEngine;

public class Item_RankUp_Result_Dlg : EzForm
{
    DrawTexture m_DT_RankUp_Result;
    DrawTexture m_DT_ItemIcn;
    Label m_La_ItemName;
    Label m_La_ItemRank;

    /// <summary>
    /// Five option slots; the loops in SetComponent and SetInfo assume exactly this length.
    /// </summary>
    Label[] m_La_OP = new Label[5];
    Label[] m_La_OPName = new Label[5];

    DrawTexture[] m_DT_Star = new DrawTexture[5];

    Label m_La_UserSilver;
    Button m_BT_OK;
    Button m_BT_Retry;


    /// <summary>
    /// Kept so Retry can pass the same item back to the rank-up form.
    /// </summary>
    Plugin_Item.GameItem m_Item;

    /// <summary>
    /// The effect is created in SetInfo, read by CutsceneEffectInit and released in OnClose.
    /// </summary>
    BaseEffect m_ResultEffect;

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll (eUIOsType.Mobile, ref form, "Item/DLG_Item_RankUp_Resultt_mobile", G_ID.ITEM_RANKUP_RESULT_DLG, true);
        SetScreenCenter();

        ShowBlackBG();
        Draggable = false;
    }

    public override void SetComponent()
    {
        m_DT_RankUp_Result = GetControl( "DT_RankUp_Result" ) as DrawTexture;
        m_DT_ItemIcn = GetControl( "DT_ItemIcn" ) as DrawTexture;
        m_La_ItemName = GetControl( "La_ItemName" ) as Label;
        m_La_ItemRank = GetControl( "La_ItemRank" ) as Label;

        // Control names are built from the index, e.g. "La_OP_0" to "La_OP_4".
        for( int i=0; i<5; i++ )
        {
            m_La_OP[i] = GetControl( "La_OP_"+i ) as Label;
            m_La_OPName[i] = GetControl( "La_OPName_"+i ) as Label;
        }
        for( int i=0; i<5; i++ )
        {
            // Star controls have no underscore before the index, e.g. "DT_Star0".
            m_DT_Star[i] = GetControl( "DT_Star"+i ) as DrawTexture;
        }

        m_La_UserSilver = GetControl( "La_UserSilver" ) as Label;
        m_BT_OK = GetControl( "BT_OK" ) as Button;
        m_BT_OK.Click = OnClickOk;

        m_BT_Retry = GetControl( "BT_Retry" ) as Button;
        m_BT_Retry.Click = OnClickRetry;
    }

    public override void OnClose()
    {
        // Gives a running effect a zero destroy time and clears the reference, so a second close
        // skips it.
        if( m_ResultEffect != null )
        {
            m_ResultEffect.SetDestroyTime(0.0f);
            m_ResultEffect = null;
        }

        base.OnClose ();
    }

    public override void AfterShow()
    {
        float fZ = base.GetLocation().z;

        Inventory_Tooltip_Dlg toolTip = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG, string.Empty);

        // Layers the forms from the current z: with fZ = 0, the rank-up form moves to -10 and this
        // form to -20.
        Item_RankUp_Dlg dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ITEM_RANKUP_DLG) as Item_RankUp_Dlg;
        if (dlg != null)
            dlg.SetLocationZ(fZ - 10.0f);

        base.SetLocationZ( fZ - 20.0f );

        base.AfterShow ();
    }

    void EffectFinish()
    {
        m_BT_OK.SetEnabled (true);
        m_BT_Retry.SetEnabled (true);
    }

    public void SetInfo( Plugin_Item.GameItem item, short exReinforce, short curReinforce, bool bBluejewel )
    {
        // Buttons stay disabled until the effect's Finish callback runs EffectFinish.
        m_BT_OK.SetEnabled (false);
        m_BT_Retry.SetEnabled (false);

        m_Item = item;
        m_DT_ItemIcn.SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(m_Item.m_lUnique) );
        m_La_ItemName.SetText(Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Item.m_lUnique));

        // All five stars get the same image on every call.
        for( int i=0; i<5; i++ )
            m_DT_Star[i].SetTexture( NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star") );

        //랭크 조정
        string resultStr = "";

        // The same offset is passed to whichever of the three effects is created.
        Vector3 NamePos = new Vector3 (380, -160, -10);

        // Chooses the text and effect from the two values: 3 to 5 gives the big-success effect, 3
        // to 4 the normal success effect, 5 to 3 the fail effect with text 2836, and 4 to 4 the
        // fail effect with text 2837.
        if( curReinforce > exReinforce )
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam( ref resultStr, 
			                                                NrTSingleton<TableText>.Instance.GetTextByInterface("2836"), 
			                                                "CurrRank", 
			                                                NrTSingleton<CTextParser>.Instance.GetTextColor("1105")+exReinforce,
			                                                "NowRank",
			                                                NrTSingleton<CTextParser>.Instance.GetTextColor("1105")+curReinforce );

            //ex item , base dlg 의 effect
            if( curReinforce - exReinforce >= 2 ) // 성공
            {
                m_ResultEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_ItemIcn.gameObject, "fx_ItemRankup_BigSuccess", NamePos);
            }
            else
            {
                m_ResultEffect = BaseEffectManager.GetInstance().CreateUnit( m_DT_ItemIcn.gameObject, "fx_ItemRankup_Success", NamePos );
            }
        }
        else
        {
            m_ResultEffect = BaseEffectManager.GetInstance().CreateUnit( m_DT_ItemIcn.gameObject, "fx_ItemRankup_Fail", NamePos );

            if( exReinforce > curReinforce ) // 실패
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam( ref resultStr, 
				                                                NrTSingleton<TableText>.Instance.GetTextByInterface("2836"), 
				                                                "CurrRank", 
				                                                NrTSingleton<CTextParser>.Instance.GetTextColor("1112")+exReinforce,
				                                                "NowRank",
				                                                NrTSingleton<CTextParser>.Instance.GetTextColor("1112")+curReinforce );
            }
            else if( exReinforce == curReinforce ) // 이스케이프
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam( ref resultStr, 
				                                                NrTSingleton<TableText>.Instance.GetTextByInterface("2837"), 
				                                                "NowRank", 
				                                                NrTSingleton<CTextParser>.Instance.GetTextColor("1112")+curReinforce );
                // The extra text is added only in the equal-value case.
                if( bBluejewel ) {
                    resultStr += NrTSingleton<TableText>.Instance.GetTextByInterface( "2841" );
                }
            }
        }

        if (m_ResultEffect != null) 
        {
            // CutsceneEffectInit is set as the load callback, and EffectFinish re-enables the
            // buttons after the 3-second lifetime.
            m_ResultEffect.LoadInstant = CutsceneEffectInit;
            m_ResultEffect.SetDestroyTime(3.0f );
            m_ResultEffect.Finish = EffectFinish;
        }

        m_La_ItemRank.SetText( resultStr );

        // The held count is cast to long before it is formatted.
        m_La_UserSilver.SetText( Plugin_Common.Decimal_Number_Format( (long)Common_Item.GetItemNum(600041L) ));

        // Options are read at the item's own m_Reinforce, not at the curReinforce argument.
        List<Plugin_Item.ItmeOptionInfo> lOptionInfo = Common_Item.GetItemInfoList(m_Item, m_Item.m_Reinforce );
        for( int i=0; i<5; i++ )
        {
            // Slots past the list's end are hidden; with 3 options, slots 3 and 4 are hidden.
            if( i >= lOptionInfo.Count )
            {
                m_La_OP[i].Visible = false;
                m_La_OPName[i].Visible = false;
            }
            else
            {
            BUFF_KIND kind =  NrTSingleton<TableBuff_Manager>.Instance.GetBuffData( lOptionInfo[i].function) ;
                // With no buff data, the slot is skipped without its text being set.
                if (kind == null)
                    continue;

                float value =  lOptionInfo[i].value;
                m_La_OPName[i].SetText( NrTSingleton<TableText>.Instance.GetTextByInterface( kind.Interface_Text_Lang ) );

                string showVal = "";
                string postfix = "";

                if (kind.IsPercent == 0)
                {
                    // Non-percent values are divided by 100 before display, so 1250 shows as
                    // "12.5".
                    value = value / 100.0f;
                    showVal = value.ToString();
                }
                else
                {
                    // One decimal place at most, so 12.34 shows as "12.3"; with this pattern a
                    // value of 0 shows as an empty string.
                    showVal = string.Format("{0:#.#}", value);
                }

                m_La_OP[i].SetText( showVal );
            }
        }
    }


    void CutsceneEffectInit()
    {
        // Returns quietly when the effect has no object yet.
        GameObject obj = m_ResultEffect.GetEffect();
        if (obj == null)
            return;

        ParticleShaderReimport(obj);
    }

    //셰이더 버그?로 인한 리임포트
    void ParticleShaderReimport(GameObject root)
    {
        if (root == null)
            return;

        Renderer[] render = root.GetComponents<Renderer>();
        for (int i = 0; i < render.Length; ++i)
        {
            if (render[i].sharedMaterial == null || render[i].material.shader == null)
                continue;
            render[i].sharedMaterial.shader =Shader.Find(render[i].sharedMaterial.shader.name);
        }

        for (int i = 0; i < root.transform.childCount; ++i)
        {
            ParticleShaderReimport(root.transform.GetChild(i).gameObject);
        }
    }

    void OnClickOk( IUIObject obj )
    {
        Close();

        Item_RankUp_Dlg dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ITEM_RANKUP_DLG) as Item_RankUp_Dlg;
        if( dlg != null)
            dlg.Close();
    }

    void OnClickRetry( IUIObject obj )
    {
        // Closes this form first; the rank-up form, if open, gets the item again for another
        // attempt.
        Close();

        Item_RankUp_Dlg dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ITEM_RANKUP_DLG) as Item_RankUp_Dlg;
        if( dlg != null){
            dlg.SetItem(m_Item);
        }
    }
}
