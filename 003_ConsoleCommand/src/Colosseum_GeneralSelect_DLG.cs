/*
 * Lets the player pick five generals for the colosseum and send the pick to the server.
 * m_SelectGeneralList holds the five chosen general IDs, and an ID of 0 marks an empty slot.
 * Showing, auto-select, tapping a slot and removing a general all edit that array and then call
 * Update_General_UI. That method redraws the five cGeneralInfo slot widgets and the summed combat
 * power. OnInitComponent must run first, because it builds the slot widgets and binds the buttons
 * the handlers use, and confirming is refused until all five slots hold an ID above 0.
 */
using Protocol;
using Protocol.Plugin.Define;
using System;
using UnityEngine;

public class Colosseum_GeneralSelect_DLG : Form
{
	/// <summary>
	/// Widgets and cached stats for one of the five slots; each control is found by name with the
	/// slot index as its suffix.
	/// </summary>
	public class cGeneralInfo
	{
		public long GeneralID;

		public int GeneralKind;

		public int GeneralGrade;

		public int GeneralLevel;

		public UILabel La_GeneralName;

		public UITexture DT_GeneralPot;

		public UITextButton Button_General;

		/// <summary>
		/// One sprite per star position; each gets its sprite name from the grade and its own
		/// position.
		/// </summary>
		public UISprite[] DT_GeneralStar = new UISprite[5];

		public cGeneralInfo(Colosseum_GeneralSelect_DLG a_dlg, int index)
		{
			string controlName = string.Empty;
			controlName = string.Format("La_GName_{0}", index);
			this.La_GeneralName = a_dlg.GetControl<UILabel>(controlName);
			controlName = string.Format("DT_General_{0}", index);
			this.DT_GeneralPot = a_dlg.GetControl<UITexture>(controlName);
			for (int i = 0; i < 5; i++)
			{
				controlName = string.Format("DT_Grade{0}_{1}", i, index);
				this.DT_GeneralStar[i] = a_dlg.GetControl<UISprite>(controlName);
			}
			controlName = string.Format("Button_GWB_{0}", index);
			this.Button_General = a_dlg.GetControl<UITextButton>(controlName);
			// The slot index is kept on the button so OnClick_General can map a tap back to its
			// entry in m_SelectGeneralList.
			this.Button_General.data = index;
		}

