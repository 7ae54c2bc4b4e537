/*
 * Screen that lists the player's owned generals of the two god grades, six to a row, and offers a
 * premium character-reset button. SetData scans all owned generals and keeps the char kinds with
 * grade LV_GOD or LV_GODGOD, without duplicates. It turns those kinds back into NrGeneral objects
 * and adds enough rows to the bound scroll view. The scroll view then calls SetGodgenlistItem for
 * each row, and that method fills six slots from the flat list. The controls are fetched in
 * OnInitComponent, which must happen before OnInitData runs SetData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;

public class DlgCharResetInfo : Form
{

    private UITextButton m_BT_Close;
    private UISprite m_DT_CashReseticon;
    private UILabel m_La_GodGenlist;

    private BindScrollView m_nlb_Godgenlist;

    /// <summary>
    /// Key and value are both the char kind. Because the dictionary is sorted, rows come out in
    /// ascending char-kind order and each kind appears at most once.
    /// </summary>
    SortedDictionary<int, int> m_generalCharKind = new SortedDictionary<int, int>();
    /// <summary>
    /// Flat display list; the general at index n goes to row n / 6, slot n % 6.
    /// </summary>
    private List<NrGeneral> m_drawGeneralList = new List<NrGeneral>();    

    private UISprite m_DT_None;
    private UILabel m_La_None;
    private UITextButton m_BT_Reset;

    /// <summary>
    /// Control names for one row: six slots of ten controls each. The names follow the pattern that
    /// SetGodgenlistItem builds with string.Format.
    /// </summary>
    enum nlb_Godgenlist_columndata
    {
        DrawTexture_BG01 = 0,
        DT_GeneralSlot_01,
        DT_SolImage_01,
        DT_Star0_01,
        DT_Star1_01,
        DT_Star2_01,
        DT_Star3_01,
        DT_Star4_01,
        DrawTexture_Nation_01,
        Label_Solname01_01,

        DrawTexture_BG02,
        DT_GeneralSlot_02,
        DT_SolImage_02,
        DT_Star0_02,
        DT_Star1_02,
        DT_Star2_02,
        DT_Star3_02,
        DT_Star4_02,
        DrawTexture_Nation_02,
        Label_Solname01_02,

        DrawTexture_BG03,
        DT_GeneralSlot_03,
        DT_SolImage_03,
        DT_Star0_03,
        DT_Star1_03,
        DT_Star2_03,
        DT_Star3_03,
        DT_Star4_03,
        DrawTexture_Nation_03,
        Label_Solname01_03,

        DrawTexture_BG04,
        DT_GeneralSlot_04,
        DT_SolImage_04,
        DT_Star0_04,
        DT_Star1_04,
        DT_Star2_04,
        DT_Star3_04,
        DT_Star4_04,
        DrawTexture_Nation_04,
        Label_Solname01_04,

        DrawTexture_BG05,
        DT_GeneralSlot_05,
        DT_SolImage_05,
        DT_Star0_05,
        DT_Star1_05,
        DT_Star2_05,
        DT_Star3_05,
        DT_Star4_05,
        DrawTexture_Nation_05,
        Label_Solname01_05,

        DrawTexture_BG06,
        DT_GeneralSlot_06,
        DT_SolImage_06,
        DT_Star0_06,
        DT_Star1_06,
        DT_Star2_06,
        DT_Star3_06,
        DT_Star4_06,
        DrawTexture_Nation_06,
        Label_Solname01_06,
    }


    /// <summary>
    /// Generals per scroll row, and the divisor for both the row count and the slot index.
    /// </summary>
    private const int MAX_NEW_LIST_ITEM = 6;
    private const int MAX_CONTROL = 10;


    public override void OnInitComponent()
    {
        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = OnClickClose;

        m_DT_CashReseticon = GetControl<UISprite>("DT_CashReseticon");
        m_La_GodGenlist = GetControl<UILabel>("La_GodGenlist");
        m_nlb_Godgenlist = GetControl<BindScrollView>("nlb_Godgenlist");
        m_nlb_Godgenlist.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // Every time the scroll view needs a row drawn, SetGodgenlistItem fills it.
        m_nlb_Godgenlist.OnChange += new Action<LoopBaseItem, object>(SetGodgenlistItem);


        m_DT_None = GetControl<UISprite>("DT_None");
        m_La_None = GetControl<UILabel>("La_None");
        m_BT_Reset = GetControl<UITextButton>("BT_Reset");
        m_BT_Reset.Click = OnClickReset;
    }

    public override void OnInitData()
    {
        SetData();
    }

    public override void OnShow()
    {
        // Keeps the scroll view's depth matched to the container each time the dialog is shown.
        m_nlb_Godgenlist.depth = container.depth;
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

    private void OnClickClose( UITextButton obj )
    {
        Close();
    }

    private void SetData()
    {
        int nIndex = 0;
        int charKind = 0;
        int charGrade = 0;

        m_DT_CashReseticon.spriteName = "Mobile_Icon01_49";
        // The atlas is looked up from the sprite name set on the line above, so the two must stay
        // in this order.
        m_DT_CashReseticon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_CashReseticon.spriteName);
                    // 캐쉬 아이콘.

        m_nlb_Godgenlist.Clear();    
        // Clearing all three collections stops repeated SetData calls from piling up rows or
        // generals.
        m_generalCharKind.Clear();
        m_drawGeneralList.Clear();


        NrGeneral[] generalValue = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue();    //  내가 갖고 있는 장수.

        for (nIndex = 0; nIndex < generalValue.Length; nIndex++)
        {
            charKind = generalValue[nIndex].GetCharKind();

            charGrade = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetGeneralGrade(charKind);

            // Only the two god grades are kept. Every other grade falls through the switch and is
            // ignored.
            switch (charGrade)
            {
                case (int)eGENERAL_GRADE.LV_GOD:
                    // The check is there because owning several generals of one kind would
                    // otherwise call Add with an existing key, which throws.
                    if (!m_generalCharKind.ContainsKey(charKind))
                    {
                        m_generalCharKind.Add(charKind, charKind);
                    }
                    break;                
                case (int)eGENERAL_GRADE.LV_GODGOD:
                    if (!m_generalCharKind.ContainsKey(charKind))
                    {
                        m_generalCharKind.Add(charKind, charKind);
                    }
                    break;
            }
        }  
        

        // With no qualifying kinds, the placeholder sprite and label are shown and the list and
        // its title are hidden.
        if (0 >= m_generalCharKind.Count)
        {
            m_DT_None.gameObject.SetActive( true );
            m_La_None.gameObject.SetActive( true );

            m_La_GodGenlist.gameObject.SetActive( false );

            m_nlb_Godgenlist.gameObject.SetActive( false );
        }
        else
        {
            m_La_GodGenlist.gameObject.SetActive( true );
            m_nlb_Godgenlist.gameObject.SetActive( true );

            m_DT_None.gameObject.SetActive( false );
            m_La_None.gameObject.SetActive( false );

            foreach ( int key in m_generalCharKind.Values )
            {
                // The general is fetched again by char kind. A null result is skipped, so the draw
                // list can be shorter than the dictionary.
                NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( key );

                if( general == null )
                    continue;

                m_drawGeneralList.Add( general );
            }


            // Row count is count / 6 + 1. For example, 7 generals give 2 rows and 12 give 3; an
            // exact multiple of six still adds a row whose slots are all hidden.
            int newListItem = m_drawGeneralList.Count / MAX_NEW_LIST_ITEM + 1;

            for ( short i = 0; i < newListItem; ++i )
            {
                // The row's data is its index, but SetGodgenlistItem reads _item.index instead.
                m_nlb_Godgenlist.AddItem(i);
            }


            m_nlb_Godgenlist.Repostiion();            
        }
    }

    private void SetGodgenlistItem(LoopBaseItem _item, object _data)
    {
        // If every lookup returned null, the single row is left as it is.
        if (m_drawGeneralList.Count == 0)
            return;

        // Row r covers list indices r*6 to r*6+5; for example, row 1 covers indices 6 to 11.
        for (int i = _item.index * MAX_NEW_LIST_ITEM; i < _item.index * MAX_NEW_LIST_ITEM + MAX_NEW_LIST_ITEM; ++i)
        {
            if (i < m_drawGeneralList.Count)
            {
                // The slot is i % 6, and control names use slot + 1, so index 8 maps to the "_03"
                // controls.
                _item.SetShowLayer(i % MAX_NEW_LIST_ITEM, true);

                NrGeneral general = m_drawGeneralList[i];

                _item.Get<UITexture>(string.Format("DT_SolImage_0{0}", i % MAX_NEW_LIST_ITEM + 1)).mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(general.GetCharKind(), eCHAR_IMG_TYPE.PORTRAIT) as Texture;

                // Five star sprites per slot, each named from the star index and the general's
                // grade.
                for (int j = 0; j < 5; ++j)
                {
                    _item.Get<UISprite>(string.Format("DT_Star{0}_0{1}", j, i % MAX_NEW_LIST_ITEM + 1)).spriteName = Common_General.GetGeneralStarSpriteName(j, general.GetGrade());
                }

                //국가 
                eCOUNTRY country = (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind());

                _item.Get<UISprite>(string.Format("DrawTexture_Nation_0{0}", i % MAX_NEW_LIST_ITEM + 1)).spriteName = Common_General.GetNationImageName(country);

                string strMsg = string.Empty;

                // Fills the "generalname" parameter of interface text "7" with the character's
                // name, writing the result into strMsg.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMsg, (new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("7"), "generalname", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(general.GetCharKind()) }));

                _item.Get<UILabel>(string.Format("Label_Solname01_0{0}", i % MAX_NEW_LIST_ITEM + 1)).text = strMsg;
            }
            else
            {
                // Slots past the end of the list are hidden, so a partly filled last row shows
                // only its generals.
                _item.SetShowLayer( i% MAX_NEW_LIST_ITEM, false );
            }
        }
    }
    
    /// <summary>
    /// 리셋 버튼 클릭
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickReset(UITextButton obj)
    {
        // If loading fails, nothing happens. Otherwise Premium mode is set before Show so the
        // reset dialog opens in that mode.
        System_CharReset_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<System_CharReset_Dlg>(G_ID.SYSTEM_CHARRESET_DLG, string.Empty);
        if (null != dlg)
        {
            dlg.SetInitType(System_CharReset_Dlg.eInitType.Premium);
            dlg.Show();
        }
    }
}
