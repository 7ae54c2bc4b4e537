/*
 * Shows one general's evolution skill slots and retained soul count, and sends the Exchange, Reset
 * and per-slot Learn buttons on to other dialogs or to a server request. Init must run first: it
 * loads the text templates and caches GeneralId, char kind and grade, which InitEvolutionSkillList
 * then uses to build one LevelComponent per table skill id. That list is shared by index with the
 * Learn buttons, the Reset check and the Renewal methods. In the reset flow, OnClickReset opens an
 * item picker whose CheckItemUse callback sends the init request, and RenewalReset zeroes every
 * slot's level and closes that picker.
 */
using Shared;
using UnityEngine;
using SessionPlugin;
using UI.GuildStore;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using System.Collections.Generic;

public class General_Evolution_Skill_Dlg : Form
{
	/// <summary>
	/// Its sprite is set in Init from the country of the general's char kind.
	/// </summary>
	private UISprite DT_MoohonIcon;

	private UILabel RetainedSoulLabel;

	/// <summary>
	/// Set in Init. It goes into the init request packet and is passed to the exchange and learn
	/// dialogs.
	/// </summary>
	private long GeneralId;

	/// <summary>
	/// Written only by RefreshRetainedSoulCount. OnClickExchange uses it to decide whether exchange
	/// is allowed, and it is passed on to the learn dialog.
	/// </summary>
	private int RetainedSoulCount;

	/// <summary>
	/// Cached in Init and read by InitEvolutionSkillList for the table lookup, so Init has to run
	/// before the list is built.
	/// </summary>
	private int GeneralCharKind;

	private int GeneralGrade;

	/// <summary>
	/// Holds one entry per table skill id, in slot order, including empty slots, so a button's data
	/// index always matches a list index.
	/// </summary>
	private List<LevelComponent> EvolutionSkillLevelComponents = new List<LevelComponent>();

	/// <summary>
	/// Level prefix template; each level label shows it with the level number appended, e.g.
	/// LevelText + 3.
	/// </summary>
	private string LevelText = string.Empty;

	private string RetainedSoulText = string.Empty;

	/// <summary>
	/// Template filled with the "num" token in RenewalExchange.
	/// </summary>
	private string RetainedDragonBallText = string.Empty;

	public General_Evolution_Skill_Dlg()
	{
	}

	/// <summary>
	/// Binds only the fixed buttons. The per-slot Research buttons are bound in
	/// InitEvolutionSkillList because how many there are depends on the skill table.
	/// </summary>
	public override void OnInitComponent()
	{
		var close = GetControl<UITextButton>("BT_Close");
		close.Click = this.OnClickClose;
		DT_MoohonIcon = GetControl<UISprite>("DT_MoohonIcon");
		RetainedSoulLabel = GetControl<UILabel>("LB_MoohonRetain");
		GetControl<UITextButton>("BT_Exchange").Click = this.OnClickExchange;
		GetControl<UITextButton>("BT_Reset").Click = this.OnClickReset;
	}

	public override void OnInitData(){}

	public override void OnShow(){}

	public override void OnHide(){}

	public override void OnEnter(){}

	public override void OnClose(){}

	public override void OnRefresh(){}

	private void OnClickClose(UITextButton obj)
	{
		this.Close();
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	private void OnClickExchange(UITextButton obj)
	{
		// Checks the cached count from the last RefreshRetainedSoulCount; at zero or below, notify
		// 2482 is shown instead of opening the exchange dialog.
		if (this.RetainedSoulCount > 0)
		{
			Soul_Exchange_Dlg soul_Exchange_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Soul_Exchange_Dlg>(G_ID.SOUL_EXCHANGE_DLG, string.Empty);
			soul_Exchange_Dlg.Init(this.GeneralId, this.GeneralGrade, this.RetainedSoulCount);
		}
		else
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2482"), SYSTEM_MESSAGE_TYPE.OUTPUT_ALAM);
		}
	}

