/*
 * Confirmation form for selling an item, centered over a black background. Set_Sell_Item fills the
 * name, the count text, the price and the item texture, stores the OK callback and shows the form.
 * The OK button runs the stored callback, if any, and closes. The No button only closes.
 */
using System;
using UnityEngine;
using UnityForms;

public class Item_Sell_Dlg : EzForm
{
	private Label m_laItemName;

	private Label m_laItemCount;

	private Label m_laItemPrice;

	private DrawTexture m_dtItemIcon;

	private Button m_buOk;

	private Button m_buNo;

	/// <summary>
	/// Replaced on every Set_Sell_Item call; null is allowed and makes OK just close.
	/// </summary>
	private Action m_deOk;

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm ezForm = this;
		instance.LoadFileAll(eUIOsType.eUIPF_Default, ref ezForm, "Common/DLG_SubConfirm_ItemSell_mobile", G_ID.ITEM_SELL_DLG, true);
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		this.m_laItemName = (base.GetControl("Label_ItemName") as Label);
		this.m_laItemCount = (base.GetControl("Label_ItemCount") as Label);
		this.m_laItemPrice = (base.GetControl("Label_Price") as Label);
		this.m_dtItemIcon = (base.GetControl("DrawTexture_ItemSlot") as DrawTexture);
		this.m_buOk = (base.GetControl("Button_Positive") as Button);
		Button okButton = this.m_buOk;
		okButton.Click = (EZValueChangedDelegate)Delegate.Combine(okButton.Click, new EZValueChangedDelegate(this.On_Ok_Button));
		this.m_buNo = (base.GetControl("Button_Negative") as Button);
		Button noButton = this.m_buNo;
		noButton.Click = (EZValueChangedDelegate)Delegate.Combine(noButton.Click, new EZValueChangedDelegate(this.On_No_Button));
	}

	public void Set_Sell_Item(Plugin_Item.GameItem a_cItem, long a_lPrice, int a_nItemCount, Action a_deOk)
	{
		this.m_laItemName.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_cItem);
		string countText = string.Empty;
		string countFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "3595");
		// The count format text has its "ItemNum" parameter replaced by the formatted count.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countText, new object[]
		{
			countFormat,
			"ItemNum",
			Plugin_Common.Number_Format((long)a_nItemCount)
		});
		this.m_laItemCount.Text = countText;
		this.m_laItemPrice.Text = Plugin_Common.Number_Format(a_lPrice);
		this.m_dtItemIcon.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(a_cItem));
		this.m_deOk = a_deOk;
		this.Show();
	}

	private void On_Ok_Button(IUIObject a_cUIObject)
	{
		// The callback runs before Close, and only when one was supplied.
		if (this.m_deOk != null)
		{
			this.m_deOk();
		}
		this.Close();
	}

	private void On_No_Button(IUIObject a_cUIObject)
	{
		this.Close();
	}
}
