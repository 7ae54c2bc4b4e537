/*
 * Shows a tutorial copy of the general book: one row of six fixed generals chosen by the player's
 * country. InitData fills the row through SetGeneralList and SetGeneralInfo. Only the first
 * general of the country's list responds to a tap, which opens the tutorial general list dialog
 * and fires a button-click event. Closing also fires an event and clears SubGeneral.IsActive
 * first.
 */
using Teldetec.Memory;
using Protocol.Plugin;
using Define = Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public class Tutorial_General_Book_Dlg : EzForm
{
    /// <summary>
    /// Columns of one general slot, numbered 0 to 13 and repeated six times across a row; DT_Line
    /// at 84 equals 6 * 14, just past the last slot.
    /// </summary>
    private enum NLB_GBookList_Columns
    {
        DrawTexture_BG01,
        DT_GeneralSlot_01,
        DT_SolImage_01,
        DT_Star0_01,
        DT_Star1_01,
        DT_Star2_01,
        DT_Star3_01,
        DT_Star4_01,
        DrawTexture_Nation_01,
        Label_Solname01_01,
        Label_Level_01,
        DT_Generaling_01,
        DT_Upgrade_01,
        Button_Select_1,
        DT_Line = 84
    }

    private DrawTexture m_DT_PubBG;

    private Toolbar m_TB_ToolBar;

    private DropDownList m_DL_Sorting;

    private NewListBox m_NLB_GBookList;

    private DrawTexture m_DT_SortingBnt;

    private DrawTexture m_DT_Arrow;

    private Button close;

    private Box[] m_DT_Notice = new Box[3];

    /// <summary>
    /// Fixed general IDs for each country, six each for the six slots; the first entry is the only
    /// one On_General_Select accepts.
    /// </summary>
    private readonly int[] m_anG_List_1 = new int[] { 138, 164, 165, 149, 39, 42 };

    private readonly int[] m_anG_List_2 = new int[] { 97, 113, 14, 2, 45, 64 };

    private readonly int[] m_anG_List_3 = new int[] { 65, 66, 69, 4, 9, 144 };

    private int[] m_GeneralList = new int[6];


    public Tutorial_General_Book_Dlg()
    {
    }

    public override void InitializeComponent()
    {
        UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm form = this;
        instance.LoadFileAll(eUIOsType.UIOS_AND, ref form, "General/dlg_general_book_mobile", G_ID.TUTORIAL_GENERAL_BOOK_DLG, false);
        base.SetScreenCenter();
        base.ShowBlackBG();
    }

    public override void SetComponent()
    {
        close = base.GetControl("BT_Close") as Button;
        // Click is assigned rather than added, so it replaces any handler already attached.
        close.Click = new EZValueChangedDelegate(On_Close);
        m_DT_PubBG = base.GetControl("DT_PubBG") as DrawTexture;
        SetBackGround();
        m_TB_ToolBar = base.GetControl("TB_ToolBar") as Toolbar;
        string tabText = string.Empty;
        // Builds the first tab label from interface text 610, with count1 and count2 both set to
        // 10.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tabText, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("610"),
            "count1",
            10,
            "count2",
            10
        });
        m_TB_ToolBar.Control_Tab[0].Text = tabText;
        m_TB_ToolBar.Control_Tab[1].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("611");
        m_TB_ToolBar.Control_Tab[2].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("612");
        m_TB_ToolBar.Control_Tab[3].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("304");
        m_TB_ToolBar.FirstSetting();
        for (int i = 0; i < 3; i++)
        {
            string controlName = string.Format("DT_Notice{0}", i + 1);
            m_DT_Notice[i] = base.GetControl(controlName) as Box;
            m_DT_Notice[i].Visible = false;
        }
        // The sorting list, its button and the arrow are all hidden.
        m_DL_Sorting = base.GetControl("DL_Sorting") as DropDownList;
        m_DL_Sorting.Visible = false;
        m_NLB_GBookList = base.GetControl("NLB_GBookList") as NewListBox;
        m_NLB_GBookList.AddReUseScrollDelegate(new EZReUseScrollDelegate(ChangeGeneralInfo));
        m_NLB_GBookList.ReUse = true;
        m_DT_SortingBnt = base.GetControl("DT_SortingBnt") as DrawTexture;
        m_DT_SortingBnt.Visible = false;
        m_DT_Arrow = base.GetControl("DT_Arrow") as DrawTexture;
        m_DT_Arrow.Visible = false;
    }

    public override void InitData()
    {
        base.InitData();
        SetGeneralList();
    }

    /// <summary>
    /// Clears the SubGeneral flag and reports the BT_Close click before the form closes.
    /// </summary>
    public void On_Close(IUIObject obj)
    {
        SubGeneral.IsActive = false;
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_GENERAL_BOOK_DLG, "BT_Close", null);
        Close();
    }

    /// <summary>
    /// Loads the background from Resources; on failure only a warning is logged and the texture is
    /// left unchanged.
    /// </summary>
    private void SetBackGround()
    {
        string path = "Texture/Territory/";
        Texture2D texture = ResourceCache.LoadFromResources(path + "territory_general_bg") as Texture2D;
        if (texture != null)
        {
            m_DT_PubBG.SetTexture(texture);
        }
        else
        {
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
        }
    }

    private void ChangeGeneralInfo(IUIObject obj, int index)
    {
    }

    /// <summary>
    /// Clears the list and picks the ID list for country A, country B or any other country, then
    /// adds one item that holds all six slots. With no character info the list stays empty.
    /// </summary>
    private void SetGeneralList()
    {
        m_NLB_GBookList.Clear();
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null)
        {
            return;
        }
        if (myCharInfo.COUNTRY == Define.eCOUNTRY.COUNTRY_A)
        {
            m_GeneralList = m_anG_List_1;
        }
        else if (myCharInfo.COUNTRY == Define.eCOUNTRY.COUNTRY_B)
        {
            m_GeneralList = m_anG_List_2;
        }
        else
        {
            m_GeneralList = m_anG_List_3;
        }
        NewListItem item = new NewListItem(m_NLB_GBookList.ColumnNum);
        SetGeneralInfo(ref item, 0);
        m_NLB_GBookList.Add(item);
        m_NLB_GBookList.RepositionItems();
    }

    /// <summary>
    /// Column index is the column offset plus slot * 14. Example: slot 2 puts its name in column 9
    /// + 28 = 37 and its select button in 13 + 28 = 41. Each general gets five star columns from
    /// GetGeneralStar(star, 12), level 1 and two false flags.
    /// </summary>
    private void SetGeneralInfo(ref NewListItem _Item, int index)
    {
        for (int i = 0; i < 6; i++)
        {
            _Item.SetListItemData(0 + i * 14, "T_GBookBG");
            _Item.SetListItemData(1 + i * 14, "Win_T_BuildSlot02");
            _Item.SetListItemData(2 + i * 14, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(m_GeneralList[i], eCHAR_IMG_TYPE.SMALL));
            int starStart = 3 + i * 14;
            for (int star = 0; star < 5; star++)
            {
                _Item.SetListItemData(starStart + star, Common_General.GetGeneralStar(star, 12));
            }
            Define.eCOUNTRY country = (Define.eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(m_GeneralList[i]);
            _Item.SetListItemData(8 + i * 14, Common_General.GetNationImageName(country));
            string generalName = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalName, new object[]
            {
                NrTSingleton<TableText>.Instance.GetTextByInterface("7"),
                "generalname",
                NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_GeneralList[i])
            });
            _Item.SetListItemData(9 + i * 14, generalName);
            _Item.SetListItemData(10 + i * 14, Plugin_Common.Get_Lv(1));
            _Item.SetListItemData(11 + i * 14, false);
            _Item.SetListItemData(12 + i * 14, false);
            // The select button carries the general ID as its data, and On_General_Select reads it
            // back.
            _Item.SetListItemData(13 + i * 14, string.Empty, "T_GBookSlot", m_GeneralList[i], new EZValueChangedDelegate(On_General_Select));
            // Item data is overwritten on each pass, so it ends as the sixth general's ID.
            _Item.Data = m_GeneralList[i];
        }
    }

    /// <summary>
    /// Accepts 138, 97 or 65 according to country, matching the first ID of each list; any other
    /// tap returns without an event. The list dialog is given the ID before Show.
    /// </summary>
    private void On_General_Select(IUIObject obj)
    {
        int generalID = (int)obj.Data;
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null)
        {
            return;
        }
        if (myCharInfo.COUNTRY == Define.eCOUNTRY.COUNTRY_A)
        {
            if (generalID != 138)
            {
                return;
            }
        }
        else if (myCharInfo.COUNTRY == Define.eCOUNTRY.COUNTRY_B)
        {
            if (generalID != 97)
            {
                return;
            }
        }
        else if (generalID != 65)
        {
            return;
        }
        Tutorial_General_List_Dlg listDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_GENERAL_LIST_DLG) as Tutorial_General_List_Dlg;
        if (listDlg != null)
        {
            listDlg.Init_Data(generalID);
            listDlg.Show();
        }
        // Reports the Button_Select_1 click with the chosen general ID to the event condition
        // handler.
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_GENERAL_BOOK_DLG, "Button_Select_1", generalID);
    }
}
