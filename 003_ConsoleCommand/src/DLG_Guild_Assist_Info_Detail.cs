/*
 * Shows one assist entry as a list of contributor rows, plus an optional add-button row that opens
 * the give dialog. Callers set the id with SetData, then call InitAssistNlb, AddAssistNlb once per
 * history entry, AddButtonNlb, and finally SetAssistNlb. Every row comes from MakeNlbItem, which
 * picks one of two layers depending on whether history data is passed. The resource array filled
 * in SetComponent maps each resource slot to the item whose texture is shown for it.
 */
using UnityEngine;
using Protocol.Plugin.Define;
using System.Collections.Generic;
using System.Text;
using Protocol;

public class DLG_Guild_Assist_Info_Detail : UnityForms.EzForm
{
	private UnityForms.Button _BT_Close = null;
	private UnityForms.NewListBox _NLB_AssistInfo = null;

	/// <summary>
	/// Set by SetData. It is read by AddButtonNlb's manager lookup and stored on the add button for
	/// OnClickAssist.
	/// </summary>
	long _i64InfoID = 0;

	string DT_UserIMG = "DT_UserIMG";
	string La_UserName = "La_UserName";
	string Button_Add = "Button_Add";

	/// <summary>
	/// Receives only rows added through AddAssistNlb, never the button row, so its indexes match
	/// the history rows of the list.
	/// </summary>
	List<NEWGUILD_ASSIST_HISTORY> _assistHistoryList = new List<NEWGUILD_ASSIST_HISTORY>();

	StringBuilder _sbTemp = new StringBuilder();

	/// <summary>
	/// Indexed with the same slot i as data.i32AssistResource in MakeNlbItem, so it needs four
	/// entries set before any row is built.
	/// </summary>
	int[] _i32AssistResource = new int[4];

	#region MonoBehaviour Methods

	/// Use For Initialize before Start()
	public override void InitializeComponent()
	{
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Mobile, this, "Guild/dlg_guild_Assist_info_detail_mobile", G_ID.GUILD_ASSIST_INFO_DETAIL_DLG, false);

		SetScreenCenter();
	}

	/// Use For Initialize after Awake()
	public override void SetComponent()
	{
		_BT_Close = GetControl("BT_Close") as UnityForms.Button;
		_BT_Close.Click = new EZValueChangedDelegate(OnClickClose);

		_NLB_AssistInfo = GetControl("NLB_AssistInfo") as UnityForms.NewListBox;

		_i32AssistResource[0] = 600001;
		_i32AssistResource[1] = 600011;
		_i32AssistResource[2] = 600021;
		_i32AssistResource[3] = 600031;
	}

	#endregion

	private void OnClickClose(IUIObject obj)
	{
		Close();
	}

	public void SetData(long i64InfoID)
	{
		_i64InfoID = i64InfoID;
	}

	public void InitAssistNlb()
	{
		// Both lists are cleared together so rows and history stay in step.
		_NLB_AssistInfo.Clear();

		_assistHistoryList.Clear();
	}

	public void AddAssistNlb(NEWGUILD_ASSIST_HISTORY data)
	{
		UnityForms.NewListItem item = MakeNlbItem(data, _NLB_AssistInfo.Count);

		if (item != null)
		{
			_NLB_AssistInfo.Add(item);

			_assistHistoryList.Add(data);
		}
	}

	/// <summary>
	/// 버튼을 마지막 index에 끼우는 함수
	/// </summary>
	public void AddButtonNlb()
	{
		NEWGUILD_ASSIST_INFO myInfo = NrTSingleton<NewGuildAssistManager>.Instance.GetMyInfo(_i64InfoID);

		// 내 정보가 있을경우 버튼 넣어주지 않음.
		if (myInfo != null)
		{
			return;
		}

		// Null data makes MakeNlbItem build the button layout; the row lands last only if called
		// after all AddAssistNlb calls.
		UnityForms.NewListItem item = MakeNlbItem(null, _NLB_AssistInfo.Count);

		if (item != null)
		{
			_NLB_AssistInfo.Add(item);
		}
	}

	public void SetAssistNlb()
	{
		// Called once after all rows are added so layout runs a single time.
		_NLB_AssistInfo.RepositionItems();
	}

	private UnityForms.NewListItem MakeNlbItem(NEWGUILD_ASSIST_HISTORY data, int idx)
	{
		UnityForms.NewListItem newItem = new UnityForms.NewListItem(_NLB_AssistInfo);

		// Layer 0 holds the contributor view and layer 1 the add button; each row shows exactly
		// one.
		if (data == null)
		{
			_NLB_AssistInfo.SetVisibleLayer(ref newItem, 0, false);
			_NLB_AssistInfo.SetVisibleLayer(ref newItem, 1, true);

			// The id stored here is what OnClickAssist reads back from the button's Data.
			newItem.SetListItemData(Button_Add, _i64InfoID, new EZValueChangedDelegate(OnClickAssist));
		}
		else
		{
			_NLB_AssistInfo.SetVisibleLayer(ref newItem, 0, true);
			_NLB_AssistInfo.SetVisibleLayer(ref newItem, 1, false);

			newItem.SetListItemData(La_UserName, TKString.NEWString(data.CharName));
			newItem.SetListItemData(DT_UserIMG, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(data.i32GoonzuPortrait, eCHAR_IMG_TYPE.BIG));

			// 자원표시
			UIBaseInfoLoder ibil = null;

			for (int i = 0; i < 4; ++i)
			{
				if (0 < data.i32AssistResource[i])
				{
					// Resetting Length reuses the builder; for i = 2 the names are DT_Resource2,
					// DT_ResourceBG2 and La_Resource2.
					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("DT_Resource{0}", i);
					newItem.SetListItemData(_sbTemp.ToString(), true);

					ibil = Item_Total_Manager.Get_Instance().Get_Item_Texture(_i32AssistResource[i]);
					newItem.SetListItemData(_sbTemp.ToString(), ibil);

					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("DT_ResourceBG{0}", i);
					newItem.SetListItemData(_sbTemp.ToString(), true);

					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("La_Resource{0}", i);
					newItem.SetListItemData(_sbTemp.ToString(), true);
					newItem.SetListItemData(_sbTemp.ToString(), Plugin_Common.Decimal_Number_Format(data.i32AssistResource[i]));
				}
				else
				{
					// A zero or negative amount hides all three controls of that slot.
					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("DT_Resource{0}", i);
					newItem.SetListItemData(_sbTemp.ToString(), false);

					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("DT_ResourceBG{0}", i);
					newItem.SetListItemData(_sbTemp.ToString(), false);

					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("La_Resource{0}", i);
					newItem.SetListItemData(_sbTemp.ToString(), false);
				}
			}
		}

		return newItem;
	}

	private void OnClickAssist(IUIObject obj)
	{
		// The cast expects the long stored at button creation; any other boxed type throws
		// InvalidCastException.
		long exceptGoonzuID = (long)((IEZDragDrop)obj).Data;

		NEWGUILD_ASSIST_INFO findInfo = NrTSingleton<NewGuildAssistManager>.Instance.GetOtherInfo(exceptGoonzuID);

		// With no matching info the give dialog is not opened.
		if (findInfo == null)
		{
			return;
		}

		DLG_Guild_Assist_Give dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Assist_Give>(G_ID.DLG_GUILD_ASSIST_GIVE, string.Empty);

		if (dlg != null)
		{
			dlg.SetData(findInfo);
		}
	}
}
