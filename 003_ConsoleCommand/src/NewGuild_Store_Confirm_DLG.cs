/*
 * Shows a confirmation popup in which the player picks how many units of one guild-store entry to
 * buy with guild funds or to claim with personal contribution, then sends that count to the
 * server. SetData must run first: it chooses the mode, computes the unit price and the largest
 * allowed count, and wires the OK button to the matching handler. After that, the plus and minus
 * buttons and the slider all edit the shared count m_i32ItemNum, and SetItemNumValue_UI redraws
 * the count, the total price and, when asked, the slider position. Update keeps the count in step
 * with slider drags.
 */
using Protocol.Plugin.Define;
using System;
using UnityEngine;

public class NewGuild_Store_Confirm_DLG : Form, IUpdateable
{
	public enum E_STORE_TYPE : int
	{
		E_STORE_NORMAL,
		E_STORE_MANAGE
	}

	private UITextButton m_BT_OK;

	private UILabel La_Title;

	private UILabel La_ItemOP;

	private UILabel La_ItemName;

	private UILabel La_ItemNum;

	private UILabel La_ItemExplain;

	private UILabel La_Price;

	private UITexture DT_Item;

	private UISprite DT_ItemOpBG;

	private UISprite DT_Piece;

	private UISprite DT_PriceIcn1;

	private UISprite DT_PriceIcn2;

	private UITextButton BT_Plus;

	private UITextButton BT_Minus;

	public UITextButton BT_Close;

	private UISlider HS_ItemNum;

	/// <summary>
	/// Store entry chosen in SetData; the buy and sell requests send this kind.
	/// </summary>
	public int m_i32GuildStoreKind;

	public long m_i64ItemUnique;

	/// <summary>
	/// Price of one unit in the current mode: the Buy value when managing, the Sell value when
	/// claiming.
	/// </summary>
	public long m_i64GPValue;

	public int m_i32ItemNum;

	/// <summary>
	/// Upper bound for the count, set by SetData from funds or contribution and capped by capacity
	/// or stock.
	/// </summary>
	public int m_i32MaxItemNum;

	/// <summary>
	/// Last slider value seen by Update, so that only an actual change triggers a recount.
	/// </summary>
	public float m_SliderValue;

