/*
 * Runs a dialog where the player picks how many wounded soldiers of each kind to cure, sees the
 * rice, wood, copper, iron, gold and time cost, and sends a cure request. SetListBox gathers
 * soldiers with PosType 1 and a positive count, sorts them, and fills the parallel lists
 * soldierList, solNumList and solNumMaxList, which share one index. The slider and text-field
 * handlers bound in SetScrollItem change solNumList and numSoldier, then call InitMediData, which
 * recomputes costs through InitCureResult and repaints the labels and assist buttons. Each frame,
 * Update enables or disables the cure buttons from numSoldier. The cure buttons go through
 * CheckEnoughResource or the assist call dialog before SendCureData packs the selection into a
 * packet and closes the dialog.
 */
using GAME;
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IUpdateable so that Update runs every frame to keep the cure buttons in step with the
/// current selection.
/// </summary>
public class DLG_Medicalcorps : Form, IUpdateable
{
	private const int MAX_LIST_COUNT = 4;
	private const int SOL_TYPE_NUM = 4;
	private const int RES_TYPE_NUM = 4;
	private UITextButton BtClose;
	private BindScrollView NlListBox;
	private UILabel LbSolSelect;
	private UILabel LbSolMax;
	private UILabel LbSolMax2;
	private UITextButton BtAllSelect;
	private UILabel LbAllSelect;
	private UILabel LbUseGold;
	private UITextButton BtUseGold;
	private UILabel LbTimeRemain;
	private UITextButton BtUseTime;
	private UILabel LbNeedRice;
	private UILabel LbUserRice;
	private UILabel LbNeedWood;
	private UILabel LbUserWood;
	private UILabel LbNeedCopper;
	private UILabel LbUserCopper;
	private UILabel LbNeedIron;
	private UILabel LbUserIron;
	private UILabel LbNotice;
	private UISprite DtWeaponType;
	private UISprite DT_AssistBG;
	private UISprite DT_AssistTxtBG;
	private UILabel La_AssistExplain;
	/// <summary>
	/// Slots 0 to 3 are rice, wood, copper and iron, and each button's data holds the item unique
	/// that InitMediData reads for that resource.
	/// </summary>
	private UITextButton[] btBuyResource = new UITextButton[4];
	/// <summary>
	/// Slots follow the same resource order as btBuyResource. Slot 1 is bound to the control
	/// BT_CallAssist3 and slot 2 to BT_CallAssist2.
	/// </summary>
	private UITextButton[] BT_CallAssist = new UITextButton[4];
	/// <summary>
	/// InitMediData fills slot i with the item unique and the full need amount of a short resource,
	/// or zeros it when the player has enough. It is handed to the assist call dialog on a time
	/// cure.
	/// </summary>
	private Protocol.Plugin.Define.UI_ASSIST_LEAK_RESOURCE uiAssistLeakResource = new Protocol.Plugin.Define.UI_ASSIST_LEAK_RESOURCE();
	/// <summary>
	/// Holds the wounded soldier entries in display order. solNumList and solNumMaxList are rebuilt
	/// beside it in SetListBox, so index i means the same entry in all three.
	/// </summary>
	private List<NrSoldierInfo> soldierList = new List<NrSoldierInfo>();
	private List<int> solNumList = new List<int>();
	private List<int> solNumMaxList = new List<int>();
	/// <summary>
	/// Indexed directly by weapon type, so index 0 has no sprite. SetScrollItem skips any type at
	/// or beyond the array length.
	/// </summary>
	private string[] weaponTypeTextureKey = new string[]
	{
		string.Empty,
		"Win_I_Footsol_ing",
		"Win_I_Bowsol_ing",
		"Win_I_Cavalrysol_ing",
		"Win_I_Siege_ing",
		"Win_I_Siege_ing"
	};
	/// <summary>
	/// Set by OnClickAssist and cleared in OnInitData. While set, the time-cure button opens the
	/// assist call dialog instead of checking resources.
	/// </summary>
	private bool isAssistReq;
	private long userRice;
	private long userWood;
	private long userCopper;
	private long userIron;
	/// <summary>
	/// The need fields are written only by InitCureResult and always reflect the current
	/// solNumList.
	/// </summary>
	private long needRice;
	private long needWood;
	private long needCopper;
	private long needIron;
	private long needGold;
	private long needTime;
	/// <summary>
	/// First index is the weapon type minus one, clamped to 0..3; second is the resource (rice,
	/// wood, copper, iron). Each cell is 1 minus a buff sum scaled by 0.0001, floored at 0. For
	/// example, a sum of 2500 gives 0.75.
	/// </summary>
	private float[,] reduceBuff = new float[4, 4];
	/// <summary>
	/// Total of solNumList. The handlers keep it current by adding the difference between the new
	/// and old count rather than re-summing.
	/// </summary>
	private int numSoldier;
	private int maxSoldier;
	/// <summary>
	/// Limit on how many entries may have a nonzero selection at once. CheckMaxCureSoldier and
	/// AutoSelect both count entries, not soldiers.
	/// </summary>
	private int MaxCureSoldier;
	/// <summary>
	/// Mirrors whether the cure buttons are on, so UpdateMediButtonCheck only touches them when the
	/// state changes.
	/// </summary>
	private bool enableButton = true;
	/// <summary>
	/// Passed to AutoSelect by the All Select button and then flipped: 0 fills every slider, 1
	/// clears them.
	/// </summary>
	private int selectToggle = 1;
	/// <summary>
	/// Supplied through SetBuilding. SendCureData stores its cell, and CheckEnoughResource reads
	/// its cell and unique.
	/// </summary>
	private Building selBuilding;
	public UIPanel m_PL_AssistPanel;
	/// <summary>
	/// resourceRate and timerate are constants times 0.0001, so a constant of 10000 means 1.0.
	/// goldRate is used unscaled, as seconds of time per gold.
	/// </summary>
	private double resourceRate;
	private double timerate;
	private double goldRate;
	private bool noneSoldier;
	/// <summary>
	/// Joins a control-name prefix with a cell number, e.g. "HS_Solnum" and 2 give "HS_Solnum2".
	/// </summary>
	private string _C(string parser, int slot)
	{
		return string.Format("{0}{1}", parser, slot);
	}
	/// <summary>
	/// Binds the named controls and click handlers once. The assist buttons start hidden, and
	/// InitMediData shows them per short resource.
	/// </summary>
	public override void OnInitComponent()
	{
		this.BtClose = base.GetControl<UITextButton>("BT_Close");
		this.NlListBox = base.GetControl<BindScrollView>("NLB_Sol");
		this.NlListBox.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// The list raises OnChange for each row it binds, and SetScrollItem fills that row's four
		// cells.
		this.NlListBox.OnChange += new Action<LoopBaseItem, object>(this.SetScrollItem);
		this.LbSolSelect = base.GetControl<UILabel>("La_SolSelect");
		this.LbSolMax = base.GetControl<UILabel>("La_SolMax");
		this.LbSolMax2 = base.GetControl<UILabel>("La_SolMax2");
		this.BtAllSelect = base.GetControl<UITextButton>("BT_AllSelect");
		this.LbAllSelect = base.GetControl<UILabel>("La_AllSelect");
		this.LbUseGold = base.GetControl<UILabel>("La_UseGold");
		this.BtUseGold = base.GetControl<UITextButton>("BT_InstantCure");
		this.LbTimeRemain = base.GetControl<UILabel>("La_TimeRemain");
		this.BtUseTime = base.GetControl<UITextButton>("BT_TimeCure");
		this.LbNeedRice = base.GetControl<UILabel>("La_NeedRice");
		this.LbUserRice = base.GetControl<UILabel>("La_RiceRemain");
		this.LbNeedWood = base.GetControl<UILabel>("La_NeedWood");
		this.LbUserWood = base.GetControl<UILabel>("La_WoodRemain");
		this.LbNeedCopper = base.GetControl<UILabel>("La_NeedCopper");
		this.LbUserCopper = base.GetControl<UILabel>("La_CopperRemain");
		this.LbNeedIron = base.GetControl<UILabel>("La_NeedIron");
		this.LbUserIron = base.GetControl<UILabel>("La_IronRemain");
		this.LbNotice = base.GetControl<UILabel>("La_notice");
		this.btBuyResource[0] = base.GetControl<UITextButton>("BT_Rice");
		this.btBuyResource[0].Click = new Action<UITextButton>(this.OnClickBuyResource);
		this.btBuyResource[0].data = 600001;
		this.btBuyResource[1] = base.GetControl<UITextButton>("BT_Wood");
		this.btBuyResource[1].Click = new Action<UITextButton>(this.OnClickBuyResource);
		this.btBuyResource[1].data = 600011;
		this.btBuyResource[2] = base.GetControl<UITextButton>("BT_Copper");
		this.btBuyResource[2].Click = new Action<UITextButton>(this.OnClickBuyResource);
		this.btBuyResource[2].data = 600021;
		this.btBuyResource[3] = base.GetControl<UITextButton>("BT_Iron");
		this.btBuyResource[3].Click = new Action<UITextButton>(this.OnClickBuyResource);
		this.btBuyResource[3].data = 600031;
		this.BT_CallAssist[0] = base.GetControl<UITextButton>("BT_CallAssist1");
		this.BT_CallAssist[0].Click = new Action<UITextButton>(this.OnClickAssist);
		this.BT_CallAssist[1] = base.GetControl<UITextButton>("BT_CallAssist3");
		this.BT_CallAssist[1].Click = new Action<UITextButton>(this.OnClickAssist);
		this.BT_CallAssist[2] = base.GetControl<UITextButton>("BT_CallAssist2");
		this.BT_CallAssist[2].Click = new Action<UITextButton>(this.OnClickAssist);
		this.BT_CallAssist[3] = base.GetControl<UITextButton>("BT_CallAssist4");
		this.BT_CallAssist[3].Click = new Action<UITextButton>(this.OnClickAssist);
		this.DT_AssistBG = base.GetControl<UISprite>("DT_AssistBG");
		this.DT_AssistTxtBG = base.GetControl<UISprite>("DT_AssistTxtBG");
		this.La_AssistExplain = base.GetControl<UILabel>("La_AssistExplain");
		this.m_PL_AssistPanel = base.GetControl<UIPanel>("Layer_7");
		// All four assist buttons stay hidden until a resource falls short in InitMediData.
		for (int i = 0; i < 4; i++)
		{
			this.BT_CallAssist[i].gameObject.SetActive(false);
		}
		this.BtClose.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.BtAllSelect.Click = new Action<UITextButton>(this.OnClickAllSelect);
		this.BtUseGold.Click = new Action<UITextButton>(this.OnClickUseGold);
		this.BtUseTime.Click = new Action<UITextButton>(this.OnClickUseTime);
		this.SetBackGround();
	}
	/// <summary>
	/// Rates and reduceBuff must be ready before SetListBox, because SetListBox calls InitMediData,
	/// which runs InitCureResult on them.
	/// </summary>
	public override void OnInitData()
	{
		this.numSoldier = 0;
		this.maxSoldier = 0;
		this.solNumList.Clear();
		this.solNumMaxList.Clear();
		// On close, CloseProcess also closes any item dialog opened from the resource buttons.
		this.CloseEvent = new Form.CLOSE_EVENT(this.CloseProcess);
		this.InitReduceBuff();
		this.MaxCureSoldier = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CURE_SOLDIER_MAX);
		this.SetListBox();
		this.isAssistReq = false;
	}
	/// <summary>
	/// If a cure is already in progress, signalled by a positive complete time, the dialog closes
	/// itself. Otherwise the list and assist panel are layered relative to the container depth.
	/// </summary>
	public override void OnShow()
	{
		if (NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() > 0L)
		{
			base.Close();
		}
		this.NlListBox.depth = base.container.depth;
		// The assist panel sits two depths above the container so that its overlay draws over the
		// list.
		this.m_PL_AssistPanel.depth = base.container.depth + 2;
		// Layer 7 is the assist overlay, shown only after OnClickAssist.
		base.SetShowLayer(7, false);
	}
	public override void OnHide()
	{
	}
	/// <summary>
	/// Mode 2 pre-selects as many soldiers as the player's current resources cover.
	/// </summary>
	public override void OnEnter()
	{
		this.AutoSelect(2);
	}
	public override void OnClose()
	{
	}
	public override void OnRefresh()
	{
	}
	/// <summary>
	/// Loads the territory background texture from Resources. If the load fails, it only logs a
	/// warning and leaves the texture unchanged.
	/// </summary>
	private void SetBackGround()
	{
		string bgPath = "Texture/Territory/";
		Texture2D texture2D = Teldetec.Memory.ResourceCache.LoadFromResources(bgPath + "territory_general_bg") as Texture2D;
		UITexture control = base.GetControl<UITexture>("DT_PubBG");
		if (texture2D != null)
		{
			control.mainTexture = texture2D;
			return;
		}
		Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
	}
	/// <summary>
	/// Lets other code refresh the dialog without a reference to it. Does nothing when the dialog
	/// is not open.
	/// </summary>
	public static void DlgRefresh()
	{
		DLG_Medicalcorps dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS, string.Empty);
		if (dlg != null)
		{
			dlg.RefreshSetting();
		}
	}
	/// <summary>
	/// SetListBox clears every selection to zero, so the following AutoSelect(2) re-fits the
	/// selection to the current resources.
	/// </summary>
	public void RefreshSetting()
	{
		this.SetListBox();
		this.AutoSelect(2);
	}
	/// <summary>
	/// Each row shows four cells, and cell i of row r shows soldierList[r * 4 + i]. For example,
	/// row 2, cell 1 shows entry 9. Cells past the end of the list are hidden.
	/// </summary>
	private void SetScrollItem(LoopBaseItem _item, object _data)
	{
		int rowIndex = _item.index;
		for (int i = 0; i < 4; i++)
		{
			int dataIndex = rowIndex * 4 + i;
			if (dataIndex >= this.soldierList.Count)
			{
				_item.SetShowLayer(i, false);
			}
			else
			{
				_item.SetShowLayer(i, true);
				NrSoldierInfo soldierInfo = this.soldierList[dataIndex];
				_item.Get<UITexture>(string.Format("DT_SolImage{0}", i)).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_512_Texture(soldierInfo.SOLKind);
				_item.Get<UILabel>(string.Format("La_Solname{0}", i)).text = Base_Soldier_Manager.Get_Instance().Get_SolName(soldierInfo.SOLKind);
				_item.Get<UILabel>(string.Format("La_TotalSolnum{0}", i)).text = soldierInfo.Sol_Cnt.ToString("n0");
				UIInput TF_SelectSolnumInput = _item.Get<UIInput>(string.Format("TF_SelectSolnum{0}", i));
				TF_SelectSolnumInput.validation = UIInput.Validation.Integer;
				TF_SelectSolnumInput.keyboardType = UIInput.KeyboardType.NumberPad;
				// On each bind the field and slider are set to zero, and the entry's index is
				// stored in the slider's data for OnMoveSlider.
				TF_SelectSolnumInput.value = "0";
				UISlider HS_SolnumSlider = _item.Get<UISlider>(string.Format("HS_Solnum{0}", i));
				HS_SolnumSlider.value = 0f;
				HS_SolnumSlider.data = dataIndex;
				// Each closure captures this cell's own input, slider and dataIndex, so a reused
				// row reports the entry it currently shows.
				EventDelegate commitDelegate = new EventDelegate(delegate
				{
					this.OnTextCommited(TF_SelectSolnumInput, HS_SolnumSlider, dataIndex);
				});
				EventDelegate changeDelegate = new EventDelegate(delegate
				{
					this.OnInputText(TF_SelectSolnumInput, HS_SolnumSlider, dataIndex);
				});
				// Replacing slot 0 instead of adding keeps one handler per control when a row is
				// bound again, so older closures with a stale index do not also fire.
				if (TF_SelectSolnumInput.onChange.Count == 0)
				{
					TF_SelectSolnumInput.onChange.Add(changeDelegate);
					TF_SelectSolnumInput.onSubmit.Add(commitDelegate);
				}
				else
				{
					TF_SelectSolnumInput.onChange[0] = changeDelegate;
					TF_SelectSolnumInput.onSubmit[0] = commitDelegate;
				}
				EventDelegate sliderDelegate = new EventDelegate(delegate
				{
					this.OnMoveSlider(HS_SolnumSlider, TF_SelectSolnumInput);
				});
				if (HS_SolnumSlider.onChange.Count == 0)
				{
					HS_SolnumSlider.onChange.Add(sliderDelegate);
				}
				else
				{
					HS_SolnumSlider.onChange[0] = sliderDelegate;
				}
				// Tier is shown as a number. The weapon sprite is looked up only when the type is
				// inside the texture key array.
				int tier = Base_Soldier_Manager.Get_Instance().Get_Tier(soldierInfo.SOLKind);
				_item.Get<UILabel>(string.Format("La_Tier{0}", i)).text = tier.ToString();
				int weaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(soldierInfo.SOLKind);
				if (this.weaponTypeTextureKey.Length > weaponType)
				{
					_item.Get<UISprite>(string.Format("DT_WeaponType{0}", i)).spriteName = this.weaponTypeTextureKey[weaponType];
				}
				// The fire button carries the entry index so OnClickSolFire can look up its kind
				// and counts.
				UITextButton fireButton = _item.Get<UITextButton>(string.Format("BT_SolFire{0}", i));
				fireButton.data = dataIndex;
				fireButton.Click = new Action<UITextButton>(this.OnClickSolFire);
			}
		}
	}
	/// <summary>
	/// Recomputes the cost, reads the four resource item counts, and repaints every cost and count
	/// label. Each resource follows the same pattern: it turns red when short and white otherwise.
	/// </summary>
	public void InitMediData()
	{
		this.InitCureResult();
		this.userRice = Common_Item.GetItemNum(600001L);
		this.userWood = Common_Item.GetItemNum(600011L);
		this.userCopper = Common_Item.GetItemNum(600021L);
		this.userIron = Common_Item.GetItemNum(600031L);
		this.LbUserRice.text = Plugin_Common.Decimal_Number_Format(this.userRice);
		this.LbUserWood.text = Plugin_Common.Decimal_Number_Format(this.userWood);
		this.LbUserCopper.text = Plugin_Common.Decimal_Number_Format(this.userCopper);
		this.LbUserIron.text = Plugin_Common.Decimal_Number_Format(this.userIron);
		bool canUseAssist = NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CUREASSIST_ONOFF);
		string format = string.Empty;
		// When rice is short but the player has no guild (guild ID 0) or assist is disabled, the
		// assist button and its slot keep whatever state they had before.
		if (this.userRice < this.needRice)
		{
			format = "[FF0000FF]";
			// An assist request is offered only for a short resource, only to a player in a guild,
			// and only when cure assist content is on.
			if (0L < NrTSingleton<NewGuildManager>.Instance.GetGuildID() && canUseAssist)
			{
				this.BT_CallAssist[0].gameObject.SetActive(true);
				this.BT_CallAssist[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("2685");
				this.uiAssistLeakResource.i32ResourceUnique[0] = 600001;
				this.uiAssistLeakResource.i64ResourceCount[0] = this.needRice;
			}
		}
		else
		{
			format = "[FFFFFFFF]";
			this.BT_CallAssist[0].gameObject.SetActive(false);
			this.uiAssistLeakResource.i32ResourceUnique[0] = 0;
			this.uiAssistLeakResource.i64ResourceCount[0] = 0L;
		}
		this.LbNeedRice.text = string.Format("{0}{1:n0}", format, Plugin_Common.Decimal_Number_Format(this.needRice));
		if (this.userWood < this.needWood)
		{
			format = "[FF0000FF]";
			if (0L < NrTSingleton<NewGuildManager>.Instance.GetGuildID() && canUseAssist)
			{
				this.BT_CallAssist[1].gameObject.SetActive(true);
				this.BT_CallAssist[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("2685");
				this.uiAssistLeakResource.i32ResourceUnique[1] = 600011;
				this.uiAssistLeakResource.i64ResourceCount[1] = this.needWood;
			}
		}
		else
		{
			format = "[FFFFFFFF]";
			this.BT_CallAssist[1].gameObject.SetActive(false);
			this.uiAssistLeakResource.i32ResourceUnique[1] = 0;
			this.uiAssistLeakResource.i64ResourceCount[1] = 0L;
		}
		this.LbNeedWood.text = string.Format("{0}{1:n0}", format, Plugin_Common.Decimal_Number_Format(this.needWood));
		if (this.userCopper < this.needCopper)
		{
			format = "[FF0000FF]";
			if (0L < NrTSingleton<NewGuildManager>.Instance.GetGuildID() && canUseAssist)
			{
				this.BT_CallAssist[2].gameObject.SetActive(true);
				this.BT_CallAssist[2].text = NrTSingleton<TableText>.Instance.GetTextByInterface("2685");
				this.uiAssistLeakResource.i32ResourceUnique[2] = 600021;
				this.uiAssistLeakResource.i64ResourceCount[2] = this.needCopper;
			}
		}
		else
		{
			format = "[FFFFFFFF]";
			this.BT_CallAssist[2].gameObject.SetActive(false);
			this.uiAssistLeakResource.i32ResourceUnique[2] = 0;
			this.uiAssistLeakResource.i64ResourceCount[2] = 0L;
		}
		this.LbNeedCopper.text = string.Format("{0}{1:n0}", format, Plugin_Common.Decimal_Number_Format(this.needCopper));
		if (this.userIron < this.needIron)
		{
			format = "[FF0000FF]";
			if (0L < NrTSingleton<NewGuildManager>.Instance.GetGuildID() && canUseAssist)
			{
				this.BT_CallAssist[3].gameObject.SetActive(true);
				this.BT_CallAssist[3].text = NrTSingleton<TableText>.Instance.GetTextByInterface("2685");
				this.uiAssistLeakResource.i32ResourceUnique[3] = 600031;
				this.uiAssistLeakResource.i64ResourceCount[3] = this.needIron;
			}
		}
		else
		{
			format = "[FFFFFFFF]";
			this.BT_CallAssist[3].gameObject.SetActive(false);
			this.uiAssistLeakResource.i32ResourceUnique[3] = 0;
			this.uiAssistLeakResource.i64ResourceCount[3] = 0L;
		}
		this.LbNeedIron.text = string.Format("{0}{1:n0}", format, Plugin_Common.Decimal_Number_Format(this.needIron));
		this.LbUseGold.text = string.Format("{0:n0}", this.needGold);
		this.LbTimeRemain.text = Plugin_Common.TimeToText_Normal(this.needTime);
		this.LbSolMax.text = string.Format("{0:n0}", this.maxSoldier);
		this.LbSolSelect.text = string.Format("{0:n0}", this.numSoldier);
		// The interface text has its NUM parameter replaced by the total supply, shown in green.
		string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("749");
		string supplyText = string.Format("[5EC256FF]{0:n0}[FFFFFFFF]", DLG_Medicalcorps.GetMediSupplyTotalNum());
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textByInterface, new object[]
		{
			textByInterface,
			"NUM",
			supplyText
		});
		this.LbSolMax2.text = textByInterface;
	}
	/// <summary>
	/// Shows the selected and maximum counts and makes sure both labels are visible.
	/// </summary>
	private void InitSelectNum()
	{
		this.LbSolMax.gameObject.SetActive(true);
		this.LbSolSelect.gameObject.SetActive(true);
		this.LbSolMax.text = string.Format("{0:n0}", this.maxSoldier);
		this.LbSolSelect.text = string.Format("{0:n0}", this.numSoldier);
	}
	/// <summary>
	/// Reads sixteen buff sums, with IDs rising by 200 per cell in row-major order, and converts
	/// each into a cost multiplier.
	/// </summary>
	private void InitReduceBuff()
	{
		float buffScale = 0.0001f;
		this.reduceBuff[0, 0] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(29600) * buffScale;
		this.reduceBuff[0, 1] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(29800) * buffScale;
		this.reduceBuff[0, 2] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(30000) * buffScale;
		this.reduceBuff[0, 3] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(30200) * buffScale;
		this.reduceBuff[1, 0] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(30400) * buffScale;
		this.reduceBuff[1, 1] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(30600) * buffScale;
		this.reduceBuff[1, 2] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(30800) * buffScale;
		this.reduceBuff[1, 3] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(31000) * buffScale;
		this.reduceBuff[2, 0] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(31200) * buffScale;
		this.reduceBuff[2, 1] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(31400) * buffScale;
		this.reduceBuff[2, 2] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(31600) * buffScale;
		this.reduceBuff[2, 3] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(31800) * buffScale;
		this.reduceBuff[3, 0] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(32000) * buffScale;
		this.reduceBuff[3, 1] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(32200) * buffScale;
		this.reduceBuff[3, 2] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(32400) * buffScale;
		this.reduceBuff[3, 3] = 1f - NrTSingleton<CharBuffManager>.Instance.GetBuffValueSumAll(32600) * buffScale;
		// A buff sum above 10000 would make the multiplier negative, so each cell is floored at 0,
		// which means that resource costs nothing.
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				if (this.reduceBuff[i, j] < 0f)
				{
					this.reduceBuff[i, j] = 0f;
				}
			}
		}
		// Cure rates come from common constants and are re-read every time the dialog data is
		// initialized.
		this.resourceRate = (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CURE_RESOURCE_RATE) * 0.0001;
		this.timerate = (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CURE_TIME_RATE) * 0.0001;
		this.goldRate = (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CURE_GOLD_RATE);
	}
	/// <summary>
	/// Sums the cost over every entry from its selected count. For example, base rice 100, 30
	/// selected, reduce 0.75 and rate 0.5 gives ceil(1125) = 1125 rice. Each entry is rounded up
	/// separately before it is added.
	/// </summary>
	public void InitCureResult()
	{
		this.needRice = 0L;
		this.needWood = 0L;
		this.needCopper = 0L;
		this.needIron = 0L;
		this.needTime = 0L;
		this.needGold = 0L;
		for (int i = 0; i < this.soldierList.Count; i++)
		{
			int solKind = this.soldierList[i].SOLKind;
			// Weapon types start at 1, so subtracting one gives the reduceBuff row. Values outside
			// 1..4 are clamped to rows 0 and 3.
			int weaponIndex = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(solKind) - 1;
			if (weaponIndex < 0)
			{
				weaponIndex = 0;
			}
			else if (weaponIndex >= 4)
			{
				weaponIndex = 3;
			}
			int rice = Base_Soldier_Manager.Get_Instance().Get_NeedRice(solKind);
			int wood = Base_Soldier_Manager.Get_Instance().Get_NeedWood(solKind);
			int copper = Base_Soldier_Manager.Get_Instance().Get_NeedCopper(solKind);
			int iron = Base_Soldier_Manager.Get_Instance().Get_NeedIron(solKind);
			long makeTime = Base_Soldier_Manager.Get_Instance().Get_MakeTime(solKind);
			this.needRice += (long)Math.Ceiling((double)rice * (double)this.solNumList[i] * (double)this.reduceBuff[weaponIndex, 0] * this.resourceRate);
			this.needWood += (long)Math.Ceiling((double)wood * (double)this.solNumList[i] * (double)this.reduceBuff[weaponIndex, 1] * this.resourceRate);
			this.needCopper += (long)Math.Ceiling((double)copper * (double)this.solNumList[i] * (double)this.reduceBuff[weaponIndex, 2] * this.resourceRate);
			this.needIron += (long)Math.Ceiling((double)iron * (double)this.solNumList[i] * (double)this.reduceBuff[weaponIndex, 3] * this.resourceRate);
			// Time is truncated per entry rather than rounded up: make time times count times
			// timerate.
			this.needTime += (long)((double)(makeTime * (long)this.solNumList[i]) * this.timerate);
		}
		long totalTime = this.needTime;
		double bonus = 1.0;
		// The time bonus starts from a buff multiplier and is then chained through every
		// qualifying building's general in GetMediBuffBonus.
		bonus = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 19600);
		bonus = DLG_Medicalcorps.GetMediBuffBonus(bonus);
		// The bonus is a fraction removed from the time. For example, 1000 seconds with a bonus of
		// 0.2 leaves 800.
		this.needTime = totalTime - (long)((double)totalTime * bonus);
		// Gold is time divided by goldRate, rounded up. For example, 800 / 60 gives 14. Gold is 0
		// when goldRate is not positive.
		this.needGold = (long)Math.Ceiling((this.goldRate > 0.0) ? ((double)this.needTime / this.goldRate) : 0.0);
	}
	/// <summary>
	/// Rebuilds the list from the character's soldiers. It drops every current selection and resets
	/// numSoldier and maxSoldier.
	/// </summary>
	public void SetListBox()
	{
		this.numSoldier = 0;
		this.maxSoldier = 0;
		this.soldierList.Clear();
		this.solNumList.Clear();
		this.solNumMaxList.Clear();
		this.NlListBox.Clear();
		List<NrSoldierInfo> woundedSoldiers = NrTSingleton<NrCharacterManager>.Instance.GetSoldierList().FindAll((NrSoldierInfo sol) => sol.PosType == 1 && sol.Sol_Cnt > 0);
		this.soldierList.AddRange(woundedSoldiers);
		// Sorts by tier, highest first, then by weapon type, lowest first. AutoSelect fills
		// entries in this order.
		this.soldierList.Sort(delegate(NrSoldierInfo sol1, NrSoldierInfo sol2)
		{
			int value1 = Base_Soldier_Manager.Get_Instance().Get_Tier(sol1.SOLKind);
			int value2 = Base_Soldier_Manager.Get_Instance().Get_Tier(sol2.SOLKind);
			if (value1 != value2)
			{
				return value2 - value1;
			}
			value1 = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(sol1.SOLKind);
			value2 = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(sol2.SOLKind);
			return value1 - value2;
		});
		// Count / 4 + 1 rows. For example, 8 entries give 3 rows, the last fully hidden by
		// SetScrollItem, and 0 entries give one empty row.
		int rowCount = this.soldierList.Count / 4 + 1;
		for (short row = 0; row < rowCount; row += 1)
		{
			this.NlListBox.AddItem(row);
		}
		for (int i = 0; i < this.soldierList.Count; i++)
		{
			NrSoldierInfo soldierInfo = this.soldierList[i];
			this.solNumList.Add(0);
			this.solNumMaxList.Add(soldierInfo.Sol_Cnt);
			this.maxSoldier += soldierInfo.Sol_Cnt;
		}
		// With no wounded soldiers, layer 4 and the cure buttons are turned off and the notice is
		// shown. noneSoldier then stops Update from turning them back on.
		if (this.soldierList.Count == 0)
		{
			base.SetShowLayer(4, false);
			this.LbNotice.gameObject.SetActive(true);
			this.noneSoldier = true;
			this.BtAllSelect.gameObject.SetActive(false);
			this.LbAllSelect.gameObject.SetActive(false);
			this.enableButton = false;
			this.BtUseGold.isEnabled = false;
			this.BtUseTime.isEnabled = false;
		}
		else
		{
			this.LbNotice.gameObject.SetActive(false);
			this.noneSoldier = false;
			this.BtAllSelect.gameObject.SetActive(true);
			this.LbAllSelect.gameObject.SetActive(true);
		}
		// Runs with every selection at zero, so all need values and gold and time start at 0.
		this.InitMediData();
		this.NlListBox.Repostiion();
	}
	public void Update()
	{
		this.UpdateMediButtonCheck();
	}
	/// <summary>
	/// Cure buttons and layer 4 are switched only on a change between "something selected" and
	/// "nothing selected".
	/// </summary>
	private void UpdateMediButtonCheck()
	{
		if (this.noneSoldier)
		{
			return;
		}
		if (this.numSoldier > 0 && !this.enableButton)
		{
			this.enableButton = true;
			base.SetShowLayer(4, true);
			this.BtUseGold.isEnabled = true;
			this.BtUseTime.isEnabled = true;
		}
		else if (this.numSoldier <= 0 && this.enableButton)
		{
			this.enableButton = false;
			base.SetShowLayer(4, false);
			this.BtUseGold.isEnabled = false;
			this.BtUseTime.isEnabled = false;
		}
		// With nothing selected, the toggle returns to 0 so the next All Select fills every
		// slider.
		if (this.numSoldier == 0)
		{
			this.selectToggle = 0;
		}
	}
	/// <summary>
	/// The cell suffix is the entry index modulo 4. For example, entry 9 maps to "HS_Solnum1" in
	/// row 2.
	/// </summary>
	private string GetListBoxIdx(string parser, int unitIdx)
	{
		unitIdx %= 4;
		return this._C(parser, unitIdx);
	}
	/// <summary>
	/// Passes the current toggle and then flips it. From 0, the first click selects all and the
	/// next clears.
	/// </summary>
	private void OnClickAllSelect(UITextButton obj)
	{
		TsLog.Log("OnClickAllSelect", new object[0]);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		this.AutoSelect(this.selectToggle++);
		this.selectToggle %= 2;
	}
	/// <summary>
	/// Writes only slider values. solNumList and numSoldier change through the slider onChange
	/// handler, OnMoveSlider. Entries whose row is not in loopManager.itemScripts are skipped, and
	/// the loop stops once MaxCureSoldier entries have been counted.
	/// </summary>
	private void AutoSelect(int selectMode)
	{
		// The budget starts from what is left after the current need, so existing selections are
		// not paid for twice.
		long remainRice = this.userRice - this.needRice;
		long remainWood = this.userWood - this.needWood;
		long remainCopper = this.userCopper - this.needCopper;
		long remainIron = this.userIron - this.needIron;
		int selectedCount = 0;
		for (int i = 0; i < this.soldierList.Count; i++)
		{
			if (selectedCount >= this.MaxCureSoldier)
			{
				break;
			}
			int row = i / 4;
			if (row < this.NlListBox.loopManager.itemScripts.Count)
			{
				UISlider slider = this.NlListBox.loopManager.itemScripts[row].Get<UISlider>(this.GetListBoxIdx("HS_Solnum", i));
				if (!(slider == null))
				{
					if (selectMode == 2)
					{
						int solKind = this.soldierList[i].SOLKind;
						int weaponIndex = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(solKind) - 1;
						if (weaponIndex < 0)
						{
							weaponIndex = 0;
						}
						else if (weaponIndex >= 4)
						{
							weaponIndex = 3;
						}
						// Per-soldier cost is base times resourceRate rounded up. The full-fit
						// test below also applies reduceBuff, while the partial fit divides by
						// this unreduced cost.
						int riceCost = (int)Math.Ceiling((double)Base_Soldier_Manager.Get_Instance().Get_NeedRice(solKind) * this.resourceRate);
						int woodCost = (int)Math.Ceiling((double)Base_Soldier_Manager.Get_Instance().Get_NeedWood(solKind) * this.resourceRate);
						int copperCost = (int)Math.Ceiling((double)Base_Soldier_Manager.Get_Instance().Get_NeedCopper(solKind) * this.resourceRate);
						int ironCost = (int)Math.Ceiling((double)Base_Soldier_Manager.Get_Instance().Get_NeedIron(solKind) * this.resourceRate);
						// Only soldiers not yet selected for this entry are considered.
						int remainCount = this.soldierList[i].Sol_Cnt - this.solNumList[i];
						long totalRice = (long)((double)(riceCost * remainCount) * (double)this.reduceBuff[weaponIndex, 0]);
						long totalWood = (long)((double)(woodCost * remainCount) * (double)this.reduceBuff[weaponIndex, 1]);
						long totalCopper = (long)((double)(copperCost * remainCount) * (double)this.reduceBuff[weaponIndex, 2]);
						long totalIron = (long)((double)(ironCost * remainCount) * (double)this.reduceBuff[weaponIndex, 3]);
						if (remainCount > 0)
						{
							// If the whole remainder fits in all four resources, the slider is
							// filled and the budget reduced.
							if (remainRice >= totalRice && remainWood >= totalWood && remainCopper >= totalCopper && remainIron >= totalIron)
							{
								slider.value = 1f;
								remainRice -= totalRice;
								remainWood -= totalWood;
								remainCopper -= totalCopper;
								remainIron -= totalIron;
								selectedCount++;
							}
							else
							{
								// Otherwise the count is the smallest number affordable across the
								// resources with a positive cost. For example, 1000 rice left at
								// 50 each allows 20 of 30, so the slider goes to 20/30.
								int cureCount = remainCount;
								if (riceCost > 0)
								{
									int affordable = (int)(remainRice / (long)riceCost);
									if (affordable < cureCount)
									{
										cureCount = affordable;
									}
								}
								if (woodCost > 0)
								{
									int affordable = (int)(remainWood / (long)woodCost);
									if (affordable < cureCount)
									{
										cureCount = affordable;
									}
								}
								if (copperCost > 0)
								{
									int affordable = (int)(remainCopper / (long)copperCost);
									if (affordable < cureCount)
									{
										cureCount = affordable;
									}
								}
								if (ironCost > 0)
								{
									int affordable = (int)(remainIron / (long)ironCost);
									if (affordable < cureCount)
									{
										cureCount = affordable;
									}
								}
								remainRice -= (long)(riceCost * cureCount);
								remainWood -= (long)(woodCost * cureCount);
								remainCopper -= (long)(copperCost * cureCount);
								remainIron -= (long)(ironCost * cureCount);
								slider.value = (float)(cureCount + this.solNumList[i]) / (float)this.soldierList[i].Sol_Cnt;
								if (cureCount > 0)
								{
									selectedCount++;
								}
								// A partial fit resets the toggle so the next All Select fills
								// every slider.
								this.selectToggle = 0;
							}
						}
					}
					else if (selectMode == 0)
					{
						slider.value = 1f;
						selectedCount++;
					}
					else
					{
						slider.value = 0f;
					}
				}
			}
		}
	}
	/// <summary>
	/// The count is Sol_Cnt times the slider value, truncated. For example, 30 at 0.5 gives 15. If
	/// the entry limit refuses the change, the field and slider are set back to zero, but only when
	/// an input is given.
	/// </summary>
	private void OnMoveSlider(UISlider _slider, UIInput _uiInput)
	{
		int index = (int)_slider.data;
		int count = (int)((float)this.soldierList[index].Sol_Cnt * _slider.value);
		if (!this.CheckMaxCureSoldier(index, count, _slider))
		{
			if (_uiInput != null)
			{
				_uiInput.value = "0";
				_slider.value = 0f;
			}
			return;
		}
		if (count != this.solNumList[index])
		{
			int diff = count - this.solNumList[index];
			this.solNumList[index] = count;
			this.numSoldier += diff;
			this.LbSolSelect.text = string.Format("{0:n0}", this.numSoldier);
			if (_uiInput != null)
			{
				_uiInput.value = count.ToString();
			}
			this.InitMediData();
		}
	}
	/// <summary>
	/// Runs on every edit. Unparsable text is ignored, and values are clamped to 0..Sol_Cnt with
	/// the clamped value written back.
	/// </summary>
	private void OnInputText(UIInput _uiInput, UISlider _slider, int _index)
	{
		int count;
		if (int.TryParse(_uiInput.value, out count))
		{
			if (count > this.soldierList[_index].Sol_Cnt)
			{
				count = this.soldierList[_index].Sol_Cnt;
				_uiInput.value = count.ToString();
			}
			else if (count < 0)
			{
				count = 0;
				_uiInput.value = count.ToString();
			}
			if (!this.CheckMaxCureSoldier(_index, count, _slider))
			{
				return;
			}
			int diff = count - this.solNumList[_index];
			this.solNumList[_index] = count;
			this.numSoldier += diff;
			this.LbSolSelect.text = string.Format("{0:n0}", this.numSoldier);
			if (this.soldierList[_index].Sol_Cnt > 0)
			{
				// The slider is moved to match the typed count. The zero-count guard avoids
				// dividing by zero.
				_slider.value = (float)count / (float)this.soldierList[_index].Sol_Cnt;
			}
			else
			{
				_slider.value = 0f;
			}
			this.InitMediData();
		}
	}
	/// <summary>
	/// Runs on submit. A value over the entry limit resets the field to "0", and a value above the
	/// owned count is written back as the owned count.
	/// </summary>
	private void OnTextCommited(UIInput _uiInput, UISlider _slider, int _index)
	{
		int count;
		if (int.TryParse(_uiInput.value, out count))
		{
			if (!this.CheckMaxCureSoldier(_index, count, _slider))
			{
				_uiInput.value = "0";
				return;
			}
			if (count > this.soldierList[_index].Sol_Cnt)
			{
				_uiInput.value = this.soldierList[_index].Sol_Cnt.ToString();
			}
		}
	}
	/// <summary>
	/// Asks for confirmation with the gold cost. On OK, OnMsgOkUseGold checks resources and sends
	/// cure type 1.
	/// </summary>
	private void OnClickUseGold(UITextButton obj)
	{
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		TsLog.LogWarning("OnClickUseGold", new object[0]);
		if (this.numSoldier <= 0)
		{
			return;
		}
		MsgBox_Buy_Dlg msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG, string.Empty);
		if (msgBox != null)
		{
			string title = NrTSingleton<TableText>.Instance.GetTextByInterface("695");
			string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("626");
			msgBox.Set_TextMessage(title, msg, this.needGold);
			msgBox.Set_BtnOkEvent(new MsgBox_Buy_Dlg.FUNC_ACT(this.OnMsgOkUseGold), 0);
			msgBox.Show();
		}
	}
	/// <summary>
	/// Time cure is cure type 0. After an assist request, the assist call dialog gets the
	/// short-resource slots and SendCureData as its callback instead.
	/// </summary>
	private void OnClickUseTime(UITextButton obj)
	{
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		TsLog.LogError("OnClickUseTime", new object[0]);
		if (this.numSoldier <= 0)
		{
			return;
		}
		if (this.isAssistReq)
		{
			DLG_MsgBox_CureAssistCall assistCall = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_CureAssistCall>(G_ID.DLG_MSGBOX_CURE_ASSIST_CALL, string.Empty);
			if (assistCall != null)
			{
				assistCall.SetData(this.uiAssistLeakResource, new DLG_MsgBox_CureAssistCall.SEND_CUR_DATA(this.SendCureData), 2);
			}
			return;
		}
		bool enough = this.CheckEnoughResource(0);
		if (enough)
		{
			this.SendCureData(0);
		}
	}
	/// <summary>
	/// Opens the release dialog with the entry's kind, selected count, owned count and PosType.
	/// </summary>
	private void OnClickSolFire(UITextButton obj)
	{
		int index = (int)obj.data;
		TsLog.Log("OnClickSolImg " + index, new object[0]);
		DLG_MsgBox_SolFire solFire = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_SolFire>(G_ID.DLG_SOLFIRE, string.Empty);
		if (solFire != null)
		{
			solFire.SetData(this.soldierList[index].SOLKind, this.solNumList[index], this.soldierList[index].Sol_Cnt, this.soldierList[index].PosType);
			solFire.Show();
		}
	}
	private void OnMsgOkUseGold(object obj)
	{
		bool enough = this.CheckEnoughResource(1);
		if (enough)
		{
			this.SendCureData(1);
		}
	}
	/// <summary>
	/// The key is per character ID so each character keeps its own saved building cell. It is empty
	/// when there is no character info.
	/// </summary>
	public static string GetMediPlayerPrefID()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo != null)
		{
			return string.Format("MediCellPos_{0}", myCharInfo.m_CID);
		}
		return string.Empty;
	}
	public static int GetMediCellPos()
	{
		return PlayerPrefs.GetInt(DLG_Medicalcorps.GetMediPlayerPrefID(), 0);
	}
	public static void SetMediCellPos(int cellPos)
	{
		PlayerPrefs.SetInt(DLG_Medicalcorps.GetMediPlayerPrefID(), cellPos);
	}
	/// <summary>
	/// Saves the selected building's cell and reads it back to find the start building, so with no
	/// building set, the last saved cell is used.
	/// </summary>
	public void SendCureData(int cureType)
	{
		if (this.selBuilding != null)
		{
			DLG_Medicalcorps.SetMediCellPos(this.selBuilding.Cellpos);
		}

		var packet = new GS_MEDI_BUY_REQ();
		packet.cureType = cureType;
		// The packet has twelve slots, all cleared first. Entries with a positive count fill them
		// in list order, and any beyond twelve are not sent.
		for (int i = 0; i < 12; i++)
		{
			packet.unitKind[i] = 0;
			packet.unitNum[i] = 0;
		}
		int count = 0;
		int j = 0;
		while (j < this.soldierList.Count && count < 12)
		{
			if (this.solNumList[j] > 0)
			{
				packet.unitKind[count] = this.soldierList[j].SOLKind;
				packet.unitNum[count] = this.solNumList[j];
				count++;
			}
			j++;
		}
		// If no building is found at the saved cell, only an error is logged, and the packet is
		// still sent without a start building ID.
		Building curPosBuilding = Common_Building_Manager.Get_UserBuilding(DLG_Medicalcorps.GetMediCellPos());
		if (curPosBuilding == null)
		{
			TsLog.LogError("Building is null! : {0}", new object[]
			{
				DLG_Medicalcorps.GetMediCellPos()
			});
		}
		else
		{
			packet.i64StartBuildingID = curPosBuilding.BuildingID;
		}
		SendPacket.GetInstance().SendObject(ePACKET_ID.GAME_MEDI_BUY_REQ, packet);
		base.Close();
	}
	/// <summary>
	/// Returns true when no resource is short. Otherwise it opens the buy-resource box with the
	/// item unique and amount for each short resource (0 for the others), passes the cure task and
	/// the gold flag so the purchase can carry the request on, and returns false. selBuilding must
	/// be set before this path runs.
	/// </summary>
	private bool CheckEnoughResource(int useGold)
	{
		// Shortfalls are need minus owned, cast to int. A negative value means a surplus and is
		// clamped to 0 below.
		int lackRice = (int)(this.needRice - this.userRice);
		int lackWood = (int)(this.needWood - this.userWood);
		int lackCopper = (int)(this.needCopper - this.userCopper);
		int lackIron = (int)(this.needIron - this.userIron);
		if (lackRice <= 0 && lackWood <= 0 && lackCopper <= 0 && lackIron <= 0)
		{
			return true;
		}
		lackRice = ((lackRice >= 0) ? lackRice : 0);
		lackWood = ((lackWood >= 0) ? lackWood : 0);
		lackCopper = ((lackCopper >= 0) ? lackCopper : 0);
		lackIron = ((lackIron >= 0) ? lackIron : 0);
		MsgBox_BuyResource_Dlg msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG, string.Empty);
		if (msgBox != null)
		{
			msgBox.Set_BuyItem((lackRice > 0) ? 600001L : 0L, lackRice, (lackWood > 0) ? 600011L : 0L, lackWood, (lackCopper > 0) ? 600021L : 0L, lackCopper, (lackIron > 0) ? 600031L : 0L, lackIron);
			msgBox.Set_Tasking((int)ePACKET_ID.GAME_MEDI_BUY_REQ, this.selBuilding.Cellpos, this.selBuilding.Building_Unique, (byte)useGold, 0, 0, 0L, 0L, false);
			NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
		}
		return false;
	}
	/// <summary>
	/// Must be called before a cure that may hit a shortfall, since CheckEnoughResource reads this
	/// building.
	/// </summary>
	public void SetBuilding(Building building)
	{
		this.selBuilding = building;
	}
	/// <summary>
	/// Adds the level-based make count of every building with unique 2100 across all territory
	/// cells, plus the INITIAL_SUPPLY constant.
	/// </summary>
	public static int GetMediSupplyNum()
	{
		int supply = 0;
		int cellCount = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count();
		for (int i = 0; i < cellCount; i++)
		{
			Building building = Common_Building_Manager.Get_UserBuilding(i);
			if (building != null && building.Building_Unique == 2100)
			{
				supply += Territory_Total_Manager.Get_Instance().Get_MakeCount(building.Building_Unique, building.Level);
			}
		}
		supply += COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INITIAL_SUPPLY);
		return supply;
	}
	/// <summary>
	/// Base supply plus general supply, scaled by 1 plus a buff sum times 0.0001 and truncated. For
	/// example, 1000 with a buff of 1500 gives 1150.
	/// </summary>
	public static int GetMediSupplyTotalNum()
	{
		int total = 0;
		double rate = 0.0;
		total += DLG_Medicalcorps.GetMediSupplyNum();
		total += DLG_Medicalcorps.GetMediSupplyGeneralNum();
		rate += (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, 19000) * 0.0001;
		total = (int)((double)total + (double)total * rate);
		return total;
	}
	/// <summary>
	/// Threads the bonus through GetBuffValueMul once for each qualifying building's assigned
	/// general, so each building's effect builds on the previous result.
	/// </summary>
	public static double GetMediBuffBonus(double bonus)
	{
		int cellCount = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count();
		for (int i = 0; i < cellCount; i++)
		{
			Building building = Common_Building_Manager.Get_UserBuilding(i);
			if (building != null && building.Building_Unique == 2100)
			{
				bonus = NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(bonus, building.AssignGeneralID, 9600);
			}
		}
		return bonus;
	}
	/// <summary>
	/// Only qualifying buildings with an assigned general add that general's territory stat.
	/// </summary>
	public static int GetMediSupplyGeneralNum()
	{
		int supply = 0;
		int cellCount = Territory_Total_Manager.Get_Instance().Get_Territory_Cell_Count();
		for (int i = 0; i < cellCount; i++)
		{
			Building building = Common_Building_Manager.Get_UserBuilding(i);
			if (building != null && building.Building_Unique == 2100 && building.AssignGeneralID > 0L)
			{
				supply += Common_General.GetGeneralStatForTerritory(building.Cellpos, building.AssignGeneralID);
			}
		}
		return supply;
	}
	/// <summary>
	/// Counts entries that would have a nonzero selection after setting entry idx to value. Above
	/// MaxCureSoldier, it shows a notice and returns false. At the limit, the given slider is
	/// disabled when any other entry is unselected; below the limit, it is enabled.
	/// </summary>
	private bool CheckMaxCureSoldier(int idx, int value, UISlider _slider)
	{
		int selectedKinds = 0;
		int j = 0;
		while (j < this.soldierList.Count)
		{
			if (this.solNumList[j] > 0 || (idx == j && value > 0))
			{
				selectedKinds++;
			}
			j++;
		}
		if (selectedKinds > this.MaxCureSoldier)
		{
			string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("839");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textByNotify, new object[]
			{
				textByNotify,
				"num",
				this.MaxCureSoldier
			});
			DLG_Notify_Message_mobile.SetNotifyMsg(textByNotify);
			return false;
		}
		if (selectedKinds == this.MaxCureSoldier)
		{
			for (int k = 0; k < this.solNumList.Count; k++)
			{
				if (this.solNumList[k] == 0 && k != idx)
				{
					_slider.enabled = false;
				}
			}
		}
		else
		{
			for (int l = 0; l < this.solNumList.Count; l++)
			{
				_slider.enabled = true;
			}
		}
		return true;
	}
	/// <summary>
	/// Opens the item dialog for the resource stored in the button's data and hands it CheckItemUse
	/// as its check.
	/// </summary>
	private void OnClickBuyResource(UITextButton obj)
	{
		int itemUnique = (int)obj.data;
		DLG_CustomUserItem dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (dlg != null)
		{
			dlg.SetItemListResource(itemUnique);
			dlg.CheckItemUse = new DLG_CustomUserItem.CHECK_ITEM_USE(this.CheckItemUse);
		}
	}
	/// <summary>
	/// Returns true only when no item info exists for the kind.
	/// </summary>
	private bool CheckItemUse(long kind)
	{
		Item_Total_Info item_Total_Info = Item_Total_Manager.Get_Instance().Get_Value(kind);
		return item_Total_Info == null;
	}
	/// <summary>
	/// Does nothing while cure assist content is off. Otherwise it relabels all four assist
	/// buttons, marks an assist request for the next time cure, and shows the assist overlay.
	/// </summary>
	private void OnClickAssist(UITextButton obj)
	{
		if (!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CUREASSIST_ONOFF))
		{
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			this.BT_CallAssist[i].text = NrTSingleton<TableText>.Instance.GetTextByInterface("2788");
		}
		this.isAssistReq = true;
		base.SetShowLayer(7, true);
		Vector3 localPosition = Vector3.zero;
		localPosition = this.DT_AssistBG.transform.localPosition;
		// The three overlay parts are placed 2, 3 and 4 units below the list's z, so they keep a
		// fixed stacking order relative to it.
		localPosition.z = this.NlListBox.transform.localPosition.z - 2f;
		this.DT_AssistBG.transform.localPosition = localPosition;
		localPosition = this.DT_AssistTxtBG.transform.localPosition;
		localPosition.z = this.NlListBox.transform.localPosition.z - 3f;
		this.DT_AssistTxtBG.transform.localPosition = localPosition;
		localPosition = this.La_AssistExplain.transform.localPosition;
		localPosition.z = this.NlListBox.transform.localPosition.z - 4f;
		this.La_AssistExplain.transform.localPosition = localPosition;
	}
	/// <summary>
	/// Closes any item dialog opened from the resource buttons so it does not stay open after this
	/// dialog.
	/// </summary>
	private void CloseProcess(object obj)
	{
		DLG_CustomUserItem dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (dlg != null)
		{
			dlg.Close();
		}
	}
}
