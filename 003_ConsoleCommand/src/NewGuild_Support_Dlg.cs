/*
 * Shows guild support requests in a scrolling list, two per row, and sends a support packet when
 * the player taps one. Update_UI reads the request list from the guild manager, packs it into
 * NLB_SupportList_Info rows and adds them to the scroll view. The view calls SetScrollItem for
 * each row it draws, which fills both slots and binds each support button to its request.
 * OnClick_Support runs several client-side checks before it sends anything.
 */
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Protocol;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewGuild_Support_Dlg : Form
{
	/// <summary>
	/// One row of the list with two slots; SetScrollItem hides any slot that is null.
	/// </summary>
	public class NLB_SupportList_Info
	{
		public NEWGUILD.NewGuildSupportReq[] info_Array = new NEWGUILD.NewGuildSupportReq[2];
	}

	private const int MAX_NLB_LINE = 2;

	private UITextButton m_BT_Close;

	private BindScrollView m_NLB_SupportList;

	private UITexture m_DT_MainBG;

	private UILabel m_La_Explain;

	public NewGuild_Support_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		string path = "Texture/Territory/";
		Texture2D main = ResourceCache.LoadFromResources(path + "territory_general_bg") as Texture2D;
		this.m_DT_MainBG = base.GetControl<UITexture>("DT_PubBG");
		this.m_DT_MainBG.mainTexture = main;
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_Close.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.m_NLB_SupportList = base.GetControl<BindScrollView>("NLB_SupportList");
		this.m_NLB_SupportList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// SetScrollItem is the callback that fills each drawn row from its NLB_SupportList_Info.
		this.m_NLB_SupportList.OnChange += new Action<LoopBaseItem, object>(this.SetScrollItem);
		this.m_La_Explain = base.GetControl<UILabel>("La_Explain");
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		this.m_NLB_SupportList.depth = base.container.depth;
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

	public void Update_UI()
	{
		// The gating checks come first and return without touching the list: when the content is
		// switched off, or when the player is a newbie member, which also posts a message.
		if (!NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_GuildSupport_Work())
		{
			return;
		}
		if (NrTSingleton<NewGuildManager>.Instance.IsNewbieMember(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
		{
			string newbieMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1947");
			Main_UI_SystemMessage.ADDMessage(newbieMessage, SYSTEM_MESSAGE_TYPE.IMPORTANT_MSG);
			return;
		}
		// Without this building, the explain label is shown and the list is left as it was.
		Building building = Common_Building_Manager.Get_UserBuilding_byUnique(1400L);
		if (building == null)
		{
			this.m_La_Explain.gameObject.SetActive(true);
			return;
		}
		this.m_La_Explain.gameObject.SetActive(false);
		List<NEWGUILD.NewGuildSupportReq> supportReqList = NrTSingleton<NewGuildManager>.Instance.GetSupportReqList();
		int slotsPerRow = 2;
		int num2 = 0;
		this.m_NLB_SupportList.Clear();
		// Packs the requests two per row. On continue the inner loop still advances i and j
		// together, so a null request leaves its slot null. For example, requests [A, null, B]
		// give rows [A, null] and [B, null].
		int i = 0;
		while (i < supportReqList.Count)
		{
			NewGuild_Support_Dlg.NLB_SupportList_Info supportListInfo = new NewGuild_Support_Dlg.NLB_SupportList_Info();
			for (int j = 0; j < slotsPerRow; j++, i++)
			{
				if (i < supportReqList.Count)
				{
					NEWGUILD.NewGuildSupportReq newGuildSupportReq = supportReqList[i];
					if (newGuildSupportReq == null)
					{
						continue;
					}
					supportListInfo.info_Array[j] = newGuildSupportReq;
				}
				else
				{
					supportListInfo.info_Array[j] = null;
				}
			}
			this.m_NLB_SupportList.loopManager.itemDatas.Add(supportListInfo);
		}
		this.m_NLB_SupportList.Repostiion();
	}

	private void SetScrollItem(LoopBaseItem _item, object _data)
	{
		NewGuild_Support_Dlg.NLB_SupportList_Info supportListInfo = (NewGuild_Support_Dlg.NLB_SupportList_Info)_data;
		for (int i = 0; i < supportListInfo.info_Array.Length; i++)
		{
			NEWGUILD.NewGuildSupportReq slotEntry = supportListInfo.info_Array[i];
			if (slotEntry == null)
			{
				_item.SetShowLayer(i, false);
			}
			else
			{
				_item.SetShowLayer(i, true);
				NEWGUILD.NewGuildSupportReq supportReq = supportListInfo.info_Array[i];
				// The request's character ID is looked up as a guild member to get the name, face
				// and country.
				NEWGUILD.NewGuildMember memberInfoFromPersonID = NrTSingleton<NewGuildManager>.Instance.GetMemberInfoFromPersonID(supportReq.GetCharID());
				int slotNo = i + 1;
				string charJobAndNameWithColor = memberInfoFromPersonID.GetCharJobAndNameWithColor(false);
				string explain = supportReq.GetExplain();
				int maxSupportCount = NrTSingleton<NrTableNewGuildSupport>.Instance.GetMaxSupportCount(supportReq.GetSupportLevel());
				int supportCount = supportReq.GetSupportCount();
				string countText = string.Format("{0}/{1}", supportCount, maxSupportCount);
				// The gauge fill is the count divided by the maximum, or 0 when the maximum is 0
				// or less. For example, 3 of 10 gives 0.3 and the text 3/10.
				float value = 0f;
				if (maxSupportCount > 0)
				{
					value = (float)supportCount / (float)maxSupportCount;
				}
				Texture2D main = null;
				// A face kind above 0 selects that character's portrait; otherwise the general
				// portrait for the member's country is used.
				int faceCharKind = memberInfoFromPersonID.GetFaceCharKind();
				if (faceCharKind > 0)
				{
					main = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(faceCharKind, eCHAR_IMG_TYPE.eCHAR_875_1102_EX);
				}
				else
				{
					main = Common_General.GetNationGeneralPortrait(memberInfoFromPersonID.GetCountry());
				}
				// Row controls use a 1-based suffix, so slot 0 fills La_UserName1 and slot 1 fills
				// La_UserName2.
				_item.Get<UILabel>(string.Format("La_UserName{0}", slotNo)).text = charJobAndNameWithColor;
				_item.Get<UILabel>(string.Format("La_Explain{0}", slotNo)).text = explain;
				_item.Get<UITexture>(string.Format("DT_User{0}", slotNo)).mainTexture = main;
				_item.Get<UISlider>(string.Format("PB_SupportGage{0}", slotNo)).value = value;
				_item.Get<UILabel>(string.Format("La_SupportNUM{0}", slotNo)).text = countText;
				UITextButton supportButton = _item.Get<UITextButton>(string.Format("BT_Support{0}", slotNo));
				// The request is stored on the button so OnClick_Support can read it back.
				supportButton.data = supportReq;
				supportButton.Click = new Action<UITextButton>(this.OnClick_Support);
			}
		}
	}

	/// <summary>
	/// Refuses to send in these cases: the request is missing, it is the player's own, the player
	/// already supports that building, its support count is 0 or less, or Check_Button_Lock(4) is
	/// true. Otherwise a loading spinner is shown and the building ID and target character ID are
	/// sent.
	/// </summary>
	private void OnClick_Support(UITextButton obj)
	{
		TsLog.Log("OnClick_Support", new object[0]);
		NEWGUILD.NewGuildSupportReq newGuildSupportReq = (NEWGUILD.NewGuildSupportReq)obj.data;
		if (newGuildSupportReq == null)
		{
			TsLog.LogError("data is null", new object[0]);
			return;
		}
		if (NrTSingleton<NrCharacterManager>.Instance.IsEqualCID(newGuildSupportReq.GetCharID()))
		{
			TsLog.LogError("OnClick_Support - IsEqualCID", new object[0]);
			return;
		}
		if (NrTSingleton<NewGuildManager>.Instance.IsExistSupportInfo(newGuildSupportReq.GetBuildingID()))
		{
			TsLog.LogError("OnClick_Support - IsExistSupportInfo", new object[0]);
			return;
		}
		if (newGuildSupportReq.GetSupportCount() <= 0)
		{
			TsLog.LogError("OnClick_Support - SupportCount is 0", new object[0]);
			return;
		}
		if (NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock(4))
		{
			return;
		}
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		GS_NEWGUILD_SUPPORT_SET_REQ supportSetReq = new GS_NEWGUILD_SUPPORT_SET_REQ();
		supportSetReq.i64BuildingID = newGuildSupportReq.GetBuildingID();
		supportSetReq.i64TargetCID = newGuildSupportReq.GetCharID();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUPPORT_SET_REQ, supportSetReq);
	}

	/// <summary>
	/// Rows needed for a count at two per row, rounded up: 5 gives 2 with a remainder of 1, so 3.
	/// </summary>
	private int Get_NLB_LineCnt(int a_nCount)
	{
		int lineCount = a_nCount / 2;
		int remainder = a_nCount % 2;
		if (remainder != 0)
		{
			lineCount++;
		}
		return lineCount;
	}
}
