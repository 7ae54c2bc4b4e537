/*
 * Shows the reward details for one selected Christmas daily reward entry, in up to five item
 * slots. InitializeComponent loads the mobile layout, and SetComponent then binds each slot's
 * controls by their numbered names. SetData must run after that binding, because it only writes
 * into the bound arrays. For each slot, SetData asks Christmas_Daily_RewardManager for the reward
 * id and count, then picks the icon, the name, the count text and the optional description line.
 * Slots whose reward id is zero have all of their controls hidden.
 */
using UnityEngine;
using UnityForms;

public class Christmas_Daily_Reward_Detail_Dlg : EzForm
{
	private Button m_Button_Close;

	/// <summary>
	/// The five-slot arrays are indexed 0-4 and filled by SetLayer0. The piece array holds seven
	/// entries, but SetData only uses the first five.
	/// </summary>
	private DrawTexture[] m_DrawTexture_IconBG = new DrawTexture[5];

	private Label[] m_Label_ItemName = new Label[5];

	private Label[] m_Label_ItemNum = new Label[5];

	private DrawTexture[] m_DrawTexture_ItemIcon = new DrawTexture[5];

	private DrawTexture[] m_DrawTexture_Piece = new DrawTexture[7];

	private DrawTexture[] m_DT_ItemOpBG = new DrawTexture[5];

	private Label[] m_La_ItemOp = new Label[5];

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "dlg_daily_reward_detail_mobile", G_ID.CHRISTMAS_DLY_REWARD_DETAIL_DLG, false);
	}

	public override void SetComponent()
	{
		SetLayer0();
	}

	private void SetLayer0()
	{
		// Index i binds the control whose suffix is i+1, so slot 0 gets "DrawTexture_IconBG01" and
		// slot 4 gets "DrawTexture_IconBG05". The as-cast stores null if a control is absent or of
		// another type.
		for (int i = 0; i < 5; i++)
		{
			string controlName = $"DrawTexture_IconBG0{i + 1}";
			m_DrawTexture_IconBG[i] = (GetControl(controlName) as DrawTexture);
		}
		for (int j = 0; j < 5; j++)
		{
			string controlName = $"Label_ItemName0{j + 1}";
			m_Label_ItemName[j] = (GetControl(controlName) as Label);
		}
		for (int k = 0; k < 5; k++)
		{
			string controlName = $"Label_ItemNum0{k + 1}";
			m_Label_ItemNum[k] = (GetControl(controlName) as Label);
		}
		for (int l = 0; l < 5; l++)
		{
			string controlName = $"DrawTexture_ItemIcon0{l + 1}";
			m_DrawTexture_ItemIcon[l] = (GetControl(controlName) as DrawTexture);
		}
		for (int m = 0; m < 7; m++)
		{
			string controlName = $"DrawTexture_Piece0{m + 1}";
			m_DrawTexture_Piece[m] = (GetControl(controlName) as DrawTexture);
		}
		for (int n = 0; n < 5; n++)
		{
			string controlName = $"DT_ItemOpBG0{n + 1}";
			m_DT_ItemOpBG[n] = (GetControl(controlName) as DrawTexture);
		}
		for (int num = 0; num < 5; num++)
		{
			string controlName = $"La_ItemOp0{num + 1}";
			m_La_ItemOp[num] = (GetControl(controlName) as Label);
		}
		m_Button_Close = (GetControl("Button_Close") as Button);
		SetCloseButton(m_Button_Close);
	}

	/// <summary>
	/// Slot i is filled from column i of the reward row selectItemIndex, and the reward id is
	/// fetched again for every lookup.
	/// </summary>
	public void SetData(int selectItemIndex)
	{
		for (int i = 0; i < 5; i++)
		{
			// A reward id of 0 marks an empty slot, which goes to the final branch and has every
			// one of its seven controls hidden.
			if (Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i) != 0)
			{
				// The icon source is chosen in this order: items whose function code is 27 use the
				// recruit texture, character pieces use a portrait keyed by the
				// Get_Complete_Unique result narrowed to int, and all others use the plain item
				// texture.
				if (Item_Total_Manager.Get_Instance().Get_Function(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == 27)
				{
					m_DrawTexture_ItemIcon[i].SetTexture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)));
				}
				else if (Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_CHARACTER_PIECE)
				{
					long completeUnique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i));
					m_DrawTexture_ItemIcon[i].SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)completeUnique, eCHAR_IMG_TYPE.eCharImg_71));
				}
				else
				{
					m_DrawTexture_ItemIcon[i].SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)));
				}
				// The piece overlay shows for both character and equipment pieces, while the icon
				// choice above treats only character pieces specially.
				if (Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_CHARACTER_PIECE || Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_EQUIP_PIECE)
				{
					m_DrawTexture_Piece[i].Visible = true;
				}
				else
				{
					m_DrawTexture_Piece[i].Visible = false;
				}
				m_Label_ItemName[i].SetText(Item_Total_Manager.Get_Instance().GetItemNameByItemID(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)));
				string result = string.Empty;
				// The count label is interface text 699 with its COUNT parameter replaced by the
				// reward number after Plugin_Common.Number_Format.
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref result, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", Plugin_Common.Number_Format(Christmas_Daily_RewardManager.GetRewardNum(selectItemIndex, i)));
				m_Label_ItemNum[i].SetText(result);
				// Only select items and select boxes can keep their description line, and only
				// when their content language index parses to a number above zero. int.Parse
				// throws if that index string is not numeric.
				if (Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_SELECT_ITEM || Plugin_Item.Get_Item_Area(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)) == Plugin_Item.E_ITEM_AREA.ITEM_AREA_SELECT_BOX)
				{
					if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i))) > 0)
					{
						string optionText = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Christmas_Daily_RewardManager.GetRewardUnique(selectItemIndex, i)));
						// The color tag from GetTextColor("1107") is prepended to the looked-up
						// text before it goes into the label.
						optionText = $"{NrTSingleton<CTextParser>.Instance.GetTextColor("1107")}{optionText}";
						m_La_ItemOp[i].SetText(optionText);
					}
					else
					{
						m_DT_ItemOpBG[i].Visible = false;
						m_La_ItemOp[i].Visible = false;
					}
				}
				else
				{
					m_DT_ItemOpBG[i].Visible = false;
					m_La_ItemOp[i].Visible = false;
				}
			}
			else
			{
				m_DrawTexture_ItemIcon[i].Visible = false;
				m_Label_ItemName[i].Visible = false;
				m_Label_ItemNum[i].Visible = false;
				m_DrawTexture_IconBG[i].Visible = false;
				m_DT_ItemOpBG[i].Visible = false;
				m_La_ItemOp[i].Visible = false;
				m_DrawTexture_Piece[i].Visible = false;
			}
		}
	}
}
