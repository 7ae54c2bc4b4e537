/*
 * Lists the members gathered for one ally battle, with portrait, grade stars, name and troop
 * count, and lets the local player recall their own non-leader entry.
 * req_GS_ALLYBATTLE_GATHER_MEMBER stores the battle id, sends the member request and shows a
 * loading spinner. SetMemberList copies a received array into m_member_list, and ShowMemberList
 * rebuilds the list box from it and totals the troops. Click_BT_Return sends a world-map recall
 * request built from the clicked member's war data.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public class NewGuild_AllyBattle_Info_DLG : EzForm
{
	private NewListBox m_NLB_Ally;

	private Label m_La_TotalNum;

	/// <summary>
	/// Id of the battle last requested through req_GS_ALLYBATTLE_GATHER_MEMBER.
	/// </summary>
	public long m_allybattle_id;

	private List<ALLYBATTLE_GATHER_MEMBER> m_member_list = new List<ALLYBATTLE_GATHER_MEMBER>();

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UIOS_MOBILE, ref form, "Guild/dlg_guild_AllyBattle_info_mobile", G_ID.NEWGUILD_ALLYBATTLE_INFO_DLG, true);
		base.Draggable = false;
		base.SetScreenCenter();
		base.ShowBlackBG_Click_Close();
	}

	public override void SetComponent()
	{
		this.m_NLB_Ally = (base.GetControl("NLB_Ally") as NewListBox);
		this.m_La_TotalNum = (base.GetControl("La_TotalNum") as Label);
	}

	public void SetMemberList(ALLYBATTLE_GATHER_MEMBER[] _infos)
	{
		// Replaces the list rather than appending to it; a null array throws when Length is read.
		this.m_member_list.Clear();
		for (int i = 0; i < _infos.Length; i++)
		{
			this.m_member_list.Add(_infos[i]);
		}
	}

	public void req_GS_ALLYBATTLE_GATHER_MEMBER(long _allybattle_id)
	{
		this.m_allybattle_id = _allybattle_id;
		PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_MEMBER_REQ req = new PROTOCOL.GAME.GS_ALLYBATTLE_GATHER_MEMBER_REQ();
		req.AllyBattleID = _allybattle_id;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ALLYBATTLE_GATHER_MEMBER_REQ, req);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void ShowMemberList()
	{
		this.m_NLB_Ally.Clear();
		int totalSolNum = 0;
		for (int i = 0; i < this.m_member_list.Count; i++)
		{
			ALLYBATTLE_GATHER_MEMBER member = this.m_member_list[i];
			// Null entries are skipped and add nothing to the troop total.
			if (member != null)
			{
				NewListItem newListItem = new NewListItem(this.m_NLB_Ally);
				newListItem.Data = member;
				newListItem.SetListItemData("DT_GenIMG", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(member.general_kind, eCHAR_IMG_TYPE.eCHAR_IMG_TYPE_SIZE_46));
				string genNameText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref genNameText, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("378"),
					"GLV",
					member.general_level,
					"GName",
					NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(member.general_kind)
				});
				newListItem.SetListItemData("La_GName", genNameText);
				// There are five grade slots, and the last digit of general_grade gives how many
				// show the ability texture; the rest get the texture for -1. Grade 23 fills slots
				// 1 to 3 and empties slots 4 and 5, and a last digit of 5 or more fills all five.
				for (int j = 0; j < 5; j++)
				{
					string key = string.Format("DrawTexture_Grade0{0}", j + 1);
					if (j < member.general_grade % 10)
					{
						int abilityType = (int)Common_General.GetGeneralAbility(member.general_grade);
						newListItem.SetListItemData(key, Common_General.GetTextureKey_Ability(abilityType));
					}
					else
					{
						newListItem.SetListItemData(key, Common_General.GetTextureKey_Ability(-1));
					}
				}
				newListItem.SetListItemData("La_PlayerName", TKString.NEWString(member.name));
				newListItem.SetListItemData("La_TotalSolNum", Plugin_Common.Number_Format((long)member.total_sol_num));
				// Running int sum over the shown members, written to La_TotalNum after the loop.
				totalSolNum += member.total_sol_num;
				// The return button is live only on the local player's own row, and only when that
				// row is not the leader (is_leader == 1).
				if (member.charid != NrTSingleton<NrCharacterManager>.Instance.GetCharID())
				{
					newListItem.SetListItemEnable("BT_Return", false);
				}
				else if (member.is_leader == 1)
				{
					newListItem.SetListItemEnable("BT_Return", false);
				}
				else
				{
					newListItem.SetListItemData("BT_Return", member, new EZValueChangedDelegate(this.Click_BT_Return));
				}
				this.m_NLB_Ally.Add(newListItem);
			}
		}
		this.m_NLB_Ally.RepositionItems();
		this.m_La_TotalNum.SetText(Plugin_Common.Number_Format((long)totalSolNum));
	}

	private void Click_BT_Return(IUIObject obj)
	{
		EzUIButton button = obj as EzUIButton;
		if (button == null)
		{
			return;
		}
		// Clicks on a locked button are ignored.
		if (button.Is_Lock())
		{
			return;
		}
		ALLYBATTLE_GATHER_MEMBER member = (obj as IEZDragDrop).Data as ALLYBATTLE_GATHER_MEMBER;
		if (member == null)
		{
			return;
		}
		// Ownership is checked again here, so a row bound to another character never sends a
		// recall.
		if (member.charid != NrTSingleton<NrCharacterManager>.Instance.GetCharID())
		{
			return;
		}
		// The recall names the war by the id, type and state copied from the member.
		GS_WORLDMAP_RECALL_REQ req = new GS_WORLDMAP_RECALL_REQ();
		req.battle_info.war_id = member.war_id;
		req.battle_info.war_type = member.war_type;
		req.battle_info.state = member.war_state;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WORLDMAP_RECALL_REQ, req);
	}
}
