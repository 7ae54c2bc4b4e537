/*
 * Shows one throne-war battle record as a two-sided dialog. The caller passes in three history
 * records through the SetData methods: the player's own, the defending leader's and the attacking
 * leader's. The caller then calls ShowInfo. ShowInfo fills the header from the player's record and
 * picks which leader goes on the left (the player's side) and which on the right (the opposing
 * side). Both halves render the same stats, but only the left shows win/lose and date, and only
 * the right shows a side label and writes its coordinates to BookMarkManager. The Detail button
 * asks for soldier details by the player's war ID, and the Go button heads to the world map.
 */
using UnityEngine;
using System;
using Protocol;
using Teldetec.Framework.Stage;
//#########################################
// 장외 전투 -> 왕의 문장 전쟁기록 보기
//#########################################
public class WarEnthroneHistory_Dlg : Form
{
	#region Member
	
	private UITextButton m_BT_Close;
	private UILabel m_La_Day;
	private UILabel m_La_Time;
	private UITextButton m_BT_Detail;

	private UISprite m_DrawTexture_Win;
	private UISprite m_DrawTexture_Lose;
	private UILabel m_Label_TITLE;
	private UILabel m_La_WarHistoryID;
	private UILabel m_La_GetPoint02;

	private UITexture m_DT_User;  //아군 사진
	private UILabel m_La_UserName; //아군 이름
	private UILabel m_La_UserPosition; // 지역 좌표
	private UILabel m_La_BP_Num1; //승패지 위신력
	private UILabel m_La_Kill_Num1;
	private UILabel m_La_Injury_Num1;
	private UILabel m_La_Live_Num1;
	private UILabel m_La_Dead_Num1;
	private UILabel m_La_UserGuildName; //아군 길드 

	private UITexture m_DT_Enemy;  //적군 사진
	private UILabel m_La_EnemyName; //적군 이름
	private UILabel m_La_EnemyPosition; // 지역 좌표
	private UILabel m_La_BP_Num2; //승패지 위신력
	private UILabel m_La_Kill_Num2; 
	private UILabel m_La_Injury_Num2;
	private UILabel m_La_Live_Num2;
	private UILabel m_La_Dead_Num2;
	private UILabel m_Label_Role02; // 아군/적군
	private UILabel m_La_EnemyGuildName; //적군 길드
	private UITextButton m_BT_GPSGo;

	/// <summary>
	/// The player's own record; ShowInfo and the Detail button both read from it, so SetData_Me
	/// must be called before either.
	/// </summary>
	Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO m_my_info;
	/// <summary>
	/// Leader records for each side; ShowInfo picks which one is drawn on the left using
	/// m_my_info.IsAttack.
	/// </summary>
	Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO m_def_leader_info;
	Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO m_att_leader_info;

	#endregion
	#region Protected & Private Method

	#region Form Event Method

