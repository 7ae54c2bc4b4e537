/*
 * Shows the guild occupation ranking for one enthrone building. Show sends the rank list request
 * for the kind stored by SetEnthroneBuildingKind and turns on the loading spinner. The reply
 * handler builds up to five rows, fills each row's columns by index, hides the blank label when
 * rows exist and turns the spinner off. Clicking a row's guild column requests detail info for
 * that guild's ID.
 */
using UnityEngine;
using UnityForms;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class DLG_Occupation_Ranking : EzForm
{
	Button m_BtClose;
	NewListBox m_NLBOccupationRank;
	Label m_Label_Blank;

	/// <summary>
	/// Building kind sent with each request, 0 until SetEnthroneBuildingKind is called.
	/// </summary>
	int m_nEnthroneBuildingKind = 0;

	public DLG_Occupation_Ranking() :base()
	{
	}

	public override void InitializeComponent()
	{
		EzForm mForm = this;
		UIBaseFileManager.Instance.LoadFileAll(eUIOsType.UI_RESOLUTION, ref mForm, "World/dlg_occupation_Ranking_mobile", (int)G_ID.OCCUPATION_RANKING_DLG);
		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		m_BtClose = GetControl("BT_Close") as Button;
		m_BtClose.Click += OnClick_Close;

		m_NLBOccupationRank = GetControl("NLB_Occupation_Rank") as NewListBox;

		m_Label_Blank = GetControl("La_Blank") as Label;
	}

	public override void InitData()
	{
		base.InitData();
	}

	public override void Show()
	{
		base.Show();

		Update_UI();
	}

	public void SetEnthroneBuildingKind(long buildingKind)
	{
		// Takes effect on the next Show or Update_UI, which send the request with this kind.
		m_nEnthroneBuildingKind = (int)buildingKind;
	}

	public void Update_UI()
	{
		Send_GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_REQ(m_nEnthroneBuildingKind);
	}

	private void Send_GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_REQ(int buildingKind)
	{
		PROTOCOL.GAME.C2GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_REQ sendPacket = new PROTOCOL.GAME.C2GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_REQ();

		sendPacket.BuildingKind = buildingKind;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)ePACKET_ID.GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_REQ, sendPacket);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void OnRecv_GS_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK(GS2C_ENTHRONE_OCCUPANCY_RANK_LIST_GET_ACK guildInfo)
	{
		m_NLBOccupationRank.Clear();

		int i = 0;
		int nCount = 0;

		// At most five entries are shown: a Count of 8 gives 5 rows, a Count of 3 gives 3.
		nCount = guildInfo.Count < 5 ? guildInfo.Count : 5;
		for (i = 0; i < nCount; ++i)
		{
			NewListItem ListItem = new NewListItem(m_NLBOccupationRank.ColumnNum);

			int rank = guildInfo.rank[i].Rank;
			// Columns 3 and 4 are alternatives. Ranks 1 to 3 put the medal image name in column 3
			// and switch column 4 off; other ranks switch column 3 off and print the number in
			// column 4.
			switch (rank)
			{
			case 1:
				ListItem.SetListItemData(2, true);
				ListItem.SetListItemData(3, true);
				ListItem.SetListItemData(3, "I_1st");
				ListItem.SetListItemData(4, false);
				break;
			case 2:
				ListItem.SetListItemData(2, true);
				ListItem.SetListItemData(3, true);
				ListItem.SetListItemData(3, "I_2nd");
				ListItem.SetListItemData(4, false);
				break;
			case 3:
				ListItem.SetListItemData(2, true);
				ListItem.SetListItemData(3, true);
				ListItem.SetListItemData(3, "I_3rd");
				ListItem.SetListItemData(4, false);
				break;
			default:
				ListItem.SetListItemData(2, true);
				ListItem.SetListItemData(3, false);
				ListItem.SetListItemData(4, true);
				ListItem.SetListItemData(4, rank.ToString());
				break;
			}

			// 서브 길드 네임.
			string sub_name = TKString.NEWString(guildInfo.rank[i].GuildSubName);
			string strText = TKString.NEWString(guildInfo.rank[i].GuilidName);
			// Adds the bracketed sub guild name prefix only when one is present, as in "[SUB]
			// Name".
			if (sub_name != string.Empty)
			{
				strText = string.Format("[{0}] {1}", sub_name, strText);
			}
			ListItem.SetListItemData(6, strText);

			// 길마
			string strGuildMaster = TKString.NEWString(guildInfo.rank[i].GuildMasterName);
			string s = string.Empty;
			bool bHasJob = NrTSingleton<MGMGManager>.Instance.HasJob((short)guildInfo.rank[i].MasterJobID, guildInfo.rank[i].MasterCharID);
			// If the master has an MG job, column 11 gets the grade texture and column 12 gets
			// text 1129 with the colored name, while column 7 is switched off. Otherwise column 7
			// gets text 1129 with the plain name.
			if (bHasJob)
			{
				string strTexture = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(guildInfo.rank[i].MasterJobID,
					guildInfo.rank[i].MasterCharID);

				ListItem.SetListItemData(11, strTexture);

				string strJob = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(guildInfo.rank[i].MasterCharID,
					strGuildMaster, (short)guildInfo.rank[i].MasterJobID, false);
				s = NrTSingleton<TableText>.Instance.GetTextByInterface("1129");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref s, new object[] { s, "playername", strJob });

				ListItem.SetListItemData(12, s);
				ListItem.SetListItemData(7, false);
			}
			else
			{
				s = NrTSingleton<TableText>.Instance.GetTextByInterface("1129");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref s, new object[] { s, "playername", strGuildMaster });

				ListItem.SetListItemData(7, s);
			}

			//길드 정보 표시 DLG
			ListItem.SetListItemData(10, guildInfo.rank[i].GuildID, OnClick_Guild_DetailInfo);

			s = Plugin_Common.TimeToText_Detail(guildInfo.rank[i].OccupancyTime);
			ListItem.SetListItemData(8, s);

			// The time shown is the enthrone constant read with GetValue(38, 0) minus this guild's
			// occupancy time, formatted into the time parameter of text 3288.
			long remainTime = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue(38, 0) - guildInfo.rank[i].OccupancyTime;
			string keepTime = Plugin_Common.TimeToText_Detail(remainTime); // 버틴 시간(= MAX - 점령시간)

			s = NrTSingleton<TableText>.Instance.GetTextByInterface("3288");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref s, new object[] { s, "time", keepTime });
			ListItem.SetListItemData(13, s);

			m_NLBOccupationRank.Add(ListItem);

			// The logo element is fetched by row index i after Add, because the row must exist in
			// the list box first. A flag whose flag and pattern indexes are both above zero is
			// drawn; otherwise the basic texture is used.
			DrawTexture guildLogo = m_NLBOccupationRank.Get_Element<DrawTexture>(i, 5);
			if (guildInfo.rank[i].flagInfo.FlagIDX > 0 && guildInfo.rank[i].flagInfo.PatternIDX > 0)
				NrTSingleton<GuildFlagManager>.Instance.SetGuildFlag(guildInfo.rank[i].flagInfo, guildLogo);
			else
				NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(guildLogo);
		}

		// After the loop, i equals the number of rows built, so the blank label is hidden only
		// when at least one row was added.
		if (i > 0)
			m_Label_Blank.Visible = false;

		m_NLBOccupationRank.RepositionItems();
		m_NLBOccupationRank.touchScroll = false;
		// Turns off the spinner that the request switched on, once the list has been built.
		LoadingSpin_Dlg.Show_LoadingSpin(false);
	}

	private void OnClick_Guild_DetailInfo(IUIObject obj)
	{
		Send_GS_NEWGUILD_DETAILINFO_REQ((long)(obj as IEZDragDrop).Data);
	}

	private void Send_GS_NEWGUILD_DETAILINFO_REQ(long i64GuildID)
	{
		// IDs of zero or less are ignored: no request is sent and the spinner is not shown.
		if (i64GuildID <= 0)
			return;

		PROTOCOL.GS_NEWGUILD_DETAILINFO_REQ req = new PROTOCOL.GS_NEWGUILD_DETAILINFO_REQ();
		req.i64GuildID = i64GuildID;

		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_DETAILINFO_REQ, req);

		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	private void OnClick_Close(IUIObject obj)
	{
		Close();
	}
}
