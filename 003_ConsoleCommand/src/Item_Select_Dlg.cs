/*
 * One form class serves three windows, told apart by WindowID: the item select window, the compare
 * main window and the compare sub window. Set_Item stores the item, the E_TYPE and a general ID.
 * InitData then fills the name, the stats chosen by item area, the packed option rows, the price,
 * the icon and the tooltip layer, and sets up the buttons for the current window. A compare sub
 * instance finds the compare main form through FormsManager, so it can show stat gaps and send a
 * move request. The button handlers branch on window ID and E_TYPE and pass equip, sell, delete,
 * use or move actions to Common_Item. The callbacks from message boxes and lists check IsDestroy
 * before acting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public class Item_Select_Dlg : EzForm
{
	/// <summary>
	/// Only matters in the ITEM_SELECT_DLG window. E_SELL and E_EQUIP pick the button labels and
	/// actions there. E_NONE and E_END match no branch, so both button handlers return without
	/// acting.
	/// </summary>
	public enum E_TYPE
	{
		E_NONE,
		E_SELL,
		E_EQUIP,
		E_END
	}

	private Label m_laItemName;

	private Label m_laItemType;

	private Label m_laItemStatName1;

	private Label m_laItemStatName2;

	private Label m_laItemStat1;

	private Label m_laItemStat2;

	/// <summary>
	/// The array length drives the loops in SetComponent and InitData, but the clearing loop in
	/// InitData uses a literal 3, so both must stay at three rows.
	/// </summary>
	private Label[] m_laaItemOptionName = new Label[3];

	private Label[] m_laaItemOption = new Label[3];

	private Label m_laItemPrice;

	private Label m_laItemTooltip;

	private Label m_laItemTooltipEquip;

	private ImageView m_ivItemIcon;

	private Button m_buLeft;

	private Button m_buRight;

	private Item_Select_Dlg.E_TYPE m_eType;

	/// <summary>
	/// In sell mode, a positive value makes the right button equip an equip item straight onto this
	/// general; zero or less opens a list of generals instead.
	/// </summary>
	private long m_lGeneralID;

	private Plugin_Item.GameItem m_cItem;

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm ezForm = this;
		instance.LoadFileAll(eUIOsType.eUIPF_Default, ref ezForm, "Item/DLG_ItemInfo_mobile", (G_ID)base.WindowID, true);
	}

	public override void SetComponent()
	{
		this.m_laItemName = (base.GetControl("Label_ItemName") as Label);
		this.m_laItemType = (base.GetControl("Label_ItemType") as Label);
		this.m_laItemStatName1 = (base.GetControl("Label_Base_Text_0") as Label);
		this.m_laItemStatName2 = (base.GetControl("Label_Base_Text_1") as Label);
		this.m_laItemStat1 = (base.GetControl("Label_Base_0") as Label);
		this.m_laItemStat2 = (base.GetControl("Label_Base_1") as Label);
		for (int i = 0; i < this.m_laaItemOptionName.Length; i++)
		{
			this.m_laaItemOptionName[i] = (base.GetControl("Label_Option_Text_" + i) as Label);
			this.m_laaItemOption[i] = (base.GetControl("Label_Option_" + i) as Label);
		}
		this.m_laItemPrice = (base.GetControl("Label_SalePrice") as Label);
		this.m_laItemTooltip = (base.GetControl("Label_ItemHelper_Normal") as Label);
		this.m_laItemTooltipEquip = (base.GetControl("Label_ItemHelper_Equip") as Label);
		this.m_ivItemIcon = (base.GetControl("ImageView_ItemIcon") as ImageView);
		this.m_ivItemIcon.SetImageView(1, 1, (int)this.m_ivItemIcon.GetSize().x, (int)this.m_ivItemIcon.GetSize().y, 4, 4, (int)this.m_ivItemIcon.GetSize().x);
		this.m_buLeft = (base.GetControl("Button_Func_0") as Button);
		Button leftButton = this.m_buLeft;
		// Delegate.Combine adds the handler alongside any Click handlers already attached to the
		// loaded control.
		leftButton.Click = (EZValueChangedDelegate)Delegate.Combine(leftButton.Click, new EZValueChangedDelegate(this.On_Left_Button));
		this.m_buRight = (base.GetControl("Button_Func_1") as Button);
		Button rightButton = this.m_buRight;
		rightButton.Click = (EZValueChangedDelegate)Delegate.Combine(rightButton.Click, new EZValueChangedDelegate(this.On_Right_Button));
	}

	/// <summary>
	/// InitData reads these three fields, so they must be set before the form fills its labels.
	/// </summary>
	public void Set_Item(Item_Select_Dlg.E_TYPE a_eType, Plugin_Item.GameItem a_cItem, long a_lGeneralID)
	{
		this.m_eType = a_eType;
		this.m_lGeneralID = a_lGeneralID;
		this.m_cItem = a_cItem;
		if (this.m_cItem == null)
		{
			this.Close();
		}
		this.Show();
	}

	public override void InitData()
	{
		base.InitData();
		// With no item, every label keeps its earlier text and the buttons are left untouched.
		if (this.m_cItem == null)
		{
			return;
		}
		// The compare main window puts the item name into a format text, replacing the "itemname"
		// parameter. Other windows show the plain name.
		if (base.WindowID == (int)G_ID.ITEM_COMPARE_MAIN_DLG)
		{
			string nameText = string.Empty;
			string nameFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "3605");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref nameText, new object[]
			{
				nameFormat,
				"itemname",
				Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_cItem)
			});
			this.m_laItemName.Text = nameText;
		}
		else
		{
			this.m_laItemName.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_cItem);
		}
		this.m_laItemType.Text = Plugin_Item.Get_Type(this.m_cItem.m_lUnique);
		// Item areas not listed here leave the stat labels as they were.
		switch (Plugin_Item.Get_Item_Area(this.m_cItem.m_lUnique))
		{
		case Plugin_Item.E_ITEM_AREA.E_WEAPON:
		case Plugin_Item.E_ITEM_AREA.E_ACCESSORY:
		{
			this.m_laItemStatName1.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "242");
			string damageText = Plugin_Common.Get_Wave(Common_Item.Get_Min_Damage(this.m_cItem), Common_Item.Get_Max_Damage(this.m_cItem));
			// Only the sub window shows a gap. For weapons and accessories it compares minimum
			// damage only: a minimum of 12 against the main item's 15 gives a gap of -3.
			if (base.WindowID == (int)G_ID.ITEM_COMPARE_SUB_DLG)
			{
				Plugin_Item.GameItem mainItem = this.Get_Compare_Main_Item();
				if (mainItem != null)
				{
					int damageGap = Common_Item.Get_Min_Damage(this.m_cItem) - Common_Item.Get_Min_Damage(mainItem);
					damageText = this.Get_Gap_Stat(damageText, damageGap);
				}
			}
			this.m_laItemStat1.Text = damageText;
			this.m_laItemStatName2.Text = string.Empty;
			this.m_laItemStat2.Text = string.Empty;
			break;
		}
		case Plugin_Item.E_ITEM_AREA.E_ARMOR:
		case Plugin_Item.E_ITEM_AREA.E_HELMET:
		{
			this.m_laItemStatName1.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "243");
			this.m_laItemStatName2.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "253");
			string defenseText = Common_Item.Get_Defense_String(this.m_cItem);
			string magicDefenseText = Common_Item.Get_Magic_Defense_String(this.m_cItem);
			if (base.WindowID == (int)G_ID.ITEM_COMPARE_SUB_DLG)
			{
				Plugin_Item.GameItem mainItem = this.Get_Compare_Main_Item();
				if (mainItem != null)
				{
					int defenseGap = Common_Item.Get_Defense(this.m_cItem) - Common_Item.Get_Defense(mainItem);
					defenseText = this.Get_Gap_Stat(defenseText, defenseGap);
					defenseGap = Common_Item.Get_Magic_Defense(this.m_cItem) - Common_Item.Get_Magic_Defense(mainItem);
					magicDefenseText = this.Get_Gap_Stat(magicDefenseText, defenseGap);
				}
			}
			this.m_laItemStat1.Text = defenseText;
			this.m_laItemStat2.Text = magicDefenseText;
			break;
		}
		case Plugin_Item.E_ITEM_AREA.E_BOOSTING_ITEM:
		{
			string statName = string.Empty;
			int statValue = 0;
			// The first positive value among CMD, STR and INT wins. If none is positive, statValue
			// keeps the INT result (zero or less) and the name stays empty.
			if ((statValue = Item_Total_Manager.Get_Instance().Get_CMD(this.m_cItem.m_lUnique)) > 0)
			{
				statName = NrTSingleton<TableText>.Instance.GetText("Interface", "45");
			}
			else if ((statValue = Item_Total_Manager.Get_Instance().Get_STR(this.m_cItem.m_lUnique)) > 0)
			{
				statName = NrTSingleton<TableText>.Instance.GetText("Interface", "48");
			}
			else if ((statValue = Item_Total_Manager.Get_Instance().Get_INT(this.m_cItem.m_lUnique)) > 0)
			{
				statName = NrTSingleton<TableText>.Instance.GetText("Interface", "47");
			}
			this.m_laItemStatName1.Text = statName;
			string statText = Plugin_Common.Number_Format((long)statValue);
			if (base.WindowID == (int)G_ID.ITEM_COMPARE_SUB_DLG)
			{
				Plugin_Item.GameItem mainItem = this.Get_Compare_Main_Item();
				if (mainItem != null)
				{
					// The gap passed here is always 0, whatever the main item is.
					statText = this.Get_Gap_Stat(statText, 0);
				}
			}
			this.m_laItemStat1.Text = statText;
			this.m_laItemStatName2.Text = string.Empty;
			this.m_laItemStat2.Text = string.Empty;
			break;
		}
		case Plugin_Item.E_ITEM_AREA.E_STAMINA_ITEM:
		case Plugin_Item.E_ITEM_AREA.E_BUFF_ITEM:
			this.m_laItemStatName1.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "714");
			this.m_laItemStat1.Text = Plugin_Common.Number_Format((long)this.m_cItem.m_nNum);
			this.m_laItemStatName2.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "155");
			this.m_laItemStat2.Text = Plugin_Common.Get_Lv(Item_Total_Manager.Get_Instance().Get_Min_Level(this.m_cItem.m_lUnique));
			break;
		case Plugin_Item.E_ITEM_AREA.E_SKILLUP_ITEM:
		case Plugin_Item.E_ITEM_AREA.E_ENTRUST:
			this.m_laItemStatName1.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "714");
			this.m_laItemStat1.Text = Plugin_Common.Number_Format((long)this.m_cItem.m_nNum);
			this.m_laItemStatName2.Text = string.Empty;
			this.m_laItemStat2.Text = string.Empty;
			break;
		}
		// optionRow packs the positive options upward, so an item with options only at slots 0 and 2
		// fills rows 0 and 1 and clears row 2.
		int optionRow = 0;
		for (int i = 0; i < this.m_laaItemOptionName.Length; i++)
		{
			// Slots with zero or negative values get no row.
			int optionValue = Common_Item.Get_Option(this.m_cItem, i);
			if (optionValue > 0)
			{
				this.m_laaItemOptionName[optionRow].Text = Common_Item.Get_Option_Text(i);
				this.m_laaItemOption[optionRow].Text = Plugin_Common.Number_Format((long)optionValue);
				optionRow++;
			}
		}
		// Clears the unused rows so text from a previously shown item does not remain.
		for (int j = optionRow; j < 3; j++)
		{
			this.m_laaItemOptionName[j].Text = string.Empty;
			this.m_laaItemOption[j].Text = string.Empty;
		}
		this.m_laItemPrice.Text = Common_Item.Get_Item_Sell_Price_String(this.m_cItem);
		this.ItemDraw(this.m_cItem);
		// Treasure items use layer 2 with the normal tooltip even when they are equip items. Other
		// equip items use layer 1.
		if (this.Is_Equip() && !Plugin_Item.Is_Treasure(this.m_cItem.m_lUnique))
		{
			this.m_laItemTooltipEquip.Text = Item_Total_Manager.Get_Instance().Get_Tooltip(this.m_cItem.m_lUnique);
			base.ShowLayer(1);
		}
		else
		{
			this.m_laItemTooltip.Text = Item_Total_Manager.Get_Instance().Get_Tooltip(this.m_cItem.m_lUnique);
			base.ShowLayer(2);
		}
		switch (base.WindowID)
		{
		case (int)G_ID.ITEM_SELECT_DLG:
			// Both buttons are re-enabled first, because the item shown before may have left one
			// disabled.
			this.m_buLeft.SetEnabled(true);
			this.m_buRight.SetEnabled(true);
			if (this.Is_Equip())
			{
				// E_NONE and E_END set no text, so the labels keep whatever they showed before.
				switch (this.m_eType)
				{
				case Item_Select_Dlg.E_TYPE.E_SELL:
					this.m_buLeft.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "704");
					this.m_buRight.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "626");
					break;
				case Item_Select_Dlg.E_TYPE.E_EQUIP:
					this.m_buLeft.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "627");
					this.m_buRight.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2336");
					break;
				}
			}
			else
			{
				this.m_buLeft.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "574");
				this.m_buRight.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "573");
				// For items that are not equip items, the left button stays enabled only if the
				// item can be deleted, and the right button only if it can be used.
				if (!Plugin_Item.Is_Delete(this.m_cItem.m_lUnique))
				{
					this.m_buLeft.SetEnabled(false);
				}
				if (!Common_Item.Is_Use_Item(this.m_cItem))
				{
					this.m_buRight.SetEnabled(false);
				}
			}
			break;
		case (int)G_ID.ITEM_COMPARE_MAIN_DLG:
			// The main compare window is display only, so its buttons and close button are hidden.
			this.m_buLeft.Visible = false;
			this.m_buRight.Visible = false;
			this.closeButton.Visible = false;
			break;
		case (int)G_ID.ITEM_COMPARE_SUB_DLG:
			this.m_buLeft.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "415");
			this.m_buRight.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "626");
			this.closeButton.Visible = false;
			break;
		}
	}

	/// <summary>
	/// Clears the icon first, so a missing image slot leaves an empty icon after the log message.
	/// The slot takes this form's WindowID.
	/// </summary>
	private void ItemDraw(Plugin_Item.GameItem a_cItem)
	{
		this.m_ivItemIcon.Clear();
		ImageSlot image_Slot = Common_Item.Get_Image_Slot(a_cItem, 0);
		if (image_Slot == null)
		{
			Debug.Log("이미지 슬롯 널임");
			return;
		}
		image_Slot.WindowID = base.WindowID;
		this.m_ivItemIcon.SetImageSlot(0, image_Slot);
		this.m_ivItemIcon.RepositionItems();
	}

	public Plugin_Item.GameItem Get_Item()
	{
		return this.m_cItem;
	}

	/// <summary>
	/// Returns null when no ITEM_COMPARE_MAIN_DLG form is found or it is not an Item_Select_Dlg.
	/// Callers then skip the gap text or the move.
	/// </summary>
	private Plugin_Item.GameItem Get_Compare_Main_Item()
	{
		Item_Select_Dlg item_Select_Dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ITEM_COMPARE_MAIN_DLG) as Item_Select_Dlg;
		if (item_Select_Dlg != null)
		{
			return item_Select_Dlg.Get_Item();
		}
		return null;
	}

	/// <summary>
	/// Builds "text color(value)". Negative values use the second color, while zero and positive
	/// values use the first. For example, text "40" with a gap of -3 becomes "40 " plus the second
	/// color and "(-3)".
	/// </summary>
	private string Get_Gap_Stat(string a_strText, int a_nValue)
	{
		string gapColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1304");
		if (a_nValue < 0)
		{
			gapColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1112");
		}
		return string.Format("{0} {1}({2})", a_strText, gapColor, a_nValue);
	}

	private bool Is_Equip()
	{
		return Plugin_Item.Is_EquipItem(this.m_cItem.m_lUnique);
	}

	/// <summary>
	/// In the select window: E_EQUIP sends the item from equip to inventory and closes. E_SELL
	/// deletes items that are not equip items and closes, while equip items go to the sell flow. In
	/// the compare sub window, this button only closes.
	/// </summary>
	private void On_Left_Button(IUIObject a_cUIObject)
	{
		if (base.WindowID == (int)G_ID.ITEM_SELECT_DLG)
		{
			if (this.m_eType != Item_Select_Dlg.E_TYPE.E_SELL)
			{
				if (this.m_eType == Item_Select_Dlg.E_TYPE.E_EQUIP)
				{
					Common_Item.Send_Equip_To_Inven(this.m_cItem);
					this.Close();
				}
				return;
			}
			if (this.Is_Equip())
			{
				// Items of rank 7 or higher first show a message box. Its Ok leads to the same
				// Show_Item_Sell call, and its No closes the form.
				if (this.m_cItem.m_shRank >= 7)
				{
					string title = NrTSingleton<TableText>.Instance.GetText("Interface", "3601");
					string message = NrTSingleton<TableText>.Instance.GetText("Interface", "3600");
					MsgBoxUI.Create(new Action<MsgBoxUI, object>(this.On_Item_Sell_Ok), null, new Action<MsgBoxUI, object>(this.On_Item_Sell_No), null, title, message);
				}
				else
				{
					Common_Item.Show_Item_Sell(this.m_cItem, new Action(this.On_Item_Sell));
				}
			}
			else
			{
				Common_Item.Item_Delete(this.m_cItem);
				this.Close();
			}
			return;
		}
		if (base.WindowID == (int)G_ID.ITEM_COMPARE_SUB_DLG)
		{
			this.Close();
		}
	}

	/// <summary>
	/// In the compare sub window, the main window's item is moved to this item's position type,
	/// slot and general. The select and list dialogs are then closed along with this form. Nothing
	/// happens if the main item is missing.
	/// </summary>
	private void On_Right_Button(IUIObject a_cUIObject)
	{
		if (base.WindowID != (int)G_ID.ITEM_SELECT_DLG)
		{
			if (base.WindowID == (int)G_ID.ITEM_COMPARE_SUB_DLG)
			{
				Plugin_Item.GameItem compare_Main_Item = this.Get_Compare_Main_Item();
				if (compare_Main_Item != null)
				{
					Common_Item.Send_Item_Move(compare_Main_Item, this.m_cItem.m_byPosType, this.m_cItem.m_shPosItem, this.m_cItem.m_lGeneralID);
					NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.ITEM_SELECT_DLG);
					NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.SELECT_LIST_DLG);
					this.Close();
				}
			}
			return;
		}
		if (this.m_eType != Item_Select_Dlg.E_TYPE.E_SELL)
		{
			if (this.m_eType == Item_Select_Dlg.E_TYPE.E_EQUIP)
			{
				// The item the user picks from the list is handed to On_Equip_Item as the move
				// target.
				Common_Item.Show_Item_Select_List(this.m_cItem, new Action<Plugin_Item.GameItem>(this.On_Equip_Item));
			}
			return;
		}
		if (this.Is_Equip())
		{
			if (this.m_lGeneralID > 0L)
			{
				this.On_Equip(this.m_lGeneralID);
				return;
			}
			List<long> equipGeneralIds = new List<long>();
			// Collects every general for which Is_Equip accepts this item. The list is passed on
			// even when it is empty.
			foreach (long generalId in NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey())
			{
				if (NrTSingleton<NrCharacterManager>.Instance.Is_Equip(generalId, this.m_cItem))
				{
					equipGeneralIds.Add(generalId);
				}
			}
			Common_General.Select_List(equipGeneralIds.ToArray(), new Action<long>(this.On_Equip), this.m_cItem);
			return;
		}
		Common_Item.Item_Use(this.m_cItem);
		this.Close();
	}

	/// <summary>
	/// Invoked by the general list or directly from the right button. It sends the equip request,
	/// closes the list dialog and closes this form.
	/// </summary>
	private void On_Equip(long a_lGeneralID)
	{
		if (base.IsDestroy())
		{
			return;
		}
		Common_Item.Send_Inven_To_Equip(this.m_cItem, a_lGeneralID);
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.SELECT_LIST_DLG);
		this.Close();
	}

	private void On_Item_Sell_Ok(MsgBoxUI a_cthis, object a_oObject)
	{
		if (base.IsDestroy())
		{
			return;
		}
		Common_Item.Show_Item_Sell(this.m_cItem, new Action(this.On_Item_Sell));
	}

	/// <summary>
	/// Sends the sell request without an IsDestroy check and then closes.
	/// </summary>
	private void On_Item_Sell()
	{
		Common_Item.Send_Item_Sell(this.m_cItem);
		this.Close();
	}

	private void On_Item_Sell_No(MsgBoxUI a_cthis, object a_oObject)
	{
		if (base.IsDestroy())
		{
			return;
		}
		this.Close();
	}

	/// <summary>
	/// Moves this form's item into the chosen item's position type, slot and general.
	/// </summary>
	private void On_Equip_Item(Plugin_Item.GameItem a_cItem)
	{
		if (base.IsDestroy())
		{
			return;
		}
		Common_Item.Send_Item_Move(this.m_cItem, a_cItem.m_byPosType, a_cItem.m_shPosItem, a_cItem.m_lGeneralID);
		this.Close();
	}
}
