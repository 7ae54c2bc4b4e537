/*
 * Fills a result dialog for an enhanced item with its name, type, required level, image slot and a
 * row of five rank stars. ShowInfo clears every field and then fills them from m_NewItem.
 * SetComponent must run first, because ClearData and the show methods use the controls it looks
 * up. ShowItemInfo returns early if the item table or image slot lookup gives null, which leaves
 * the cleared fields empty.
 */
using UnityEngine;
using UnityForms;

public class EnhanceSuccessItemDlg:EzForm
{
    const int MAX_RANKSTAR = 5;

    Label lbTitle;
    ImageView ivItemIng;

    /// <summary>
    /// Five star slots hold the controls DrawTexture_Star1 to DrawTexture_Star5, and ShowRankStar
    /// sets each slot from one pair of the four sprite names below.
    /// </summary>
    DrawTexture[] dtRankStar = new DrawTexture[MAX_RANKSTAR];
    string RankStar1 = "Com_I_Star22";
    string RankStar2 = "Com_I_Star24";
    string RankStar3 = "Com_I_Star21";
    string RankStar4=  "Com_I_Star25";

    Label lbWeapon;
    Label lbLevel;

    const int MAX_EXPLAIN = 3;
    /// <summary>
    /// Slot i holds the controls named Label_Stat(i+1) and Label_Stat(i+1)_NUM, and the option
    /// arrays follow the same scheme with Label_E_Stat.
    /// </summary>
    Label[] lbItemExpTxt = new Label[MAX_EXPLAIN];
    Label[] lbItemExplain = new Label[MAX_EXPLAIN];

    const int MAX_OPTION = 5;
    Label[] lbItemOptionTxt = new Label[MAX_OPTION];
    Label[] lbItemOption = new Label[MAX_OPTION];

    /// <summary>
    /// ShowInfo reads the item it displays from this field.
    /// </summary>
    Plugin_Item.GameItem m_NewItem = new Plugin_Item.GameItem();

    //------------------------------------------------------------------------------------
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "EnhanceItem/DLG_EnhanceSuccessItem_mobile", G_ID.ENHANCESUCCESSITEM_DLG, true);
    }

    //------------------------------------------------------------------------------------
    public override void SetComponent()
    {
        lbTitle = GetControl("Label_Title") as Label;
        lbWeapon = GetControl("Label_Weapon") as Label;
        lbLevel = GetControl("Label_Level") as Label;

        ivItemIng = GetControl("ImageView_Item") as ImageView;
        ivItemIng.SetImageView(1, 1, 50, 50, 1, 1, (int)ivItemIng.GetSize().y);
        ivItemIng.IsDraggable = false;
        ivItemIng.ListDrag = false;
        ivItemIng.clipContents = false;
        ivItemIng.clipWhenMoving = true;

        // Control names count from 1 and array slots from 0, hence i-1.
        for (int i = 1; i <= MAX_RANKSTAR; ++i)
            dtRankStar[i-1] = GetControl("DrawTexture_Star" + i) as DrawTexture;

        for (int i = 1; i <= MAX_EXPLAIN; ++i)
        {
            lbItemExpTxt[i-1] = GetControl("Label_Stat" + i) as Label;
            lbItemExplain[i-1] = GetControl("Label_Stat" + i + "_NUM") as Label;
        }

        for (int i = 1; i <= MAX_OPTION; ++i)
        {
            lbItemOptionTxt[i-1] = GetControl("Label_E_Stat" + i) as Label;
            lbItemOption[i-1] = GetControl("Label_E_Stat" + i + "_NUM") as Label;
        }

        Draggable = false;
        SetScreenCenter();
        ShowBlackBG();
    }

    //------------------------------------------------------------------------------------
    public override void Update()
    {

    }

    //------------------------------------------------------------------------------------
    public void ClearData()
    {
        lbTitle.Text =  "";
        lbWeapon.Text = "";
        lbLevel.Text = "";
        ivItemIng.Clear();
        for (int i = 0; i < MAX_RANKSTAR; ++i)
            dtRankStar[i].Text = "";
        for (int i = 0; i < MAX_EXPLAIN; ++i)        
        {
            lbItemExpTxt[i].Text = "";
            lbItemExplain[i].Text = "";
        }
        for (int i = 0; i < MAX_OPTION; ++i)        
        {
            lbItemOptionTxt[i].Text = "";
            lbItemOption[i].Text = "";
        }
    }

    //------------------------------------------------------------------------------------
	public void ShowInfo()
    {
        ClearData();
        ShowItemInfo(m_NewItem);
        ShowRankStar(m_NewItem.m_shRank);
    }

    //------------------------------------------------------------------------------------
    //공통 ui
    void ShowItemInfo(Plugin_Item.GameItem a_cItem)
    {
        // 아이템 설명 보여주기.
        Item_Total_Info pInfo = Item_Total_Manager.Get_Instance().Get_Value(a_cItem.m_lUnique);
        if (pInfo == null)
            return;

        ImageSlot slot = Common_Item.Get_Image_Slot(a_cItem, 0);

        if (slot == null)
            return;

        slot.WindowID = this.WindowID;
        ivItemIng.SetImageSlot(slot);
        ivItemIng.RepositionItems();

        lbTitle.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_cItem);

        string btnText = string.Empty;
        // Text 2174 is a template whose ItmeName parameter is replaced by the item type, and text
        // 2175 gets the minimum use level as count.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref btnText, NrTSingleton<TableText>.Instance.GetTextByInterface("2174"), "ItmeName", Plugin_Item.Get_Type(pInfo.m_lUnique));
        lbWeapon.Text = btnText;

        btnText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref btnText, NrTSingleton<TableText>.Instance.GetTextByInterface("2175"), "count", pInfo.m_nUseMinLevel.ToString());
        lbLevel.Text = btnText;
    }

    //------------------------------------------------------------------------------------
	public void ShowRankStar(int rank)
    {
		// The rank splits into tier = rank/5 and lit stars = rank%5. For rank 7 that gives tier 1
		// and 2 lit stars, so slots 0-1 get Com_I_Star21 and slots 2-4 get Com_I_Star24.
		int level = rank / 5;
		int star = rank % 5;
		
		string star_A = string.Empty;
		string star_B = string.Empty;

		switch (level)
        {
            case 0:
			    star_A = RankStar2;
			    star_B = RankStar1;
			break;

		    case 1:
			    star_A = RankStar3;
			    star_B = RankStar2;
			break;

		    // Every tier from 2 up, which covers every rank of 10 or more, uses this same pair.
		    default :
			    star_A = RankStar4;
			    star_B = RankStar3;
			break;
        }

		for( int i=0; i<star ; ++i)
		{
		    dtRankStar[i].SetTexture(star_A);
		}
        
		// The remaining slots take star_B, so all five slots are set. For rank 5 every slot gets
		// Com_I_Star24, the same sprite that tier 0 uses for its lit stars.
		for( int i=star; i<MAX_RANKSTAR ; ++i)
        {
		    dtRankStar[i].SetTexture(star_B);
        }
	}	 
}
