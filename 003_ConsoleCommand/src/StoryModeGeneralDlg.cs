/*
 * Drives the dialog where the player picks up to MEMBER_NUM generals for one story-mode mission
 * and then sends the battle request. SM_SelectedGeneral holds the chosen general IDs packed from
 * slot 0, and selectedGeneralNum both counts them and marks the next free slot. Every path that
 * changes the selection re-renders the affected slot through SetStoryModeSelctedGeneralInfo:
 * picking, auto-filling, removing via a slot's cancel button, and receiving a list from the
 * sub-selection dialog. At init the dialog restores the picks saved in PlayerPrefs and then
 * auto-fills the free slots with the strongest generals. SetStoryModeInfo must be called to set
 * the mission before Start can send anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Protocol.Plugin.Define;
using PROTOCOL;
using UnityForms;

public class StoryModeGeneralDlg : Form
{
	/// <summary>
	/// PlayerPrefs key format with the slot index as its only argument, so each slot of the lineup
	/// is saved under its own key.
	/// </summary>
	public static readonly string SAVED_GENERAL_KEY = "sp2_storymode_g{0}";

	//GameObject
	private UILabel m_LB_title = null;
	private UILabel m_La_EnemyName = null;
	private UITexture m_DT_enemy = null;
	private UITextButton BT_SM_GeneralSelect = null;
	private UITextButton BT_SM_GeneralAutoSelect = null;
	private UITextButton BT_SM_Start = null;
	private UISprite m_spGrade5 = null;
	private UISprite m_spGrade6 = null;
	private UISprite DT_Awakening = null;
	private UILabel La_GWTitle1 = null;
	private UILabel La_GName_0 = null;
	private UILabel La_GName_1 = null;
	private UILabel La_GName_2 = null;
	private UILabel La_GName_3 = null;
	private UILabel La_GName_4 = null;

	//General
	private UITexture[] DT_SM_General = new UITexture[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
	/// <summary>
	/// Five star sprites per slot, stored at slot * 5 + star.
	/// </summary>
	private UISprite[] DT_SM_Grade = new UISprite[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM * 5];
	private UILabel[] LB_SM_GeneralName = new UILabel[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
	private UITextButton[] BT_SM_GeneralCancel = new UITextButton[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
	/// <summary>
	/// General ID per slot. A positive value means the slot is filled, and filled slots always sit
	/// before empty ones.
	/// </summary>
	private long[] SM_SelectedGeneral = new long[NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM];
	/// <summary>
	/// Number of filled slots, which is also the index StoryModeGeneralSelect writes to next.
	/// </summary>
	private short selectedGeneralNum = 0;

	//Boss Magic
	private UISprite DT_Item = null;
	private UILabel LB_Title = null;
	private UILabel LB_Name = null;
	private UILabel SLB_Info = null;

	//Story Data
	StoryModeManager.eDifficulty difficulty;
	/// <summary>
	/// Mission identity sent with the battle request. It is set only by SetStoryModeInfo after
	/// validation.
	/// </summary>
	int storymodeUnique = 0;
	short storymodeIndex = 0;

	/// <summary>
	/// Set once the battle request is sent, so repeated Start clicks do nothing.
	/// </summary>
	public bool isBusyOnClickStart = false;

	//--------------------------------------------------------------------------------
	public override void OnInitComponent()
	{
		UITextButton _Button_Close = this.dataBindContext.Get<UITextButton>("BT_Close");
		_Button_Close.Click = delegate (UITextButton obj)
		{
			Close();
		};

		m_LB_title = this.dataBindContext.Get<UILabel>("LB_title");
		m_La_EnemyName = this.dataBindContext.Get<UILabel>("La_EnemyName");
		m_DT_enemy = this.dataBindContext.Get<UITexture>("DT_enemy");
	
		La_GWTitle1 = dataBindContext.Get<UILabel>("La_GWTitle1");
		La_GWTitle1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("364");
	
		La_GName_0 = dataBindContext.Get<UILabel>("La_GName_0");
		La_GName_0.text = NrTSingleton<TableText>.Instance.GetTextByInterface("301");
	
		La_GName_1 = dataBindContext.Get<UILabel>("La_GName_1");
		La_GName_1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("301");
	
		La_GName_2 = dataBindContext.Get<UILabel>("La_GName_2");
		La_GName_2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("301");
	
		La_GName_3 = dataBindContext.Get<UILabel>("La_GName_3");
		La_GName_3.text = NrTSingleton<TableText>.Instance.GetTextByInterface("301");
	
		La_GName_4 = dataBindContext.Get<UILabel>("La_GName_4");
		La_GName_4.text = NrTSingleton<TableText>.Instance.GetTextByInterface("301");

		BT_SM_GeneralSelect = dataBindContext.Get<UITextButton>("BT_GWSelect");
		BT_SM_GeneralSelect.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("117");
		BT_SM_GeneralSelect.Click = OnClickStoryModeGeneralSelect;

		BT_SM_GeneralAutoSelect = dataBindContext.Get<UITextButton>("BT_AutoSelect");
		BT_SM_GeneralAutoSelect.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("125");
		BT_SM_GeneralAutoSelect.Click = OnClickStoryModeGeneralAutoSelect;
		
		BT_SM_Start = dataBindContext.Get<UITextButton>("BT_GWStart");
		BT_SM_Start.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("363");
		BT_SM_Start.Click = OnClickStoryModeStart;

		//Boss Magic
		DT_Item = dataBindContext.Get<UISprite>("DT_Item");
		LB_Title = dataBindContext.Get<UILabel>("La_Item_C");
		LB_Name = dataBindContext.Get<UILabel>("La_Item");
		SLB_Info = dataBindContext.Get<UILabel>("ScrollLabel_ItemInfo");

		//Select from saved generals
		SelectFormSavedGenerals();

		SetStoryModeGeneralInfos();
	}

	//--------------------------------------------------------------------------------
	public override void OnInitData()
	{
	}

	//--------------------------------------------------------------------------------
	public override void OnShow()
	{
		//Set Background
		SetBackGround();

		// Reports the opening to the event-condition system under this dialog's ID.
		NrTSingleton<EventConditionHandler>.Instance.FormOpen.OnTrigger(G_ID.STORYMODE_GENERAL_DLG);
	}

	//--------------------------------------------------------------------------------
	public override void OnHide()
	{
	}

	//--------------------------------------------------------------------------------
	public override void OnEnter()
	{
	}

	//--------------------------------------------------------------------------------
	public override void OnClose()
	{
	}

	//--------------------------------------------------------------------------------
	public override void OnRefresh()
	{
	}

	//--------------------------------------------------------------------------------
	void SetBackGround()
	{
		string ltexturePath = "Texture/Territory/";
		// A missing texture leaves the previous background in place and only logs a warning.
		Texture2D lmyTex = Teldetec.Memory.ResourceCache.LoadFromResources(ltexturePath + "territory_general_bg") as Texture2D;
		UITexture lTargetTexture = dataBindContext.Get<UITexture>("DT_MainBG");
		if (lmyTex != null)
		{
			lTargetTexture.mainTexture = lmyTex;
		} else {
			Debug.LogWarning(ltexturePath + "territory_general_bg.png load fail~~!!!");
		}

	}

	/// <summary>
	/// Ignores the call without changing any state when the unique is unknown or the index is not
	/// below the mission count. For example, with 3 missions, index 3 is rejected.
	/// </summary>
	public void SetStoryModeInfo(StoryModeManager.eDifficulty dificulty, int unique, short index)
	{
		if (!NrTSingleton<StoryModeManager>.Instance.IsValidUnique(unique))
		{
			return;
		}

		if (NrTSingleton<StoryModeManager>.Instance.GetMissionNum(unique) <= index)
		{
			return;
		}

		difficulty = dificulty;
		storymodeUnique = unique;
		storymodeIndex = index;

		SetStoryModeInfo();
		SetBossMagicData();
	}

	private void OnClickStoryModeGeneralSelect(UITextButton obj)
	{
		SubGeneral_Select_Dlg subGeneralDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		if (subGeneralDlg != null)
		{
			// The sub-dialog gets the current selection array so it can show which generals are
			// already chosen.
			subGeneralDlg.SetOpenMode(OpenMode.STORYMODE_SELECT_GENERAL, NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM);
			subGeneralDlg.SetStoryModeGeneralList(SM_SelectedGeneral);
			subGeneralDlg.SetGeneralSortList();
		}
	}

	private void OnClickStoryModeGeneralAutoSelect(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

		NrGeneral[] generals = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();

		// Only the free slots are filled. With 10 active generals and 2 of 5 slots taken, 3
		// generals are tried.
		int autoSelectCount = Mathf.Min(generals.Length, SM_SelectedGeneral.Length - selectedGeneralNum);
		bool hasAddedGeneral = false;

		if (autoSelectCount > 0)
		{
			// The comparator puts gen_2 first, so the sort is descending by STR+CMD+INT at each
			// general's current grade.
			Array.Sort(generals,
				delegate (NrGeneral gen_1, NrGeneral gen_2)
				{
					float str_a = gen_2.Get_STR(gen_2.GetGrade());
					float str_b = gen_1.Get_STR(gen_1.GetGrade());
					float cmd_a = gen_2.Get_CMD(gen_2.GetGrade());
					float cmd_b = gen_1.Get_CMD(gen_1.GetGrade());
					float int_a = gen_2.Get_INT(gen_2.GetGrade());
					float int_b = gen_1.Get_INT(gen_1.GetGrade());

					float sum_a = str_a + cmd_a + int_a;
					float sum_b = str_b + cmd_b + int_b;
					return sum_a.CompareTo(sum_b);
				}
			);

			for (int i = 0; i < autoSelectCount; i++)
			{
				long targetGeneralID = generals[i].GetGeneralID();
				// Errors are suppressed because auto-fill routinely hits generals that are already
				// selected.
				bool isSelected = StoryModeGeneralSelect(targetGeneralID, false);
				if (isSelected)
				{
					if (!hasAddedGeneral)
					{
						hasAddedGeneral = true;
					}
				}
				else if (generals.Length > autoSelectCount)
				{
					// A rejected general widens the window by one so the next-strongest is tried
					// instead. This only happens while untried generals remain. Example: 3 free
					// slots with the top general already picked means indices 0 to 3 are tried and
					// 3 are added.
					autoSelectCount++;
				}
			}
		}
	}

	private void OnClickStoryModeGeneral(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

		if (obj == null)
		{
			return;
		}

		// The button's data is the slot index for a filled slot, or -1 for an empty one, as set in
		// SetStoryModeSelctedGeneralInfo.
		Int16 i = Int16.Parse(obj.data.ToString());
		// Clicking an empty slot opens the picker instead. The range check below then returns, so
		// nothing is removed.
		if (i == (Int16)(-1))
		{
			SubGeneral_Select_Dlg subGeneralDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
			if (subGeneralDlg != null)
			{
				subGeneralDlg.SetOpenMode(OpenMode.STORYMODE_SELECT_GENERAL, NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM);
				subGeneralDlg.SetStoryModeGeneralList(SM_SelectedGeneral);
				subGeneralDlg.SetGeneralSortList();
			}
		}

		if (i < 0 || i >= SM_SelectedGeneral.Length)
		{
			return;
		}

		// Shifts the later picks left to keep the filled slots packed, then redraws every slot,
		// because all of them after the removed one have moved.
		RemoveGeneralAndPull(i);
		SetStoryModeGeneralInfos();
		selectedGeneralNum--;
	}

	public void OnClickStoryModeStart(UITextButton obj)
	{
		if (isBusyOnClickStart)
		{
			return;
		}

		// 장수선택 다이얼로그 열려 있을 경우 클릭 못하게
		if (null != NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GENERAL_DLG) && null == NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.TERRITORY_EXCHANGE_DLG))
			return;

		// At least one general must be chosen. Otherwise a notification is shown and nothing is
		// sent.
		if (selectedGeneralNum <= 0)
		{
			string message = NrTSingleton<TableText>.Instance.GetText("Notify", "736");
			Main_UI_SystemMessage.ADDMessage(message);

			return;
		}

		if (!NrTSingleton<StoryModeManager>.Instance.IsValidUnique(storymodeUnique))
		{
			Debug.LogError(string.Format("유효하지 않은 삼국 연의 정보: {0}", storymodeUnique));
			return;
		}

		GS_CHAR_STORYMODE_BATTLE_REQ pakcet = new GS_CHAR_STORYMODE_BATTLE_REQ();

		pakcet.difficulty = (short)difficulty;
		pakcet.unique = storymodeUnique;
		pakcet.index = storymodeIndex;
		// All MEMBER_NUM slots are copied, empty ones included, so the packet always carries a
		// full lineup with 0 or -1 in the unused slots.
		for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; i++)
		{
			pakcet.gid[i] = SM_SelectedGeneral[i];
		}
	
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_STORYMODE_BATTLE_REQ, pakcet);
		isBusyOnClickStart = true;

		// The lineup is saved only once a request has actually been sent.
		SaveSelectedGenerals();

		Debug.Log(" ** ** STORY_MODE ** ** : SendPacketToServer.");

		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.STORYMODE_GENERAL_DLG, "BT_GWStart", null);
	}

	/// <summary>
	/// Appends gid to the next free slot and draws it. It rejects non-positive IDs, a full lineup,
	/// a duplicate, or a general the character manager cannot find. errorNfy controls whether each
	/// rejection shows a notification.
	/// </summary>
	private bool StoryModeGeneralSelect(long gid, bool errorNfy = true)
	{
		if (gid <= 0 || selectedGeneralNum >= SM_SelectedGeneral.Length)
		{
			if (errorNfy)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("745"));
			}

			return false;
		}

		if (!IsSoleGeneralID(gid))
		{
			if (errorNfy)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("744"));
			}

			return false;
		}

		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(gid);
		if (general == null)
		{
			if (errorNfy)
			{
				Main_UI_SystemMessage.ADDMessage("보유하지 않은 장수입니다.");
			}

			return false;
		}

		SM_SelectedGeneral[selectedGeneralNum] = gid;
		// The post-increment draws the slot just written and then advances the count.
		SetStoryModeSelctedGeneralInfo(selectedGeneralNum++);

		return true;
	}

	/// <summary>
	/// Linear scan over all slots. Empty slots hold 0 or -1, so they never match the positive IDs
	/// passed in.
	/// </summary>
	private bool IsSoleGeneralID(long gid)
	{
		for (short i = 0; i < SM_SelectedGeneral.Length; i++)
		{
			if (SM_SelectedGeneral[i] == gid)
			{
				return false;
			}
		}

		return true;
	}

	private void SetStoryModeGeneralInfos()
	{
		for (short i = 0; i < SM_SelectedGeneral.Length; i++)
		{
			SetStoryModeSelctedGeneralInfo(i);
		}
	}

	/// <summary>
	/// Looks up the slot's controls by name on every call and shows or hides the portrait, stars,
	/// awakening icon, name and cancel button depending on whether the slot's ID resolves to a
	/// general.
	/// </summary>
	private void SetStoryModeSelctedGeneralInfo(short index)
	{
		if (index < 0 || index >= SM_SelectedGeneral.Length)
		{
			return;
		}

		int charKind	= 0;
		int grade		= 0;
		int level		= 0;
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(SM_SelectedGeneral[index]);
		if (general != null)
		{
			charKind = general.GetCharKind();
			grade = general.GetGrade();
			level = general.GetLevel();
		}

		//장수 초상화
		string targetName = string.Format("DT_General_{0}", index);
		DT_SM_General[index] = this.dataBindContext.Get<UITexture>(targetName);

		if (general != null && DT_SM_General[index] != null)
		{
			DT_SM_General[index].mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(charKind, eCHAR_IMG_TYPE.COMMON);
			DT_SM_General[index].gameObject.SetActive(true);
		}
		else if(general == null && DT_SM_General[index] != null)
		{
			DT_SM_General[index].gameObject.SetActive(false);
		}

		//등급
		for (int GradeNum = 0; GradeNum < 5; GradeNum++)
		{
			// For example, slot 2, star 3 maps to array index 13 and control "DT_Grade3_2".
			int targetIndex = index * 5 + GradeNum;
			targetName = string.Format("DT_Grade{0}_{1}", GradeNum, index);
			DT_SM_Grade[targetIndex] = this.dataBindContext.Get<UISprite>(targetName);

			// Star sprites 5 and 6 of the slot are looked up on every star iteration and are set
			// the same way each time.
			targetName = string.Format("DT_Grade{0}_{1}", 5, index);
			m_spGrade5 = this.dataBindContext.Get<UISprite>(targetName);

			targetName = string.Format("DT_Grade{0}_{1}", 6, index);
			m_spGrade6 = this.dataBindContext.Get<UISprite>(targetName);
		
		
			if (DT_SM_Grade[targetIndex] == null)
			{
				continue;
			}
		
			if (general == null) { 
				DT_SM_Grade[targetIndex].gameObject.SetActive(false);
			
				if (m_spGrade5 != null) { 
					m_spGrade5.gameObject.SetActive(false);
					m_spGrade6.gameObject.SetActive(false);
				}

				targetName = string.Format("DT_Awakening_{0}", index);
				DT_Awakening = this.dataBindContext.Get<UISprite>(targetName);
				DT_Awakening.gameObject.SetActive(false);
			}
			else
			{
				DT_SM_Grade[targetIndex].gameObject.SetActive(true);
				DT_SM_Grade[targetIndex].spriteName = Common_General.GetGeneralStarSpriteName(GradeNum, grade);
		
				if (m_spGrade5 != null) { 
					m_spGrade5.gameObject.SetActive(true);
					m_spGrade6.gameObject.SetActive(true);

					// These two extra sprites both use the star-0 sprite name for the grade.
					m_spGrade5.spriteName = Common_General.GetGeneralStarSpriteName(0, grade);
					m_spGrade6.spriteName = Common_General.GetGeneralStarSpriteName(0, grade);
				}

				// Awakening is shown when the grade's units digit is above 5, and the icon level
				// is that digit minus 5. For example, a digit of 7 gives "icon_awakening_lv2".
				if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
				{
					targetName = string.Format("DT_Awakening_{0}", index);
					DT_Awakening = this.dataBindContext.Get<UISprite>(targetName);
					DT_Awakening.gameObject.SetActive(true);
					DT_Awakening.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade())-5);
				}
				else
				{
					targetName = string.Format("DT_Awakening_{0}", index);
					DT_Awakening = this.dataBindContext.Get<UISprite>(targetName);
					DT_Awakening.gameObject.SetActive(false);
				}
			}
		}

		//장수명
		targetName = string.Format("La_GName_{0}", index);
		LB_SM_GeneralName[index] = this.dataBindContext.Get<UILabel>(targetName);
		
		if (general != null && LB_SM_GeneralName[index] != null)
		{
			string getName = string.Empty;
			// The interface text is a template whose GLV and GName parameters are filled with the
			// general's level and character name.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref getName, NrTSingleton<TableText>.Instance.GetText("Interface", "378")
																			, "GLV", level
																			, "GName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(charKind));

			LB_SM_GeneralName[index].text = getName;
		}
		else
		{
			LB_SM_GeneralName[index].text = string.Empty;
		}

		//장수삭제버튼
		targetName = string.Format("Button_GWB_{0}", index);
		BT_SM_GeneralCancel[index] = this.dataBindContext.Get<UITextButton>(targetName);
		
		if (BT_SM_GeneralCancel[index] != null)
		{
			if (general == null)
			{
				// -1 tells OnClickStoryModeGeneral to open the picker instead of removing
				// anything. All slots share the same handler.
				BT_SM_GeneralCancel[index].data = -1;
			}
			else
			{
				BT_SM_GeneralCancel[index].data = index;
			}

			BT_SM_GeneralCancel[index].Click = OnClickStoryModeGeneral;
		}
	}

	/// <summary>
	/// Shifts every entry after removeIndex one slot left and sets the last slot to -1. For
	/// example, [11,22,33,0,0] with removeIndex 1 becomes [11,33,0,0,-1]. The caller adjusts
	/// selectedGeneralNum.
	/// </summary>
	private void RemoveGeneralAndPull(short removeIndex)
	{
		for (short i = removeIndex; i < SM_SelectedGeneral.Length; i++)
		{
			if (i + 1 < SM_SelectedGeneral.Length)
			{
				SM_SelectedGeneral[i] = SM_SelectedGeneral[i + 1];
			}
			else
			{
				SM_SelectedGeneral[i] = -1;
			}
		}
	}

	/// <summary>
	/// Takes over the given array itself, not a copy. selectedGeneralNum becomes the number of
	/// positive IDs in it, and every slot is redrawn.
	/// </summary>
	public void SetSelectedGeneralList(long[] selectedGeneral)
	{
		selectedGeneralNum = 0;
		SM_SelectedGeneral = selectedGeneral;
		
		for (int i = 0; i < SM_SelectedGeneral.Length; i++)
		{
			if (SM_SelectedGeneral[i] > 0)
			{
				selectedGeneralNum++;
			}
		}

		SetStoryModeGeneralInfos();
	}

	void SetStoryModeInfo()
	{
		m_LB_title.text		= NrTSingleton<StoryModeManager>.Instance.GetStoryTitle(storymodeUnique);
		
		// The enemy shown is the general kind tied to the current mission index.
		int charKind		= (int)NrTSingleton<StoryModeManager>.Instance.GetGeneralKind(storymodeUnique, storymodeIndex);
		m_La_EnemyName.text	= NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(charKind);

		NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(this.container.formId, this.container.createId, ref m_DT_enemy, charKind, eCHAR_IMG_TYPE.FACE, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, new SpineObjectImporter.SpineOption(), string.Empty);
	}

	void SetBossMagicData()
	{
		string icon			= null;
		string title		= string.Empty;
		string name			= string.Empty;
		string info			= string.Empty;

		// The boss magic is read for the dialog's difficulty, unique and index. When either table
		// lookup finds nothing, the method returns and the previous magic display stays.
		StoryModeDifficultyDetailTable detailTable = NrTSingleton<StoryModeManager>.Instance.GetStroyModeDetailTable(difficulty, storymodeUnique, storymodeIndex);
		if (detailTable == null)
		{
			return;
		}

		int magicID = detailTable.bossMagicKind;

		List<MagicKindInfoTable> magics = NrTSingleton<MagicKindInfoManager>.Instance.GetMagicKindInfoTalbes(magicID);
		if ((magics == null) || (magics.Count <= 0))
		{
			return;
		}


		// The icon and name come from the first magic entry only, while the explanation joins the
		// text of all entries.
		MagicKindInfoTable firstMagic = magics.First();
		icon = NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconSpriteName(firstMagic.iconPath, firstMagic.iconIndex);
		title = NrTSingleton<TableText>.Instance.GetTextByInterface("740");
		name = NrTSingleton<TableText>.Instance.GetTextByMagic(firstMagic.langIndexName);
		info = GetMagicExplain(magics, detailTable);

		SetBossMagicData(icon, title, name, info);
	}

	private void SetBossMagicData(string icon, string title, string name, string info)
	{
		if (DT_Item != null)
		{
			DT_Item.spriteName	= icon;
			// The atlas is looked up from the sprite name, so the icon shows correctly even when
			// it lives in a different atlas.
			DT_Item.atlas		= MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(icon);
		}

		if (LB_Title != null)
		{
			LB_Title.text = title;
		}

		if (LB_Name != null)
		{
			LB_Name.text = name;
		}

		if (SLB_Info != null)
		{
			SLB_Info.text = info;
		}
	}

	private string GetMagicExplain(List<MagicKindInfoTable> magics, StoryModeDifficultyDetailTable detailTable)
	{
		if ((magics == null) || (magics.Count <= 0) || (detailTable == null))
		{
			return null;
		}

		string result = string.Empty;
		eCHAR_WEAPON_TYPE weapon	= NrTSingleton<NrCharKindInfoManager>.Instance.Get_Weapon((int)detailTable.bossKind);
		int STR						= detailTable.bossSTR;
		int INT						= detailTable.bossINT;
		// The bonus depends on the boss's weapon type and its STR and INT from the difficulty
		// table.
		int magicStatusBonus		= NrTSingleton<StoryModeManager>.Instance.GetMagicStatusBonus(weapon, STR, INT);

		foreach (MagicKindInfoTable table in magics)
		{
			// The per-entry bonus is truncated toward zero. Example: a bonus of 200 with a
			// statusRate of 0.15 gives 30, and with value 100 the text shows Param1 130, Param2
			// 100 and Param3 30.
			int plusVal = (int)((float)magicStatusBonus * table.statusRate);
			string desc = NrTSingleton<TableText>.Instance.GetText((int)table.langType, table.langIndexExplain);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref desc, desc
																			, "Param1", (table.value + plusVal)
																			, "Param2", table.value
																			, "Param3", plusVal );

			string blank = string.Empty;
			// Entries are joined with a single space, with no leading space before the first one.
			if (!string.IsNullOrEmpty(result))
			{
				blank = " ";
			}

			result = string.Format("{0}{1}{2}", result, blank, desc);
		}

		return result;
	}

	/// <summary>
	/// Returns the live array, so a change made by the caller alters this dialog's selection.
	/// </summary>
	public long[] GetSelectedGeneralUniqueList()
	{
		return SM_SelectedGeneral;
	}

	/// <summary>
	/// Lets callers check whether this dialog currently shows the given mission.
	/// </summary>
	public bool IsEqualMission(int unique, short index)
	{
		return (storymodeUnique == unique && storymodeIndex == index);
	}

	private void SelectFormSavedGenerals()
	{
		for (int storyModeGeneralIndex = 0; storyModeGeneralIndex < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; storyModeGeneralIndex++)
		{
			string key = string.Format(StoryModeGeneralDlg.SAVED_GENERAL_KEY, storyModeGeneralIndex);
			// Saved IDs are stored as floats, so they are read back with GetFloat and cast. The -1
			// default marks a key that was never saved.
			long savedGeneralID = (long)PlayerPrefs.GetFloat(key, -1.0f);

			// A saved ID that is no longer an active general is skipped.
			if (!NrTSingleton<NrCharacterManager>.Instance.IsActiveGeneral(savedGeneralID))
			{
				continue;
			}

			StoryModeGeneralSelect(savedGeneralID, false);
		}

		// Auto-fill runs after the restore, so it fills only the slots the saved picks left free.
		// It is called with null, and that parameter is unused.
		OnClickStoryModeGeneralAutoSelect(null);
	}

	private void SaveSelectedGenerals()
	{
		for (int i = 0; i < NrTSingleton<StoryModeManager>.Instance.MEMBER_NUM; i++)
		{
			long generalID = SM_SelectedGeneral[i];
			// Empty slots are skipped, so their keys keep whatever value was stored before.
			if (generalID <= 0)
			{
				continue;
			}

			string key = string.Format(StoryModeGeneralDlg.SAVED_GENERAL_KEY, i);
			PlayerPrefs.SetFloat(key, generalID);
		}
	}

}
