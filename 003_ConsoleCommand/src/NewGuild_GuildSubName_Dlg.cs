/*
 * Lets a guild master who has no short guild name yet set one. The layout is loaded as a top-most
 * centered form over a black background, and the enter button sends a create request once the
 * owner, rank and text checks pass.
 */
using UnityEngine;
using UnityForms;

public class NewGuild_GuildSubName_Dlg : EzForm
{
	TextField							m_TF_WriteName;
	Button								m_BT_Enter;

	/// <summary>
	/// Loads the mobile layout into this form and places it on LAYER2 at the screen center.
	/// </summary>
	public override void InitializeComponent()
	{
		UIBaseFileManager _uiManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		TopMost = true;
		_uiManager.LoadFileAll(eUIOsType.MOBILE, ref form, "Guild/DLG_GuildSubName_mobile", G_ID.GUILDSUBNAME_DLG, false);

		SetLocation( 0, 0, G_UI_LAYER.LAYER2 );
		SetScreenCenter();
		ShowBlackBG();
	}

	public override void	SetComponent()
	{
		m_TF_WriteName = GetControl( "TF_WriteName" ) as TextField;
		m_BT_Enter = GetControl( "BT_Enter" ) as Button;

		Bind_Event();
	}

	void	Bind_Event()
	{
		// Assigning with = replaces any handler already on the button rather than adding to it.
		m_BT_Enter.Click					= OnClick_Enter;
	}

	public override void	InitData()
	{
		base.InitData();
	}

	public override void	Show()
	{
		base.Show();
	}


	void OnClick_Close(IUIObject obj)
	{
		Close();
	}

	/// <summary>
	/// The dialog closes silently if the player has no guild, is not its master, or the guild
	/// already has a short name. Only then is the typed text checked.
	/// </summary>
	void OnClick_Enter(IUIObject obj)
	{
		TsLog.Log( "OnClick_Enter" );


		NEWGUILD.NewGuild NewGuild = NrTSingleton<NewGuildManager>.Instance.GetNewGuild();
		if (NewGuild == null)
		{
			Close();
			return;
		}

		NEWGUILD.NewGuildDefine.eNEWGUILD_MEMBER_RANK eRank = NewGuild.GetMemberRank( NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID );
		if (eRank != NEWGUILD.NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER )
		{
			Close();
			return;
		}

		string strSubName = NewGuild.GetSubGuildName();
		if ( strSubName != string.Empty )
		{
			Close();
			return;
		}


		// Uses the same rules as the create form: no blanks or spaces, 2–3 characters, numbers or
		// English only. Failures show a notify message and leave the dialog open.
		string strSubNameWriteValue = m_TF_WriteName.GetText();
		if ( string.IsNullOrEmpty(strSubNameWriteValue) )
		{
			string TEXT_POPUP_06 = NrTSingleton<TableText>.Instance.GetTextByNotify("272");
			DLG_Notify_Message_mobile.SetNotifyMsg(TEXT_POPUP_06);
			return;
		}
		else if (strSubNameWriteValue.Contains(" "))
		{
			string TEXT_POPUP_07 = NrTSingleton<TableText>.Instance.GetTextByNotify("24");
			DLG_Notify_Message_mobile.SetNotifyMsg(TEXT_POPUP_07);
			return;
		}
		else if ( strSubNameWriteValue.Length >= 4 || strSubNameWriteValue.Length < 2 )
		{
			string TEXT_POPUP_06 = NrTSingleton<TableText>.Instance.GetTextByNotify("272");
			DLG_Notify_Message_mobile.SetNotifyMsg(TEXT_POPUP_06);
			return;
		}
		else if ( Plugin_Common.IsNumberOrEng( strSubNameWriteValue) == false )
		{
			string TEXT_POPUP_06 = NrTSingleton<TableText>.Instance.GetTextByNotify("272");
			DLG_Notify_Message_mobile.SetNotifyMsg(TEXT_POPUP_06);
			return;
		}

		TsLog.LogError( "Send GS_NEWGUILD_SubNameCreate_req" );

		// The text is copied into the packet's character field, and the spinner is shown before
		// the dialog closes and the click sound plays.
		PROTOCOL.GS_NEWGUILD_SUBNAME_CREATE_REQ Send = new PROTOCOL.GS_NEWGUILD_SUBNAME_CREATE_REQ();

		TKString.StringChar( strSubNameWriteValue, ref Send.strShortGuildName );

		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_SUBNAME_CREATE_REQ, Send );
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		Close();
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}
}
