using System.Collections.Generic;
using UnityEngine;
using UnityForms;
using NEWGUILD;
using PROTOCOL.GAME;

/// <summary>
/// The throne holder's target picker: who becomes the emperor (DLG_Enthrone_Main), who gets a
/// throne buff (Dlg_Enthrone_Buff) or a throne reward (DLG_Enthrone_Reward). It lists the
/// members of the player's guild; a pick is confirmed and then sent for the throne building set
/// by SetBuildingKind.
/// </summary>
public class DLG_Select_SearchType : EzForm
{
	/// <summary>
	/// What a pick gives; the last setter called decides.
	/// </summary>
	public enum eSELECT_MODE
	{
		NONE = 0,
		KING = 1,
		BUFF = 2,
		REWARD = 3,
	}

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

	private eSELECT_MODE m_eMode = eSELECT_MODE.NONE;
	private int m_BuildingKind;
	private int m_BuffIdx;
	private int m_RewardIdx;

	private Label m_La_Title;
	private Label m_La_ListEmpty;
	private NewListBox m_NLB_Target;

	public eSELECT_MODE Mode
	{
		get { return m_eMode; }
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ANDROID, ref form, "Enthrone/DLG_Select_SearchType_mobile", (G_ID)WindowID, false);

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

	/// <summary>
	/// Shows the window; like EzForm.CloseAnimation, the controls keep no animation state, so
	/// every kind opens at once.
	/// </summary>
	public void OpenAnimation(eAnimation ani)
	{
		Show();
	}

	/// <summary>
	/// A pick makes the emperor.
	/// </summary>
	public void SetKingSel()
	{
		m_eMode = eSELECT_MODE.KING;
		SetTargetList();
	}

	/// <summary>
	/// A pick gets the throne buff buffIdx.
	/// </summary>
	public void SetBuffIdx(int buffIdx)
	{
		m_eMode = eSELECT_MODE.BUFF;
		m_BuffIdx = buffIdx;
		SetTargetList();
	}

	/// <summary>
	/// A pick gets the throne reward rewardIdx.
	/// </summary>
	public void SetRewardIDX(int rewardIdx)
	{
		m_eMode = eSELECT_MODE.REWARD;
		m_RewardIdx = rewardIdx;
		SetTargetList();
	}

	public void SetBuildingKind(int buildingKind)
	{
		m_BuildingKind = buildingKind;
	}

	/// <summary>
	/// The guild's members in the guild's order, the player included.
	/// </summary>
	private void SetTargetList()
	{
		m_NLB_Target.Clear();

		List<NewGuildMember> members = NrTSingleton<NewGuildManager>.Instance.GetMemberList();
		int count = 0;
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
		m_NLB_Target.RepositionItems();
		m_La_ListEmpty.Visible = (count == 0);
	}

	/// <summary>
	/// Asks before giving; the member goes to the box as its callback object.
	/// </summary>
	private void OnClickTarget(IUIObject obj)
	{
		NewGuildMember member = ((IEZDragDrop)obj).Data as NewGuildMember;
		if (member == null || m_eMode == eSELECT_MODE.NONE)
			return;

		MsgBox_Dlg.SetMsg(m_La_Title.Text, member.GetCharName(), new MsgBox_Dlg.FUNC_ACT(OnOkTarget), member);
	}

	/// <summary>
	/// Sends the give for the mode and closes; the throne windows hear the outcome from the
	/// server's answer.
	/// </summary>
	private void OnOkTarget(object obj)
	{
		NewGuildMember member = obj as NewGuildMember;
		if (member == null)
			return;

		switch (m_eMode)
		{
			case eSELECT_MODE.KING:
				{
					GS_ENTHRONE_KING_GIVE_REQ req = new GS_ENTHRONE_KING_GIVE_REQ();
					req.buildingKind = m_BuildingKind;
					req.targetCharID = member.GetPersonID();
					PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_KING_GIVE_REQ, req);
				}
				break;
			case eSELECT_MODE.BUFF:
				{
					GS_ENTHRONE_BUFF_GIVE_REQ req = new GS_ENTHRONE_BUFF_GIVE_REQ();
					req.buildingKind = m_BuildingKind;
					req.targetCharID = member.GetPersonID();
					req.targetBuffIdx = m_BuffIdx;
					PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_BUFF_GIVE_REQ, req);
				}
				break;
			case eSELECT_MODE.REWARD:
				{
					GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ req = new GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ();
					req.buildingKind = m_BuildingKind;
					req.targetCharID = member.GetPersonID();
					req.targetRewardIdx = m_RewardIdx;
					PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_REWARD_GIVE_ITEM_GET_REQ, req);
				}
				break;
		}

		Close();
	}
}
