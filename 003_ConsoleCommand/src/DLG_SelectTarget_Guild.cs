using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using NEWGUILD;
using PROTOCOL.GAME;

/// <summary>
/// The throne holder's target picker over a guild picked in the guild list (NewGuild_Main_Dlg in
/// its throne mode): the members of that guild, a pick confirmed and then given the emperor's
/// seat, the throne buff or the throne reward of the throne building, as DLG_Select_SearchType
/// does for the holder's own guild. The player's own guild is listed from NewGuildManager; for
/// another guild its members are asked of the server, as the guild info window asks.
/// </summary>
public class DLG_SelectTarget_Guild : EzForm
{
	/// <summary>
	/// Element indices inside one list row; they must match the row layout.
	/// </summary>
	private enum TargetComponent
	{
		NameLabel = 1,
		LevelLabel = 2,
		FaceImage = 3,
		SelectButton = 4,
	}

	private int m_BuildingKind;
	private int m_RewardIdx;
	private int m_BuffIdx;
	private bool m_bKingSel;
	private long m_GuildID;

	private Label m_La_Title;
	private Label m_La_ListEmpty;
	private NewListBox m_NLB_Target;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ANDROID, ref form, "Enthrone/DLG_SelectTarget_Guild_mobile", (G_ID)WindowID, false);

		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		UnityForms.Button btClose = (UnityForms.Button)GetControl("BT_Close");
		btClose.Click = OnClickClose;

		m_La_Title = (Label)GetControl("La_Title");
		m_La_ListEmpty = (Label)GetControl("La_ListEmpty");
		m_La_ListEmpty.Visible = false;
		m_NLB_Target = (NewListBox)GetControl("NLB_Target");
	}

	private void OnClickClose(IUIObject obj)
	{
		Close();
	}

	public void SetBuildingKind(int buildingKind)
	{
		m_BuildingKind = buildingKind;
	}

	public void SetRewardIDX(int rewardIdx)
	{
		m_RewardIdx = rewardIdx;
	}

	public void SetBuffIDX(int buffIdx)
	{
		m_BuffIdx = buffIdx;
	}

	/// <summary>
	/// True: a pick makes the emperor, before any buff or reward.
	/// </summary>
	public void SetKingSel(bool kingSel)
	{
		m_bKingSel = kingSel;
	}

	public void SetGuildID(long guildID)
	{
		m_GuildID = guildID;
	}

	/// <summary>
	/// Lists the picked guild's members: the player's own guild from the guild manager, another
	/// guild after asking the server for its members.
	/// </summary>
	public void SetMemberList()
	{
		m_NLB_Target.Clear();

		int count = 0;
		if (m_GuildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
		{
			List<NewGuildMember> members = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
			if (members != null)
			{
				for (int i = 0; i < members.Count; ++i)
				{
					NewGuildMember member = members[i];
					if (member == null)
						continue;

					NewListItem item = new NewListItem(m_NLB_Target.ColumnNum, true);
					item.SetListItemData((int)TargetComponent.NameLabel, member.GetCharName());
					item.SetListItemData((int)TargetComponent.LevelLabel, Plugin_Common.Get_Lv(member.GetLevel()));
					Texture2D tex = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(member.GetFaceCharKind(), eCHAR_IMG_TYPE.PORTRAIT);
					if (tex != null)
					{
						item.SetListItemData((int)TargetComponent.FaceImage, tex);
					}
					item.SetListItemData((int)TargetComponent.SelectButton, member, OnClickTarget);
					m_NLB_Target.Add(item);
					++count;
				}
			}
		}
		else if (m_GuildID > 0)
		{
			PROTOCOL.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ req = new PROTOCOL.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ();
			req.l_GuildID = m_GuildID;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ, req);
		}
		m_NLB_Target.RepositionItems();
		m_La_ListEmpty.Visible = (count == 0);
	}

	/// <summary>
	/// Asks before giving; the member goes to the box as its callback object.
	/// </summary>
	private void OnClickTarget(IUIObject obj)
	{
		NewGuildMember member = ((IEZDragDrop)obj).Data as NewGuildMember;
		if (member == null)
			return;

		MsgBox_Dlg.SetMsg(m_La_Title.Text, member.GetCharName(), new MsgBox_Dlg.FUNC_ACT(OnOkTarget), member);
	}

	/// <summary>
	/// Sends the give and closes: the emperor's seat when the king is picked, else the buff when
	/// one was handed over, else the reward.
	/// </summary>
	private void OnOkTarget(object obj)
	{
		NewGuildMember member = obj as NewGuildMember;
		if (member == null)
			return;

		if (m_bKingSel)
		{
			GS_ENTHRONE_KING_GIVE_REQ req = new GS_ENTHRONE_KING_GIVE_REQ();
			req.buildingKind = m_BuildingKind;
			req.targetCharID = member.GetPersonID();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_KING_GIVE_REQ, req);
		}
		else if (m_BuffIdx > 0)
		{
			GS_ENTHRONE_BUFF_GIVE_REQ req = new GS_ENTHRONE_BUFF_GIVE_REQ();
			req.buildingKind = m_BuildingKind;
			req.targetCharID = member.GetPersonID();
			req.targetBuffIdx = m_BuffIdx;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_BUFF_GIVE_REQ, req);
		}
		else
		{
			GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ req = new GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ();
			req.buildingKind = m_BuildingKind;
			req.targetCharID = member.GetPersonID();
			req.targetRewardIdx = m_RewardIdx;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ, req);
		}

		Close();
	}
}
