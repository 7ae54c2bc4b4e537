using System;
using System.Collections.Generic;
using UnityForms;

/// <summary>
/// Asks which building change item to use on a building: the items of the inventory that this
/// building takes (Item_BuildingChange) are listed with how many the player holds; OK uses the
/// chosen one on the building (Common_Item.Item_Use_Target), Cancel closes the box.
/// </summary>
public class DLG_MsgBox_BuildingChange : EzForm
{
	private Label m_Label_Title;
	private ListBox m_ListBox_Item;
	private UnityForms.Button m_Button_OK;
	private UnityForms.Button m_Button_Cancel;

	private long m_lBuildingID;
	private List<Plugin_Item.GameItem> m_listItem = new List<Plugin_Item.GameItem>();

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ResolutionMode, ref form, "MsgBox/DLG_MsgBox_BuildingChange_mobile", G_ID.DLG_MSGBOX_BD_CHANGE, true);
		this.SetScreenCenter();
	}

	public override void SetComponent()
	{
		this.m_Label_Title = base.GetControl("Label_Title") as Label;
		this.m_ListBox_Item = base.GetControl("ListBox_Item") as ListBox;
		this.m_Button_OK = base.GetControl("Button_OK") as UnityForms.Button;
		this.m_Button_Cancel = base.GetControl("Button_Cancel") as UnityForms.Button;
		this.m_ListBox_Item.UseColumnRect = true;
		this.m_ListBox_Item.ColumnNum = 2;
		UnityForms.Button okButton = this.m_Button_OK;
		okButton.Click = (EZValueChangedDelegate)Delegate.Combine(okButton.Click, new EZValueChangedDelegate(this.OnClickOK));
		UnityForms.Button cancelButton = this.m_Button_Cancel;
		cancelButton.Click = (EZValueChangedDelegate)Delegate.Combine(cancelButton.Click, new EZValueChangedDelegate(this.OnClickCancel));
	}

	/// <summary>
	/// The building to change and the items it takes; the first is chosen.
	/// </summary>
	public void SetUI(long buildingID, List<Plugin_Item.GameItem> items)
	{
		this.m_lBuildingID = buildingID;
		this.m_listItem = (items != null) ? items : new List<Plugin_Item.GameItem>();

		this.m_ListBox_Item.Clear();
		for (int i = 0; i < this.m_listItem.Count; i++)
		{
			ListItem listItem = new ListItem();
			listItem.SetColumnStr(0, Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_listItem[i]));
			listItem.SetColumnStr(1, Plugin_Common.Number_Format((long)Common_Item.GetItemNum(this.m_listItem[i].m_lUnique)));
			listItem.Key = i;
			this.m_ListBox_Item.Add(listItem);
		}
		if (0 < this.m_listItem.Count)
		{
			this.m_ListBox_Item.SelectIndex = 0;
		}
	}

	private void OnClickOK(IUIObject obj)
	{
		int index = this.m_ListBox_Item.SelectIndex;
		if (0 <= index && index < this.m_listItem.Count)
		{
			Common_Item.Item_Use_Target(this.m_listItem[index], 1, this.m_lBuildingID);
		}
		this.Close();
	}

	private void OnClickCancel(IUIObject obj)
	{
		this.Close();
	}
}