	/// <summary>
	/// 초기화 
	/// </summary>
	public override void OnInitComponent()
	{
		// Each control is found by its name in the form's hierarchy, so a renamed prefab object
		// breaks the lookup here; the buttons get their click callbacks in the same pass.
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		m_BT_Close.Click = OnClick_Close;

		m_La_Day = GetControl<UILabel>("La_Day");
		m_La_Time = GetControl<UILabel>("La_Time");

		m_BT_Detail = GetControl<UITextButton>("BT_Detail");
		m_BT_Detail.Click = OnClick_BT_Detail;

		m_DrawTexture_Win = GetControl<UISprite >("DrawTexture_Win");
		m_DrawTexture_Lose = GetControl<UISprite>("DrawTexture_Lose");
		m_Label_TITLE = GetControl<UILabel>("Label_TITLE");
		m_La_WarHistoryID = GetControl<UILabel>("La_WarHistoryID");
		m_La_GetPoint02 = GetControl<UILabel>("La_GetPoint02");

		m_DT_User = GetControl<UITexture>("DT_User");  //아군 사진
		m_La_UserName = GetControl<UILabel>("La_UserName"); //아군 이름
		m_La_UserPosition = GetControl<UILabel>("La_UserPosition"); // 지역 좌표
		m_La_BP_Num1 = GetControl<UILabel>("La_BP_Num1"); //승패지 위신력
		m_La_Kill_Num1 = GetControl<UILabel>("La_Kill_Num1");
		m_La_Injury_Num1 = GetControl<UILabel>("La_Injury_Num1");
		m_La_Live_Num1 = GetControl<UILabel>("La_Live_Num1");
		m_La_Dead_Num1 = GetControl<UILabel>("La_Dead_Num1");
		m_La_UserGuildName = GetControl<UILabel>("La_UserGuildName"); //아군 길드 

		m_DT_Enemy = GetControl<UITexture>("DT_Enemy");  //적군 사진
		m_La_EnemyName = GetControl<UILabel>("La_EnemyName"); //적군 이름
		m_La_EnemyPosition = GetControl<UILabel>("La_EnemyPosition"); // 지역 좌표
		m_La_BP_Num2 = GetControl<UILabel>("La_BP_Num2"); //승패지 위신력
		m_La_Kill_Num2 = GetControl<UILabel>("La_Kill_Num2");
		m_La_Injury_Num2 = GetControl<UILabel>("La_Injury_Num2");
		m_La_Live_Num2 = GetControl<UILabel>("La_Live_Num2");
		m_La_Dead_Num2 = GetControl<UILabel>("La_Dead_Num2");
		m_Label_Role02 = GetControl<UILabel>("Label_Role02"); // 아군/적군
		m_La_EnemyGuildName = GetControl<UILabel>("La_EnemyGuildName"); //적군 길드
		m_BT_GPSGo = GetControl<UITextButton>("BT_GPSGo");
		m_BT_GPSGo.Click = OnClick_Go;
	}

	public override void OnInitData()
	{
	}

	// 창에 들어왔다.
	public override void OnShow()
	{
	}
	// 창에서 나갔다.
	public override void OnHide()
	{
	}

	// UI 애니메이션이 최종 완료 되었다.
	public override void OnEnter()
	{
	}

	// 창을 닫았다.
	public override void OnClose()
	{
	}

	// 창을 리프레쉬 한다.
	public override void OnRefresh()
	{
	}

	/// <summary>
	/// 창 닫기
	/// </summary>	
	private void OnClick_Close(UITextButton obj)
	{
		Close();
	}
#endregion //Event Method


	private void OnClick_BT_Detail(UITextButton _obj)
	{
		// Needs m_my_info set, since the request is keyed only by the player's WarHistoryID; the
		// reply is handled by WarHistoryManager, not by this dialog.
		NrTSingleton<WarHistoryManager>.Instance.Send_GS_WARENTHRONE_HISTORY_SOLDIER_REQ(m_my_info.WarHistoryID);
	}

	// 이동하기
	private void OnClick_Go(UITextButton obj)
	{
		// Inside the world scene the HUD's left menu does the move; in any other scene
		// BookMarkManager moves to the world map directly.
		if (Scene.IsCurScene(Scene.Type.WORLD) == true)
		{
			Hud_Dlg _form = UIMgr.Instance.Get<Hud_Dlg>(G_ID.HUD);
			if (_form != null && _form.leftMenu != null)
			{
				_form.leftMenu.MoveWorld();
				// The flag is set only when the HUD and its left menu exist, so a missing HUD
				// skips both the move and the flag.
				NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
			}
		}
		else
		{
			NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
		}
		// Closes this dialog and then the mailbox if it is open, so the player lands on the map
		// with neither window in the way.
		Close();

		MailBox_Dlg _MailBox = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
        if (_MailBox != null)
			_MailBox.Close();

	}


	/// <summary>
	/// These setters only store references and draw nothing; ShowInfo must run afterwards to update
	/// the labels.
	/// </summary>
	public void SetData_Me(Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO _info)
	{
		m_my_info = _info;
	}

	public void SetData_DefLeader(Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO _info)
	{
		m_def_leader_info = _info;
	}
	public void SetData_AttLeader(Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO _info)
	{
		m_att_leader_info = _info;
	}