	private void OnClickReset(UITextButton obj)
	{
		// Reset is refused unless at least one slot has a level above zero. An empty list leaves
		// this false, which gives notify 2510.
		bool hasLeveledSkill = false;
		for (int i = 0; i < this.EvolutionSkillLevelComponents.Count; i++)
		{
			if (this.EvolutionSkillLevelComponents[i].SkillLevel > 0)
			{
				hasLeveledSkill = true;
				break;
			}
		}
		if (!hasLeveledSkill)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2510"), SYSTEM_MESSAGE_TYPE.OUTPUT_ALAM);
			return;
		}
		// A second precondition: the player must hold at least one item with the evolution
		// resource supply function, otherwise notify 2509 is shown.
		if (Common_Item.GetItemByFunc((int)Plugin_Item.E_SUPPLY_FUNCTION.USE_EVOLUTION_RESOUCE_961).Count == 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2509"), SYSTEM_MESSAGE_TYPE.OUTPUT_ALAM);
			return;
		}
		// Opens the item picker filtered to that same function. Picking an item reaches
		// CheckItemUse, which is where the request is actually sent.
		DLG_CustomUserItem dLG_CustomUserItem = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (dLG_CustomUserItem != null)
		{
			dLG_CustomUserItem.SetItemListByFuncId(Plugin_Item.E_SUPPLY_FUNCTION.USE_EVOLUTION_RESOUCE_961);
			dLG_CustomUserItem.CheckItemUse = this.CheckItemUse;
			dLG_CustomUserItem.IsShowToolTip = false;
			dLG_CustomUserItem.Show();
		}
	}

	private void OnClickLearn(UITextButton obj)
	{
		TsLog.Log("OnClickLearn - obj.Data: " + obj.data, new object[0]);
		// The data was boxed as a short in InitEvolutionSkillList, so the cast unboxes it to the
		// same type.
		short skillIndex = (short)obj.data;
		// The -1 test comes first so the short-circuit stops an empty slot from being used as a
		// list index.
		if (skillIndex == -1 || this.EvolutionSkillLevelComponents[(int)skillIndex].SkillId == 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2489"), SYSTEM_MESSAGE_TYPE.OUTPUT_ALAM);
			return;
		}
		Evolution_Skill_Learn_Dlg evolution_Skill_Learn_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Evolution_Skill_Learn_Dlg>(G_ID.EVOLUTION_SKILL_LEARN_DLG, string.Empty);
		evolution_Skill_Learn_Dlg.Init(this.GeneralId, skillIndex, this.EvolutionSkillLevelComponents[(int)skillIndex].SkillId, (int)this.EvolutionSkillLevelComponents[(int)skillIndex].SkillLevel, this.RetainedSoulCount);
	}

	/// <summary>
	/// Looks up the unique id; when the item is known, it sends the init request (packet 350) with
	/// this general and item, and returns false. An unknown id sends nothing and returns true.
	/// DLG_CustomUserItem reads the return value.
	/// </summary>
	private bool CheckItemUse(long itemUnique)
	{
		Item_Total_Info value = Item_Total_Manager.Get_Instance().Get_Value(itemUnique);
		if (value != null)
		{
			GS_GENERAL_EVOLUTION_INIT_REQ gS_GENERAL_EVOLUTION_INIT_REQ = new GS_GENERAL_EVOLUTION_INIT_REQ();
			gS_GENERAL_EVOLUTION_INIT_REQ.GeneralId = this.GeneralId;
			gS_GENERAL_EVOLUTION_INIT_REQ.ItemUnique = itemUnique;
			PROTOCOL.SendPacket.GetInstance().SendObject(350, gS_GENERAL_EVOLUTION_INIT_REQ);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Loads the level, soul and second-count templates, caches the general's id, kind and grade,
	/// and sets the nation stone icon. It then calls RenewalExchange with the given soul count and
	/// the held count of item 700072.
	/// </summary>
	public void Init(long generalId, int retainedSoulCount)
	{
		// These templates must be loaded before InitEvolutionSkillList or RefreshRetainedSoulCount
		// use them.
		this.LevelText = NrTSingleton<TableText>.Instance.GetTextByInterface("1140");
		// Only the template is stored here. RefreshRetainedSoulCount later fills the
		// "num" token from the stored template.
		this.RetainedSoulText = NrTSingleton<TableText>.Instance.GetTextByInterface("3317");
		this.RetainedDragonBallText = NrTSingleton<TableText>.Instance.GetTextByInterface("6016");
		this.GeneralId = generalId;
		var general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.GeneralId);
		this.GeneralCharKind = general.GetCharKind();
		this.GeneralGrade = general.GetGrade();
		DT_MoohonIcon.spriteName = Common_General.GetNationMoohonStoneImageName((eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind()));
		RenewalExchange(retainedSoulCount, Common_Item.GetItemNum(700072L));
	}

	/// <summary>
	/// The char kind comes from the field cached by Init, while the grade comes from the general
	/// looked up by generalID. The list is cleared first, so repeated calls rebuild it, and a
	/// missing table entry leaves it empty after logging.
	/// </summary>
	public void InitEvolutionSkillList(long generalID, GeneralEvolutionSKill[] skills)
	{
		var charInfo = NrTSingleton<NrBaseTableManager>.Instance.GetCharKindInfo(this.GeneralCharKind.ToString());
		var general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
		this.EvolutionSkillLevelComponents.Clear();
		if (charInfo == null)
		{
			TsLog.LogError("charInfo in null.");
			return;
		}
		int[] evolutionSkillIds = charInfo.GetEvolutionSkillIds();
		for (int i = 0; i < evolutionSkillIds.Length; i++)
		{
			var levelComponent = new LevelComponent();
			// Control names use 1-based suffixes: slot i=0 binds LB_Skill_Level1, DT_Skill1 and so
			// on.
			levelComponent.SkillLevelLabel = GetControl<UILabel>("LB_Skill_Level" + (i + 1));
			var skill_icon = GetControl<UISprite>("DT_Skill" + (i + 1));
			var skill_name = GetControl<UILabel>("La_MoohonSkill_Name" + (i + 1));
			var skill_locked = GetControl<UISprite>("DT_Locked" + (i + 1));
			var skill_chain = GetControl<UISprite>("DT_Chain" + (i + 1));
			var skill_lock_icon = GetControl<UISprite>("DT_IcnLock" + (i + 1));
			var skill_btn = GetControl<UITextButton>("BT_Research" + (i + 1));
			skill_btn.Click = this.OnClickLearn;
			int gradeDigitStep = 0;
			// Units digit of the grade minus 5. For example, a units digit of 6 gives 1, 7 gives
			// 2, and 5 or less gives zero or a negative value, which falls to the default lock
			// branch.
			gradeDigitStep = Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5;
			if (evolutionSkillIds[i] > 0)
			{
				skill_icon.gameObject.SetActive(true);
				skill_name.gameObject.SetActive(true);
				levelComponent.SkillLevelLabel.gameObject.SetActive(true);
				// For ability tier N, slots whose index is below the EVOLUTION_SOUL_SLOT_OPEN_N
				// constant are unlocked. Above that, gradeDigitStep unlocks a fixed run of extra
				// slots. In tiers 2–4, a slot outside the listed indexes gets no SetActive call,
				// so its overlays keep their current state. A tier outside these four changes no
				// overlays.
				switch (Common_General.GetGeneralAbility(general.GetGrade()))
				{
				case eGeneralAbility.Ability_1:
					if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SOUL_SLOT_OPEN_1) > i)
					{
						skill_locked.gameObject.SetActive(false);
						skill_chain.gameObject.SetActive(false);
						skill_lock_icon.gameObject.SetActive(false);
					}
					else
					{
						switch (gradeDigitStep)
						{
						// In tier 1, step 1 unlocks every slot at or above the open constant.
						case 1:
							skill_locked.gameObject.SetActive(false);
							skill_chain.gameObject.SetActive(false);
							skill_lock_icon.gameObject.SetActive(false);
							break;
						default:
							skill_locked.gameObject.SetActive(true);
							skill_chain.gameObject.SetActive(true);
							skill_lock_icon.gameObject.SetActive(true);
							break;
						}
					}
					break;
				case eGeneralAbility.Ability_2:
					if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SOUL_SLOT_OPEN_2) > i)
					{
						skill_locked.gameObject.SetActive(false);
						skill_chain.gameObject.SetActive(false);
						skill_lock_icon.gameObject.SetActive(false);
					}
					else
					{
						switch (gradeDigitStep)
						{
						case 1:
							switch (i)
							{
							case 1:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						case 2:
							switch (i)
							{
							case 1:
							case 2:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						default:
							skill_locked.gameObject.SetActive(true);
							skill_chain.gameObject.SetActive(true);
							skill_lock_icon.gameObject.SetActive(true);
							break;
						}
					}
					break;
				case eGeneralAbility.Ability_3:
					if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SOUL_SLOT_OPEN_3) > i)
					{
						skill_locked.gameObject.SetActive(false);
						skill_chain.gameObject.SetActive(false);
						skill_lock_icon.gameObject.SetActive(false);
					}
					else
					{
						switch (gradeDigitStep)
						{
						case 1:
							switch (i)
							{
							case 2:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						case 2:
							switch (i)
							{
							case 2:
							case 3:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						// Tier 3, step 3 unlocks indexes 2, 3 and 4. Index 5 or higher is left as
						// it was.
						case 3:
							switch (i)
							{
							case 2:
							case 3:
							case 4:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						default:
							skill_locked.gameObject.SetActive(true);
							skill_chain.gameObject.SetActive(true);
							skill_lock_icon.gameObject.SetActive(true);
							break;
						}
					}
					break;
				case eGeneralAbility.Ability_4:
					if (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SOUL_SLOT_OPEN_4) > i)
					{
						skill_locked.gameObject.SetActive(false);
						skill_chain.gameObject.SetActive(false);
						skill_lock_icon.gameObject.SetActive(false);
					}
					else
					{
						switch (gradeDigitStep)
						{
						case 1:
							switch (i)
							{
							case 3:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						case 2:
							switch (i)
							{
							case 3:
							case 4:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						case 3:
							switch (i)
							{
							case 3:
							case 4:
							case 5:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						// Tier 4 goes up to step 4, unlocking indexes 3 to 6.
						case 4:
							switch (i)
							{
							case 3:
							case 4:
							case 5:
							case 6:
								skill_locked.gameObject.SetActive(false);
								skill_chain.gameObject.SetActive(false);
								skill_lock_icon.gameObject.SetActive(false);
								break;
							}
							break;
						default:
							skill_locked.gameObject.SetActive(true);
							skill_chain.gameObject.SetActive(true);
							skill_lock_icon.gameObject.SetActive(true);
							break;
						}
					}
					break;
				}
				skill_btn.isEnabled = true;
				var evolutionSkillKind = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evolutionSkillIds[i]);
				skill_icon.spriteName = evolutionSkillKind.SkillIconStyle;
				skill_icon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(skill_icon.spriteName);
				skill_name.text = NrTSingleton<TableText>.Instance.GetTextByMagic(evolutionSkillKind.SkillNameKey);
				// Stored as a short so OnClickLearn can unbox it with the same type.
				skill_btn.data = (short)i;
				levelComponent.SkillId = evolutionSkillIds[i];
				// Requires skills to have an entry at every index whose table id is positive; the
				// two arrays are matched by slot index.
				levelComponent.SkillLevel = skills[i].SkillLevel;
				levelComponent.SkillLevelLabel.text = this.LevelText + skills[i].SkillLevel;
				this.EvolutionSkillLevelComponents.Add(levelComponent);
			}
			else
			{
				skill_icon.gameObject.SetActive(false);
				skill_name.gameObject.SetActive(false);
				levelComponent.SkillLevelLabel.gameObject.SetActive(false);
				skill_locked.gameObject.SetActive(true);
				skill_chain.gameObject.SetActive(true);
				skill_lock_icon.gameObject.SetActive(true);
				// An empty slot gets data -1 and a disabled button, but is still added to the list
				// so the later indexes stay aligned.
				skill_btn.data = (short)(-1);
				skill_btn.isEnabled = false;
				this.EvolutionSkillLevelComponents.Add(levelComponent);
			}
		}
	}

	/// <summary>
	/// Caches the count that Exchange and Learn read, then formats it with Number_Format into the
	/// soul template.
	/// </summary>
	public void RefreshRetainedSoulCount(int soulCount)
	{
		this.RetainedSoulCount = soulCount;
		string soulCountText = string.Empty;
		// ReplaceParam takes the template, the token name and the value in that order, and writes
		// the result into soulCountText.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref soulCountText, new string[]
		{
			this.RetainedSoulText,
			"num",
			Plugin_Common.Number_Format((long)this.RetainedSoulCount)
		});
		this.RetainedSoulLabel.text = soulCountText;
	}

	/// <summary>
	/// Refreshes the soul label and cached count first, then fills the second template with
	/// dragonBallCount into a local string.
	/// </summary>
	public void RenewalExchange(int soulCount, int dragonBallCount)
	{
		this.RefreshRetainedSoulCount(soulCount);
		string dragonBallCountText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref dragonBallCountText, new string[]
		{
			this.RetainedDragonBallText,
			"num",
			Plugin_Common.Number_Format((long)dragonBallCount)
		});
	}

	/// <summary>
	/// LevelComponent is a struct, so each modified copy has to be written back into the list;
	/// without that step the list would keep the old levels. The item picker opened by OnClickReset
	/// is closed if it is still visible.
	/// </summary>
	public void RenewalReset(int soulCount)
	{
		this.RefreshRetainedSoulCount(soulCount);
		for (int i = 0; i < this.EvolutionSkillLevelComponents.Count; i++)
		{
			LevelComponent value = this.EvolutionSkillLevelComponents[i];
			value.SkillLevel = 0;
			value.SkillLevelLabel.text = this.LevelText + 0;
			this.EvolutionSkillLevelComponents[i] = value;
		}
		if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.DLG_CUSTOM_USER_ITEM))
		{
			MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		}
	}

	/// <summary>
	/// Updates the slot only when its stored SkillId equals skillId, so a mismatched result changes
	/// only the soul count. The struct copy is written back for the same reason as in RenewalReset.
	/// </summary>
	public void RenewalLearn(int soulCount, short skillIndex, int skillId, short skillLevel)
	{
		this.RefreshRetainedSoulCount(soulCount);
		LevelComponent value = this.EvolutionSkillLevelComponents[(int)skillIndex];
		if (value.SkillId == skillId)
		{
			value.SkillLevel = skillLevel;
			value.SkillLevelLabel.text = this.LevelText + skillLevel;
			this.EvolutionSkillLevelComponents[(int)skillIndex] = value;
		}
	}

	/// <summary>
	/// Writes a bare number into the soul label, replacing the templated text until the next
	/// RefreshRetainedSoulCount. RetainedSoulCount is not changed.
	/// </summary>
	public void RefreshRetainedStoneCount(int stoneCount)
	{
		RetainedSoulLabel.text = string.Format("{0}", stoneCount);
	}

	/// <summary>
	/// A value type: reading it from the list gives a copy, so any change must be assigned back by
	/// index.
	/// </summary>
	public struct LevelComponent
	{
		public int SkillId;

		public short SkillLevel;

		public UILabel SkillLevelLabel;
	}
}
