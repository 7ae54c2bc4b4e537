/*
 * Lists the contents of a box item and sends the player's choice through Protocol_Item_Box.
 * Set_Item stores the box item and box type and shows the form. InitData lays out four list
 * columns and applies a type-specific selection style and button caption, then calls InIt, which
 * builds one row per filled box slot, padded to three rows. On_Button checks the selection for
 * Item_1 boxes by mapping the visible row back to its slot through GetSlotIndex. It then sends the
 * box request with that slot, or 0 for other types, and closes the form.
 */
using System;
using UnityForms;

public class Item_Box_All_Dlg : EzForm
{
	/// <summary>
	/// Minimum number of rows InIt shows; blank rows pad out shorter lists.
	/// </summary>
	private const int N_LIST_COUNT = 3;

	private Label m_laTitle;

	private ListBox m_lbListBox;

	private Button m_buButton;

	private Plugin_Item.GameItem m_cItem;

	private Plugin_Item.E_BOX_TYPE m_eBoxType;

	public override void InitializeComponent()
	{
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ALL, this, "Item_Box/DLG_Itembox_All_Mobile");
	}

	public override void SetComponent()
	{
		this.m_laTitle = (base.GetControl("Label_Title") as Label);
		this.m_buButton = (base.GetControl("Button_Sel") as Button);
		Button button = this.m_buButton;
		button.Click = (EZValueChangedDelegate)Delegate.Combine(button.Click, new EZValueChangedDelegate(this.On_Button));
		this.m_lbListBox = (base.GetControl("ListBox_ListBox") as ListBox);
		// Four columns hold a frame, the item icon, the item name and the item count, each
		// positioned in InitData.
		this.m_lbListBox.ColumnNum = 4;
		this.m_lbListBox.UseColumnRect = true;
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void InitData()
	{
		base.InitData();
		this.m_lbListBox.LineHeight = 110f;
		this.m_lbListBox.itemSpacing = 2f;
		// Columns 0 and 1 share the same offset and nearly the same size, so the icon sits on the
		// empty frame.
		this.m_lbListBox.SetColumnRect(0, 8, 12, 91, 91);
		this.m_lbListBox.SetColumnRect(1, 8, 12, 90, 90);
		this.m_lbListBox.SetColumnRect(2, 120, 22, 154, 34, SpriteText.Anchor_Pos.Upper_Left, 25f, true);
		this.m_lbListBox.SetColumnRect(3, 120, 76, 154, 18, SpriteText.Anchor_Pos.Middle_Left, 25f);
		switch (this.m_eBoxType)
		{
		case Plugin_Item.E_BOX_TYPE.Item_1:
			this.m_lbListBox.SelectStyle = "Win_T_ListBtn2";
			this.m_buButton.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "445");
			break;
		case Plugin_Item.E_BOX_TYPE.Item_2:
			this.m_lbListBox.SelectStyle = "Win_T_ListBtn3";
			this.m_buButton.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "444");
			break;
		}
		this.InIt();
	}

	private void On_Button(IUIObject obj)
	{
		// Stays 0 for Item_2 and for any box type the switch does not list.
		int select_index = 0;
		switch (this.m_eBoxType)
		{
		case Plugin_Item.E_BOX_TYPE.Item_1:
		{
			// Rows are built only for filled slots, so ten, the number of slots, is the most rows
			// the list can hold.
			if (this.m_lbListBox.SelectIndex < 0 || this.m_lbListBox.SelectIndex >= 10)
			{
				string message = NrTSingleton<TableText>.Instance.GetText("Notify", "226");
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
				return;
			}
			Item_Total_Info item_Total_Info = Item_Total_Manager.Get_Instance().Get_Value(this.m_cItem.m_lUnique);
			// Row indices skip empty slots, so the selected row is mapped back to its slot; a
			// padding row maps to -1 and ends in the notice 226 below.
			int slotIndex = (item_Total_Info == null) ? -1 : this.GetSlotIndex(item_Total_Info, this.m_lbListBox.SelectIndex);
			long itemUnique = (slotIndex < 0) ? 0L : item_Total_Info.m_laBoxItemUnique[slotIndex];
			if (item_Total_Info == null || itemUnique == 0L)
			{
				string message = NrTSingleton<TableText>.Instance.GetText("Notify", "226");
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
				return;
			}
			// A negative CanAddItem result stops the request with an alarm message.
			if (Common_Item.CanAddItem(this.m_cItem) < 0)
			{
				string message = NrTSingleton<TableText>.Instance.GetText("Notify", "46");
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.ALARM_MESSAGE);
				return;
			}
			select_index = slotIndex;
			break;
		}
		case Plugin_Item.E_BOX_TYPE.Item_2:
			break;
		}
		Protocol_Item_Box.Send_Box(this.m_cItem, select_index);
		base.Close();
	}

	private int GetSlotIndex(Item_Total_Info info, int row)
	{
		int count = 0;
		// Returns the slot of the row-th filled slot: with slots holding 0, 55, 0, 77 and the rest
		// empty, row 1 gives slot 3 and row 2 gives -1.
		for (int i = 0; i < 10; i++)
		{
			if (info.m_laBoxItemUnique[i] > 0L)
			{
				if (count == row)
				{
					return i;
				}
				count++;
			}
		}
		return -1;
	}

	private void InIt()
	{
		// Nothing is built until Set_Item has supplied an item.
		if (this.m_cItem == null)
		{
			return;
		}
		this.m_lbListBox.Clear();
		this.m_laTitle.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_cItem);
		Item_Total_Info item_Total_Info = Item_Total_Manager.Get_Instance().Get_Value(this.m_cItem.m_lUnique);
		int rowCount = 0;
		for (int i = 0; i < 10; i++)
		{
			if (item_Total_Info.m_laBoxItemUnique[i] > 0L)
			{
				rowCount++;
				ListItem itemRow = new ListItem();
				itemRow.SetColumnGUIContent(0, string.Empty, "Win_T_ItemEmpty");
				UIBaseInfoLoder itemTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture(item_Total_Info.m_laBoxItemUnique[i]);
				// The icon column also receives the Protocol_Item_Box.Get_Item_Temp value for this
				// box and slot i.
				itemRow.SetColumnGUIContent(1, string.Empty, itemTexture, Protocol_Item_Box.Get_Item_Temp(this.m_cItem.m_lUnique, i));
				// Item names are resolved at the box's rank.
				string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(item_Total_Info.m_laBoxItemUnique[i], (short)item_Total_Info.m_nBoxRank);
				string nameColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1202");
				itemRow.SetColumnStr(2, itemName, nameColor);
				string numText = Plugin_Common.Get_Num(item_Total_Info.m_naBoxItemNumber[i]);
				string numColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1205");
				itemRow.SetColumnStr(3, numText, numColor);
				this.m_lbListBox.Add(itemRow);
			}
		}
		// Adds blank rows until three are shown; a box with four filled slots gets no padding.
		while (rowCount < 3)
		{
			ListItem emptyRow = new ListItem();
			emptyRow.SetColumnGUIContent(0, string.Empty, "Win_T_ItemEmpty");
			emptyRow.SetColumnGUIContent(1, string.Empty);
			emptyRow.SetColumnGUIContent(2, string.Empty);
			emptyRow.SetColumnGUIContent(3, string.Empty);
			this.m_lbListBox.Add(emptyRow);
			rowCount++;
		}
		this.m_lbListBox.RepositionItems();
	}

	public void Set_Item(Plugin_Item.GameItem a_cItem, Plugin_Item.E_BOX_TYPE a_eBoxType)
	{
		// Clears rows from a previous box; InitData and InIt later read the item and type stored
		// here.
		this.m_lbListBox.Clear();
		this.m_cItem = a_cItem;
		this.m_eBoxType = a_eBoxType;
		base.Show();
	}
}