	public void ShowLeft_MyAlly(Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO _draw_info)
	{
		// A missing leader record leaves the left half showing whatever it held before.
		if (_draw_info == null)
			return;

		// Only the value 1 counts as a win; 0 or any other value shows the lose sprite.
		if (_draw_info.IsWin == 1)
		{
			m_DrawTexture_Win.gameObject.SetActive(true);
			m_DrawTexture_Lose.gameObject.SetActive(false);
		}
		else
		{
			m_DrawTexture_Lose.gameObject.SetActive(true);
			m_DrawTexture_Win.gameObject.SetActive(false);
		}

		//날자
		string _date = Plugin_Common.GetDueDatetoString(_draw_info.WarTime);		
		// Date and time are two formats of the same WarTime value.
		m_La_Day.text = _date;

		//시간
		string _time = Plugin_Common.GetDueDateString_HMS(_draw_info.WarTime);		
		m_La_Time.text = _time;
		
		//이름
		if (_draw_info.CharType == 0)
		{
			// CharType 0 uses the portrait kind and the raw character name; any other type uses
			// the general's kind for both the portrait and the templated name.
			m_DT_User.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_draw_info.PortraitCharKind, eCHAR_IMG_TYPE.NOSE);
			m_La_UserName.text = TKString.NEWString(_draw_info.CharName);

		}
		else
		{
			m_DT_User.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_draw_info.GeneralKind, eCHAR_IMG_TYPE.NOSE);
			string _GeneralName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(_draw_info.GeneralKind);
			// The general's table name is put into the "charname" slot of text template 2531, and
			// the filled template replaces _GeneralName.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _GeneralName,NrTSingleton<TableText>.Instance.GetTextByInterface("2531"), "charname",_GeneralName);
			m_La_UserName.text =  _GeneralName;
		}

		// 좌표
		string _text_position = string.Empty;
		// The position text starts empty and is built from template 249, with the X and Y slots
		// filled from Pos_X and Pos_Y.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _text_position, NrTSingleton<TableText>.Instance.GetTextByInterface("249"), "X", _draw_info.Pos_X, "Y", _draw_info.Pos_Y);
		m_La_UserPosition.text = _text_position;

				
		// The sign is flipped before display, e.g. LoseBP -150 shows as 150. The flipped value is
		// written back into the passed record, so the display is the negation of whatever the
		// field held when this runs.
		_draw_info.LoseBP = _draw_info.LoseBP * (-1);
		m_La_BP_Num1.text = Plugin_Common.Number_Format(_draw_info.LoseBP);
		m_La_Kill_Num1.text = Plugin_Common.Number_Format(_draw_info.Total_SolKillCnt); //킬수
		m_La_Injury_Num1.text = Plugin_Common.Number_Format(_draw_info.Total_SolWoundCnt);
		m_La_Live_Num1.text= Plugin_Common.Number_Format(_draw_info.Total_SolAliveCnt);
		m_La_Dead_Num1.text = Plugin_Common.Number_Format(_draw_info.Total_SolDeadCnt);


		string _draw_GuildName = NrTSingleton<TableText>.Instance.GetTextByInterface("1478"); // 소속 없음
		// A GuildID of 0 or below keeps the default text from the table.
		if (_draw_info.GuildID > 0)
		{
			_draw_GuildName = TKString.NEWString(_draw_info.GuildName);
			string _draw_SubName = TKString.NEWString(_draw_info.GuildSubName);
			if (_draw_SubName != string.Empty)
			{
				// With a sub name the label reads e.g. "[ABC] Knights"; an empty sub name leaves
				// just "Knights".
				_draw_GuildName = string.Format("[{0}] {1}", _draw_SubName, _draw_GuildName);
			}
		}

		m_La_UserGuildName.text = _draw_GuildName;
		
	}

	/// <summary>
	/// Mirrors ShowLeft_MyAlly for the opposing side, but shows an attack/defence label instead of
	/// win/lose and date.
	/// </summary>
	public void ShowRight_EnemyAlly(Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO _draw_info)
	{
		if (_draw_info == null)
			return;
		
		// The label comes from this record's own IsAttack, so it names the side the right-hand
		// leader fought on.
		if (_draw_info.IsAttack == 1) // == 공격 진영
		{
			m_Label_Role02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1260");  // 공격진
		}
		else
		{
			m_Label_Role02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1261"); // 수비진
		}

		// 이름
		if (_draw_info.CharType == 0)
		{
			m_DT_Enemy.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_draw_info.PortraitCharKind, eCHAR_IMG_TYPE.NOSE);
			m_La_EnemyName.text = TKString.NEWString(_draw_info.CharName);
		}
		else
		{
			m_DT_Enemy.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_draw_info.GeneralKind, eCHAR_IMG_TYPE.NOSE);
			
			string _GeneralName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(_draw_info.GeneralKind);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _GeneralName, NrTSingleton<TableText>.Instance.GetTextByInterface("2531"), "charname", _GeneralName);
			
			m_La_EnemyName.text = _GeneralName;
		}
		// 지역 좌표
		string _text_position = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _text_position, NrTSingleton<TableText>.Instance.GetTextByInterface("249"), "X", _draw_info.Pos_X, "Y", _draw_info.Pos_Y);
		m_La_EnemyPosition.text = _text_position;
		// Only the right half stores its coordinates in BookMarkManager, so these are the enemy
		// leader's map position when Go is pressed.
		NrTSingleton<BookMarkManager>.Instance.POS_X = _draw_info.Pos_X;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = _draw_info.Pos_Y;

		// 승패지 위신력
		_draw_info.LoseBP = _draw_info.LoseBP *(-1);
		// Same sign flip as on the left, also written back into the record.
		m_La_BP_Num2.text = Plugin_Common.Number_Format(_draw_info.LoseBP);
		m_La_Kill_Num2.text = Plugin_Common.Number_Format(_draw_info.Total_SolKillCnt);
		m_La_Injury_Num2.text = Plugin_Common.Number_Format(_draw_info.Total_SolWoundCnt);
		m_La_Live_Num2.text = Plugin_Common.Number_Format(_draw_info.Total_SolAliveCnt);
		m_La_Dead_Num2.text = Plugin_Common.Number_Format(_draw_info.Total_SolDeadCnt);

		// 길드
		string _draw_GuildName = NrTSingleton<TableText>.Instance.GetTextByInterface("1478"); // 소속 없음
		// Guild naming follows the same rule as the left half: the default text when GuildID is 0
		// or below, otherwise the name with an optional "[sub]" prefix.
		if (_draw_info.GuildID > 0)
		{
			_draw_GuildName = TKString.NEWString(_draw_info.GuildName);
			string _draw_SubName = TKString.NEWString(_draw_info.GuildSubName);
			if (_draw_SubName != string.Empty)
			{
				_draw_GuildName = string.Format("[{0}] {1}", _draw_SubName, _draw_GuildName);
			}
		}

		m_La_EnemyGuildName.text = _draw_GuildName;
	}



	/// <summary>
	/// Entry point after the SetData calls. It fills the header from the player's record and then
	/// both halves.
	/// </summary>
	public void ShowInfo()
	{
		// Leader records may be null here; the Show methods then return early and leave their half
		// unchanged.
		if (m_my_info == null) // 내정보만 있으면 됨
			return;


		//전쟁 번호
		string _war_num = NrTSingleton<TableText>.Instance.GetTextByInterface("2704");
		// Template 2704 is both source and target; its "num" slot takes the war ID.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _war_num, _war_num, "num", m_my_info.WarHistoryID);
		m_La_WarHistoryID.text = _war_num;

		// 전쟁 위신력 (내 이익)
		m_La_GetPoint02.text = Plugin_Common.Number_Format(m_my_info.GainPVPPoint);

		// 타이틀 성 이름 변경
		string drawString = string.Empty;
		// The castle name is looked up by the record's BuildingKind and put into the "Castlename"
		// slot of template 2528.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref drawString, NrTSingleton<TableText>.Instance.GetTextByInterface("2528"), "Castlename", NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetCastleName(m_my_info.BuildingKind));
		m_Label_TITLE.text = drawString;

		// IsAttack 1 puts the attacking leader on the left as the player's side; any other value
		// treats the player as defender and swaps the two leader records.
		if (m_my_info.IsAttack == 1) // 내가 공격 진영
		{
			ShowLeft_MyAlly(m_att_leader_info);
			ShowRight_EnemyAlly(m_def_leader_info);
		}
		else // 수비 진영
		{
			ShowLeft_MyAlly(m_def_leader_info);
			ShowRight_EnemyAlly(m_att_leader_info);		

		}
	}


	
#endregion
} // end class
