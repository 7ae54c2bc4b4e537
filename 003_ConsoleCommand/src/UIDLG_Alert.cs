/*
 * Defines three EzForm popups: two confirm an event item reward and one shows the gacha main
 * screen. The two event dialogs read controls in SetComponent, so SetEventGiveInfo must be called
 * after it. SetEventGiveInfo fills in the item picture and text and stores the event and item ids,
 * and OK then sends a GS_EVENTITEM_REQ for that event and closes the form. The gacha form wires
 * five type buttons to one handler and shows item and point counts. While a discount is running,
 * its Update rewrites a countdown label on every call.
 */
using System;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using UnityForms;
using PROTOCOL.GAME;
using UnityEngine;
using PROTOCOL;

/// <summary>
/// Reward popup with OK and Cancel buttons; OK claims the stored event and always asks for refresh
/// notification.
/// </summary>
public class DLG_EventItem : EzForm
{
	private Label m_lbTitle;
	private Label m_lbText;
	private DrawTexture m_dtItem;
	private Label m_lbSubText1;
	private Button m_btOK;
	private Button m_btCancel;
	/// <summary>
	/// Set by SetEventGiveInfo and narrowed to short when sent, so only values within short range
	/// arrive unchanged.
	/// </summary>
	private int m_iEventUnique;
	/// <summary>
	/// Positive values enable the hover tooltip; the default 0 leaves it off.
	/// </summary>
	private long m_ItemUnique;