	/// <summary>
	/// Every control is looked up by its name in the dialog layout, and Bind_Event runs last
	/// because it uses the buttons found here.
	/// </summary>
	public override void OnInitComponent()
	{
		this.m_BT_OK = base.GetControl<UITextButton>("Button_OK");
		this.La_Title = base.GetControl<UILabel>("Label_title");
		this.La_ItemOP = base.GetControl<UILabel>("La_ItemOp");
		this.La_ItemName = base.GetControl<UILabel>("La_ItemName");
		this.La_ItemNum = base.GetControl<UILabel>("La_ItemNum");
		this.La_ItemExplain = base.GetControl<UILabel>("La_BuyExplain");
		this.La_Price = base.GetControl<UILabel>("La_Price");
		this.DT_Item = base.GetControl<UITexture>("DT_Reward");
		this.DT_ItemOpBG = base.GetControl<UISprite>("DT_ItemOpBG");
		this.DT_Piece = base.GetControl<UISprite>("DT_Piece");
		this.DT_PriceIcn1 = base.GetControl<UISprite>("DT_PriceIcn1");
		this.DT_PriceIcn2 = base.GetControl<UISprite>("DT_PriceIcn2");
		this.BT_Plus = base.GetControl<UITextButton>("BT_Plus");
		this.BT_Minus = base.GetControl<UITextButton>("BT_Minus");
		this.BT_Close = base.GetControl<UITextButton>("BT_BGclose");
		this.HS_ItemNum = base.GetControl<UISlider>("HS_ItemNum");
		this.Bind_Event();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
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
	/// Plus and Minus replace any handler already set, while Close adds to existing ones. The OK
	/// button is bound later, in SetData, according to the mode.
	/// </summary>
	private void Bind_Event()
	{
		this.BT_Plus.Click = new Action<UITextButton>(this.OnClick_Plus);
		this.BT_Minus.Click = new Action<UITextButton>(this.OnClick_Minus);
		this.BT_Close.Click += new Action<UITextButton>(this.OnClick_Close);
	}

	/// <summary>
	/// Polled each frame through IUpdateable. When the slider has moved, the count is recomputed
	/// from its position, and the slider is not written back, so it does not fight the drag. After
	/// Plus or Minus sets the slider, the next poll sees the new value and recomputes a count that
	/// rounds back to the same number.
	/// </summary>
	public void Update()
	{
		if (this.HS_ItemNum.value != this.m_SliderValue)
		{
			this.m_SliderValue = this.HS_ItemNum.value;
			// Math.Round with one argument rounds halves to even: with a max of 5 and a slider at
			// 0.5, 2.5 becomes 2, and at 0.7 the value 3.5 becomes 4.
			this.m_i32ItemNum = (int)Math.Round((double)((float)this.m_i32MaxItemNum * this.m_SliderValue));
			this.SetItemNumValue_UI(false);
		}
	}

	private void OnClick_Close(UITextButton obj)
	{
		base.Close();
	}

	/// <summary>
	/// Both modes read the same capacity constant and current stock. A missing table row logs an
	/// error and leaves the dialog unchanged.
	/// </summary>
	public void SetData(NewGuild_Store_Confirm_DLG.E_STORE_TYPE a_eStoreType, int i32StoreKind)
	{
		NrDataNewGuildStore data = NrTSingleton<NrTableNewGuildStore>.Instance.Get(i32StoreKind);
		if (data == null)
		{
			TsLog.LogError("NrDataNewGuildStore is null", new object[0]);
			return;
		}
		int maxStoreCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_GUILD_HOUSE_ITEM_MAX_COUNT);
		int stockCount = 0;
		// Stock stays 0 when the guild holds no record for this entry.
		NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(i32StoreKind);
		if (guildStoreInfo != null)
		{
			stockCount = guildStoreInfo.i32ItemNum;
		}
		if (a_eStoreType == NewGuild_Store_Confirm_DLG.E_STORE_TYPE.E_STORE_MANAGE)
		{
			this.DT_PriceIcn1.gameObject.SetActive(false);
			this.DT_PriceIcn2.gameObject.SetActive(true);
			long guildFund = NrTSingleton<NewGuildManager>.Instance.GetGuildFund();
			// The count is limited by both funds and free space. For example, a fund of 1000 at a
			// price of 150 gives 6, and a capacity of 20 with 15 in stock lowers it to 5.
			this.m_i32MaxItemNum = (int)(guildFund / data.m_lGPValue_Buy);
			if (this.m_i32MaxItemNum >= maxStoreCount - stockCount)
			{
				this.m_i32MaxItemNum = maxStoreCount - stockCount;
			}
			this.m_i64GPValue = data.m_lGPValue_Buy;
			this.m_BT_OK.Click = new Action<UITextButton>(this.OnClick_Buy);
			string title = NrTSingleton<TableText>.Instance.GetTextByInterface("2192");
			this.La_Title.text = title;
		}
		else if (a_eStoreType == NewGuild_Store_Confirm_DLG.E_STORE_TYPE.E_STORE_NORMAL)
		{
			this.DT_PriceIcn1.gameObject.SetActive(true);
			this.DT_PriceIcn2.gameObject.SetActive(false);
			// When the character is not found as a guild member, contribution stays 0 and the
			// maximum becomes 0.
			int contribute = 0;
			NEWGUILD.NewGuildMember memberInfoFromPersonID = NrTSingleton<NewGuildManager>.Instance.GetMemberInfoFromPersonID(NrTSingleton<NrCharacterManager>.Instance.GetCharID());
			if (memberInfoFromPersonID != null)
			{
				contribute = memberInfoFromPersonID.GetContribute();
			}
			// The upper bound for claiming is contribution divided by the Sell price, capped by the
			// current stock. The price shown and checked later is the Sell value, set just below.
			this.m_i32MaxItemNum = (int)(contribute / data.m_lGPValue_Sell);
			if (this.m_i32MaxItemNum >= stockCount)
			{
				this.m_i32MaxItemNum = stockCount;
			}
			this.m_i64GPValue = data.m_lGPValue_Sell;
			this.m_BT_OK.Click = new Action<UITextButton>(this.OnClick_Sell);
			string title = NrTSingleton<TableText>.Instance.GetTextByInterface("2193");
			this.La_Title.text = title;
		}
		this.m_i32GuildStoreKind = i32StoreKind;
		this.m_i64ItemUnique = data.m_lItemUnique;
		// The count always starts at 1, even when the computed maximum is lower; Plus clamps it
		// later.
		this.m_i32ItemNum = 1;
		this.SetItemInfo(data.m_lItemUnique);
		// True here so that the slider is moved to match the initial count.
		this.SetItemNumValue_UI(true);
	}