		/// <summary>
		/// Fills the slot from the live general with this ID and reads kind, grade and level from
		/// it. When the character manager returns no general, the slot is zeroed and hidden
		/// instead.
		/// </summary>
		public void SetGeneralInfo(long a_lGeneralID)
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lGeneralID);
			if (general == null)
			{
				this.InitInfo();
				this.SetVisibleInfo(false);
				return;
			}
			this.SetVisibleInfo(true);
			this.GeneralID = a_lGeneralID;
			this.GeneralKind = general.GetCharKind();
			this.GeneralGrade = general.GetGrade();
			this.GeneralLevel = general.GetLevel();
			this.DT_GeneralPot.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(this.GeneralKind, eCHAR_IMG_TYPE.eCHAR_875_1102_EX);
			for (int i = 0; i < 5; i++)
			{
				this.DT_GeneralStar[i].spriteName = Common_General.GetGeneralStarKey(i, this.GeneralGrade);
			}
			string nameText = string.Empty;
			string nameFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "378");
			string charName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(this.GeneralKind);
			// The table's format text gets its GLV parameter replaced with the level and its GName
			// parameter with the character name.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref nameText, new object[]
			{
				nameFormat,
				"GLV",
				this.GeneralLevel,
				"GName",
				charName
			});
			this.La_GeneralName.text = nameText;
		}

		/// <summary>
		/// Fills the slot from server detail data instead of a live general. Null data or a kind of
		/// 0 or below counts as an empty slot, and the drawing is done by the three setters below.
		/// </summary>
		public void SetGeneralInfo(COLOSSEUM_GENERAL_DETAIL_INFO a_DetailInfo)
		{
			if (a_DetailInfo == null || a_DetailInfo.i32GeneralKind <= 0)
			{
				this.InitInfo();
				this.SetVisibleInfo(false);
			}
			else
			{
				this.SetVisibleInfo(true);
				this.GeneralKind = a_DetailInfo.i32GeneralKind;
				this.GeneralGrade = a_DetailInfo.i32GeneralGrade;
				this.GeneralLevel = a_DetailInfo.i32GeneralLevel;
				this.SetGeneralPot(this.GeneralKind);
				this.SetGeneralGrade(this.GeneralGrade);
				this.SetGeneralLevel(this.GeneralKind, this.GeneralLevel);
			}
		}

		public void SetGeneralPot(int GeneralKind)
		{
			this.DT_GeneralPot.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(GeneralKind, eCHAR_IMG_TYPE.eCHAR_875_1102_EX);
		}

		public void SetGeneralGrade(int GeneralGrade)
		{
			for (int i = 0; i < 5; i++)
			{
				this.DT_GeneralStar[i].spriteName = Common_General.GetGeneralStarKey(i, GeneralGrade);
			}
		}

		public void SetGeneralLevel(int GeneralKind, int GeneralLevel)
		{
			string nameText = string.Empty;
			string nameFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "378");
			string charName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GeneralKind);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref nameText, new object[]
			{
				nameFormat,
				"GLV",
				GeneralLevel,
				"GName",
				charName
			});
			this.La_GeneralName.text = nameText;
		}

		/// <summary>
		/// Zeroes only the cached values; the widgets keep their old content, so callers pair this
		/// with SetVisibleInfo(false).
		/// </summary>
		public void InitInfo()
		{
			this.GeneralID = 0L;
			this.GeneralKind = 0;
			this.GeneralGrade = 0;
			this.GeneralLevel = 0;
		}

		public int GetGeneralKind()
		{
			return this.GeneralKind;
		}

		public long GetGeneralID()
		{
			return this.GeneralID;
		}

		/// <summary>
		/// Shows or hides the name, portrait and stars; the slot button stays active, so an empty
		/// slot can still be tapped.
		/// </summary>
		public void SetVisibleInfo(bool a_bIsShow)
		{
			this.La_GeneralName.gameObject.SetActive(a_bIsShow);
			this.DT_GeneralPot.gameObject.SetActive(a_bIsShow);
			for (int i = 0; i < 5; i++)
			{
				this.DT_GeneralStar[i].gameObject.SetActive(a_bIsShow);
			}
		}
	}

	private UILabel m_La_BpSum;

	private UITextButton m_BT_Close;

	private UITextButton m_BT_GeneralSelect;

	private UITextButton m_BT_AutoSelect;

	private UITextButton m_BT_SelectOK;

	/// <summary>
	/// Slot widgets, index-aligned with m_SelectGeneralList.
	/// </summary>
	private Colosseum_GeneralSelect_DLG.cGeneralInfo[] m_GeneralInfo_UI = new Colosseum_GeneralSelect_DLG.cGeneralInfo[5];

	/// <summary>
	/// Chosen general ID per slot; 0 or less means empty, and IsSelectGeneralAll treats such a slot
	/// as unfilled.
	/// </summary>
	private long[] m_SelectGeneralList = new long[5];

	public Colosseum_GeneralSelect_DLG()
	{
	}

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_La_BpSum = base.GetControl<UILabel>("La_BpSum");
		this.m_BT_GeneralSelect = base.GetControl<UITextButton>("BT_GWSelect");
		this.m_BT_AutoSelect = base.GetControl<UITextButton>("BT_AutoSelect");
		this.m_BT_SelectOK = base.GetControl<UITextButton>("BT_SelectOK");
		for (int i = 0; i < 5; i++)
		{
			this.m_GeneralInfo_UI[i] = new Colosseum_GeneralSelect_DLG.cGeneralInfo(this, i);
		}
		// Binding needs the slot widgets built by the loop above, because it sets the Click of
		// their buttons.
		this.Bind_Event();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		this.InitShow();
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

	private void Bind_Event()
	{
		this.m_BT_Close.Click = new Action<UITextButton>(this.OnClick_Close);
		this.m_BT_GeneralSelect.Click = new Action<UITextButton>(this.OnClick_GeneralSelect);
		this.m_BT_AutoSelect.Click = new Action<UITextButton>(this.OnClick_AutoSelect);
		this.m_BT_SelectOK.Click = new Action<UITextButton>(this.OnClick_SelectOK);
		for (int i = 0; i < 5; i++)
		{
			this.m_GeneralInfo_UI[i].Button_General.Click = new Action<UITextButton>(this.OnClick_General);
		}
	}

	/// <summary>
	/// Rebuilds the selection from the colosseum manager's saved slots. A slot keeps its saved ID
	/// only if the saved info exists, the general is still found and GetActive() returns 1;
	/// otherwise it stays 0. Slots are not packed, so a gap can remain between filled slots.
	/// </summary>
	private void InitShow()
	{
		this.ClearGeneralArray();
		for (int i = 0; i < 5; i++)
		{
			COLOSSEUM_GENERAL_DETAIL_INFO generalInfo = NrTSingleton<ColosseumManager>.Instance.GetGeneralInfo(i);
			if (generalInfo != null)
			{
				NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalInfo.i64GeneralID);
				if (general != null)
				{
					if (general.GetActive() == 1)
					{
						this.m_SelectGeneralList[i] = generalInfo.i64GeneralID;
					}
				}
			}
		}
		this.Update_General_UI();
	}

	private void OnClick_Close(UITextButton obj)
	{
		TsLog.LogError("OnClick_Close", new object[0]);
		base.Close();
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	private void OnClick_GeneralSelect(UITextButton obj)
	{
		TsLog.LogError("OnClick_GeneralSelect", new object[0]);
		this.OpenGeneralSelectList();
	}

	private void OnClick_AutoSelect(UITextButton obj)
	{
		TsLog.LogError("OnClick_AutoSelect", new object[0]);
		NrGeneral[] activeGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
		// With fewer than five active generals, the current selection is left unchanged.
		if (activeGeneralList.Length < 5)
		{
			return;
		}
		// Sorts in descending order of STR plus CMD plus INT, each taken at the general's own
		// grade. With totals of 30 for gen_1 and 50 for gen_2, 50.CompareTo(30) is positive, so
		// gen_2 goes first.
		Array.Sort<NrGeneral>(activeGeneralList, delegate(NrGeneral gen_1, NrGeneral gen_2)
		{
			float gen2Str = gen_2.Get_STR(gen_2.GetGrade(), 0);
			float gen1Str = gen_1.Get_STR(gen_1.GetGrade(), 0);
			float gen2Cmd = gen_2.Get_CMD(gen_2.GetGrade(), 0);
			float gen1Cmd = gen_1.Get_CMD(gen_1.GetGrade(), 0);
			float gen2Int = gen_2.Get_INT(gen_2.GetGrade(), 0);
			float gen1Int = gen_1.Get_INT(gen_1.GetGrade(), 0);
			float gen2Total = gen2Str + gen2Cmd + gen2Int;
			float gen1Total = gen1Str + gen1Cmd + gen1Int;
			return gen2Total.CompareTo(gen1Total);
		});
		this.ClearGeneralArray();
		// The five strongest fill the slots in order, with the strongest in slot 0.
		for (int i = 0; i < 5; i++)
		{
			this.m_SelectGeneralList[i] = activeGeneralList[i].GetGeneralID();
		}
		this.Update_General_UI();
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.COLOSSEUM_GENERAL_SELECT_DLG, "BT_AutoSelect", null);
	}

	private void OnClick_SelectOK(UITextButton obj)
	{
		TsLog.LogError("OnClick_SelectOK", new object[0]);
		// Every slot must hold an ID above 0 before the request is sent.
		if (!this.IsSelectGeneralAll())
		{
			string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("126");
			Main_UI_SystemMessage.ADDMessage(textByNotify, SYSTEM_MESSAGE_TYPE.NORMAL_MSG);
			return;
		}
		// The same key 9 is checked here and set below, so a second tap is refused with a message
		// until the time check passes again.
		if (!NrTSingleton<ButtonClickManager>.Instance.Is_ButtonTimeCheck(9))
		{
			string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("344");
			Main_UI_SystemMessage.ADDMessage(textByNotify, SYSTEM_MESSAGE_TYPE.NORMAL_MSG);
			return;
		}
		NrTSingleton<ButtonClickManager>.Instance.Set_ButtonTimeCheck(9, 5L);
		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_GENERAL_SET_REQ(this.m_SelectGeneralList);
		base.Close();
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.COLOSSEUM_GENERAL_SELECT_DLG, "BT_SelectOK", null);
	}

	private void OnClick_General(UITextButton obj)
	{
		TsLog.LogError("OnClick_General", new object[0]);
		// The button data was set to the slot index in the cGeneralInfo constructor.
		int slotIdx = (int)obj.data;
		// Tapping a filled slot removes its general and shifts the later ones down; tapping an
		// empty slot opens the picker instead.
		if (this.m_SelectGeneralList[slotIdx] > 0L)
		{
			this.RemoveGeneralArray(slotIdx);
			this.Update_General_UI();
		}
		else
		{
			this.OpenGeneralSelectList();
		}
	}

	/// <summary>
	/// Replaces the selection array with the given one instead of copying into it. Every loop here
	/// reads indexes 0 to 4, so the array needs five entries. Update_General_UI is not called, so
	/// the caller must redraw.
	/// </summary>
	public void SetGeneralArray(long[] Arr_General)
	{
		this.m_SelectGeneralList = Arr_General;
	}

	public void Update_General_UI()
	{
		// The combat power of each general found is truncated to int and added up, and empty slots
		// add nothing. "n0" formats with group separators, e.g. 12345 becomes 12,345 in an English
		// culture.
		int totalPower = 0;
		for (int i = 0; i < 5; i++)
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.m_SelectGeneralList[i]);
			if (general != null)
			{
				totalPower += (int)general.CalcCombatPower(null, null, (Plugin_Item.E_ITEM_EQUIP)(-1));
			}
			this.m_GeneralInfo_UI[i].SetGeneralInfo(this.m_SelectGeneralList[i]);
		}
		this.m_La_BpSum.text = totalPower.ToString("n0");
	}

	private bool IsSelectGeneralAll()
	{
		for (int i = 0; i < 5; i++)
		{
			if (this.m_SelectGeneralList[i] <= 0L)
			{
				return false;
			}
		}
		return true;
	}

	private void ClearGeneralArray()
	{
		for (int i = 0; i < 5; i++)
		{
			this.m_SelectGeneralList[i] = 0L;
		}
	}

	/// <summary>
	/// Shifts each later slot one place down and clears the last one, so filled slots stay packed.
	/// For example, [A,B,C,D,E] with index 1 becomes [A,C,D,E,0].
	/// </summary>
	private void RemoveGeneralArray(int index)
	{
		for (int i = index; i < 5; i++)
		{
			if (i + 1 < 5)
			{
				this.m_SelectGeneralList[i] = this.m_SelectGeneralList[i + 1];
			}
			else
			{
				this.m_SelectGeneralList[i] = 0L;
			}
		}
	}

	/// <summary>
	/// Opens the general picker and hands it the current selection array and a slot count of 5. If
	/// the UI manager returns null, nothing else happens.
	/// </summary>
	private void OpenGeneralSelectList()
	{
		SubGeneral_Select_Dlg subGeneral_Select_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		if (subGeneral_Select_Dlg != null)
		{
			subGeneral_Select_Dlg.SetOpenMode(OpenMode.COLOSSEUM_CHAGNE_GENERAL, 5);
			subGeneral_Select_Dlg.SetStoryModeGeneralList(this.m_SelectGeneralList);
			subGeneral_Select_Dlg.SetGeneralSortList();
		}
	}
}