	/// <summary>
	/// Loads the "DLG_EventItem" layout for this window id, keeps the form alive across scene
	/// changes and centres it.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "DLG_EventItem", (G_ID)base.WindowID, true);
		base.ChangeSceneDestory = false;
		this.SetPosition();
	}

	public override void SetComponent()
	{
		this.m_lbTitle = (base.GetControl("BuildingTime_title") as Label);
		this.m_lbText = (base.GetControl("BuildingTime_Lable1") as Label);
		this.m_dtItem = (base.GetControl("BuildingTime_Item2") as DrawTexture);
		this.m_lbSubText1 = (base.GetControl("BuildingTime_Lable2") as Label);
		this.m_btOK = (base.GetControl("BuildingTime_btn1") as Button);
		Button okButton = this.m_btOK;
		// Delegate.Combine appends OnClickOK to any handler already on Click instead of replacing
		// it.
		okButton.Click = (EZValueChangedDelegate)Delegate.Combine(okButton.Click, new EZValueChangedDelegate(this.OnClickOK));
		this.m_btCancel = (base.GetControl("BuildingTime_btn2") as Button);
		Button cancelButton = this.m_btCancel;
		cancelButton.Click = (EZValueChangedDelegate)Delegate.Combine(cancelButton.Click, new EZValueChangedDelegate(this.OnClickCancel));
		// These three texts are fixed table lookups; only the title and body change per event.
		this.m_lbSubText1.SetText(NrTSingleton<TableText>.Instance.GetTextByMessageBox("228"));
		this.m_btOK.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("12"));
		this.m_btCancel.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("11"));
		this.m_dtItem.AddMouseOverDelegate(new EZValueChangedDelegate(this.OnMouseOver));
		this.m_dtItem.AddMouseOutDelegate(new EZValueChangedDelegate(this.OnMouseOut));
	}

	public override void InitData()
	{
		// Re-centres on each data init, since screen size may differ from when the form was built.
		this.SetPosition();
	}

	private void OnClickOK(IUIObject obj)
	{
		GS_EVENTITEM_REQ req = new GS_EVENTITEM_REQ();
		req.i16EventUnique = (short)this.m_iEventUnique;
		// This dialog has no opt-out control, so it always sends true, unlike DLG_EventItemNotify.
		req.bRefreshNotify = true;
		SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENTITEM_REQ, req);
		NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)base.WindowID);
	}

	private void OnClickCancel(IUIObject obj)
	{
		NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)base.WindowID);
	}

	public void SetPosition()
	{
		// Centres using integer halves: screen 1281 wide, form 400 gives (int)881 / 2 = 440.
		base.SetLocation((float)((int)((float)NrScreen.width - base.GetSize().x) / 2), (float)((int)((float)NrScreen.height - base.GetSize().y) / 2));
	}

	public void SetEventGiveInfo(EVENTGIVEITEM EventGiveItem, byte ui8GiveType)
	{
		this.m_lbTitle.SetText(NrTSingleton<TableText>.Instance.GetTextByMessageBox(EventGiveItem.iTitleTextKey.ToString()));
		this.m_dtItem.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture((long)EventGiveItem.iItemUnique));
		string message = string.Empty;
		string itemNameByItemID = Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)EventGiveItem.iItemUnique);
		// ReplaceParam takes a template followed by name/value pairs and writes the result through
		// ref; here it fills ItemName and ItemNum.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByMessageBox("260"),
			"ItemName",
			itemNameByItemID,
			"ItemNum",
			EventGiveItem.iItemNum
		});
		// The extra line is added only when the reward type is 3 and the give type is 0; every
		// other combination shows the single message.
		if (EventGiveItem.iType == 3 && ui8GiveType == 0)
		{
			message = message + "\n" + NrTSingleton<TableText>.Instance.GetTextByMessageBox("262");
		}
		this.m_lbText.SetText(message);
		this.m_iEventUnique = EventGiveItem.iEventUnique;
		this.m_ItemUnique = EventGiveItem.iItemUnique;
	}

	private void OnMouseOver(IUIObject obj)
	{
		// An id of 0 or below shows no tooltip, so a dialog not yet filled stays silent on hover.
		if (0L < this.m_ItemUnique)
		{
			Protocol_Tooltip.Show_Tooltip((G_ID)base.WindowID, this.m_ItemUnique);
		}
	}

	private void OnMouseOut(IUIObject obj)
	{
		// Closes the shared tooltip form on every mouse-out, even if no tooltip was shown.
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_TOOLTIP);
	}
}
/// <summary>
/// Lighter notice variant: item picture and name only, with a checkbox whose state is sent as the
/// refresh flag.
/// </summary>
public class DLG_EventItemNotify : EzForm
{
	private DrawTexture m_dtItem;
	private Label m_lbItem;
	private Button m_btOK;
	private CheckBox m_cbRefreshNotify;
	private int m_iEventUnique;
	/// <summary>
	/// Held as int here, while the other dialog keeps a long; it is widened again for the tooltip
	/// call.
	/// </summary>
	private int m_ItemUnique;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "DLG_EventItemNotify", (G_ID)base.WindowID, true);
		base.ChangeSceneDestory = false;
		this.SetPosition();
	}

	public override void SetComponent()
	{
		this.m_dtItem = (base.GetControl("BuildingTime_Item2") as DrawTexture);
		this.m_lbItem = (base.GetControl("BuildingTime_Lable2") as Label);
		this.m_cbRefreshNotify = (base.GetControl("CheckBox_Never") as CheckBox);
		this.m_btOK = (base.GetControl("BuildingTime_btn1") as Button);
		Button okButton = this.m_btOK;
		okButton.Click = (EZValueChangedDelegate)Delegate.Combine(okButton.Click, new EZValueChangedDelegate(this.OnClickOK));
		this.m_dtItem.AddMouseOverDelegate(new EZValueChangedDelegate(this.OnMouseOver));
		this.m_dtItem.AddMouseOutDelegate(new EZValueChangedDelegate(this.OnMouseOut));
	}

	public override void InitData()
	{
		this.SetPosition();
	}

	private void OnClickOK(IUIObject obj)
	{
		GS_EVENTITEM_REQ req = new GS_EVENTITEM_REQ();
		req.i16EventUnique = (short)this.m_iEventUnique;
		// The checkbox state decides bRefreshNotify, so the user's choice travels with the claim.
		req.bRefreshNotify = this.m_cbRefreshNotify.isChecked();
		SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENTITEM_REQ, req);
		NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)base.WindowID);
	}

	private void OnClickCancel(IUIObject obj)
	{
		NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)base.WindowID);
	}

	public void SetPosition()
	{
		base.SetLocation((float)((int)((float)NrScreen.width - base.GetSize().x) / 2), (float)((int)((float)NrScreen.height - base.GetSize().y) / 2));
	}

	public void SetEventGiveInfo(EVENTGIVEITEM EventGiveItem, byte ui8GiveType)
	{
		this.m_dtItem.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture((long)EventGiveItem.iItemUnique));
		string itemText = string.Empty;
		string itemNameByItemID = Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)EventGiveItem.iItemUnique);
		string textByMessageBox = NrTSingleton<TableText>.Instance.GetTextByMessageBox("335");
		// Only the "itemname" parameter is filled; the item count is not shown in this variant.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref itemText, new object[]
		{
			textByMessageBox,
			"itemname",
			itemNameByItemID
		});
		this.m_lbItem.SetText(itemText);
		this.m_iEventUnique = EventGiveItem.iEventUnique;
		this.m_ItemUnique = EventGiveItem.iItemUnique;
	}

	private void OnMouseOver(IUIObject obj)
	{
		if (0 < this.m_ItemUnique)
		{
			Protocol_Tooltip.Show_Tooltip((G_ID)base.WindowID, (long)this.m_ItemUnique);
		}
	}

	private void OnMouseOut(IUIObject obj)
	{
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_TOOLTIP);
	}
}
/// <summary>
/// Gacha main screen: shows currency and point counts, dispatches the five type buttons through
/// Recruit and keeps a discount countdown live.
/// </summary>
public class DLG_Gacha_Main : EzForm
{
	public const float RECRUIT_TIME_INTERVAL = 0.5f;

	private Label m_Label_Dragonball;

	private Label m_Label_EventItem;

	private Label m_Label_Point;

	private Label m_Label_Discount_Time;

	private Button[] m_Button_Type = new Button[5];

	private Label[] m_Label_info = new Label[5];

	private bool discount_on;

