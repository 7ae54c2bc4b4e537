/*
 * Confirms a PVP shop purchase. SetData stores the item and quantity and fills the cost and
 * explanation labels. Buy then sends a buy request with the item's group and that quantity and
 * closes the box.
 */
using UnityEngine;
using PROTOCOL.GAME.ID;
using PROTOCOL;
using UnityForms;

public class PVPShop_MsgBox_BuyPVPP_Dlg : EzForm
{
	private Button mBT_Buy;
	private Label mLa_explain2;

	private Button mBT_Cancel;

	private Label mLa_PvPPnum;

	private PVPSHOP_ITEM_INFO mBuyItemInfo;
	private int mBuyItemCount;

	/// <summary>
	/// Clicking the dark background closes this box, just as Cancel does.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.UI_OS_TYPE_MOBILE, ref form, "MsgBox/DLG_MsgBox_BuyPvPP_mobile", G_ID.PVPSHOP_MSGBOX_BUYPVPP_DLG, false ); 
		base.ShowBlackBG_Click_Close();
	}

	public override void SetComponent()
	{
		SetLayer0();
		SetLayer1();
	}

	private void SetLayer0()
	{
		mBT_Buy = GetControl("BT_Buy") as Button;
		mBT_Buy.Click += new EZValueChangedDelegate(OnClickBuy);

		mLa_explain2 = GetControl("La_explain2") as Label;
		mBT_Cancel = GetControl("BT_Cancel") as Button;
		base.SetCloseButton(mBT_Cancel);
	}

	private void SetLayer1()
	{
		mLa_PvPPnum = GetControl("La_PvPPnum") as Label;
	}

	/// <summary>
	/// Must run before Buy is pressed, since OnClickBuy reads mBuyItemInfo.group.
	/// </summary>
	public void SetData(PVPSHOP_ITEM_INFO itemInfo, int buyItemCount, long consumePVPPoint, int addItemCount)
	{
		mBuyItemInfo = itemInfo;
		mBuyItemCount = buyItemCount;

		mLa_PvPPnum.SetText(Plugin_Common.Number_Format(consumePVPPoint));

		string sBuyText = NrTSingleton<TableText>.Instance.GetTextByInterface("2466");
		string sBuyTotalText = string.Empty;
		
		// Text 2466 gets the point total as num1, the item name, and addItemCount as num2.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sBuyTotalText, sBuyText, "num1",Plugin_Common.Number_Format(consumePVPPoint) ,
			                                                "itemname" ,Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)itemInfo.itemUnique),"num2", Plugin_Common.Number_Format(addItemCount));

		mLa_explain2.SetText(sBuyTotalText);
	}

	private void OnClickBuy(IUIObject obj)
	{
		// 서버에게 물건번호와 물건개수입력 전송
		GS_PVPSHOP_ITEM_BUY_REQ pktInfo = new GS_PVPSHOP_ITEM_BUY_REQ();
		pktInfo.buyItemGroup = mBuyItemInfo.group;
		pktInfo.buyItemCount = mBuyItemCount;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_PVPSHOP_ITEM_BUY_REQ, pktInfo);
		Close();
	}
}
