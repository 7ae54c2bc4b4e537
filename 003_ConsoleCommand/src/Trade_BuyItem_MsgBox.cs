/*
 * Confirms buying the item currently selected in TradeManager. SetData fills the box from that
 * selection, and the OK button sends a trade-item add request for the same selected index and then
 * closes. OnInitComponent must run first, because it binds the controls both of these use and
 * wires the two buttons. No quantity is chosen here: the slider is hidden and the request carries
 * only the selection index.
 */
using UnityEngine;


public class Trade_BuyItem_MsgBox : Form
{
	UITextButton BT_Close;
	UISlider m_HS_ItemNum;
	UITexture m_DT_Reward02;
	UISprite m_DT_ItemOpBG02;
	UILabel m_La_ItemOp02;
	UILabel m_La_ItemName02;
	UILabel m_La_BuyExplain02;
	UITextButton m_Button_OK02;
	UISprite m_DT_Gold02;
	UILabel m_La_GoldNum02;

	public override void OnInitComponent()
	{
		BT_Close = GetControl<UITextButton>("BT_Close");
		BT_Close.Click = ( UITextButton obj ) => {
			Close();
		};

		m_HS_ItemNum = GetControl<UISlider>("HS_ItemNum");
		m_DT_Reward02 = GetControl<UITexture>("DT_Reward02");
		m_DT_ItemOpBG02 = GetControl<UISprite>("DT_ItemOpBG02");
		m_La_ItemOp02 = GetControl<UILabel>("La_ItemOp02");
		m_La_ItemName02 = GetControl<UILabel>("La_ItemName02");
		m_La_BuyExplain02 = GetControl<UILabel>("La_BuyExplain02");
		m_Button_OK02 = GetControl<UITextButton>("Button_OK02");
		m_Button_OK02.Click = OnClick_Buy;

		m_DT_Gold02 = GetControl<UISprite>("DT_Gold02");
		m_La_GoldNum02 = GetControl<UILabel>("La_GoldNum02");

		// Only the info and item layers stay visible; both count layers are hidden, in line with
		// the quantity slider being deactivated below.
		SetShowLayer((int) eTRADE_BUY_ITEM.eTRADE_BUY_ITEM_LAYER_INFO, true);
		SetShowLayer((int) eTRADE_BUY_ITEM.eTRADE_BUY_ITEM_LAYER_INFO_COUNT, false);
		SetShowLayer((int) eTRADE_BUY_ITEM.eTRADE_BUY_ITEM_LAYER_INFO_COUNT_1, false);
		SetShowLayer((int) eTRADE_BUY_ITEM.eTRADE_BUY_ITEM_LAYER_INFO_ITEM, true);

		m_HS_ItemNum.gameObject.SetActive(false);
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

	public void SetData()
	{
		m_DT_Reward02.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(TradeManager.GetSelectItemUnique());
		m_La_ItemName02.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(TradeManager.GetSelectItemUnique());
		m_La_BuyExplain02.text = Item_Total_Manager.Get_Instance().Get_Tooltip(TradeManager.GetSelectItemUnique());

		// Option text is shown only for items in the equip-option area whose content language
		// index parses to a number above zero; int.Parse throws if that index is not numeric. In
		// every other case the option background and label are deactivated.
		if (Plugin_Item.Get_Item_Area(TradeManager.GetSelectItemUnique()) == Plugin_Item.E_ITEM_AREA.E_ITEM_AREA_EQUIP_OP)
		{
			//옵션이 있는 아이템일 경우 추가 옵션 표시
			if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(TradeManager.GetSelectItemUnique())) > 0)
			{
				var item_Option = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(TradeManager.GetSelectItemUnique()), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(TradeManager.GetSelectItemUnique()));
				// Puts the colour code from text 1107 in front of the option text.
				item_Option = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), item_Option);

				m_La_ItemOp02.text = item_Option;
			}
			else
			{
				m_DT_ItemOpBG02.gameObject.SetActive(false);
				m_La_ItemOp02.gameObject.SetActive(false);
			}
		}
		else
		{
			m_DT_ItemOpBG02.gameObject.SetActive(false);
			m_La_ItemOp02.gameObject.SetActive(false);
		}

		//Gold 및 가격
		string gold = string.Empty;
		long item_Unique1 = TradeManager.GetNeedItemUnique(TradeManager.GetSelectItemIndex());
		// Maps the required payment item to its icon sprite. A unique outside the five cases
		// leaves gold as string.Empty.
		switch (item_Unique1)
		{
			case 600001:
				gold = "Win_I_RiceIcon";
				break;
			case 600011:
				gold = "Win_I_WoodIcon";
				break;
			case 600021:
				gold = "Win_I_CopperIcon";
				break;
			case 600031:
				gold = "Win_I_IronIcon";
				break;
			case 700001:
				gold = "Win_I_Goldbar";
				break;
		}

		m_DT_Gold02.spriteName = gold;
		// The atlas is found by sprite name, so this line has to come after the spriteName
		// assignment.
		m_DT_Gold02.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_Gold02.spriteName);
		m_La_GoldNum02.text = Plugin_Common.Decimal_Number_Format(TradeManager.GetNeedItemNum(TradeManager.GetSelectItemIndex()));
	}

	//구매 OnClick
	private void OnClick_Buy(UITextButton obj)
	{
		// The request carries only TradeManager's current selection index, the same one SetData
		// displayed. The box closes right after sending and does not wait for a reply.
		PROTOCOL.GS_CHAR_TRADE_ITEM_ADD_REQ sGS_TRADE_ITEM_ADD_REQ = new PROTOCOL.GS_CHAR_TRADE_ITEM_ADD_REQ();
		sGS_TRADE_ITEM_ADD_REQ.selectIndex = TradeManager.GetSelectItemIndex();
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_TRADE_ITEM_ADD_REQ, sGS_TRADE_ITEM_ADD_REQ);
		Close();
	}
}