	/// <summary>
	/// Static, so it is shared by all instances; SetComponent reads it once and clears it.
	/// </summary>
	private static bool set_tutorial;

	public static bool SET_TUTORIAL
	{
		get
		{
			return DLG_Gacha_Main.set_tutorial;
		}
		set
		{
			DLG_Gacha_Main.set_tutorial = value;
		}
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Gacha/DLG_Gacha_Main_mobile", G_ID.GACHA_MAIN_DLG, true);
		base.Draggable = false;
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void InitData()
	{
		this.SetInfo();
	}

	public override void SetComponent()
	{
		for (short i = 0; i < 5; i += 1)
		{
			this.m_Button_Type[(int)i] = (base.GetControl(string.Format("Button_Type_{0}", i)) as Button);
			// Stores the index as a boxed short; Click_Type_0 unboxes with a short cast, so a
			// value of another type would throw there.
			this.m_Button_Type[(int)i].Data = i;
			Button typeButton = this.m_Button_Type[(int)i];
			// All five buttons share this handler; the Data index tells them apart.
			typeButton.Click = (EZValueChangedDelegate)Delegate.Combine(typeButton.Click, new EZValueChangedDelegate(this.Click_Type_0));
			this.m_Label_info[(int)i] = (base.GetControl(string.Format("Label_info_{0}", i)) as Label);
		}
		this.m_Label_Dragonball = (base.GetControl("Label_Dragonball") as Label);
		this.m_Label_EventItem = (base.GetControl("Label_EventItem") as Label);
		this.m_Label_Point = (base.GetControl("Label_Point") as Label);
		this.m_Label_Discount_Time = (base.GetControl("Label_Discount_Time") as Label);
		Button close_btn = base.GetControl("Button_Close") as Button;
		base.SetCloseButton(close_btn);
		// Runs here and again from InitData, so the counts are refreshed each time the form gets
		// data.
		this.SetInfo();
		this.set_show_discount();
		long value = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.SC_GACHA_EVENTITEM_DISCOUNT_CONTACT_GAEMA);
		string contactText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref contactText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("1709"),
			"num",
			value
		});
		// One-shot tutorial hook: opens the buy-count dialog and resets the flag so later openings
		// skip it.
		if (DLG_Gacha_Main.SET_TUTORIAL)
		{
			NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GACHA_BUYNUM_DLG);
			DLG_Gacha_Main.SET_TUTORIAL = false;
		}
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Update()
	{
		if (this.discount_on)
		{
			// Checked on every call, so the label stops updating as soon as the discount window
			// ends.
			if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.is_gacha_discount_time())
			{
				long leftSec = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.gacha_discount_leftsec();
				string timeText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref timeText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("310"),
					"Time",
					Plugin_Common.ConvertTime_ms(leftSec)
				});
				this.m_Label_Discount_Time.Text = timeText;
			}
			else
			{
				// Lets the discount-off branch clear discount_on and hide the label, so later
				// Update calls do nothing until set_show_discount turns it back on.
				this.set_show_discount();
			}
		}
	}

	public void SetInfo()
	{
		string labelText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("1384"),
			"itemnum",
			Common_Item.GetItemNum(700072L)
		});
		this.m_Label_Dragonball.Text = labelText;
		// The event item id comes from a system constant, not a literal, so its count follows
		// server configuration.
		long eventItemUnique = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.SC_GACHA_EVENTITEM_KEY);
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("1384"),
			"itemnum",
			Common_Item.GetItemNum(eventItemUnique)
		});
		this.m_Label_EventItem.Text = labelText;
		// The point label shows the character detail value stored under key 9005.
		long charDetail = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(9005);
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("1041"),
			"count",
			charDetail
		});
		this.m_Label_Point.Text = labelText;
	}

	public void set_show_discount()
	{
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.is_gacha_discount_time())
		{
			this.discount_on = true;
			this.m_Label_Discount_Time.Visible = true;
			// The discounted cost is a plain subtraction of the two constants, for example 300 −
			// 100 = 200, so the "rate" constant acts as an amount, not a percentage.
			long discountCost = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.SC_GACHA_EVENTITEM_DISCOUNT_COST) - BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.SC_GACHA_EVENTITEM_DISCOUNT_RATE);
			string costText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref costText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("1269"),
				"num",
				discountCost
			});
		}
		else
		{
			this.discount_on = false;
			this.m_Label_Discount_Time.Visible = false;
			long baseCost = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.SC_GACHA_EVENTITEM_DISCOUNT_COST);
			string costText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref costText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("1269"),
				"num",
				baseCost
			});
		}
	}

	public void set_stop()
	{
		// Disables layer 1 buttons; release_stop must be called to re-enable them.
		base.LayerEnable_Button(1, false);
	}

	public void release_stop()
	{
		base.LayerEnable_Button(1, true);
	}

	public void Recruit(short _type)
	{
	}

	private void Click_Type_0(IUIObject obj)
	{
		Button button = obj as Button;
		// The cast must match the short stored in Data at setup.
		this.Recruit((short)button.Data);
	}
}
