/*
 * Drives a dialog for opening a box item. SetBoxData reads the box's contents from the box table,
 * fills a two-column list with one cell per entry, and sets the title, the box-type text and a
 * count limit taken from the owned boxes and capped at 20000. Picking a cell stores its index in
 * m_selectIndex, and SetInfo redraws the detail panel for that entry. The minus and plus buttons
 * and the slider all write the count label, which the Yes button sends in GS_BOX_USE_REQ with the
 * box and index. SetComponent must run before SetBoxData, since SetLayer2 looks up the controls it
 * writes to.
 */
using System;
using UnityEngine;
using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME.ID;

public class Use_BoxItem_Dlg : EzForm
{
	/// <summary>
	/// Values start at 1. SetBoxData casts GetBoxType's result to this enum, and a number outside 1
	/// to 3 falls to the default case and leaves the type text empty.
	/// </summary>
	private enum BOX_TYPE
	{
		ALL = 1,
		RANDOM,
		SELECT,
	}
	
	/// <summary>
	/// Column offsets within one list cell. MAX (13) is the stride between the two cells of a row,
	/// so field f of cell j sits at column f + j * 13; for example, the second cell's DT_Reward is
	/// column 2 + 13 = 15.
	/// </summary>
	enum eListBox
	{
		DT_ItemSelect = 0,
		DT_ItemSlot,
		DT_Reward,
		La_Num,
		DT_ItemOpBG,
		La_ItemOp,
		DT_ItemGrade0,
		DT_ItemGrade1,
		DT_ItemGrade2,
		DT_ItemGrade3,
		DT_ItemGrade4,
		DT_ItemPieceIcn,
		BT_ACCItem,
		MAX,
	}

	private Label				m_Label_title;

	private Button				m_BT_Yes;
	private HorizontalSlider	m_HS_Solnum;
	private Label				m_La_SelectSolnum;
	private Label				m_La_Slash;
	private Label				m_La_TotalSolnum;

	private Label				m_La_Itemname;
	private Label				m_La_Itemexplain;
	private Label				m_La_Itemexplain2;

	private NewListBox			m_nlb_Selectboxitem;

	private	DrawTexture				m_DT_Reward;
	private Label					m_La_Num;
	private DrawTexture				m_DT_ItemOpBG;
	private Label					m_La_ItemOp;
	private DrawTexture				m_DT_ItemPieceIcn;
	/// <summary>
	/// Five star slots, filled in SetLayer2 from controls named DT_ItemGrade0 to DT_ItemGrade4 and
	/// indexed by star position in SetInfo.
	/// </summary>
	private DrawTexture[]			m_DT_ItemGrade = new DrawTexture[5];

	private Button				m_Button_Minus;
	private Button				m_Button_Plus;

	/// <summary>
	/// Cells per list row: SetBoxData's inner loop places this many entries before adding the row.
	/// </summary>
	private const int LISTBOX_WIDTH_NUM = 2;

	/// <summary>
	/// Item id of the box being opened. It is used both to look up the box's contents and as an
	/// item id for its name and owned count.
	/// </summary>
	private long m_BoxUnique;
	/// <summary>
	/// Index into the array from GetBoxDetail(m_BoxUnique). A cell click sets it and the request
	/// sends it as selectIndex; SetInfo reads the array at this index, so it must stay below the
	/// array length.
	/// </summary>
	private int m_selectIndex;
	/// <summary>
	/// Set by the minus and plus buttons just before they move the slider, so that the next
	/// OnClick_HS keeps the label value they wrote instead of recomputing it from the slider;
	/// OnClick_HS then clears it.
	/// </summary>
	private bool m_usePMButton;