	/// <summary>
	/// The icon source is chosen in a fixed order: the function code check first, then the piece
	/// area, which shows the head portrait of the character kind returned by Get_Complete_Unique,
	/// and otherwise the item's own texture.
	/// </summary>
	private void SetItemInfo(long a_lItemUnique)
	{
		if (Item_Total_Manager.Get_Instance().Get_Function(a_lItemUnique) == 0x1B)
		{
			this.DT_Item.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_lItemUnique);
		}
		else if (Plugin_Item.Get_Item_Area(a_lItemUnique) == Plugin_Item.E_ITEM_AREA.ITEM_PIECE)
		{
			long a_Kind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(a_lItemUnique);
			this.DT_Item.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)a_Kind, eCHAR_IMG_TYPE.eCIT_HEAD_IMG);
		}
		else
		{
			this.DT_Item.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_lItemUnique);
		}
		string itemNameByItemID = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_lItemUnique);
		this.La_ItemName.text = itemNameByItemID;
		string supplyItemNameByKind = Item_Total_Manager.Get_Instance().GetSupplyItemNameByKind(a_lItemUnique);
		bool hasSupplyName = !string.IsNullOrEmpty(supplyItemNameByKind);
		// The option background is shown only when there is a supply name to put on it.
		this.DT_ItemOpBG.gameObject.SetActive(hasSupplyName);
		this.La_ItemOP.text = supplyItemNameByKind;
		string tooltip = Item_Total_Manager.Get_Instance().Get_Tooltip(a_lItemUnique);
		this.La_ItemExplain.text = tooltip;
		bool isPiece = Plugin_Item.Is_PieceItem(a_lItemUnique);
		this.DT_Piece.gameObject.SetActive(isPiece);
	}

	/// <summary>
	/// Shows the count and the total price, where the total is the unit price times the count, e.g.
	/// 150 × 4 = 600. The slider position is count divided by maximum, e.g. 2 of 5 gives 0.4.
	/// </summary>
	private void SetItemNumValue_UI(bool UpdateSliderValue)
	{
		this.La_ItemNum.text = Plugin_Common.Number_Format((long)this.m_i32ItemNum);
		this.La_Price.text = Plugin_Common.Number_Format(this.m_i64GPValue * (long)this.m_i32ItemNum);
		if (UpdateSliderValue)
		{
			this.HS_ItemNum.value = (float)this.m_i32ItemNum / (float)this.m_i32MaxItemNum;
		}
	}

	/// <summary>
	/// Counts above the maximum are clamped to it.
	/// </summary>
	private void OnClick_Plus(UITextButton obj)
	{
		this.m_i32ItemNum++;
		if (this.m_i32ItemNum >= this.m_i32MaxItemNum)
		{
			this.m_i32ItemNum = this.m_i32MaxItemNum;
		}
		this.SetItemNumValue_UI(true);
	}

	/// <summary>
	/// The count can go down to 0. Confirming at 0 closes the dialog without sending anything.
	/// </summary>
	private void OnClick_Minus(UITextButton obj)
	{
		this.m_i32ItemNum--;
		if (this.m_i32ItemNum <= 0)
		{
			this.m_i32ItemNum = 0;
		}
		this.SetItemNumValue_UI(true);
	}

	/// <summary>
	/// Checks run in order: zero count, sub-master rank or higher, funds against one unit's price,
	/// then stock after purchase against capacity. Each failed check after the first keeps the
	/// dialog open.
	/// </summary>
	private void OnClick_Buy(UITextButton obj)
	{
		TsLog.LogError("OnClick_Buy", new object[0]);
		TsLog.LogError("Kind : {0}, Unique : {1}, value : {2}", new object[]
		{
			this.m_i32GuildStoreKind,
			this.m_i64ItemUnique,
			this.m_i64GPValue
		});
		int itemCount = this.m_i32ItemNum;
		if (itemCount <= 0)
		{
			base.Close();
			return;
		}
		// Only a rank at or above sub-master, as judged by IsOver_SubMaster, may buy; other ranks
		// only get a log entry.
		if (!NrTSingleton<NewGuildManager>.Instance.IsOver_SubMaster(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
		{
			TsLog.LogError("Not Over SubMaster", new object[0]);
			return;
		}
		if (NrTSingleton<NewGuildManager>.Instance.GetGuildFund() < this.m_i64GPValue)
		{
			string message = NrTSingleton<TableText>.Instance.GetTextByInterface("2150");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(this.m_i32GuildStoreKind);
		if (guildStoreInfo != null)
		{
			// itemCount becomes the stock after this purchase, compared against capacity. For example,
			// 15 stocked plus 6 asked is 21 > 20, which is rejected.
			itemCount += guildStoreInfo.i32ItemNum;
		}
		int maxStoreCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_GUILD_HOUSE_ITEM_MAX_COUNT);
		if (itemCount > maxStoreCount)
		{
			string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("14");
			Main_UI_SystemMessage.ADDMessage(textByNotify, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		// The request carries only the entry kind and the count; no price is sent.
		PROTOCOL.GS_NEWGUILD_STORE_BUY_SET_REQ gS_NEWGUILD_STORE_BUY_SET_REQ = new PROTOCOL.GS_NEWGUILD_STORE_BUY_SET_REQ();
		gS_NEWGUILD_STORE_BUY_SET_REQ.i32GuildStoreKind = this.m_i32GuildStoreKind;
		gS_NEWGUILD_STORE_BUY_SET_REQ.i32BuyItemNum = this.m_i32ItemNum;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_STORE_BUY_SET_REQ, gS_NEWGUILD_STORE_BUY_SET_REQ);
		// The loading spinner is shown before this dialog closes.
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		base.Close();
	}

	/// <summary>
	/// Checks run in order: zero count, membership, contribution against one unit's Sell price,
	/// existing stock, then the count against capacity.
	/// </summary>
	private void OnClick_Sell(UITextButton obj)
	{
		TsLog.LogError("OnClick_Sell", new object[0]);
		TsLog.LogError("Kind : {0}, Unique : {1}, value : {2}", new object[]
		{
			this.m_i32GuildStoreKind,
			this.m_i64ItemUnique,
			this.m_i64GPValue
		});
		int itemCount = this.m_i32ItemNum;
		if (itemCount <= 0)
		{
			base.Close();
			return;
		}
		// When no member record exists, the method returns without a message.
		NEWGUILD.NewGuildMember memberInfoFromPersonID = NrTSingleton<NewGuildManager>.Instance.GetMemberInfoFromPersonID(NrTSingleton<NrCharacterManager>.Instance.GetCharID());
		if (memberInfoFromPersonID == null)
		{
			return;
		}
		if ((long)memberInfoFromPersonID.GetContribute() < this.m_i64GPValue)
		{
			string message = NrTSingleton<TableText>.Instance.GetTextByInterface("2151");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		NEWGUILD_STORE_INFO guildStoreInfo = NrTSingleton<NewGuildManager>.Instance.GetGuildStoreInfo(this.m_i32GuildStoreKind);
		if (guildStoreInfo == null)
		{
			TsLog.LogError("NEWGUILD_STORE_INFO is null", new object[0]);
			return;
		}
		// An empty stock shows interface text 2152 and keeps the dialog open.
		if (guildStoreInfo.i32ItemNum <= 0)
		{
			string message = NrTSingleton<TableText>.Instance.GetTextByInterface("2152");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		int maxStoreCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_GUILD_HOUSE_ITEM_MAX_COUNT);
		// Here the requested count alone is compared with capacity; stock is not added as in
		// OnClick_Buy.
		if (itemCount > maxStoreCount)
		{
			string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("14");
			Main_UI_SystemMessage.ADDMessage(textByNotify, SYSTEM_MESSAGE_TYPE.CLIENT_SELF_MESSAGE);
			return;
		}
		PROTOCOL.GS_NEWGUILD_STORE_SELL_SET_REQ gS_NEWGUILD_STORE_SELL_SET_REQ = new PROTOCOL.GS_NEWGUILD_STORE_SELL_SET_REQ();
		gS_NEWGUILD_STORE_SELL_SET_REQ.i32GuildStoreKind = this.m_i32GuildStoreKind;
		gS_NEWGUILD_STORE_SELL_SET_REQ.i32SellItemNum = this.m_i32ItemNum;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_STORE_SELL_SET_REQ, gS_NEWGUILD_STORE_SELL_SET_REQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		base.Close();
	}
}
