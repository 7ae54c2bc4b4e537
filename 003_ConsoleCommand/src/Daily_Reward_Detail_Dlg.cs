/*
 * Fills a reward detail popup with up to five item rows for one reward chosen by index from the
 * static Daily_RewardManager. OnInitComponent binds the controls by numbered names through
 * SetLayer0, and SetData(selectItemIndex) then works through entries 0..4. Each nonzero entry gets
 * an icon, a name, a formatted count, a piece marker and, for some item areas, an option line. An
 * entry whose unique is 0 has its whole row hidden. The remaining lifecycle overrides have empty
 * bodies.
 */
using GAME;
using UnityEngine;

public class Daily_Reward_Detail_Dlg : Form
{
	private UITextButton m_Button_Close;

	private UISprite[] m_DrawTexture_IconBG = new UISprite[5];

	private UILabel[] m_Label_ItemName = new UILabel[5];

	private UILabel[] m_Label_ItemNum = new UILabel[5];

	private UITexture[] m_DrawTexture_ItemIcon = new UITexture[5];

	private UISprite[] m_DrawTexture_Piece = new UISprite[7];

	private UISprite[] m_DT_ItemOpBG = new UISprite[5];

	private UILabel[] m_La_ItemOp = new UILabel[5];

	public override void OnInitComponent()
	{
		this.SetLayer0();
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

	private void SetLayer0()
	{
		// Controls are named with suffixes 01..05, so i = 0 binds "DrawTexture_IconBG01".
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format("DrawTexture_IconBG0{0}", i + 1);
			this.m_DrawTexture_IconBG[i] = base.GetControl<UISprite>(name);
		}
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format("Label_ItemName0{0}", i + 1);
			this.m_Label_ItemName[i] = base.GetControl<UILabel>(name);
		}
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format("Label_ItemNum0{0}", i + 1);
			this.m_Label_ItemNum[i] = base.GetControl<UILabel>(name);
		}
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format("DrawTexture_ItemIcon0{0}", i + 1);
			this.m_DrawTexture_ItemIcon[i] = base.GetControl<UITexture>(name);
		}
		for (int i = 0; i < 7; i++)
		{
			string name = string.Format("DrawTexture_Piece0{0}", i + 1);
			this.m_DrawTexture_Piece[i] = base.GetControl<UISprite>(name);
		}
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format("DT_ItemOpBG0{0}", i + 1);
			this.m_DT_ItemOpBG[i] = base.GetControl<UISprite>(name);
		}
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format("La_ItemOp0{0}", i + 1);
			this.m_La_ItemOp[i] = base.GetControl<UILabel>(name);
		}
		this.m_Button_Close = base.GetControl<UITextButton>("Button_Close");
		base.SetCloseButton(this.m_Button_Close);
	}

	/// <summary>
	/// selectItemIndex selects the reward and i an entry within it; a unique of 0L marks an empty
	/// entry.
	/// </summary>
	public void SetData(int selectItemIndex)
	{
		for (int i = 0; i < 5; i++)
		{
			if (Daily_RewardManager.GetRewardUnique(selectItemIndex, i) != 0L)
			{
				// Icons follow the same rule as the calendar: function 27 uses the recruit
				// texture, character pieces use the portrait of the completed character, and other
				// items use Get_Item_Texture2D.
				if (Item_Total_Manager.Get_Instance().Get_Function(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == 27)
				{
					this.m_DrawTexture_ItemIcon[i].mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(Daily_RewardManager.GetRewardUnique(selectItemIndex, i));
				}
				else if (Plugin_Item.Get_Item_Area(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_PIECE)
				{
					long charKind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(Daily_RewardManager.GetRewardUnique(selectItemIndex, i));
					this.m_DrawTexture_ItemIcon[i].mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)charKind, eCHAR_IMG_TYPE.PORTRAIT_IMG);
				}
				else
				{
					this.m_DrawTexture_ItemIcon[i].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(Daily_RewardManager.GetRewardUnique(selectItemIndex, i));
				}
				// Both character and equipment pieces turn the piece marker on.
				if (Plugin_Item.Get_Item_Area(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_PIECE || Plugin_Item.Get_Item_Area(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.IA_EQUIP_PIECE)
				{
					this.m_DrawTexture_Piece[i].gameObject.SetActive(true);
				}
				else
				{
					this.m_DrawTexture_Piece[i].gameObject.SetActive(false);
				}
				this.m_Label_ItemName[i].text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(Daily_RewardManager.GetRewardUnique(selectItemIndex, i));
				string countText = string.Empty;
				// The "COUNT" placeholder in text "699" is replaced by the reward amount, widened
				// to long and passed through Number_Format.
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("699"),
					"COUNT",
					Plugin_Common.Number_Format((long)Daily_RewardManager.GetRewardNum(selectItemIndex, i))
				});
				this.m_Label_ItemNum[i].text = countText;
				// The option line appears only for evolution or growth items with a positive
				// content text index, and is coloured with "1107"; otherwise it is hidden together
				// with its background.
				if (Plugin_Item.Get_Item_Area(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_EVOLUTION || Plugin_Item.Get_Item_Area(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.IA_CHAR_GROWTH)
				{
					if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Daily_RewardManager.GetRewardUnique(selectItemIndex, i))) > 0)
					{
						string text = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Daily_RewardManager.GetRewardUnique(selectItemIndex, i)));
						text = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), text);
						this.m_La_ItemOp[i].text = text;
					}
					else
					{
						this.m_DT_ItemOpBG[i].gameObject.SetActive(false);
						this.m_La_ItemOp[i].gameObject.SetActive(false);
					}
				}
				else
				{
					this.m_DT_ItemOpBG[i].gameObject.SetActive(false);
					this.m_La_ItemOp[i].gameObject.SetActive(false);
				}
			}
			else
			{
				// An empty entry hides all seven controls of its row.
				this.m_DrawTexture_ItemIcon[i].gameObject.SetActive(false);
				this.m_Label_ItemName[i].gameObject.SetActive(false);
				this.m_Label_ItemNum[i].gameObject.SetActive(false);
				this.m_DrawTexture_IconBG[i].gameObject.SetActive(false);
				this.m_DT_ItemOpBG[i].gameObject.SetActive(false);
				this.m_La_ItemOp[i].gameObject.SetActive(false);
				this.m_DrawTexture_Piece[i].gameObject.SetActive(false);
			}
		}
	}
}