	/// <summary>
	/// Loads the mobile layout that holds every control named in SetLayer0 and SetLayer2. A name
	/// missing from it makes the as-cast yield null, and the following Click or SetText call then
	/// throws.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UIOS_MOBILE, ref form, "MsgBox/DLG_MsgBox_UseBOXItem_mobile", G_ID.USE_BOXITEM_DLG, false);
		ShowBlackBG_Click_Close();
	}

	public override void SetComponent()
	{
		// Controls are fetched and handlers attached here; SetBoxData and SetInfo write to these
		// fields without null checks.
		SetLayer0();
		SetLayer2();
		SetShowLayer(0, true);
		SetShowLayer(2, true);
	}
	
	private void SetLayer0()
	{		
		m_Label_title = GetControl("Label_title") as Label;
	}

	private void SetLayer2()
	{		
		m_BT_Yes = GetControl("BT_Yes") as Button;
		m_BT_Yes.Click += OnClick_Yes;
		m_BT_Yes.SetText(NrTSingleton<TableText>.Instance.GetText("Interface", "90")); // 확인

		m_HS_Solnum = GetControl("HS_Solnum") as HorizontalSlider;
		m_HS_Solnum.AddValueChangedDelegate(OnClick_HS);
		m_La_SelectSolnum = GetControl("La_SelectSolnum") as Label;
		m_La_Slash = GetControl("La_Slash") as Label;
		m_La_Slash.SetText(NrTSingleton<TableText>.Instance.GetText("Interface", "904")); // /
		m_La_TotalSolnum = GetControl("La_TotalSolnum") as Label;

		m_La_Itemname = GetControl("La_Itemname") as Label;
		m_La_Itemexplain = GetControl("La_Itemexplain") as Label;
		m_La_Itemexplain2 = GetControl("La_Itemexplain2") as Label;

		m_nlb_Selectboxitem = GetControl("nlb_Selectboxitem") as NewListBox;

		m_DT_Reward = GetControl("DT_Reward") as DrawTexture;
		m_La_Num = GetControl("La_Num") as Label;
		m_DT_ItemOpBG = GetControl("DT_ItemOpBG") as DrawTexture;
		m_La_ItemOp = GetControl("La_ItemOp") as Label;
		// The loop count matches the array length, and the layout must provide DT_ItemGrade0
		// through DT_ItemGrade4.
		for (int i = 0; i < 5; ++i)
		{
			string str = string.Format("DT_ItemGrade{0}", i);
			m_DT_ItemGrade[i] = GetControl(str) as DrawTexture;
		}
		m_DT_ItemPieceIcn = GetControl("DT_ItemPieceIcn") as DrawTexture;

		m_Button_Minus = GetControl("Button_Minus") as Button;
		m_Button_Minus.Click += OnClick_Minus;
		m_Button_Plus = GetControl("Button_Plus") as Button;
		m_Button_Plus.Click += OnClick_Plus;
	}

	/// <summary>
	/// Rebuilds the whole dialog for one box: the slider and selection are reset, the list is
	/// cleared and refilled from the table, and SetInfo then draws entry 0.
	/// </summary>
	public void SetBoxData(long boxUnique)
	{
		SetShowLayer(0, true);
		SetShowLayer(2, true);

		m_HS_Solnum.Value = 0.0f;
		
		m_BoxUnique = boxUnique;
		m_selectIndex = 0;

		// The array order defines the indices stored in the cells and later sent as selectIndex.
		BoxItem[] items = NrTSingleton<NrTable_BoxItem_Manager>.Instance.GetBoxDetail(boxUnique);
		
		string strTitle = string.Empty;
		string strText = NrTSingleton<TableText>.Instance.GetText("Interface", "991");
		// Fills text 991's item and num parameters with the box name and the full owned count,
		// which here is not capped at 20000.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTitle, strText, "item", Item_Total_Manager.Get_Instance().GetItemNameByItemID(boxUnique), "num", Plugin_Common.Number_Format(Common_Item.GetItemNum(boxUnique)));

		m_Label_title.SetText(strTitle);

		m_nlb_Selectboxitem.Clear();
		m_nlb_Selectboxitem.AutoScroll = true;
		m_nlb_Selectboxitem.NonUseBackButton = true;

		// i advances inside the inner loop, once per cell, so each pass of the outer loop builds
		// one row. With 3 entries, row one holds entries 0 and 1, and row two holds entry 2 plus a
		// padding cell.
		for (int i = 0; i < items.Length; )
		{
			NewListItem newItem = new NewListItem(m_nlb_Selectboxitem.ColumnNum, true);
			for(int j = 0; j < LISTBOX_WIDTH_NUM; ++j)
			{
				// Padding cell past the last entry: every column is hidden, so an odd entry count
				// leaves an empty half row.
				if (i >= items.Length)
				{
					newItem.SetListItemData((int)eListBox.DT_ItemSelect + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.BT_ACCItem + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemSlot + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_Reward + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.La_Num + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemOpBG + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.La_ItemOp + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemGrade0 + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemGrade1 + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemGrade2 + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemGrade3 + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemGrade4 + (j * (int)eListBox.MAX), false);
					newItem.SetListItemData((int)eListBox.DT_ItemPieceIcn + (j * (int)eListBox.MAX), false);
				}
				else
				{
					newItem.SetListItemData((int)eListBox.DT_ItemSelect + (j * (int)eListBox.MAX), false);
					// The cell's button carries the entry index i, which OnClick_AccItem reads
					// back as the new selection.
					newItem.SetListItemData((int)eListBox.BT_ACCItem + (j * (int)eListBox.MAX), string.Empty, i, OnClick_AccItem);
					
					newItem.SetListItemData((int)eListBox.DT_ItemSlot + (j * (int)eListBox.MAX), true);
					// The reward image is chosen as follows: a recruit-function item shows its
					// recruit texture, an EQUIP item shows the slot portrait of the character from
					// Get_Complete_Unique cast to int, and anything else shows its item texture.
					// SetInfo uses the same order.
					if(Item_Total_Manager.Get_Instance().Get_Function(items[i].itemUnique) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
					{
						newItem.SetListItemData((int)eListBox.DT_Reward + (j * (int)eListBox.MAX), Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(items[i].itemUnique));
					}
					else if(Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.EQUIP)
					{
						long uniqe = Item_Total_Manager.Get_Instance().Get_Complete_Unique(items[i].itemUnique);
						newItem.SetListItemData((int)eListBox.DT_Reward + (j * (int)eListBox.MAX), NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)uniqe, eCHAR_IMG_TYPE.SLOT));
					}
					else
					{
						newItem.SetListItemData((int)eListBox.DT_Reward + (j * (int)eListBox.MAX), Item_Total_Manager.Get_Instance().Get_Item_Texture(items[i].itemUnique));
					}
					
					newItem.SetListItemData((int)eListBox.La_Num + (j * (int)eListBox.MAX), Plugin_Common.Number_Format(items[i].itemNum));
					// Option text shows only for OPTION items whose text index parses above zero;
					// int.Parse throws if that index string is not a number.
					if(Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.OPTION)
					{
						if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(items[i].itemUnique))>0)
						{
							string strOption = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(items[i].itemUnique), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(items[i].itemUnique));
							strOption = string.Format("{0}{1}",NrTSingleton<CTextParser>.Instance.GetTextColor("1107"),strOption);
							newItem.SetListItemData((int)eListBox.DT_ItemOpBG + (j * (int)eListBox.MAX), true);
							newItem.SetListItemData((int)eListBox.La_ItemOp + (j * (int)eListBox.MAX), strOption);
						}
						else
						{
							newItem.SetListItemData((int)eListBox.DT_ItemOpBG + (j * (int)eListBox.MAX), false);
							newItem.SetListItemData((int)eListBox.La_ItemOp + (j * (int)eListBox.MAX), false);
						}
					}
					else
					{
						newItem.SetListItemData((int)eListBox.DT_ItemOpBG + (j * (int)eListBox.MAX), false);
						newItem.SetListItemData((int)eListBox.La_ItemOp + (j * (int)eListBox.MAX), false);
					}
					// Stars are filled up to the rank and show the background for the rest; for
					// example, rank 3 gives three stars and two empty ones. CHARCOMPOSE takes the
					// rank of its completed item, while the upgrade areas take the rank of the
					// entry itself.
					if (Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.CHARCOMPOSE)
					{
						for (int k = 0; k < 5; ++k)
						{
							if (k < Item_Total_Manager.Get_Instance().Get_Rank(Item_Total_Manager.Get_Instance().Get_Complete_Unique(items[i].itemUnique)))
								newItem.SetListItemData((int)eListBox.DT_ItemGrade0 + k + (j * (int)eListBox.MAX), NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star"));
							else
								newItem.SetListItemData((int)eListBox.DT_ItemGrade0 + k + (j * (int)eListBox.MAX), NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_StarBG"));
						}
					}
					else if(Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_WEAPON ||
					        Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_HEAD || 
					        Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_BODY||
							Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_FOOT || 
					        Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_GLOVE ||
					        Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_NECKLESS)
					{
						for (int k = 0; k < 5; ++k)
						{
							if (k < Item_Total_Manager.Get_Instance().Get_Rank(items[i].itemUnique))
								newItem.SetListItemData((int)eListBox.DT_ItemGrade0 + k + (j * (int)eListBox.MAX), NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star"));
							else
								newItem.SetListItemData((int)eListBox.DT_ItemGrade0 + k + (j * (int)eListBox.MAX), NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_StarBG"));
						}
					}
					else
					{
						for (int k = 0; k < 5; ++k)
							newItem.SetListItemData((int)eListBox.DT_ItemGrade0 + k + (j * (int)eListBox.MAX), false);
					}
					// The piece icon marks EQUIP and CHARCOMPOSE entries, the two areas SetInfo
					// explains as pieces toward a completed result.
					if ((Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.EQUIP) || (Plugin_Item.Get_Item_Area(items[i].itemUnique) == Plugin_Item.E_ITEM_AREA.CHARCOMPOSE))
						newItem.SetListItemData((int)eListBox.DT_ItemPieceIcn + (j * (int)eListBox.MAX), true);
					else
						newItem.SetListItemData((int)eListBox.DT_ItemPieceIcn + (j * (int)eListBox.MAX), false);
				}
				// Data is assigned for every cell, so a row's Data ends as the index of its last
				// cell, for example 1 for the first row.
				newItem.Data = i;
				i++;
			}
			m_nlb_Selectboxitem.Add(newItem);
		}
		m_nlb_Selectboxitem.RepositionItems();

		BOX_TYPE type = (BOX_TYPE)Item_Total_Manager.Get_Instance().GetBoxType(boxUnique);
		string strType = string.Empty;
		switch ( type )
		{
			case BOX_TYPE.ALL:
				strType = NrTSingleton<TableText>.Instance.GetText("Interface", "1085"); // 모든 선택
				break;
			case BOX_TYPE.RANDOM:
				strType = NrTSingleton<TableText>.Instance.GetText("Interface", "1084"); // 랜덤
				break;
			case BOX_TYPE.SELECT:
				strType = NrTSingleton<TableText>.Instance.GetText("Interface", "1083"); // 선택
                break;
			default:
				break;
		}
		m_La_Itemexplain2.SetText( strType );
		// Slider values run from 0 to 1 as a fraction of the capped count (OnClick_HS multiplies
		// by it), so 1 puts the slider at its maximum.
		m_HS_Solnum.Value = 1;
		
		// The cap is 20000: owning 25000 gives 20000, and owning 7 gives 7. The minus, plus and
		// slider handlers recompute the same cap.
		int totalnumber = Common_Item.GetItemNum(boxUnique) > 20000 ? 20000 : Common_Item.GetItemNum(boxUnique);
        
        m_La_TotalSolnum.SetText(totalnumber.ToString());
		
		// Runs last, after m_BoxUnique and m_selectIndex are set, so it shows the first entry.
		SetInfo();
	}
	
	/// <summary>
	/// Shows the entry at m_selectIndex. It reads the table again by index, so it needs a non-empty
	/// box and an index within its contents; the index is reset to 0 when a new box is set.
	/// </summary>
	private void SetInfo()
	{
		// Refetches the contents by m_BoxUnique rather than keeping the earlier array, so the
		// order must match the one used to build the list.
		BoxItem[] items = NrTSingleton<NrTable_BoxItem_Manager>.Instance.GetBoxDetail(m_BoxUnique);
		
		m_La_Itemname.SetText(Item_Total_Manager.Get_Instance().GetItemNameByItemID(items[m_selectIndex].itemUnique));

		if( Item_Total_Manager.Get_Instance().Get_Function(items[m_selectIndex].itemUnique) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT )
		{
			m_DT_Reward.SetTexture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(items[m_selectIndex].itemUnique));
		}
		else if(Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.EQUIP)
		{
			long uniqe = Item_Total_Manager.Get_Instance().Get_Complete_Unique(items[m_selectIndex].itemUnique);
			m_DT_Reward.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)uniqe, eCHAR_IMG_TYPE.SLOT));
		}
		else
		{
			m_DT_Reward.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(items[m_selectIndex].itemUnique));
		}
		
		m_La_Num.SetText(Plugin_Common.Number_Format(items[m_selectIndex].itemNum));
		// CHARCOMPOSE fills tooltip 6 with the entry name, the needed count and the completed
		// item's name. EQUIP below fills tooltip 7 the same way but names the character from
		// Get_Complete_Unique.
		if(Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.CHARCOMPOSE)
		{
            string Path = Item_Total_Manager.Get_Instance().GetItemNameByItemID(items[m_selectIndex].itemUnique);
			int npm = Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(items[m_selectIndex].itemUnique);
			long complete_Unique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(items[m_selectIndex].itemUnique);
			
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByToolTip("6"), "Piece", Path,  "Num", npm, "Result", Item_Total_Manager.Get_Instance().GetItemNameByItemID(complete_Unique));
			// The format reads arguments 1 and 2, so the text ends up prefixed with the 1101 color
			// code.
			strText = string.Format("{1}{2}",NrTSingleton<CTextParser>.Instance.GetTextColor("1106"),NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),strText);
			m_La_Itemexplain.SetText(strText);
			m_DT_ItemPieceIcn.Visible = true;
        }
		else if(Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.EQUIP)
		{
			string Path = Item_Total_Manager.Get_Instance().GetItemNameByItemID(items[m_selectIndex].itemUnique);
			int npm = Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(items[m_selectIndex].itemUnique);
			long complete_Unique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(items[m_selectIndex].itemUnique);
			
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByToolTip("7"), "Piece", Path, "Num", npm, "Result", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name((int)complete_Unique));
			m_La_Itemexplain.SetText(strText);
			m_DT_ItemPieceIcn.Visible = true;
		}
		else
		{
			m_La_Itemexplain.SetText(Item_Total_Manager.Get_Instance().Get_Tooltip(items[m_selectIndex].itemUnique));
			m_DT_ItemPieceIcn.Visible = false;
		}

		// Every starred area here, the upgrade areas included, takes its rank from
		// Get_Complete_Unique of the entry. A rank above 5 fills all five stars, and a rank of 0
		// or less shows only backgrounds.
		if (Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.CHARCOMPOSE ||
			Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_WEAPON ||
			Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_HEAD || 
		    Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_BODY||
		    Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_FOOT || 
		    Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_GLOVE ||
		    Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.UPGRADE_NECKLESS)
		{
			for (int k = 0; k < 5; ++k)
			{
				if (k < Item_Total_Manager.Get_Instance().Get_Rank(Item_Total_Manager.Get_Instance().Get_Complete_Unique(items[m_selectIndex].itemUnique)))
				{
					m_DT_ItemGrade[k].SetTexture(NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_Star"));
					m_DT_ItemGrade[k].Visible = true;
				}
				else
				{
					m_DT_ItemGrade[k].SetTexture(NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary("Win_I_StarBG"));
					m_DT_ItemGrade[k].Visible = true;
				}
			}
		}
		else
		{
			for (int k = 0; k < 5; ++k)
				m_DT_ItemGrade[k].Visible = false;
		}
		// Same option rule as the list cells; when unused, the option label is hidden rather than
		// cleared.
		if(Plugin_Item.Get_Item_Area(items[m_selectIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.OPTION)
		{
			if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(items[m_selectIndex].itemUnique))>0)
			{
				string strOption = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(items[m_selectIndex].itemUnique), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(items[m_selectIndex].itemUnique));
				strOption = string.Format("{0}{1}",NrTSingleton<CTextParser>.Instance.GetTextColor("1107"),strOption);
				m_DT_ItemOpBG.Visible = true;
				m_La_ItemOp.SetText(strOption);
				m_La_ItemOp.Visible = true;
			}
			else
			{
				m_DT_ItemOpBG.Visible = false;
				m_La_ItemOp.Visible = false;
			}
		}
		else
		{
			m_DT_ItemOpBG.Visible = false;
			m_La_ItemOp.Visible = false;
		}
	}

	/// <summary>
	/// Lowers the count read from the label by one, never below 1: 5 becomes 4, and 1 stays 1. The
	/// slider then moves to the new fraction; for example, 4 of a total of 20 gives 0.2.
	/// </summary>
	void OnClick_Minus(IUIObject obj)
	{
		m_usePMButton = true;
		int totalnumber = Common_Item.GetItemNum(m_BoxUnique) > 20000 ? 20000 : Common_Item.GetItemNum(m_BoxUnique);
		int value = Convert.ToInt32(m_La_SelectSolnum.GetText()) - 1 < 1 ? 1 : Convert.ToInt32(m_La_SelectSolnum.GetText()) - 1;
		m_La_SelectSolnum.SetText(value.ToString());
		m_HS_Solnum.Value = (float)value/totalnumber;
	}

	void OnClick_Plus(IUIObject obj)
	{
		m_usePMButton = true;
		int totalnumber = Common_Item.GetItemNum(m_BoxUnique) > 20000 ? 20000 : Common_Item.GetItemNum(m_BoxUnique);
		// Raises the count by one up to the capped total: with a total of 10, 9 becomes 10 and 10
		// stays 10.
		int value = Convert.ToInt32(m_La_SelectSolnum.GetText()) + 1 > totalnumber ? totalnumber : Convert.ToInt32(m_La_SelectSolnum.GetText()) + 1;
		m_La_SelectSolnum.SetText(value.ToString());
		m_HS_Solnum.Value = (float)value/totalnumber;
	}

	void OnClick_Yes(IUIObject obj)
	{
		// Inventory refresh is locked before the request goes out, and the dialog stays open after
		// sending.
		InvenRefreshLock.Lock();

		GS_BOX_USE_REQ boxUseReq = new GS_BOX_USE_REQ();
		boxUseReq.boxUnique = m_BoxUnique;
		boxUseReq.selectIndex = (int)m_selectIndex;
		// The count comes from the label, not the slider, so it is whatever the last button or
		// slider update wrote.
		boxUseReq.count = Convert.ToInt32(m_La_SelectSolnum.GetText());

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BOX_USE_REQ, boxUseReq);
	}
	
	void OnClick_No(IUIObject obj)
	{
		Close();
	}

	void OnClick_HS(IUIObject obj)
	{
		int totalnumber = Common_Item.GetItemNum(m_BoxUnique) > 20000 ? 20000 : Common_Item.GetItemNum(m_BoxUnique);
		// Maps the slider fraction to a count by rounding up: 0.25 of 10 is 2.5, shown as 3.
		double selectvalue = Math.Ceiling((double)(m_HS_Solnum.Value * totalnumber));
		
		// After a button press the label already holds the exact count, so this call only clears
		// the flag. Otherwise a result of zero is raised to 1, so the label never shows 0.
		if(m_usePMButton == false)
		{
			if(selectvalue == 0)
				selectvalue = 1;
			m_La_SelectSolnum.SetText(selectvalue.ToString());
		}
		else
			m_usePMButton = false;


	}

	void OnClick_AccItem( IUIObject obj )
	{
		if ( obj == null )	return;

		// The sender is a cell button from SetBoxData whose Data holds the entry index; the cast
		// throws if any other kind of object arrives.
		m_selectIndex = ( int )( ( IEZDragDrop )obj ).Data;
		SetInfo();
	}

	void OnClick_ItemInfo( IUIObject obj )
	{
		if ( obj == null )	return;

	}
}
