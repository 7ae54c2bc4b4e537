//육성컨텐츠2 선물상자 다이얼로그 생성 및 연출 을 위한 cs파일
using UnityEngine;
using Protocol.Plugin.Define;

public class GrowthEvent2_Detail_Dlg : Form
{
	private UITextButton m_Button_Close;
	/// <summary>
	/// Seven parallel arrays, one entry per reward slot: index i holds the controls for slot i,
	/// whose names end in i + 1.
	/// </summary>
	private UISprite[] m_DrawTexture_IconBG     = new UISprite[4];
	private UILabel[] m_Label_ItemName			= new UILabel[4];
	private UILabel[] m_Label_ItemNum			= new UILabel[4];
	private Item_Slot[] m_ItemTexture_ItemIcon	= new Item_Slot[4];
	private UISprite[] m_DrawTexture_Piece      = new UISprite[4];
    private UISprite[] m_DT_ItemOpBG      = new UISprite[4];
    private UILabel[] m_La_ItemOp = new UILabel[4];
    

	public override void OnInitComponent()
	{
		SetLayer0();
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
    /// Control names take a two-digit suffix from i + 1, so slot 0 binds DrawTexture_IconBG01 and
    /// slot 3 binds DrawTexture_IconBG04. This must run before SetData, which uses every array.
    /// </summary>
    private void SetLayer0()
    {
        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("DrawTexture_IconBG0{0}", (i + 1));
            m_DrawTexture_IconBG[i] = GetControl<UISprite>(Name);
        }

        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("Label_ItemName0{0}", (i + 1));
            m_Label_ItemName[i] = GetControl<UILabel>(Name);
        }

        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("Label_ItemNum0{0}", (i + 1));
            m_Label_ItemNum[i] = GetControl<UILabel>(Name);
        }

        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("ItemTexture_ItemIcon0{0}", (i + 1));
            m_ItemTexture_ItemIcon[i] = GetControl<Item_Slot>(Name);
        }

        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("DrawTexture_Piece0{0}", (i + 1));
            m_DrawTexture_Piece[i] = GetControl<UISprite>(Name);
        }

        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("DT_ItemOpBG0{0}", (i + 1));
            m_DT_ItemOpBG[i] = GetControl<UISprite>(Name);
        }

        for (int i = 0; i < 4; i++)
        {
            string Name = string.Format("La_ItemOp0{0}", (i + 1));
            m_La_ItemOp[i] = GetControl<UILabel>(Name);
        }

        m_Button_Close = GetControl<UITextButton>("Button_Close");
        SetCloseButton(m_Button_Close);
    }

	/// <summary>
	/// Fills the four slots from the GrowthEvent2 entry for selectIDX. If the manager has no entry,
	/// the controls keep whatever they showed before.
	/// </summary>
	public void SetData( int selectIDX )
	{
        GrowthEvent2 ge = NrTSingleton<GrowthEvent2Manager>.Instance.GetGrowthEventData(selectIDX);

        if (null == ge)
        {
            return;
        }

        // ge.rewardUnique and ge.rewardNum must hold at least four entries; a reward id of 0 marks
        // an empty slot, which is hidden as a whole.
        for (int i = 0; i < 4; i++)
        {
            if (ge.rewardUnique[i] != 0)
            {
                // Clears the slot's own text before its icon is set.
                m_ItemTexture_ItemIcon[i].SetText(string.Empty, string.Empty, 16);

                // This check runs before the area test, so an item with function 27 uses the
                // recruit texture even if its area is character.
                if (Item_Total_Manager.Get_Instance().Get_Function(ge.rewardUnique[i]) == 27)	//	소환 교환권
                {
                    m_ItemTexture_ItemIcon[i].Set_Texture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(ge.rewardUnique[i]));
                }
                else if (Plugin_Item.Get_Item_Area(ge.rewardUnique[i]) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_CHARACTER)
                {
                    // Character rewards show the portrait of the character kind returned by
                    // Get_Complete_Unique, cast to int; other items use their sprite name.
                    long charKind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(ge.rewardUnique[i]);
                    m_ItemTexture_ItemIcon[i].Set_Texture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)charKind, (eCHAR_IMG_TYPE)eCHAR_IMG_TYPE.HEADPORTRAIT));
                }
                else
                {
                    m_ItemTexture_ItemIcon[i].Set_ItemSprite(Item_Total_Manager.Get_Instance().Get_Item_SpriteName(ge.rewardUnique[i]));
                }

                // The piece marker is shown only for the character and character position areas.
                if (Plugin_Item.Get_Item_Area(ge.rewardUnique[i]) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_CHARACTER || Plugin_Item.Get_Item_Area(ge.rewardUnique[i]) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_CHAR_POS)
                {
                    m_DrawTexture_Piece[i].gameObject.SetActive(true);
                }
                else
                {
                    m_DrawTexture_Piece[i].gameObject.SetActive(false);
                }

                m_Label_ItemName[i].text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(ge.rewardUnique[i]);

                string s_Count = string.Empty;
                // The count is formatted with Number_Format and inserted as the COUNT parameter of
                // text 699.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref s_Count, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", Plugin_Common.Number_Format(ge.rewardNum[i]));
                m_Label_ItemNum[i].text = s_Count;

                // Only equipment and costume rewards can show an option line. It appears when the
                // item's language index parses above 0 and is prefixed with colour code 1107.
                // int.Parse throws if that index string is not an integer, and every other case
                // hides the option background and label.
                if (Plugin_Item.Get_Item_Area(ge.rewardUnique[i]) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_EQUIP || Plugin_Item.Get_Item_Area(ge.rewardUnique[i]) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_CHARACTOR_COS)
                {
                    if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(ge.rewardUnique[i])) > 0)
                    {
                        string itemOpText = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(ge.rewardUnique[i]), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(ge.rewardUnique[i]));
                        itemOpText = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), itemOpText);

                        m_La_ItemOp[i].text = itemOpText;
                    }
                    else
                    {
                        m_DT_ItemOpBG[i].gameObject.SetActive(false);
                        m_La_ItemOp[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_DT_ItemOpBG[i].gameObject.SetActive(false);
                    m_La_ItemOp[i].gameObject.SetActive(false);
                }
            }
            else
            {
                // An empty slot hides all seven of its controls.
                m_ItemTexture_ItemIcon[i].gameObject.SetActive(false);
                m_Label_ItemName[i].gameObject.SetActive(false);
                m_Label_ItemNum[i].gameObject.SetActive(false);
                m_DrawTexture_IconBG[i].gameObject.SetActive(false);
                m_DT_ItemOpBG[i].gameObject.SetActive(false);
                m_La_ItemOp[i].gameObject.SetActive(false);
                m_DrawTexture_Piece[i].gameObject.SetActive(false);
            }
        }
	}
}
